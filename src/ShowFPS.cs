/*
 * Measures the average frame rate over windows of fpsMeasuringDelta seconds. The first time it
 * drops below 30, it offers a lower resolution through a MessageUI. OnGUI shows the rate while
 * ConstData.IsDrawAppearance is on.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    private float timePassed;
    private int m_FrameCount;
    private float m_FPS;
    public float fpsMeasuringDelta = 2.0f;
    /// <summary>
    /// Static, so the offer is made at most once per run across all ShowFPS instances.
    /// </summary>
    public static bool IsChangeRatio = false;

    void Start()
    {
        timePassed = 0f;
    }

    void Update()
    {
        m_FrameCount = m_FrameCount + 1;
        timePassed = timePassed + Time.deltaTime;

        if (timePassed > fpsMeasuringDelta)
        {
            // Average over the window just closed: 90 frames in 2.02 s give about 44.6 FPS.
            m_FPS = m_FrameCount / timePassed;

            timePassed = 0f;
            m_FrameCount = 0;

            #region 降低分辨率
            if (m_FPS < 30f && !IsChangeRatio)
            {
                // The flag is set even when another message is already showing, so that drop is
                // not offered again.
                if (!MessageUI.Instance)
                {
                    //提示是否使用低清分辨率
                    GameObject messageObj = MessageUI.CreateMessageUI(GameCache.GetInstance().TipsData[13].Desc, GameCache.GetInstance().TipsData[14].Desc);
                    messageObj.GetComponent<MessageUI>().myOnClickOk = OnClickOk;
                }
                IsChangeRatio = true;
            }

            #endregion
        }
    }

    /// <summary>
    /// 使用低清分辨率
    /// </summary>
    private void OnClickOk()
    {
        // Scales both sides to 60% in full screen and stores the scaled size in the account cache;
        // for example, 1920x1080 becomes 1152x648.
        Screen.SetResolution((int)(Screen.width * 0.6f), (int)(Screen.height * 0.6f), true);

        GameAccountCahche.GetInstance().GameCacheInfo.width = (int)(Screen.width * 0.6f);
        GameAccountCahche.GetInstance().GameCacheInfo.height = (int)(Screen.height * 0.6f);
    }

    void OnGUI()
    {
        if (!ConstData.IsDrawAppearance)
        {
            return;
        }

        GUIStyle myGUIStyle = new GUIStyle();
        myGUIStyle.normal.background = null;    
        myGUIStyle.normal.textColor = new Color(1.0f, 0.5f, 0.0f);
        myGUIStyle.fontSize = 40;
        GUI.Label(new Rect((Screen.width / 2) - 60, 0, 200, 200), "FPS: " + (int)m_FPS, myGUIStyle);
    }
}
