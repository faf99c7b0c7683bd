/*
 * Lets the user adjust a selected try-on object by touch. A tap raycasts into the scene; hitting a
 * collider tagged "gTransform" makes that collider's grandparent the target. With a target,
 * one-finger vertical drags in the middle third of the screen nudge its parent's local Y, and
 * drags in the outer thirds tilt it around X. Two-finger pinches scale it within 20% of a
 * reference scale, and reference values come from GlassesListManager. Input is processed only
 * after UseTouch(true), and five seconds without touches clears the selection through InitTouch.
 */
using UnityEngine;

/// <summary>
/// 触摸屏
/// </summary>
public class TouchManager : MonoBehaviour
{
    // 上次触摸的位置
    Touch oldTouch1;
    /// <summary>
    /// Finger positions from the previous pinch frame, so each frame scales by the change in finger
    /// distance since the last one.
    /// </summary>
    Touch oldTouch2;

    Vector2 beginTouch = Vector2.zero;

    /// <summary>
    /// Reference local Y for the parent; vertical moves stay within about 0.001 of it.
    /// </summary>
    float positionY = 0;
    Vector3 tryTargetScale = Vector3.zero;

    bool isUseTouch;
    GameObject tryTarget;
    /// <summary>
    /// Empty until something is selected; while it is set, later taps skip re-reading positionY and
    /// re-notifying the native side.
    /// </summary>
    string tryTargetTag = string.Empty;
    bool positionBool;
    bool rotateBool;
    /// <summary>
    /// Tilt limits in degrees. localEulerAngles.x is in [0,360), so 350 stands for -10.
    /// </summary>
    float rotateX_up = 10f;
    float rotateX_down = 350f;
    Ray ray;
    RaycastHit hitInfo;
    /// <summary>
    /// Countdown in seconds, reset to 5 by any touch while a target exists.
    /// </summary>
    float dealTargetTime = 5f;

