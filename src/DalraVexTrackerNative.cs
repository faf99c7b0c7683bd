/*
 * Binds three functions of the native DalravexTrackerUnityPlugin library through DllImport:
 * setting and getting a float IPD, and _detectStrip, which returns a double.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class DalraVexTrackerNative
{
	#region Interface to native plugin

	[DllImport("DalravexTrackerUnityPlugin")]
	public static extern void _setIPD(float value);

	[DllImport("DalravexTrackerUnityPlugin")]
	public static extern float _getIPD();

	[DllImport("DalravexTrackerUnityPlugin")]
	public static extern double _detectStrip();

	#endregion
}
