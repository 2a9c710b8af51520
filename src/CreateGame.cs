/*
 * Sets up the game scene in Start. It picks the current grade's map and a random start position
 * from the save and config tables, builds the map objects from a JSON file, and attaches
 * PathMoveManage to the "Scene" object. It then places the camera, creates and positions all
 * players, and hides them. StartGame later sets IsStartGame, which BaseAI waits for, and opens the
 * game UI. Escape opens the exit dialog.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏场景入口：生成地图、相机、玩家，开始游戏
/// </summary>
public class CreateGame : MonoBehaviour
{
    public static CreateGame Instance;

    public bool IsStartGame;

    /// <summary>
    /// 地图根节点 "Scene"
    /// </summary>
    public GameObject Scenes;

    /// <summary>
    /// 本局的出生位置配置
    /// </summary>
    public StartPositionData CurStartPosData;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        //当前段位的地图，随机一个出生位置
        GradeData grade = GameCache.GetInstance().GradeData[GameAccountCahche.GetInstance().GameCacheInfo.CurGrading];
        MapData map = GameCache.GetInstance().MapData[grade.MapID];
        List<int> posList = map.GetPosList();
        // Random.Range with ints excludes the maximum, so the index lies in [0, Count); an empty
        // position list throws.
        CurStartPosData = GameCache.GetInstance().StartPositionData[posList[Random.Range(0, posList.Count)]];

        //按配置生成地图
        TextAsset text = Resources.Load("Map/" + map.ConfigName) as TextAsset;
        foreach (Info info in JsonMapper.ToObject<List<Info>>(text.text))
        {
            ModelInfo.Create(info);
        }
        Scenes = GameObject.Find("Scene");
        Scenes.AddComponent<PathMoveManage>();

        Camera.main.transform.position = CurStartPosData.GetCameraPosition();
        Camera.main.transform.rotation = Quaternion.Euler(CurStartPosData.GetCameraRotation());

        // Players must exist before SetPos moves MainPlayer; they stay hidden until
        // ShowOrHideAllPlayer(true) is called.
        PlayerManage.GetInstance().InitAllPlayer();
        SetPos();
        ShowOrHideAllPlayer(false);

        Google_InApp_billing.Instatce.Init();
        SoundManage.GetInstance().PlayMusic("BackGround_Game");
    }

    private void Update()
    {
        // Checking ExitUI.Instance keeps repeated presses from stacking a second exit dialog.
        if (Input.GetKeyDown(KeyCode.Escape) && ExitUI.Instance == null)
        {
            ExitUI.CreateExitUI();
        }
    }

    /// <summary>
    /// 主角和相机回到出生位置
    /// </summary>
    public void SetPos()
    {
        PlayerManage.GetInstance().MainPlayer.transform.position = CurStartPosData.GetPlayerPosition();
        // Only the position is reset; the camera keeps the rotation set in Start.
        Camera.main.transform.position = CurStartPosData.GetCameraPosition();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        IsStartGame = true;
        GameUI.CreateGameUI();
    }

    /// <summary>
    /// 显示或隐藏所有玩家
    /// </summary>
    public void ShowOrHideAllPlayer(bool isShow)
    {
        PlayerManage.GetInstance().MainPlayer.gameObject.SetActive(isShow);
        for (int i = 0; i < PlayerManage.GetInstance().OtherPlayerList.Count; i++)
        {
            PlayerManage.GetInstance().OtherPlayerList[i].gameObject.SetActive(isShow);
        }
    }
}
