/*
 * Drives the lobby dialogs, the tutorial and the reward features through GameRun. Each test boots
 * a save built from key, tab and value strings, sends command strings to Do and checks the text
 * returned or the raw values Saved reads back. The tests rely on the commands of one Do call
 * running in order, so a later "show" sees what earlier calls and waits left behind. Saved values
 * come back with a letter ahead of the value, as in "i1" or "s5", which the tests strip with
 * Substring(1) before parsing. Two tests boot a second run from the first run's SavePath to check
 * what survives a restart.
 */
using System;
using Xunit;

public class DialogTests
{
    /// <summary>
    /// Boots a returning player whose save is built from the given key, tab and value strings.
    /// </summary>
    private static GameRun Player(params string[] values)
    {
        return GameRun.Booted(GameRun.ReturningPlayer(values));
    }

    [Fact]
    public void TheShopSellsBoxesAndStartsTheFreeVideoCooldown()
    {
        // The save counts purchases of the first plane only, as one written before more planes came.
        using (GameRun run = Player("Key_MergePlaneSuper_GoldNumber\ts100000", "Key_MergePlaneSuper_MaxUnlockPlaneLevel\ti4", "Key_MergePlaneSuper_PayNumber\ts0;"))
        {
            // Item [39] must be listed even though the save's purchase list names one plane only.
            string shop = run.Do("wait 3", "call MergePanel MergePanel.Btn_OnShopClick", "wait 0.5", "show ShopDlg");
            Assert.Contains("_planeItemGo(Clone)[39]", shop);
            Assert.Contains("currencyText \"100\"", shop);
            Assert.Contains("norUnlockText \"未解锁\"", shop);
            Assert.Contains("购买成功!", run.Do("call ShopGroup/_planeItemGo(Clone)[0] PlaneItem.Btn_OnBuyClick", "wait 0.5", "show UIEffectMgr"));
            // 100000 less the shown price of 100 gives 99900; the range allows up to five more.
            Assert.InRange(LobbyTests.Gold(run), 99900, 99905);
            // Item [3] is bought by video, which the run reports as video 4 watched, and the saved
            // timer list must then hold a shopFreeBuy entry reading 11.
            Assert.Contains("video 4 watched to the end", run.Do("call ShopGroup/_planeItemGo(Clone)[3] PlaneItem.Btn_OnBuyClick", "wait 2"));
            Assert.Contains("shopFreeBuy:11", run.Saved("Key_TimerMgr_Timers"));
        }
    }

    [Fact]
    public void SigningInPaysTodaysJewelsOnceAndTheRedDotGoes()
    {
        using (GameRun run = Player())
        {
            Assert.Contains("signInRedPoint", run.Do("show MainWindow"));
            string week = run.Do("call TaskOptions TaskOptions.Btn_OnSignInClick", "wait 1", "show SignInDlg");
            Assert.Contains("daysText \"7\"", week);
            Assert.Contains("goldText \"x50\"", week);
            // The sign-in handler is called twice, yet only 5 jewels are saved, and the record
            // starts with day 1 marked True.
            run.Do("call SignInDlg SignInDlg.Btn_OnSignInClick", "call SignInDlg SignInDlg.Btn_OnSignInClick", "wait 1");
            Assert.Equal("s5", run.Saved("Key_MergePlaneSuper_JewelNumber"));
            Assert.StartsWith("s1,True", run.Saved("Key_MergePlaneSuper_SignInRecord"));
            Assert.DoesNotContain("signInRedPoint", run.Do("show MainWindow"));
        }
    }

    [Fact]
    public void TasksShowProgressAndAFinishedTierPaysItsJewels()
    {
        using (GameRun run = Player("Key_MergePlaneSuper_MergeInfo\ts4;4;1;1;", "Key_MergePlaneSuper_MaxUnlockPlaneLevel\ti4"))
        {
            // Dragging the plane in Slot0 onto Slot1 and taking the unlock tip's reward is the
            // progress the task list then shows as 1 / 5.
            run.Do("drag " + LobbyTests.Slot0 + "/planeImage/dragPlane " + LobbyTests.Slot1, "wait 2", "call UnLockTip UnLockTip.Btn_OnCommonGetClick", "wait 1");
            string tasks = run.Do("call TaskOptions TaskOptions.Btn_OnTaskClick", "wait 1", "show TaskDlg");
            Assert.Contains("numText \"1 / 5\"", tasks);
            Assert.DoesNotContain("获得5级飞机", tasks);
            string achievements = run.Do("call TaskDlg TaskDlg.Btn_OnAchievementClick", "show TaskDlg");
            Assert.DoesNotContain("观看视频", achievements);
            Assert.Contains("title \"获得5级飞机\"", achievements);
            // Substring(1) strips the letter prefix, so "s25" reads as 25, and the claim below
            // must add exactly 10.
            long jewels = long.Parse(run.Saved("Key_MergePlaneSuper_JewelNumber").Substring(1));
            run.Do("call achievementGroup/dayTaskItem(Clone)[0] DayTaskItem.Btn_OnGetAwardClick", "wait 0.1");
            Assert.Equal("s" + (jewels + 10), run.Saved("Key_MergePlaneSuper_JewelNumber"));
        }
    }

