/*
 * Runs the start screen. Awake fills in grade, experience, name and ad-button state from the
 * cached account, and advances or expires the current gift. It also scans skin data for anything
 * the player can now unlock but does not own yet, and shows the newText badge if so. Update
 * applies skin changes it detects by polling. It also lets the player drag across RotArea to spin
 * the preview model. Button handlers open the settings or store prefabs beside this screen, start
 * a game after saving the name, or launch an ad-removal purchase. When the SDK flag is on, most
 * handlers also send tracking events.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartUI : MonoBehaviour{

    public Text _GradeName;
    public Text ExpValue;
    public GameObject newText;
    public Image _GradeImage;
    public Image _GradeExp;
    public Button _ADSBtn;
    public Button _SettingBtn;
    public Button _StartBtn;
    public Button _SkinBtn;
    public InputField _PlayerName;
    public static StartUI instance;
    public GameObject Other;
    public GameObject Player;
    public GameObject RotArea;
    public GameObject TimeGift;
    private string OldName;
    /// <summary>
    /// -1 differs from any real skin id, so the first Update always calls SetSkin.
    /// </summary>
    private int OldSkin = -1;
    public bool isNewLockSkin;
    private Camera UICamera;
    /// <summary>
    /// When the static field is unset, this looks the object up by name on each call without
    /// storing the result.
    /// </summary>
    public static StartUI Instance()
    {
        if(instance == null)
        {
            return GameObject.Find("UI_StartUI").GetComponent<StartUI>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        _ADSBtn.onClick.AddListener(OnClickADS);
        _SettingBtn.onClick.AddListener(OnClickSetting);
        _StartBtn.onClick.AddListener(OnClickStart);
        _SkinBtn.onClick.AddListener(OnClickSkin);
        Other = transform.Find("Other").gameObject;
        UICamera = transform.parent.Find("Camera").GetComponent<Camera>();
        #region 更新
        GradeData _data = GameCache.GetInstance().GradeData[GameAccountCahche.GetInstance().GameCacheInfo.CurGrading];
        _GradeName.text = _data.Name;
        _GradeName.color = ConstData.HexToColor(_data.ExpColor);
        ExpValue.text = GameAccountCahche.GetInstance().GameCacheInfo.CurGradingExp.ToString() + " / " + _data.ValueMax.ToString();
        // The cast avoids integer division. For example, 30 experience of a 120 maximum fills 0.25
        // of the bar.
        _GradeExp.fillAmount = (float)GameAccountCahche.GetInstance().GameCacheInfo.CurGradingExp/ _data.ValueMax;
        _GradeExp.color = ConstData.HexToColor(_data.ExpColor);
        _PlayerName.text = GameAccountCahche.GetInstance().GameCacheInfo.Name;
        OldName = _PlayerName.text;
        _GradeImage.sprite = Resources.Load(_data.Resource, typeof(Sprite)) as Sprite;
        _ADSBtn.gameObject.SetActive(GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS);
        // This layout change applies only when width divided by height equals exactly 0.75, for
        // example 1536 by 2048. Other screen shapes keep the prefab layout.
        if((float)Screen.width / Screen.height == 0.75f)
        {
            _StartBtn.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            _SkinBtn.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            _StartBtn.transform.localPosition = new Vector3(155f, -299.4f, 0);
            _SkinBtn.transform.localPosition = new Vector3(-144.64f, -299.4f, 0);
            GameObject.Find("Other/Title").GetComponent<RectTransform>().localPosition = new Vector3(-341, 160f, 0f);
        }
        #endregion
        #region 礼包
        if (GameAccountCahche.GetInstance().GameCacheInfo.IsFindGift)
        {
            // With no gift yet, only the first entry that the SpecialAwardsData enumeration yields
            // is used, because of the break. The timer widget is shown only if that gift counts
            // down.
            if (GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo == null)
            {
                foreach (var item in GameCache.GetInstance().SpecialAwardsData.Values)
                {
                    GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo = new GameCacheInfo.GiftInfo();
                    GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.Init(item);

                    if (GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.Type == GameCacheInfo.GiftInfo.UnLockType.CountDown)
                    {
                        TimeGift.SetActive(true);
                        TimeGift.GetComponent<ActivityUI>().Init();
                    }
                    break;
                }
            }
            else
            {
                // The tip message is shown once. Clearing IsShowTips keeps it from appearing again
                // on later visits, and the MessageUI check prevents a second copy.
                if (GameAccountCahche.GetInstance().GameCacheInfo.IsShowTips)
                {
                    newText.SetActive(true);
                    if (!MessageUI.Instance)
                    {
                        MessageUI.CreateMessageUI(GameCache.GetInstance().TipsData[15].Desc, GameCache.GetInstance().TipsData[16].Desc);
                    }
                    GameAccountCahche.GetInstance().GameCacheInfo.IsShowTips = false;
                }

                if (GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.Type == GameCacheInfo.GiftInfo.UnLockType.CountDown)
                {
                    // Seconds left until the gift's FinishTime, both in UTC. Zero or less means
                    // the countdown has finished.
                    double _timeLast = (GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.FinishTime - DateTime.UtcNow).TotalSeconds;
                    if (_timeLast <= 0)
                    {
                        GameAccountCahche.GetInstance().GameCacheInfo.UnLockGiftList.Add(GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.SkinID);
                        // On expiry, the gift's skin is added to UnLockGiftList and the next gift
                        // id is tried. If that id is missing from SpecialAwardsData, the gift
                        // chain ends: CurGiftInfo becomes null and IsFindGift becomes false.
                        int _id = GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.GrifID + 1;
                        if (GameCache.GetInstance().SpecialAwardsData.ContainsKey(_id))
                        {
                            GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.Init(GameCache.GetInstance().SpecialAwardsData[_id]);
                            if (GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.Type == GameCacheInfo.GiftInfo.UnLockType.CountDown)
                            {
                                TimeGift.SetActive(true);
                                TimeGift.GetComponent<ActivityUI>().Init();
                            }
                            else
                            {
                                TimeGift.SetActive(false);
                            }
                        }
                        else
                        {
                            GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo = null;
                            GameAccountCahche.GetInstance().GameCacheInfo.IsFindGift = false;
                            newText.SetActive(false);
                        }
                        newText.SetActive(true);
                        if (!MessageUI.Instance)
                        {
                            MessageUI.CreateMessageUI(GameCache.GetInstance().TipsData[15].Desc, GameCache.GetInstance().TipsData[16].Desc);
                        }
                        GameAccountCahche.GetInstance().GameCacheInfo.IsShowTips = false;
                    }
                    else
                    {
                        // Stores the remaining time before ActivityUI.Init runs. For example, a
                        // FinishTime 90 seconds ahead gives LastNum 90.
                        GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.LastNum = (GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.FinishTime - DateTime.UtcNow).TotalSeconds;
                        TimeGift.SetActive(true);
                        TimeGift.GetComponent<ActivityUI>().Init();
                    }
                }
                else
                {
                    TimeGift.SetActive(false);
                }
            }
        }
        else
        {
            TimeGift.SetActive(false);
        }
        #endregion
        #region 是否有新解锁皮肤
        int _Exp = GameAccountCahche.GetInstance().GameCacheInfo.CurGradingExp;
        int _Gold = GameAccountCahche.GetInstance().GameCacheInfo.CurGold;
        int _AC = GameAccountCahche.GetInstance().GameCacheInfo.CurAchievement;
        // Reads SkinData by keys 1 through Count, so the keys need to be consecutive from 1.
        // UnlockType 2 compares experience, 1 compares gold and 4 compares achievement against
        // Num. Type 1 entries are then checked against SkinList and Type 2 against TailEffectList.
        // For example, Num 500 with 600 gold and an unowned Type 1 id sets isNewLockSkin.
        for (int i = 0; i < GameCache.GetInstance().SkinData.Count; i++)
        {
            SkinData _Data = GameCache.GetInstance().SkinData[i + 1];
            if (_Data.UnlockType == 2)
            {
                if (_Exp >= _Data.Num)
                {
                    if (_Data.Type == 1)
                    {
                        D.Log("StartUI段位满足条件，有新解锁皮肤：" + _Data.id);
                        if (!GameAccountCahche.GetInstance().GameCacheInfo.SkinList.Contains(_Data.id))
                        {
                            D.Log("StartUI解锁皮肤");
                            isNewLockSkin = true;
                        }
                    }
                    else if (_Data.Type == 2)
                    {
                        if (!GameAccountCahche.GetInstance().GameCacheInfo.TailEffectList.Contains(_Data.id))
                        {
                            D.Log("StartUI解锁特效");
                            isNewLockSkin = true;
                        }
                    }
                }
            }
            else if (_Data.UnlockType == 1)
            {
                if (_Gold >= _Data.Num)
                {
                    if (_Data.Type == 1)
                    {
                        D.Log("StartUI金币满足条件，有新解锁皮肤：" + _Data.id);
                        if (!GameAccountCahche.GetInstance().GameCacheInfo.SkinList.Contains(_Data.id))
                        {
                            D.Log("StartUI解锁皮肤");
                            isNewLockSkin = true;
                        }
                    }
                    else if (_Data.Type == 2)
                    {
                        if (!GameAccountCahche.GetInstance().GameCacheInfo.TailEffectList.Contains(_Data.id))
                        {
                            D.Log("StartUI解锁特效");
                            isNewLockSkin = true;
                        }
                    }
                }
            }
            else if (_Data.UnlockType == 4)
            {
                if (_AC >= _Data.Num)
                {
                    if (_Data.Type == 1)
                    {
                        D.Log("StartUI金币满足条件，有新解锁皮肤：" + _Data.id);
                        if (!GameAccountCahche.GetInstance().GameCacheInfo.SkinList.Contains(_Data.id))
                        {
                            D.Log("StartUI解锁皮肤");
                            isNewLockSkin = true;
                        }
                    }
                    else if (_Data.Type == 2)
                    {
                        if (!GameAccountCahche.GetInstance().GameCacheInfo.TailEffectList.Contains(_Data.id))
                        {
                            D.Log("StartUI解锁特效");
                            isNewLockSkin = true;
                        }
                    }
                }
            }
        }

        // Any skin freed by an expired gift timer also counts as a new unlock.
        if (GameAccountCahche.GetInstance().GameCacheInfo.UnLockGiftList.Count > 0)
        {
            D.Log("StartUI时间满足条件，有新解锁皮肤");
            isNewLockSkin = true;
        }

        if (isNewLockSkin)
        {
            newText.gameObject.SetActive(true);
        }
        #endregion
    }

    /// <summary>
    /// Replaces the first material of the preview model's SkinnedMeshRenderer with the current
    /// skin's material. The materials array is a copy in Unity, so it is edited and then assigned
    /// back. OldSkin is updated even when the node is missing, so a failed lookup is not retried
    /// every frame.
    /// </summary>
    private void SetSkin()
    {
        Transform _target = Player.transform.Find(ConstData.ModelSkin);
        if (_target)
        {
            SkinData _data = GameCache.GetInstance().SkinData[GameAccountCahche.GetInstance().GameCacheInfo.CurSkin];
            Material[] _maList = _target.GetComponent<SkinnedMeshRenderer>().materials;
            if (_maList.Length > 0)
            {
                _maList[0] = Resources.Load(_data.Resource, typeof(Material)) as Material;
                _target.GetComponent<SkinnedMeshRenderer>().materials = _maList;
            }
        }
        else
        {
            D.Log("预制体 " + transform.name + " 找到不到Skin节点");
        }
        OldSkin = GameAccountCahche.GetInstance().GameCacheInfo.CurSkin;
    }

    void Update()
    {
        // Typing one particular string into the name field turns the MyDebug display on. Any other
        // text turns it off.
        if(_PlayerName.text == "HAWK.IO.20180831")
        {
            MyDebug.isShow = true;
        }
        else
        {
            MyDebug.isShow = false;
        }
        if (OldSkin != GameAccountCahche.GetInstance().GameCacheInfo.CurSkin)
        {
            SetSkin();
        }

        // While the mouse button is held, a ray from the UI camera's world point is cast forward
        // 1000 units against the UI layer. The model rotates only if RotArea is among the hits.
        if (Input.GetMouseButton(0))
        {
            Vector3 _target = UICamera.ScreenToWorldPoint( Input.mousePosition);
            Ray ray = new Ray(_target,Vector3.forward);
            RaycastHit[] hitResult = Physics.RaycastAll(ray,1000f,LayerMask.GetMask("UI"));
            bool isFindTarget = false;
            for (int i = 0; i < hitResult.Length; ++i)
            {
                if (hitResult[i].collider.gameObject == RotArea.gameObject)
                {
                    isFindTarget = true;
                }
            }            
            if (isFindTarget)
            {
                OnClickRotArea();
            }
        }
    }

    void OnClickRotArea()
    {
        Vector3 _vec = Player.transform.localRotation.eulerAngles;
        // Horizontal mouse motion scales by 10 into yaw. For example, a Mouse X of 0.5 turns the
        // model by -5 degrees.
        _vec.y -= Input.GetAxis("Mouse X") * 10;
        Player.transform.localRotation =  Quaternion.Euler(_vec.x, _vec.y, _vec.z);
    }

    void OnClickADS()
    {
        SoundManage.GetInstance().PlaySound(this.gameObject, "Click1", false);
        Dictionary<string, string> tracelist = new Dictionary<string, string>();
        if (ConstData.IsUseSDK)
        {
            tracelist.Add("Click_NoAds", "AdsBtn");
            AppsFlyer.trackRichEvent("Click_NoAds", tracelist);

            // The purchase runs only when the SDK flag is on. Otherwise the button just plays the
            // click sound.
            Google_InApp_billing.Instatce.Pay("blockads1_0299", "0");
        }
    }

    void OnClickSetting()
    {
        if (ConstData.IsUseSDK)
        {
            Dictionary<string, string> tracelist = new Dictionary<string, string>();
            tracelist.Add("Click_Set", "SettingBtn");
            AppsFlyer.trackRichEvent("Click_Set", tracelist);
        }

        SoundManage.GetInstance().PlaySound(this.gameObject, "Click1", false);
        GameObject _OpenUI = Instantiate(Resources.Load("Prefab/UI_Setting")) as GameObject;
        if (_OpenUI)
        {
            D.Log("Set设置父亲");
            // The panel is parented beside this screen. Zeroing both offsets makes its rect match
            // its anchors.
            _OpenUI.transform.SetParent(gameObject.transform.parent);
            _OpenUI.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            _OpenUI.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            _OpenUI.transform.localScale = Vector3.one;
        }
    }

    void OnClickStart()
    {
        SoundManage.GetInstance().PlaySound(this.gameObject, "Click1", false);
        // A rename is tracked only when the new name differs from the loaded name and is not
        // empty.
        if (_PlayerName.text != OldName && 
            _PlayerName.text != string.Empty &&
            ConstData.IsUseSDK)
        {
            Dictionary<string, string> tracelist = new Dictionary<string, string>();
            tracelist.Add("SetName", _PlayerName.text);
            AppsFlyer.trackRichEvent("SetName", tracelist);
        }

        // An empty field falls back to the name loaded in Awake, so the saved Name is only empty
        // if it was empty before.
        if (_PlayerName.text == string.Empty)
            _PlayerName.text = OldName;
        GameAccountCahche.GetInstance().GameCacheInfo.Name = _PlayerName.text;
        WaitingUI.CreateWaitingUI(true, null);
        GameAccountCahche.GetInstance().Save();
        if (ConstData.IsUseSDK)
        {
            Dictionary<string, string> tracelist = new Dictionary<string, string>();
            tracelist.Add("Click_Start", "StartBtn");
            AppsFlyer.trackRichEvent("Click_Start", tracelist);
        }
        CreateGame.Instance.ShowOrHideAllPlayer(true);
        // Destroys the start screen only after the name is saved and all players are shown.
        Destroy(this.gameObject);
    }

    void OnClickSkin()
    {
        if (ConstData.IsUseSDK)
        {
            Dictionary<string, string> tracelist = new Dictionary<string, string>();
            tracelist.Add("Click_Skins", "SkinBtn");
            AppsFlyer.trackRichEvent("Click_Skins", tracelist);
        }

        // Other is hidden while the store is open. ShowStartUI shows it again.
        Other.SetActive(false);
        SoundManage.GetInstance().PlaySound(this.gameObject, "Click1", false);
        GameObject _OpenUI = Instantiate(Resources.Load("Prefab/UI_Store")) as GameObject;
        if (_OpenUI)
        {
            _OpenUI.transform.SetParent(gameObject.transform.parent);
            _OpenUI.transform.localScale = Vector3.one;
        }

        StoreUI.Instance().ShowStoreUI();
        // Opening the store counts as seeing the new unlocks, so the flag and badge are cleared.
        isNewLockSkin = false;
        if(newText.gameObject.activeSelf)
        {
            newText.gameObject.SetActive(false);
        }
    }

    public void ShowStartUI()
    {
        Other.SetActive(true);
    }

    /// <summary>
    /// Unlike ShowStartUI, which only re-enables Other, this deactivates the whole start screen.
    /// </summary>
    public void HideStartUI()
    {
        gameObject.SetActive(false);
    }
}
