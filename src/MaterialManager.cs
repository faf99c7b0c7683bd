/*
 * Holds one material's settings as plain values, grouped into main maps and secondary detail maps:
 * texture and color entries are kept as strings and scalar amounts as doubles. Each public
 * property is a read-write pass-through to one private field, with no checks, defaults or
 * conversion, so a caller gets back exactly what was last assigned. A new instance starts with
 * every string null and every number 0, and the class itself never fills them in.
 */
using LitJson;
using UnityEngine;

public class MaterialManager
{
	// Main Maps
	private string Shader;
	private string RenderingMode;
	private string _MainTex;
	private string _Color;
	private string _MetallicGlossMap;
	private string _SpecGlossMap;
	private double _Metallic;
	private double _Glossiness;
	private string _SpecColor;
	private string _BumpMap;
	private double _BumpScale;
	private string _ParallaxMap;
	private double _Parallax;
	private string _OcclusionMap;
	private double _OcclusionStrength;
	private string _EmissionMap;
	private string _EmissionColor;
	// Secondary Maps
	private string _DetailMask;
	private string _DetailAlbedoMap;
	private string _DetailNormalMap;
	private double _DetailNormalMapScale;
	private double _UVSec;
	
	/// <summary>
	/// Leaves every field at its default; values only arrive through the property setters.
	/// </summary>
	public MaterialManager () {
	}
	
	/// <summary>
	/// Despite the Get prefix, every property also has a public setter, so any holder of the
	/// instance can overwrite any value.
	/// </summary>
	public string GetShader {
		get { return Shader;}
		set { Shader = value;}
	}
	
	public string GetRenderingMode {
		get { return RenderingMode;}
		set { RenderingMode = value;}
	}
	
	public string GetMainTex {
		get { return _MainTex;}
		set { _MainTex = value;}
	}
	
	public string GetColor {
		get { return _Color;}
		set { _Color = value;}
	}
	
	public string GetMetallicGlossMap {
		get { return _MetallicGlossMap;}
		set { _MetallicGlossMap = value;}
	}
	
	public string GetSpecGlossMap {
		get { return _SpecGlossMap;}
		set { _SpecGlossMap = value;}
	}
	
	/// <summary>
	/// Scalar settings are stored as double with no range enforced; a negative or very large value
	/// is kept exactly as given.
	/// </summary>
	public double GetMetallic {
		get { return _Metallic;}
		set { _Metallic = value;}
	}
	
	public double GetGlossiness {
		get { return _Glossiness;}
		set { _Glossiness = value;}
	}
	
	public string GetSpecColor {
		get { return _SpecColor;}
		set { _SpecColor = value;}
	}
	
	public string GetBumpMap {
		get { return _BumpMap;}
		set { _BumpMap = value;}
	}
	
	public double GetBumpScale {
		get { return _BumpScale;}
		set { _BumpScale = value;}
	}
	
	public string GetParallaxMap {
		get { return _ParallaxMap;}
		set { _ParallaxMap = value;}
	}
	
	public double GetParallax {
		get { return _Parallax;}
		set { _Parallax = value;}
	}
	
	public string GetOcclusionMap {
		get { return _OcclusionMap;}
		set { _OcclusionMap = value;}
	}
	
	public double GetOcclusionStrength {
		get { return _OcclusionStrength;}
		set { _OcclusionStrength = value;}
	}
	
	public string GetEmissionMap {
		get { return _EmissionMap;}
		set { _EmissionMap = value;}
	}
	
	public string GetEmissionColor {
		get { return _EmissionColor;}
		set { _EmissionColor = value;}
	}
	
	public string GetDetailMask {
		get { return _DetailMask;}
		set { _DetailMask = value;}
	}
	
	
	public string GetDetailAlbedoMap {
		get { return _DetailAlbedoMap;}
		set { _DetailAlbedoMap = value;}
	}
	
	public string GetDetailNormalMap {
		get { return _DetailNormalMap;}
		set { _DetailNormalMap = value;}
	}
	
	public double GetDetailNormalMapScale {
		get { return _DetailNormalMapScale;}
		set { _DetailNormalMapScale = value;}
	}
	
	public double GetUVSec {
		get { return _UVSec;}
		set { _UVSec = value;}
	}
	
}
