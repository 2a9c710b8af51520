/*
 * In-match HUD. Awake adds a TimeControler that counts down from ConstData.GameTotalTime with
 * hours hidden. Each tick sends the time string to ShowTime and then LoadADSVideo, and the end of
 * the countdown calls GameOver, which opens the results screen and destroys the HUD. While the
 * game is started, Update refreshes the kill and death counts every fifth frame and calls
 * CheckRank. CheckRank fills in the top three lines and shows an extra line for the main player
 * only when they are outside the top three.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 游戏UI
/// </summary>
public class GameUI : MonoBehaviour
{
    public Text Time;
    public Text KillNum;
    public Text DeadNum;

    public Text No1;
    public Text No2;
    public Text No3;
    public Text NoSelf;

    public GameObject NoSelfObj;

    /// <summary>
    /// 游戏模式总时间
    /// </summary>
    private int TotalTime = ConstData.GameTotalTime;

    public TimeControler TC;

    public static GameUI Instance;

    private void Awake()
    {
        Instance = this;
        TC = gameObject.AddComponent<TimeControler>();
        TC.IsShowHour = false;
        TC.StartTiming(TotalTime);
        TC.myTimeHandle = ShowTime;
        TC.myTimeIsOverHandle = GameOver;
        KillNum.text = "0";
        DeadNum.text = "0";

        // Adding with += keeps ShowTime on the delegate, so both handlers run on every tick in the
        // order they were added.
        TC.myTimeHandle += LoadADSVideo;
    }

    private void Update()
    {
        // This throttles the refresh to frames whose count is divisible by 5.
        if (UnityEngine.Time.frameCount % 5 != 0)
        {
            return;
        }

        if (!CreateGame.Instance.IsStartGame)
        {
            return;
        }

        KillNum.text = PlayerManage.GetInstance().MainPlayer.EatPlayerNum.ToString();
        DeadNum.text = PlayerManage.GetInstance().MainPlayer.DeadNum.ToString();

        CheckRank();
    }

    /// <summary>
    /// 显示时间
    /// </summary>
    private void ShowTime(string strTime)
    {
        Time.text = strTime;
    }

    /// <summary>
    /// 加载广告视频
    /// </summary>
    private void LoadADSVideo(string strTime)
    {
        // The rewarded video is requested on each tick where TC.fixedTime equals 30; on any other
        // tick nothing happens.
        if (TC.fixedTime == 30)
        {
            GameCache.GetInstance().GetComponent<ADSVideo>().RequestRewardBasedVideo();
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    private void GameOver()
    {
        GameOverUI.CreateGameOverUI();
        // The TimeControler sits on this same object, so destroying the HUD also ends its timer
        // and its Update.
        Destroy(gameObject);
    }

    /// <summary>
    /// 检查排名
    /// </summary>
    private void CheckRank()
    {
        //关卡中有多少玩家
        List<BasePlayer> TempList = new List<BasePlayer>();
        TempList.Add(PlayerManage.GetInstance().MainPlayer);
        for (int i = 0; i < PlayerManage.GetInstance().OtherPlayerList.Count; i++)
        {
            TempList.Add(PlayerManage.GetInstance().OtherPlayerList[i]);
        }

        //按分数给list排序
        TempList.Sort((x, y) => { return -x._CurExp.CompareTo(y._CurExp); });

        // There must be at least three players in total, because indices 0 to 2 are read without
        // checking the count.
        string first = TempList[0]._CurExp == 0 ? "0" : TempList[0]._CurExp.ToString();
        string second = TempList[1]._CurExp == 0 ? "0" : TempList[1]._CurExp.ToString();
        string third = TempList[2]._CurExp == 0 ? "0" : TempList[2]._CurExp.ToString();

        No1.text = "1." + first + " pts " + TempList[0]._CurName;
        No2.text = "2." + second + " pts " + TempList[1]._CurName;
        No3.text = "3." + third + " pts " + TempList[2]._CurName;

        No1.color = TempList[0].NameColor;
        No2.color = TempList[1].NameColor;
        No3.color = TempList[2].NameColor;

        for (int i = 0; i < TempList.Count; i++)
        {
            if (TempList[i].gameObject.GetInstanceID() == PlayerManage.GetInstance().MainPlayer.gameObject.GetInstanceID())
            {
                // The index i is 0-based, so index 4 is shown as place "5." (for example "5.120
                // pts" followed by the name).
                if (i < 3)
                {
                    NoSelfObj.SetActive(false);
                }
                else
                {
                    NoSelfObj.SetActive(true);
                    string self = PlayerManage.GetInstance().MainPlayer._CurExp == 0 ? "0" : PlayerManage.GetInstance().MainPlayer._CurExp.ToString();
                    NoSelf.text = (i + 1).ToString() + "." + self + " pts " + PlayerManage.GetInstance().MainPlayer._CurName;
                    NoSelf.color = PlayerManage.GetInstance().MainPlayer.NameColor;
                }
                break;
            }
        }
    }

    /// <summary>
    /// 创建游戏UI
    /// </summary>
    /// <returns></returns>
    public static GameObject CreateGameUI()
    {
        GameObject TempObj = Instantiate(Resources.Load("Prefab/UI_Game")) as GameObject;
        TempObj.transform.SetParent(GameObject.Find(ConstData.UICanvas).transform);
        TempObj.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        TempObj.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        TempObj.transform.localScale = Vector3.one;

        return TempObj;
    }
}
