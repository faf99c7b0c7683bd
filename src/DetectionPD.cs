/*
 * Obtains a PD value and hands it to Unity2NativeManager as a string. Start either reloads a value
 * saved in PlayerPrefs or reads the native tracker's current IPD. When nothing was saved, Update
 * calls detectionPD while isGoDetectionPD is set; detectionPD scales a feature-point distance by a
 * measured card strip and writes the result to the native tracker. getPD then reads it back, saves
 * it and marks detection done.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DetectionPD : MonoBehaviour
{

    [SerializeField]
    private Tracker DalravexTracker;

    public bool isInited = false;

    public bool isAlreadyDetectionPD = false;

    public bool isGoDetectionPD = false;


    public float PDFloat = 0F;


    // Use this for initialization
    void Start()
    {
        // Any exception here is caught and discarded, for example when no "Tracker" object or
        // manager instance exists, so the fields keep whatever was last assigned.
        try
        {
            if (DalravexTracker == null)
            {
                this.DalravexTracker = (GameObject.Find("Tracker")).GetComponent<Tracker>();
            }

            // PlayerPrefs.GetInt returns 0 for a missing key, so a first run takes the native
            // branch.
            int isDetectionPD = PlayerPrefs.GetInt("DetectionPD");//判断是否已经检测过PD
            if (isDetectionPD == 1)
            {
                isAlreadyDetectionPD = true;
                PDFloat = PlayerPrefs.GetFloat("PD");
            }
            else
            {
                isAlreadyDetectionPD = false;
                // Scaled by 1000 and rounded to two decimals, so 0.06312 becomes 63.12; getPD uses
                // the same conversion.
                PDFloat = DalraVexTrackerNative._getIPD() * 1000;
                PDFloat = (float)System.Math.Round(PDFloat, 2);
            }
            Unity2NativeManager._instance.pdValue = PDFloat + string.Empty;
        }
        catch (System.Exception ) { }
    }

    // Update is called once per frame
    void Update()
    {
        try
        {
            if (!isAlreadyDetectionPD)
            {
                // Only a successful detectionPD clears isGoDetectionPD, so detection is retried
                // every frame until a strip is found.
                if (isGoDetectionPD) { detectionPD(); }
                if (isInited)
                {
                    PDFloat = getPD();
                    Unity2NativeManager._instance.SaveDetectionPD(PDFloat + string.Empty);
                    Unity2NativeManager._instance.SetRecommendSize(Unity2NativeManager._instance.recommendSizeValue01, Unity2NativeManager._instance.recommendSizeValue02, Unity2NativeManager._instance.recommendSizeValue03, PDFloat + string.Empty);
                }
            }
        }
        catch (System.Exception ) { }
    }


    public void detectionPD()
    {
        if (!isInited)
        {
            if (DalravexTracker.TrackerStatus == 1)
            {
                float ttt = (float)DalraVexTrackerNative._detectStrip();

                // A non-positive _detectStrip result means nothing was measured this frame, and
                // the next frame tries again.
                if (ttt > 0)
                {
                    print("检测到的信用卡,信用卡的磁条宽度为：" + ttt.ToString());

                    float[] temfaceposition = DalravexTracker.GetFeaturePoints2D(new int[] { 3, 5, 3, 6 });
                    // x is scaled by the camera texture height and y by its width, matching the
                    // crossed ImageWidth and ImageHeight that Tracker stores.
                    Vector2 p1_nose = new Vector2(temfaceposition[0] * DalravexTracker.camTex.height, temfaceposition[1] * DalravexTracker.camTex.width);
                    Vector2 p2_nose = new Vector2(temfaceposition[2] * DalravexTracker.camTex.height, temfaceposition[3] * DalravexTracker.camTex.width);
                    
                    float pixpd = ((p1_nose - p2_nose).magnitude);//特征点算出来的设备坐标中的长度
                    double MMScaleInScreen = ttt / 0.0856;//信用卡实际宽度(米)

                    // Example: ttt = 171.2 gives a scale of 2000, and a feature distance of 126
                    // then gives 0.063.
                    float ss = (float)(pixpd / MMScaleInScreen);
                    DalraVexTrackerNative._setIPD(ss);
                    // Only the flag is saved here; the numeric value is written under "PD" by
                    // getPD.
                    PlayerPrefs.SetInt("DetectionPD", 1);
                    isInited = true;
                    isGoDetectionPD = false;
                }
            }
        }
    }





    public float getPD()
    {
        float ee = DalraVexTrackerNative._getIPD();
        ee *= 1000;
        ee = (float)System.Math.Round(ee, 2);
        // Marking detection done and clearing isInited makes Update's save-and-recommend step run
        // once.
        isAlreadyDetectionPD = true;
        isInited = false;
        PlayerPrefs.SetFloat("PD", ee);

        return ee;
    }

}
