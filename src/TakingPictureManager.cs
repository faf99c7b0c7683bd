/*
 * Captures the rendered screen into a JPEG-encoded file under /mnt/sdcard and hands the file path
 * to Unity2NativeManager. Both public entry points store the target folder in a shared field and
 * run the GetCapture coroutine, the contrast path only after hiding the contrast container and
 * waiting 0.3 seconds. The coroutine stops face tracking, reads pixels, writes the file, restores
 * hidden UI and reports the path by capture type; tracking is not restarted here.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using System;

/// <summary>
/// 1、拍摄本地照片
/// </summary>
public class TakingPictureManager : MonoBehaviour {
	
	[SerializeField]
	private GameObject NGUIToolsObject;		// 隐藏的试戴对比NGUI按钮
	
	[SerializeField]
	private Tracker DalravexTracker;
	
	/// <summary>
	/// Read only after the coroutine's end-of-frame wait, so whatever value is in place at that
	/// moment names the folder.
	/// </summary>
	private string _directoryName = "unity";
	
	// Use this for initialization
	void Start () {
		if(DalravexTracker == null)
		{
			DalravexTracker = GameObject.Find("Tracker").GetComponent<Tracker>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//拍摄试戴照片
	public void TryCaptureCamera(string directoryName){
		
		_directoryName = directoryName;
		StartCoroutine(GetCapture(false, true, CaptureType.TryCapture.ToString()));
	}
	
	//拍摄对比照片
	public void ContrastCaptureCamera(string directoryName){
		
		_directoryName = directoryName;
		// 关闭 对比框
		GlassesListManager._instance.ContrastNum_Container.gameObject.SetActive(false);
		// The 0.3 second delay gives the hidden container time to leave the rendered frame before
		// the pixels are read.
		Invoke("ContrastCaptureInvoke", 0.3F);
	}
	private void ContrastCaptureInvoke()
	{
		StartCoroutine(GetCapture(false, false, CaptureType.ContrastCapture.ToString()));
	}
	
	
	IEnumerator GetCapture(bool isSaveOnly, bool isHideNGUI, params string[] whoForCapture){
		// ReadPixels copies from the current render target, so waiting for the end of the frame
		// makes it read the finished frame.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		// 停止跟踪 
		UserInfoManager._instance.DoStopTracker();
		Texture2D tex = null;
		
		if(whoForCapture.Length == 0)
		{
			tex = new Texture2D(width,height,TextureFormat.RGB24,false);
			tex.ReadPixels(new Rect(0,0,width,height),0,0,true);
		}
		else if(whoForCapture[0] == CaptureType.TryCapture.ToString())
		{
			tex = new Texture2D(Mathf.FloorToInt(Camera.main.rect.width * Screen.width),Mathf.FloorToInt(Camera.main.rect.height * Screen.height));
			// Only Camera.main's viewport is read, in pixels. For a 1920x1080 screen and rect
			// (0.5, 0.5, 0.5, 0.5) this reads 960x540 pixels starting at (960, 540); an offset
			// that floors to 1 or less is treated as 0.
			tex.ReadPixels(
				new Rect(Mathf.FloorToInt(Camera.main.rect.x * Screen.width) <= 1 ? 0 : Mathf.FloorToInt(Camera.main.rect.x * Screen.width),
			         Mathf.FloorToInt(Screen.height * Camera.main.rect.y) <= 1 ? 0 : Mathf.FloorToInt(Screen.height * Camera.main.rect.y),
			         Mathf.FloorToInt(Camera.main.rect.width * Screen.width),
			         Mathf.FloorToInt(Camera.main.rect.height * Screen.height)), 0,0,true);
		}
		else
		{
			tex = new Texture2D(width,height,TextureFormat.RGB24,false);
			tex.ReadPixels(new Rect(0,0,width,height),0,0,true);
		}
	
		byte[] imagebytes = tex.EncodeToJPG();
		
		//保存到本地设备相册
		string DirPath = "/mnt/sdcard/" + _directoryName;
		if(!Directory.Exists(DirPath)){
			Directory.CreateDirectory(DirPath);
		}

		string photoPath = string.Empty;
		if(isSaveOnly) {
			//暂不做只保存图片的操作
			
		} else {
			// A second capture within one second overwrites the first.
			photoPath = DirPath + "/ralvotec_snap" + GetLocalTime() +".png";
			File.WriteAllBytes(photoPath, imagebytes);
		}
		tex.Compress(false);
		tex.Apply();
		Destroy(tex);
		// Set active after every capture, while the contrast container comes back only when the
		// capture did not hide NGUI and GlassesListManager still asks for it.
		NGUIToolsObject.SetActive(true);
		// 把关闭的 对比 打开 
		if(!isHideNGUI && GlassesListManager._instance.isShowContrastNum)
		{
			GlassesListManager._instance.ContrastNum_Container.SetActive(true);
		}
		
		if(photoPath != string.Empty)
		{
			if(isSaveOnly) {
				//暂不做只保存图片的操作
				yield break;
			}
			if(whoForCapture[0] == CaptureType.TryCapture.ToString())
			{
				// 传入本地路径给安卓,调用相应方法
				Unity2NativeManager._instance.GetTryCapture(photoPath);
			}
			else if(whoForCapture[0] == CaptureType.ContrastCapture.ToString())
			{
				// 传入本地路径给安卓,调用相应方法
				Unity2NativeManager._instance.GetContrastCapture(photoPath);
			}
		}
		
	}
	   
	/// <summary>
	/// Builds a 14-character stamp for four-digit years: the year, then month, day, hour, minute
	/// and second each padded to two digits.
	/// </summary>
	private string GetLocalTime() 
	{
		string time = null;
		System.DateTime now = System.DateTime.Now;
		time = now.Year.ToString()
			+ now.Month.ToString("00")
			+ now.Day.ToString("00")
			+ now.Hour.ToString("00")
			+ now.Minute.ToString("00")
			+ now.Second.ToString("00");
		
		return time;
	}
	   
	   
	 
	/// <summary>
	/// Returns path/FolderName after creating it if absent; Directory.CreateDirectory also creates
	/// any missing parent folders.
	/// </summary>
	private string CreateFolder(string path, string FolderName) 
	{
		string Dest = path + "/" + FolderName;
		if (!Directory.Exists(Dest)) 
		{
			Directory.CreateDirectory(Dest);
		}
		return Dest;
	}
}
