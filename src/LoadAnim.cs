using UnityEngine;

/// <summary>
/// Loading animation: the body sprite flips between two frames while the dots appear one at a time.
/// </summary>
public class LoadAnim : MonoBehaviour
{
    /// <summary>
    /// 猫猫身体，做个小动画
    /// </summary>
    public UISprite CatBody;
    /// <summary>
    /// 后面的小点，做个小动画
    /// </summary>
    public GameObject[] PointArr;

    void Start()
    {
        for (int i = 0; i < PointArr.Length; i++)
        {
            PointArr[i].gameObject.SetActive(false);
        }
        // CatRunSpeed is read only here, so changing it after Start has no effect.
        InvokeRepeating("CatRunFun", 0, CatRunSpeed);
        InvokeRepeating("LoadRunFun", 0, 1f);
    }

    void Update()
    {
    }

    /// <summary>
    /// 猫的动作速度
    /// </summary>
    public float CatRunSpeed = 0.2f;

    /// <summary>
    /// 猫前面的小圆点依次显示
    /// </summary>
    int runID;

    /// <summary>
    /// 猫猫表情变化
    /// </summary>
    void CatRunFun()
    {
        if (CatBody.spriteName == "body01")
        {
            CatBody.spriteName = "body02";
        }
        else
        {
            CatBody.spriteName = "body01";
        }
    }

    /// <summary>
    /// 猫前面小圆点依次出现
    /// </summary>
    void LoadRunFun()
    {
        if (runID < PointArr.Length)
        {
            PointArr[runID].gameObject.SetActive(true);
        }
        runID++;
        // The call after the last dot is shown hides every dot at once, so with 3 dots the cycle
        // is 1, 2, 3, then none, each step one second apart.
        if (runID == PointArr.Length + 1)
        {
            runID = 0;
        }
        if (runID == 0)
        {
            for (int i = 0; i < PointArr.Length; i++)
            {
                PointArr[i].gameObject.SetActive(false);
            }
        }
    }
}
