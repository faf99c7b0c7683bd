/*
 * Bridges the Unity scene and the Android host activity. Outgoing methods call named Java methods
 * on the current activity through jo, and the private handlers parse their string arguments and
 * forward the results to GlassesListManager, UserInfoManager, TouchManager, DetectionPD,
 * MeasureDataJson or TakingPictureManager. Awake publishes the instance through the static
 * _instance, which AutoGetRecommendSize uses to send sizes out. The activity object is fetched
 * only after the first frame ends in Start, so jo.Call before then throws. Inputs use '+' as a
 * field separator, and wrong field counts are reported back through DealLoadEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

public class Unity2NativeManager : MonoBehaviour
{

    #region Private variable

    /// <summary>
    /// Assigned in Awake, so if several instances exist the last one awakened is the one others
    /// reach.
    /// </summary>
    public static Unity2NativeManager _instance;

    /// <summary>
    /// Both stay null until Start resumes after its first yield; every outgoing host call goes
    /// through jo.
    /// </summary>
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    /// <summary>
    /// Both references may be set in the Inspector; Start looks them up only when they are left
    /// empty.
    /// </summary>
    [SerializeField]
    private TakingPictureManager TakingPicture;
    [SerializeField]
    private Tracker DalravexTracker;


    #endregion

    /// <summary>
    /// Hold the last values given to SetRecommendSize. AutoGetRecommendSize reads pdValue and
    /// passes it straight back in, so the pd sent to the host is whatever was stored before.
    /// </summary>
    public string recommendSizeValue01 = string.Empty;
    public string recommendSizeValue02 = string.Empty;
    public string recommendSizeValue03 = string.Empty;
    public string pdValue = string.Empty;

    #region Mono behaviour functions
    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Runs as a coroutine: it fills missing references, shows the background, waits for the end of
    /// the first frame, then gets the activity and picks which host screen to open.
    /// </summary>
    IEnumerator Start()
    {
        if (TakingPicture == null)
        {
            // When not assigned, a TakingPictureManager must be on this same GameObject.
            TakingPicture = gameObject.GetComponent<TakingPictureManager>();
        }
        if (DalravexTracker == null)
        {
            // Needs a scene object named exactly "Tracker". If none exists, Find returns null and
            // GetComponent throws, which stops Start before the Android objects are created.
            DalravexTracker = GameObject.Find("Tracker").GetComponent<Tracker>();
        }
        // The background is shown here and hidden by HideBG through Invoke 0.8 seconds later.
        GlassesListManager._instance.BG.gameObject.SetActive(true);
        Invoke("HideBG", 0.8f);
        // Until this wait ends, jc and jo are null, so any host call made earlier in the first
        // frame throws.
        yield return new WaitForEndOfFrame();

        // UnityPlayer.currentActivity is the usual way to reach the hosting Android activity from
        // Unity.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // DetectionFaceID acts as a one-shot flag. A value of 1 is reset to 0 before the detection
        // introduction opens, so the introduction shows once per set. Any other value, including
        // the default 0 for a missing key, opens the try-on UI instead.
        if (PlayerPrefs.GetInt("DetectionFaceID") == 1)
        {
            PlayerPrefs.SetInt("DetectionFaceID", 0);
            GoShowDetectionIntroduce();
        }
        else
        {
            jo.Call("showTryUI");
        }
        
    }

    void HideBG()
    {
        GlassesListManager._instance.BG.gameObject.SetActive(false);
        // CancelInvoke also drops any other pending HideBG calls, so the background is hidden only
        // once.
        CancelInvoke("HideBG");
    }

    void Update()
    {
        // On Android the back button arrives as KeyCode.Escape; it is passed to the host as
        // ClickEscape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            jo.Call("ClickEscape");
        }
    }
    #endregion

    #region My native call example functions

    void GoShowDetectionIntroduce()
    {
        jo.Call("ShowDetectionIntroduce");
    }

    public void SetRecommendSize(string RecommendSize01, string RecommendSize02, string RecommendSize03, string PDSize)
    {
        recommendSizeValue01 = RecommendSize01;
        recommendSizeValue02 = RecommendSize02;
        recommendSizeValue03 = RecommendSize03;
        pdValue = PDSize;

        // The explicit object array makes the four strings arrive as four separate Java arguments,
        // in the order size 1, size 2, size 3, pd.
        jo.Call("RecommendSize", new object[] { recommendSizeValue01, recommendSizeValue02, recommendSizeValue03, pdValue });
    }

    /// <summary>
    /// 获取当前眼镜名称
    /// </summary>
    /// <param name="glassesName"></param>
    void GetModel(string glassesName)
    {
        // Expects "name+number". For example, "frameA+2" splits into frameA and version 2. Any
        // other part count, including a name that itself contains '+', is reported as an error and
        // nothing is loaded.
        string[] str = glassesName.Split('+');
        if (str.Length != 2)
        {
            GoDealLoadEvent("参数传递出错啦！");
            return;
        }

        // Trim allows spaces around the number, as in "frameA+ 2". A non-numeric part makes
        // int.Parse throw.
        int i1 = int.Parse(str[1].Trim());
        GlassesListManager._instance.TryGlassesFun(str[0], i1);



    }

    /// <summary>
    /// 抛异常给外界
    /// </summary>
    /// <param name="result"></param>
    public void GoDealLoadEvent(string result)
    {
        jo.Call("DealLoadEvent", new object[] { result });
    }

    /// <summary>
    /// UI调眼镜材质
    /// </summary>
    /// <param name="materialName"></param>
    void GetMaterial(string materialName)
    {
        // The material name is forwarded unchecked; GlassesListManager decides what to do with an
        // unknown name.
        GlassesListManager._instance.SwitchMaterialFun(materialName);
    }

    /// <summary>
    /// 眼镜对比APP调Unity
    /// </summary>
    /// <param name="getString"></param>
    void GoContrastTry(string getString)
    {
        // Fields come as name/number pairs for two to four glasses. Counts 5 and 7 pass this range
        // check but fall through to the final else and are reported there.
        string[] str = getString.Split('+');
        if (str.Length < 4 || str.Length > 8)
        {
            GoDealLoadEvent("参数传递出错啦！");
            return;
        }

        // Only the first two numbers are parsed here; the others are parsed inside the branch that
        // uses them.
        int i1 = int.Parse(str[1].Trim());
        int i3 = int.Parse(str[3].Trim());

        if (str.Length == 4)
        {
            // Missing pairs are filled with a null name and version 1. For example, "a+1+b+2"
            // becomes ContrastTryFun(a, 1, b, 2, null, 1, null, 1).
            GlassesListManager._instance.ContrastTryFun(str[0], i1, str[2], i3, null, 1, null, 1);
        }
        else if (str.Length == 6)
        {         
            int i5 = int.Parse(str[5].Trim());
            GlassesListManager._instance.ContrastTryFun(str[0], i1, str[2], i3, str[4], i5, null, 1);
        }
        else if (str.Length == 8)
        {
            int i5 = int.Parse(str[5].Trim());
            int i7 = int.Parse(str[7].Trim());
            // With all eight fields, "a+1+b+2+c+3+d+4" passes four full pairs.
            GlassesListManager._instance.ContrastTryFun(str[0], i1, str[2], i3, str[4], i5, str[6], i7);
        }
        else
        {
            GoDealLoadEvent("参数传递出错啦！");
        }
    }

    /// <summary>
    /// 材质对比APP调Unity
    /// </summary>
    /// <param name="getMaterialName"></param>
    void GoMaterialContrast(string getMaterialName)
    {
        // Only the empty string is ignored here; a null name passes this check.
        if (getMaterialName == string.Empty)
        {
            return;
        }
        GlassesListManager._instance.MaterialContrastFun(getMaterialName);
        // Touch input is switched off while materials are being compared. ClickGCGoTryPage and
        // ClickMCGoTryPage switch it back on.
        GetComponent<TouchManager>().UseTouch(false);
    }

    /// <summary>
    /// 试戴截图
    /// </summary>
    void GoTryCapture(string directoryName) 
    {
        // A null or empty directory name falls back to "unity".
        if (directoryName == null || directoryName == string.Empty)
        {
            directoryName = "unity";
        }
        TakingPicture.TryCaptureCamera(directoryName);
    }

    /// <summary>
    /// 对比截图
    /// </summary>
    void GoContrastCapture(string directoryName) 
    {
        if (directoryName == null || directoryName == string.Empty)
        {
            directoryName = "unity";
        }
        // Uses the same "unity" default as GoTryCapture but routes to the contrast capture.
        TakingPicture.ContrastCaptureCamera(directoryName);
    }

    /// <summary>
    /// 关闭UI
    /// 试戴
    /// </summary>
    public void GetTryCapture(string pathString)
    {
        // Passes the capture path to the host's TryCapture method unchanged.
        jo.Call("TryCapture", new object[] { pathString });
    }

    /// <summary>
    /// 关闭UI
    /// 对比
    /// </summary>
    public void GetContrastCapture(string pathString)
    {
        // Same as GetTryCapture, but targets the host's ContrastCapture method.
        jo.Call("ContrastCapture", new object[] { pathString });
    }

    /// <summary>
    /// 眼镜对比关闭
    /// </summary>
    void GlassesContrast()
    {
        GlassesListManager._instance.EscGlassesContrast();
    }

    /// <summary>
    /// 材质对比关闭
    /// </summary>
    void MaterialContrast()
    {
        GlassesListManager._instance.EscMaterialContrast();
    }


    /// <summary>
    /// 重新设定人脸检测
    /// </summary>
    void ResetFaceDetect()
    {
        // Only raises UserInfoManager's isDetectionFace flag; no detection runs inside this
        // method.
        UserInfoManager._instance.isDetectionFace = true;
    }

    /// <summary>
    /// 开启追踪器
    /// </summary>
    void StartTracker()
    {
        UserInfoManager._instance.DoStartTracker();
    }

    /// <summary>
    /// 关闭追踪器
    /// </summary>
    void StopTracker()
    {
        UserInfoManager._instance.DoStopTracker();
    }

    /// <summary>
    /// 眼镜试戴界面按钮
    /// </summary>
    public void ClickGCGoTryPage(string getGlassesName, int theVersion, string getMaterialName)
    {
        // Cuts everything from the first '(' onwards and appends "+version". For example,
        // "Round(Gold)" with version 3 becomes "Round+3", the same shape GetModel parses. A name
        // without '(' is kept whole.
        string[] str = getGlassesName.Split('(');
        string str_getGlassesName = str[0] + "+" + theVersion;

        jo.Call("GCGoTryPage", new object[] { str_getGlassesName, getMaterialName });

        // Touch values are reset before touch is enabled, so the new try-on page starts from reset
        // values.
        GetComponent<TouchManager>().InitTouchValue();
        GetComponent<TouchManager>().UseTouch(true);

    }

    /// <summary>
    /// 眼镜材质按钮
    /// </summary>
    /// <param name="MaterialName"></param>
    public void ClickMCGoTryPage(string MaterialName)
    {
        // Re-enables the touch input that GoMaterialContrast turned off.
        jo.Call("MCGoTryPage", new object[] { MaterialName });
        GetComponent<TouchManager>().UseTouch(true);
    }

    /// <summary>
    /// 后退按键
    /// </summary>
    public void DealBackspaceEvent()
    {
        jo.Call("BackspceEvent");
    }

    /// <summary>
    /// 回车按键
    /// </summary>
    public void DealEnterEvent()
    {
        jo.Call("EnterEvent");
    }

    /// <summary>
    /// 测试 弹吐司
    /// </summary>
    public void TestToast(string str)
    {
        // The single string goes to the host's Toast method as its one argument.
        jo.Call("Toast", str);
    }

    /// <summary>
    /// 选择操作物体
    /// </summary>
    /// <param name="str">unity界面上的名字</param>
    /// <param name="selectName">OA要显示给用户看的名字</param>
    public void SelectTransformObject(string str, string selectName)
    {
        jo.Call("STransformObject", new object[] { str, selectName });
    }

    /// <summary>
    /// 不用选择操作物体
    /// </summary>
    public void DelectTransformObject()
    {
        jo.Call("DTransformObject");
    }

    /// <summary>加载新选择的眼镜时，还原tag
    /// 清空touch状态
    /// </summary>
    void ClearTouch()
    {
        // Clears touch state and tells the host that nothing is selected. Then each original and
        // contrast glasses object is destroyed, both lists are emptied and both current try
        // references are set to null, leaving no glasses loaded.
        GetComponent<TouchManager>().ClearTouch();
        DelectTransformObject();
        // Every entry must be non-null here, because .gameObject is read on each entry before
        // Destroy.
        for (int i = 0; i < GlassesListManager._instance.OriginalGlassesList.Count; i++)
        {
            Destroy(GlassesListManager._instance.OriginalGlassesList[i].gameObject);
            GlassesListManager._instance.OriginalGlassesList[i] = null;
        }

        for (int i = 0; i < GlassesListManager._instance.ContrastGlassesList.Count; i++)
        {
            Destroy(GlassesListManager._instance.ContrastGlassesList[i].gameObject);
            GlassesListManager._instance.ContrastGlassesList[i] = null;
        }
        GlassesListManager._instance.OriginalGlassesList.Clear();
        GlassesListManager._instance.OriginalTry = null;

        GlassesListManager._instance.ContrastGlassesList.Clear();
        GlassesListManager._instance.ContrastTry = null;
    }
    #endregion

    #region 瞳距检测

    /// <summary>
    /// 检测瞳距，回到检测瞳距的界面，即回到APP的loading的界面
    /// </summary>
    void GoDetectionPD()
    {
        // GetComponent returns null when this object has no DetectionPD, and in that case the call
        // does nothing.
        DetectionPD _detectionPD = GetComponent<DetectionPD>();
        if (_detectionPD != null)
        {
            // Writes 0 to the DetectionPD preference and clears the component's done and
            // initialised flags before setting isGoDetectionPD, so detection starts over from
            // scratch.
            PlayerPrefs.SetInt("DetectionPD", 0);
            _detectionPD.isAlreadyDetectionPD = false;
            _detectionPD.isInited = false;
            _detectionPD.isGoDetectionPD = true;
        }  
    }

    /// <summary>
    /// 没有检测瞳距，检测瞳距界面的返回按钮调用
    /// </summary>
    void BackNoDetectionPD()
    {
        DetectionPD _detectionPD = GetComponent<DetectionPD>();
        if (_detectionPD != null)
        {
            // Unlike GoDetectionPD, this leaves the saved preference and isAlreadyDetectionPD
            // untouched; it only leaves detection and clears the initialised flag.
            _detectionPD.isGoDetectionPD = false; 
            _detectionPD.isInited = false; 
        }
    }

    /// <summary>
    /// 检测瞳距的start键调用，APP保存瞳距数值
    /// </summary>
    public void SaveDetectionPD(string pdValue)
    {
        // Forwards the pd string to the host's SaveDetectionPD method as its one argument.
        jo.Call("SaveDetectionPD", new object[] { pdValue });
    }


    #endregion

    #region 检测机型支持所有图片格式


    /// <summary>
    /// Queries SystemInfo.SupportsTextureFormat for a fixed list of formats, one block per format
    /// in code order. Each block appends "Name-支持;" when the format is supported or "Name-不支持;"
    /// when it isn't, building a string such as "Alpha8-支持;ARGB4444-不支持;…".
    /// </summary>
    void checkSupportTextureFormat()
    {
        string str = string.Empty;
        if (SystemInfo.SupportsTextureFormat(TextureFormat.Alpha8))
        {
            str += "Alpha8-支持;";
        }
        else
        {
            str += "Alpha8-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ARGB4444))
        {
            str += "ARGB4444-支持;";
        }
        else
        {
            str += "ARGB4444-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGB24))
        {
            str += "RGB24-支持;";
        }
        else
        {
            str += "RGB24-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBA32))
        {
            str += "RGBA32-支持;";
        }
        else
        {
            str += "RGBA32-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ARGB32))
        {
            str += "ARGB32-支持;";
        }
        else
        {
            str += "ARGB32-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGB565))
        {
            str += "RGB565-支持;";
        }
        else
        {
            str += "RGB565-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.R16))
        {
            str += "R16-支持;";
        }
        else
        {
            str += "R16-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1))
        {
            str += "DXT1-支持;";
        }
        else
        {
            str += "DXT1-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT5))
        {
            str += "DXT5-支持;";
        }
        else
        {
            str += "DXT5-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBA4444))
        {
            str += "RGBA4444-支持;";
        }
        else
        {
            str += "RGBA4444-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.BGRA32))
        {
            str += "BGRA32-支持;";
        }
        else
        {
            str += "BGRA32-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RHalf))
        {
            str += "RHalf-支持;";
        }
        else
        {
            str += "RHalf-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGHalf))
        {
            str += "RGHalf-支持;";
        }
        else
        {
            str += "RGHalf-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBAHalf))
        {
            str += "RGBAHalf-支持;";
        }
        else
        {
            str += "RGBAHalf-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RFloat))
        {
            str += "RFloat-支持;";
        }
        else
        {
            str += "RFloat-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGFloat))
        {
            str += "RGFloat-支持;";
        }
        else
        {
            str += "RGFloat-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBAFloat))
        {
            str += "RGBAFloat-支持;";
        }
        else
        {
            str += "RGBAFloat-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.YUY2))
        {
            str += "YUY2-支持;";
        }
        else
        {
            str += "YUY2-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB2))
        {
            str += "PVRTC_RGB2-支持;";
        }
        else
        {
            str += "PVRTC_RGB2-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA2))
        {
            str += "PVRTC_RGBA2-支持;";
        }
        else
        {
            str += "PVRTC_RGBA2-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB4))
        {
            str += "PVRTC_RGB4-支持;";
        }
        else
        {
            str += "PVRTC_RGB4-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA4))
        {
            str += "PVRTC_RGBA4-支持;";
        }
        else
        {
            str += "PVRTC_RGBA4-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4))
        {
            str += "ETC_RGB4-支持;";
        }
        else
        {
            str += "ETC_RGB4-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGB4))
        {
            str += "ATC_RGB4-支持;";
        }
        else
        {
            str += "ATC_RGB4-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGBA8))
        {
            str += "ATC_RGBA8-支持;";
        }
        else
        {
            str += "ATC_RGBA8-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_R))
        {
            str += "EAC_R-支持;";
        }
        else
        {
            str += "EAC_R-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_R_SIGNED))
        {
            str += "EAC_R_SIGNED-支持;";
        }
        else
        {
            str += "EAC_R_SIGNED-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_RG))
        {
            str += "EAC_RG-支持;";
        }
        else
        {
            str += "EAC_RG-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_RG_SIGNED))
        {
            str += "EAC_RG_SIGNED-支持;";
        }
        else
        {
            str += "EAC_RG_SIGNED-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGB))
        {
            str += "ETC2_RGB-支持;";
        }
        else
        {
            str += "ETC2_RGB-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA1))
        {
            str += "ETC2_RGBA1-支持;";
        }
        else
        {
            str += "ETC2_RGBA1-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8))
        {
            str += "ETC2_RGBA8-支持;";
        }
        else
        {
            str += "ETC2_RGBA8-不支持;";
        }
        // The ASTC checks cover RGB and then RGBA block sizes from 4x4 to 12x12, each size checked
        // separately.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_4x4))
        {
            str += "ASTC_RGB_4x4-支持;";
        }
        else
        {
            str += "ASTC_RGB_4x4-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_5x5))
        {
            str += "ASTC_RGB_5x5-支持;";
        }
        else
        {
            str += "ASTC_RGB_5x5-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_6x6))
        {
            str += "ASTC_RGB_6x6-支持;";
        }
        else
        {
            str += "ASTC_RGB_6x6-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_8x8))
        {
            str += "ASTC_RGB_8x8-支持;";
        }
        else
        {
            str += "ASTC_RGB_8x8-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_10x10))
        {
            str += "ASTC_RGB_10x10-支持;";
        }
        else
        {
            str += "ASTC_RGB_10x10-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_12x12))
        {
            str += "ASTC_RGB_12x12-支持;";
        }
        else
        {
            str += "ASTC_RGB_12x12-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_4x4))
        {
            str += "ASTC_RGBA_4x4-支持;";
        }
        else
        {
            str += "ASTC_RGBA_4x4-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_5x5))
        {
            str += "ASTC_RGBA_5x5-支持;";
        }
        else
        {
            str += "ASTC_RGBA_5x5-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_6x6))
        {
            str += "ASTC_RGBA_6x6-支持;";
        }
        else
        {
            str += "ASTC_RGBA_6x6-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_8x8))
        {
            str += "ASTC_RGBA_8x8-支持;";
        }
        else
        {
            str += "ASTC_RGBA_8x8-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_10x10))
        {
            str += "ASTC_RGBA_10x10-支持;";
        }
        else
        {
            str += "ASTC_RGBA_10x10-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_12x12))
        {
            str += "ASTC_RGBA_12x12-支持;";
        }
        else
        {
            str += "ASTC_RGBA_12x12-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4_3DS))
        {
            str += "ETC_RGB4_3DS-支持;";
        }
        else
        {
            str += "ETC_RGB4_3DS-不支持;";
        }
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGBA8_3DS))
        {
            str += "ETC_RGBA8_3DS-支持;";
        }
        else
        {
            str += "ETC_RGBA8_3DS-不支持;";
        }
    }

    #endregion

    #region 实时缩率图测量眼镜参数部分

    /// <summary>
    /// 接收到的输入的参数
    /// </summary>
    /// <param name="_str"></param>
    void get_Measure(string _str)
    {
        // Expects "length+pd", numbers written with a point; fewer than two parts are reported to
        // the host as an error, and non-numeric parts throw a format error.
        string[] _indexArr = _str.Split('+');
        if (_indexArr.Length < 2)
        {
            GoDealLoadEvent("参数传递出错啦！");
            return;
        }
        float _sLen = float.Parse(_indexArr[0], CultureInfo.InvariantCulture);
        float _pd = float.Parse(_indexArr[1], CultureInfo.InvariantCulture);
        // The length comes from the first field and pd from the second, in input order; any fields
        // after these two are ignored.
        GetComponent<MeasureDataJson>().getMeasure(_sLen, _pd);
    }

    /// <summary>
    /// 取消测量
    /// </summary>
    void cancel_Measure()
    {
        // Cancellation is handled entirely by the MeasureDataJson component on this GameObject.
        GetComponent<MeasureDataJson>().cancelMeasure();
    }

    /// <summary>
    /// 获得测量结果JSON字符串传递给Native
    /// </summary>
    /// <param name="_str"></param>
    public void getMeasure(string _str)
    {
        // The measurement JSON string goes to the host's getMeasure method unchanged.
        jo.Call("getMeasure", new object[] { _str });
    }

    /// <summary>
    /// 获取测量进度
    /// </summary>
    /// <param name="_int"></param>
    public void AMeasureProgress(int _int)
    {
        // The progress value is passed as a single int argument to the host's AMeasureProgress
        // method.
        jo.Call("AMeasureProgress", _int);
    }

    #endregion

    #region 设置眼镜数量显示与否   测试编号显示与否（1是显示0是隐藏）
    /// <summary>
    /// 设置眼镜数量显示与否 
    /// </summary>
    /// <param name="_show2hide"></param>
    void setActiveGlassesNumber(string _show2hide)
    {
        // Only the exact strings "0" and "1" change isShowContrastNum. Any other value, such as
        // null or " 1", leaves the flag as it was.
        if (_show2hide == "0" || _show2hide == "1")
        {
            if (_show2hide == "1")
            {
                GlassesListManager._instance.isShowContrastNum = true;
            }
            if (_show2hide == "0")
            {
                GlassesListManager._instance.isShowContrastNum = false;
            }
        }
    }
    #endregion // end

}
