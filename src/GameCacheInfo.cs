/*
 * Save data serialized with LitJson through its public fields; the initializers are a new save's
 * defaults. The two gift methods match TimeControler's tick and finish callback signatures: the
 * tick stores the remaining seconds in CurGiftInfo and updates ActivityUI when it is open, and the
 * finish sets IsShowTips.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 存档数据（LitJson序列化）
/// </summary>
public class GameCacheInfo
{
    public string Name;
    public int CurModelID;
    public int CurSkin;
    public int CurTailEffect;
    public int CurMouthEffect;
    //段位
    public int CurGrading = 1;
    public int CurGradingExp;
    public int CurGold;
    public int CurAchievement;
    public bool IsShowADS = true;
    //是否还有限时礼包
    public bool IsFindGift = true;
    //礼包倒计时结束，下次进入菜单时提示
    public bool IsShowTips;
    public bool IsOpenMusic = true;
    public bool IsOpenSound = true;
    public GiftInfo CurGiftInfo;
    //已到时间待解锁的礼包皮肤
    public List<int> UnLockGiftList = new List<int>();
    public List<int> SkinList = new List<int>();
    public List<int> TailEffectList = new List<int>();
    //保存的分辨率
    public int width;
    public int height;

    /// <summary>
    /// 礼包倒计时每秒回调："hh:mm:ss" 或 "mm:ss"
    /// </summary>
    public void CurGiftInfoTime(string strTime)
    {
        if (CurGiftInfo != null)
        {
            double seconds = 0;
            // Each part multiplies the running total by 60: "01:02:03" gives ((1)×60+2)×60+3 =
            // 3723 and "02:03" gives 123; a non-numeric part throws.
            foreach (string part in strTime.Split(':'))
            {
                seconds = seconds * 60 + int.Parse(part);
            }
            CurGiftInfo.LastNum = seconds;
        }
        if (ActivityUI.Instance)
        {
            ActivityUI.Instance.ShowTime(strTime);
        }
    }

    /// <summary>
    /// 礼包倒计时结束
    /// </summary>
    public void CurGiftInfoOver()
    {
        // Only the tips flag is set; CurGiftInfo is left as it was.
        IsShowTips = true;
    }

    /// <summary>
    /// 限时礼包
    /// </summary>
    public class GiftInfo
    {
        public int GrifID;
        public int SkinID;
        public UnLockType Type;
        //结束时间（UTC）
        public DateTime FinishTime;
        //剩余秒数
        public double LastNum;

        public void Init(SpecialAwardsData data)
        {
            GrifID = data.id;
            SkinID = data.AwardsID;
            // Cast from the config's OpenCondition; only CountDown (0) is defined.
            Type = (UnLockType)data.OpenCondition;
            // The end time is now in UTC plus the configured seconds, and LastNum starts at the
            // full duration.
            FinishTime = DateTime.UtcNow.AddSeconds(data.Time);
            LastNum = data.Time;
        }

        public enum UnLockType
        {
            CountDown,
        }
    }
}