    void Start()
    {
    }
    void Update()
    {
        if (Input.touchCount > 0 && isUseTouch)
        {
            if (tryTarget != null && dealTargetTime != 5)
            {
                dealTargetTime = 5;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                if (Physics.Raycast(ray, out hitInfo))
                {
                    GameObject gameObject = hitInfo.collider.gameObject;
                    if (gameObject.tag == "gTransform")
                    {
                        // The target is the grandparent of the hit collider, and position changes
                        // go to that target's parent. Scale is refreshed on every selecting tap.
                        tryTarget = gameObject.transform.parent.parent.gameObject;
                        tryTargetScale = GlassesListManager._instance.OriginalTryScale;
                        if (tryTargetTag != "gTransform")
                        {
                            positionY = GlassesListManager._instance.OriginalTryPosition;
                            Unity2NativeManager._instance.SelectTransformObject("触摸屏幕中间上下移动调整位置，\n两侧上下移动调整角度", "眼镜");
                            tryTargetTag = "gTransform";
                        }
                        else
                        {

                        }
                    }
           
                }
            }

            if (GlassesListManager._instance.OriginalTry != null && tryTarget != null && tryTargetTag == "gTransform")
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    beginTouch = Vector2.zero;
                    positionBool = false;
                    rotateBool = false;
                    beginTouch = Input.GetTouch(0).position;
                    // Integer division sets the band: with width 1080, x in [360,720] moves the
                    // object and other x values rotate it.
                    if (beginTouch.x >= Screen.width / 3 && beginTouch.x <= 2 * Screen.width / 3)
                    {
                        positionBool = true;
                        rotateBool = false;
                    }
                    else
                    {
                        positionBool = false;
                        rotateBool = true;
                    }
                }
                if (Input.touchCount == 1)
                {

                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        //单指操作
                        if (positionBool == true && rotateBool == false) //移动物体
                        {
                            // Only the sign of this axis is used, and each frame moves by a fixed
                            // 0.0001.
                            float toucheY = Input.GetAxis("Mouse Y");
                            if (tryTarget != null)
                            {

                                if (toucheY > 0)
                                {
                                    // The limit is checked before stepping, so Y can end one step
                                    // beyond positionY + 0.001.
                                    if (tryTarget.transform.parent.gameObject.transform.localPosition.y <= positionY + 0.001f)
                                    {
                                        tryTarget.transform.parent.gameObject.transform.localPosition += new Vector3(0, 0.0001f, 0);
                                    }

                                }
                                else if (toucheY < 0)
                                {
                                    if (tryTarget.transform.parent.gameObject.transform.localPosition.y >= positionY - 0.001f)
                                    {
                                        tryTarget.transform.parent.gameObject.transform.localPosition -= new Vector3(0, 0.0001f, 0);
                                    }

                                }
                                else
                                {

                                }
                            }
                        }
                        else if (positionBool == false && rotateBool == true) //旋转
                        {
                            float toucheY = Input.GetAxis("Mouse Y");
                            if (tryTarget != null)
                            {

                                if (toucheY > 0)
                                {
                                    // Rotation is allowed only while x is in [0,10.6] or
                                    // [349.4,360). The amount scales with the drag value and the
                                    // frame time.
                                    if (tryTarget.transform.localEulerAngles.x <= rotateX_up + 0.6f || tryTarget.transform.localEulerAngles.x >= rotateX_down - 0.6f)
                                        tryTarget.transform.Rotate(0.5f * toucheY * Time.deltaTime, 0, 0, Space.Self);

                                }
                                else if (toucheY < 0)
                                {

                                    if (tryTarget.transform.localEulerAngles.x <= rotateX_up + 0.6f || tryTarget.transform.localEulerAngles.x >= rotateX_down - 0.6f)
                                        tryTarget.transform.Rotate(0.5f * toucheY * Time.deltaTime, 0, 0, Space.Self);


                                }
                                else
                                {

                                }
                            }
                        }
                    }
                }
                //双指操作
                if (Input.touchCount == 2)
                {
                    Touch pushpin1 = Input.GetTouch(0);
                    Touch pushpi2 = Input.GetTouch(1);

                    // Seeding both stored touches when the second finger lands makes the first
                    // distance difference zero, so the pinch does not jump.
                    if (pushpi2.phase == TouchPhase.Began)
                    {
                        oldTouch1 = pushpin1;
                        oldTouch2 = pushpi2;
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                    {

                        //缩放比例
                        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                        float newDistance = Vector2.Distance(pushpin1.position, pushpi2.position);
                        float offsetLength = newDistance - oldDistance; //距离差
                        // Spreading the fingers 100 pixels further apart gives dd = 0.5, which is
                        // added to every axis.
                        float dd = offsetLength / 100 / 2;
                        Vector3 temp = tryTarget.transform.localScale;
                        Vector3 testTarget = new Vector3(temp.x + dd, temp.y + dd, temp.z + dd);
                        // The new x scale is accepted only when it lies strictly inside 0.8 to 1.2
                        // times the reference and differs from it. For a reference of 1, 1.1 is
                        // accepted and 1.25 is rejected.
                        if ((tryTargetScale.x + tryTargetScale.x / 5) > testTarget.x && tryTargetScale.x < testTarget.x || (tryTargetScale.x - tryTargetScale.x / 5) < testTarget.x && tryTargetScale.x > testTarget.x)
                        {
                            tryTarget.transform.localScale = testTarget;
                        }
                        // Stored positions are updated after every move, so each frame's change is
                        // measured from the previous frame rather than from the pinch start.
                        oldTouch1 = pushpin1;
                        oldTouch2 = pushpi2;
                    }
                }
                // On release, the tilt snaps back to a limit. x in (345,350) becomes 350 and x in
                // (10,15) becomes 10, and either snap also zeroes the Y and Z angles.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if (tryTarget.transform.localEulerAngles.x > rotateX_down - 5)
                    {
                        if (tryTarget.transform.localEulerAngles.x < rotateX_down)
                        {
                            tryTarget.transform.localEulerAngles = new Vector3(rotateX_down, 0, 0);
                        }
                    }
                    if (tryTarget.transform.localEulerAngles.x > rotateX_up)
                    {
                        if (tryTarget.transform.localEulerAngles.x < rotateX_up + 5)
                        {
                            tryTarget.transform.localEulerAngles = new Vector3(rotateX_up, 0, 0);
                        }
                    }
                }
            }
        }
        else if (Input.touchCount == 0 && tryTarget != null)
        {
            // The countdown ignores isUseTouch and runs only while no finger is down and a target
            // is held.
            dealTargetTime -= Time.deltaTime;
            if (dealTargetTime < 0.0001f)
            {
                InitTouch();
            }
        }
    }
    /// <summary>
    /// Clearing tryTargetTag makes the next selection reload positionY and notify the native side
    /// again.
    /// </summary>
    public void InitTouch()
    {
        tryTarget = null;
        dealTargetTime = 5;
        Unity2NativeManager._instance.DelectTransformObject();
        tryTargetTag = string.Empty;
    }
    public void UseTouch(bool isUse)
    {
        isUseTouch = isUse;

    }
    /// <summary>
    /// Resets the references without notifying the native side and without clearing tryTargetTag.
    /// </summary>
    public void InitTouchValue()
    {
        positionY = 0;
        tryTarget = null;
        tryTargetScale = Vector3.zero;
    }
    public void ClearTouch()
    {
        UseTouch(false);
    }
}
