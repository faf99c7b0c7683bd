/*
 * Each frame, scales and positions this object from Tracker's texture and image sizes so the image
 * part of the power-of-two texture spans a 100-unit width. The negative x scale mirrors it
 * horizontally.
 */
using UnityEngine;

public class VideoController : MonoBehaviour
{
    public Tracker Tracker;
    private float aspect;
    private Vector3 scale;
    private Vector3 offset;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Tracker != null)
        {
            float scaleS = (float)Tracker.TexWidth / (float)Tracker.ImageWidth;//一帧图像的scaleS
            float scaleT = (float)Tracker.TexHeight / (float)Tracker.ImageHeight;//一帧图像的scaleT
            float aspect = (float)Tracker.ImageWidth / (float)Tracker.ImageHeight;
            float referenceWidth = 100f;
            float actualHeight = referenceWidth / aspect;
            float offsetRate = ((float)(Tracker.TexWidth - Tracker.ImageWidth)) / (float)Tracker.TexWidth;

            scale = new Vector3(-referenceWidth * scaleS, actualHeight * scaleT, 1f);
            // Example: textures 512 × 512 and image 288 × 352 give scaleS ≈ 1.78, offsetRate
            // 0.4375, scale ≈ (-177.8, 177.8, 1) and offset ≈ (38.9, -27.8, 100).
            offset = new Vector3(scaleS * referenceWidth * offsetRate / 2f, (actualHeight - scale.y) / 2f, 100f);


            gameObject.transform.localScale = scale;
            gameObject.transform.position = offset;
        }
    }
}
