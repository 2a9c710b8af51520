/*
 * Marks a rebuilt parent with the saved ID that restoring models match against.
 */
using LitJson;
using UnityEngine;

//父物体不能有任何移动行为
public class ParentObjInfo : MonoBehaviour {
    public int UUId;
}
