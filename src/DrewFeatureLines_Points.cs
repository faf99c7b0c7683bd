/*
 * Draws GL overlays for tracked face data, skipping the main camera's render pass. OnRenderObject
 * returns unless the tracker status is 1, refreshes Width and Height from the screen-to-image
 * ratio, and draws one line. DrawFeaturePoints and DrawFeatureLines map interleaved x,y arrays
 * into orthographic screen space using Width, Height and Offset. OutFeaturePoints2D prints the
 * pairs to the log.
 */
using UnityEngine;

public class DrewFeatureLines_Points : MonoBehaviour
{
    #region 给自己加的变量
    /// <summary>
    /// OnRenderObject sets both fields every frame: Width holds the ratio Screen.width / ImageWidth
    /// rather than a pixel width, and Height holds ImageHeight times that ratio.
    /// </summary>
    [HideInInspector]
    public float Height = 0.0f;
    [HideInInspector]
    public float Width = 0.0f;

    // Tracker 组件的相机
    public Tracker DalravexTracker = null;

    public Material BGRMaterials;//显示摄像头的图片

    public Material LineMaterials;


    [SerializeField]
    private Color _FeaturePointsColor = Color.red;
    public Color FeaturePointsColor  
    {
        get { 
            return _FeaturePointsColor;
        }
        set {
            _FeaturePointsColor = value;
        }
    }


    [SerializeField]
    private Color _FeatureLinesColor = Color.blue;
    public Color FeatureLinesColor
    {
        get
        {
            return this._FeatureLinesColor;
        }
        set
        {
            this._FeatureLinesColor = value;
        }
    }

    //绘制的特征点和特征线的相对于左上角的偏移量
    [SerializeField]
    private Vector2 Offset = new Vector2(0, 0);

    #endregion


    #region 与图层显示相关的方法
    void OnRenderObject()
    {
        if (DalravexTracker.TrackerStatus != 1)
            return;
        // Returning for the main camera means only other cameras' render passes draw the overlay.
        if (Camera.current == Camera.main)
            return;
        // Example: a 1080-pixel-wide screen with ImageWidth 288 and ImageHeight 352 gives a ratio
        // of 3.75 and a Height of 1320.
        float _ratio = (float)Screen.width / (float)DalravexTracker.ImageWidth;


        Width = _ratio;
        Height = (float)DalravexTracker.ImageHeight * _ratio;

        if (DalravexTracker.TrackerStatus != 1)
            return;

        #region 实验部分,测试点的位置是否准确    
        // LoadOrtho maps (0,0) to the viewport's bottom-left and (1,1) to its top-right, so these
        // values draw a single diagonal across it.
        float[] intrs = new float[] { 0, 0, 1, 1 };

        GL.PushMatrix();
        LineMaterials.SetPass(0);
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        GL.Color(FeatureLinesColor);
        Vector3 v1 = new Vector3(intrs[0], intrs[1], 0.0f);
        Vector3 v2 = new Vector3(intrs[2], intrs[3], 0.0f);
        GL.Vertex(v1);
        GL.Vertex(v2);

        GL.End();
        GL.PopMatrix();

        #endregion
    }



    /// <summary>
    /// 绘制所有的特征点方法
    /// </summary>
    void DrawFeaturePoints(float[] points)
    {
        GL.PushMatrix();
        LineMaterials.SetPass(0);
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        GL.Color(_FeaturePointsColor);
        Vector3 inverseScreenSize = new Vector3(1.0f / Screen.width, 1.0f / Screen.height);
        // GL's y axis points up, so the image origin is placed below the top edge by Offset.y plus
        // Height.
        Vector3 offset = new Vector3(Offset.x * inverseScreenSize.x,
            1.0f - (Offset.y * inverseScreenSize.y) - Height * inverseScreenSize.y, 0.0f);
        Vector3 factor = new Vector3(Width * inverseScreenSize.x, Height * inverseScreenSize.y, 0.0f);
        // Each point becomes a small X: two segments joining opposite corners two pixels away from
        // the point on both axes.
        for (var i = 0; i < points.Length / 2; i++)
        {
            Vector3 p = new Vector3(offset.x + points[i * 2] * factor.x, offset.y + points[i * 2 + 1] * factor.y, 0.0f);
            GL.Vertex(p + new Vector3(-inverseScreenSize.x, -inverseScreenSize.y, 0.0f) * 2);
            GL.Vertex(p + new Vector3(inverseScreenSize.x, inverseScreenSize.y, 0.0f) * 2);
            GL.Vertex(p + new Vector3(-inverseScreenSize.x, inverseScreenSize.y, 0.0f) * 2);
            GL.Vertex(p + new Vector3(inverseScreenSize.x, -inverseScreenSize.y, 0.0f) * 2);
        }



        GL.End();
        GL.PopMatrix();

    }
    /// <summary>
    /// 绘制特征线方法
    /// </summary>
    /// <param name="points"></param>
    void DrawFeatureLines(float[] points)
    {
        GL.PushMatrix();
        LineMaterials.SetPass(0);
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        GL.Color(_FeatureLinesColor);
        Vector3 inverseScreenSize = new Vector3(1.0f / Screen.width, 1.0f / Screen.height);
        Vector3 offset = new Vector3(Offset.x * inverseScreenSize.x,
            1.0f - (Offset.y * inverseScreenSize.y) - Height * inverseScreenSize.y, 0.0f);
        Vector3 factor = new Vector3(Width * inverseScreenSize.x, Height * inverseScreenSize.y, 0.0f);
        // Consecutive points form an open polyline: n points give n - 1 segments, and fewer than
        // two points draw nothing.
        for (var i = 0; i < (points.Length / 2) - 1; i++)
        {
            Vector3 p1 = new Vector3(offset.x + points[i * 2] * factor.x, offset.y + points[i * 2 + 1] * factor.y, 0.0f);
            Vector3 p2 = new Vector3(offset.x + points[(i + 1) * 2] * factor.x, offset.y + points[(i + 1) * 2 + 1] * factor.y, 0.0f);
            GL.Vertex(p1);
            GL.Vertex(p2);
        }


        GL.End();
        GL.PopMatrix();
    }







    void OutFeaturePoints2D(float[] points, string pointgroupname)
    {
        print(pointgroupname);
        // Reads the array as x,y pairs and prints one pair per line after the group name.
        for (var i = 0; i < points.Length; i += 2)
        {
            print("(" + points[i] + "," + points[i + 1] + ")");
        }
    }
    #endregion
}
