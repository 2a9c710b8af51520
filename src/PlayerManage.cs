/*
 * Keeps the roster of the main player and the bot rivals as a lazily created singleton and runs
 * their eaten-and-respawn cycle. InitAllPlayer creates the main player and as many bots of each AI
 * type as the current grade asks for. When something is eaten, BotPlayDead hides it, stops its AI
 * or shows the wait screen, and queues a Timer. Update advances each Timer and calls BotActivate
 * after switchTime seconds; that revives the object and moves the main player to a random respawn
 * point.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerManage : MonoBehaviour
{
    public static PlayerManage Instance;

    /// <summary>
    /// 玩家
    /// </summary>
    public BasePlayer MainPlayer;

    /// <summary>
    /// 怪物
    /// </summary>
    public List<BasePlayer> OtherPlayerList = new List<BasePlayer>();

    /// <summary>
    /// 被吃掉等待重新激活的对象
    /// </summary>
    public List<Timer> eatOffObj = new List<Timer>();

    /// <summary>
    /// 重新激活的等待时间
    /// </summary>
    public int switchTime = 5;

    /// <summary>
    /// 定时器
    /// </summary>
    public float timer = 0;

    public List<Vector3> birthPosList = new List<Vector3>();
    public List<Vector3> birthPosList2 = new List<Vector3>();


    /// <summary>
    /// Creates a host GameObject on first use when no instance has awakened; the new component's
    /// Awake also sets Instance.
    /// </summary>
    public static PlayerManage GetInstance()
    {
        if (Instance == null)
        {
            GameObject obj = new GameObject("PlayerManage");
            Instance = obj.AddComponent<PlayerManage>();
        }
        return Instance;
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (CreateGame.Instance.IsStartGame)
        {
            //计时结束的对象重新激活
            List<Timer> activateList = new List<Timer>();
            for (int i = 0; i < eatOffObj.Count; i++)
            {
                eatOffObj[i].timer += Time.deltaTime;
                // A timer counts only time while the game is started and is due once it reaches
                // switchTime seconds.
                if (eatOffObj[i].timer >= switchTime)
                {
                    activateList.Add(eatOffObj[i]);
                }
            }
            for (int i = 0; i < activateList.Count; i++)
            {
                BotActivate(activateList[i]);
            }
        }
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    public void InitAllPlayer()
    {
        // The static bot index is reset before new bots are made.
        OtherPlayer.index = 0;
        MainPlayer = Player.CreatePlayer(GameCache.GetInstance().ModelData[GameAccountCahche.GetInstance().GameCacheInfo.CurModelID]);
        GradeData gradeData = GameCache.GetInstance().GradeData[GameAccountCahche.GetInstance().GameCacheInfo.CurGrading];
        foreach (int aiType in gradeData.GetAITotalDic().Keys)
        {
            for (int j = 0; j < gradeData.GetAITotalDic()[aiType]; j++)
            {
                // The int Range excludes its maximum, hence the + 1 so the model with the highest ID
                // in the role range can be chosen.
                int modelId = UnityEngine.Random.Range(ConstData.RoleStartID, GetLastModelId() + 1);
                OtherPlayerList.Add(OtherPlayer.CreateOtherPlayer(GameCache.GetInstance().ModelData[modelId], GetBotAIData(aiType, gradeData)));
            }
        }
    }

    /// <summary>
    /// Returns the id of the last in-range role model met while enumerating, or 0 when none lies
    /// between RoleStartID and RoleEndID.
    /// </summary>
    private int GetLastModelId()
    {
        int modelId = 0;
        foreach (int item in GameCache.GetInstance().ModelData.Keys)
        {
            if (GameCache.GetInstance().ModelData[item].id >= ConstData.RoleStartID
                && GameCache.GetInstance().ModelData[item].id <= ConstData.RoleEndID)
            {
                modelId = GameCache.GetInstance().ModelData[item].id;
            }
        }
        return modelId;
    }

    private BotAIData GetBotAIData(int aiType, GradeData grade)
    {
        // Returns the first entry whose Type and Level both match; null when the grade has no such
        // bot setup.
        foreach (var key in GameCache.GetInstance().BotAIData.Keys)
        {
            BotAIData value = GameCache.GetInstance().BotAIData[key];
            if (value.Type == aiType && value.Level == grade.AILevel)
            {
                return value;
            }
        }
        return null;
    }

    /// <summary>
    /// 增加其他玩家
    /// </summary>
    /// <param name="otherPlayer"></param>
    public void AddOtherPlayer(Player otherPlayer)
    {
        if (!OtherPlayerList.Contains(otherPlayer))
        {
            OtherPlayerList.Add(otherPlayer);
        }
    }

    /// <summary>
    /// 移除其他玩家
    /// </summary>
    /// <param name="otherPlayer"></param>
    public void RemoveOtherPlayer(Player otherPlayer)
    {
        if (OtherPlayerList.Contains(otherPlayer))
        {
            GameObject.Destroy(otherPlayer.gameObject);
            OtherPlayerList.Remove(otherPlayer);
        }
    }

    /// <summary>
    /// 移除所有玩家
    /// </summary>
    public void RemoveAllPlayer()
    {
        // Afterwards MainPlayer is null, so code that reads it needs InitAllPlayer to run again
        // first.
        GameObject.Destroy(MainPlayer.gameObject);

        MainPlayer = null;
        for (int i = 0; i < OtherPlayerList.Count; i++)
        {
            GameObject.Destroy(OtherPlayerList[i].gameObject);
        }
        OtherPlayerList.Clear();
    }


    #region  音频
    /// <summary>
    /// 控制监听器
    /// </summary>
    private void MoveAudioListeners()
    {
        // The player object carries its own AudioListener from Player.CreatePlayer, so the
        // camera's listener is on only while the player is hidden, leaving one listener active.
        if (MainPlayer.gameObject.activeSelf)
        {
            AudioListener listener = Camera.main.gameObject.GetComponent<AudioListener>();
            listener.enabled = false;
        }
        else
        {
            AudioListener listener = Camera.main.gameObject.GetComponent<AudioListener>();
            listener.enabled = true;
        }
    }

    /// <summary>
    /// 进入假死状态
    /// </summary>
    public void BotPlayDead(GameObject obj, BasePlayer aiBasePlayer = null)
    {
        // A null or destroyed object is ignored, and no timer is queued for it.
        if (!obj)
        {
            return;
        }
        //移除AI移动
        D.Log("被吃，进入假死状态：" + obj.name);
        BaseAI aI = obj.GetComponent<BaseAI>();
        // An object without a BaseAI is the main player: the death count goes up and the wait
        // screen appears. A bot's agent is stopped only while it is on the navmesh.
        if (aI)
        {
            if (aI.navMesh.isOnNavMesh)
            {
                aI.navMesh.isStopped = true;
                aI.navMesh.ResetPath();
            }
            aI.isAlive = false;
        }
        else
        {
            MainPlayer.DeadNum++;
            WaitingUI.CreateWaitingUI(false, aiBasePlayer);
        }

        // The object is hidden and then queued with a Timer starting at 0, which Update revives
        // after switchTime seconds.
        obj.SetActive(false);

        Timer timer = new Timer();
        timer.obj = obj;
        timer.timer = 0;

        eatOffObj.Add(timer);
        if (obj == MainPlayer.gameObject)
        {
            MoveAudioListeners();
        }
    }



    /// <summary>
    /// 进入激活状态
    /// </summary>
    public void BotActivate(Timer timer)
    {
        if (!timer.obj)
        {
            return;
        }
        D.Log("进入激活状态：" + timer.obj.name);
        timer.obj.SetActive(true);
        BaseAI aI = timer.obj.GetComponent<BaseAI>();
        if (aI)
        {
            if (aI.navMesh.isOnNavMesh)
            {
                aI.navMesh.isStopped = false;
            }
            aI.isAlive = true;
        }
        else
        {
            // Bots resume where they were; the main player must have a Player component and is
            // moved to a random respawn point from its map.
            timer.obj.transform.position = timer.obj.GetComponent<Player>().GetRandomPosition();
        }

        eatOffObj.Remove(timer);
        if (timer.obj == MainPlayer.gameObject)
        {
            MoveAudioListeners();
        }
    }
    #endregion

    /// <summary>
    /// 角色死亡将OtherPlayer的皮肤随机选一个
    /// </summary>
    public void ResetOtherPlayerSkin()
    {
        // Each rival gets an independent random body skin, so rivals can share one, and the
        // player's current body skin is never chosen. At least one other body skin must exist.
        List<int> ids = GetSkinsWithoutPlayerSkin();
        foreach (var player in OtherPlayerList)
        {
            player.SetModelAppearance(new List<int>() { ids[UnityEngine.Random.Range(0, ids.Count)] });
        }
    }

    /// <summary>
    /// 获取玩家身体之外的id
    /// </summary>
    /// <returns></returns>
    private List<int> GetSkinsWithoutPlayerSkin()
    {
        List<int> ids = new List<int>();
        foreach (var skin in GameCache.GetInstance().SkinData.Values)
        {
            if (skin.Type == SkinBType.BodySkin && skin.id != GameAccountCahche.GetInstance().GameCacheInfo.CurSkin)
            {
                ids.Add(skin.id);
            }
        }
        return ids;
    }

    /// <summary>
    /// Pairs a hidden object with the seconds it has waited for revival.
    /// </summary>
    public class Timer
    {
        public GameObject obj;
        public float timer;
    }
}
