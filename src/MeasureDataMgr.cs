/*
 * Collects repeated 3D samples from the tracker and reduces each measurement to one median value
 * stored in the shared MeasureDataJson data dictionary. A public XJXX_ method selects a
 * measurement by setting currentMeasure, raising its start flag and resetting its index and
 * 300-slot buffer. While tracking status is 1 and the manager's startMeasure is set, Update calls
 * each active get method once per frame. Each call adds a sample and returns -1.0 until the buffer
 * is full, then sorts it and returns the median. Update stores the result under the current key
 * and destroys this game object.
 */
using System;
using UnityEngine;

public class MeasureDataMgr : MonoBehaviour
{
	/// <summary>
	/// Filled in by Start by looking up the object named Tracker when it is not assigned in the
	/// Inspector.
	/// </summary>
	public Tracker dalravexTracker;

	/// <summary>
	/// Selects which key Update writes and which formula applies. Several measurements share one
	/// sampler (DBNP and A reuse PD, TL reuses TL1), so a finished result is kept only when this
	/// matches.
	/// </summary>
	public string currentMeasure = string.Empty;

	private bool startDBL;

	private int indexDBL;

	private bool startA;

	private int indexA;

	/// <summary>
	/// Median from the PD pass, handed to XJXX_A and used as the second term of the A formula once
	/// A sampling finishes.
	/// </summary>
	private double a_getPD;

	private bool startTL1;

	private int indexTL1;

	private bool startANPF;

	private int indexANPF;

	private float B_H1;

	private float B_H2;

	private bool startDBHC;

	private int indexDBHC;

	private bool startDBOB;

	private int indexDBOB;

	private bool startPD;

	private int indexPD;

	private bool startANPL;

	private int indexANPL;

	private bool startH3;

	private int indexH3;

	private bool startH4;

	private int indexH4;

	/// <summary>
	/// Each buffer holds 300 samples per run. Its XJXX_ method replaces it with a fresh zeroed
	/// array, and its index counts the filled slots.
	/// </summary>
	private double[] dblValue = new double[300];

	private double[] aValue = new double[300];

	private double[] tl1Value = new double[300];

	private double[] anpfValue = new double[300];

	private double[] dbhcValue = new double[300];

	private double[] dbobValue = new double[300];

	private double[] pdValue = new double[300];

	private double[] anplValue = new double[300];

	/// <summary>
	/// The H3 and H4 buffers are float because their get methods return float. Update widens the
	/// value to double, and -1f converts exactly to -1.0, so the sentinel test still works.
	/// </summary>
	private float[] h3Value = new float[300];

	private float[] h4Value = new float[300];

	private void Start()
	{
		// Only looked up when no tracker was assigned; GameObject.Find matches the object name
		// exactly.
		if (dalravexTracker == null)
		{
			dalravexTracker = GameObject.Find("Tracker").GetComponent<Tracker>();
		}
	}

