/*
 * End-of-match results screen. CreateGameOverUI instantiates the prefab, runs Init, parents it to
 * the canvas and marks the game as not started. Init may send an AppsFlyer event, then sorts the
 * main player and the others by current experience. For each place that has a RankData entry, it
 * computes a score, adds the main player's score to the grading experience, raises the grade, and
 * adds a NoIconUI row. The account cache is then saved. The continue button shows a rewarded video
 * and loads the Game scene through LoadingUI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;

/// <summary>
/// 游戏结束UI
/// </summary>
public class GameOverUI : MonoBehaviour
{
    public Button ContinueBtn;

    public GameObject NoIconParent;

    private void Awake()
    {
        // This is an exact float comparison, so only a 3:4 screen such as 768x1024 repositions and
        // resizes the scroll view.
        if ((float)Screen.width / Screen.height == 0.75f)
        {
            RectTransform TempRT = transform.Find("Scroll View").GetComponent<RectTransform>();
            TempRT.transform.localPosition = new Vector3(8.089966f, -463.74f, 0);
            TempRT.sizeDelta = new Vector2(740, 594.27f);
        }

        SoundManage.GetInstance().PlaySound(gameObject, "End");
        ContinueBtn.onClick.AddListener(OnClickContinue);
    }

    /// <summary>
    /// 点击继续按钮
    /// </summary>
    private void OnClickContinue()
    {
        ADSVideo.Instance.ShowRewardBasedVideo();

        SoundManage.GetInstance().PlaySound(ContinueBtn.gameObject, "Click1");
        LoadingUI.LoadScene("Game");
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (ConstData.IsUseSDK)
        {
            Dictionary<string, string> Values = new Dictionary<string, string>();
            Values.Add("GameEnd", "GameEnd");
            AppsFlyer.trackRichEvent("GameEnd", Values);
        }

        List<BasePlayer> TempList = new List<BasePlayer>();
        TempList.Add(PlayerManage.GetInstance().MainPlayer);
        for (int i = 0; i < PlayerManage.GetInstance().OtherPlayerList.Count; i++)
        {
            TempList.Add(PlayerManage.GetInstance().OtherPlayerList[i]);
        }

        // Negating CompareTo sorts in descending order, so index 0 has the most experience;
        // List.Sort is unstable, so players with equal experience may come in any order.
        TempList.Sort((x, y) => { return -x._CurExp.CompareTo(y._CurExp); });

        for (int i = 0; i < TempList.Count; i++)
        {
            // RankData is keyed by 1-based place; a place with no entry gets no row and no score.
            if (GameCache.GetInstance().RankData.ContainsKey(i + 1))
            {
                RankData rd = GameCache.GetInstance().RankData[i + 1];
                // Score is RankScore*RankExpPara + kills*RankKillPara + RankScore. For example,
                // RankScore 100, RankExpPara 0.5, RankKillPara 10 and 3 kills give 50 + 30 + 100 =
                // 180; the player's own experience only decides the place.
                float TempScore = rd.RankScore * rd.RankExpPara + TempList[i].EatPlayerNum * rd.RankKillPara + rd.RankScore;
                bool isSelf = false;
                // The main player's row is found by comparing GameObject instance IDs.
                if (TempList[i].gameObject.GetInstanceID() == PlayerManage.GetInstance().MainPlayer.gameObject.GetInstanceID())
                {
                    isSelf = true;
                    // The cast truncates the score, so 180.9 adds 180.
                    GameAccountCahche.GetInstance().GameCacheInfo.CurGradingExp += (int)TempScore;
                    CheckGradingLevel();
                }
                // NoIconUI.Init reads RankData[rank] itself, which is why rows are created only
                // for places that have an entry.
                GameObject TempObj = NoIconUI.CreateNoIconUI(isSelf, i + 1, TempList[i]._CurExp, TempList[i]._CurName, TempScore, TempList[i].NameColor);
                TempObj.transform.SetParent(NoIconParent.transform);
            }
        }
        GameAccountCahche.GetInstance().Save();
    }

    /// <summary>
    /// 检测段位升级
    /// </summary>
    private void CheckGradingLevel()
    {
        // This raises the grade one step per recursive call while experience exceeds the current
        // grade's ValueMax and CurGrading is below GradeData.Count. A large gain can therefore
        // skip several grades in one call.
        if (GameAccountCahche.GetInstance().GameCacheInfo.CurGradingExp > GameCache.GetInstance().GradeData[GameAccountCahche.GetInstance().GameCacheInfo.CurGrading].ValueMax && GameAccountCahche.GetInstance().GameCacheInfo.CurGrading < GameCache.GetInstance().GradeData.Count)
        {
            GameAccountCahche.GetInstance().GameCacheInfo.CurGrading++;
            CheckGradingLevel();
        }
    }

    /// <summary>
    /// 创建游戏结束UI
    /// </summary>
    /// <returns></returns>
    public static GameObject CreateGameOverUI()
    {
        GameObject TempObj = Instantiate(Resources.Load("Prefab/UI_GameEnd")) as GameObject;
        TempObj.GetComponent<GameOverUI>().Init();
        TempObj.transform.SetParent(GameObject.Find(ConstData.UICanvas).transform);
        TempObj.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        TempObj.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        TempObj.transform.localScale = Vector3.one;

        // With IsStartGame false, GameUI.Update stops refreshing the HUD.
        CreateGame.Instance.IsStartGame = false;

        return TempObj;
    }
}
