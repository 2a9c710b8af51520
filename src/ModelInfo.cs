/*
 * Saves and restores placed models: ModelInfo.GetModelConfig snapshots a model, its parent and its
 * path points into a plain Info object, and ModelInfo.Create loads the prefab named by the saved
 * model name and rebuilds it through SetModelInfo. On restore, each parent sits directly under a
 * root object named Scene, which is created if absent. An existing parent is reused only when both
 * its name and the ParentUUId stored on its ParentObjInfo match. Positions and scales are stored
 * relative to the parent, rotations as world euler angles, and path points as world positions, and
 * InitBaseInfo reapplies each in that same space.
 */
using System.Collections.Generic;
using UnityEngine;


public class Info
{
    //模型类型
    public int UUId;
    public bool IsEat;
    public int ExpId;
    public bool IsUsePhysics;
    public int Id;

    //模型信息
    public double PosX;
    public double PosY;
    public double PosZ;
    public double ScaleX;
    public double ScaleY;
    public double ScaleZ;
    public double RotX;
    public double RotY;
    public double RotZ;
    public string ModelName;

    //父物体信息
    public string Parent;
    public int ParentUUId;
    public double PPosX;
    public double PPosY;
    public double PPosZ;
    public double PScaleX;
    public double PScaleY;
    public double PScaleZ;
    public double PRotX;
    public double PRotY;
    public double PRotZ;

    /// <summary>
    ///路径点
    /// </summary>
    public List<PathPos> PathList = new List<PathPos>();

    public bool IsBoxCollider;
    public bool IsCaneMove;

    /// <summary>
    /// parentTra must be non-null, so only a model that has a parent can be saved; each path
    /// transform becomes a PathPos holding its world position.
    /// </summary>
    public void Init(int uuid, bool isEat, int expId, bool isUsePhysics, int id, bool isCaneMove, List<Transform> pathList, Transform selfTra, Transform parentTra, bool isBoxCollider)
    {
        UUId = uuid;
        IsEat = isEat;
        ExpId = expId;
        IsUsePhysics = isUsePhysics;
        Id = id;

        #region 模型信息

        Vector3 pos = selfTra.localPosition;
        PosX = pos.x;
        PosY = pos.y;
        PosZ = pos.z;

        Vector3 scale = selfTra.localScale;
        ScaleX = scale.x;
        ScaleY = scale.y;
        ScaleZ = scale.z;

        Vector3 rot = selfTra.rotation.eulerAngles;
        RotX = rot.x;
        RotY = rot.y;
        RotZ = rot.z;
        ModelName = selfTra.name;
        #endregion
        /*********************************************************/
        #region 父物体信息

        Parent = parentTra.name;
        // The parent's instance ID is its identity key when parents are rebuilt, which keeps two
        // parents that share a name apart.
        ParentUUId = parentTra.GetInstanceID();
        pos = parentTra.localPosition;
        PPosX = pos.x;
        PPosY = pos.y;
        PPosZ = pos.z;

        scale = parentTra.localScale;
        PScaleX = scale.x;
        PScaleY = scale.y;
        PScaleZ = scale.z;

        rot = parentTra.rotation.eulerAngles;
        PRotX = rot.x;
        PRotY = rot.y;
        PRotZ = rot.z;
        #endregion

        IsCaneMove = isCaneMove;
        for (int i = 0; i < pathList.Count; i++)
        {
            PathPos point = new PathPos();
            point.Init(pathList[i].transform);
            PathList.Add(point);
        }

        IsBoxCollider = isBoxCollider;
    }
}


public class ModelInfo : MonoBehaviour
{
    [HideInInspector]
    public int UUId;
    public bool IsEat;
    public int ExpId;
    public bool IsUsePhysics;
    public int Id;
    public bool IsBoxCollider;

    public bool IsCaneMove;

    public List<Transform> PathList = new List<Transform>();


    /// <summary>
    /// 创建模型配置类
    /// </summary>
    /// <returns></returns>
    public Info GetModelConfig()
    {
        // UUId is refreshed from the instance ID on every save, so it is unique only among objects
        // alive at that moment.
        UUId = GetInstanceID();
        Info info = new Info();
        info.Init(UUId, IsEat, ExpId, IsUsePhysics, Id, IsCaneMove, PathList, transform, transform.parent, IsBoxCollider);
        return info;
    }

