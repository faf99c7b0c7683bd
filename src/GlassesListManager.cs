/*
 * Drives a glasses try-on view that shows one model alone or up to four models side by side in
 * screen quadrants, and lets each quadrant cycle through its model's materials. ContrastTryFun and
 * TryGlassesFun destroy the previous instances and start LoadAssetBundleManager coroutines to load
 * new ones. MaterialContrastFun pairs the current model with a same-named copy so materials can be
 * compared, and MaterialUINumFun resets the slot counters and arms the split-screen input. Once
 * input is armed, Update turns a horizontal swipe in a quadrant into a call to the private
 * SwitchMaterialFun, which steps that slot's wrapped index and applies the material. OnGUI turns a
 * double-click into promoting that quadrant's model to the single view and reporting it through
 * Unity2NativeManager. The isSplitScreen and isSwitchForTrue flags gate both input paths; the
 * entry methods set them and HideSplitScreenUI clears them.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Needs a SplitScreenToContrast on the same GameObject, which Start fetches. The comparison entry
/// methods also need a TouchManager there, and the double-click path needs
/// Unity2NativeManager._instance to be set.
/// </summary>
public class GlassesListManager : MonoBehaviour
{

    /// <summary>
    /// Instances for slot A, the upper-left quadrant, which pairs with ParentAddChild01 and
    /// OriginalTry. OnGUI searches this list by GameObject name to find the model to promote, so
    /// names here must match those in the other lists.
    /// </summary>
    public List<GameObject> OriginalGlassesList;
    /// <summary>
    /// Instances for slot B, the upper-right quadrant, paired with ParentAddChild02 and
    /// ContrastTry.
    /// </summary>
    public List<GameObject> ContrastGlassesList;

    /// <summary>
    /// Instances for slot C (lower-left, ParentAddChild03, BAContrastTry) and slot D (lower-right,
    /// ParentAddChild04, BBContrastTry).
    /// </summary>
    public List<GameObject> BAContrastGlassesList;
    public List<GameObject> BBContrastGlassesList;

    //新增
    public static GlassesListManager _instance;
    /// <summary>
    /// Assigned in the inspector or, if left empty, taken from this GameObject in Start. Every load
    /// and material change goes through it, so it must be present before any public entry method
    /// runs.
    /// </summary>
    [SerializeField]
    private LoadAssetBundleManager LoadAssetBundle;

    public float OriginalTryPosition;
    /// <summary>
    /// Active model in slot A. A double-click promotion replaces it, and TryGlassesFun and
    /// ContrastTryFun null it before loading.
    /// </summary>
    public GameObject OriginalTry;
    /// <summary>
    /// Active models in slots B, C and D. When one of these is null, Update, OnGUI and
    /// MaterialUINumFun skip that slot.
    /// </summary>
    public GameObject ContrastTry;

    public GameObject BAContrastTry;
    public GameObject BBContrastTry;

    public Vector3 OriginalTryScale = Vector3.zero;
    /// <summary>
    /// Versions stored by TryGlassesFun and ContrastTryFun. OnGUI forwards the one that matches the
    /// promoted slot to ClickGCGoTryPage.
    /// </summary>
    public int O_versionID = 1;
    public int C_versionID = 1;
    public int BA_versionID = 1;
    public int BB_versionID = 1;

    /// <summary>
    /// Fetched from this GameObject in Start. SplitScreenForTrueEvent is called on entering a
    /// comparison and SplitScreenForFalseEvent on leaving it.
    /// </summary>
    private SplitScreenToContrast SSC;
    /// <summary>
    /// Parent of the four counter labels. Labels are written only while it is active, so when it is
    /// hidden the counters still advance but the labels keep their old text.
    /// </summary>
    public GameObject ContrastNum_Container;
    public GameObject BG;
    public UILabel A_Label;
    /// <summary>
    /// Slot A counter. A_UICount is the number of material names on OriginalTry, and A_UICurrentInt
    /// is the 1-based position shown as "current/count". The B, C and D triples follow the same
    /// pattern.
    /// </summary>
    private int A_UICount = 1, A_UICurrentInt = 1;
    public UILabel B_Label;
    private int B_UICount = 1, B_UICurrentInt = 1;
    public UILabel C_Label;
    private int C_UICount = 1, C_UICurrentInt = 1;
    public UILabel D_Label;
    private int D_UICount = 1, D_UICurrentInt = 1;
    /// <summary>
    /// ShowSplitScreenUI reads this through _instance. When it is false the counter container is
    /// never activated, so no label gets updated.
    /// </summary>
    public bool isShowContrastNum = true;

    /// <summary>
    /// True while a comparison is on screen; Update and OnGUI do nothing when it is false.
    /// MaterialUINumFun and MaterialContrastFun set it, and HideSplitScreenUI clears it.
    /// </summary>
    private bool isSplitScreen;
    /// <summary>
    /// True after MaterialUINumFun (glasses comparison) and false after MaterialContrastFun
    /// (material comparison). It enables swipes in Update and makes OnGUI choose ClickGCGoTryPage
    /// over ClickMCGoTryPage.
    /// </summary>
    private bool isSwitchForTrue;

    private Vector2 touchPosition;
    private Vector2 touchDeltaPosition;
    /// <summary>
    /// The quadrant flags record where the touch began. isGrid marks a swipe that is still pending,
    /// so each touch switches at most one material before the next Began.
    /// </summary>
    private bool isGrid, isAGrid, isBGrid, isCGrid, isDGrid;
    /// <summary>
    /// 0-based material index for each slot. The wraparound in SwitchMaterialFun keeps each one
    /// within 0..count-1.
    /// </summary>
    private int switchID_A, switchID_B, switchID_C, switchID_D;

    /// <summary>
    /// Created empty in Start, so it is null before Start has run.
    /// </summary>
    public Dictionary<string, Material> dictAssetBundleRefs;
    /// <summary>
    /// Name of the material currently applied in each slot. On a promotion, OnGUI copies the
    /// promoted slot's name into OriginalTryMaterialName and sends it to the native side.
    /// </summary>
    public string OriginalTryMaterialName, ContrastTryMaterialName, BAContrastTryMaterialName, BBContrastTryMaterialName;

    private void Awake()
    {
        // Whichever instance ran Awake last replaces _instance, and ShowSplitScreenUI reads
        // isShowContrastNum through it.
        _instance = this;
    }
    void Start()
    {
        // Falls back to GetComponent only when the serialized field was left empty.
        if (LoadAssetBundle == null)
        {
            LoadAssetBundle = gameObject.GetComponent<LoadAssetBundleManager>();
        }
        dictAssetBundleRefs = new Dictionary<string, Material>();
        SSC = GetComponent<SplitScreenToContrast>();
        // Starts with the counter container hidden and both input flags cleared.
        HideSplitScreenUI();
    }


    /// <summary>
    /// Handles swipes only during glasses comparison, when both isSplitScreen and isSwitchForTrue
    /// are true, and reads only the first touch.
    /// </summary>
    void Update()
    {
        //左右滑动
        if (isSplitScreen)
        {
            if (Input.touchCount > 0 && isSwitchForTrue)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    touchPosition = Vector2.zero;
                    // Touch coordinates start at the bottom-left, so y >= Screen.height / 2 is the
                    // upper half; the quadrants are A upper-left, B upper-right, C lower-left and
                    // D lower-right. The division is integer, so a height of 1081 gives 540. A
                    // touch exactly on the vertical midline counts as A in the upper half but D in
                    // the lower half.
                    touchPosition = Input.GetTouch(0).position;
                    //上半屏
                    if (touchPosition.y >= Screen.height / 2)
                    {
                        if (touchPosition.x <= Screen.width / 2)
                        {
                            isAGrid = true;
                            isBGrid = false;
                            isCGrid = false;
                            isDGrid = false;
                        }
                        else
                        {
                            isAGrid = false;
                            isBGrid = true;
                            isCGrid = false;
                            isDGrid = false;
                        }
                    }
                    //下半屏
                    if (touchPosition.y < Screen.height / 2)
                    {
                        if (touchPosition.x < Screen.width / 2)
                        {
                            isAGrid = false;
                            isBGrid = false;
                            isCGrid = true;
                            isDGrid = false;
                        }
                        else
                        {
                            isAGrid = false;
                            isBGrid = false;
                            isCGrid = false;
                            isDGrid = true;
                        }
                    }
                    // Arms the pending swipe. It is cleared by the first Moved event whose
                    // horizontal delta passes the threshold.
                    isGrid = true;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    touchDeltaPosition = Vector2.zero;
                    // deltaPosition is the touch's movement since the previous frame. A swipe
                    // counts only when one frame's horizontal change exceeds 0.24 in magnitude.
                    touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                    //给正临时变
                    if (touchDeltaPosition.x > 0.24f && isGrid)
                    {

                        // Because Began sets exactly one quadrant flag, exactly one of these four
                        // checks matches, and the null check stops an empty quadrant from
                        // switching. A rightward swipe passes isRight true, which steps the slot's
                        // index backwards.
                        if ((!isBGrid) && (!isCGrid) && (!isDGrid) && isAGrid)
                        {
                            if (OriginalTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild01, LoadAssetBundle.TheAddChildLayer01, true, false, false, false, true);
                            }
                        }
                        if ((!isAGrid) && (!isCGrid) && (!isDGrid) && isBGrid)
                        {
                            if (ContrastTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild02, LoadAssetBundle.TheAddChildLayer02, false, true, false, false, true);
                            }
                        }
                        if ((!isAGrid) && (!isBGrid) && (!isDGrid) && isCGrid)
                        {
                            if (BAContrastTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild03, LoadAssetBundle.TheAddChildLayer03, false, false, true, false, true);
                            }
                        }
                        if ((!isAGrid) && (!isBGrid) && (!isCGrid) && isDGrid)
                        {
                            if (BBContrastTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild04, LoadAssetBundle.TheAddChildLayer04, false, false, false, true, true);
                            }
                        }
                        // Clearing the flags ends this touch's swipe, so dragging further does
                        // nothing until a new Began.
                        isAGrid = false;
                        isBGrid = false;
                        isCGrid = false;
                        isDGrid = false;
                        isGrid = false;
                    }
                    //负临时变
                    if (touchDeltaPosition.x < -0.24f && isGrid)
                    {

                        // A leftward swipe uses the same slot selection but passes isRight false,
                        // which steps the index forwards.
                        if ((!isBGrid) && (!isCGrid) && (!isDGrid) && isAGrid)
                        {
                            if (OriginalTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild01, LoadAssetBundle.TheAddChildLayer01, true, false, false, false, false);
                            }
                        }
                        if ((!isAGrid) && (!isCGrid) && (!isDGrid) && isBGrid)
                        {
                            if (ContrastTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild02, LoadAssetBundle.TheAddChildLayer02, false, true, false, false, false);
                            }
                        }
                        if ((!isAGrid) && (!isBGrid) && (!isDGrid) && isCGrid)
                        {
                            if (BAContrastTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild03, LoadAssetBundle.TheAddChildLayer03, false, false, true, false, false);
                            }
                        }
                        if ((!isAGrid) && (!isBGrid) && (!isCGrid) && isDGrid)
                        {
                            if (BBContrastTry != null)
                            {
                                SwitchMaterialFun(LoadAssetBundle.ParentAddChild04, LoadAssetBundle.TheAddChildLayer04, false, false, false, true, false);
                            }
                        }
                        isAGrid = false;
                        isBGrid = false;
                        isCGrid = false;
                        isDGrid = false;
                        isGrid = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Double-click handling, active in both comparison modes. GUI coordinates start at the
    /// top-left, so y &lt;= Screen.height / 2 is the upper half, matching the quadrants Update
    /// uses.
    /// </summary>
    private void OnGUI()
    {
        if (isSplitScreen)
        {
            Event currentEvent = Event.current;
            if (currentEvent != null && currentEvent.isMouse)
            {
                if (currentEvent.type == EventType.MouseDown)
                {
                    // The checks below run in the order B, C, D, and each returns once handled, so
                    // at most one quadrant is promoted. A double-click in the upper-left, or in a
                    // quadrant whose model is null, falls through and keeps OriginalTry.
                    if (currentEvent.clickCount == 2)
                    {
                        if (ContrastTry != null)
                        {
                            if (currentEvent.mousePosition.y <= Screen.height / 2)
                            {
                                if (currentEvent.mousePosition.x > Screen.width / 2)
                                {
                                    // Hides every slot-A instance, then shows the first one whose
                                    // GameObject name equals the contrast model's name. If none
                                    // matches, slot A stays hidden and no material or notification
                                    // is sent, but the contrast list is still hidden and split
                                    // screen still ends.
                                    GameObject theNewOriginalTry = null;
                                    for (int i = 0; i < OriginalGlassesList.Count; i++)
                                    {
                                        OriginalGlassesList[i].gameObject.SetActive(false);
                                    }
                                    for (int n = 0; n < OriginalGlassesList.Count; n++)
                                    {
                                        if (OriginalGlassesList[n].gameObject.name == ContrastTry.gameObject.name)
                                        {
                                            theNewOriginalTry = OriginalGlassesList[n].gameObject;
                                            theNewOriginalTry.gameObject.SetActive(true);
                                            break;
                                        }
                                    }
                                    if (theNewOriginalTry != null)
                                    {
                                        // The promotion copies this slot's material name into
                                        // OriginalTryMaterialName and makes the found instance
                                        // OriginalTry. The material is then applied under
                                        // ParentAddChild01 using slot A's flag pattern.
                                        if (ContrastTryMaterialName != null)
                                        {
                                            OriginalTryMaterialName = ContrastTryMaterialName;
                                            OriginalTry = theNewOriginalTry;
                                            LoadAssetBundle.SetMaterialFun(theNewOriginalTry, LoadAssetBundle.ParentAddChild01, true, ContrastTryMaterialName, true, false, false, false);

                                            //通知活动页面，GC试戴
                                            if (isSwitchForTrue)
                                            {
                                                // isSwitchForTrue is true only in glasses
                                                // comparison, where the name, C_versionID and
                                                // material go to ClickGCGoTryPage. In material
                                                // comparison only the material name goes to
                                                // ClickMCGoTryPage.
                                                Unity2NativeManager._instance.ClickGCGoTryPage(theNewOriginalTry.name, C_versionID, ContrastTryMaterialName);
                                            }
                                            else
                                            {
                                                //通知平台页面，跳转试戴
                                                Unity2NativeManager._instance.ClickMCGoTryPage(ContrastTryMaterialName);
                                            }
                                        }
                                    }
                                    // Only the promoted slot's instances are hidden here; the
                                    // other contrast slots' lists are left as they are.
                                    for (int A = 0; A < ContrastGlassesList.Count; A++)
                                    {
                                        ContrastGlassesList[A].gameObject.SetActive(false);
                                    }
                                    // Clears both input flags before SplitScreenForFalseEvent, so
                                    // no further swipe or double-click is handled until a
                                    // comparison is entered again.
                                    HideSplitScreenUI();
                                    SSC.SplitScreenForFalseEvent();
                                    return;
                                }
                            }
                        }
                        // Slot C covers the lower half, left side, including the midline. It
                        // mirrors the slot B branch, using BAContrastTry, BA_versionID and
                        // BAContrastGlassesList.
                        if (BAContrastTry != null)
                        {
                            if (currentEvent.mousePosition.y > Screen.height / 2)
                            {
                                if (currentEvent.mousePosition.x <= Screen.width / 2)
                                {
                                    GameObject theNewOriginalTry = null;
                                    for (int i = 0; i < OriginalGlassesList.Count; i++)
                                    {
                                        OriginalGlassesList[i].gameObject.SetActive(false);
                                    }
                                    for (int n = 0; n < OriginalGlassesList.Count; n++)
                                    {
                                        if (OriginalGlassesList[n].gameObject.name == BAContrastTry.gameObject.name)
                                        {
                                            theNewOriginalTry = OriginalGlassesList[n].gameObject;
                                            theNewOriginalTry.gameObject.SetActive(true);
                                            break;
                                        }
                                    }
                                    if (theNewOriginalTry != null)
                                    {
                                        if (BAContrastTryMaterialName != null)
                                        {
                                            OriginalTryMaterialName = BAContrastTryMaterialName;
                                            OriginalTry = theNewOriginalTry;
                                            LoadAssetBundle.SetMaterialFun(theNewOriginalTry, LoadAssetBundle.ParentAddChild01, true, BAContrastTryMaterialName, true, false, false, false);

                                            //通知活动页面，GC试戴
                                            if (isSwitchForTrue)
                                            {
                                                Unity2NativeManager._instance.ClickGCGoTryPage(theNewOriginalTry.name, BA_versionID, BAContrastTryMaterialName);
                                            }
                                            else
                                            {
                                                //通知平台页面，跳转试戴
                                                Unity2NativeManager._instance.ClickMCGoTryPage(BAContrastTryMaterialName);
                                            }
                                        }
                                    }
                                    for (int B = 0; B < BAContrastGlassesList.Count; B++)
                                    {
                                        BAContrastGlassesList[B].gameObject.SetActive(false);
                                    }
                                    HideSplitScreenUI();
                                    SSC.SplitScreenForFalseEvent();
                                    return;
                                }
                            }
                        }
                        // Slot D covers the lower-right quadrant and mirrors the slot B branch,
                        // using the BB fields.
                        if (BBContrastTry != null)
                        {
                            if (currentEvent.mousePosition.y > Screen.height / 2)
                            {
                                if (currentEvent.mousePosition.x > Screen.width / 2)
                                {
                                    GameObject theNewOriginalTry = null;
                                    for (int i = 0; i < OriginalGlassesList.Count; i++)
                                    {
                                        OriginalGlassesList[i].gameObject.SetActive(false);
                                    }
                                    for (int n = 0; n < OriginalGlassesList.Count; n++)
                                    {
                                        if (OriginalGlassesList[n].gameObject.name == BBContrastTry.gameObject.name)
                                        {
                                            theNewOriginalTry = OriginalGlassesList[n].gameObject;
                                            theNewOriginalTry.gameObject.SetActive(true);
                                            break;
                                        }
                                    }
                                    if (theNewOriginalTry != null)
                                    {
                                        if (BBContrastTryMaterialName != null)
                                        {
                                            OriginalTryMaterialName = BBContrastTryMaterialName;
                                            OriginalTry = theNewOriginalTry;
                                            LoadAssetBundle.SetMaterialFun(theNewOriginalTry, LoadAssetBundle.ParentAddChild01, true, BBContrastTryMaterialName, true, false, false, false);

                                            //通知活动页面，GC试戴
                                            if (isSwitchForTrue)
                                            {
                                                Unity2NativeManager._instance.ClickGCGoTryPage(theNewOriginalTry.name, BB_versionID, BBContrastTryMaterialName);
                                            }
                                            else
                                            {
                                                //通知平台页面，跳转试戴
                                                Unity2NativeManager._instance.ClickMCGoTryPage(BBContrastTryMaterialName);
                                            }
                                        }
                                    }
                                    for (int B = 0; B < BBContrastGlassesList.Count; B++)
                                    {
                                        BBContrastGlassesList[B].gameObject.SetActive(false);
                                    }
                                    HideSplitScreenUI();
                                    SSC.SplitScreenForFalseEvent();
                                    return;
                                }
                            }
                        }

                        //通知活动页面，GC试戴
                        if (OriginalTry != null && isSwitchForTrue)
                        {
                            // OriginalTry stays the chosen model, and its name, O_versionID and
                            // current material are reported.
                            Unity2NativeManager._instance.ClickGCGoTryPage(OriginalTry.gameObject.name, O_versionID, OriginalTryMaterialName);
                        }
                        else if (OriginalTry != null)
                        {
                            //通知平台页面，跳转试戴
                            Unity2NativeManager._instance.ClickMCGoTryPage(OriginalTryMaterialName);
                        }
                        // When there is no OriginalTry, this double-click leaves split screen
                        // active.
                        if (OriginalTry != null)
                        {
                            HideSplitScreenUI();
                            SSC.SplitScreenForFalseEvent();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 新增：临时变更
    /// </summary>
    void SwitchMaterialFun(GameObject ParentAddChild, string TheAddChildLayer, bool isA, bool isB, bool isC, bool isD, bool isRight)
    {
        // Every call from Update sets exactly one of isA..isD, and ParentAddChild belongs to that
        // slot. A right swipe (isRight) lowers the index and a left swipe raises it.
        if (isRight)
        {
            if (isA)
            {
                switchID_A--;
            }
            if (isB)
            {
                switchID_B--;
            }
            if (isC)
            {
                switchID_C--;
            }
            if (isD)
            {
                switchID_D--;
            }
        }
        else
        {
            if (isA)
            {
                switchID_A++;
            }
            if (isB)
            {
                switchID_B++;
            }
            if (isC)
            {
                switchID_C++;
            }
            if (isD)
            {
                switchID_D++;
            }
        }
        // Wraps all four indices into 0..count-1. Example: with A_UICount 3 and switchID_A 0, a
        // right swipe gives -1, which wraps to 2 and shows "3/3". A left swipe from 2 gives 3,
        // which wraps to 0 and shows "1/3".
        if (switchID_A > A_UICount - 1)
        {
            switchID_A = 0;
        }
        if (switchID_A < 0)
        {
            switchID_A = A_UICount - 1;
        }
        if (switchID_B > B_UICount - 1)
        {
            switchID_B = 0;
        }
        if (switchID_B < 0)
        {
            switchID_B = B_UICount - 1;
        }
        if (switchID_C > C_UICount - 1)
        {
            switchID_C = 0;
        }
        if (switchID_C < 0)
        {
            switchID_C = C_UICount - 1;
        }
        if (switchID_D > D_UICount - 1)
        {
            switchID_D = 0;
        }
        if (switchID_D < 0)
        {
            switchID_D = D_UICount - 1;
        }

        // The shown position is the index plus one. The label is written only while the counter
        // container is active.
        if (isA)
        {
            A_UICurrentInt = switchID_A + 1;
            if (ContrastNum_Container.gameObject.activeSelf)
            {
                A_Label.text = A_UICurrentInt + "/" + A_UICount;
            }
        }

        if (isB)
        {
            B_UICurrentInt = switchID_B + 1;
            if (ContrastNum_Container.gameObject.activeSelf)
            {
                B_Label.text = B_UICurrentInt + "/" + B_UICount;
            }
        }
        if (isC)
        {
            C_UICurrentInt = switchID_C + 1;
            if (ContrastNum_Container.gameObject.activeSelf)
            {
                C_Label.text = C_UICurrentInt + "/" + C_UICount;
            }
        }
        if (isD)
        {
            D_UICurrentInt = switchID_D + 1;
            if (ContrastNum_Container.gameObject.activeSelf)
            {
                D_Label.text = D_UICurrentInt + "/" + D_UICount;
            }
        }

        // Picks the slot's model by comparing the passed parent with the loader's four parents.
        // Any other parent, including ParentAddChild01, falls through to OriginalTry.
        GameObject TheNewTry = null;
        if (ParentAddChild == LoadAssetBundle.ParentAddChild02)
        {
            TheNewTry = ContrastTry;
        }
        else if (ParentAddChild == LoadAssetBundle.ParentAddChild03)
        {
            TheNewTry = BAContrastTry;
        }
        else if (ParentAddChild == LoadAssetBundle.ParentAddChild04)
        {
            TheNewTry = BBContrastTry;
        }
        else
        {
            TheNewTry = OriginalTry;
        }
        if (TheNewTry != null)
        {
            if (isA)
            {
                // Reads the material name at the new index from the model's GlassesJsonManager,
                // records it as the slot's current material, and applies it. SetMaterialFun
                // receives the same flag pattern this slot uses elsewhere in the class.
                string getInitMaterial = TheNewTry.GetComponent<GlassesJsonManager>().materialNameArray[switchID_A];
                OriginalTryMaterialName = getInitMaterial;
                LoadAssetBundle.SetMaterialFun(TheNewTry, ParentAddChild, true, getInitMaterial, true, false, false, false);
            }
            if (isB)
            {
                string getInitMaterial = TheNewTry.GetComponent<GlassesJsonManager>().materialNameArray[switchID_B];
                ContrastTryMaterialName = getInitMaterial;
                LoadAssetBundle.SetMaterialFun(TheNewTry, ParentAddChild, true, getInitMaterial, false, true, false, false);
            }
            if (isC)
            {
                string getInitMaterial = TheNewTry.GetComponent<GlassesJsonManager>().materialNameArray[switchID_C];
                BAContrastTryMaterialName = getInitMaterial;
                LoadAssetBundle.SetMaterialFun(TheNewTry, ParentAddChild, true, getInitMaterial, false, false, true, false);
            }
            if (isD)
            {
                string getInitMaterial = TheNewTry.GetComponent<GlassesJsonManager>().materialNameArray[switchID_D];
                BBContrastTryMaterialName = getInitMaterial;
                LoadAssetBundle.SetMaterialFun(TheNewTry, ParentAddChild, true, getInitMaterial, false, false, false, true);
            }
        }
    }

    /// <summary>
    /// 新增UI
    /// </summary>
    /// <param name="whoIsShow">参数</param>
    public void MaterialUINumFun(string whoIsShow = "")
    {
        // Pass "O_isShow", "C_isShow", "BA_isShow" or "BB_isShow" to reset one slot. Any other
        // string, including the default empty one, resets every slot whose model exists. The
        // method also shows the counter container and arms glasses-comparison input.
        ShowSplitScreenUI();
        if (whoIsShow == "O_isShow")
        {
            if (OriginalTry != null)
            {
                // Resets the slot to index 0 and position 1, then sets the count to the number of
                // material names on the model; four names give "1/4". The "0/0" written first is
                // replaced by the second write straight away.
                A_UICount = 1;
                A_UICurrentInt = 1;
                switchID_A = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    A_Label.text = "0/0";
                }
                A_UICount = OriginalTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    A_Label.text = A_UICurrentInt + "/" + A_UICount;
                }
            }
        }
        else if (whoIsShow == "C_isShow")
        {
            if (ContrastTry != null)
            {
                B_UICount = 1;
                B_UICurrentInt = 1;
                switchID_B = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    B_Label.text = "0/0";
                }
                B_UICount = ContrastTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    B_Label.text = B_UICurrentInt + "/" + B_UICount;
                }
            }
        }
        else if (whoIsShow == "BA_isShow")
        {
            if (BAContrastTry != null)
            {
                C_UICount = 1;
                C_UICurrentInt = 1;
                switchID_C = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    C_Label.text = "0/0";
                }
                C_UICount = BAContrastTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    C_Label.text = C_UICurrentInt + "/" + C_UICount;
                }
            }
        }
        else if (whoIsShow == "BB_isShow")
        {
            if (BBContrastTry != null)
            {
                D_UICount = 1;
                D_UICurrentInt = 1;
                switchID_D = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    D_Label.text = "0/0";
                }
                D_UICount = BBContrastTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    D_Label.text = D_UICurrentInt + "/" + D_UICount;
                }
            }
        }
        else
        {
            if (OriginalTry != null)
            {
                A_UICount = 1;
                A_UICurrentInt = 1;
                switchID_A = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    A_Label.text = "0/0";
                }
                A_UICount = OriginalTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    A_Label.text = A_UICurrentInt + "/" + A_UICount;
                }
            }
            if (ContrastTry != null)
            {
                B_UICount = 1;
                B_UICurrentInt = 1;
                switchID_B = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    B_Label.text = "0/0";
                }
                B_UICount = ContrastTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    B_Label.text = B_UICurrentInt + "/" + B_UICount;
                }
            }
            if (BAContrastTry != null)
            {
                C_UICount = 1;
                C_UICurrentInt = 1;
                switchID_C = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    C_Label.text = "0/0";
                }
                C_UICount = BAContrastTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    C_Label.text = C_UICurrentInt + "/" + C_UICount;
                }
            }
            if (BBContrastTry != null)
            {
                D_UICount = 1;
                D_UICurrentInt = 1;
                switchID_D = 0;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    D_Label.text = "0/0";
                }
                D_UICount = BBContrastTry.GetComponent<GlassesJsonManager>().materialNameArray.Length;
                if (ContrastNum_Container.gameObject.activeSelf)
                {
                    D_Label.text = D_UICurrentInt + "/" + D_UICount;
                }
            }
        }
        // These flags are set after the counts are in place. If called during material comparison,
        // this also switches the input to glasses-comparison behaviour.
        isSwitchForTrue = true;
        isSplitScreen = true;
    }
    void ShowSplitScreenUI()
    {
        // Reads the flag through the static instance rather than through this component.
        if (_instance.isShowContrastNum)
        {
            ContrastNum_Container.gameObject.SetActive(true);
        }
    }
    void HideSplitScreenUI()
    {
        // Clearing both flags turns off Update's swipe handling and OnGUI's double-click handling.
        isSwitchForTrue = false;
        isSplitScreen = false;
        ContrastNum_Container.gameObject.SetActive(false);
    }



    /// <summary>
    /// Loads one model for the single try-on view. Only the slot A and slot B lists are destroyed
    /// here; slot C and D instances and their references are left unchanged.
    /// </summary>
    public void TryGlassesFun(string glassesName, int O_Version)
    {
        O_versionID = 1;
        O_versionID = O_Version;
        //清除眼镜对比数组
        for (int i = 0; i < OriginalGlassesList.Count; i++)
        {
            // Destroy takes effect at the end of the frame. The entries are nulled and the lists
            // cleared straight away, so nothing in this class reaches them afterwards.
            Destroy(OriginalGlassesList[i].gameObject);
            OriginalGlassesList[i] = null;
        }
        for (int i = 0; i < ContrastGlassesList.Count; i++)
        {
            Destroy(ContrastGlassesList[i].gameObject);
            ContrastGlassesList[i] = null;
        }
        OriginalGlassesList.Clear();
        ContrastGlassesList.Clear();

        OriginalTry = null;
        ContrastTry = null;
        string theName = glassesName;
        // Resets the loader's InformationTag before a new load. The coroutine gets the slot A
        // flag, false for the fifth bool and a count of 2, whereas comparison loads pass true and
        // their own count.
        LoadAssetBundle.InformationTag = 0;
        StartCoroutine(LoadAssetBundle.GetResourcesFun(theName, O_Version, true, false, false, false, false, 2));
    }

    /// <summary>
    /// Applies a named material to OriginalTry under ParentAddChild01 without changing
    /// OriginalTryMaterialName or the slot A counter. Does nothing when no model is shown.
    /// </summary>
    public void SwitchMaterialFun(string materialName)
    {
        if (OriginalTry != null)
        {
            LoadAssetBundle.SetMaterialFun(OriginalTry, LoadAssetBundle.ParentAddChild01, true, materialName, true, false, false, false);
        }
    }

    /// <summary>
    /// Starts a comparison of two to four models. Touch control is first turned off through
    /// TouchManager, then every slot's instances are destroyed and its reference nulled, and one
    /// load coroutine starts per named model. A null BA_glasses or BB_glasses leaves that slot
    /// empty.
    /// </summary>
    public void ContrastTryFun(string O_glasses, int O_Version, string C_glasses, int C_Version, string BA_glasses = null, int BA_Version = 1, string BB_glasses = null, int BB_Version = 1)
    {
        //关闭控制器
        GetComponent<TouchManager>().UseTouch(false);
        O_versionID = 1;
        C_versionID = 1;
        O_versionID = O_Version;
        C_versionID = C_Version;
        BA_versionID = 1;
        BB_versionID = 1;
        BA_versionID = BA_Version;
        BB_versionID = BB_Version;
        //清除眼镜对比数组
        for (int i = 0; i < OriginalGlassesList.Count; i++)
        {
            Destroy(OriginalGlassesList[i].gameObject);
            OriginalGlassesList[i] = null;
        }
        for (int i = 0; i < ContrastGlassesList.Count; i++)
        {
            Destroy(ContrastGlassesList[i].gameObject);
            ContrastGlassesList[i] = null;
        }
        for (int i = 0; i < BAContrastGlassesList.Count; i++)
        {
            Destroy(BAContrastGlassesList[i].gameObject);
            BAContrastGlassesList[i] = null;
        }
        for (int i = 0; i < BBContrastGlassesList.Count; i++)
        {
            Destroy(BBContrastGlassesList[i].gameObject);
            BBContrastGlassesList[i] = null;
        }


        OriginalGlassesList.Clear();
        ContrastGlassesList.Clear();
        BAContrastGlassesList.Clear();
        BBContrastGlassesList.Clear();

        OriginalTry = null;
        ContrastTry = null;

        BAContrastTry = null;
        BBContrastTry = null;

        // Enters the split-screen layout before the loads start, and blanks the counters if they
        // are visible.
        SSC.SplitScreenForTrueEvent();
        if (ContrastNum_Container.gameObject.activeSelf)
        {
            A_Label.text = "0/0";
            B_Label.text = "0/0";
            C_Label.text = "0/0";
            D_Label.text = "0/0";
        }
        string O_theName = O_glasses;
        string C_theName = C_glasses;
        string BA_theName = BA_glasses;
        string BB_theName = BB_glasses;

        LoadAssetBundle.InformationTag = 0;

        // Number of models in this comparison, passed to every load coroutine: 2 for O and C, plus
        // one each for BA and BB when given. With BA named and BB null this gives 3.
        int isCurAmount = 2;
        if (BA_theName != null)
        {
            isCurAmount++;
        }
        if (BB_theName != null)
        {
            isCurAmount++;
        }

        for (int i = 0; i < OriginalGlassesList.Count; i++)
        {
            OriginalGlassesList[i].gameObject.SetActive(false);
        }
        if (OriginalGlassesList.Count == 0)
        {
            // Loads slot A: the first of the four slot flags is set, and the fifth bool is true,
            // as in every comparison load.
            StartCoroutine(LoadAssetBundle.GetResourcesFun(O_theName, O_Version, true, false, false, false, true, isCurAmount));
        }
        else
        {
            for (int i = 0; i < OriginalGlassesList.Count; i++)
            {
                // Unity appends "(Clone)" to the name of an instantiated copy, and this check
                // matches on that suffixed name.
                if (OriginalGlassesList[i].name == O_theName + "(Clone)")
                {
                    OriginalGlassesList[i].gameObject.SetActive(true);
                    OriginalTry = OriginalGlassesList[i].gameObject;
                    MaterialUINumFun("O_isShow");
                    break;
                }
                else
                {
                    if (i == OriginalGlassesList.Count - 1)
                    {
                        StartCoroutine(LoadAssetBundle.GetResourcesFun(O_theName, O_Version, true, false, false, false, true, isCurAmount));
                    }
                }
            }
        }
        for (int i = 0; i < ContrastGlassesList.Count; i++)
        {
            ContrastGlassesList[i].gameObject.SetActive(false);
        }
        if (ContrastGlassesList.Count == 0)
        {
            // Slot B load, with the second slot flag set.
            StartCoroutine(LoadAssetBundle.GetResourcesFun(C_theName, C_Version, false, true, false, false, true, isCurAmount));
        }
        else
        {
            for (int i = 0; i < ContrastGlassesList.Count; i++)
            {
                if (ContrastGlassesList[i].name == C_theName + "(Clone)")
                {
                    ContrastGlassesList[i].gameObject.SetActive(true);
                    ContrastTry = ContrastGlassesList[i].gameObject;
                    MaterialUINumFun("C_isShow");
                    break;
                }
                else
                {
                    if (i == OriginalGlassesList.Count - 1)
                    {
                        StartCoroutine(LoadAssetBundle.GetResourcesFun(C_theName, C_Version, false, true, false, false, true, isCurAmount));
                    }
                }
            }
        }

        for (int i = 0; i < BAContrastGlassesList.Count; i++)
        {
            BAContrastGlassesList[i].gameObject.SetActive(false);
        }
        // Slot C loads only when BA_glasses is given, using BA_versionID, which was set from
        // BA_Version above.
        if (BA_theName != null)
        {
            if (BAContrastGlassesList.Count == 0)
            {
                StartCoroutine(LoadAssetBundle.GetResourcesFun(BA_theName, BA_versionID, false, false, true, false, true, isCurAmount));
            }
            else
            {
                for (int i = 0; i < BAContrastGlassesList.Count; i++)
                {
                    if (BAContrastGlassesList[i].name == BA_theName + "(Clone)")
                    {
                        BAContrastGlassesList[i].gameObject.SetActive(true);
                        BAContrastTry = BAContrastGlassesList[i].gameObject;
                        MaterialUINumFun("BA_isShow");
                        break;
                    }
                    else
                    {
                        if (i == OriginalGlassesList.Count - 1)
                        {
                            StartCoroutine(LoadAssetBundle.GetResourcesFun(BA_theName, BA_versionID, false, false, true, false, true, isCurAmount));
                        }
                    }
                }
            }
        }
        for (int i = 0; i < BBContrastGlassesList.Count; i++)
        {
            BBContrastGlassesList[i].gameObject.SetActive(false);
        }
        // Slot D loads only when BB_glasses is given, with the fourth slot flag set and
        // BB_versionID.
        if (BB_theName != null)
        {
            if (BBContrastGlassesList.Count == 0)
            {
                StartCoroutine(LoadAssetBundle.GetResourcesFun(BB_theName, BB_versionID, false, false, false, true, true, isCurAmount));
            }
            else
            {
                for (int i = 0; i < BBContrastGlassesList.Count; i++)
                {
                    if (BBContrastGlassesList[i].name == BB_theName + "(Clone)")
                    {
                        BBContrastGlassesList[i].gameObject.SetActive(true);
                        BBContrastTry = BBContrastGlassesList[i].gameObject;
                        MaterialUINumFun("BB_isShow");
                        break;
                    }
                    else
                    {
                        if (i == OriginalGlassesList.Count - 1)
                        {
                            StartCoroutine(LoadAssetBundle.GetResourcesFun(BB_theName, BB_versionID, false, false, false, true, true, isCurAmount));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the current model next to a copy of itself in slot B so materials can be compared. The
    /// copy is the ContrastGlassesList entry whose name equals OriginalTry's, so OriginalTry must
    /// be set whenever that list has entries.
    /// </summary>
    public void MaterialContrastFun(string C_MaterialName)
    {
        //关闭控制器
        GetComponent<TouchManager>().UseTouch(false);
        for (int i = 0; i < ContrastGlassesList.Count; i++)
        {
            if (OriginalTry.gameObject.name == ContrastGlassesList[i].gameObject.name)
            {
                ContrastTry = ContrastGlassesList[i].gameObject;
            }
            ContrastGlassesList[i].gameObject.SetActive(false);
        }
        // Returns without entering split screen when no matching copy was found and ContrastTry
        // was null.
        if (ContrastTry == null)
        {
            return;
        }
        SSC.SplitScreenForTrueEvent();
        if (ContrastNum_Container.gameObject.activeSelf)
        {
            A_Label.text = "0/0";
            B_Label.text = "0/0";
            C_Label.text = "0/0";
            D_Label.text = "0/0";
        }

        // Shows the counters but sets isSwitchForTrue false, so swipes are off and a double-click
        // reports through ClickMCGoTryPage. The slot counts are not recomputed here.
        ShowSplitScreenUI();
        isSwitchForTrue = false;
        isSplitScreen = true;
        OriginalTry.gameObject.SetActive(true);
        ContrastTry.gameObject.SetActive(true);

        ContrastTryMaterialName = C_MaterialName;
        // Records and applies the requested material on the copy using slot B's flag pattern. A
        // double-click on the copy can then carry this material over to OriginalTry.
        LoadAssetBundle.SetMaterialFun(ContrastTry, LoadAssetBundle.ParentAddChild02, true, C_MaterialName, false, true, false, false);
    }

    /// <summary>
    /// 退出眼镜对比状态
    /// </summary>
    public void EscGlassesContrast()
    {
        // Leaves any comparison with every slot hidden, OriginalTry included. The instances stay
        // in their lists.
        if (OriginalTry != null)
        {
            OriginalTry.gameObject.SetActive(false);
        }
        if (ContrastTry != null)
        {
            ContrastTry.gameObject.SetActive(false);
        }
        if (BAContrastTry != null)
        {
            BAContrastTry.gameObject.SetActive(false);
        }
        if (BBContrastTry != null)
        {
            BBContrastTry.gameObject.SetActive(false);
        }
        // CancelInvoke stops every pending Invoke call on this component before the split-screen
        // state is cleared.
        CancelInvoke();
        HideSplitScreenUI();
        SSC.SplitScreenForFalseEvent();
    }
    /// <summary>
    /// 退出镜框对比状态
    /// </summary>
    public void EscMaterialContrast()
    {
        // Same exit as EscGlassesContrast, except that OriginalTry is shown again, returning to
        // the single try-on view.
        if (OriginalTry != null)
        {
            OriginalTry.gameObject.SetActive(true);
        }
        if (ContrastTry != null)
        {
            ContrastTry.gameObject.SetActive(false);
        }
        if (BAContrastTry != null)
        {
            BAContrastTry.gameObject.SetActive(false);
        }
        if (BBContrastTry != null)
        {
            BBContrastTry.gameObject.SetActive(false);
        }
        CancelInvoke();
        HideSplitScreenUI();
        SSC.SplitScreenForFalseEvent();
    }
}
