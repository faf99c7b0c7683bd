/*
 * Face-shape check whose static method returns FaceShape.Oval for any vertex array, null included.
 */
using UnityEngine;

public class CheckFaceShape : MonoBehaviour {

    


    public CheckFaceShape()
    {
       
    }
    //这个先不使用
    public static FaceShape check_face_shape(Vector3[] vertices)
    {
       return FaceShape.Oval;

    }
}
