/*
 * Keeps spawning copies of template objects while a game is running. On Awake, PathMoveManage
 * hides each child named by a food path entry and wraps it in a CheckPathMove that holds that
 * entry's maximum count and interval. Every frame, each CheckPathMove drops destroyed copies, then
 * clones its template under the template's parent once the interval has passed and fewer than the
 * maximum exist. When the game is not started, it destroys all copies.
 */
using System.Collections.Generic;
using UnityEngine;

//可移动路点组
public class CheckPathMove
{
    public GameObject Target;
    //最大数量
    public int MaxNum;
    //生成时间 单位秒
    public float CreateIntervalTime;
    //离上次生成时间
    public float CreateTime;

    //当前生成的路点组
    public List<GameObject> TargetList = new List<GameObject>();

    public void Init(int maxNum, float intervalTime, GameObject target)
    {
        MaxNum = maxNum;
        CreateIntervalTime = intervalTime;
        // Starting at the full interval makes the first copy appear on the first running frame;
        // e.g. MaxNum 3 and interval 2 give one copy at once, then one roughly every 2 seconds
        // until three exist.
        CreateTime = intervalTime;
        Target = target;
    }

    public void Update(float time)
    {
        if (CreateGame.Instance.IsStartGame)
        {
            CheckIsNull();
            if (TargetList.Count < MaxNum)
            {
                CreateTime += time;
                if (CreateTime >= CreateIntervalTime)
                {
                    // Reset to zero rather than reduced by the interval, so leftover time from a
                    // long frame is dropped.
                    CreateTime = 0;
                    GameObject g = Object.Instantiate(Target);
                    g.transform.SetParent(Target.transform.parent);
                    // The template was deactivated in Awake, so clones start out inactive and must
                    // be switched on here.
                    g.SetActive(true);
                    TargetList.Add(g);
                }
            }
        }
        else
        {
            for (int i = 0; i < TargetList.Count; i++)
            {
                Object.Destroy(TargetList[i]);
            }
            TargetList.Clear();
        }

    }

    /// <summary>
    /// Destroyed GameObjects compare equal to null under Unity's equality, so removing them here
    /// frees slots for new copies.
    /// </summary>
    private void CheckIsNull()
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < TargetList.Count; i++)
        {
            if (TargetList[i] == null)
            {
                list.Add(TargetList[i]);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            TargetList.Remove(list[i]);
        }
        list.Clear();
    }
}

public class PathMoveManage : MonoBehaviour
{
    public static  PathMoveManage Instance;
    //可移动路点组
    public List<CheckPathMove> CheckPathMoveList = new List<CheckPathMove>();
    void Awake()
    {
        Instance = this;

        foreach (var info in GameCache.GetInstance().FoodPathData.Values)
        {
            // Resource is a child path under this object; entries with no such child are skipped.
            Transform t = transform.Find(info.Resource);
            GameObject g = t ? t.gameObject : null;
            if (g)
            {
                g.SetActive(false);
                CheckPathMove  c= new CheckPathMove();
                c.Init(info.MaxMount, info.Time, g);
                CheckPathMoveList.Add(c);
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < CheckPathMoveList.Count; i++)
        {
            CheckPathMoveList[i].Update(Time.deltaTime);

        }
    }
}
