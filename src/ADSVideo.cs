/*
 * Tracks one reward video behind the ads switch in the save. RequestRewardBasedVideo marks a video
 * as loaded. ShowRewardBasedVideo uses up that flag, so each request allows at most one show. The
 * component registers itself as the static Instance in Awake.
 */
using UnityEngine;

/// <summary>
/// 激励视频广告。广告网络SDK不在本工程中：这里只记录视频是否已加载，播放时用Debug.Log报告。
/// </summary>
public class ADSVideo : MonoBehaviour
{
    public static ADSVideo Instance;

    private bool IsLoaded;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 加载激励视频（广告开启时）
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        if (GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS)
        {
            IsLoaded = true;
            // D.Log prints only in debug mode, while the show message below uses Debug.Log and
            // always prints.
            D.Log("ADSVideo: reward video loaded");
        }
    }

    /// <summary>
    /// 播放已加载的激励视频（广告开启时）
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (IsLoaded && GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS)
        {
            IsLoaded = false;
            Debug.Log("ADSVideo: reward video shown");
        }
    }
}
