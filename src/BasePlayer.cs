/*
 * Holds a player's shared state (name, experience, level, skins and size) and turns experience
 * gains into level-ups. Update compares _CurExp with _OldExp each frame once the game has started,
 * and calls CheckLevel on a change. CheckLevel maps the experience to a level through GameCache's
 * RoleData table and calls SetSize only when the level differs from _OldLevel. SetSize grows the
 * body, rescales the tail and mouth effects and calls myLevelUp. Init must run first so the
 * starting mass and scale match level 1. SetModelAppearance applies skin ids, and the tail and
 * mouth effect objects it creates are reused on later calls.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
//玩家身上的属性控制脚本（大小，颜色，名称，模型，吞掉数，死亡数，经验）基类
public class BasePlayer : MonoBehaviour
{
    public string _CurName = "Player";
    public int _CurExp;
    /// <summary>
    /// Last experience value Update has handled; a difference from _CurExp triggers CheckLevel.
    /// </summary>
    public int _OldExp;
    public int _CurLevel = 1;
    /// <summary>
    /// Level that SetSize last applied; CheckLevel compares against it so size and callbacks run
    /// only on a real level change.
    /// </summary>
    public int _OldLevel = 1;
    public ModelData _CurModelData;
    public SkinData _CurTailData;
    public GameObject _TailObj;
    public SkinData _CurMouthData;
    public GameObject _MouthObj;
    public int EatPlayerNum;
    public int DeadNum;
    public string HexColor;
    /// <summary>
    /// Amount subtracted from the strongest channel of the name color, on the 0–255 scale;
    /// SetNameColor raises it by 30 above another player sharing the same hex color.
    /// </summary>
    public int ColorOffset;
    public int NameColorIndex;//第几个颜色，调试
    public GameObject NameObj;//头顶名字ui
    public Color NameColor = Color.white;
    public LevelUp myLevelUp;//升级回调
    protected CapsuleCollider capsule;
   
    protected virtual void Update()
    {
        //如果游戏已经开始
        if (CreateGame.Instance.IsStartGame)
        {
            //设置UI头顶名字显示在头上
            NameObj.SetActive(true);
            //如果游戏开始
            if (_OldExp != _CurExp)
            {
                CheckLevel();
                _OldExp = _CurExp;
            }
        }
    }
    //初始化质量、大小和碰撞体
    public virtual void Init(ModelData modelData)
    {
        _CurModelData = modelData;
        // _CurLevel is still 1 here unless set earlier, so the body starts with level 1's mass and
        // size; RoleData is looked up by level number, which starts at 1.
        RoleData roleData = GameCache.GetInstance().RoleData[_CurLevel];
        //获取到最开始的质量
        transform.GetComponent<Rigidbody>().mass = roleData.Mass;
        //设置玩家大小
        transform.localScale = new Vector3(roleData.Size, roleData.Size, roleData.Size);
        //获取到胶囊碰撞体
        capsule = GetComponent<CapsuleCollider>();
    }

    private void OnEnable()
    {
        //控制大小颜色 并获我的名字得角度控制脚本
        if (!NameObj)
        { //创建玩家名字UI
            // The name UI is created hidden and stays hidden until Update sees the game has
            // started.
            NameObj = PlayerNameUI.CreatePlayerNameUI(gameObject);
            //设置头上名字的显示关闭
            NameObj.SetActive(false);
        }
        // Target, color and name are pushed to the marker on every enable, so a recreated marker
        // gets the current values.
        if (NameObj.GetComponent<PlayerPosMarkUI>() != null)
        {
            NameObj.GetComponent<PlayerPosMarkUI>().SetTarget = gameObject;
            //设置名字颜色
            NameObj.GetComponent<PlayerPosMarkUI>().SetColor = NameColor;
            NameObj.GetComponent<PlayerPosMarkUI>().SetName = _CurName;
        }
    }

    //禁用时销毁头顶名字UI
    private void OnDisable()
    {
        //游戏生成后界面会有一个缺失节点的不存在  如果名字不在了说是被销毁调则要销毁
        Destroy(NameObj);
        // Clearing the reference makes OnEnable build a new name UI the next time this object is
        // enabled.
        NameObj = null;

    }
    //配置玩家的颜色等属性
    public void SetModelAppearance(List<int> skinIdList)
    {
        //有多少个配置太  
        for (int i = 0; i < skinIdList.Count; i++)
        {
            //那些配置太  ,配置id
            int skinId = skinIdList[i];
            //获取这个配置数据
            SkinData skinData = GameCache.GetInstance().SkinData[skinId];
            //定义一个形状坐标
            Transform skin = null;
            // Ids missing from the skin table are skipped; each remaining id is handled by its
            // type, and other types do nothing.
            if (skinData != null)
            {
                //看是哪种类型
                switch ((ConstData.SkinType)skinData.Type)
                {
                    //皮肤1的情况  非默认颜色的情况
                    case ConstData.SkinType.ModelSkin:
                        //获取到皮肤节点
                        skin = transform.Find(ConstData.ModelSkin);
                        //SET颜色
                        SetNameColor(skinData.NameColor);
                        if (skin)
                        {   //渲染器设置颜色
                            // Renderer.materials hands back a copy of the array, so the first slot
                            // is replaced in that copy and the array is assigned back to take
                            // effect.
                            Material[] materials = skin.GetComponent<SkinnedMeshRenderer>().materials;
                            if (materials.Length > 0)
                            {   //resource 生成资源工具，读取成需要的格式
                                materials[0] = Resources.Load(skinData.Resource, typeof(Material)) as Material;
                                skin.GetComponent<SkinnedMeshRenderer>().materials = materials;
                            }
                        }
                        else
                        {
                            D.Log("预制体 " + transform.name + " 找不到Skin节点");
                        }
                        break;
                    //尾巴效果
                    case ConstData.SkinType.Tail:
                        skin = transform.Find(ConstData.TailEffect);
                        if (skin)
                        {
                            _CurTailData = skinData;
                            ModelData modeldata = GameCache.GetInstance().ModelData[ConstData.TailEffectStartID];
                            // The tail effect is created once and reused, so a second tail skin
                            // only swaps its parent, material and scale.
                            if (!_TailObj)
                            {
                                _TailObj = Instantiate(Resources.Load(modeldata.Resouce)) as GameObject;
                            }
                            // Passing false keeps the effect's local transform values, so it sits
                            // relative to the tail node rather than keeping its world position.
                            _TailObj.transform.SetParent(skin, false);
                            //装到另外一个节点上不是玩家本身身体，还是要变回到玩家身体上的话 转化为0
                            _TailObj.transform.localPosition = Vector3.zero;
                            _TailObj.GetComponent<ParticleSystem>().GetComponent<Renderer>().material = Resources.Load(skinData.Resource, typeof(Material)) as Material;
                            if (_TailObj)
                            {
                                // Scale grows with level in steps of MaxScale divided by the
                                // number of levels, clamped to [MinScale, MaxScale]; for example
                                // MaxScale 10 with 5 levels at level 3 gives 10/5*3 = 6.
                                float scale = Mathf.Clamp(_CurTailData.MaxScale / GameCache.GetInstance().RoleData.Count * _CurLevel, _CurTailData.MinScale, _CurTailData.MaxScale);
                                _TailObj.transform.localScale = new Vector3(scale, scale, scale);
                            }
                        }
                        else
                        {
                            D.Log("预制体 " + transform.name + " 找不到FX_move节点");
                        }
                        break;
                    //吃人效果粒子   
                    case ConstData.SkinType.Mouth:
                        skin = transform.Find(ConstData.MouthEffect);
                        if (skin)
                        {
                            _CurMouthData = skinData;
                            ModelData modeldata = GameCache.GetInstance().ModelData[ConstData.EatEffectStartID];
                            if (!_MouthObj)
                            {
                                _MouthObj = Instantiate(Resources.Load(modeldata.Resouce)) as GameObject;
                            }
                            // Without the false flag the world position is kept, so local position
                            // and rotation are reset to zero right after to put it on the node.
                            _MouthObj.transform.SetParent(skin);
                            //装到另外一个节点上不是玩家本身身体，还是要变回到玩家身体上的话 转化为0
                            _MouthObj.transform.localPosition = Vector3.zero;
                            _MouthObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            _MouthObj.GetComponent<ParticleSystem>().GetComponent<Renderer>().material = Resources.Load(skinData.Resource, typeof(Material)) as Material;
                            if (_MouthObj)
                            {
                                float scale = Mathf.Clamp(_CurMouthData.MaxScale / GameCache.GetInstance().RoleData.Count * _CurLevel, _CurMouthData.MinScale, _CurMouthData.MaxScale);
                                _MouthObj.transform.localScale = new Vector3(scale, scale, scale);
                            }
                            // The mouth effect is left inactive here after setup.
                            _MouthObj.SetActive(false);
                        }
                        else
                        {
                            D.Log("预制体 " + transform.name + " 找不到FX_eat节点");
                        }
                        break;
                }
            }
        }
    }
    //头顶字体的颜色
    private void SetNameColor(string hexColor)
    {
        HexColor = hexColor;
        // If several other players share this hex color, the last one in the list sets the offset;
        // with no match ColorOffset keeps its previous value.
        for (int i = 0; i < PlayerManage.GetInstance().OtherPlayerList.Count; i++)
        {
            if (PlayerManage.GetInstance().OtherPlayerList[i].gameObject != gameObject)
            {
                if (PlayerManage.GetInstance().OtherPlayerList[i].HexColor == HexColor)
                {
                    ColorOffset = PlayerManage.GetInstance().OtherPlayerList[i].ColorOffset + 30;
                }
            }
        }
        NameColor = ConstData.HexToColor(HexColor);
        float maxColor = 0;
        maxColor = Mathf.Max(NameColor.r, NameColor.g);
        maxColor = Mathf.Max(maxColor, NameColor.b);
        // Only the largest channel is darkened, with red checked first on ties; for example a red
        // channel of 1.0 with offset 30 becomes 225/255.
        if (maxColor == NameColor.r)
        {
            NameColor.r = (NameColor.r * 255 - ColorOffset) / 255;
        }
        else if (maxColor == NameColor.g)
        {
            NameColor.g = (NameColor.g * 255 - ColorOffset) / 255;
        }
        else if (maxColor == NameColor.b)
        {
            NameColor.b = (NameColor.b * 255 - ColorOffset) / 255;
        }
        //直接拿到小圆点颜色进行上色
        Transform sign = transform.Find(ConstData.LabelSign);
        if (sign)
        {
            sign.GetComponent<SpriteRenderer>().color = NameColor;
        }
        else
        {
            D.Log("预制体 " + transform.name + " 找不到LabelSign节点");
        }
    }
    //查找等级，设置大小 把等级目前吃到的分数连接起来从而实现效果
    public void CheckLevel()
    {
        bool isFindLevel = false;
        // Levels are checked from 1 upward, and the first whose inclusive [ExpMin, ExpMax] range
        // contains the experience wins; with ranges 0–99 and 100–199, an experience of 150 gives
        // level 2.
        for (int i = 1; i <= GameCache.GetInstance().RoleData.Count; i++)
        {
            RoleData rd = GameCache.GetInstance().RoleData[i];
            if (_CurExp >= rd.ExpMin && _CurExp <= rd.ExpMax)
            {
                _CurLevel = rd.id;
                isFindLevel = true;
                break;
            }
        }
        // Experience outside every range falls back to the last level in the table.
        if (!isFindLevel)
        {
            _CurLevel = GameCache.GetInstance().RoleData[GameCache.GetInstance().RoleData.Count].id;
        }
        if (_OldLevel != _CurLevel)
        {
            SetSize();
        }
    }
    //设置大小和重量
    protected virtual void SetSize()
    {
        RoleData roleData = GameCache.GetInstance().RoleData[_CurLevel];
        // The body only grows: mass and scale change when the level's size is larger than the
        // current scale, and the scale is tweened over 0.5 seconds.
        if (roleData.Size > transform.localScale.x)
        {
            transform.GetComponent<Rigidbody>().mass = roleData.Mass;
            transform.DOScale(new Vector3(roleData.Size, roleData.Size, roleData.Size), 0.5f);
        }
        // The effects use the same level-based clamped scale as in SetModelAppearance, so they can
        // shrink or grow with the level.
        if (_TailObj)
        {
            float scale = Mathf.Clamp(_CurTailData.MaxScale / GameCache.GetInstance().RoleData.Count * _CurLevel, _CurTailData.MinScale, _CurTailData.MaxScale);
            _TailObj.transform.localScale = new Vector3(scale, scale, scale);
        }
        if (_MouthObj)
        {
            float scale = Mathf.Clamp(_CurMouthData.MaxScale / GameCache.GetInstance().RoleData.Count * _CurLevel, _CurMouthData.MinScale, _CurMouthData.MaxScale);
            _MouthObj.transform.localScale = new Vector3(scale, scale, scale);
        }
        // Listeners receive the new level on every level change that reaches this point.
        if (myLevelUp != null)
        {
            myLevelUp(_CurLevel);
        }
        // Recording the applied level stops CheckLevel from calling SetSize again until the level
        // changes.
        _OldLevel = _CurLevel;
    }
    public void PlayFragmentationEffect()
    {
        
    }

    /// <summary>
    /// Callback signature for myLevelUp; SetSize passes the new level number.
    /// </summary>
    public delegate void LevelUp(int level);
}