    [Fact]
    public void TheWheelSpinsForJewelsAndGrantsItsPrize()
    {
        // The seed lands the wheel on the twenty jewels.
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_JewelNumber\ts100", "Key_MergePlaneSuper_GoldNumber\ts100000"), 21))
        {
            run.Do("call MainWindow MainWindow.Btn_OnTurnTableClick", "wait 1", "call TurnTableDlg TurnTableDlg.Btn_OnBuyForJewelClick");
            // The conditional makes the 0.1 s wait run before Saved is read within the same
            // expression; if Do returned null, the assert would compare with null and fail. The
            // spin takes 100 jewels down to 95.
            Assert.Equal("s95", run.Do("wait 0.1") == null ? null : run.Saved("Key_MergePlaneSuper_JewelNumber"));
            string prize = run.Do("wait 4", "show AwardTip");
            Assert.Contains("awardText \"钻石x20\"", prize);
            // The prize of 20 jewels brings 95 up to 115.
            Assert.Equal("s115", run.Saved("Key_MergePlaneSuper_JewelNumber"));
        }
        using (GameRun free = Player("Key_MergePlaneSuper_GoldNumber\ts100000"))
        {
            free.Do("call MainWindow MainWindow.Btn_OnTurnTableClick", "wait 1", "call TurnTableDlg TurnTableDlg.Btn_OnBuyForVedioClick", "wait 1");
            // After the video spin, the counter is saved as s0.
            Assert.Equal("s0", free.Saved("Key_TurnTableNumber"));
            // The [89] class accepts a turnTableStr entry reading either 178 or 179.
            Assert.Matches("turnTableStr:17[89]", free.Saved("Key_TimerMgr_Timers"));
            // Four seconds later, the countdown must read 02:5 followed by any digit.
            Assert.Contains("timeText \"02:5", free.Do("wait 4", "show TurnTableDlg"));
            // The editor's P key spins only as the video button does: with no free spin left, it waits.
            Assert.Contains("请等待倒计时结束!", free.Do("key P", "show UIEffectMgr"));
        }
        using (GameRun poor = Player())
        {
            Assert.Contains("钻石不足!", poor.Do("call MainWindow MainWindow.Btn_OnTurnTableClick", "wait 1", "call TurnTableDlg TurnTableDlg.Btn_OnBuyForJewelClick", "show UIEffectMgr"));
        }
    }

    [Fact]
    public void ThreeKeysOpenTheLuckDrawEachKeyOpensABoxAndTheVideoGivesThreeMore()
    {
        using (GameRun run = Player("Key_MergePlaneSuper_BoxKeyNumber\ts3"))
        {
            // Three saved keys bring up the luck draw with no call, and item [8] means at least
            // nine boxes.
            string draw = run.Do("show LuckDrawDlg");
            Assert.Contains("itemGo(Clone)[8]", draw);
            Assert.DoesNotContain("Exception", run.Do("call LuckDrawDlg/groupTrans/itemGo(Clone)[0] DrawItem.Btn_OnSelectBoxClick", "wait 1"));
            Assert.Contains("jewelNumText \"x", run.Do("show LuckDrawDlg/groupTrans/itemGo(Clone)[0]"));
            Assert.Equal("s2", run.Saved("Key_MergePlaneSuper_BoxKeyNumber"));
            // Through ??, a missing jewel value counts as "s0", so the test passes only if the
            // opened box paid some jewels.
            Assert.NotEqual("s0", run.Saved("Key_MergePlaneSuper_JewelNumber") ?? "s0");
            // With the last key spent, the video gives three more.
            run.Do("call itemGo(Clone)[1] DrawItem.Btn_OnSelectBoxClick", "wait 1", "call itemGo(Clone)[2] DrawItem.Btn_OnSelectBoxClick", "wait 1",
                "call LuckDrawDlg LuckDrawDlg.Btn_OnVedioGetKeyClick", "wait 1");
            // Opening boxes [1] and [2] spends the last two keys, and the video sets the count
            // back to three.
            Assert.Equal("s3", run.Saved("Key_MergePlaneSuper_BoxKeyNumber"));
            Assert.Contains("MainWindow", run.Do("call LuckDrawDlg LuckDrawDlg.Btn_OnExitClick", "wait 1", "show"));
        }
    }

