/***********************
 * 功能：测量数据
 * *********************/
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Runs one facial measurement pass on the tracked 3D model and hands the result to native code as
/// a single JSON string. getMeasure destroys any measurement objects left from an earlier pass,
/// makes a fresh JsonData, then creates one named GameObject with a MeasureDataMgr per measurement
/// key and raises startMeasure. Nothing in this class adds keys to data; Update polls it each frame
/// and, once all fifteen keys are present, serialises it and passes it to the Unity2NativeManager
/// on the same GameObject. cancelMeasure clears the flag, the objects and data, so a pending pass
/// never reports.
/// </summary>
public class MeasureDataJson : MonoBehaviour {
	public Tracker dalravexTracker;//用来判断结果数据是否获取完毕
	public bool startMeasure;//测量开关
	/// <summary>
	/// Holds the result of the pass in progress; it is null between passes and after a cancel, and
	/// Update checks for null before casting it to IDictionary.
	/// </summary>
	public JsonData data;//测量数据json
	public int _intAIndex;//测量标志的序列号

	// Use this for initialization
	void Start () {
		// Only looks the tracker up by the scene object name "Tracker" when none was assigned in
		// the inspector; Find throws on GetComponent if no such object exists.
		if (dalravexTracker == null) {
			dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		}
	}
	
	/// <summary>
	/// 获取Json格式的三维模型测量数据
	/// </summary>
	public void getMeasure(float H1,float H2)
	{
		// Each check removes the object left by an earlier pass under the same name, so a new pass
		// starts with one object per key; the fifteen names match the ones the get_ helpers create
		// below.
		if (GameObject.Find ("DBNP") != null) {
			Destroy (GameObject.Find ("DBNP").gameObject);
		}
		if (GameObject.Find ("DBL") != null) {
			Destroy (GameObject.Find ("DBL").gameObject);
		}
		if (GameObject.Find ("A") != null) {
			Destroy (GameObject.Find ("A").gameObject);
		}
		if (GameObject.Find ("TL1") != null) {
			Destroy (GameObject.Find ("TL1").gameObject);
		}
		if (GameObject.Find ("ANPF") != null) {
			Destroy (GameObject.Find ("ANPF").gameObject);
		}
		if (GameObject.Find ("B") != null) {
			Destroy (GameObject.Find ("B").gameObject);
		}
		if (GameObject.Find ("DBHC") != null) {
			Destroy (GameObject.Find ("DBHC").gameObject);
		}
		if (GameObject.Find("DBOB")!=null) {
			Destroy (GameObject.Find ("DBOB").gameObject);
		}
		if (GameObject.Find ("PD") != null) {
			Destroy (GameObject.Find ("PD").gameObject);
		}
		if (GameObject.Find ("ATL") != null) {
			Destroy (GameObject.Find ("ATL").gameObject);
		}
		if (GameObject.Find ("ANPL") != null) {
			Destroy (GameObject.Find ("ANPL").gameObject);
		}
		if (GameObject.Find ("TL") != null) {
			Destroy (GameObject.Find ("TL").gameObject);
		}
		if (GameObject.Find ("TL2") != null) {
			Destroy (GameObject.Find ("TL2").gameObject);
		}
		if (GameObject.Find ("H3") != null) {
			Destroy (GameObject.Find ("H3").gameObject);
		}
		if (GameObject.Find ("H4") != null) {
			Destroy (GameObject.Find ("H4").gameObject);
		}
		// A new, empty JsonData replaces any earlier result, so keys from a previous pass cannot
		// satisfy the completeness check in Update.
		data = new JsonData();
		_intAIndex = 0;
		// Each helper creates its named object and starts its measurement; only get_B takes
		// arguments, passing H1 and H2 through unchanged.
		get_DBNP();//DBNP 鼻颏弯
		get_DBL();//DBL  鼻背长度
		get_A();//A 软组织面段角
		get_TL1();//TL1 上唇长
		get_ANPF();//ANPF 鼻翼外侧面第一标志
		get_B(H1,H2);//B 鼻唇角
		get_DBHC();//DBHC  鼻频角
		get_DBOB();//DBOB  眉间点
		get_PD();//PD 水平面参考距离
		get_ATL();//ATL 软组织面段角
		get_ANPL();//ANPL 鼻翼长
		get_TL();//TL 下唇长
		get_TL2();//TL2 全唇高
		get_H3();//H3 上唇宽
		get_H4();//H4下唇宽
		// Raised after every helper has been called, so Update starts checking for a complete
		// result only once all fifteen measurements have been started.
		startMeasure = true;
	}

