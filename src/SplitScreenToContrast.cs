/*
 * Switches the view between one full-screen camera pair and a two-by-two grid of four camera
 * pairs, each main camera sharing its viewport rect with a video camera so both draw into the same
 * screen area. Every public field must be assigned in the Inspector, or either method stops with a
 * NullReferenceException at the first missing one.
 */
using UnityEngine;

public class SplitScreenToContrast : MonoBehaviour {
	public Camera MainCamera01;
	public Camera VideoCamera01;
	public Camera MainCamera02;
	public Camera VideoCamera02;
	public GameObject GlassesModel02;
	public Camera MainCamera03;
	public Camera VideoCamera03;
	public GameObject GlassesModel03;
	public Camera MainCamera04;
	public Camera VideoCamera04;
	public GameObject GlassesModel04;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SplitScreenForTrueEvent()
	{
		// Viewport rects are normalized (x, y, width, height) with y measured from the bottom, so
		// pair 01 takes the top-left quarter, 02 top-right, 03 bottom-left and 04 bottom-right.
		MainCamera01.rect= new Rect(0f,0.5f,0.5f,0.5f);
		VideoCamera01.rect= new Rect(0f,0.5f,0.5f,0.5f);
		
		MainCamera02.gameObject.SetActive(true);
		VideoCamera02.gameObject.SetActive(true);
		MainCamera02.rect= new Rect(0.5f,0.5f,0.5f,0.5f);
		VideoCamera02.rect= new Rect(0.5f,0.5f,0.5f,0.5f);
		GlassesModel02.gameObject.SetActive(true);
		// Copying pair 01's field of view gives every quarter the same zoom.
		MainCamera02.fieldOfView = MainCamera01.fieldOfView;
		
		
		MainCamera03.gameObject.SetActive(true);
		VideoCamera03.gameObject.SetActive(true);
		MainCamera03.rect= new Rect(0f,0f,0.5f,0.5f);
		VideoCamera03.rect= new Rect(0f,0f,0.5f,0.5f);
		GlassesModel03.gameObject.SetActive(true);
		MainCamera03.fieldOfView = MainCamera01.fieldOfView;
		
		MainCamera04.gameObject.SetActive(true);
		VideoCamera04.gameObject.SetActive(true);
		MainCamera04.rect= new Rect(0.5f,0f,0.5f,0.5f);
		VideoCamera04.rect= new Rect(0.5f,0f,0.5f,0.5f);
		GlassesModel04.gameObject.SetActive(true);
		MainCamera04.fieldOfView = MainCamera01.fieldOfView;
	}
	
	public void SplitScreenForFalseEvent()
	{
		// Pair 01 is never deactivated; it is only resized back to the whole screen while the
		// other three pairs and their glasses models are switched off.
		MainCamera01.rect= new Rect(0f,0f,1f,1f);
		VideoCamera01.rect= new Rect(0f,0f,1f,1f);
		
		MainCamera02.gameObject.SetActive(false);
		VideoCamera02.gameObject.SetActive(false);
		GlassesModel02.gameObject.SetActive(false);
		
		MainCamera03.gameObject.SetActive(false);
		VideoCamera03.gameObject.SetActive(false);
		GlassesModel03.gameObject.SetActive(false);
		
		MainCamera04.gameObject.SetActive(false);
		VideoCamera04.gameObject.SetActive(false);
		GlassesModel04.gameObject.SetActive(false);
	}
}
