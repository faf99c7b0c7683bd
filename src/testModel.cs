/*
 * Downloads an asset bundle by URL, or reads it from cache, takes a TextAsset from it, reverses a
 * repeating-key XOR over its bytes and loads the result as a second bundle holding a model, a JSON
 * description and textures. The model is instantiated twice, under ParentAddChild01 and
 * ParentAddChild02. Each copy gets a GlassesJsonManager holding the texture array, the
 * material-set names and a material table parsed from the JSON, and both copies share the same
 * parsed dictionaries. After parsing, SetMaterialFun starts LoadMaterialsFun for each copy, which
 * builds Materials from the chosen set and then sets that copy's active state. The calls run
 * GetResourcesFun, SetResourcesFun, LoadResourcesFun, SetMaterialFun, LoadMaterialsFun, and each
 * coroutine is started on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using System;
using Object = UnityEngine.Object;

public class testModel : MonoBehaviour
{
	/// <summary>
	/// Parent of the first model copy; LoadResourcesFun stops at once if this or ParentAddChild02
	/// is null.
	/// </summary>
	public GameObject ParentAddChild01;
	/// <summary>
	/// Parent of the second copy; LoadMaterialsFun compares its parent argument with this field to
	/// choose whether C_isShow or O_isShow sets the copy's active state.
	/// </summary>
	public GameObject ParentAddChild02;
	public GameObject ParentAddChild03;
	public GameObject ParentAddChild04;
	/// <summary>
	/// Assigned to the MeshRenderer of any child named occluder_mask in either copy.
	/// </summary>
	[SerializeField] private Material occluder_mask;
	/// <summary>
	/// Counts contrast loads. Each contrast call adds 1 before downloading, a download error resets
	/// it to 0, and a count of 2 after a good download sends "NO" to Unity2NativeManager.
	/// </summary>
	public int InformationTag;
	/// <summary>
	/// Layer names passed through LayerMask.NameToLayer and applied to every transform of the first
	/// and second copies.
	/// </summary>
	public string TheAddChildLayer01 = "Camera 01";
	public string TheAddChildLayer02 = "Camera 02";
	public string TheAddChildLayer03 = "Camera 03";
	public string TheAddChildLayer04 = "Camera 04";
	private static Dictionary<string, int> bb;
	/// <summary>
	/// Looked up by shader name in LoadMaterialsFun. That method reads indices 2 and 3 directly, so
	/// the array must hold at least four shaders.
	/// </summary>
	public Shader[] ShaderArray = new Shader[]{};

	void Start ()
	{
		// Clears the contrast counter when the component starts.
		InformationTag = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// 获得bundle
	/// </summary>
	public IEnumerator GetResourcesFun (string LoadName, int theVersion, bool O_isShow, bool C_isShow, bool isContrast = false)
	{
		// An empty name ends the coroutine before anything starts; a null name passes this check.
		if (LoadName == string.Empty) {
			yield break;
		}

		// Version 0 is replaced by 1 before it reaches the cache lookup in LoadResourcesFun.
		if (theVersion == 0) {
			theVersion = 1;
		}

		SetResourcesFun (LoadName, theVersion, O_isShow, C_isShow, isContrast);
		// Yields right after starting the load, so a caller waiting on this coroutine resumes
		// before the bundle has arrived.
		yield return true;
	}

	/// <summary>
	/// 发布bundle
	/// </summary>
	void SetResourcesFun (string LoadName, int theVersion, bool O_isShow, bool C_isShow, bool isContrast)
	{
		// Starts the load on this component, so it stops if this GameObject is destroyed or
		// deactivated.
		StartCoroutine (LoadResourcesFun (LoadName, theVersion, O_isShow, C_isShow, isContrast));
	}

	/// <summary>
	/// 资源加载
	/// </summary>
	public IEnumerator LoadResourcesFun (string LoadName, int theVersion, bool O_isShow, bool C_isShow, bool isContrast)
	{
		if (ParentAddChild01 == null) {
			yield break;
		}

		if (ParentAddChild02 == null) {
			yield break;
		}

		string url = string.Empty;
		url = LoadName;
		if (url == string.Empty) {
			yield break;
		}

		// Counted before downloading, so the check for 2 below sees how many contrast loads have
		// started, not how many have finished.
		if (isContrast) {
			InformationTag += 1;
		}
		// Download bundle
		WWW www = WWW.LoadFromCacheOrDownload (url, theVersion);
		// Yielding the WWW waits until the download or cache read completes.
		yield return www;

		// On failure the counter is cleared and nothing is instantiated.
		if (www.error != null) {
			InformationTag = 0;
			yield break;
		}

		// Bundle ok!
		if (isContrast) {
			if (InformationTag == 2) {
				Unity2NativeManager._instance.GoDealLoadEvent ("NO");
			}
		}

		Object[] _objAllAsset = www.assetBundle.LoadAllAssets ();

		TextAsset _TextAsset = null;
		// If the outer bundle holds several TextAssets, the last one in LoadAllAssets order is
		// used.
		for (int i = 0; i < _objAllAsset.Length; i++) {
			if (_objAllAsset [i] as TextAsset) {
				_TextAsset = _objAllAsset [i] as TextAsset;
			}
		}

		if (_TextAsset != null) {

			byte[] data = _TextAsset.bytes;
			// The TextAsset's bytes are the XOR-transformed inner bundle; Decryption restores them
			// so LoadFromMemoryAsync can read them.
			byte[] decryptedData = Decryption (data);

			AssetBundleCreateRequest abcr = AssetBundle.LoadFromMemoryAsync (decryptedData);
			// Waits until the in-memory bundle has loaded before its assets are read.
			yield return abcr;

			Object[] objAllAsset = abcr.assetBundle.LoadAllAssets ();
			GameObject _mainAsset = null;
			TextAsset _jsonAsset = null;

			Texture[] materialTextureArray = null;
			int TextureNumber = 0;
			int TextureNumberTag = 0;
			// The first pass counts textures so the array can be sized exactly. With no textures
			// the array stays null, and later code treats null as no textures.
			foreach (Object item in objAllAsset) {
				if (item as Texture) {
					TextureNumber++;
				}
			}
			if (TextureNumber != 0) {
				materialTextureArray = new Texture[TextureNumber];
			}
			// The second pass keeps the last GameObject and the last TextAsset it finds and fills
			// the texture array in order.
			for (int i = 0; i < objAllAsset.Length; i++) {
				if (objAllAsset [i] as GameObject) {
					_mainAsset = objAllAsset [i] as GameObject;
				}
				if (objAllAsset [i] as TextAsset) {
					_jsonAsset = objAllAsset [i] as TextAsset;
				}
				if (objAllAsset [i] as Texture) {
					materialTextureArray [TextureNumberTag] = objAllAsset [i] as Texture;
					TextureNumberTag++;
					if (TextureNumberTag >= TextureNumber - 1) {
						TextureNumberTag = TextureNumber - 1;
					}
				}
			}

			// Without both a model and its JSON nothing can be built. Unload(false) frees the
			// bundles and keeps any assets already loaded from them.
			if (_mainAsset == null || _jsonAsset == null) {
				abcr.assetBundle.Unload (false);
				www.assetBundle.Unload (false);
				www.Dispose ();
				yield break;
			}

			//摄像机一加载模型
			GameObject obj01 = Instantiate (_mainAsset);
			// Setting transform.parent keeps the world position, so local position, rotation and
			// scale are reset after setup.
			obj01.transform.parent = ParentAddChild01.transform;
			// GetComponentsInChildren includes the root, so obj01 itself also gets the layer and,
			// if it has a MeshRenderer, the tag and collider.
			Transform[] objArr01 = obj01.transform.GetComponentsInChildren<Transform> ();
			if (objArr01 != null) {
				for (int i = 0; i < objArr01.Length; i++) {
					objArr01 [i].gameObject.layer = LayerMask.NameToLayer (TheAddChildLayer01);
					// A child with this name must carry a MeshRenderer, since the material is
					// assigned through GetComponent without a null check.
					if ((objArr01 [i]).name == "occluder_mask") {
						objArr01 [i].GetComponent<MeshRenderer> ().material = occluder_mask;
					} else {
						MeshRenderer mRenderer = objArr01 [i].gameObject.GetComponent<MeshRenderer> ();
						if (mRenderer != null) {
							// Only the first copy's rendered children get the gTransform tag and a
							// trigger BoxCollider; the second copy gets neither.
							objArr01 [i].gameObject.tag = "gTransform";
							BoxCollider bCollider = objArr01 [i].gameObject.AddComponent<BoxCollider> ();
							bCollider.isTrigger = true;
						}
					}
				}
			}
			// This component carries the texture array, the material-set names and the material
			// table that LoadMaterialsFun reads.
			GlassesJsonManager gjm01 = obj01.AddComponent<GlassesJsonManager> ();
			if (materialTextureArray != null) {
				gjm01.materialTextureArray = materialTextureArray;
			}
			obj01.transform.localPosition = Vector3.zero;
			obj01.transform.localRotation = Quaternion.identity;
			// Both copies are set to ten times their authored scale relative to their parent.
			obj01.transform.localScale = new Vector3 (10f, 10f, 10f);
			// Only the first copy is activated here; the second gets its active state at the end
			// of LoadMaterialsFun.
			obj01.gameObject.SetActive (O_isShow);
			// A GameObject is not a yield instruction, so yielding it just resumes the coroutine
			// on the next frame.
			yield return obj01;

			//摄像机二加载模型
			GameObject obj02 = Instantiate (_mainAsset);
			obj02.transform.parent = ParentAddChild02.transform;
			Transform[] objArr02 = obj02.transform.GetComponentsInChildren<Transform> ();
			if (objArr02 != null) {
				for (int i = 0; i < objArr02.Length; i++) {
					objArr02 [i].gameObject.layer = LayerMask.NameToLayer (TheAddChildLayer02);
					if ((objArr02 [i]).name == "occluder_mask") {
						objArr02 [i].GetComponent<MeshRenderer> ().material = occluder_mask;
					}
				}
			}
			GlassesJsonManager gjm02 = obj02.AddComponent<GlassesJsonManager> ();
			if (materialTextureArray != null) {
				gjm02.materialTextureArray = materialTextureArray;
			}
			obj02.transform.localPosition = Vector3.zero;
			obj02.transform.localRotation = Quaternion.identity;
			obj02.transform.localScale = new Vector3 (10f, 10f, 10f);
			if (C_isShow) {
				// When C_isShow is true, the second copy is registered as GlassesListManager's
				// ContrastTry object.
				GlassesListManager._instance.ContrastTry = obj02.gameObject;
			}

			yield return obj02;

			// The JSON text is segments joined by '|'. The first segment holds glassesName for the
			// model, and each later segment describes one material set.
			string jsonData = _jsonAsset.text;
			string[] jsonArray = jsonData.Split ('|');
			JsonData glassesJsonData = JsonMapper.ToObject (jsonArray [0]);
			gjm01.glassesName = (string)glassesJsonData ["glassesName"];
			gjm02.glassesName = (string)glassesJsonData ["glassesName"];

			// If the text has no '|', this array is empty and no material sets are parsed.
			JsonData[] materialJsonData = new JsonData[jsonArray.Length - 1];
			for (int i = 1; i < jsonArray.Length; i++) {
				materialJsonData [i - 1] = JsonMapper.ToObject (jsonArray [i]);
			}

			foreach (JsonData item in materialJsonData) {
				// A new table for each set, keyed by the name between the first two '%' signs;
				// LoadMaterialsFun later matches that key against MeshRenderer names.
				Dictionary<string, MaterialManager> materialDictionary = new Dictionary<string, MaterialManager> ();

				string materialName = (string)item ["materialName"];
				Debug.Log (materialName);
				// Both copies record the set name; index 0 of that list picks the set applied
				// first.
				materialNameArray (gjm01, materialName);
				materialNameArray (gjm02, materialName);
				JsonData materialArray = item ["materialArray"];
				for (int i = 0; i < materialArray.Count; i++) {
					MaterialManager materialManager = new MaterialManager ();

					// Each entry is an object with a single key wrapped in '%', and splitting its
					// JSON text on '%' isolates the inner name. For {"%Lens%":[...]} the parts are
					// {", Lens and ":[...]}, so material [1] is Lens and the lookup key is %Lens%.
					string materialItem = materialArray [i].ToJson ();
					string[] material = materialItem.Split ('%');
					JsonData jdMaterial = JsonMapper.ToObject (materialItem);
					JsonData materialData = jdMaterial ["%" + material [1] + "%"];

					// Only the first element of the entry's array is read. Outside the try blocks
					// below, a missing key or a value of another JSON type makes the cast throw,
					// which ends this coroutine before any material is applied.
					string ShaderName = (string)materialData [0] ["Shader"];
					materialManager.GetShader = ShaderName;
					string RenderingMode = (string)materialData [0] ["RenderingMode"];
					materialManager.GetRenderingMode = RenderingMode;
					string _MainTex = (string)materialData [0] ["_MainTex"];
					materialManager.GetMainTex = _MainTex;
					string _Color = (string)materialData [0] ["_Color"];
					materialManager.GetColor = _Color;
					string _MetallicGlossMap = string.Empty;
					string _SpecGlossMap = string.Empty;
					// The literal string "null" means the set has no metallic map, and then
					// _Metallic and _Glossiness are read instead. Any failure goes to the catch,
					// which stores an empty string.
					try {
						_MetallicGlossMap = (string)materialData [0] ["_MetallicGlossMap"];
						materialManager.GetMetallicGlossMap = _MetallicGlossMap;
						if (_MetallicGlossMap == "null") {
							double _Metallic = (double)materialData [0] ["_Metallic"];
							materialManager.GetMetallic = _Metallic;
							double _Glossiness = (double)materialData [0] ["_Glossiness"];
							materialManager.GetGlossiness = _Glossiness;
						}
					} catch (Exception) {
						_MetallicGlossMap = string.Empty;
						materialManager.GetMetallicGlossMap = _MetallicGlossMap;
					}
					// Same pattern for the specular map, reading _SpecColor and _Glossiness when
					// the map is "null". When both maps are "null", this later _Glossiness value
					// replaces the first.
					try {
						_SpecGlossMap = (string)materialData [0] ["_SpecGlossMap"];
						materialManager.GetSpecGlossMap = _SpecGlossMap;
						if (_SpecGlossMap == "null") {
							string _SpecColor = (string)materialData [0] ["_SpecColor"];
							materialManager.GetSpecColor = _SpecColor;
							double _Glossiness = (double)materialData [0] ["_Glossiness"];
							materialManager.GetGlossiness = _Glossiness;
						}
					} catch (Exception) {
						_SpecGlossMap = string.Empty;
						materialManager.GetSpecGlossMap = _SpecGlossMap;
					}
					string _BumpMap = (string)materialData [0] ["_BumpMap"];
					materialManager.GetBumpMap = _BumpMap;
					// _BumpScale, _Parallax and _OcclusionStrength are read only when their map is
					// not "null", the reverse of the gloss maps above; otherwise those fields are
					// left unset.
					if (_BumpMap != "null") {
						double _BumpScale = (double)materialData [0] ["_BumpScale"];
						materialManager.GetBumpScale = _BumpScale;
					}
					string _ParallaxMap = (string)materialData [0] ["_ParallaxMap"];
					materialManager.GetParallaxMap = _ParallaxMap;
					if (_ParallaxMap != "null") {
						double _Parallax = (double)materialData [0] ["_Parallax"];
						materialManager.GetParallax = _Parallax;
					}
					string _OcclusionMap = (string)materialData [0] ["_OcclusionMap"];
					materialManager.GetOcclusionMap = _OcclusionMap;
					if (_OcclusionMap != "null") {
						double _OcclusionStrength = (double)materialData [0] ["_OcclusionStrength"];
						materialManager.GetOcclusionStrength = _OcclusionStrength;
					}
					string _EmissionMap = (string)materialData [0] ["_EmissionMap"];
					materialManager.GetEmissionMap = _EmissionMap;
					string _EmissionColor = (string)materialData [0] ["_EmissionColor"];
					materialManager.GetEmissionColor = _EmissionColor;
					string _DetailMask = (string)materialData [0] ["_DetailMask"];
					materialManager.GetDetailMask = _DetailMask;
					string _DetailAlbedoMap = (string)materialData [0] ["_DetailAlbedoMap"];
					materialManager.GetDetailAlbedoMap = _DetailAlbedoMap;
					string _DetailNormalMap = (string)materialData [0] ["_DetailNormalMap"];
					materialManager.GetDetailNormalMap = _DetailNormalMap;
					double _DetailNormalMapScale = (double)materialData [0] ["_DetailNormalMapScale"];
					materialManager.GetDetailNormalMapScale = _DetailNormalMapScale;
					double _UVSec = (double)materialData [0] ["_UVSec"];
					materialManager.GetUVSec = _UVSec;

					// Add throws if an inner name repeats within one set, which ends the
					// coroutine.
					materialDictionary.Add (material [1], materialManager);
				}
				// Both copies receive the same dictionary object, so a change made through one is
				// seen by the other. A repeated materialName makes Add throw.
				gjm01.oscar.Add (materialName, materialDictionary);
				gjm02.oscar.Add (materialName, materialDictionary);
			}

			//初始化时切换模型材质
			SetMaterialFun (obj01, ParentAddChild01, O_isShow, gjm01.materialNameArray [0], O_isShow, C_isShow);
			SetMaterialFun (obj02, ParentAddChild02, C_isShow, gjm02.materialNameArray [0], O_isShow, C_isShow);
			//AssetBundle释放
			abcr.assetBundle.Unload (false);
			www.assetBundle.Unload (false);
			www.Dispose ();
			if (isContrast) {
				if (O_isShow) {
					GlassesListManager._instance.MaterialUINumFun ("O_isShow");
				}
				if (C_isShow) {
					GlassesListManager._instance.MaterialUINumFun ("C_isShow");
				}
				// Requires a TouchManager on this GameObject; touch input is turned off after a
				// contrast load.
				GetComponent<TouchManager> ().UseTouch (false);
			}
		} else {
			// The outer bundle held no TextAsset, so it is released without building anything.
			www.assetBundle.Unload (false);
			www.Dispose ();
		}
	}

	/// <summary>
	/// 发布材质
	/// </summary>
	public void SetMaterialFun (GameObject tryGlasses, GameObject ParentAddChild, bool isGetMaterialName, string materialName, bool O_isShow, bool C_isShow)
	{
		// A null model or set name does nothing, not even the active-state change made at the end
		// of LoadMaterialsFun.
		if (tryGlasses == null) {
			return;
		}
		if (materialName == null) {
			return;
		}
		// The set name is recorded for the contrast slot only when the target is the second parent
		// and isGetMaterialName is true; LoadResourcesFun passes C_isShow for that copy.
		if (isGetMaterialName && ParentAddChild == ParentAddChild02) {
			GlassesListManager._instance.ContrastTryMaterialName = materialName;
		}

		StartCoroutine (LoadMaterialsFun (tryGlasses, materialName, ParentAddChild, O_isShow, C_isShow));
	}

	/// <summary>
	/// 真实材质加载
	/// </summary>
	private IEnumerator LoadMaterialsFun (GameObject glassesObject, string materialName, GameObject ParentAddChild, bool O_isShow, bool C_isShow)
	{
		// Needs the GlassesJsonManager added in LoadResourcesFun, whose oscar table is read next.
		GlassesJsonManager GJM = glassesObject.gameObject.GetComponent<GlassesJsonManager> ();
		MeshRenderer[] meshRendererArray = glassesObject.gameObject.GetComponentsInChildren<MeshRenderer> ();
		Dictionary<string, MaterialManager> materialDictionary = null;
		Shader shader = null;
		// Linear scan for the named set. The break at the end stops after the first match, and an
		// unknown name leaves every renderer untouched.
		foreach (KeyValuePair<string, Dictionary<string, MaterialManager>> item in GJM.oscar) {
			if (item.Key == materialName) {
				materialDictionary = item.Value;
				foreach (KeyValuePair<string, MaterialManager> materialItem in materialDictionary) {
					shader = null;
					string materialItemKey = materialItem.Key;
					MaterialManager materialItemValue = materialItem.Value;
					// Finds the Shader whose name matches. Names equal to ShaderArray [2] or [3]
					// are swapped for entry 0 or 1. Example: a stored name equal to ShaderArray
					// [3].name becomes ShaderArray [1].name, and the loop takes entry 1. With no
					// match, shader stays null and the item is skipped.
					for (int i = 0; i < ShaderArray.Length; i++) {
						string ShaderName = string.Empty;
						ShaderName = materialItemValue.GetShader;
						if (ShaderName == ShaderArray [2].name) {
							ShaderName = ShaderArray [0].name;
						}else if (ShaderName == ShaderArray [3].name) {
							ShaderName = ShaderArray [1].name;
						}

						if (ShaderName == ShaderArray [i].name) {
							shader = ShaderArray [i];
							break;
						}
					}
					if (shader != null) {
						// One new Material for each item; it is given only to the first renderer
						// whose name equals the item key.
						Material material = new Material (shader);
						for (int i = 0; i < meshRendererArray.Length; i++) {
							string RenderingMode = materialItem.Value.GetRenderingMode;
							// Mode values follow the Standard shader: Opaque is 0,
							// TransparentCutout is 1 with alpha test, and Transparent is 3 with
							// premultiplied blending. Any other string falls back to Opaque.
							switch (RenderingMode) {
							case "Opaque":
								material.SetFloat ("_Mode", 0);
								material.SetOverrideTag ("RenderType", "Opaque");
								material.SetInt ("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
								material.SetInt ("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
								material.SetInt ("_ZWrite", 1);
								material.DisableKeyword ("_ALPHATEST_ON");
								material.DisableKeyword ("_ALPHABLEND_ON");
								material.DisableKeyword ("_ALPHAPREMULTIPLY_ON");
								// A render queue of -1 makes the material use its shader's own
								// queue.
								material.renderQueue = -1;
								break;
							case "TransparentCutout":
								material.SetFloat ("_Mode", 1);
								material.SetOverrideTag ("RenderType", "TransparentCutout");
								material.SetInt ("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
								material.SetInt ("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
								material.SetInt ("_ZWrite", 1);
								material.EnableKeyword ("_ALPHATEST_ON");
								material.DisableKeyword ("_ALPHABLEND_ON");
								material.DisableKeyword ("_ALPHAPREMULTIPLY_ON");
								material.renderQueue = 2450;
								break;
							case "Transparent":
								material.SetFloat ("_Mode", 3);
								material.SetOverrideTag ("RenderType", "Transparent");
								material.SetInt ("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
								material.SetInt ("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
								material.SetInt ("_ZWrite", 0);
								material.DisableKeyword ("_ALPHATEST_ON");
								material.DisableKeyword ("_ALPHABLEND_ON");
								material.EnableKeyword ("_ALPHAPREMULTIPLY_ON");
								material.renderQueue = 3000;
								break;
							default:
								material.SetFloat ("_Mode", 0);
								material.SetOverrideTag ("RenderType", "Opaque");
								material.SetInt ("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
								material.SetInt ("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
								material.SetInt ("_ZWrite", 1);
								material.DisableKeyword ("_ALPHATEST_ON");
								material.DisableKeyword ("_ALPHABLEND_ON");
								material.DisableKeyword ("_ALPHAPREMULTIPLY_ON");
								material.renderQueue = -1;
								break;
							}
							// Only a renderer whose GameObject name equals the item key receives
							// this material, and the break below stops at the first such renderer.
							if (materialItem.Key == meshRendererArray [i].name) {
								// Textures are looked up by name in the bundle's texture list. The
								// first texture with that name is used, and a name with no match
								// leaves the slot empty.
								if (materialItem.Value.GetMainTex != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetMainTex == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_MainTex", GJM.materialTextureArray [j]);
												break;
											}
										}
									}
								}

								// Colors are stored as text such as RGBA(0.5, 0.2, 0.1, 1.000).
								// Splitting on ',' gives four parts. The first part is split on
								// '(' and the fourth loses its last character, which yields 0.5,
								// 0.2, 0.1 and 1.000. InvariantCulture keeps '.' as the decimal
								// mark.
								string theColorString = materialItem.Value.GetColor;
								string[] theColor = theColorString.Split (',');
								string theColor_R = theColor [0];
								string theColor_G = theColor [1];
								string theColor_B = theColor [2];
								string theColor_A = theColor [3];
								float R = float.Parse (theColor_R.Split ('(') [1].Trim (), CultureInfo.InvariantCulture);
								float G = float.Parse (theColor_G.Trim (), CultureInfo.InvariantCulture);
								float B = float.Parse (theColor_B.Trim (), CultureInfo.InvariantCulture);
								float A = float.Parse (theColor_A.Remove (theColor_A.Length - 1).Trim (), CultureInfo.InvariantCulture);
								material.SetColor ("_Color", new Color (R, G, B, A));
								material.EnableKeyword ("_COLOR");

								// Metallic workflow for the two named Standard variants. A map
								// name other than "null" sets the texture, and _METALLICGLOSSMAP
								// is enabled whenever a texture list exists, even if no name
								// matched. Otherwise the stored _Metallic and _Glossiness are
								// used.
								if (materialItem.Value.GetShader == "Standard" || materialItem.Value.GetShader == "Sydania/Standard") {
									if (materialItem.Value.GetMetallicGlossMap != "null") {
										if (GJM.materialTextureArray != null) {
											for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
												if (materialItem.Value.GetMetallicGlossMap == GJM.materialTextureArray [j].name) {
													material.SetTexture ("_MetallicGlossMap", GJM.materialTextureArray [j]);
													break;
												}
											}
											material.EnableKeyword ("_METALLICGLOSSMAP");
										}
									} else {
										material.SetFloat ("_Metallic", (float)materialItem.Value.GetMetallic);
										material.SetFloat ("_Glossiness", (float)materialItem.Value.GetGlossiness);
									}
								} else if (materialItem.Value.GetShader == "Standard (Specular setup)" || materialItem.Value.GetShader == "Sydania/Standard (Specular setup)") {
									if (materialItem.Value.GetSpecGlossMap != "null") {
										if (GJM.materialTextureArray != null) {
											for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
												if (materialItem.Value.GetSpecGlossMap == GJM.materialTextureArray [j].name) {
													material.SetTexture ("_SpecGlossMap", GJM.materialTextureArray [j]);
													break;
												}
											}
											material.EnableKeyword ("_SPECGLOSSMAP");
										}
									} else {
										string theSpecColorString = materialItem.Value.GetSpecColor;
										string[] theSpecColor = theSpecColorString.Split (',');
										string theSpecColor_R = theSpecColor [0];
										string theSpecColor_G = theSpecColor [1];
										string theSpecColor_B = theSpecColor [2];
										string theSpecColor_A = theSpecColor [3];
										float SpecColorR = float.Parse (theSpecColor_R.Split ('(') [1].Trim (), CultureInfo.InvariantCulture);
										float SpecColorG = float.Parse (theSpecColor_G.Trim (), CultureInfo.InvariantCulture);
										float SpecColorB = float.Parse (theSpecColor_B.Trim (), CultureInfo.InvariantCulture);
										float SpecColorA = float.Parse (theSpecColor_A.Remove (theSpecColor_A.Length - 1).Trim (), CultureInfo.InvariantCulture);
										material.SetColor ("_SpecColor", new Color (SpecColorR, SpecColorG, SpecColorB, SpecColorA));
										material.SetFloat ("_Glossiness", (float)materialItem.Value.GetGlossiness);
									}
								}

								// For bump, parallax and occlusion, the strength float is set
								// whenever the map name is not "null", even with no texture list.
								// _NORMALMAP and _PARALLAXMAP are enabled only when a texture list
								// exists.
								if (materialItem.Value.GetBumpMap != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetBumpMap == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_BumpMap", GJM.materialTextureArray [j]);
												break;
											}
										}
										material.EnableKeyword ("_NORMALMAP");
									}
									material.SetFloat ("_BumpScale", (float)materialItem.Value.GetBumpScale);
								}
								if (materialItem.Value.GetParallaxMap != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetParallaxMap == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_ParallaxMap", GJM.materialTextureArray [j]);
												break;
											}
										}
										material.EnableKeyword ("_PARALLAXMAP");
									}
									material.SetFloat ("_Parallax", (float)materialItem.Value.GetParallax);
								}
								if (materialItem.Value.GetOcclusionMap != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetOcclusionMap == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_OcclusionMap", GJM.materialTextureArray [j]);
												break;
											}
										}
									}
									material.SetFloat ("_OcclusionStrength", (float)materialItem.Value.GetOcclusionStrength);
								}

								if (materialItem.Value.GetEmissionMap != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetEmissionMap == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_EmissionMap", GJM.materialTextureArray [j]);
												break;
											}
										}
									}	
								}
								
								// The emission color is always parsed, in the same RGBA form as
								// above, and _EMISSION is always enabled.
								string theEmissionColorString = materialItem.Value.GetEmissionColor;
								string[] theEmissionColor = theEmissionColorString.Split (',');
								string theEmissionColor_R = theEmissionColor [0];
								string theEmissionColor_G = theEmissionColor [1];
								string theEmissionColor_B = theEmissionColor [2];
								string theEmissionColor_A = theEmissionColor [3];
								float EmissionColorR = float.Parse (theEmissionColor_R.Split ('(') [1].Trim (), CultureInfo.InvariantCulture);
								float EmissionColorG = float.Parse (theEmissionColor_G.Trim (), CultureInfo.InvariantCulture);
								float EmissionColorB = float.Parse (theEmissionColor_B.Trim (), CultureInfo.InvariantCulture);
								float EmissionColorA = float.Parse (theEmissionColor_A.Remove (theEmissionColor_A.Length - 1).Trim (), CultureInfo.InvariantCulture);
								material.SetColor ("_EmissionColor", new Color (EmissionColorR, EmissionColorG, EmissionColorB, EmissionColorA));
								material.EnableKeyword ("_EMISSION");
								if (materialItem.Value.GetDetailMask != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetDetailMask == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_DetailMask", GJM.materialTextureArray [j]);
												break;
											}
										}
									}
								}
								if (materialItem.Value.GetDetailAlbedoMap != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetDetailAlbedoMap == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_DetailAlbedoMap", GJM.materialTextureArray [j]);
												break;
											}
										}
										// A detail albedo or detail normal map turns on
										// _DETAIL_MULX2, and the detail normal map also turns on
										// _NORMALMAP; both need a texture list.
										material.EnableKeyword ("_DETAIL_MULX2");
									}
								}
								if (materialItem.Value.GetDetailNormalMap != "null") {
									if (GJM.materialTextureArray != null) {
										for (int j = 0; j < GJM.materialTextureArray.Length; j++) {
											if (materialItem.Value.GetDetailNormalMap == GJM.materialTextureArray [j].name) {
												material.SetTexture ("_DetailNormalMap", GJM.materialTextureArray [j]);
												break;
											}
										}
										material.EnableKeyword ("_NORMALMAP");
										material.EnableKeyword("_DETAIL_MULX2");
									}
								}
								// These two floats are set on every matched renderer, with or
								// without detail maps.
								material.SetFloat ("_DetailNormalMapScale", (float)materialItem.Value.GetDetailNormalMapScale);
								material.SetFloat ("_UVSec", (float)materialItem.Value.GetUVSec);

								// Renderer.material gives this Material to this one renderer.
								meshRendererArray [i].material = material;

								break;
							}
						}
					}
				}
				break;
			}
		}
		// The active state is set last, after materials are applied. The copy under the second
		// parent follows C_isShow, and any other copy follows O_isShow.
		if (ParentAddChild == ParentAddChild02) {
			glassesObject.gameObject.SetActive (C_isShow);
		} else {
			glassesObject.gameObject.SetActive (O_isShow);
		}

		yield return true;
	}

	/// <summary>
	/// 材质名字保存
	/// </summary>
	void materialNameArray (GlassesJsonManager GJM, string materialName)
	{
		// Appends by copying into an array one element longer: a name array of length 2 becomes
		// length 3, with the new name at index 2. GJM.materialNameArray must already be an array,
		// possibly empty, for CopyTo to run.
		string[] targetArray = new string[GJM.materialNameArray.Length + 1];
		GJM.materialNameArray.CopyTo (targetArray, 0);
		targetArray [targetArray.Length - 1] = materialName;
		GJM.materialNameArray = targetArray;
	}

	/// <summary>
	/// Decryption the specified data.
	/// </summary>
	byte[] Decryption (byte[] data)
	{
		// Works on a copy, so the input array is left unchanged.
		byte[] datas = new byte[data.Length];
		for (int i = 0; i < data.Length; i++) {
			datas [i] = data [i];
		}
		string theKey = "YOUR_BUNDLE_DECRYPTION_KEY";
		// XOR with the same key sequence is its own inverse, so applying this again to the output
		// gives the input back.
		packXor (datas, datas.Length, theKey);
		return datas;
	}

	/// <summary>
	/// Repeating-key XOR, in place, over the first _len bytes. With a 3-character key and 5 bytes,
	/// bytes 0 to 2 use key characters 0 to 2, and bytes 3 and 4 wrap to characters 0 and 1. Each
	/// char is cast to byte, which keeps its low 8 bits.
	/// </summary>
	static void packXor (byte[] _data, int _len, string _pstr)
	{
		int dataLen = _len;
		int keyLen = 0;
		for (int i = 0; i < dataLen; i++) {
			if (keyLen >= _pstr.Length)
				keyLen = 0;
			_data [i] ^= (byte)_pstr [keyLen++];
		}
	}
}
