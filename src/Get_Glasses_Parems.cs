/*
 * Estimates three integer sizes from five 3D feature points with linear formulas on distances
 * between them.
 */
using System;
using UnityEngine;

public class Get_Glasses_Parems : MonoBehaviour
{
    
    /********************* shared math functions **********************************/
    /// <summary>
    /// 根据近似计算公式求出眼镜大小
    /// 当zhifen号选择给限制在两位数(应该显示的数值均为两位数而且大于30,小于99，否则出错)
    /// </summary>
    /// <param name="features">Features.</param>
    public static int[] Glasses_params(float[] features)
    {
        // Reads at least 15 floats as five consecutive x,y,z points. Each distance is multiplied
        // by 1000 before its formula, and Convert.ToInt32 rounds to nearest with halves to even.
        // Example: a v1-to-v2 distance of 0.04 becomes 40, so the second value is 12.09 + 0.2124 ×
        // 40 ≈ 20.58, returned as 21.
        int[] _values = new int[3];
        //左手侧边到左眼框右边侧边
        Vector3 v1 = new Vector3(features[0], features[1], features[2]);
        //左眼框右边侧
        Vector3 v2 = new Vector3(features[3], features[4], features[5]);

        //右手侧边到右眼框左边侧边
        Vector3 v3 = new Vector3(features[6], features[7], features[8]);
        //右眼框左边侧
        Vector3 v4 = new Vector3(features[9], features[10], features[11]);

        //左耳位置
        Vector3 v5 = new Vector3(features[12], features[13], features[14]);

        //Frame_Size = 23.22 + 0.217999806 * Nose_Bridge + 0.66987637 * Left_Lens
        _values[0] = Convert.ToInt32(23.22 + 0.217999806 * ((v3 - v4).magnitude * 1000) + 0.669876370 * ((v1 - v2).magnitude * 1000));

        //Pan_Height = 12.09 + 0.212355565 * Left_Lens
        _values[1] = Convert.ToInt32(12.09 + 0.212355565 * ((v1 - v2).magnitude * 1000));

        //Temple_Length = 121.44 + 0.199670695 * Face_Length
        _values[2] = Convert.ToInt32(121.44 + 0.199670695 * ((v4 - v5).magnitude) * 1000);

        return _values;
    }

}
