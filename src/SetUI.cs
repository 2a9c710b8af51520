/*
 * Runs the settings panel, with a close button and an on/off pair of music toggle objects. Start
 * shows the toggle that matches the cached IsOpenMusic flag. SetPlayMusic and SetCloseMusic swap
 * the two toggle objects and then call OnSound, which flips the flag. OnSound keeps music and
 * sound effects switched together, and it sends tracking events when ConstData.IsUseSDK is set.
 * The static Instance points at the most recently awakened panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetUI : MonoBehaviour {

    public static SetUI Instance;
    public Button buttonClose;
    public Text version;
    public GameObject toggleOpen;
    public GameObject toggleClose;

    // Use this for initialization
    void Awake () {
        Instance = this;
        buttonClose.onClick.AddListener(OnClose);
        // The version label is cleared here and is not filled in elsewhere in this class.
        version.text = string.Empty;
    }
	
	void Start () {
        if(GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic)
        {
            toggleClose.SetActive(false);
            toggleOpen.SetActive(true);
        }
        else
        {
            toggleClose.SetActive(true);
            toggleOpen.SetActive(false);
        }
    }

    /// <summary>
    /// The click sound is requested before Destroy, which removes the whole panel object.
    /// </summary>
    public void OnClose()
    {
        SoundManage.GetInstance().PlaySound(this.gameObject, "Click1", false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Flips IsOpenMusic and IsOpenSound to the same value. When switching off, music and all
    /// sounds are stopped before the flags are cleared. When switching on, the flags are set first,
    /// then the background music and click sound are played.
    /// </summary>
    public void OnSound()
    {
        D.Log("Music Setting");
        if (GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic)
        {
            D.Log("Music close");
            SoundManage.GetInstance().StopMusic();
            SoundManage.GetInstance().StopAllSound();
            GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic = false;
            GameAccountCahche.GetInstance().GameCacheInfo.IsOpenSound = false;
            if(ConstData.IsUseSDK)
            {
                Dictionary<string, string> _TraceMusicInfo = new Dictionary<string, string>();
                _TraceMusicInfo.Add("Close_Music", "Close_Music_Sound");
                AppsFlyer.trackRichEvent("Close_Music", _TraceMusicInfo);
            }
        }
        else
        {
            D.Log("Music open");
            GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic = true;
            GameAccountCahche.GetInstance().GameCacheInfo.IsOpenSound = true;
            SoundManage.GetInstance().PlayMusic("BackGround_Game");
            SoundManage.GetInstance().PlaySound(this.gameObject, "Click1", false);
            if (ConstData.IsUseSDK)
            {
                Dictionary<string, string> _TraceMusicInfo = new Dictionary<string, string>();
                _TraceMusicInfo.Add("Open_Music", "Open_Music_Sound");
                AppsFlyer.trackRichEvent("Open_Music", _TraceMusicInfo);
            }
        }
    }

    /// <summary>
    /// Acts only while toggleOpen is visible, which Start uses to mean music is on. It then shows
    /// toggleClose and calls OnSound, which turns music off. The guard stops a repeated call from
    /// flipping the flag back.
    /// </summary>
    public void SetPlayMusic()
    {
        D.Log("SetPlayMusic");
        if (!toggleOpen.activeSelf)
            return;
        this.toggleOpen.SetActive(false);
        this.toggleClose.SetActive(true);
        OnSound();
    }

    /// <summary>
    /// Mirror of SetPlayMusic. It runs only while toggleClose is visible, switches the display to
    /// toggleOpen, and OnSound turns music back on.
    /// </summary>
    public void SetCloseMusic()
    {
        D.Log("SetCloseMusic");
        if (!toggleClose.activeSelf)
            return;
        this.toggleClose.SetActive(false);
        this.toggleOpen.SetActive(true);
        OnSound();
    }
}
