/*
 * Base behaviour for bot players. Each frame, once the game has started and the bot is alive, it
 * sets the agent speed from the bot's level, eats whatever its probes touch, and steers to the
 * subclass's target or to a random patrol point. Food carrying ModelInfo is eaten when its ExpData
 * level allows it. Players of strictly lower level are killed through PlayerManage. Level,
 * experience and probes come from the OtherPlayer component on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// AI基类：按等级速度移动，用EatArea探针吃食物和更小的玩家；子类只决定目的地
/// </summary>
public class BaseAI : MonoBehaviour
{
    public NavMeshAgent navMesh;
    public bool isAlive = true;

    /// <summary>
    /// Taken from the same GameObject in Awake; every per-frame step reads the level, experience
    /// and eat probes from it.
    /// </summary>
    protected OtherPlayer Self;

    //随机巡逻点
    private Vector3 RandomTarget;
    private bool HasRandomTarget;

    private void Awake()
    {
        Self = GetComponent<OtherPlayer>();
        navMesh = GetComponent<NavMeshAgent>();
    }

    private void Update()
    {
        // Until CreateGame.StartGame sets IsStartGame, any path is cleared so bots stand still
        // during the pre-game phase.
        if (!CreateGame.Instance.IsStartGame)
        {
            if (navMesh.hasPath)
            {
                navMesh.ResetPath();
            }
            return;
        }
        if (!isAlive)
        {
            return;
        }
        // Read every frame so a level-up changes speed at once; RoleData needs an entry for every
        // level a bot can reach.
        navMesh.speed = GameCache.GetInstance().RoleData[Self._CurLevel].MoveSpeed;
        CheckIsEat();

        Vector3? target = GetTarget();
        if (target == null)
        {
            target = GetRandomTarget();
        }
        Vector3 pos = target.Value;
        // The destination takes the bot's own height, so only the target's horizontal position
        // matters.
        pos.y = transform.position.y;
        navMesh.SetDestination(pos);
    }

    /// <summary>
    /// 子类选择目的地，没有目标返回null（随机巡逻）
    /// </summary>
    protected virtual Vector3? GetTarget()
    {
        return null;
    }

    /// <summary>
    /// 出生点AIRadius范围内的随机点，到达后重新选择
    /// </summary>
    private Vector3 GetRandomTarget()
    {
        Vector3 pos = transform.position;
        // Copying RandomTarget.y into the bot's position makes the 1-unit arrival check horizontal
        // only.
        pos.y = RandomTarget.y;
        if (!HasRandomTarget || Vector3.Distance(pos, RandomTarget) < 1f)
        {
            Vector3 center = CreateGame.Instance.CurStartPosData.GetPlayerPosition();
            float radius = CreateGame.Instance.CurStartPosData.AIRadius;
            // A point in a square of side 2×radius around the spawn's player position: with center
            // (0,0,0) and radius 10, x and z fall in [-10, 10].
            RandomTarget = new Vector3(center.x + Random.Range(-radius, radius), center.y, center.z + Random.Range(-radius, radius));
            HasRandomTarget = true;
        }
        return RandomTarget;
    }

    /// <summary>
    /// 是否可以吃掉该食物
    /// </summary>
    protected bool CanEat(ModelInfo info)
    {
        // Equal levels may eat: food with ExpData level 3 is edible for a level-3 bot; a null or
        // destroyed ModelInfo evaluates false.
        return info && info.IsEat && GameCache.GetInstance().ExpData[info.ExpId].Level <= Self._CurLevel;
    }

    /// <summary>
    /// 与Player相同：在每个探针处用缩放后的尺寸做OverlapBox
    /// </summary>
    private void CheckIsEat()
    {
        // Collects objects touched by any probe without duplicates, so an object under two probes
        // is eaten once per frame.
        List<GameObject> targets = new List<GameObject>();
        for (int i = 0; i < Self.botColliderList.Count; i++)
        {
            Transform probe = Self.botColliderList[i].transform;
            // The box half-extents are the bot's scale times the probe's scale per axis, so the
            // eating area grows as the bot is scaled up.
            Vector3 size = new Vector3(transform.localScale.x * probe.localScale.x, transform.localScale.y * probe.localScale.y, transform.localScale.z * probe.localScale.z);
            foreach (Collider item in Physics.OverlapBox(probe.position, size, transform.rotation))
            {
                if (!targets.Contains(item.gameObject))
                {
                    targets.Add(item.gameObject);
                }
            }
        }
        for (int i = 0; i < targets.Count; i++)
        {
            Eat(targets[i]);
        }
    }

    private void Eat(GameObject target)
    {
        ModelInfo info = target.GetComponent<ModelInfo>();
        if (info)
        {
            if (CanEat(info))
            {
                Self._CurExp += GameCache.GetInstance().ExpData[info.ExpId].Exp;
                //先隐藏，同一帧里不会被再次吃到
                target.SetActive(false);
                Destroy(target);
            }
            // An object with ModelInfo is never treated as a player, even when it is too big to
            // eat.
            return;
        }
        BasePlayer player = target.GetComponent<BasePlayer>();
        // Only active players of strictly lower level are eaten; two bots of the same level pass
        // each other.
        if (!player || player == Self || !target.activeSelf || player._CurLevel >= Self._CurLevel)
        {
            return;
        }
        // Only the main player's death passes the killing bot along.
        if (player == PlayerManage.GetInstance().MainPlayer)
        {
            PlayerManage.GetInstance().BotPlayDead(target, Self);
        }
        else
        {
            PlayerManage.GetInstance().BotPlayDead(target);
        }
        Self._CurExp += GameCache.GetInstance().RoleData[player._CurLevel].EatenExp;
        Self.EatPlayerNum++;
    }
}