    [Fact]
    public void TimePropsTradeJewelsForHoursOfIncome()
    {
        using (GameRun run = Player("Key_MergePlaneSuper_JewelNumber\ts60"))
        {
            string props = run.Do("call TaskOptions TaskOptions.Btn_OnTimePropClick", "wait 1", "show TimePropDlg");
            // Item [0] costs 55 of the 60 jewels and pays 14.4k, that is 14400 gold.
            Assert.Contains("jewelText \"55\"", props);
            Assert.Contains("goldText \"14.4k\"", props);
            Assert.Contains("购买成功!", run.Do("call itemGroup/itemPrefab(Clone)[0] TimePropItem.Btn_OnBuyEarningClick", "show UIEffectMgr"));
            // With 5 jewels left, item [1] can't be bought, and the jewel count stays at s5.
            Assert.Contains("钻石不足!", run.Do("call itemGroup/itemPrefab(Clone)[1] TimePropItem.Btn_OnBuyEarningClick", "wait 0.1", "show UIEffectMgr"));
            Assert.Equal("s5", run.Saved("Key_MergePlaneSuper_JewelNumber"));
            // 15900 matches 1500, the gold a new save shows in the boot test, plus the 14400
            // bought; the range allows up to five more.
            Assert.InRange(LobbyTests.Gold(run), 15900, 15905);
        }
    }

    [Fact]
    public void SettingsSwitchesAreKeptAndVibrationStops()
    {
        string save;
        using (GameRun run = Player())
        {
            string settings = run.Do("call MainWindow MainWindow.Btn_OnSetClick", "wait 0.5", "show SettingDlg");
            Assert.Contains("versionText \"v1.0.0\"", settings);
            // Each switch is toggled once, and the next boot reads both as i0.
            run.Do("call SettingDlg SettingDlg.Btn_OnVibrateSwitchClick", "call SettingDlg SettingDlg.Btn_OnVoiceSwitchClick", "wait 0.1");
            save = run.SavePath;
        }
        // Booting a new run from the same file shows that the switches were written to the save.
        using (GameRun again = GameRun.Booted(save))
        {
            Assert.Equal("i0", again.Saved("Key_VibrateStatus"));
            Assert.Equal("i0", again.Saved("Key_BGMusicStatus"));
            // Fifteen seconds of battle with both switches off must log no vibration and no
            // background audio.
            string battle = again.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "touch 540 300", "wait 15", "show SoundSys");
            Assert.DoesNotContain("Vibrate", battle);
            Assert.DoesNotContain("BgAudio", battle);
        }
    }

    [Fact]
    public void EscapeAsksAndSureQuitsSavingTheLeaveTime()
    {
        using (GameRun run = Player())
        {
            Assert.Contains("ExitTip", run.Do("key Escape", "show"));
            run.Do("call ExitTip ExitTip.Btn_OnSureClick", "wait 0.1");
            // Substring(1) drops the prefix letter. The rest must parse as a date with the
            // invariant culture and lie within a minute of now.
            DateTime left = DateTime.Parse(run.Saved("Key_OffLineEarning").Substring(1), System.Globalization.CultureInfo.InvariantCulture);
            Assert.True((DateTime.Now - left).TotalMinutes < 1);
        }
    }
}

public class GuideTests
{
    /// <summary>
    /// Aliases for the two slot paths from LobbyTests, used to build drag commands.
    /// </summary>
    private const string Slot0 = LobbyTests.Slot0, Slot1 = LobbyTests.Slot1;

