/*
 * Caches the main camera's Camera component at Start and keeps an Inspector-editable list of
 * filter behaviours.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseCameraFliter : MonoBehaviour
{
    Camera maincamera;
    public List<MonoBehaviour> CameraFilter = new List<MonoBehaviour>();


    // Use this for initialization
    void Start()
    {
        this.maincamera = Camera.main.GetComponent<Camera>();

    }

    void OnGUI()
    {
    }
}
