using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排名UI
/// </summary>
public class NoIconUI : MonoBehaviour
{
    /// <summary>
    /// 自身框
    /// </summary>
    public GameObject Bg;
    /// <summary>
    /// 排名名
    /// </summary>
    public Text Rank;
    /// <summary>
    /// 经验
    /// </summary>
    public Text Exp;
    /// <summary>
    /// 玩家名
    /// </summary>
    public Text Name;
    /// <summary>
    /// 分数
    /// </summary>
    public Text Score;

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="isSelf">是否自身</param>
    /// <param name="rank">排名</param>
    /// <param name="exp">经验</param>
    /// <param name="name">名称</param>
    /// <param name="score">分数</param>
    public void Init(bool isSelf, int rank, int exp, string name, float score, Color showColor)
    {
        // The rank must have an entry in RankData; the caller checks this first.
        RankData rd = GameCache.GetInstance().RankData[rank];

        Rank.text = rank.ToString();
        Rank.fontSize = rd.WordSize;
        Rank.color = ConstData.HexToColor(rd.WordColor);
        // Rich-text size tag shrinks the pts suffix next to the number.
        Exp.text = exp.ToString() + "<size=38> pts</size>";
        Name.text = name;
        // The score is truncated, not rounded, for display.
        Score.text = ((int)score).ToString();

        Exp.color = showColor;
        Name.color = showColor;
        Score.color = showColor;

        // The highlight frame appears only on the player's own row.
        Bg.SetActive(isSelf);
    }

    /// <summary>
    /// 创建生成UI
    /// </summary>
    /// <param name="isSelf">是否为玩家自身</param>
    /// <param name="rank">排名</param>
    /// <param name="exp">经验</param>
    /// <param name="name">角色名</param>
    /// <param name="score">分数</param>
    /// <returns></returns>
    public static GameObject CreateNoIconUI(bool isSelf, int rank, int exp, string name, float score, Color showColor)
    {
        GameObject TempObj = Instantiate(Resources.Load("Prefab/UI_NoIcon")) as GameObject;
        // Adds the component if the prefab lacks it, so Init always has a target.
        if (!TempObj.GetComponent<NoIconUI>())
        {
            TempObj.AddComponent<NoIconUI>();
        }
        TempObj.GetComponent<NoIconUI>().Init(isSelf, rank, exp, name, score, showColor);

        // Returned unparented; the caller attaches it to the list.
        return TempObj;
    }
}