    [Fact]
    public void TheTutorialLeadsFromTheFirstBattleThroughBuyingAndMergingToItsEnd()
    {
        using (GameRun run = GameRun.Booted())
        {
            string first = run.Do("show");
            Assert.Contains("GuidanceTip", first);
            Assert.Contains("handImage", first);
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 2", "call SceneStart SceneControl.PassLevel", "wait 5",
                "call SuccessDlg SuccessDlg.Btn_OnGetAwardClick", "wait 1");
            // The guide status reads s3 after the first battle's reward, s4 after buying a plane
            // and s5 after the merge, and at s5 the tip is gone.
            Assert.Equal("s3", run.Saved("Key_MergePlane_GuideStatue"));
            run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "wait 0.1");
            Assert.Equal("s4", run.Saved("Key_MergePlane_GuideStatue"));
            string done = run.Do("drag " + Slot0 + "/planeImage/dragPlane " + Slot1, "wait 1", "show");
            Assert.Equal("s5", run.Saved("Key_MergePlane_GuideStatue"));
            Assert.DoesNotContain("GuidanceTip", done);
        }
    }

    [Fact]
    public void APlayerWhoLeftDuringTheFirstBattleStartsItAgain()
    {
        string save;
        using (GameRun run = GameRun.Booted())
        {
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 1");
            Assert.Equal("s2", run.Saved("Key_MergePlane_GuideStatue"));
            save = run.SavePath;
        }
        using (GameRun again = GameRun.Booted(save))
        {
            // The status is s2 during the first battle, but a fresh boot from that save reads s1
            // and shows the tip again.
            Assert.Equal("s1", again.Saved("Key_MergePlane_GuideStatue"));
            Assert.Contains("GuidanceTip", again.Do("show"));
        }
    }

    [Fact]
    public void AStageHintShowsOnceAndItsOkMarksItDone()
    {
        // The save holds guide status s5, which the tutorial test reaches at its end, 50 gold and
        // an offline-earning time of now.
        using (GameRun run = GameRun.Booted(GameRun.NewSave("Key_MergePlane_FirstEnterGame\ti1", "Key_MergePlane_GuideStatue\ts5",
            "Key_MergePlaneSuper_GoldNumber\ts50", "Key_OffLineEarning\ts" + DateTime.Now.ToString())))
        {
            string hint = run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "wait 0.5", "show GuideHintTip");
            Assert.Contains("PrimaryHintText \"当金币不足时,\"", hint);
            run.Do("call GuideHintTip GuideHintTip.Btn_OnSureClick", "wait 0.5");
            // OK sets only the fifth of the seven stage flags, and the next buy opens
            // AdditionalDlg instead of the hint.
            Assert.Equal("s0,0,0,0,1,0,0", run.Saved("Key_MergePlane_StageGuide"));
            Assert.Contains("AdditionalDlg", run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "wait 0.5", "show"));
        }
    }

    [Fact]
    public void NeedGoldLeadsToTimePropsSpeedBoostAndShopWithGuideMarks()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_GoldNumber\ts50")))
        {
            // The number after the handler name picks the target: 1 leads to time props, 2 to the
            // speed boost and 3 to the shop.
            Assert.Contains("TimePropDlg", run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "call AdditionalDlg AdditionalDlg.Btn_OnGoToTypeClick 1", "wait 1.5", "show"));
            Assert.Contains("AddSpeedDlg", run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "call AdditionalDlg AdditionalDlg.Btn_OnGoToTypeClick 2", "wait 1.5", "show"));
            // guideGo must be on the line right after ShopButton, indented six spaces under it.
            Assert.Contains("ShopButton\n      guideGo", run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "call AdditionalDlg AdditionalDlg.Btn_OnGoToTypeClick 3", "wait 0.5", "show"));
            string shop = run.Do("wait 1", "show");
            Assert.Contains("ShopDlg", shop);
            // One second later the shop is open and the mark is gone.
            Assert.DoesNotContain("guideGo", shop);
        }
    }

    [Fact]
    public void TheSideMenuOpensAndEveryVideoShowsTheWaitUntilItsAnswer()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer()))
        {
            // The first tap opens the menu, and there is no task red dot yet.
            Assert.DoesNotContain("taskRedPoint", run.Do("call TaskOptions TaskOptions.Btn_OnShowOrCloseClick", "wait 1", "show TaskOptions"));
            run.Do("call TaskOptions TaskOptions.Btn_OnShowOrCloseClick", "wait 1");
            string waiting = run.Do("call MainWindow MainWindow.Btn_OnAddSpeedDlgClick", "call AddSpeedDlg AddSpeedDlg.Btn_OnVedioAddSpeedClick", "wait 0.1", "show");
            Assert.Contains("WaitingTip", waiting);
            string answered = run.Do("wait 1", "show");
            // The video request shows up in the output taken 0.1 s in, while the waiting tip is
            // still up.
            Assert.Contains("[Native] sendAD 5", waiting);
            Assert.DoesNotContain("WaitingTip", answered);
            // Once the video is answered, the task button gets its red dot.
            Assert.Contains("taskRedPoint", run.Do("call TaskOptions TaskOptions.Btn_OnShowOrCloseClick", "wait 1", "show TaskOptions"));
            // Left open for a battle, the menu comes back closed and opens at the first tap.
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 2", "call SceneStart SceneControl.PassLevel", "wait 5",
                "call SuccessDlg SuccessDlg.Btn_OnGetAwardClick", "wait 1");
            // With no bgImage, the menu is closed again after the battle.
            Assert.DoesNotContain("bgImage", run.Do("show TaskOptions"));
            Assert.Contains("bgImage", run.Do("call TaskOptions TaskOptions.Btn_OnShowOrCloseClick", "wait 1", "show TaskOptions"));
        }
    }
}

