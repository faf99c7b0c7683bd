using UnityEngine;

/// <summary>
/// Placeholder behaviour with empty lifecycle methods.
/// </summary>
public class GL_Text : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
