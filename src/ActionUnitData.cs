/*
 * Serializable record for one action unit: its name, index, a used flag and a float value that
 * starts at 0.
 */
using UnityEngine;
[System.Serializable]
public class ActionUnitData
{
    public string Name;
    public int Index;
    public bool Used;
    public float Value;

    public ActionUnitData(int index, string name, bool used)
    {
        Index = index;
        Name = name;
        Used = used;
        Value = 0.0f;
    }
}
