/*
 * Drives the main player's eating. Probe boxes placed under the EatArea child are tested against
 * the physics scene each frame, and the object touched by the most probes is either eaten for
 * experience or bounced off. Awake gathers the probes, kill-streak tips, the air-wall parent and
 * the respawn points; Init then dresses the model from the saved skin choices, falling back to
 * default-unlocked ones. Update runs CheckIsEat, which gets overlap counts from
 * GetAllColliderTarget and acts through EatOrPush. Eating a rival hands it to PlayerManage for its
 * timed respawn, and bouncing is delegated to PlayerControl.AddForce. CreatePlayer builds the
 * whole object from a prefab.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Player
/// </summary>
public class Player : BasePlayer
{
    /// <summary>
    /// EatArea下的所有碰撞体
    /// </summary>
    private List<GameObject> ColliderList = new List<GameObject>();

    /// <summary>
    /// 吃掉玩家的提示文字
    /// </summary>
    private List<string> KillTipsList = new List<string>();

    /// <summary>
    /// 空气墙
    /// </summary>
    private GameObject AirWallParent;

    /// <summary>
    /// 是否开始连续吃玩家的计时
    /// </summary>
    private bool IsTimekeeping;

    /// <summary>
    /// 连续吃玩家的计时
    /// </summary>
    private float KillTime;

    /// <summary>
    /// 连续玩家的次数，用于取KillTipsList里的值，上限是KillTipsList的长度
    /// </summary>
    private int KillNum;

    private float randomRange = 30f;

    /// <summary>
    /// Time of the last collision sound played through the throttled path in EatOrPush; sounds from
    /// that path are spaced more than 0.2 s apart.
    /// </summary>
    private System.DateTime LastCollisionSoundTime = System.DateTime.UtcNow;

    /// <summary>
    /// 随机出生位置
    /// </summary>
    private List<Vector3> rebornPos;

    void Awake()
    {
        //把提示语句添加到KillTipsList里
        foreach (var item in GameCache.GetInstance().TipsData.Values)
        {
            // Only Feedback tips are kept, in the dictionary's enumeration order; EatOrPush shows
            // them in that order as a kill streak grows.
            if (item.Type == TipsType.Feedback)
            {
                KillTipsList.Add(item.Desc);
            }
        }
        //获取EatArea下的子对象（碰撞体），并隐藏
        GameObject EatArea = transform.Find(ConstData.EatArea).gameObject;
        for (int i = 0; i < EatArea.transform.childCount; i++)
        {
            // Once deactivated, the children take no part in physics; GetAllColliderTarget uses
            // only their positions and scales as probe boxes.
            EatArea.transform.GetChild(i).gameObject.SetActive(false);
            ColliderList.Add(EatArea.transform.GetChild(i).gameObject);
        }
        //获取空气墙
        AirWallParent = CreateGame.Instance.Scenes.transform.Find("Map/AirWall").gameObject;
        //获取随机出生点
        rebornPos = new List<Vector3>();
        // RebornPosition holds points separated by '|' with x,y,z separated by ','. For example
        // "1,0,2|3,0,4" gives two points. The numbers use '.' for decimals whatever the device's
        // culture, and a point with fewer than three parts throws.
        string[] str = GameCache.GetInstance().MapData[GameCache.GetInstance().GradeData[_CurLevel].MapID].RebornPosition.Split('|');
        for (int i = 0; i < str.Length; i++)
        {
            string[] value = str[i].Split(',');
            rebornPos.Add(new Vector3(float.Parse(value[0], CultureInfo.InvariantCulture), float.Parse(value[1], CultureInfo.InvariantCulture), float.Parse(value[2], CultureInfo.InvariantCulture)));
        }
    }

    public override void Init(ModelData modelData)
    {
        _CurName = GameAccountCahche.GetInstance().GameCacheInfo.Name;
        base.Init(modelData);

        // Each of the three IDs stays -1 when no skin of that type is unlocked by default; when
        // several are, the last one found wins.
        int SkinID = -1, TailEffectID = -1, MouthEffectID = -1;
        List<int> IDS = new List<int>();
        for (int i = 0; i < GameCache.GetInstance().SkinData.Count; i++)
        {
            // Looks up keys 1 to Count, so the skin table is expected to be keyed contiguously
            // from 1.
            var data = GameCache.GetInstance().SkinData[i + 1];
            IDS.Add(data.id);
            if (data.Type == SkinBType.BodySkin && data.UnlockType == Unlocktype.Default)
            {
                SkinID = data.id;
            }
            if (data.Type == SkinBType.TailEffect && data.UnlockType == Unlocktype.Default)
            {
                TailEffectID = data.id;
            }
            if (data.Type == SkinBType.MouthEffect && data.UnlockType == Unlocktype.Default)
            {
                MouthEffectID = data.id;
            }
        }
        //id
        int curSkin = PropID(IDS, GameAccountCahche.GetInstance().GameCacheInfo.CurSkin, SkinID);
        int curTailEffect = PropID(IDS, GameAccountCahche.GetInstance().GameCacheInfo.CurTailEffect, TailEffectID);
        int curMouthEffect = PropID(IDS, GameAccountCahche.GetInstance().GameCacheInfo.CurMouthEffect, MouthEffectID);
        List<int> ids = new List<int>
        {
            curSkin,
            curTailEffect,
            curMouthEffect
        };
        //处理一下再传，因为curID有可能是-1（拿不到的情况下）
        List<int> lessThanZeroList = new List<int>();
        // Drops every ID that is zero or negative, so a type with no usable skin is left
        // unchanged; for example [5, -1, 12] becomes [5, 12].
        foreach (var item in ids)
        {
            if (item <= 0)
            {
                lessThanZeroList.Add(item);
            }
        }
        for (int i = 0; i < lessThanZeroList.Count; i++)
        {
            if (lessThanZeroList[i] <= 0)
            {
                ids.Remove(lessThanZeroList[i]);
            }
        }
        //数量不等于0才能替换外观
        if (ids.Count > 0)
        {
            SetModelAppearance(ids);
        }
    }

    private int PropID(List<int> existIds, int curID, int defaultID)
    {
        int id = 0;
        if (existIds.Contains(curID))
        {
            id = curID;
        }
        else
        {
            id = defaultID;
        }
        return id;
    }

    void OnDrawGizmos()
    {
    }

    protected override void Update()
    {
        if (CreateGame.Instance.IsStartGame)
        {
            base.Update();

            CheckIsEat();

            // The streak window restarts on each player eaten, because EatOrPush sets KillTime to
            // 0; once ConstData.KillTime seconds pass without another kill, the tip index returns
            // to the first tip.
            if (IsTimekeeping)
            {
                KillTime += Time.deltaTime;
                if (KillTime >= ConstData.KillTime)
                {
                    KillNum = 0;
                    KillTime = 0;
                    IsTimekeeping = false;
                }
            }
        }
        else
        {
            // Before the game starts, the name is reread every frame, so a rename made in the menu
            // shows up.
            _CurName = GameAccountCahche.GetInstance().GameCacheInfo.Name;
        }
    }

    /// <summary>
    /// 检测是否可以吃掉碰撞到的对象
    /// </summary>
    public void CheckIsEat()
    {
        // Picks the target touched by the most probes. Counts are at least 1, so the valueMax == 0
        // branch takes only the first key; later keys replace it only with a strictly higher
        // count, so ties keep the earlier one. Example: {rock: 2, bot: 5, wall: 5} selects bot.
        GameObject obj = null;
        int valueMax = 0;

        Dictionary<GameObject, int> colliderTarget = GetAllColliderTarget();
        foreach (var item in colliderTarget.Keys)
        {
            if (valueMax == 0)
            {
                obj = item;
                valueMax = colliderTarget[item];
                continue;
            }
            if (colliderTarget[item] > valueMax)
            {
                valueMax = colliderTarget[item];
                obj = item;
                continue;
            }
        }

        // The 2/3 threshold uses integer division: with 6 probes it is 6 * 2 / 3 = 4, and with 4
        // probes it is 8 / 3 = 2.
        if (obj)
        {
            //获取到碰撞到的对象个数，大于ColliderList长度的2/3才可吃
            if (valueMax >= ColliderList.Count * 2 / 3)
            {
                ModelInfo modelInfo = obj.GetComponent<ModelInfo>();
                if (modelInfo)
                {
                    // At or above the item's level the item is eaten for its table Exp; more than
                    // one level below, the player bounces; exactly one level below, nothing
                    // happens. Example: an item of level 4 is eaten at level 4 or 5, ignored at
                    // level 3, and bounces the player at level 2.
                    if (_CurLevel >= GameCache.GetInstance().ExpData[modelInfo.ExpId].Level)
                    {
                        EatOrPush(obj, GameCache.GetInstance().ExpData[modelInfo.ExpId].Exp);
                    }
                    else if (_CurLevel < GameCache.GetInstance().ExpData[modelInfo.ExpId].Level - 1)
                    {
                        EatOrPush(obj);
                    }
                }
                else
                {
                    // Rivals are matched by GameObject. A strictly higher level eats the rival for
                    // the EatenExp of the rival's level and passes isBuild false, so the rival is
                    // sent to respawn rather than destroyed; an equal or lower level bounces.
                    for (int i = 0; i < PlayerManage.GetInstance().OtherPlayerList.Count; i++)
                    {
                        var item = PlayerManage.GetInstance().OtherPlayerList[i];
                        if (obj == item.gameObject)
                        {
                            if (_CurLevel > item._CurLevel)
                            {
                                EatOrPush(obj, GameCache.GetInstance().RoleData[item._CurLevel].EatenExp, false);
                            }
                            else
                            {
                                EatOrPush(obj);
                            }
                            break;
                        }
                    }
                    for (int i = 0; i < AirWallParent.transform.childCount; i++)
                    {
                        // 只让可以碰撞的物体有弹性
                        if (obj == AirWallParent.transform.GetChild(i).gameObject && obj.tag == "AirWall")
                        {
                            EatOrPush(obj);
                            break;
                        }
                    }
                }
            }
            else
            {
                ModelInfo modelInfo = obj.GetComponent<ModelInfo>();
                if (modelInfo)
                {
                    // For a partial overlap only small items (ExpId below EatID) are eaten; a
                    // larger one within the player's level waits for the 2/3 overlap above.
                    if (_CurLevel >= GameCache.GetInstance().ExpData[modelInfo.ExpId].Level && modelInfo.ExpId < ConstData.EatID)
                    {
                        EatOrPush(obj, GameCache.GetInstance().ExpData[modelInfo.ExpId].Exp);
                    }
                    else if (_CurLevel < GameCache.GetInstance().ExpData[modelInfo.ExpId].Level - 1)
                    {
                        EatOrPush(obj);
                    }
                }
                else
                {
                    // Rivals and air walls are handled exactly as with a 2/3 overlap; only item
                    // eating depends on how many probes overlap.
                    for (int i = 0; i < PlayerManage.GetInstance().OtherPlayerList.Count; i++)
                    {
                        var item = PlayerManage.GetInstance().OtherPlayerList[i];
                        if (obj == item.gameObject)
                        {
                            if (_CurLevel > item._CurLevel)
                            {
                                EatOrPush(obj, GameCache.GetInstance().RoleData[item._CurLevel].EatenExp, false);
                            }
                            else
                            {
                                EatOrPush(obj);
                            }
                            break;
                        }
                    }
                    for (int i = 0; i < AirWallParent.transform.childCount; i++)
                    {
                        // 只让可以碰撞的物体有弹性
                        if (obj == AirWallParent.transform.GetChild(i).gameObject && obj.tag == "AirWall")
                        {
                            EatOrPush(obj);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 吃物体或碰撞
    /// </summary>
    private void EatOrPush(GameObject target, int exp = 0, bool isBuild = true)
    {
        // A positive exp means eat; the default 0 selects the bounce path, so a target whose table
        // exp is 0 or less is bounced rather than eaten.
        if (exp > 0)
        {
            //吃物体全屏显示增长经验
            string killTips = string.Empty;
            // The mouth effect copy is placed over the target, raised to half the player's height:
            // a player at y 0 with scale y 2 gives y 1.
            if (_MouthObj)
            {
                GameObject obj = Instantiate(_MouthObj);
                Vector3 pos = target.transform.position;
                pos.y = transform.position.y + transform.localScale.y / 2;
                obj.transform.position = pos;
                obj.SetActive(true);
            }

            Animator animator = transform.Find("Character/Character_mesh").GetComponent<Animator>();
            animator.SetTrigger("PlayEat");

            //播放音效 没在播之前先播
            bool have = false;
            for (int i = 0; i < SoundManage.GetInstance().SoundList.Count; i++)
            {
                if (SoundManage.GetInstance().SoundList[i].Name == "Bite" && !SoundManage.GetInstance().SoundList[i].Sound.isPlaying)
                {
                    SoundManage.GetInstance().PlaySound(target, "Bite", false);
                    have = true;
                    break;
                }
            }
            if (!have)
            {
                SoundManage.GetInstance().PlaySound(target, "Bite", false);
            }

            Color color = Color.white;
            // isBuild true marks a scene item, which is destroyed; false marks a rival, which goes
            // through the kill streak and PlayerManage.BotPlayDead for its timed respawn.
            if (isBuild)
            {
                Destroy(target);
            }
            else
            {
                IsTimekeeping = true;
                KillTime = 0;
                // The tip index climbs with each kill in the streak and then stays on the last
                // tip: with three tips, four quick kills show tips 0, 1, 2, 2. This needs at least
                // one Feedback tip.
                killTips = KillTipsList[KillNum];
                if (KillNum < KillTipsList.Count - 1)
                {
                    KillNum++;
                }


                // The rival's name colour tints the experience popup; items keep white.
                color = target.GetComponent<BasePlayer>().NameColor;

                PlayerManage.GetInstance().MainPlayer.EatPlayerNum++;
                PlayerManage.GetInstance().BotPlayDead(target);
            }

            _CurExp += exp;
            ExpTipsUI.CreateExpTipsUI(exp, color, killTips);
        }
        // 返回数值等于0这里是碰撞到玩家或其他物体
        else
        {
            // 播放碰撞
            bool have = false;
            // An idle Collision source plays at once; otherwise a new play is allowed only when
            // more than 0.2 s have passed since the last throttled one, which limits stacked clips
            // during continuous contact.
            for (int i = 0; i < SoundManage.GetInstance().SoundList.Count; i++)
            {
                if (SoundManage.GetInstance().SoundList[i].Name == "Collision" && !SoundManage.GetInstance().SoundList[i].Sound.isPlaying)
                {
                    SoundManage.GetInstance().PlaySound(target, "Collision", false);
                    have = true;
                    break;
                }
            }
            if (!have)
            {
                if ((System.DateTime.UtcNow - LastCollisionSoundTime).TotalSeconds > 0.2)
                {
                    SoundManage.GetInstance().PlaySound(target, "Collision", false);
                    LastCollisionSoundTime = System.DateTime.UtcNow;
                }
            }
            // 碰撞到非移动物体时让玩家反弹
            if (target.tag != "MoveFood")
            {
                // AddForce ignores calls during an active bounce and for 0.1 s after one, so
                // repeated calls during contact start at most one bounce at a time.
                PlayerControl.Instance.AddForce();
            }
        }
    }

    /// <summary>
    /// 获取所有被碰撞到的对象
    /// </summary>
    /// <returns></returns>
    private Dictionary<GameObject, int> GetAllColliderTarget()
    {
        // Maps each counted target to its number of overlap hits this frame, usually one per
        // probe; an object with several colliders can add more than one hit from a single probe.
        Dictionary<GameObject, int> colliderTarget = new Dictionary<GameObject, int>();
        for (int i = 0; i < ColliderList.Count; i++)
        {
            var item = ColliderList[i];
            //获取该对象的GC碰撞体（球形碰撞体）target是GC碰撞体碰撞到的对象
            //没法取实际的大小，bounds是不正确的
            Vector3 scale = Vector3.one;

            // Near 90 or 270 degrees of yaw the box's X and Z extents are swapped to match the
            // turned body, so the box itself is not rotated. OverlapBox takes half-extents, so the
            // box is twice the scaled probe size.
            if ((transform.rotation.eulerAngles.y >= 85f && transform.rotation.eulerAngles.y <= 95f) || (transform.rotation.eulerAngles.y >= 265f && transform.rotation.eulerAngles.y <= 275f))
            {
                // Example: player scale (2, 1, 3) and probe scale (0.5, 1, 0.5) give half-extents
                // (1.5, 1, 1) when turned and (1, 1, 1.5) otherwise.
                scale = new Vector3(transform.localScale.z * item.transform.localScale.z,
                                    transform.localScale.y * item.transform.localScale.y,
                                    transform.localScale.x * item.transform.localScale.x);
            }
            else
            {
                scale = new Vector3(transform.localScale.x * item.transform.localScale.x,
                                    transform.localScale.y * item.transform.localScale.y,
                                    transform.localScale.z * item.transform.localScale.z);
            }

            //使用OverlapBox检测GC碰撞体碰撞到的对象，这里是通过角度来判断碰撞盒是在哪个轴上旋转
            Collider[] colliders = Physics.OverlapBox(item.transform.position, scale, Quaternion.identity);
            foreach (var collider in colliders)
            {
                GameObject tmpObj = collider.gameObject;
                ModelInfo modelInfo = tmpObj.GetComponent<ModelInfo>();
                // Only three kinds of object count: ModelInfo objects flagged IsEat, rivals still
                // present in OtherPlayerList, and AirWall-tagged children of the air-wall parent.
                // Anything else, including the player's own collider and the ground, is ignored.
                if (modelInfo)
                {
                    // 检测是否是需要被吃的不会主动移动的物体
                    if (modelInfo.IsEat)
                    {
                        if (colliderTarget.ContainsKey(tmpObj))
                        {
                            colliderTarget[tmpObj]++;
                        }
                        else
                        {
                            colliderTarget.Add(tmpObj, 1);
                        }
                    }
                }
                else
                {
                    // 检测是否是要碰撞的玩家
                    for (int ii = 0; ii < PlayerManage.GetInstance().OtherPlayerList.Count; ii++)
                    {
                        var otherPlayer = PlayerManage.GetInstance().OtherPlayerList[ii];
                        if (otherPlayer && tmpObj == otherPlayer.gameObject)
                        {
                            if (colliderTarget.ContainsKey(tmpObj))
                            {
                                colliderTarget[tmpObj]++;
                            }
                            else
                            {
                                colliderTarget.Add(tmpObj, 1);
                            }
                            break;
                        }
                    }
                    for (int ii = 0; ii < AirWallParent.transform.childCount; ii++)
                    {
                        // 只让可以碰撞的物体有弹性
                        if (tmpObj == AirWallParent.transform.GetChild(ii).gameObject && tmpObj.tag == "AirWall")
                        {
                            if (colliderTarget.ContainsKey(tmpObj))
                            {
                                colliderTarget[tmpObj]++;
                            }
                            else
                            {
                                colliderTarget.Add(tmpObj, 1);
                            }
                            break;
                        }
                    }
                }
            }
        }

        return colliderTarget;
    }

    /// <summary>
    /// 设置角色大小
    /// </summary>
    protected override void SetSize()
    {
        base.SetSize();

        ExpTipsUI.CreateExpTipsUI(0, Color.white, string.Empty, true);//更新图标

        // The camera zoom eases to the CameraSize of the new level over 0.5 seconds; the level is
        // read from PlayerManage's MainPlayer, not from this instance.
        DOTween.To(() => Camera.main.orthographicSize, x => Camera.main.orthographicSize = x, GameCache.GetInstance().RoleData[PlayerManage.GetInstance().MainPlayer._CurLevel].CameraSize, 0.5f);
    }

    /// <summary>
    /// 获取随机出生点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetRandomPosition()
    {
        // Range with int bounds excludes the maximum, so every respawn point from index 0 to Count
        // - 1 can be picked.
        return rebornPos[UnityEngine.Random.Range(0, rebornPos.Count)];
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <param name="modelData"></param>
    /// <returns></returns>
    public static Player CreatePlayer(ModelData modelData)
    {
        Player main = null;
        // Player and PlayerControl are added before Init runs, and a PlayerControl already on the
        // prefab is reused rather than duplicated. The AudioListener added here is why
        // PlayerManage.MoveAudioListeners turns the camera's listener off while the player is
        // active.
        GameObject player = Instantiate(Resources.Load(modelData.Resouce)) as GameObject;
        if (!player.GetComponent<CapsuleCollider>())
        {
            D.Log($"预制体{modelData.Name}没有挂CapsuleCollider路径是 = {modelData.Resouce}");
        }
        player.AddComponent<AudioListener>();
        player.AddComponent<Transparent>();
        main = player.AddComponent<Player>();
        if (!player.GetComponent<PlayerControl>())
        {
            player.AddComponent<PlayerControl>();
        }
        main.Init(modelData);

        return main;
    }
}
