/*
 * Plain holder for six materials and a preview texture, exposed through get/set properties with no
 * further logic.
 */
using UnityEngine;

public class GlassesTextures : MonoBehaviour
{


    /// <summary>
    /// Starts null until PreviewImg is set.
    /// </summary>
    private Texture2D _previewImg = null;

    /// <summary>
    /// None of these private fields has SerializeField, so Unity does not serialize them; each
    /// starts null and changes only through its property setter.
    /// </summary>
    Material _Frame01Material;
    Material _Frame02Material;
    Material _Leg01Matrial;
    Material _Leg02Matrial;
    Material _LensMaterial;
    Material _PanMaterial;


    public Material Frame01Matrial
    {
        get
        {
            return _Frame01Material;
        }

        set
        {
            _Frame01Material = value;
        }
    }
    public Material Frame02Matrial
    {
        get
        {
            return _Frame02Material;
        }

        set
        {
            _Frame02Material = value;
        }
    }
    public Material Leg01Matrial
    {
        get
        {
            return _Leg01Matrial;
        }

        set
        {
            _Leg01Matrial = value;
        }
    }
    public Material Leg02Matrial
    {
        get
        {
            return _Leg02Matrial;
        }

        set
        {
            _Leg02Matrial = value;
        }
    }
    public Material LensMatrial
    {
        get
        {
            return _LensMaterial;
        }

        set
        {
            _LensMaterial = value;
        }
    }

    /// <summary>
    /// PadMatrial reads and writes _PanMaterial.
    /// </summary>
    public Material PadMatrial
    {
        get
        {
            return _PanMaterial;
        }

        set
        {
            _PanMaterial = value;
        }
    }

    public Texture2D PreviewImg
    {
        get
        {
            return _previewImg;
        }

        set
        {
            _previewImg = value;
        }
    }
}
