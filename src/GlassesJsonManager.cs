/*
 * Holds a glasses name, material names, textures and a two-level string-keyed dictionary of
 * MaterialManager entries; its Unity callbacks are empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GlassesJsonManager : MonoBehaviour {

    public string glassesName = string.Empty;
    public string[] materialNameArray = new string[0];             //当前模型中材质名字
    public Texture[] materialTextureArray;
    public Dictionary<string, Dictionary<string, MaterialManager>> oscar =
        new Dictionary<string, Dictionary<string, MaterialManager>>();

 
    void Start() {
  
    }

    void Update() {

    }

}