	private void Update()
	{
		// No sampling happens until both conditions hold, so frames with a tracking status other
		// than 1 do not count toward the 300 samples.
		if (dalravexTracker.TrackerStatus == 1 && GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().startMeasure)
		{
			// PD drives three measurements. PD stores the median directly and DBNP maps it
			// linearly. A uses it to start a second sampling pass in the same frame, because
			// startA becomes true before the A block below runs.
			if (startPD)
			{
				double num = getPD();
				if (num != -1.0)
				{
					if (currentMeasure == "DBNP")
					{
						// Example: a PD median of 60 gives 12.09 + 0.21236 * 60 ≈ 24.83.
						double num2 = 12.09000015258789 + 0.21235555410385132 * num;
						// Writes into the manager's data dictionary, replacing any earlier value
						// under the same key.
						GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["DBNP"] = num2;
						// Destroy is deferred to the end of the frame, so the remaining blocks of
						// this Update still run.
						UnityEngine.Object.Destroy(base.gameObject);
					}
					if (currentMeasure == "PD")
					{
						GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["PD"] = num;
						UnityEngine.Object.Destroy(base.gameObject);
					}
					if (currentMeasure == "A")
					{
						XJXX_A(num);
					}
				}
			}
			// Several flags may be active at once; each block samples independently in the same
			// frame.
			if (startDBL)
			{
				double num3 = getDBL();
				// The key check stops a DBL run from writing once another measurement has replaced
				// currentMeasure. Such a run still finishes and clears its flag.
				if (num3 != -1.0 && currentMeasure == "DBL")
				{
					double num4 = 14.75 + 0.10510261356830597 * num3;
					GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["DBL"] = num4;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			if (startA)
			{
				double num5 = getA();
				if (num5 != -1.0 && currentMeasure == "A")
				{
					// Example: an A median of 30 and a PD median of 60 give 5.22 + 0.218 * 30 +
					// 0.6699 * 60 ≈ 51.95.
					double num6 = 5.21999979019165 + 0.21799981594085693 * num5 + 0.6698763966560364 * a_getPD;
					GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["A"] = num6;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			if (startTL1)
			{
				double num7 = getTL1();
				if (num7 != -1.0)
				{
					if (currentMeasure == "TL1")
					{
						GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["TL1"] = num7;
						UnityEngine.Object.Destroy(base.gameObject);
					}
					if (currentMeasure == "TL")
					{
						// TL reuses the TL1 samples and adds a fixed 40; for example, a TL1 median
						// of 108.55 is stored as 148.55.
						GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["TL"] = num7 + 40.0;
						UnityEngine.Object.Destroy(base.gameObject);
					}
				}
			}
			if (startANPF)
			{
				double num8 = getANPF();
				if (num8 != -1.0 && currentMeasure == "ANPF")
				{
					GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["ANPF"] = num8;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			if (startDBHC)
			{
				double num9 = getDBHC();
				if (num9 != -1.0 && currentMeasure == "DBHC")
				{
					GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["DBHC"] = num9;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			if (startDBOB)
			{
				double num10 = getDBOB();
				if (num10 != -1.0 && currentMeasure == "DBOB")
				{
					GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["DBOB"] = num10;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			if (startANPL)
			{
				double num11 = getANPL();
				if (num11 != -1.0 && currentMeasure == "ANPL")
				{
					GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["ANPL"] = num11;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			if (startH3)
			{
				double num12 = getH3();
				if (num12 != -1.0 && currentMeasure == "H3")
				{
					GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["H3"] = num12;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			// Returning here acts as skipping only the H4 block because that block is the last
			// step of Update.
			if (!startH4)
			{
				return;
			}
			double num13 = getH4();
			if (num13 != -1.0 && currentMeasure == "H4")
			{
				GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["H4"] = num13;
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	/// <summary>
	/// Starts a PD pass labelled DBNP; Update then converts the PD median with the DBNP formula
	/// instead of storing it as PD.
	/// </summary>
	public void XJXX_DBNP(string _str = "DBNP")
	{
		currentMeasure = _str;
		XJXX_PD(_str);
	}

	public void XJXX_DBL(string _str = "DBL")
	{
		currentMeasure = _str;
		startDBL = true;
		indexDBL = 0;
		dblValue = new double[300];
	}

	/// <summary>
	/// Each call before the buffer fills measures one pair of tracker points, logs them, stores
	/// their scaled distance and returns -1.0. The 301st call sorts the buffer, resets the flag and
	/// index, and returns element 150, the upper of the two middle values.
	/// </summary>
	public double getDBL()
	{
		if (indexDBL >= dblValue.Length)
		{
			Array.Sort(dblValue);
			startDBL = false;
			indexDBL = 0;
			return dblValue[dblValue.Length / 2];
		}
		// The four-integer request is answered with two points, read as consecutive x, y, z
		// triples from slots 0–2 and 3–5.
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 11, 3, 8 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		// Euclidean distance scaled by 1000; for example, points 0.03 apart give 30.
		double num = Math.Sqrt((vector[0] - vector2[0]) * (vector[0] - vector2[0]) + (vector[1] - vector2[1]) * (vector[1] - vector2[1]) + (vector[2] - vector2[2]) * (vector[2] - vector2[2])) * 1000.0;
		// Logging failures are swallowed, so a file error never interrupts sampling.
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【leftEyeInnerConner.x：" + vector.x + "，   leftEyeInnerConner.y：" + vector.y + "，   leftEyeInnerConner.z：" + vector.z + "】【rightEyeInnerConner.x：" + vector2.x + "，   rightEyeInnerConner.y：" + vector2.y + "，   rightEyeInnerConner.z：" + vector2.z + "】");
		}
		catch
		{
		}
		// The index advances after each store, so once the 300th sample is stored the next call,
		// on a later frame, returns the median.
		dblValue[indexDBL] = num;
		indexDBL++;
		return -1.0;
	}

	/// <summary>
	/// Called from Update once the PD pass finishes while currentMeasure is A; the PD median is
	/// kept for the final A formula.
	/// </summary>
	public void XJXX_A(double _getPD, string _str = "A")
	{
		currentMeasure = _str;
		a_getPD = 0.0;
		startA = true;
		indexA = 0;
		aValue = new double[300];
		a_getPD = _getPD;
	}

	/// <summary>
	/// Each sample averages two point-pair distances. While currentMeasure is A, every sample and
	/// the final completion call increment the manager's _intAIndex and report it through
	/// AMeasureProgress. A full A run therefore adds 301, on top of the 301 from its PD pass.
	/// </summary>
	public double getA()
	{
		if (indexA >= aValue.Length)
		{
			Array.Sort(aValue);
			startA = false;
			indexA = 0;
			if (currentMeasure == "A")
			{
				GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex++;
				GameObject.Find("CSharpManager").GetComponent<Unity2NativeManager>().AMeasureProgress(GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex);
			}
			// Median of the averaged samples; Update combines it with a_getPD.
			return aValue[aValue.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 7, 3, 11 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		double num = Math.Sqrt((vector[0] - vector2[0]) * (vector[0] - vector2[0]) + (vector[1] - vector2[1]) * (vector[1] - vector2[1]) + (vector[2] - vector2[2]) * (vector[2] - vector2[2])) * 1000.0;
		float[] featurePoints3D2 = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 12, 3, 8 });
		Vector3 vector3 = new Vector3(featurePoints3D2[0], featurePoints3D2[1], featurePoints3D2[2]);
		Vector3 vector4 = new Vector3(featurePoints3D2[3], featurePoints3D2[4], featurePoints3D2[5]);
		double num2 = Math.Sqrt((vector3[0] - vector4[0]) * (vector3[0] - vector4[0]) + (vector3[1] - vector4[1]) * (vector3[1] - vector4[1]) + (vector3[2] - vector4[2]) * (vector3[2] - vector4[2])) * 1000.0;
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【leftEyeOutConner.x：" + vector.x + "，   leftEyeOutConner.y：" + vector.y + "，   leftEyeOutConner.z：" + vector.z + "】【leftEyeInnerConner.x：" + vector2.x + "，   leftEyeInnerConner.y：" + vector2.y + "，   leftEyeInnerConner.z：" + vector2.z + "】=【rightEyeOutConner.x：" + vector3.x + "，   rightEyeOutConner.y：" + vector3.y + "，   rightEyeOutConner.z：" + vector3.z + "】【rightEyeInnerConner.x：" + vector4.x + "，   rightEyeInnerConner.y：" + vector4.y + "，   rightEyeInnerConner.z：" + vector4.z + "】");
		}
		catch
		{
		}
		// Example: distances of 28 and 32 store 30.
		aValue[indexA] = (num + num2) / 2.0;
		indexA++;
		if (currentMeasure == "A")
		{
			GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex++;
			GameObject.Find("CSharpManager").GetComponent<Unity2NativeManager>().AMeasureProgress(GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex);
		}
		return -1.0;
	}

	public void XJXX_TL1(string _str = "TL1")
	{
		currentMeasure = _str;
		startTL1 = true;
		indexTL1 = 0;
		tl1Value = new double[300];
	}

	/// <summary>
	/// Sample values are already mapped as 81.64 + 0.2563 times the mean of two distances, so the
	/// median is taken over mapped values.
	/// </summary>
	public double getTL1()
	{
		if (indexTL1 >= tl1Value.Length)
		{
			Array.Sort(tl1Value);
			startTL1 = false;
			indexTL1 = 0;
			return tl1Value[tl1Value.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 7, 10, 9 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		double num = Math.Sqrt((vector[0] - vector2[0]) * (vector[0] - vector2[0]) + (vector[1] - vector2[1]) * (vector[1] - vector2[1]) + (vector[2] - vector2[2]) * (vector[2] - vector2[2])) * 1000.0;
		float[] featurePoints3D2 = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 12, 10, 10 });
		Vector3 vector3 = new Vector3(featurePoints3D2[0], featurePoints3D2[1], featurePoints3D2[2]);
		Vector3 vector4 = new Vector3(featurePoints3D2[3], featurePoints3D2[4], featurePoints3D2[5]);
		double num2 = Math.Sqrt((vector3[0] - vector4[0]) * (vector3[0] - vector4[0]) + (vector3[1] - vector4[1]) * (vector3[1] - vector4[1]) + (vector3[2] - vector4[2]) * (vector3[2] - vector4[2])) * 1000.0;
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【leftEyeOutConner.x：" + vector.x + "，   leftEyeOutConner.y：" + vector.y + "，   leftEyeOutConner.z：" + vector.z + "】【leftEarTopPoint.x：" + vector2.x + "，   leftEarTopPoint.y：" + vector2.y + "，   leftEarTopPoint.z：" + vector2.z + "】=【rightEyeOutConner.x：" + vector3.x + "，   rightEyeOutConner.y：" + vector3.y + "，   rightEyeOutConner.z：" + vector3.z + "】【rightEarTopPoint.x：" + vector4.x + "，   rightEarTopPoint.y：" + vector4.y + "，   rightEarTopPoint.z：" + vector4.z + "】");
		}
		catch
		{
		}
		// Example: distances of 100 and 110 average 105, giving 81.64 + 0.2563 * 105 ≈ 108.55.
		tl1Value[indexTL1] = 81.63999938964844 + 0.2562812864780426 * (num + num2) * 0.5;
		indexTL1++;
		return -1.0;
	}

	public void XJXX_ANPF(string _str = "ANPF")
	{
		currentMeasure = _str;
		startANPF = true;
		indexANPF = 0;
		anpfValue = new double[300];
	}

	/// <summary>
	/// Samples half the angle, in radians, between two direction vectors built from two point
	/// pairs. The median is stored unchanged under ANPF.
	/// </summary>
	private double getANPF()
	{
		if (indexANPF >= anpfValue.Length)
		{
			Array.Sort(anpfValue);
			startANPF = false;
			indexANPF = 0;
			return anpfValue[anpfValue.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 9, 7, 9, 1 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		float[] featurePoints3D2 = dalravexTracker.GetFeaturePoints3D(new int[] { 9, 6, 9, 2 });
		Vector3 vector3 = new Vector3(featurePoints3D2[0], featurePoints3D2[1], featurePoints3D2[2]);
		Vector3 vector4 = new Vector3(featurePoints3D2[3], featurePoints3D2[4], featurePoints3D2[5]);
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【nosep97_1.x：" + vector.x + "，   nosep97_1.y：" + vector.y + "，   nosep97_1.z：" + vector.z + "】【nosep91_1.x：" + vector2.x + "，   nosep91_1.y：" + vector2.y + "，   nosep91_1.z：" + vector2.z + "】=【nosep96_2.x：" + vector3.x + "，   nosep96_2.y：" + vector3.y + "，   nosep96_2.z：" + vector3.z + "】【nosep92_2.x：" + vector4.x + "，   nosep92_2.y：" + vector4.y + "，   nosep92_2.z：" + vector4.z + "】");
		}
		catch
		{
		}
		float[] direction = new float[] { vector[0] - vector2[0], vector[1] - vector2[1], vector[2] - vector2[2] };
		float[] direction2 = new float[] { vector3[0] - vector4[0], vector3[1] - vector4[1], vector3[2] - vector4[2] };
		// Acos of the normalized dot product gives 0 to π, so halved samples lie between 0 and
		// π/2; perpendicular directions give π/4 ≈ 0.785. A zero-length direction makes the
		// quotient NaN, which Array.Sort places before every number.
		double num = Math.Acos((direction[0] * direction2[0] + direction[1] * direction2[1] + direction[2] * direction2[2]) / (Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]) * Math.Sqrt(direction2[0] * direction2[0] + direction2[1] * direction2[1] + direction2[2] * direction2[2]))) / 2.0;
		anpfValue[indexANPF] = num;
		indexANPF++;
		return -1.0;
	}

	/// <summary>
	/// Stores the mean of the two given heights at once, with no sampling and without destroying
	/// this object; for example, 10 and 12 store 11.
	/// </summary>
	public void XJXX_B(float H1, float H2, string _str = "B")
	{
		currentMeasure = _str;
		float num = 0.5f * (H1 + H2);
		GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["B"] = (double)num;
	}

	public void XJXX_DBHC(string _str = "DBHC")
	{
		currentMeasure = _str;
		startDBHC = true;
		indexDBHC = 0;
		dbhcValue = new double[300];
	}

	/// <summary>
	/// Stores the raw scaled distance per sample. getDBOB requests the same tracker indices and
	/// differs only in its log labels and the factor applied to each sample.
	/// </summary>
	private double getDBHC()
	{
		if (indexDBHC >= dbhcValue.Length)
		{
			Array.Sort(dbhcValue);
			startDBHC = false;
			indexDBHC = 0;
			return dbhcValue[dbhcValue.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 10, 9, 10, 10 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【leftFaceTail.x：" + vector.x + "，   leftFaceTail.y：" + vector.y + "，   leftFaceTail.z：" + vector.z + "】【rightFaceTail.x：" + vector2.x + "，   rightFaceTail.y：" + vector2.y + "，   rightFaceTail.z：" + vector2.z + "】");
		}
		catch
		{
		}
		double num = Math.Sqrt((vector[0] - vector2[0]) * (vector[0] - vector2[0]) + (vector[1] - vector2[1]) * (vector[1] - vector2[1]) + (vector[2] - vector2[2]) * (vector[2] - vector2[2])) * 1000.0;
		dbhcValue[indexDBHC] = num;
		indexDBHC++;
		return -1.0;
	}

	public void XJXX_DBOB(string _str = "DBOB")
	{
		currentMeasure = _str;
		startDBOB = true;
		indexDBOB = 0;
		dbobValue = new double[300];
	}

	private double getDBOB()
	{
		if (indexDBOB >= dbobValue.Length)
		{
			Array.Sort(dbobValue);
			startDBOB = false;
			indexDBOB = 0;
			return dbobValue[dbobValue.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 10, 9, 10, 10 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【leftEarTopPoint.x：" + vector.x + "，   leftEarTopPoint.y：" + vector.y + "，   leftEarTopPoint.z：" + vector.z + "】【rightEarTopPoint.x：" + vector2.x + "，   rightEarTopPoint.y：" + vector2.y + "，   rightEarTopPoint.z：" + vector2.z + "】");
		}
		catch
		{
		}
		double num = Math.Sqrt((vector[0] - vector2[0]) * (vector[0] - vector2[0]) + (vector[1] - vector2[1]) * (vector[1] - vector2[1]) + (vector[2] - vector2[2]) * (vector[2] - vector2[2])) * 1000.0;
		// Example: a distance of 150 stores about 141.98.
		dbobValue[indexDBOB] = 0.9465516805648804 * num;
		indexDBOB++;
		return -1.0;
	}

	public void XJXX_PD(string _str = "PD")
	{
		currentMeasure = _str;
		startPD = true;
		indexPD = 0;
		pdValue = new double[300];
	}

	/// <summary>
	/// Unlike the other samplers, this one logs only when currentMeasure is PD, so DBNP and A
	/// passes write no log lines for their PD samples.
	/// </summary>
	private double getPD()
	{
		if (indexPD >= pdValue.Length)
		{
			Array.Sort(pdValue);
			startPD = false;
			indexPD = 0;
			// Counted as one step of the A progress, matching the per-sample increment below.
			if (currentMeasure == "A")
			{
				GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex++;
				GameObject.Find("CSharpManager").GetComponent<Unity2NativeManager>().AMeasureProgress(GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex);
			}
			return pdValue[pdValue.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 5, 3, 6 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		if (currentMeasure == "PD")
		{
			try
			{
				string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
				if (!System.IO.Directory.Exists(text))
				{
					System.IO.Directory.CreateDirectory(text);
				}
				CreateTXTFile(text, currentMeasure, "【leftIris.x：" + vector.x + "，   leftIris.y：" + vector.y + "，   leftIris.z：" + vector.z + "】【rightIris.x：" + vector2.x + "，   rightIris.y：" + vector2.y + "，   rightIris.z：" + vector2.z + "】");
			}
			catch
			{
			}
		}
		double num = Math.Sqrt((vector[0] - vector2[0]) * (vector[0] - vector2[0]) + (vector[1] - vector2[1]) * (vector[1] - vector2[1]) + (vector[2] - vector2[2]) * (vector[2] - vector2[2])) * 1000.0;
		pdValue[indexPD] = num;
		indexPD++;
		if (currentMeasure == "A")
		{
			GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex++;
			GameObject.Find("CSharpManager").GetComponent<Unity2NativeManager>().AMeasureProgress(GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>()._intAIndex);
		}
		return -1.0;
	}

	/// <summary>
	/// Stores the string "40.0" rather than a number and destroys this object immediately, with no
	/// sampling.
	/// </summary>
	public void XJXX_ATL(string _str = "ATL")
	{
		currentMeasure = _str;
		GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["ATL"] = "40.0";
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void XJXX_ANPL(string _str = "ANPL")
	{
		currentMeasure = _str;
		startANPL = true;
		indexANPL = 0;
		anplValue = new double[300];
	}

	/// <summary>
	/// Same half-angle computation as getANPF, using two point pairs that share their second
	/// tracker index pair.
	/// </summary>
	private double getANPL()
	{
		if (indexANPL >= anplValue.Length)
		{
			Array.Sort(anplValue);
			startANPL = false;
			indexANPL = 0;
			return anplValue[anplValue.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 9, 1, 9, 3 });
		Vector3 vector = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 vector2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		float[] featurePoints3D2 = dalravexTracker.GetFeaturePoints3D(new int[] { 9, 2, 9, 3 });
		Vector3 vector3 = new Vector3(featurePoints3D2[0], featurePoints3D2[1], featurePoints3D2[2]);
		Vector3 vector4 = new Vector3(featurePoints3D2[3], featurePoints3D2[4], featurePoints3D2[5]);
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【nosep91_1.x：" + vector.x + "，   nosep91_1.y：" + vector.y + "，   nosep91_1.z：" + vector.z + "】【nosep93_1.x：" + vector2.x + "，   nosep93_1.y：" + vector2.y + "，   nosep93_1.z：" + vector2.z + "】=【nosep92_2.x：" + vector3.x + "，   nosep92_2.y：" + vector3.y + "，   nosep92_2.z：" + vector3.z + "】【nosep93_2.x：" + vector4.x + "，   nosep93_2.y：" + vector4.y + "，   nosep93_2.z：" + vector4.z + "】");
		}
		catch
		{
		}
		float[] direction = new float[] { vector[0] - vector2[0], vector[1] - vector2[1], vector[2] - vector2[2] };
		float[] direction2 = new float[] { vector3[0] - vector4[0], vector3[1] - vector4[1], vector3[2] - vector4[2] };
		double num = Math.Acos((direction[0] * direction2[0] + direction[1] * direction2[1] + direction[2] * direction2[2]) / (Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]) * Math.Sqrt(direction2[0] * direction2[0] + direction2[1] * direction2[1] + direction2[2] * direction2[2]))) / 2.0;
		anplValue[indexANPL] = num;
		indexANPL++;
		return -1.0;
	}

	/// <summary>
	/// Starts a TL1 pass labelled TL; XJXX_TL1 sets currentMeasure again with the same value.
	/// </summary>
	public void XJXX_TL(string _str = "TL")
	{
		currentMeasure = _str;
		XJXX_TL1(_str);
	}

	/// <summary>
	/// Like XJXX_ATL, writes the string "40.0" under TL2 and destroys this object without sampling.
	/// </summary>
	public void XJXX_TL2(string _str = "TL2")
	{
		currentMeasure = _str;
		GameObject.Find("CSharpManager").GetComponent<MeasureDataJson>().data["TL2"] = "40.0";
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void XJXX_H3(string _str = "H3")
	{
		currentMeasure = _str;
		startH3 = true;
		indexH3 = 0;
		h3Value = new float[300];
	}

	/// <summary>
	/// Samples the absolute difference of the y coordinates of two points, without the 1000 scale
	/// used by the distance samplers; for example, y values of 0.12 and 0.09 give 0.03.
	/// </summary>
	private float getH3()
	{
		if (indexH3 >= h3Value.Length)
		{
			Array.Sort(h3Value);
			startH3 = false;
			indexH3 = 0;
			return h3Value[h3Value.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 5, 9, 13 });
		Vector3 p = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 p2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【leftIrisPos.x：" + p.x + "，   leftIrisPos.y：" + p.y + "，   leftIrisPos.z：" + p.z + "】【noseLeftPos.x：" + p2.x + "，   noseLeftPos.y：" + p2.y + "，   noseLeftPos.z：" + p2.z + "】");
		}
		catch
		{
		}
		h3Value[indexH3] = (float)Math.Abs(p[1] - p2[1]);
		indexH3++;
		return -1f;
	}

	public void XJXX_H4(string _str = "H4")
	{
		currentMeasure = _str;
		startH4 = true;
		indexH4 = 0;
		h4Value = new float[300];
	}

	/// <summary>
	/// Same as getH3 but with a different second point index.
	/// </summary>
	private float getH4()
	{
		if (indexH4 >= h4Value.Length)
		{
			Array.Sort(h4Value);
			startH4 = false;
			indexH4 = 0;
			return h4Value[h4Value.Length / 2];
		}
		float[] featurePoints3D = dalravexTracker.GetFeaturePoints3D(new int[] { 3, 5, 9, 15 });
		Vector3 p = new Vector3(featurePoints3D[0], featurePoints3D[1], featurePoints3D[2]);
		Vector3 p2 = new Vector3(featurePoints3D[3], featurePoints3D[4], featurePoints3D[5]);
		try
		{
			string text = "/mnt/sdcard/xiaojingxiuxiu/measure";
			if (!System.IO.Directory.Exists(text))
			{
				System.IO.Directory.CreateDirectory(text);
			}
			CreateTXTFile(text, currentMeasure, "【leftIrisPos.x：" + p.x + "，   leftIrisPos.y：" + p.y + "，   leftIrisPos.z：" + p.z + "】【noseLeftPos.x：" + p2.x + "，   noseLeftPos.y：" + p2.y + "，   noseLeftPos.z：" + p2.z + "】");
		}
		catch
		{
		}
		h4Value[indexH4] = (float)Math.Abs(p[1] - p2[1]);
		indexH4++;
		return -1f;
	}

	/// <summary>
	/// Appends one line to a text file named after the measurement in the given folder, creating
	/// the file on first use. The writer is opened and closed on every call, so each sample costs
	/// one file open.
	/// </summary>
	private void CreateTXTFile(string path, string name, string info)
	{
		// The name is currentMeasure, so a TL run logs its TL1 samples to a TL file.
		System.IO.FileInfo fileInfo = new System.IO.FileInfo(path + "//" + name + ".txt");
		System.IO.StreamWriter streamWriter;
		if (!fileInfo.Exists)
		{
			streamWriter = fileInfo.CreateText();
		}
		else
		{
			streamWriter = fileInfo.AppendText();
		}
		streamWriter.WriteLine(info);
		streamWriter.Close();
	}
}
