/*
 * Creates bot players: CreateOtherPlayer spawns a model near the main player's start point and
 * adds OtherPlayer and a NavMeshAgent. It then calls Init, which picks a random name and calls the
 * base initialiser. Init also chooses one random body, tail and mouth skin, excluding the ones the
 * account currently uses, and adds an AI behaviour component matching the bot's AI type.
 * GetBotPosition finds a spawn point by casting random rays down onto ground tagged "Way". It
 * passes the result through the static positionBot field, which CreateOtherPlayer reads right
 * after the call.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Linq;
public class OtherPlayer : BasePlayer
{
    /// <summary>
    /// Static counter raised once for each bot created, shared by all bots.
    /// </summary>
    public static int index = 0;
    public static List<Vector3> birthPosList = new List<Vector3>();
    public BotAIData CurAIData { get { return _CurAIData; } }
    private BotAIData _CurAIData;
    public GameObject MarkObj;
    public List<GameObject> botColliderList = new List<GameObject>();
    /// <summary>
    /// Shared output of GetBotPosition; it holds the last spawn point found and is read by
    /// CreateOtherPlayer right after the search.
    /// </summary>
    public static Vector3 positionBot = Vector3.zero;

    private void Awake()
    {

        // Every child of the eat area starts disabled, and the children are kept in
        // botColliderList in child order.
        GameObject eatArea = transform.Find(ConstData.EatArea).gameObject;
        for (int i = 0; i < eatArea.transform.childCount; i++)
        {
            eatArea.transform.GetChild(i).gameObject.SetActive(false);
            botColliderList.Add(eatArea.transform.GetChild(i).gameObject);
        }
    }
    void Start()
    {
        // Start runs after Init when the bot comes from CreateOtherPlayer, so the marker gets the
        // random name and the skin's name color.
        if (!MarkObj)
        {
            MarkObj = Instantiate(Resources.Load<GameObject>("Prefab/UI_EnemyMark"));
            MarkObj.GetComponent<PlayerPosMarkUI>().SetTarget = gameObject;
            MarkObj.GetComponent<PlayerPosMarkUI>().SetName = _CurName;
            MarkObj.GetComponent<PlayerPosMarkUI>().SetColor = NameColor;
        }
    }
    protected override void Update()
    {
        base.Update();
    }

    public void Init(ModelData modelData, BotAIData botAIData)
    {
        //随机名称
        SetName();

        // The name is chosen before the base setup, so it is set before the name UI is updated.
        base.Init(modelData);
        _CurAIData = botAIData;
        //最终存放的外形和皮肤列表
        List<int> skinIdList = new List<int>();
        //影子尾巴等配置列表
        List<int> modelSkinList = new List<int>();
        List<int> tailSkinList = new List<int>();
        List<int> mouthSkinList = new List<int>();
        //遍历皮肤表
        for (int i = 0; i < GameCache.GetInstance().SkinData.Count; i++)
        {
            //拿到每一个配置的每一条内容
            SkinData skinData = GameCache.GetInstance().SkinData[i + 1];
            if (skinData.Type == SkinBType.BodySkin && skinData.id != GameAccountCahche.GetInstance().GameCacheInfo.CurSkin)
            {
                modelSkinList.Add(skinData.id);
            }
            if (skinData.Type == SkinBType.TailEffect && skinData.id != GameAccountCahche.GetInstance().GameCacheInfo.CurTailEffect)
            {
                tailSkinList.Add(skinData.id);
            }
            if (skinData.Type == SkinBType.MouthEffect && skinData.id != GameAccountCahche.GetInstance().GameCacheInfo.CurMouthEffect)
            {
                mouthSkinList.Add(skinData.id);

            }
        }
        //默认是 0
        int randomIndexSkinValue = 0;
        int randomIndexTailValue = 0;
        int randomIndexMouthValue = 0;

        //随机获得内容
        if (modelSkinList.Count > 0)
        {
            randomIndexSkinValue = Random.Range(0, modelSkinList.Count);
            skinIdList.Add(modelSkinList[randomIndexSkinValue]);
        }
        if (tailSkinList.Count > 0)
        {
            randomIndexTailValue = Random.Range(0, tailSkinList.Count);
            skinIdList.Add(tailSkinList[randomIndexTailValue]);
        }
        if (mouthSkinList.Count > 0)
        {
            randomIndexMouthValue = Random.Range(0, mouthSkinList.Count);
            skinIdList.Add(mouthSkinList[randomIndexMouthValue]);
        }
        //初始化的临时列表
        List<int> lessThanZeroList = new List<int>();
        foreach (int z in skinIdList)
        {
            if (z <= 0)
            {
                lessThanZeroList.Add(z);
            }
        }
        for (int i = 0; i < lessThanZeroList.Count; i++)
        {
            if (lessThanZeroList[i] <= 0)
            {
                skinIdList.Remove(lessThanZeroList[i]);
            }
        }
        //设置模型皮肤
        if (skinIdList.Count > 0)
        {
            for (int i = 0; i < skinIdList.Count; i++)
            {
                SetModelAppearance(skinIdList);
            }
        }
        //判断AI的类型
        switch ((ConstData.AIType)_CurAIData.Type)
        {
            case ConstData.AIType.Murder://分为4种AI
                gameObject.AddComponent<MurderAI>();
                break;
            case ConstData.AIType.Explore:
                gameObject.AddComponent<ExploreAI>();
                break;
            case ConstData.AIType.Achievement:
                gameObject.AddComponent<AchievementAI>();
                break;
            case ConstData.AIType.Social:
                gameObject.AddComponent<SocialAI>();
                break;
        }
    }
    //随机生成名字：名、姓或名加姓
    private void SetName()
    {
        // Entry count, used as the upper bound for first names, which may come from any entry.
        int namenum = GameCache.GetInstance().NameData.Count;
        // Random.Range with ints excludes the upper bound, so this picks 0, 1 or 2, and NameData
        // keys start at 1, hence the + 1 on the name ranges below.
        switch (Random.Range(0, 3))
        {
            case 0:
                _CurName = GameCache.GetInstance().NameData[Random.Range(1, namenum + 1)].FirstName;
                break;
            case 1:
                // Last names are drawn only from the leading run of entries that have one.
                _CurName = GameCache.GetInstance().NameData[Random.Range(1, GetMaxSecondName() + 1)].LastName;
                break;
            case 2:
                _CurName = GameCache.GetInstance().NameData[Random.Range(1, namenum + 1)].FirstName +
                    GameCache.GetInstance().NameData[Random.Range(1, GetMaxSecondName() + 1)].LastName;
                break;
        }

    }
    //从第一条开始连续有姓的名字条数
    private int GetMaxSecondName()
    {
        // Counting stops at the first entry without a last name; if entries 1–3 have one and entry
        // 4 does not, this returns 3, and Random.Range(1, 4) picks 1 to 3.
        int maxNamenum = 0;
        for (int i = 1; i <= GameCache.GetInstance().NameData.Count; i++)
        {
            if (!string.IsNullOrEmpty(GameCache.GetInstance().NameData[i].LastName))
            {
                maxNamenum++;
            }
            else
            {
                break;
            }
        }
        return maxNamenum;
    }


    /// <summary>
    /// 创建一个AI玩家
    /// </summary>
    /// <returns></returns>
    public static OtherPlayer CreateOtherPlayer(ModelData modelData, BotAIData botAIData)
    {
        OtherPlayer ap = null;
        GameObject go = null;
        // positionBot is logged before the search, so this shows the spot the previous bot was
        // given.
        D.Log("返回的出生位置GetBotPosition：" + positionBot);

        go = Instantiate(Resources.Load(modelData.Resouce)) as GameObject;
        // The position is searched before the collider null check below; without a collider
        // GetBotPosition checks the point alone.
        GetBotPosition(go.GetComponent<CapsuleCollider>());
        go.transform.position = positionBot;
        index++;
        if (!go.GetComponent<CapsuleCollider>())
        {
            D.Log("预制体" + modelData.Name + "没有挂CapsuleCollider路径是 = " + modelData.Resouce);
        }
        // Adding the component runs its Awake at once for an active object, so the eat-area
        // colliders are gathered before Init runs.
        ap = go.AddComponent<OtherPlayer>();
        go.AddComponent<NavMeshAgent>();
        ap.Init(modelData, botAIData);
        return ap;


    }
    //NPC出生在玩家身边   按照范围定义，向yz两个下设置射线下射若获取的地点是Way，且球体形体检测不为真，则表示地上，这就实现了在玩家附近生成AI的坐标获取。
    //当自己出生，查看地面是否足够大能否容下玩家球体来判断安全方面
    public static void GetBotPosition(CapsuleCollider capsule, int tries = 0)
    {
        Vector3 mainPlayerPos = CreateGame.Instance.CurStartPosData.GetPlayerPosition();
        D.Log("mainPlayerPos : " + mainPlayerPos);
        // Candidate points lie in a square of side 2 × AIRadius centred on the start position on
        // the X and Z axes.
        Vector2 minPos = new Vector2(mainPlayerPos.x - CreateGame.Instance.CurStartPosData.AIRadius, mainPlayerPos.z - CreateGame.Instance.CurStartPosData.AIRadius);
        Vector2 maxPos = new Vector2(mainPlayerPos.x + CreateGame.Instance.CurStartPosData.AIRadius, mainPlayerPos.z + CreateGame.Instance.CurStartPosData.AIRadius);
        float positionX = Random.Range(minPos.x, maxPos.x);
        float positionZ = Random.Range(minPos.y, maxPos.y);
        // The ray starts 200 units above the start height and reaches 1000 units down, so ground
        // up to 800 units below the start height can be hit.
        Vector3 rayStart = new Vector3(positionX, mainPlayerPos.y + 200, positionZ);
        Ray ray = new Ray(rayStart, -Vector3.up);
        List<RaycastHit> hitList = Physics.RaycastAll(ray, 1000).OrderBy(h => h.distance).ToList<RaycastHit>();
        Vector3 truePos = Vector3.zero;
        if (hitList.Count > 0)
        {
            for (int i = 0; i < hitList.Count; i++)
            {
                // Only the nearest hit is examined and the loop then ends, so the ground must be the
                // top surface; the hits are sorted by distance above.
                RaycastHit hit = hitList[0];


                //找到地面
                if (hit.transform.gameObject.tag == "Way" && !Physics.CheckSphere(hit.point, capsule ? capsule.radius : 0f, 8))
                {
                    D.Log("找到地面：" + hit.transform.gameObject.name);
                    //拿到点的坐标
                    truePos = new Vector3(positionX, hit.point.y, positionZ);
                    D.Log("位置是：" + truePos);
                    //这是用于记录脚下地面点的坐标，好让另一个判断点是否满足让玩家进入使用。
                    positionBot = truePos;
                    return;
                }
                else
                {
                    break;

                }
            }

        }
        // A miss retries with a new random point by calling itself, up to 100 attempts; then the
        // bot starts at the player's start position.
        if (tries < 100)
        {
            GetBotPosition(capsule, tries + 1);
        }
        else
        {
            // The first call has tries 0, so the fallback is used after the attempt with tries 100
            // also fails.
            positionBot = mainPlayerPos;
        }

    }



}
