// The rules the jobs rest on: branches and error paths, related cases grouped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// Text of the newest ExpTipsUI as Meet saw it right after contact, or null when no tip exists
    /// yet; the kill-streak test reads it after each Meet.
    /// </summary>
    string tip;

    // The player runs (up the empty lane x = -20) into a target put in its mouth: eaten, bounced off or passed.
    string Meet(GameObject target)
    {
        Main.transform.position = new Vector3(-20, 0, -30);
        Input.SetAxis("Vertical", 1);
        // Running forward for 0.2 s first gives a positive z velocity, so a negative z after the
        // contact frame can only come from being pushed back.
        Engine.Run(0.2f);
        Vector3 m = Mouth(Main);
        // The target keeps y = 0 instead of the mouth's height; only x and z are lined up.
        target.transform.position = new Vector3(m.x, 0, m.z);
        Engine.Frame();
        // The tip is read here, before the 0.5 s settle below can replace or remove it.
        tip = All<ExpTipsUI>().LastOrDefault()?.Exp.text;
        // Unity's overloaded bool makes a destroyed target count as false, so destroyed and
        // deactivated both read as "eat".
        string r = !target || !target.activeSelf ? "eat" : Main.GetComponent<Rigidbody>().velocity.z < 0 ? "bounce" : "pass";
        Input.SetAxis("Vertical", 0);
        // Survivors are parked at x = 40, which Food skips, so later calls cannot pick them up
        // again.
        if (target) target.transform.position = new Vector3(40, 0, -40);
        Engine.Run(0.5f);
        return r;
    }

    /// <summary>
    /// First throws when no matching item is left, which fails the test instead of passing a null
    /// on.
    /// </summary>
    static GameObject Food(int expId) => All<ModelInfo>().First(m => m.ExpId == expId && m.gameObject.activeSelf && m.transform.position.x < 40).gameObject;

    [Fact]
    public void Levels_ExpBandsGiveLevelOutsideFallsBackToLast_GrowthOnlyUp()
    {
        StartMatch();
        ParkBots();
        // One frame is enough for the level to follow the new exp; the band edges are checked on
        // both sides: 19 gives 1, 20 gives 2.
        int LevelAt(int exp) { Main._CurExp = exp; Engine.Frame(); return Main._CurLevel; }
        Assert.Equal(1, LevelAt(19));
        Assert.Equal(2, LevelAt(20));
        Assert.Equal(3, LevelAt(60));
        // Growth takes longer than a frame, so the size, mass, speed and camera values at level 3
        // are read after 0.6 s.
        Engine.Run(0.6f);
        Assert.Equal(1.6f, Main.transform.localScale.x, 3);
        Assert.Equal(1.6f, Main.GetComponent<Rigidbody>().mass, 3);
        Assert.Equal(6, PlayerControl.Instance.speed);
        Assert.Equal(12, Camera.main.orthographicSize, 3);
        // Falling back to level 2 leaves the scale at 1.6 even after waiting, so size never
        // shrinks.
        Assert.Equal(2, LevelAt(59));
        Engine.Run(0.6f);
        Assert.Equal(1.6f, Main.transform.localScale.x, 3);
        // Both a huge exp and a negative one land outside every band and give the last level, 6.
        Assert.Equal(6, LevelAt(100000));
        Assert.Equal(6, LevelAt(-1));
    }

    [Fact]
    public void EatOrBounce_FoodAndRivalsByLevel()
    {
        StartMatch();
        ParkBots();
        // Exp ends at 5 after eating one item of ExpId 2.
        Assert.Equal("eat", Meet(Food(2)));
        Assert.Equal(5, Main._CurExp);
        GameObject above = Food(3), far = Food(4);
        // An item of ExpId 3 neither is eaten nor stops the player, while ExpId 4 pushes it back.
        Assert.Equal("pass", Meet(above));
        Assert.Equal("bounce", Meet(far));
        Assert.True(above && far);
        GameObject small = Food(1);
        Main.transform.position = new Vector3(-20, 0, -30);
        Engine.Frame();
        // The offset puts the small item just against one probe of the eat area; one touch is
        // enough for a small item, and exp goes from 5 to 7.
        Vector3 brush = Main.transform.Find("EatArea/Probe_9").position + new Vector3(0.3f, -0.25f, 0.3f);
        small.transform.position = brush;
        Engine.Frame();
        Assert.False(small);
        Assert.Equal(7, Main._CurExp);
        // A large item (ExpId from EatID up) that only a few probes touch is not eaten.
        Tables.ExpData[ConstData.EatID] = new ExpData { id = ConstData.EatID, Level = 1, Exp = 50 };
        GameObject large = Food(1);
        large.GetComponent<ModelInfo>().ExpId = ConstData.EatID;
        large.transform.position = brush;
        Engine.Frame();
        Assert.True(large);
        Assert.Equal(7, Main._CurExp);
        large.transform.position = new Vector3(40, 0, -40);

        GameObject bot = PM.OtherPlayerList[0].gameObject;
        // A rival at the player's level bounces it; at exp 20 the player outranks it and the bite
        // adds 10, from 20 to 30.
        Assert.Equal("bounce", Meet(bot));
        Main._CurExp = 20;
        Assert.Equal("eat", Meet(bot));
        Assert.Equal(30, Main._CurExp);
        Assert.Equal(1, Main.EatPlayerNum);
    }

    [Fact]
    public void KillStreak_TipsClimbWithinKillTimeAndReset()
    {
        StartMatch();
        ParkBots();
        Main._CurExp = 20;
        // Waiting 0.6 s lets the growth to level 2 finish before any rival is met.
        Engine.Run(0.6f);
        var tips = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("eat", Meet(PM.OtherPlayerList[i].gameObject));
            tips.Add(tip);
        }
        // Three seconds without a kill lets the streak lapse, so the fourth bite starts again at
        // "Nice Bite!".
        Engine.Run(3);
        Assert.Equal("eat", Meet(PM.OtherPlayerList[3].gameObject));
        tips.Add(tip);
        Assert.Equal(new[] { "Nice Bite! +10", "Double Kill! +10", "Triple Kill! +10", "Nice Bite! +10" }, tips);
    }

    [Fact]
    public void BotDeath_EatenBotStopsThenRevivesWhereItWasAfter5s()
    {
        StartMatch();
        ParkBots();
        Main._CurExp = 20;
        BasePlayer bot = PM.OtherPlayerList[0];
        BaseAI ai = bot.GetComponent<BaseAI>();
        // The bot is marked alive first so the eat is seen to switch it off.
        ai.isAlive = true;
        Assert.Equal("eat", Meet(bot.gameObject));
        Assert.False(ai.isAlive);
        Assert.True(ai.navMesh.isStopped);
        Assert.Same(bot.gameObject, PM.eatOffObj.Single().obj);
        Vector3 where = bot.transform.position;
        // With Meet's own 0.7 s this is about 4.9 s after the bite, still before the revive;
        // RunUntil allows 0.4 s more.
        Engine.Run(4.2f);
        Assert.False(bot.gameObject.activeSelf);
        RunUntil(() => bot.gameObject.activeSelf, 0.4f);
        Assert.True(ai.isAlive);
        Assert.False(ai.navMesh.isStopped);
        Assert.Equal(where, bot.transform.position);
        Assert.Empty(PM.eatOffObj);
        // The name tag is only checked after one more frame past the revive.
        Engine.Frame();
        Assert.True(bot.NameObj && bot.NameObj.activeSelf);

        // A bot eaten while its agent is off the navmesh is still a bot, not the player.
        BasePlayer off = PM.OtherPlayerList[1];
        // With its agent disabled the bot still takes the bot death path: no player death count
        // and no waiting screen.
        off.GetComponent<BaseAI>().navMesh.enabled = false;
        Assert.Equal("eat", Meet(off.gameObject));
        Assert.Equal(0, Main.DeadNum);
        Assert.Null(GameObject.Find("Canvas/UI_Waiting(Clone)"));
        Assert.False(off.GetComponent<BaseAI>().isAlive);
        RunUntil(() => off.gameObject.activeSelf, 5);
        Assert.True(off.GetComponent<BaseAI>().isAlive);
    }

    [Fact]
    public void BotsEat_FoodUpToTheirLevelAndSmallerRivalsOnly()
    {
        StartMatch();
        ParkBots();
        BasePlayer eater = PM.OtherPlayerList[0], same = PM.OtherPlayerList[1], smaller = PM.OtherPlayerList[2];
        BaseAI ai = eater.GetComponent<BaseAI>();
        eater._CurExp = 20;
        same._CurExp = 20;
        Engine.Run(0.6f);
        // The AI runs for just the contact frame; it is switched off and its path cleared
        // afterwards so the eater stays at its mouth position for the next bite.
        bool Bite(GameObject target)
        {
            ai.isAlive = true;
            Vector3 m = Mouth(eater);
            target.transform.position = new Vector3(m.x, 0, m.z);
            Engine.Frame();
            ai.isAlive = false;
            ai.navMesh.ResetPath();
            bool eaten = !target || !target.activeSelf;
            if (target) target.transform.position = new Vector3(40, 0, -40);
            return eaten;
        }
        // At level 2 the eater takes food of ExpId 3 (exp 20 to 30) but not ExpId 4, and an equal
        // rival is refused.
        Assert.True(Bite(Food(3)));
        Assert.Equal(30, eater._CurExp);
        Assert.False(Bite(Food(4)));
        Assert.False(Bite(same.gameObject));
        Assert.True(Bite(smaller.gameObject));
        Assert.Equal(40, eater._CurExp);
        Assert.Equal(1, eater.EatPlayerNum);
        Assert.False(smaller.GetComponent<BaseAI>().isAlive);
    }

    [Theory]
    [InlineData(1, 190, true, 260, 3)]
    [InlineData(3, 99990, true, 100060, 3)]
    [InlineData(1, 44, false, 50, 1)]
    public void GameOver_ScoreByRankAndKillsAddsGradingExpAndGradesUp(int grade, int exp, bool first, int gradingExp, int newGrade)
    {
        // The expected rows give ranks 1 to 5 the scores 60, 36, 24, 14 and 6, with 2 kills
        // lifting the winner from 60 to 70. That score adds to the grading exp: 190 + 70 = 260
        // moves grade 1 to 3, 99990 + 70 stays at grade 3, and 44 + 6 = 50 keeps grade 1.
        Profile.CurGrading = grade;
        Profile.CurGradingExp = exp;
        Main._CurExp = first ? 50 : 0;
        Main.EatPlayerNum = first ? 2 : 0;
        for (int i = 0; i < 4; i++) PM.OtherPlayerList[i]._CurExp = first ? i + 1 : 10 * (i + 1);
        GameOverUI.CreateGameOverUI();
        NoIconUI[] rows = Find("Canvas/UI_GameEnd(Clone)/Scroll View/Content").GetComponentsInChildren<NoIconUI>();
        Assert.Equal(new[] { first ? "70" : "60", "36", "24", "14", "6" }, rows.Select(r => r.Score.text));
        // The highlighted row is the player's: first when it wins, last when all bots outscore it.
        Assert.True(rows[first ? 0 : 4].Bg.activeSelf);
        Assert.Equal(gradingExp, Profile.CurGradingExp);
        Assert.Equal(newGrade, Profile.CurGrading);
        Assert.Equal(newGrade, Saved.CurGrading);
    }

    [Theory]
    [InlineData("gold", 100, 2, false, true)]
    [InlineData("gold", 99, 2, false, false)]
    [InlineData("exp", 20, 3, false, true)]
    [InlineData("achievement", 10, 5, false, true)]
    [InlineData("gift", 0, 6, false, true)]
    [InlineData("gold", 200, 9, true, true)]
    [InlineData("exp", 60, 10, true, true)]
    [InlineData("gift", 0, 11, true, true)]
    public void Store_UnlocksByEachTypeAndGiftWithNewBadgeAndSave(string by, int value, int id, bool tail, bool unlocked)
    {
        // The first two rows set the gold threshold for skin 2: 100 unlocks it, 99 does not.
        if (by == "gold") Profile.CurGold = value;
        if (by == "exp") Profile.CurGradingExp = value;
        if (by == "achievement") Profile.CurAchievement = value;
        if (by == "gift") Profile.UnLockGiftList.Add(id);
        // Saving before the store opens lets the test compare the store's result with both the
        // live profile and the saved copy.
        GameAccountCahche.GetInstance().Save();
        Click(Menu + "SkinBtn");
        if (tail) Click("Canvas/UI_Store(Clone)/TailBtn");
        Engine.Frame();
        SkinItem tile = StoreUI.Instance().skinItemParent.GetComponentsInChildren<SkinItem>().Single(s => s.id == id);
        Assert.Equal(unlocked, tile.newText.activeSelf);
        Assert.Equal(!unlocked, tile.theMask.gameObject.activeSelf);
        Assert.Equal(unlocked, (tail ? Profile.TailEffectList : Profile.SkinList).Contains(id));
        Assert.Equal(unlocked, (tail ? Saved.TailEffectList : Saved.SkinList).Contains(id));
        // Pending gifts are cleared once the store has been opened, whether or not anything
        // unlocked.
        Assert.Empty(Profile.UnLockGiftList);
    }

    [Fact]
    public void Gift_CountdownOverTipsOnceNextMenuAndLastGiftEndsGifts()
    {
        // Cutting the countdown to 1 s lets 1.1 s finish it and raise the tips flag.
        Find("GiftObj").GetComponent<TimeControler>().fixedTime = 1;
        Engine.Run(1.1f);
        Assert.True(Profile.IsShowTips);
        Profile.CurGiftInfo.FinishTime = DateTime.UtcNow;
        // The next menu shows exactly one message, clears the flag and moves on to gift 2.
        NextMenu();
        Assert.Single(All<MessageUI>());
        Assert.False(Profile.IsShowTips);
        Assert.Equal(2, Profile.CurGiftInfo.GrifID);

        Profile.CurGiftInfo.Init(Tables.SpecialAwardsData[3]);
        Profile.CurGiftInfo.FinishTime = DateTime.UtcNow;
        NextMenu();
        // Finishing award 3 unlocks items 6 and 11, ends the gift chain and marks the skin button
        // as new.
        Assert.Equal(new[] { 6, 11 }, Profile.UnLockGiftList);
        Assert.Null(Profile.CurGiftInfo);
        Assert.False(Profile.IsFindGift);
        Assert.Null(GameObject.Find(Menu + "TimeGift"));
        Assert.True(Find(Menu + "SkinBtn/New").activeSelf);
        // A further menu visit brings no gift back.
        NextMenu();
        Assert.Null(GameObject.Find(Menu + "TimeGift"));
        Assert.Null(Profile.CurGiftInfo);
    }

    [Fact]
    public void Purchase_PaidOnlyByTheTestsOwnAnswerRemovesAds()
    {
        // The pay answer 0 holds only for this click; finally restores 1 so a throw cannot leave
        // it set for later code.
        AndroidJavaObject.PayAnswerCode = 0;
        try { Click(Menu + "ADSBtn"); }
        finally { AndroidJavaObject.PayAnswerCode = 1; }
        Assert.False(Profile.IsShowADS);
        Assert.Null(GameObject.Find(Menu + "ADSBtn"));
        Assert.Equal("Unlocked successfully. Enjoy!", Text("Canvas/UI_Message(Clone)/Content"));
        StartMatch();
        Assert.False(Saved.IsShowADS);
        // The two timer settings with one-second runs bring the match to its end screen, so the
        // continue click can be checked for a reward video.
        GameUI.Instance.TC.fixedTime = 31;
        Engine.Run(1);
        GameUI.Instance.TC.fixedTime = 1;
        Engine.Run(1);
        Click("Canvas/UI_GameEnd(Clone)/ContinueBtn");
        Assert.DoesNotContain("reward video shown", Log.ToString());
    }
}
