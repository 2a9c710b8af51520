// One test a job, driven through the game as the host drives it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts from the base constructor's Boot, with the start menu up and a fresh profile
/// in a new HOME; Dispose then fails the test if the captured console log contains "Exception".
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Tests tell which skin a model wears by the name of this material, "Skin_N" for skin N.
    /// </summary>
    static Material Skin(Transform model) => model.Find("Character/Character_mesh").GetComponent<SkinnedMeshRenderer>().materials[0];

    [Fact]
    public void Launch_LoadsTablesBehindBarAndTipsThenMenu()
    {
        // Boot(false) loads the loading scene without running up to the menu, so the load can be
        // watched frame by frame.
        Boot(false);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        // The tip on screen must be the text of one of the tips table's rows of type 1.
        Assert.Contains(Text("UI_Loading/Tips"), Tables.TipsData.Values.Where(t => t.Type == 1).Select(t => t.Desc));
        float fill = 0;
        // A frame is run after each check, and the loop stops when the active scene changes; the
        // bar must never go back, and the load must be done within 600 frames.
        for (int i = 0; SceneManager.GetActiveScene().name == "LoadScene"; i++, Engine.Frame())
        {
            float now = Find("UI_Loading/Loading").GetComponent<Image>().fillAmount;
            Assert.True(now >= fill && i < 600);
            fill = now;
        }
        // The bar ends full and the loader's index has reached the table count one frame before
        // Game becomes the active scene.
        Assert.Equal(1, fill);
        Assert.Equal(Tables.maxIdx, LoadSystemFile.GetInstance().Index);
        Engine.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(StartUI.instance);
    }

    [Fact]
    public void StartMenu_ShowsProfileAndTurnsPreviewOnDrag()
    {
        Text grade = Find(Menu + "Grade/GradeName").GetComponent<Text>();
        Assert.Equal("Bronze", grade.text);
        // Bronze is the color (205, 127, 50) on the 0-255 scale.
        Assert.Equal(new Color(205 / 255f, 127 / 255f, 50 / 255f, 1), grade.color);
        Assert.Equal("Grade_1", Find(Menu + "Grade/GradeImage").GetComponent<Image>().sprite.name);
        Assert.Equal("0 / 50", Text(Menu + "Grade/ExpValue"));
        Assert.StartsWith("Player", Profile.Name);
        Assert.Equal(Profile.Name, Find(Menu + "PlayerName").GetComponent<InputField>().text);
        Assert.Equal((8, 12), (Profile.CurTailEffect, Profile.CurMouthEffect));
        Assert.True(Find(Menu + "ADSBtn").activeSelf);
        Assert.Null(GameObject.Find(Menu + "SkinBtn/New"));
        Transform preview = Find("Canvas/UI_StartUI/Player").transform;
        Assert.Equal("Skin_1", Skin(preview).name);

        // With Mouse X at 1 and the button held, the frame at y = 100 leaves the preview at 0°;
        // the next frame at y = 1000 turns it to 350, which is -10°, since euler angles come back
        // in 0..360.
        Input.SetAxis("Mouse X", 1);
        Input.SetMouse(new Vector3(540, 100, 0), true);
        Engine.Frame();
        Assert.Equal(0, preview.localRotation.eulerAngles.y, 2);
        Input.SetMouse(new Vector3(540, 1000, 0), true);
        Engine.Frame();
        Assert.Equal(350, preview.localRotation.eulerAngles.y, 2);

        // The preview follows a skin change in the profile within one frame.
        Profile.CurSkin = 3;
        Engine.Frame();
        Assert.Equal("Skin_3", Skin(preview).name);

        // These profile changes are checked after NextMenu builds the menu again: 30 of 50 exp
        // gives "30 / 50" and a bar fill of 30 / 50 = 0.6.
        Profile.CurGradingExp = 30;
        Profile.IsShowADS = false;
        NextMenu();
        Assert.Equal("30 / 50", Text(Menu + "Grade/ExpValue"));
        Assert.Equal(0.6f, Find(Menu + "Grade/GradeExp").GetComponent<Image>().fillAmount, 3);
        Assert.Null(GameObject.Find(Menu + "ADSBtn"));
        Assert.True(Find(Menu + "SkinBtn/New").activeSelf);
    }

    [Fact]
    public void TimedGift_CountsDownThenUnlocksAndMovesOn()
    {
        Assert.Equal(1, Profile.CurGiftInfo.GrifID);
        Assert.Equal(6, Profile.CurGiftInfo.SkinID);
        // Two seconds in, both the countdown text and LastNum show 58 left, so gift 1 runs 60 s.
        Engine.Run(2);
        Assert.Equal("00:00:58", Text(Menu + "TimeGift/CountDown"));
        Assert.Equal(58, Profile.CurGiftInfo.LastNum);

        // A finish time one second in the past makes the next menu grant gift 1's skin 6, show the
        // message and the New mark, and start gift 2.
        Profile.CurGiftInfo.FinishTime = DateTime.UtcNow.AddSeconds(-1);
        NextMenu();
        Assert.Equal(new[] { 6 }, Profile.UnLockGiftList);
        Assert.Equal("Congratulations!", Text("Canvas/UI_Message(Clone)/Title"));
        Assert.True(Find(Menu + "SkinBtn/New").activeSelf);
        Assert.Equal(2, Profile.CurGiftInfo.GrifID);
        // One second into gift 2 the countdown reads 00:04:59, five minutes less one second.
        Engine.Run(1);
        Assert.Equal("00:04:59", Text(Menu + "TimeGift/CountDown"));
    }

    [Fact]
    public void Settings_OpenToggleClose()
    {
        AudioSource music = SoundManage.GetInstance().Music;
        Assert.True(music.isPlaying);
        // ToggleOpen switches music and sound off together and stops the playing music;
        // ToggleClose then takes its place.
        Click(Menu + "SettingBtn");
        Engine.Frame();
        Click("Canvas/UI_Setting(Clone)/ToggleOpen");
        Assert.False(music.isPlaying);
        Assert.False(Profile.IsOpenMusic);
        Assert.False(Profile.IsOpenSound);
        Assert.True(Find("Canvas/UI_Setting(Clone)/ToggleClose").activeSelf);
        Click("Canvas/UI_Setting(Clone)/CloseBtn");
        Engine.Frame();
        Assert.Null(GameObject.Find("Canvas/UI_Setting(Clone)"));

        // On the reopened panel only ToggleClose is active, because sound is off; GameObject.Find
        // returns active objects only, so it gives null for ToggleOpen.
        Click(Menu + "SettingBtn");
        Engine.Frame();
        Assert.Null(GameObject.Find("Canvas/UI_Setting(Clone)/ToggleOpen"));
        Click("Canvas/UI_Setting(Clone)/ToggleClose");
        Assert.True(music.isPlaying);
        Assert.True(Profile.IsOpenMusic);
        Assert.True(Profile.IsOpenSound);
        // A track that isn't there leaves the music without a clip; the next track still plays.
        SoundManage.GetInstance().PlayMusic("Nothing");
        SoundManage.GetInstance().PlayMusic("BackGround_Game");
        Assert.Equal("BackGround_Game", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SkinStore_TilesWearOwnedSkinAndTailThenReskinBots()
    {
        // Skin 3 is made owned before the store opens, so it can be worn; skin 2 stays unowned.
        Profile.SkinList.Add(3);
        Click(Menu + "SkinBtn");
        // While the store is open, the start menu is not found as an active object.
        Assert.Null(GameObject.Find(Menu));
        StoreUI store = StoreUI.Instance();
        // '&& s' drops tiles that test false, as destroyed objects do, so Single finds one tile
        // per id after the tiles are rebuilt.
        SkinItem Tile(int id) => store.skinItemParent.GetComponentsInChildren<SkinItem>().Single(s => s.id == id && s);
        Engine.Frame();
        // There are seven skin tiles: skin 1 is owned and has no mask, skin 2 is masked and shows
        // its price of 100, and skin 6 is labelled as the timed gift.
        Assert.Equal(7, store.skinItemParent.transform.childCount);
        Assert.False(Tile(1).theMask.gameObject.activeSelf);
        Assert.Equal("100", Tile(2).textbuyNum.text);
        Assert.True(Tile(2).theMask.gameObject.activeSelf);
        Assert.Equal("Timed gift", Tile(6).textbuyNum.text);

        // An unowned tile only previews its skin: skin 2 shows on the store's model while CurSkin
        // stays 1. An owned tile also sets CurSkin and reskins the player's own model.
        Program.Click(Tile(2).gameObject);
        Assert.Equal(1, Profile.CurSkin);
        Assert.Equal("Skin_2", Skin(store.selectSkin.transform.Find("Skin")).name);
        Program.Click(Tile(3).gameObject);
        Assert.Equal(3, Profile.CurSkin);
        Assert.Equal("Skin_3", Skin(store.selectSkin.transform.Find("Skin")).name);
        Assert.Equal("Skin_3", Skin(Main.transform).name);

        // The tail tab has four tiles; the owned tail 10 is worn at once, which gives the tail the
        // Tail_3 material.
        Profile.TailEffectList.Add(10);
        Click("Canvas/UI_Store(Clone)/TailBtn");
        Engine.Frame();
        Assert.Equal(4, store.skinItemParent.transform.childCount);
        Program.Click(Tile(10).gameObject);
        Assert.Equal(10, Profile.CurTailEffect);
        Assert.Equal("Tail_3", Main._TailObj.GetComponent<Renderer>().material.name);

        // Bot 0 is given skin 3, the player's skin, by hand; once the store closes, no bot wears
        // it.
        PM.OtherPlayerList[0].SetModelAppearance(new System.Collections.Generic.List<int> { 3 });
        Click("Canvas/UI_Store(Clone)/CloseBtn");
        Engine.Frame();
        Assert.Null(GameObject.Find("Canvas/UI_Store(Clone)"));
        Find(Menu);
        Assert.All(PM.OtherPlayerList, b => Assert.NotEqual("Skin_3", Skin(b.transform).name));
    }

    [Fact]
    public void RemoveAds_UnpaidAnswerChangesNothing()
    {
        // The purchase answer in this run is a failure, logged as BuyFail; the profile flag, the
        // button and the message box all stay as they were.
        Click(Menu + "ADSBtn");
        Engine.Frame();
        Assert.Contains("BuyFail", Log.ToString());
        Assert.True(Profile.IsShowADS);
        Assert.True(Find(Menu + "ADSBtn").activeSelf);
        Assert.False(MessageUI.Instance);
    }

    [Theory]
    [InlineData("Hawk")]
    [InlineData("")]
    public void StartMatch_SavesNameCountsDownThenPlays(string typed)
    {
        // An empty name keeps the profile's name. The chosen name is on disk as soon as Start is
        // clicked, before any frame runs.
        string expected = typed == "" ? Profile.Name : typed;
        Find(Menu + "PlayerName").GetComponent<InputField>().text = typed;
        Click(Menu + "StartBtn");
        Assert.Equal(expected, Saved.Name);
        Assert.True(Main.gameObject.activeSelf);
        Assert.All(PM.OtherPlayerList, b => Assert.True(b.gameObject.activeSelf));
        Assert.True(Find("Canvas/UI_Waiting(Clone)/StartObj").activeSelf);
        Assert.Equal("5", Text("Canvas/UI_Waiting(Clone)/Time"));
        // The countdown starts at 5. At 4.9 s the match has not started, though the player's name
        // is already set; by 5.1 s it has, and the game panel has replaced the waiting panel.
        Engine.Run(4.9f);
        Assert.False(CreateGame.Instance.IsStartGame);
        Assert.Equal(expected, Main._CurName);
        Engine.Run(0.2f);
        Assert.True(CreateGame.Instance.IsStartGame);
        Assert.Null(GameObject.Find("Canvas/UI_Waiting(Clone)"));
        Find("Canvas/UI_Game(Clone)");
    }

    [Fact]
    public void Play_MovesEatsWithPopupAndSoundFadesBuildingTagsFollow()
    {
        StartMatch();
        ParkBots();
        Material[] Building() => Find("Scene/Building/Building").GetComponent<MeshRenderer>().materials;
        // At the start every material of the building is HuiSheBanTouMaterial.
        Assert.All(Building(), m => Assert.Equal("HuiSheBanTouMaterial", m.name));

        // Walking forward, the first bite comes within a second and gives 2 exp, a "+2" popup and
        // the Bite sound.
        Input.SetAxis("Vertical", 1);
        RunUntil(() => Main._CurExp > 0, 1);
        Assert.Equal(2, Main._CurExp);
        Assert.Equal("+2", All<ExpTipsUI>().Single().Exp.text);
        Assert.Contains(SoundManage.GetInstance().SoundList, s => s.Name == "Bite" && s.Sound.isPlaying);
        // Half a second later the player is 3 to 4 units forward, moving at exactly
        // PlayerControl's speed along z, and the building's materials have become Building_Wall
        // and Building_Roof.
        Engine.Run(0.5f);
        Assert.InRange(Main.transform.position.z, 3, 4);
        Assert.Equal(PlayerControl.Instance.speed, Main.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(new[] { "Building_Wall", "Building_Roof" }, Building().Select(m => m.name));

        Input.SetAxis("Vertical", 0);
        // The press is held for one frame at (540, 960) and then moved 180 px left; within 0.3 s,
        // x drops by more than 1.
        Input.SetMouse(new Vector3(540, 960, 0), true);
        Engine.Frame();
        Input.SetMouse(new Vector3(540 - 180, 960, 0), true);
        float x = Main.transform.position.x;
        Engine.Run(0.3f);
        Assert.True(Main.transform.position.x < x - 1);
        // Releasing the button ends the drag before the next check.
        Input.SetMouse(Vector3.zero, false);
        Engine.Frame();
        // Only the walk area counts as ground under the player, not a flat object lying on it.
        GameObject mat = new GameObject("Mat");
        mat.AddComponent<BoxCollider>().size = new Vector3(4, 0.1f, 4);
        mat.transform.position = Main.transform.position;
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        // With the Mat collider under the player, the sideways speed is still speed times
        // CompensationValue.
        Assert.Equal(PlayerControl.Instance.speed * PlayerControl.Instance.CompensationValue, Main.GetComponent<Rigidbody>().velocity.x, 3);
        Input.SetAxis("Horizontal", 0);
        UnityEngine.Object.Destroy(mat);
        Engine.Frame();

        // The name tag sits at the head point's screen position, with z set to 0.
        Vector3 head = Camera.main.WorldToScreenPoint(Main.transform.Find("HeadPath").position);
        Assert.Equal(new Vector3(head.x, head.y, 0), Main.NameObj.transform.position);
        // While far away, every bot's mark is fully shown and points from the screen centre toward
        // that bot within 0.01; a bot put at (3, 0, 3) from the player hides its mark.
        Assert.All(PM.OtherPlayerList, b => Assert.Equal(1, ((OtherPlayer)b).MarkObj.GetComponent<CanvasGroup>().alpha));
        Vector3 toBot = Camera.main.WorldToScreenPoint(PM.OtherPlayerList[0].transform.position) - new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Assert.True((new Vector3(toBot.x, toBot.y, 0).normalized - ((OtherPlayer)PM.OtherPlayerList[0]).MarkObj.transform.up).magnitude < 0.01f);
        PM.OtherPlayerList[0].transform.position = Main.transform.position + new Vector3(3, 0, 3);
        Engine.Frame();
        Assert.Equal(0, ((OtherPlayer)PM.OtherPlayerList[0]).MarkObj.GetComponent<CanvasGroup>().alpha);

        // The first path mover holds one target. Destroying it empties the list within 0.1 s, and
        // a new active target appears within 8 s.
        CheckPathMove moving = PathMoveManage.Instance.CheckPathMoveList[0];
        Assert.Single(moving.TargetList);
        UnityEngine.Object.Destroy(moving.TargetList[0]);
        Engine.Run(0.1f);
        Assert.Empty(moving.TargetList);
        RunUntil(() => moving.TargetList.Count > 0, 8);
        Assert.True(moving.TargetList.Single().activeInHierarchy);
    }

    [Fact]
    public void Bots_SpawnNamedSkinnedTypedAndMoveByType()
    {
        var bots = PM.OtherPlayerList.Cast<OtherPlayer>().ToList();
        // There is one bot of each of the four AI types, compared as sorted type names.
        Assert.Equal(new[] { "AchievementAI", "ExploreAI", "MurderAI", "SocialAI" }, bots.Select(b => b.GetComponent<BaseAI>().GetType().Name).OrderBy(n => n));
        var names = Tables.NameData.Values;
        // A valid bot name is any first name joined to any last name from the name table, or
        // either part alone.
        var possible = names.SelectMany(n => names.Select(l => n.FirstName + l.LastName).Append(n.FirstName).Append(n.LastName)).ToList();
        Assert.All(bots, b =>
        {
            Assert.Contains(b._CurName, possible);
            Assert.NotEqual("Skin_1", Skin(b.transform).name);
            // Bots start within 20 units of the origin on x and z, and none wears the default
            // Skin_1.
            Assert.InRange(b.transform.position.x, -20, 20);
            Assert.InRange(b.transform.position.z, -20, 20);
        });
        StartMatch();
        var before = bots.Select(b => b.transform.position).ToList();
        // Every bot has moved 0.5 s after the match starts.
        Engine.Run(0.5f);
        Assert.All(bots, b => Assert.NotEqual(before[bots.IndexOf(b)], b.transform.position));
        Vector3 Goal<T>() => bots.Single(b => b.GetComponent<T>() != null).GetComponent<BaseAI>().navMesh.destination;
        // SocialAI heads for a point 3 units from the player on the ground plane, with y ignored.
        Vector3 social = Goal<SocialAI>() - Main.transform.position;
        Assert.Equal(3, new Vector2(social.x, social.z).magnitude, 2);
        // AchievementAI heads exactly for an edible object from the Map/Factory config whose ExpId
        // is at most 2.
        Vector3 food = Goal<AchievementAI>();
        var map = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<Info>>(Resources.Load<TextAsset>("Map/Factory").text);
        Assert.Contains(map, m => m.IsEat && m.ExpId <= 2 && (float)m.PosX == food.x && (float)m.PosZ == food.z);

        // With the bots parked, only MurderAI is switched back on and given 20 exp. With the
        // player 4 units away and another bot 6 away, its goal is the player's x and z.
        ParkBots();
        OtherPlayer murder = bots.Single(b => b.GetComponent<MurderAI>());
        murder._CurExp = 20;
        murder.GetComponent<BaseAI>().isAlive = true;
        Engine.Frame();
        Main.transform.position = murder.transform.position + new Vector3(4, 0, 0);
        bots.First(b => b != murder).transform.position = murder.transform.position + new Vector3(0, 0, 6);
        Engine.Frame();
        Assert.Equal((Main.transform.position.x, Main.transform.position.z), (Goal<MurderAI>().x, Goal<MurderAI>().z));

        // A role prefab without a CapsuleCollider still gives a bot; with no ground near the player it starts at the player's start.
        UnityEngine.Object.Destroy(Resources.Load<GameObject>("Model/Role_1").GetComponent<CapsuleCollider>());
        // The frame lets the Destroy take effect before a bot is built from the prefab.
        Engine.Frame();
        OtherPlayer extra = OtherPlayer.CreateOtherPlayer(Tables.ModelData[1], Tables.BotAIData[1]);
        Assert.InRange(extra.transform.position.x, -20, 20);
        Assert.Null(extra.GetComponent<CapsuleCollider>());
        Find("Scene/Map").SetActive(false);
        extra = OtherPlayer.CreateOtherPlayer(Tables.ModelData[1], Tables.BotAIData[1]);
        Assert.Equal(CreateGame.Instance.CurStartPosData.GetPlayerPosition(), extra.transform.position);
    }

    [Fact]
    public void Death_BiggerBotEatsPlayerWhoComesBackAtRebornPoint()
    {
        StartMatch();
        ParkBots();
        // The player is moved to (-20, 0, -30), and bot 0 gets 100 exp, far more than the player,
        // so it can eat them.
        Main.transform.position = new Vector3(-20, 0, -30);
        BasePlayer killer = PM.OtherPlayerList[0];
        killer._CurExp = 100;
        Engine.Run(0.6f);
        // Bounced off a bigger food and eaten before the bounce's 0.4 s are over.
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.2f);
        // An active food of ExpId 4 is set at the player's middle probe on the ground. One frame
        // later the player moves backward (z velocity below 0), and the food is moved away to (40,
        // 0, -40).
        GameObject food = All<ModelInfo>().First(m => m.ExpId == 4 && m.gameObject.activeSelf).gameObject;
        food.transform.position = new Vector3(Mouth(Main).x, 0, Mouth(Main).z);
        Engine.Frame();
        Input.SetAxis("Vertical", 0);
        food.transform.position = new Vector3(40, 0, -40);
        Assert.True(Main.GetComponent<Rigidbody>().velocity.z < 0);
        // gap is the horizontal offset from the killer's mouth to the player, so shifting the
        // killer by it puts its mouth on the player; its AI runs for that one frame only.
        Vector3 gap = Main.transform.position - Mouth(killer);
        killer.transform.position += new Vector3(gap.x, 0, gap.z);
        killer.GetComponent<BaseAI>().isAlive = true;
        Engine.Frame();
        killer.GetComponent<BaseAI>().isAlive = false;
        Assert.False(Main.gameObject.activeSelf);
        Assert.Equal(1, Main.DeadNum);
        // The killer gains role 1's EatenExp from the role table on top of its 100.
        Assert.Equal(100 + Tables.RoleData[1].EatenExp, killer._CurExp);
        Assert.True(Find("Canvas/UI_Waiting(Clone)/DeadObj").activeSelf);
        Assert.Equal(killer._CurName, Text("Canvas/UI_Waiting(Clone)/DeadObj/KillerName"));
        Assert.Equal("You were eaten by", Text("Canvas/UI_Waiting(Clone)/DeadObj/KilledTips"));
        // The camera's AudioListener stays on while the player is dead.
        Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
        // Rebirth comes 5 s after death: not at 4.9 s, but by 5.1 s, by which time the waiting
        // panel is gone.
        Engine.Run(4.9f);
        Assert.False(Main.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(Main.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Canvas/UI_Waiting(Clone)"));
        Vector3 p = Main.transform.position;
        // The new position, written as "x,y,z" under the invariant culture the harness sets, must
        // be one of the map's '|'-separated reborn points.
        Assert.Contains(Tables.MapData[1].RebornPosition.Split('|'), r => r == $"{p.x},{p.y},{p.z}");
        // The player then stays put for a second without input and walks again once Vertical is
        // held.
        Engine.Run(1);
        Assert.Equal(p, Main.transform.position);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        Assert.True(Main.transform.position.z > p.z + 1);
    }

    /// <summary>
    /// Reads the ad video's private IsLoaded flag by reflection.
    /// </summary>
    static bool VideoLoaded => (bool)typeof(ADSVideo).GetField("IsLoaded", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ADSVideo.Instance);

    [Fact]
    public void Hud_TimeKillsDeathsRanksAndVideoAt30s()
    {
        StartMatch();
        ParkBots();
        Engine.Run(1);
        // One second in, the clock reads 01:59, so a match runs two minutes.
        Assert.Equal("01:59", Text("Canvas/UI_Game(Clone)/Time"));
        // Bots get 10, 20, 30 and 40 exp and the player 5. A rank row reads rank, '.', exp, " pts
        // ", name, so the 40-exp bot gives "1.40 pts", the 20-exp bot "3.20 pts", and the player,
        // fifth, "5.5 pts" in its own row.
        for (int i = 0; i < 4; i++) PM.OtherPlayerList[i]._CurExp = 10 * (i + 1);
        Main._CurExp = 5;
        Main.EatPlayerNum = 2;
        Main.DeadNum = 1;
        Engine.Run(0.1f);
        Assert.Equal("2", Text("Canvas/UI_Game(Clone)/KillNum"));
        Assert.Equal("1", Text("Canvas/UI_Game(Clone)/DeadNum"));
        Assert.Equal("1.40 pts " + PM.OtherPlayerList[3]._CurName, Text("Canvas/UI_Game(Clone)/Rank/No1"));
        Assert.Equal("3.20 pts " + PM.OtherPlayerList[1]._CurName, Text("Canvas/UI_Game(Clone)/Rank/No3"));
        Assert.Equal("5.5 pts " + Main._CurName, Text("Canvas/UI_Game(Clone)/Rank/NoSelfObj/NoSelf"));
        // At 35 exp the player ranks second, and the separate self row is hidden.
        Main._CurExp = 35;
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("Canvas/UI_Game(Clone)/Rank/NoSelfObj"));

        // With fixedTime set to 32, the video is not loaded a second later, but it is after two.
        GameUI.Instance.TC.fixedTime = 32;
        Engine.Run(1);
        Assert.False(VideoLoaded);
        Engine.Run(1);
        Assert.True(VideoLoaded);
    }

    [Fact]
    public void GameOver_RanksScoresGradesSavesAndContinues()
    {
        StartMatch();
        ParkBots();
        // With 50 exp and 2 kills, fixedTime is set to 31 for a second, then to 1 so that the
        // match ends within 1.1 s.
        Main._CurExp = 50;
        Main.EatPlayerNum = 2;
        GameUI.Instance.TC.fixedTime = 31;
        Engine.Run(1);
        GameUI.Instance.TC.fixedTime = 1;
        Engine.Run(1.1f);
        Assert.False(CreateGame.Instance.IsStartGame);
        Assert.Null(GameObject.Find("Canvas/UI_Game(Clone)"));
        // There are five result rows. The player's comes first and is the only one with its
        // background on, showing rank "1", exp "50<size=38> pts</size>" and score 70.
        NoIconUI[] rows = Find("Canvas/UI_GameEnd(Clone)/Scroll View/Content").GetComponentsInChildren<NoIconUI>();
        Assert.Equal(5, rows.Length);
        Assert.Equal(new[] { true, false, false, false, false }, rows.Select(r => r.Bg.activeSelf));
        Assert.Equal(new[] { "1", Main._CurName, "50<size=38> pts</size>", "70" }, new[] { rows[0].Rank.text, rows[0].Name.text, rows[0].Exp.text, rows[0].Score.text });
        // The score of 70 is added to a grade exp of 0, which passes grade 1's 50, so the grade is
        // 2 both in memory and in the saved file.
        Assert.Equal(70, Profile.CurGradingExp);
        Assert.Equal(2, Profile.CurGrading);
        Assert.Equal(70, Saved.CurGradingExp);
        Assert.Equal(2, Saved.CurGrading);

        // Continue shows a reward video, which is logged, then leads back to a menu that shows
        // Silver.
        Click("Canvas/UI_GameEnd(Clone)/ContinueBtn");
        Assert.Contains("reward video shown", Log.ToString());
        RunUntil(() => StartUI.instance);
        Assert.Equal("Silver", Text(Menu + "Grade/GradeName"));
    }

    [Fact]
    public void Exit_EscapeOpensDialogNoClosesYesSavesAndQuits()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Find("Canvas/UI_Exit(Clone)");
        // A second Escape while the dialog is open still leaves only one ExitUI; No removes it
        // without quitting.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Single(All<ExitUI>());
        Click("Canvas/UI_Exit(Clone)/NoBtn");
        Engine.Frame();
        Assert.Empty(All<ExitUI>());
        Assert.False(Engine.HasQuit);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        // The name set just before Yes is found in the saved file, so quitting saves the profile.
        Profile.Name = "Zed";
        Click("Canvas/UI_Exit(Clone)/YesBtn");
        Assert.True(Engine.HasQuit);
        Assert.Equal("Zed", Saved.Name);
    }

    [Fact]
    public void LowFrameRate_OffersLowerResolutionKeptForNextLaunch()
    {
        // At 20 fps, 2.2 s is enough for the low frame rate offer. Confirming sets and records 648
        // x 1152, and the message is gone 4.5 s later.
        Engine.FrameRate = 20;
        Engine.Run(2.2f);
        Assert.Equal("Low Frame Rate", Text("Canvas/UI_Message(Clone)/Title"));
        Click("Canvas/UI_Message(Clone)/ConfirmBtn");
        Engine.Frame();
        Assert.Equal((648, 1152), (Screen.width, Screen.height));
        Assert.Equal((648, 1152), (Profile.width, Profile.height));
        Engine.Run(4.5f);
        Assert.False(MessageUI.Instance);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        // Quitting saves that size; Boot starts again in the same HOME, and one frame after the
        // menu the screen is 648 x 1152 again.
        Click("Canvas/UI_Exit(Clone)/YesBtn");
        Boot();
        Engine.Frame();
        Assert.Equal((648, 1152), (Screen.width, Screen.height));
    }

    [Fact]
    public void Profile_NameSkinsGradeSettingsAndGiftSurviveRestart()
    {
        // Grade, exp, owned skin, worn skin and sound off are all set before the match start,
        // which saves them with the name Hawk.
        Profile.CurGrading = 2;
        Profile.CurGradingExp = 60;
        Profile.SkinList.Add(3);
        Profile.CurSkin = 3;
        Click(Menu + "SettingBtn");
        Engine.Frame();
        Click("Canvas/UI_Setting(Clone)/ToggleOpen");
        DateTime giftEnd = Profile.CurGiftInfo.FinishTime;
        StartMatch("Hawk");

        Boot();
        Assert.Equal("Hawk", Find(Menu + "PlayerName").GetComponent<InputField>().text);
        Assert.Equal("Silver", Text(Menu + "Grade/GradeName"));
        // Grade 2 needs 200 exp, so 60 reads "60 / 200".
        Assert.Equal("60 / 200", Text(Menu + "Grade/ExpValue"));
        Assert.Equal("Skin_3", Skin(Find("Canvas/UI_StartUI/Player").transform).name);
        Assert.Contains(3, Profile.SkinList);
        Assert.False(Profile.IsOpenMusic || Profile.IsOpenSound);
        // With music off after the restart, the music source is either missing or not playing.
        Assert.False(SoundManage.GetInstance().Music && SoundManage.GetInstance().Music.isPlaying);
        Assert.Equal(1, Profile.CurGiftInfo.GrifID);
        // The gift is still gift 1, with the same finish time to within a second, so its countdown
        // carries on from the saved time.
        Assert.Equal(giftEnd, Profile.CurGiftInfo.FinishTime, TimeSpan.FromSeconds(1));
        Engine.Run(1);
        Assert.StartsWith("00:00:5", Text(Menu + "TimeGift/CountDown"));
    }

    [Fact]
    public void MapConfig_ObjectsRebuiltFromTheirSavedConfigs()
    {
        // A path point at (1, 2, 3) is added to the first food's path list, so its config carries
        // a path entry.
        ModelInfo food = Find("Scene/Food").GetComponentsInChildren<ModelInfo>()[0];
        var point = new GameObject("Point");
        point.transform.position = new Vector3(1, 2, 3);
        food.PathList.Add(point.transform);
        GameObject scene = Find("Scene");
        // The snapshot records parent name, name, position, scale, IsEat and ExpId for every
        // ModelInfo, inactive ones too, in hierarchy order; the configs are then written as JSON.
        var before = scene.GetComponentsInChildren<ModelInfo>(true).Select(m => (m.transform.parent.name, m.name, m.transform.position, m.transform.localScale, m.IsEat, m.ExpId)).ToList();
        string saved = LitJson.JsonMapper.ToJson(scene.GetComponentsInChildren<ModelInfo>(true).Select(m => m.GetModelConfig()).ToList());

        UnityEngine.Object.Destroy(scene);
        UnityEngine.Object.Destroy(point);
        // One frame makes both Destroy calls take effect, so the rebuilt Scene is the only one
        // Find sees.
        Engine.Frame();
        foreach (Info info in LitJson.JsonMapper.ToObject<System.Collections.Generic.List<Info>>(saved)) ModelInfo.Create(info);
        var after = Find("Scene").GetComponentsInChildren<ModelInfo>(true).Select(m => (m.transform.parent.name, m.name, m.transform.position, m.transform.localScale, m.IsEat, m.ExpId)).ToList();
        // The rebuilt objects match in the same order, and the food's path point comes back at (1,
        // 2, 3) even though the original point was destroyed.
        Assert.Equal(before, after);
        Assert.Equal(new Vector3(1, 2, 3), Find("Scene/Food").GetComponentsInChildren<ModelInfo>()[0].PathList.Single().position);
        // An unknown model name gives null and writes an ERROR line to the log.
        Assert.Null(ModelInfo.Create(new Info { ModelName = "Nothing" }));
        Assert.Contains("ERROR", Log.ToString());

        // Start configs keep '.' decimals on a device whose culture writes decimals with ','.
        var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        System.Globalization.CultureInfo.CurrentCulture = comma;
        // "0,30.5,-30" is read with ',' between the fields and '.' as the decimal point, giving
        // (0, 30.5, -30) even under this culture.
        Assert.Equal(new Vector3(0, 30.5f, -30), new StartPositionData { CameraPosition = "0,30.5,-30" }.GetCameraPosition());
    }

    [Fact]
    public void DebugSwitch_DebugNameTurnsDebugLoggingOn()
    {
        InputField name = Find(Menu + "PlayerName").GetComponent<InputField>();
        Click(Menu + "SettingBtn");
        // The settings button does not log the debug line before the debug name is typed.
        Assert.DoesNotContain("Set设置父亲", Log.ToString());
        // Typing this exact name turns MyDebug.isShow on within a frame, after which the settings
        // button logs the line; any other name turns it off again.
        name.text = "HAWK.IO.20180831";
        Engine.Frame();
        Assert.True(MyDebug.isShow);
        Click(Menu + "SettingBtn");
        Assert.Contains("Set设置父亲", Log.ToString());
        name.text = "Hawk";
        Engine.Frame();
        Assert.False(MyDebug.isShow);
    }
}
