/*
 * Plays battles end to end through GameRun. Each test boots a save, starts a battle with the main
 * window's start handler, and checks the text that Do returns or the values that Saved reads back;
 * most also steer the plane with touch, move and release commands. Strong builds a returning
 * player at a chosen level and plane level. Until waits in half-second steps, so tests can wait
 * for a dialog without fixing when it appears. Positions and fill amounts are pulled out of the
 * shown text with regular expressions and parsed with the invariant culture.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class BattleTests
{
    /// <summary>A returning player with a strong plane, so that the battle goes the same way every time.</summary>
    private static GameRun Strong(int level = 1, int plane = 30, int seed = 7)
    {
        // ReturningPlayer takes key, tab and value strings. The values are written with a leading
        // i, as in "i5", which is also the form Saved later returns for Key_curLevel.
        return GameRun.Booted(GameRun.ReturningPlayer("Key_curLevel\ti" + level, "Key_MergePlaneSuper_MaxUnlockPlaneLevel\ti" + plane,
            "Key_MergePlaneSuper_CurPlaneLevel\ti" + plane), seed);
    }

    /// <summary>Runs the game until the screen shows the text, at most the given seconds.</summary>
    private static string Until(GameRun run, string text, float seconds)
    {
        string all = "";
        // The search runs over all the text gathered so far, so Until(run, "SuccessDlg", 20) stops
        // at the first half-second round that shows the dialog, after at most 40 rounds. If the
        // text never shows, everything gathered is still returned for the caller's assert.
        for (float t = 0; t < seconds; t += 0.5f)
        {
            all += run.Do("wait 0.5", "show");
            if (all.Contains(text)) return all;
        }
        return all;
    }

    [Fact]
    public void StartingABattleShowsTheLevelAndSpawnsItsFirstWave()
    {
        using (GameRun run = GameRun.Booted())
        {
            string battle = run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 2", "show", "show SoundSys");
            Assert.Contains("newLevelText \"第 1 关\"", battle);
            Assert.Contains("fillText \"0%\"", battle);
            Assert.Contains("PlaneModel_1(Clone)", battle);
            Assert.Contains("Virus_", battle);
            Assert.DoesNotContain("MainWindow", battle);
            Assert.Contains("[Native] SendStatisticsData 3", battle);
            Assert.Contains("[TalkingData] OnEvent 进入战斗_统计", battle);
            Assert.Contains("BgAudio playing playbgm.clip", battle);
        }
    }

    [Fact]
    public void ThePlaneFollowsTheFingerShootsAndPausesWhenLifted()
    {
        using (GameRun run = GameRun.Booted())
        {
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 1");
            string flying = run.Do("touch 540 300", "move 300 300", "wait 1", "show", "show bulletRoot");
            // The capture is the x of the player's shown position. The finger moved 240 pixels
            // left of 540, so the plane must end left of x -2.
            Match player = Regex.Match(flying, @"Player at \((-?[\d.]+)");
            Assert.True(float.Parse(player.Groups[1].Value, CultureInfo.InvariantCulture) < -2f);
            // Only the text from bulletRoot on is searched, so the bullet must be listed under
            // that object. If bulletRoot is absent, IndexOf gives -1 and Substring throws, failing
            // the test.
            Assert.Contains("PlaneBullet_1", flying.Substring(flying.IndexOf("bulletRoot", StringComparison.Ordinal)));
            Assert.DoesNotContain("pauseGo", flying);
            // pauseGo is absent while the finger is down and must appear within half a second of
            // the release.
            Assert.Contains("pauseGo", run.Do("release", "wait 0.5", "show PlayingWindow"));
        }
    }

    [Fact]
    public void BulletsBreakEnemiesAndFillTheProgressBar()
    {
        using (GameRun run = Strong())
        {
            string fight = run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 1", "touch 540 300", "wait 6", "show PlayingWindow");
            Assert.Contains("[Native] Vibrate 30", fight);
            // Any fill other than 0% shows that hits have moved the progress bar.
            Assert.DoesNotContain("fillText \"0%\"", fight);
            // Each of level 1's three waves drops its bonus box, also from enemies hit after the wave has spawned.
            Assert.Equal(3, Regex.Matches(run.Do("wait 1.5", "show"), @"^luckBox\(Clone\)", RegexOptions.Multiline).Count);
        }
    }

    [Fact]
    public void LaterEnemiesShootCarryAddOnsAndSplitWhenHit()
    {
        // Level 12 with plane level 1, whereas the other Strong calls keep plane level 30.
        using (GameRun run = Strong(12, 1))
        {
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "touch 540 300");
            string battle = "";
            // Twenty one-second rounds are joined into one string, so each asserted name has to
            // show in at least one round, not in all of them.
            for (int i = 0; i < 20; i++) battle += run.Do("wait 1", "show");
            Assert.Contains("enemyBullt(Clone)", battle);
            Assert.Contains("DeathRevenge(Clone)", battle);
            // Unity's Instantiate appends "(Clone)" to a copy's name, so a doubled suffix marks an
            // object copied from a copy, which the test takes as a split enemy.
            Assert.Contains("(Clone)(Clone)", battle);
            Assert.DoesNotContain("Exception", battle);
        }
    }

    [Fact]
    public void ABossStageShowsTheBossAndItsDeathPassesTheLevel()
    {
        using (GameRun run = Strong(5))
        {
            string boss = run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 3.5", "show", "touch 540 300");
            Assert.Contains("bossPrefab_0(Clone)", boss);
            Assert.Contains("textNumber \"50.0k\"", boss);
            // By the time SuccessDlg shows, the text must include levelText "5" for the level just
            // passed, while the save already holds level 6.
            Assert.Contains("levelText \"5\"", Until(run, "SuccessDlg", 20));
            Assert.Equal("i6", run.Saved("Key_curLevel"));
            string claim = run.Do("show SuccessDlg");
            Assert.Contains("returnGo", claim);
            // The boss level's success dialog deals no cards, unlike the normal level checked
            // below.
            Assert.DoesNotContain("CardGroup", claim);
            Assert.Contains("MainWindow", run.Do("call SuccessDlg SuccessDlg.Btn_OnGetAwardClick", "wait 1", "show"));
            Assert.Equal("s2", run.Saved("Key_MergePlaneSuper_JewelNumber"));
            Assert.Equal("s1", run.Saved("Key_MergePlaneSuper_BoxKeyNumber"));
            // The next, normal level deals its three cards.
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 2", "call SceneStart SceneControl.PassLevel");
            // These lists count from [0], so a card at index 2 means at least three cards are
            // dealt.
            Assert.Contains("itemGo(Clone)[2]", Until(run, "SuccessDlg", 5));
        }
    }

    [Fact]
    public void PassingANormalLevelOffersACardAndGoesHomeClean()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_curLevel\ti3")))
        {
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 2", "call SceneStart SceneControl.PassLevel");
            string success = Until(run, "SuccessDlg", 5);
            Assert.Contains("awardNumText", success);
            Assert.Equal("i4", run.Saved("Key_curLevel"));
            run.Do("call CardGroup/groupTrans/itemGo(Clone)[0] CardItem.Btn_OnSelectCardClick", "wait 2");
            string home = run.Do("call SuccessDlg SuccessDlg.Btn_OnGetAwardClick", "wait 1", "show");
            Assert.Contains("MainWindow", home);
            Assert.DoesNotContain("SceneStart", home);
            Assert.DoesNotContain("Virus_", home);
            Assert.Contains("levelText \"4\"", home);
        }
    }

    [Fact]
    public void TheFirstDeathOffersARevivalAndTheNextOneEndsTheRun()
    {
        using (GameRun run = GameRun.Booted())
        {
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "touch 540 400");
            Assert.Contains("ReviveDlg", Until(run, "ReviveDlg", 90));
            // The video is asked for a tenth of a second before the countdown ends: the countdown waits for its answer.
            float left = 3.2f * float.Parse(Regex.Match(run.Do("wait 0.1", "show ReviveDlg"), @"reviveImage fill=([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
            // Worked example: a shown fill of 0.5 gives 3.2 × 0.5 = 1.6 s left, so the test sends
            // "wait 1.50" and presses revive a tenth of a second before the end.
            run.Do(string.Format(CultureInfo.InvariantCulture, "wait {0:0.00}", left - 0.1f));
            string revived = run.Do("call ReviveDlg ReviveDlg.Btn_OnReviveClick", "wait 1", "show");
            Assert.Contains("video 1 watched to the end", revived);
            // Only the text from the first "Canvas" on is searched, so any earlier mention of
            // ReviveDlg in the output doesn't count.
            Assert.DoesNotContain("ReviveDlg", revived.Substring(revived.IndexOf("Canvas", StringComparison.Ordinal)));
            Assert.StartsWith("s1,", run.Saved("Key_MergePlane_DayTaskDegree"));

            Assert.Contains("hintText", Until(run, "DefeateDlg", 90));
            run.Do("call DefeateDlg DefeateDlg.Btn_OnReturnMainWindowClick", "wait 1");
            // After two deaths, one of them revived, the save counts one defeat.
            Assert.Equal("i1", run.Saved("Key_MergePlaneSuper_DefeateCount"));
            Assert.Contains("MainWindow", run.Do("show"));
        }
    }

    [Fact]
    public void ACaughtLuckBoxGivesABuffShownInThePlayWindow()
    {
        using (GameRun run = Strong(1, 30, 2))
        {
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 1", "touch 540 300");
            // The two sightings are half a second apart, so 2 × their difference is a further
            // second of the fall.
            Match first = Regex.Match(Until(run, "luckBox(Clone)", 20), @"luckBox\(Clone\) at \((-?[\d.]+), (-?[\d.]+)");
            Match next = Regex.Match(run.Do("wait 0.5", "show"), @"luckBox\(Clone\) at \((-?[\d.]+), (-?[\d.]+)");
            // The box falls in a straight line: the plane flies to where it will be a second later
            // (the finger drags the plane, which started at (0, -12) under the finger at (540, 300)).
            float x = X(next) + 2 * (X(next) - X(first)), y = Y(next) + 2 * (Y(next) - Y(first));
            // Dividing by scale turns world units into screen pixels. For example, a target of
            // (1.77, -8.46) gives 1.77 / scale = 96 and 3.54 / scale = 192, so the command is
            // "move 636 492".
            float scale = 17.7f / 960f;
            run.Do(string.Format(CultureInfo.InvariantCulture, "move {0:0} {1:0}", 540 + x / scale, 300 + (y + 12) / scale));
            string caught = Until(run, "weaponHintGo(Clone)", 4);
            // caught is passed as the message, so a failure prints everything gathered while
            // waiting.
            Assert.True(caught.Contains("weaponHintGo(Clone)"), caught);
        }
    }

    /// <summary>
    /// Both helpers parse with the invariant culture, so a decimal point reads the same whatever
    /// the machine's locale is.
    /// </summary>
    private static float X(Match m) { return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture); }
    private static float Y(Match m) { return float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture); }

    [Fact]
    public void OpeningAllCardsByVideoOpensThemAndCountsTheDailyVideoTask()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_curLevel\ti3")))
        {
            run.Do("call MainWindow MainWindow.Btn_OnStartGameClick", "wait 2", "call SceneStart SceneControl.PassLevel");
            Until(run, "SuccessDlg", 5);
            string opened = run.Do("call CardGroup CardGroup.Btn_OnOpenAllCardClick", "wait 1", "show SuccessDlg");
            // Opening all cards asks for video 13, and watching it counts toward the daily video
            // task just as the revival video does.
            Assert.Contains("video 13 watched to the end", opened);
            Assert.StartsWith("s1,", run.Saved("Key_MergePlane_DayTaskDegree"));
        }
    }
}
