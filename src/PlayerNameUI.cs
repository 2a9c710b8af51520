/*
 * Shows a name label over a player, on a background sprite picked from grade data, and moves the
 * label each frame to follow the player's head on the UI canvas. CreatePlayerNameUI instantiates
 * the label prefab, parents it to the UI canvas and calls Init right away. Init therefore sets
 * Target before Unity runs Start on a later frame. Start then reads that target to pick the
 * background, and Update uses it to place the label.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlayerNameUI : MonoBehaviour
{
    private Image BackGround;
    private Text PlayerName;
    private GameObject Target;
    /// <summary>
    /// Caches the child Text and Image found by name and stores the target. It must run before
    /// Start, which dereferences Target.
    /// </summary>
    public void Init(GameObject target)
    {
        this.Target = target;
        PlayerName = transform.Find("player_name").GetComponent<Text>();
        BackGround = transform.Find("BackGround").GetComponent<Image>();
        PlayerName.color = Target.GetComponent<BasePlayer>().NameColor;
    }
    void Start()
    {
        // The main player's background comes from its own current grading. Any other player is
        // treated as an AI: one GradeData entry is drawn at random from those whose AILevel equals
        // that AI's current level.
        if(Target == PlayerManage.GetInstance().MainPlayer.gameObject)
        {
            GradeData g = GameCache.GetInstance().GradeData[GameAccountCahche.GetInstance().GameCacheInfo.CurGrading];
            BackGround.sprite = Resources.Load(g.Resource, typeof(Sprite)) as Sprite;
        }
        else
        {
            List<GradeData> _List = new List<GradeData>();
            foreach (var item in GameCache.GetInstance().GradeData.Values)
            {
                if(item.AILevel == Target.GetComponent<OtherPlayer>().CurAIData.Level)
                {
                    _List.Add(item);
                }
            }
            BackGround.sprite = Resources.Load(_List[Random.Range(0, _List.Count)].Resource, typeof(Sprite)) as Sprite;
        }
        PlayerName.color = Target.GetComponent<BasePlayer>().NameColor;
        PlayerName.text = Target.GetComponent<BasePlayer>()._CurName;
    }

    void Update()
    {
        // Positioning is skipped while the target is destroyed or inactive, so the label keeps its
        // last screen position.
        if (Target && Target.activeSelf)
        {
            Vector3 _pos = ConstData.WorldToUIPoint(transform.parent.GetComponent<Canvas>(), Target.transform.Find(ConstData.HeadPath));
            transform.position = _pos;
        }
    }

    public static GameObject CreatePlayerNameUI(GameObject target)
    {
        GameObject obj = Instantiate(Resources.Load("Prefab/UI_CharacterUI")) as GameObject;
        obj.transform.SetParent(GameObject.Find(ConstData.UICanvas).transform);
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<PlayerNameUI>().Init(target);
        return obj;
    }
}