public class RewardTests
{
    [Fact]
    public void AClaimedSignInMovesToTheNextDayOnlyOnALaterDate()
    {
        string yesterday = "Key_MergePlaneSuper_SignInTime\ts" + DateTime.Now.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture);
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer(yesterday, "Key_MergePlaneSuper_SignInRecord\ts1,True")))
        {
            // A sign-in yesterday with record "1,True" moves to day 2, unclaimed, at boot, and
            // signing in then pays 10 jewels.
            Assert.Equal("s2,False", run.Saved("Key_MergePlaneSuper_SignInRecord"));
            run.Do("call TaskOptions TaskOptions.Btn_OnSignInClick", "wait 1", "call SignInDlg SignInDlg.Btn_OnSignInClick", "wait 0.1");
            Assert.Equal("s10", run.Saved("Key_MergePlaneSuper_JewelNumber"));
        }
        using (GameRun today = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_SignInTime\ts" + DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture),
            "Key_MergePlaneSuper_SignInRecord\ts1,True")))
        {
            // With a sign-in time of today, the record stays at "1,True".
            Assert.Equal("s1,True", today.Saved("Key_MergePlaneSuper_SignInRecord"));
        }
    }

    [Fact]
    public void AWatchedVideoFinishesTheFirstVideoTaskWhoseClaimPaysOnce()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer()))
        {
            run.Do("call MainWindow MainWindow.Btn_OnAddSpeedDlgClick", "call AddSpeedDlg AddSpeedDlg.Btn_OnVedioAddSpeedClick", "wait 1");
            string tasks = run.Do("call TaskOptions TaskOptions.Btn_OnTaskClick", "wait 1", "show dayGroup");
            Assert.Contains("numText \"1 / 1\"", tasks);
            // Claiming twice still pays the 5 jewels only once.
            run.Do("call dayGroup/dayTaskItem(Clone)[0] DayTaskItem.Btn_OnGetAwardClick", "call dayGroup/dayTaskItem(Clone)[0] DayTaskItem.Btn_OnGetAwardClick", "wait 0.1");
            Assert.Equal("s5", run.Saved("Key_MergePlaneSuper_JewelNumber"));
        }
    }

    [Fact]
    public void AfterTwoDefeatsTheGalleryLendsAHigherPlaneForOneBattle()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MaxUnlockPlaneLevel\ti8", "Key_MergePlaneSuper_CurPlaneLevel\ti8",
            "Key_MergePlaneSuper_DefeateCount\ti2")))
        {
            string page = run.Do("call MainWindow MainWindow.ShowSkinDlg", "wait 1", "show SkinDlg");
            // With plane level 8 and two defeats, the gallery offers level 11 by video.
            Assert.Contains("planeLevel \"11\"", page);
            Assert.Contains("vedioBtnGo", page);
            run.Do("call SkinDlg SkinDlg.Btn_OnFreePlaneTryClick", "wait 1");
            // The free try makes 11 the current plane and marks the try with i1, so the next
            // battle flies PlaneModel_11.
            Assert.Equal("i11", run.Saved("Key_MergePlaneSuper_CurPlaneLevel"));
            Assert.Equal("i1", run.Saved("Key_MergePlaneSuper_TryPlaneStatue"));
            Assert.Contains("PlaneModel_11(Clone)", run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 1", "show Player"));
        }
    }

    [Fact]
    public void KeysFillTheContainer()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_BoxKeyNumber\ts2")))
        {
            string lobby = run.Do("show MainWindow");
            // With two keys, keyGoArray_1 is listed and keyGoArray_2 is not.
            Assert.Contains("keyGoArray_1", lobby);
            Assert.DoesNotContain("keyGoArray_2", lobby);
            Assert.Contains("keyImages_1", run.Do("call MainWindow MainWindow.Btn_OnKeyContainerClick", "wait 0.5", "show KeyContainerTip"));
        }
    }
}
