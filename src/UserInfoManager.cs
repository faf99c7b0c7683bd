/*
 * Acts as a scene-wide singleton that forwards device keys to Unity2NativeManager, wraps the
 * tracker's start and stop calls, and polls face detection once StartDetectionFace turns it on.
 * While detection is on, Update either reports a lost network or checks the tracker each frame
 * until it yields feature points. Awake must run before other scripts read _instance.
 */
using System;
using UnityEngine;

public class UserInfoManager : MonoBehaviour{
	
	public static UserInfoManager _instance;
	
	[SerializeField]
	private Tracker DalravexTracker;
	
	[SerializeField]
	private TakingPictureManager TakingPicture;
	
	private Event e;
	
	// 是否进行人脸检测
	public bool isDetectionFace = false;
	
	private string ErrorDefaultID = "dalravex";	 //dalravex 代表错误默认值
	
	/// <summary>
	/// Latch so "NotNet" is sent once per outage: cleared when sent, set again whenever the network
	/// is reachable or detection is off.
	/// </summary>
	private bool isNotNet = true;			// 没有网络 true
	
	private string abs_coord = string.Empty;
	private string relat_coord = string.Empty;
	private string td_coord = string.Empty;

	void Awake()
	{
		_instance = this;
	}
	
	void Start ()
	{
		if(DalravexTracker == null)
		{
			DalravexTracker = GameObject.Find("Tracker").GetComponent<Tracker>();
		}
		if(TakingPicture == null)
		{
			TakingPicture = this.gameObject.GetComponent<TakingPictureManager>();
		}
	}
	
	void Update () 
	{
		
		if (Input.GetKeyDown(KeyCode.Backspace)) {
			Unity2NativeManager._instance.DealBackspaceEvent();
		}
		// 检测人脸时无网络，只通知一次
		if(Application.internetReachability == NetworkReachability.NotReachable && isDetectionFace) {
			if(isNotNet)
			{
				isNotNet = false;
				Unity2NativeManager._instance.GoDealLoadEvent("NotNet");
			}
			return;
		} else {
			isNotNet = true;
		}	
		if(isDetectionFace)
		{
			DalravexFaceShapeDetect();
		}
	}
	private void OnGUI()
	{
		e = Event.current;
		if(e != null)
		{	
			if(e.keyCode.ToString() != "None" )
			{
				if(e.type == EventType.KeyDown)
				{
					// KeyCode has no named member with value 10, so its ToString gives "10"; this
					// matches a key-down event carrying code 10.
					if(e.keyCode.ToString().Equals("10"))
					{
						// 点击软键盘确定以后，回调点击确定的方法
						Unity2NativeManager._instance.DealEnterEvent();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 开始 Tracker
	/// </summary>
	public void DoStartTracker()
	{
		DalravexTracker.StartTracker();
	}
	
	/// <summary>
	/// 停止 Tracker
	/// </summary>
	public void DoStopTracker()
	{
		DalravexTracker.StopTracker();
	}
	
	/// <summary>
	/// 开始人脸检测
	/// </summary>
	public void StartDetectionFace()
	{
		isDetectionFace = true;
	}
	
	
	/// <summary>
	/// 人脸识别检测方法
	/// </summary>
	private void DalravexFaceShapeDetect()
	{
		//在检测任务开始后，Tracker.TrackerStatus 随任务执行过程跳转，检测任务开始时，TrackerStatus 由 STOPED 跳转到 DETECTING，
		//当获取到正确人脸特征时，TrackerStatus 跳转到 TRACKING， Tracker.GetFeaturePoints2D/3d() 会获取得到点信息，如果调用结束任务的函数，该次人脸特征点获取任务会结束，完成内存清理。
		if(DalravexTracker.TrackerStatus == 1)
		{
			// 关闭算法和跟踪
			isDetectionFace = false;
			// The three coordinate strings are taken once, on the first frame the status equals 1,
			// because detection has just been switched off.
			abs_coord = DalravexTracker.GetFeaturePoints3D();
			relat_coord = DalravexTracker.GetFeaturePoints3DRelative();
			td_coord = DalravexTracker.GetFeaturePoints2D();  // 可能要用
		}
	}
	
	/// <summary>
	/// Parts are not zero-padded and each reads DateTime.Now separately, so a minute of 5 adds just
	/// "5" and the stamp's length varies.
	/// </summary>
	private string GetLocalTime() 
	{
		string time = System.DateTime.Now.Year.ToString()
			+ System.DateTime.Now.Month.ToString()
			+ System.DateTime.Now.Day.ToString()
			+ System.DateTime.Now.Hour.ToString()
			+ System.DateTime.Now.Minute.ToString()
			+ System.DateTime.Now.Second.ToString();
		
		return time;
	}
	
	
}