	/// <summary>
	/// 取消测量
	/// </summary>
	public void cancelMeasure()
	{
		// Lowered first so Update stops checking for a result even though objects may still exist
		// until Destroy takes effect.
		startMeasure = false;

		// Removes the same fifteen named objects that getMeasure creates, in the same order.
		if(GameObject.Find("DBNP")!=null)
		{
			Destroy(GameObject.Find("DBNP").gameObject);
		}
		if (GameObject.Find("DBL")!=null)
		{
			Destroy(GameObject.Find("DBL").gameObject);
		}
		if (GameObject.Find("A")!=null)
		{
			Destroy(GameObject.Find("A").gameObject);
		}
		if (GameObject.Find("TL1")!=null)
		{
			Destroy(GameObject.Find("TL1").gameObject);
		}
		if (GameObject.Find("ANPF")!=null)
		{
			Destroy(GameObject.Find("ANPF").gameObject);
		}
		if (GameObject.Find("B")!=null)
		{
			Destroy(GameObject.Find("B").gameObject);
		}
		if (GameObject.Find("DBHC")!=null)
		{
			Destroy(GameObject.Find("DBHC").gameObject);
		}
		if(GameObject.Find("DBOB")!=null)
		{
			Destroy(GameObject.Find("DBOB").gameObject);
		}
		if (GameObject.Find("PD")!=null)
		{
			Destroy(GameObject.Find("PD").gameObject);
		}
		if (GameObject.Find("ATL")!=null)
		{
			Destroy(GameObject.Find("ATL").gameObject);
		}
		if (GameObject.Find("ANPL")!=null)
		{
			Destroy(GameObject.Find("ANPL").gameObject);
		}
		if (GameObject.Find("TL")!=null)
		{
			Destroy(GameObject.Find("TL").gameObject);
		}
		if (GameObject.Find("TL2")!=null)
		{
			Destroy(GameObject.Find("TL2").gameObject);
		}
		if (GameObject.Find("H3")!=null)
		{
			Destroy(GameObject.Find("H3").gameObject);
		}
		if (GameObject.Find("H4")!=null)
		{
			Destroy(GameObject.Find("H4").gameObject);
		}

		_intAIndex = 0;
		// With data null the Update condition fails at its null check, so nothing is sent for the
		// cancelled pass.
		data = null;
	}
	

	void Update () 
	{
		// Sends only when the flag is up and all fifteen keys exist; the list here must stay in
		// step with the names set in the get_ helpers, or the result is never sent.
		if(startMeasure == true && data != null && ((IDictionary)data).Contains("DBNP")
		      && ((IDictionary)data).Contains("DBL") && ((IDictionary)data).Contains("A") 
		      && ((IDictionary)data).Contains("TL1") && ((IDictionary)data).Contains("ANPF")
		      && ((IDictionary)data).Contains("B") && ((IDictionary)data).Contains("DBHC") 
		      && ((IDictionary)data).Contains("DBOB") && ((IDictionary)data).Contains("PD") 
		      && ((IDictionary)data).Contains("ATL") && ((IDictionary)data).Contains("ANPL") 
			&& ((IDictionary)data).Contains("TL") && ((IDictionary)data).Contains("TL2")
			&& ((IDictionary)data).Contains("H3") && ((IDictionary)data).Contains("H4"))
		{
			// ToJson turns the collected keys and their values into one JSON text for the native
			// side.
			string result = data.ToJson();
			// Requires a Unity2NativeManager on this same GameObject; without one GetComponent
			// returns null and the call throws.
			GetComponent<Unity2NativeManager>().getMeasure(result);
			// Clearing data and the flag together makes the result go out once per pass; a later
			// pass needs a new getMeasure call.
			data = null;
			startMeasure = false;
		}
	}
	
			
		
