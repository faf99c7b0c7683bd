/*
 * Wraps a native face tracker fed by a front-facing webcam. Awake loads a native library and
 * unpacks files through Unzipper. Start opens the camera, gives the native side the config path
 * and image size, records and hides the controllable objects, and sets up frame-by-frame input.
 * Each Update pushes the newest camera frame, reads pose and status, moves the controllable
 * objects while status is nonzero, and sets the main camera's field of view from the native focus.
 * Feature-point getters turn (group, index) pairs into native queries, and OnApplicationPause
 * drives StopTracker and StartTracker.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;

using LitJson;

public class Tracker : MonoBehaviour
{

    public const int MaxVertices = 256;
    public const int MaxTriangles = MaxVertices;

    public JarUnzipper Unzipper;

    public Transform[] ControllableObjects;

    /// <summary>
    /// One entry per ControllableObjects element, filled in Start; Update adds the tracked pose to
    /// these.
    /// </summary>
    private Vector3[] startingPositions;
    private Vector3[] startingRotations;


    public Material CameraViewMaterial;

    public bool TrackerActive = false;
    public Vector3 Translation;
    public Vector3 Rotation;
    public float Focus;

    /// <summary>
    /// _get3DData writes this every Update, and 0 counts as inactive; DetectionPD and
    /// DrewFeatureLines_Points act only on 1.
    /// </summary>
    public int TrackerStatus = 0;
    public int DisplayStatus;
    public string ConfigFile = "HT - LowPerformance.cfg";
    public string AviFile = "subjectB1-320x240.avi";
    public string ImageFile = "image.jpg";

    /// <summary>
    /// Initial request size for the webcam; Start overwrites these with the camera texture's height
    /// and width, crossed.
    /// </summary>
    public int ImageWidth = 288;
    public int ImageHeight = 352;
    /// <summary>
    /// Update recomputes these once, when the texture is first created, as the next powers of two
    /// at or above the image size.
    /// </summary>
    public int TexWidth = 512;
    public int TexHeight = 512;

    public int VertexNumber = 0;
    public Vector3[] Vertices;
    public int TriangleNumber = 0;
    public int[] Triangles;
    public Vector2[] TexCoords;

    public GameObject warningText;

    public WebCamTexture camTex = null;
    public Color32[] camData;
    public byte[] pixels;
    public bool trackingStarted = false;
    public WebCamDevice device = new WebCamDevice();

    public int orientation = 0;
    public Camera videoCam = null;

    public GUIStyle labelStyle = new GUIStyle();

    #region private variables

    /// <summary>
    /// Sized to match the SizeConst values in _getFaceModel: three floats per vertex, three ints
    /// per triangle and two floats per texture coordinate.
    /// </summary>
    private float[] vertices = new float[MaxVertices * 3];
    private int[] triangles = new int[MaxTriangles * 3];
    private float[] texCoords = new float[MaxVertices * 2];


    private MeshFilter meshFilter = null;
    private Texture2D texture = null;
    private string resultsLabel = string.Empty;
    private bool clicked = false;
    /// <summary>
    /// These flags alternate so StopTracker and StartTracker each act once per switch; the initial
    /// values allow a stop first.
    /// </summary>
    private bool isStopTracker = true;
    private bool isStartTracker = false;
    #endregion


    #region Native code
    [DllImport("VisageVision")]
    private static extern void _loadVisageVision();

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _initTracker(string configuration, int width, int height);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _startTracker();
    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _stopTracker();

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern string _getTrackingResults();

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _bindTexture(int texID);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _get3DData(out float tx, out float ty, out float tz, out float rx, out float ry, out float rz, out int status);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _getCameraInfo(out float focus);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern bool _getFaceModel(
        out int vertexNumber,
        [MarshalAs(UnmanagedType.LPArray, SizeConst = MaxVertices * 3)]
        float[] vertices,
        out int triangleNumber,
        [MarshalAs(UnmanagedType.LPArray, SizeConst = MaxTriangles * 3)]
        int[] triangles,
        [MarshalAs(UnmanagedType.LPArray, SizeConst = MaxVertices * 2)]
        float[] texCoords);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern bool _isAutoStopped();

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _trackFromImage(int width, int height, int orientation, int flip);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern void _writeFrame(Color32[] pixelData);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern bool _getFeaturePoints2D(int number, int[] groups, int[] indices, float[] positions);

    [DllImport("DalravexTrackerUnityPlugin")]
    private static extern bool _getFeaturePoints3D(int number, int[] groups, int[] indices, float[] positions);

    [DllImport("DalravexTrackerUnityPlugin")]
    public static extern bool _getFeaturePoints3DRelative(int number, int[] groups, int[] indices, float[] positions);



    #endregion

    #region Unity basic functions

    private void Awake()
    {
        // Called in Awake so the library is loaded and files unpacked before Start initializes the
        // tracker.
        _loadVisageVision();
        //解压功能文件
        Unzipper.Unzip();
    }

    void Start()
    {
        Camera.main.rect = new Rect(0, 0, 1, 1);
        videoCam.rect = new Rect(0f, 0f, 1f, 1f);
        // Keeps the screen on while the camera runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        warningText.GetComponent<Renderer>().enabled = false;

        Debug.Log(ImageWidth + " " + ImageHeight);
        Translation = new Vector3(0, 0, 0);
        Rotation = new Vector3(0, 0, 0);
        trackingStarted = false;


        //search and start front camera
        foreach (WebCamDevice d in WebCamTexture.devices)
        {
            // The first front-facing device wins; with none, device keeps its default value.
            if (d.isFrontFacing)
            {
                this.device = d;
                break;
            }
        }

        camTex = new WebCamTexture(device.name, this.ImageWidth, this.ImageHeight, 300);
        camTex.Play();
        // After Play the texture reports its real size. The dimensions are stored crossed, so
        // ImageWidth holds the texture height. InitializeTracker and the field-of-view step use
        // this pair, while _trackFromImage and camData use the texture's own width and height.
        ImageWidth = camTex.height;
        ImageHeight = camTex.width;
        InitializeTracker(Application.persistentDataPath + "/" + ConfigFile);


        startingPositions = new Vector3[ControllableObjects.Length];
        startingRotations = new Vector3[ControllableObjects.Length];
        // Each object's starting pose is recorded and the object stays hidden until the tracker
        // reports a nonzero status.
        for (var o = 0; o < ControllableObjects.Length; o++)
        {
            startingPositions[o] = ControllableObjects[o].transform.position;
            startingRotations[o] = ControllableObjects[o].transform.rotation.eulerAngles;
            ControllableObjects[o].gameObject.SetActive(false);
        }

        //track from camera
        orientation = camTex.videoRotationAngle;

        int flip = 0;

        if (this.device.isFrontFacing)
        {
            flip = 1;
        }
        // camData is sized width × height so GetPixels32 can fill it in place each frame before
        // _writeFrame.
        _trackFromImage(camTex.width, camTex.height, orientation, 0);
        this.camData = new Color32[camTex.width * camTex.height];

        trackingStarted = true;
        clicked = true;
    }


    void OnGUI()
    {
    }


    void Update()
    {

        //WRITE A FRAME TO THE TRACKER
        if (camTex.didUpdateThisFrame && this.trackingStarted)
        {
            // A frame is pushed only when the camera produced a new one, but the pose below is
            // read every frame.
            camTex.GetPixels32(camData);
            _writeFrame(camData);
        }
        //GET RESULTS FROM TRACKING

        _get3DData(out Translation.x, out Translation.y, out Translation.z, out Rotation.x, out Rotation.y, out Rotation.z, out TrackerStatus);

        TrackerActive = (TrackerStatus == 0) ? false : true;
        // //EDIT THE PARAMETERS OF THE CONTROLLABLE OBJECT
        if (TrackerActive == true)
        {
            for (var o = 0; o < ControllableObjects.Length; o++)
            {
                ControllableObjects[o].gameObject.SetActive(true);
                // The tracked translation and Euler angles are added, component by component, to
                // each object's recorded start pose.
                ControllableObjects[o].transform.position = startingPositions[o] + Translation;
                ControllableObjects[o].transform.rotation = Quaternion.Euler(startingRotations[o].x + Rotation.x, startingRotations[o].y + Rotation.y, startingRotations[o].z + Rotation.z);

            }
            transform.position = Translation;
            transform.rotation = Quaternion.Euler(Rotation.x, Rotation.y, Rotation.z);
        }
        else
        {
            for (var o = 0; o < ControllableObjects.Length; o++)
            {
                ControllableObjects[o].gameObject.SetActive(false);
            }
        }
        //PROCESS THE FRAME
        _getCameraInfo(out Focus);
        // Gives fov = 2·atan(cameraAngleZ / Focus) in degrees, with cameraAngleZ = ImageHeight /
        // ImageWidth when the image is wider than tall, otherwise 1. Example: 288 × 352 gives
        // cameraAngleZ 1, and Focus 1 then gives 90 degrees.
        float aspect = (float)ImageWidth / (float)ImageHeight;
        float cameraAngleZ = (ImageWidth > ImageHeight) ? 1 / aspect : 1;
        Camera.main.fieldOfView = (float)(2 * Mathf.Rad2Deg * Mathf.Atan(cameraAngleZ / Focus));


        // Created once, each side rounded up to a power of two: 288 gives log2 ≈ 8.17, ceil 9, so
        // 512; 352 also gives 512.
        if (this.texture == null)
        {
            TexWidth = Convert.ToInt32(Math.Pow(2, Math.Ceiling(Math.Log(ImageWidth) / Math.Log(2))));
            TexHeight = Convert.ToInt32(Math.Pow(2, Math.Ceiling(Math.Log(ImageHeight) / Math.Log(2))));
            this.texture = new Texture2D(TexWidth, TexHeight, TextureFormat.RGB24, false);
        }
        //BIND THE TEXTURE
        if (this.texture != null && TrackerStatus != 0)
        {
            // Bound only while status is nonzero; an exception is logged and the frame continues.
            try
            {
                CameraViewMaterial.SetTexture("_MainTex", texture);
                gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
                _bindTexture(texture.GetNativeTextureID());
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        resultsLabel = _getTrackingResults();
    }


    /// <summary>
    /// Takes interleaved (group, index) pairs; {3,5,3,6} asks for two points, and a trailing odd
    /// value is dropped. Returns a new array with x then y for each point, as filled by the native
    /// call; the call's bool result is not passed on.
    /// </summary>
    public float[] GetFeaturePoints2D(int[] points)
    {
        int length = points.Length / 2;
        int[] _2DRef_Group = new int[length];
        int[] _2DRef_Index = new int[length];

        for (var p = 0; p < length; p++)
        {
            _2DRef_Group[p] = points[p * 2];
            _2DRef_Index[p] = points[p * 2 + 1];
        }
        float[] _2DRef_Position = new float[length * 2];
        _getFeaturePoints2D(length, _2DRef_Group, _2DRef_Index, _2DRef_Position);
        return _2DRef_Position;
    }

    //眼镜的特征点位置
    private readonly int[] featureindex = new int[]{
                                            2,1, 2,2, 2,3, 2,4, 2,5, 2,6, 2,7, 2,8, 2,9, 2,10, 2,11, 2,12, 2,13,2,14,
                                            3,1, 3,2, 3,3, 3,4, 3,5, 3,6, 3,7, 3,8, 3,9, 3,10, 3,11,3,12,3,13,3,14,
                                            4,1, 4,2, 4,3, 4,4, 4,5, 4,6,
                                            5,1, 5,2,5,3,5,4,
                                            6,1,6,2,6,3,6,4,
                                            7,1,
                                            8,1,8,2,8,3,8,4,8,5,8,6,8,7,8,8,8,9,8,10,
                                            9,1, 9,2,9,3,
                                            9,4,9,5,9,6,9,7,9,8,9,9,9,10,9,11,9,12,9,13,9,14,
                                            10,1,10,2,10,3,10,4,10,5,10,6,10,7,10,8,10,9,10,10,
                                            11,1,11,2,11,3,11,4,11,5,11,6
                                          };

    /// <summary>
    /// Queries all 83 pairs in featureindex and joins the 166 coordinates with "/".
    /// </summary>
    public string GetFeaturePoints2D()
    {
        float[] _2DRef_Position = GetFeaturePoints2D(featureindex);
        string str_2DRef_Position = this.FloatArrToString(_2DRef_Position);
        return str_2DRef_Position;
    }
    /// <summary>
    /// Same pairing as the 2D version, with three floats per point.
    /// </summary>
    public float[] GetFeaturePoints3D(int[] points)
    {
        int length = points.Length / 2;
        int[] _3DRef_Group = new int[length];
        int[] _3DRef_Index = new int[length];

        for (var p = 0; p < length; p++)
        {
            _3DRef_Group[p] = points[p * 2];
            _3DRef_Index[p] = points[p * 2 + 1];
        }
        float[] _3DRef_Position = new float[length * 3];//3D
        _getFeaturePoints3D(length, _3DRef_Group, _3DRef_Index, _3DRef_Position);

        return _3DRef_Position;

    }
    public string GetFeaturePoints3D()
    {
        float[] _3DRef_Position = GetFeaturePoints3D(featureindex);
        string str_3DRef_Position = this.FloatArrToString(_3DRef_Position);
        return str_3DRef_Position;
    }
    /// <summary>
    /// Same as GetFeaturePoints3D but through the native relative query.
    /// </summary>
    public float[] GetFeaturePoints3DRelative(int[] points)
    {
        int length = points.Length / 2;
        int[] _3DRef_Group = new int[length];
        int[] _3DRef_Index = new int[length];

        for (var p = 0; p < length; p++)
        {
            _3DRef_Group[p] = points[p * 2];
            _3DRef_Index[p] = points[p * 2 + 1];
        }
        float[] _3DRef_Position = new float[length * 3];
        _getFeaturePoints3DRelative(length, _3DRef_Group, _3DRef_Index, _3DRef_Position);

        return _3DRef_Position;

    }

    public string GetFeaturePoints3DRelative()
    {
        float[] _3DRef_Group_Position = GetFeaturePoints3DRelative(featureindex);
        string _3DRef_Group_Position_str = this.FloatArrToString(_3DRef_Group_Position);

        return _3DRef_Group_Position_str;

    }

    /// <summary>
    /// Reads the first 36 floats as 12 rows of x, y, z. The checks run in a fixed order and return
    /// at the first match: Square if two thirds of the row 0 to 6 height exceeds the row 2 to 10
    /// width; else, if 1.1 × width exceeds height, Square or Round by the rows 4 and 6 test; then
    /// Base_Up_Triangle, Oval, Base_Up_Triangle again, and Base_Down_Triangle last. Example: height
    /// 10 and width 6 give 6.67 &gt; 6, so Square.
    /// </summary>
    public FaceShape GetFaceShape(float[] featurespoints)
    {


        float[,] facepoints_v_h = new float[12, 3];  //12行3列的矩阵
        for (var m = 0; m < 12; m++)
        {
            for (var n = 0; n < 3; n++)
            {
                facepoints_v_h[m, n] = featurespoints[(m * 3) + n];

            }
        }

        float face_height = Math.Abs(facepoints_v_h[0, 1] - facepoints_v_h[6, 1]);
        float face_width = Math.Abs(facepoints_v_h[2, 0] - facepoints_v_h[10, 0]);
        float face_width_in_mouth = Vector3.Magnitude(new Vector3(facepoints_v_h[0, 0] - facepoints_v_h[6, 0], facepoints_v_h[0, 1] - facepoints_v_h[6, 1], facepoints_v_h[0, 2] - facepoints_v_h[6, 2]));

        var _face_type = FaceShape.Oval;

        //Square 方型
        if ((face_height * 2f / 3f) > face_width) //#方1
        {
            _face_type = FaceShape.Square;
            return _face_type;


        }
        //round '圆'型
        if (1.1f * face_width > face_height) //#圆1
        {
            float d47 = (float)Math.Abs(facepoints_v_h[4, 1] - facepoints_v_h[6, 1]);
            float d37 = (float)Math.Abs(facepoints_v_h[4, 0] - facepoints_v_h[6, 0]);
            // A vertical gap between rows 4 and 6 under a third of their horizontal gap turns a
            // round candidate into Square.
            if (d47 < d37 * 0.33)
            {
                _face_type = FaceShape.Square;
                return _face_type;
            }

            _face_type = FaceShape.Round;

            return _face_type;
        }
        //'倒三'角型
        if (Math.Abs(facepoints_v_h[4, 1] - facepoints_v_h[6, 1]) < Math.Abs(facepoints_v_h[4, 0] - facepoints_v_h[6, 0]) * 0.33)
        {
            // Same test as in the round branch, reached only when both earlier checks fail.
            _face_type = FaceShape.Base_Up_Triangle;
            return _face_type;
        }
        //Oval 椭圆
        if (Math.Abs(facepoints_v_h[5, 0] - facepoints_v_h[6, 0]) > Math.Abs(facepoints_v_h[4, 1] - facepoints_v_h[6, 1]) * 0.2f)// 点5与点6 在横轴上的距离 // 点4与点6 在纵轴上的距离
        {
            _face_type = FaceShape.Oval;
            return _face_type;
        }

        //'倒三'角型2
        if (Math.Abs(facepoints_v_h[11, 0] - facepoints_v_h[1, 0]) > Math.Abs(facepoints_v_h[10, 1] - facepoints_v_h[2, 1]) * 2 / 3f) // 点11与点1 在横轴上的距离  //点10与点2在纵轴上的距离
        {
            _face_type = FaceShape.Base_Up_Triangle;
            return _face_type;
        }



        //'正三角'型
        _face_type = FaceShape.Base_Down_Triangle;
        return _face_type;
    }


    /// <summary>
    /// Passes the crossed ImageWidth and ImageHeight set in Start; always returns true.
    /// </summary>
    private bool InitializeTracker(string config)
    {
        _initTracker(config, ImageWidth, ImageHeight);
        return true;
    }
    #endregion

    #region Tracker functions

    private bool StartTrackingFromCam()
    {
        _startTracker();

        return true;
    }

    /// <summary>
    /// Acts only while isStopTracker is set: stops native tracking and the camera, then arms
    /// StartTracker.
    /// </summary>
    public void StopTracker()
    {
        if (isStopTracker)
        {
            _stopTracker();
            camTex.Stop();
            clicked = false;
            this.isStopTracker = false;
            this.isStartTracker = true;
        }
    }

    public void StartTracker()
    {
        if (isStartTracker)
        {
            // Restarts the camera and resends its current size and rotation, reallocating camData
            // for that size.
            camTex.Play();
            orientation = camTex.videoRotationAngle;
            int flip = 0;
            if (this.device.isFrontFacing)
            {
                flip = 1;
            }
            _trackFromImage(camTex.width, camTex.height, orientation, 0);
            this.camData = new Color32[camTex.width * camTex.height];
            trackingStarted = true;
            clicked = true;
            this.isStartTracker = false;
            this.isStopTracker = true;
        }
    }


    /// <summary>
    /// Setting the matching flag first makes every pause stop and every resume restart, whatever
    /// the previous state.
    /// </summary>
    void OnApplicationPause(bool pasusestatus)
    {
        if (pasusestatus)
        {
            //应用马上暂停的时候
            this.isStopTracker = true;
            StopTracker();
        }
        else
        {
            //应用马上开始的时候
            this.isStartTracker = true;
            StartTracker();
        }
    }
    #endregion


    #region Utils
    /// <summary>
    /// Appends "/" after every value, so {1.5, 2} gives "1.5/2/"; an empty array returns
    /// string.Empty.
    /// </summary>
    private string FloatArrToString(float[] value)
    {
        string res = string.Empty;
        foreach (var ff in value)
            res = res + ff + "/";
        return res;
    }


    #endregion
}
