/*
 * Startup step: sets PlayerPrefs flags, asks the current Android activity to run isScanQR, then
 * loads the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitMain : MonoBehaviour
{
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    // Use this for initialization
    void Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        PlayerPrefs.SetInt("DetectionFaceID", 1);
        PlayerPrefs.SetInt("SceneID", 0);

        jo.Call("isScanQR");
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Ignores its string argument; any call clears DetectionFaceID.
    /// </summary>
    public void QRScan(string boolparam)
    {
        PlayerPrefs.SetInt("DetectionFaceID", 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
