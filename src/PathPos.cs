/*
 * Records a transform's name and world position as doubles for a saved path point.
 */
using LitJson;
using UnityEngine;

public class PathPos
{
    public string Name;
    public double PosX;
    public double PosY;
    public double PosZ;

    public void Init(Transform tran)
    {
        Name = tran.name;
        Vector3 pos = tran.position;
        PosX = pos.x;
        PosY = pos.y;
        PosZ = pos.z;
    }
}