	/// <summary>
	/// DBNP 鼻颏弯
	/// </summary>
	void get_DBNP()
	{

		// Each get_ helper follows the same steps: create an empty GameObject, name it with its
		// key, add a MeasureDataMgr, give it the scene tracker and call its XJXX_ method with that
		// key.
		GameObject pointobj=new GameObject();
		// The name is what getMeasure and cancelMeasure later use to find and destroy this object.
		pointobj.name="DBNP";
		MeasureDataMgr nasalobj = pointobj.AddComponent<MeasureDataMgr>();
		// The tracker is looked up again by name here instead of reusing the dalravexTracker
		// field.
		nasalobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		nasalobj.XJXX_DBNP("DBNP");
	}
	
	/// <summary>
	/// DBL 鼻背长度
	/// </summary>
	void get_DBL()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="DBL";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_DBL("DBL");
	}

	/// <summary>
	/// A 软组织面段角
	/// </summary>
	void get_A()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="A";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_PD("A");
	}

	/// <summary>
	/// TL1 上唇长
	/// </summary>
	void get_TL1()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="TL1";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_TL1("TL1");
	}

	/// <summary>
	/// ANPF 鼻翼外侧面第一标志 鼻翼突起
	/// </summary>
	void get_ANPF()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="ANPF";
		MeasureDataMgr nasalobj = pointobj.AddComponent<MeasureDataMgr>();
		nasalobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		nasalobj.XJXX_ANPF("ANPF");
	}
	
	/// <summary>
	/// B 鼻唇角
	/// </summary>
	void get_B(float H1,float H2)
	{
		GameObject pointobj=new GameObject();
		pointobj.name="B";
		MeasureDataMgr nasalobj = pointobj.AddComponent<MeasureDataMgr>();
		nasalobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		// H1 and H2 come straight from getMeasure; this is the only measurement that takes caller
		// values besides the key.
		nasalobj.XJXX_B(H1,H2,"B");
	}

	/// <summary>
	/// DBHC 鼻频角
	/// </summary>
	void get_DBHC()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="DBHC";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_DBHC("DBHC");
	}
	
	/// <summary>
	/// DBOB 眉间点
	/// </summary>
	void get_DBOB()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="DBOB";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_DBOB("DBOB");
	}

	/// <summary>
	/// PD 水平面参考距离
	/// </summary>
	void get_PD()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="PD";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_PD("PD");
	}
	
	/// <summary>
	/// ATL 软组织面段角
	/// </summary>
	void get_ATL()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="ATL";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_ATL("ATL");
	}

	/// <summary>
	/// ANPL 鼻翼长
	/// </summary>
	void get_ANPL()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="ANPL";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_ANPL("ANPL");
	}

	/// <summary>
	///TL 下唇长
	/// </summary>
	void get_TL()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="TL";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_TL("TL");
	}

	/// <summary>
	/// TL2 全唇高
	/// </summary>
	void get_TL2()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="TL2";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_TL2("TL2");
	}

	/// <summary>
	/// H3 上唇宽
	/// </summary>
	void get_H3()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="H3";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		mgrobj.XJXX_H3("H3");
	}

	/// <summary>
	/// H4 下唇宽
	/// </summary>
	void get_H4()
	{
		GameObject pointobj=new GameObject();
		pointobj.name="H4";
		MeasureDataMgr mgrobj = pointobj.AddComponent<MeasureDataMgr>();
		mgrobj.dalravexTracker = GameObject.Find ("Tracker").GetComponent<Tracker> ();
		// Like the others, this key must match the name checked in Update for the pass to finish.
		mgrobj.XJXX_H4("H4");
	}
}
