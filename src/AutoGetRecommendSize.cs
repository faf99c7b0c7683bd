/*
 * Sends a recommended glasses size to the native side once per tracking session. Each frame it
 * checks the tracker status, and when the status becomes 1 while not yet handled, getglasses reads
 * relative 3D feature points, turns them into three sizes and forwards them with the stored pd
 * value. The isTrackStatusForOK flag then blocks further sends until the status leaves 1, which
 * re-arms it.
 */
using UnityEngine;

public class AutoGetRecommendSize : MonoBehaviour {

    #region Private variable

    public Tracker DalravexTracker;
    private bool isTrackStatusForOK;
    private float eyesDistance;

    #endregion
    void Awake()
    {
    }

    void Start()
    {
        try
        {
            if (DalravexTracker == null)
            {
                DalravexTracker = GameObject.Find("Tracker").GetComponent<Tracker>();
            }
        }
        catch (System.Exception)
        {
        }
    }

    void Update()
    {
        try
        {
            if (!isTrackStatusForOK)
            {
                if (DalravexTracker.TrackerStatus == 1)
                {
                    getglasses();
                }
            }
            else
            {
                if (DalravexTracker.TrackerStatus != 1)
                {
                    isTrackStatusForOK = false;
                }

            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// 根据人脸特征点计算推荐尺寸并传给Native
    /// </summary>
    void getglasses()
    {
        float[] featurePoints = DalravexTracker.GetFeaturePoints3DRelative(new int[] { 3, 5, 3, 6, 3, 11, 3, 7, 10, 10 });
        int[] sizes = Get_Glasses_Parems.Glasses_params(featurePoints);
        Unity2NativeManager._instance.SetRecommendSize(sizes[0].ToString(), sizes[1].ToString(), sizes[2].ToString(), Unity2NativeManager._instance.pdValue);
        isTrackStatusForOK = true;
    }
  
}