    public void SetModelInfo(Info modelInfo)
    {
        Transform parentTra = null;
        // Ensures the Scene root exists at the origin with unit scale; it is looked up again
        // afterwards so both branches end up with the same reference.
        GameObject go = GameObject.Find("Scene");
        if (!go)
        {
            GameObject g = new GameObject();
            InitBaseInfo(g.transform, "Scene", false, Vector3.zero, Vector3.zero, Vector3.one);
        }

        parentTra = GameObject.Find("Scene").transform;

        Transform parent = null;
        // A saved parent named Scene means the model hangs directly off the root; otherwise only
        // the root's direct children are searched.
        if (modelInfo.Parent != "Scene")
        {
            bool isFound = false;
            for (int i = 0; i < parentTra.childCount; i++)
            {
                Transform tempTra = parentTra.GetChild(i);
                if (tempTra.name == modelInfo.Parent && tempTra.GetComponent<ParentObjInfo>().UUId == modelInfo.ParentUUId)
                {
                    isFound = true;
                    parent = tempTra;
                    break;
                }
            }

            // No match: build an empty parent from the saved parent transform and tag it with
            // ParentUUId, so later models with the same parent find it instead of creating
            // another.
            if (!isFound)
            {
                GameObject g = new GameObject();
                InitBaseInfo(g.transform, modelInfo.Parent, false,
                    new Vector3((float)modelInfo.PPosX, (float)modelInfo.PPosY, (float)modelInfo.PPosZ),
                    new Vector3((float)modelInfo.PRotX, (float)modelInfo.PRotY, (float)modelInfo.PRotZ),
                    new Vector3((float)modelInfo.PScaleX, (float)modelInfo.PScaleY, (float)modelInfo.PScaleZ),
                    parentTra);
                g.AddComponent<ParentObjInfo>().UUId = modelInfo.ParentUUId;
                parent = g.transform;
            }
        }
        else
        {
            parent = parentTra;
        }

        IsEat = modelInfo.IsEat;
        Id = modelInfo.Id;
        ExpId = modelInfo.ExpId;
        IsUsePhysics = modelInfo.IsUsePhysics;
        IsCaneMove = modelInfo.IsCaneMove;
        IsBoxCollider = modelInfo.IsBoxCollider;

        // Renames the model to its saved name, replacing the clone suffix Instantiate adds, and
        // adds a BoxCollider only when the saved flag is set.
        InitBaseInfo(transform, modelInfo.ModelName, false,
         new Vector3((float)modelInfo.PosX, (float)modelInfo.PosY, (float)modelInfo.PosZ),
         new Vector3((float)modelInfo.RotX, (float)modelInfo.RotY, (float)modelInfo.RotZ),
         new Vector3((float)modelInfo.ScaleX, (float)modelInfo.ScaleY, (float)modelInfo.ScaleZ),
         parent, modelInfo.IsBoxCollider);

        // Path points become new empty children of the model, placed at their saved world
        // positions so they move with the model afterwards; they are appended to PathList.
        for (int i = 0; i < modelInfo.PathList.Count; i++)
        {
            PathPos p = modelInfo.PathList[i];
            GameObject g = new GameObject();
            InitBaseInfo(g.transform, p.Name, true,
                new Vector3((float)p.PosX, (float)p.PosY, (float)p.PosZ)
                , Vector3.zero, Vector3.one, transform);
            PathList.Add(g.transform);
        }
    }

    /// <summary>
    /// 初始化基础信息
    /// </summary>
    /// <param name="tra">目标变换组件</param>
    /// <param name="name">名称</param>
    /// <param name="isWorldPos">物体世界坐标</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋转</param>
    /// <param name="scale">缩放</param>
    /// <param name="parent">父物体</param>
    /// <param name="isBoxCollider">是否又碰撞组件</param>
    private void InitBaseInfo(Transform tra, string name, bool isWorldPos, Vector3 pos, Vector3 rot, Vector3 scale, Transform parent = null, bool isBoxCollider = false)
    {
        // Parenting comes first so the local position and scale set below are relative to the new
        // parent; e.g. local (1,0,0) under an unrotated, unscaled parent at (10,0,0) lands at
        // world (11,0,0).
        if (parent)
        {
            tra.SetParent(parent);
        }

        if (isWorldPos)
        {
            tra.position = pos;
        }
        else
        {
            tra.localPosition = pos;
        }
        if (isBoxCollider)
        {
            tra.gameObject.AddComponent<BoxCollider>();
        }

        // Rotation is always set in world space, whatever isWorldPos says, which matches how
        // rotations are saved.
        tra.rotation = Quaternion.Euler(rot);
        tra.localScale = scale;
        tra.name = name;
    }

    public static ModelInfo Create(Info info)
    {
        // The saved model name doubles as the prefab path under Resources/Model, so a model must
        // be named after its prefab to be restorable; if the asset is missing, an error is logged
        // and null returned.
        Object obj = Resources.Load("Model/" + info.ModelName);
        if (obj)
        {
            GameObject g = Instantiate(obj) as GameObject;
            ModelInfo m = g.GetComponent<ModelInfo>();
            // Prefabs without the component get one added so SetModelInfo can run on them.
            if (!m)
            {
                m = g.AddComponent<ModelInfo>();
            }
            m.SetModelInfo(info);

            return m;
        }
        else
        {
            Debug.LogError("目录 = Resources/Model/" + info.ModelName + "找不到该资源 = " + info.ModelName);
            return null;
        }
    }
}
