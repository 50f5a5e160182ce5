/*
 * Lobby behaviour is tested end to end: each test boots one run of the game through GameRun,
 * drives it with command lines such as call, drag, wait and show, and checks the printed UI tree
 * and the values written to the save file. Board state is read from Key_MergePlaneSuper_MergeInfo,
 * one semicolon-terminated level per slot, where 0 is an empty slot. Tests seed a returning
 * player's save so the tutorial is skipped. Gold checks allow a small range, because the planes'
 * income keeps adding coins while waits run.
 */
using System;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Scene paths of board slots, as line index then item index. Slot0, Slot1 and Slot2 are the
    /// first, second and third entries of MergeInfo; the moves traced below bear out that ordering.
    /// </summary>
    public const string Slot0 = "lineGo(Clone)[0]/mergeItemGo(Clone)[0]";
    public const string Slot1 = "lineGo(Clone)[0]/mergeItemGo(Clone)[1]";
    private const string Slot2 = "lineGo(Clone)[1]/mergeItemGo(Clone)[0]";

    /// <summary>Gold as saved; the planes' income may add a coin while a step runs.</summary>
    public static long Gold(GameRun run)
    {
        // The saved value keeps its type prefix, so "s1500" loses the "s" and parses to 1500.
        return long.Parse(run.Saved("Key_MergePlaneSuper_GoldNumber").Substring(1));
    }

    [Fact]
    public void BuyingSpendsThePriceRaisesItAndSavesTheBoard()
    {
        using (GameRun run = GameRun.Booted())
        {
            string before = run.Do("show MainWindow");
            // A booted new player starts with 1500 gold, shown as "1.50k", and the first plane
            // costs 100.
            Assert.Contains("goldText \"1.50k\"", before);
            Assert.Contains("buyText \"100\"", before);
            Assert.Contains("createGoldText \"1\"", before);
            run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "wait 0.03");
            // 1500 minus the price of 100 gives 1400; the upper bound allows one income coin
            // during the 0.03-second wait.
            Assert.InRange(Gold(run), 1400, 1401);
            string after = run.Do("wait 1", "show MainWindow");
            Assert.Contains("goldText \"1.4", after);
            Assert.Contains("buyText \"110\"", after);
            // The bought level-1 plane goes into the first empty slot, which is the second entry.
            Assert.Equal("s1;1;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
    }

    [Fact]
    public void BuyingWithoutGoldOrRoomOnlyShowsWhy()
    {
        // With 50 gold the buy button shows grey. The not-enough-gold message appears on the click
        // and is gone after 1.5 seconds, and the board stays unchanged.
        using (GameRun poor = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_GoldNumber\ts50")))
        {
            Assert.Contains("grayImageGo", poor.Do("show MainWindow"));
            Assert.Contains("金币不足!", poor.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "show UIEffectMgr"));
            Assert.DoesNotContain("金币不足!", poor.Do("wait 1.5", "show UIEffectMgr"));
            Assert.Equal("s1;0;0;0;", poor.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
        // All four slots hold planes, so a buy only shows the full-board message, and no gold is
        // taken beyond what income adds.
        using (GameRun full = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts1;2;1;2;")))
        {
            Assert.Contains("飞机坪已满!", full.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "show UIEffectMgr"));
            Assert.InRange(Gold(full), 1500, 1510);
        }
    }

    [Fact]
    public void MergingTwoPlanesUnlocksTheNextLevelAndTheVideoDoublesItsJewels()
    {
        using (GameRun run = GameRun.Booted())
        {
            run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick");
            // Both slots hold level-1 planes, so dropping the first onto the second merges them
            // into the first level-2 plane and opens the unlock tip.
            string unlock = run.Do("drag " + Slot0 + "/planeImage/dragPlane " + Slot1, "wait 1", "show");
            Assert.Contains("planeNameText \"Swift I\"", unlock);
            Assert.Contains("jewelNumText \"x7\"", unlock);
            string stats = run.Do("wait 1", "show UnLockTip");
            Assert.Contains("shootSpeedText \"24\"", stats);
            Assert.Contains("firePowerText \"14\"", stats);
            Assert.Contains("moveSpeedText \"32\"", stats);
            Assert.Equal("s0;2;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            Assert.Equal("i2", run.Saved("Key_MergePlaneSuper_MaxUnlockPlaneLevel"));
            // The unlock tip offered x7 jewels; watching the video to the end pays 14, twice that.
            string paid = run.Do("call UnLockTip UnLockTip.Btn_OnVedioAwardClick", "wait 2", "show");
            Assert.Contains("PlaneModel_2", run.Do("show showStandGo(Clone)"));
            Assert.Contains("video 11 watched to the end", paid);
            Assert.Contains("jewelText \"14\"", paid);
            // Only the tree after "Canvas" is searched, so the check concerns the UI hierarchy and
            // ignores the earlier printed lines.
            Assert.DoesNotContain("UnLockTip", paid.Substring(paid.IndexOf("Canvas", StringComparison.Ordinal)));
        }
    }

    [Fact]
    public void DroppingOnAnEmptySlotMovesAndOnAnotherLevelSwapsAndAnEmptySlotDragsNothing()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts1;2;0;0;")))
        {
            // From s1;2;0;0;, the level-1 plane in Slot0 is dropped on the empty Slot2 and moves
            // there, giving s0;2;1;0;.
            run.Do("drag " + Slot0 + "/planeImage/dragPlane " + Slot2, "wait 1");
            Assert.Equal("s0;2;1;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            // Slot0 is now empty and has no plane to drag; the command reports the plane as not
            // shown and the board keeps its values.
            Assert.Contains("is not shown", run.Do("drag " + Slot0 + "/planeImage/dragPlane " + Slot1, "wait 1"));
            Assert.Equal("s0;2;1;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            // Level 2 dropped on level 1 swaps the two, giving s0;1;2;0;.
            run.Do("drag " + Slot1 + "/planeImage/dragPlane " + Slot2, "wait 1");
            Assert.Equal("s0;1;2;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
    }

    [Fact]
    public void TheBinRefundsThePlanesPrice()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts1;2;0;0;")))
        {
            // The level-2 plane is binned, and the bin pays its price back into gold.
            run.Do("drag " + Slot1 + "/planeImage/dragPlane DeleteBin", "wait 3");
            Assert.Equal("s1;0;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            // Only the prefix is checked, because income keeps changing the last digits during the
            // 3-second wait.
            Assert.StartsWith("s17", run.Saved("Key_MergePlaneSuper_GoldNumber"));
        }
    }

    [Fact]
    public void WhenNoMergeIsPossibleTheFingerPointsFromTheLowestPlaneToTheBin()
    {
        // Levels 3, 1, 4 and 2 have no pair to merge. The finger goes from the lowest plane, the
        // level 1 in Slot1, to the bin, and it disappears once that plane is binned.
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts3;1;4;2;")))
        {
            Assert.Contains("_trashFinger", run.Do("wait 0.5", "show MergePanel"));
            run.Do("drag " + Slot1 + "/planeImage/dragPlane DeleteBin", "wait 0.5");
            Assert.DoesNotContain("_trashFinger", run.Do("show MergePanel"));
        }
    }

    [Fact]
    public void AFreeBoxDropsEveryFifteenSecondsAndOpensIntoAPlane()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer()))
        {
            // 15.5 seconds passes the 15-second drop. The further 4 seconds let the box open into
            // a level-1 plane in the second slot.
            Assert.Contains("planeBoxGo(Clone)", run.Do("wait 15.5", "show MergeGroup"));
            run.Do("wait 4");
            Assert.Equal("s1;1;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
    }

    [Fact]
    public void QueuedBoxesWaitForRoomAcrossARestartAndDropWhenASlotFrees()
    {
        // The board is full and one box is queued, so the counter shows 1. Freeing Slot1 lets the
        // box drop there: that slot reads -1 rather than a plane level, and the queue is saved
        // empty as "s".
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts1;2;1;2;", "Key_MergePlaneSuper_AirBoxList\ts1-2;")))
        {
            Assert.Contains("airPlaneNumberText \"1\"", run.Do("show MainWindow"));
            run.Do("drag " + Slot1 + "/planeImage/dragPlane DeleteBin", "wait 1");
            Assert.Equal("s1;-1;1;2;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            Assert.Equal("s", run.Saved("Key_MergePlaneSuper_AirBoxList"));
            Assert.DoesNotContain("airPlaneNumberText", run.Do("show MainWindow"));
        }
    }

    [Fact]
    public void PlanesEarnGoldWhileTheGameRuns()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer()))
        {
            long before = Gold(run);
            string labels = "";
            // 20 steps of 0.25 seconds cover 5 seconds of play, and the output of every step is
            // collected so a short-lived "+5" label is not missed.
            for (int i = 0; i < 20; i++) labels += run.Do("wait 0.25", "show MergeGroup");
            Assert.Contains("titleGo(Clone) \"+5\"", labels);
            // Income over these 5 seconds adds about 5 gold; a margin of one coin either way
            // covers where the step boundaries fall.
            Assert.InRange(Gold(run) - before, 4, 6);
        }
    }

    [Fact]
    public void ComingBackAfterHoursPaysASixthOfTheIncomeForTheTimeAway()
    {
        // The leave time is two hours back, which is 7200 seconds away.
        string away = "Key_OffLineEarning\ts" + DateTime.Now.AddHours(-2).ToString(System.Globalization.CultureInfo.InvariantCulture);
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer(away)))
        {
            // A sixth of the income for 7200 seconds comes to 1200, shown as "1.20k"; taking it
            // gives 1500 plus 1200, which is 2700.
            Assert.Contains("numberText \"1.20k\"", run.Do("show OffLineDlg"));
            run.Do("call OffLineDlg OffLineDlg.Btn_OnGetClick", "wait 0.03");
            Assert.InRange(Gold(run), 2700, 2701);
        }
        // A returning player whose leave time was never saved gets the main window and no payout.
        using (GameRun run = GameRun.Booted(GameRun.NewSave("Key_MergePlane_FirstEnterGame\ti1", "Key_MergePlane_GuideStatue\ts5")))
        {
            string lobby = run.Do("show");
            Assert.Contains("MainWindow", lobby);
            Assert.DoesNotContain("OffLineDlg", lobby);
        }
    }
}

public class LobbyBoostTests
{
    /// <summary>
    /// A rich returning player: 50 jewels, 9,000,000 gold, and level 8 both unlocked and current,
    /// with any further save lines appended.
    /// </summary>
    private static string Rich(params string[] more)
    {
        string[] values = { "Key_MergePlaneSuper_JewelNumber\ts50", "Key_MergePlaneSuper_GoldNumber\ts9000000",
            "Key_MergePlaneSuper_MaxUnlockPlaneLevel\ti8", "Key_MergePlaneSuper_CurPlaneLevel\ti8" };
        return GameRun.ReturningPlayer(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(values, more)));
    }

    [Fact]
    public void SpeedBoostForJewelsOrVideoDoublesIncomeWithACountdown()
    {
        string save;
        using (GameRun run = GameRun.Booted(Rich()))
        {
            run.Do("call MainWindow MainWindow.Btn_OnAddSpeedDlgClick", "call AddSpeedDlg AddSpeedDlg.Btn_OnJewelAddSpeedClick", "wait 1");
            string boosted = run.Do("show");
            // After 1 second the 150-second boost shows 02:29, and its cost of 20 jewels leaves 30
            // of the 50.
            Assert.Contains("timerText \"02:29\"", boosted);
            Assert.Contains("addSpeedText \"x200%\"", boosted);
            Assert.Equal("s30", run.Saved("Key_MergePlaneSuper_JewelNumber"));
            run.Do("call AddSpeedDlg AddSpeedDlg.Btn_OnVedioAddSpeedClick", "wait 2");
            // The video adds another 150 seconds, so 300 seconds minus about 3 elapsed shows
            // 04:57.
            Assert.Contains("timerText \"04:57\"", run.Do("show AddSpeedDlg"));
            save = run.SavePath;
        }
        // A second run on the same save file must still show the boost and its remaining time.
        using (GameRun again = GameRun.Booted(save))
        {
            Assert.Contains("addSpeedText \"x200%\"", again.Do("show MainWindow"));
            Assert.Contains("timerText \"04:5", again.Do("call MainWindow MainWindow.Btn_OnAddSpeedDlgClick", "wait 0.5", "show AddSpeedDlg"));
        }
    }

    [Fact]
    public void AFreeLevelUpIsOfferedAfterFivePaidBuysAndItsVideoGivesTheHigherPlane()
    {
        using (GameRun run = GameRun.Booted(Rich("Key_MergePlane_FastBuyTimes\ti5")))
        {
            // FastBuyTimes already stands at 5, so the next paid buy brings up the free level-up
            // tip, which offers Lv.5 in place of Lv.2.
            string tip = run.Do("wait 31", "call MergePanel MergePanel.Btn_OnBuyPlaneClick", "wait 1", "show FreeLevelUpTip");
            Assert.Contains("curLevel \"Lv.2\"", tip);
            Assert.Contains("heighLevel \"Lv.5\"", tip);
            run.Do("call FreeLevelUpTip FreeLevelUpTip.Btn_OnVedioLevelUpClick", "wait 2");
            Assert.Contains(";5;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            // Taking the offer places a level-5 plane on the board and sets the buy count back to
            // 0.
            Assert.Equal("i0", run.Saved("Key_MergePlane_FastBuyTimes"));
        }
    }

    [Fact]
    public void TheFeaturePageOpensAfterTheWindowAnimationAndCloses()
    {
        using (GameRun run = GameRun.Booted())
        {
            // The page is still absent at 0.2 seconds, while the window animation runs, and
            // present one second later.
            Assert.DoesNotContain("FeatureDlg", run.Do("call MainWindow MainWindow.ShowFeatureDlg", "wait 0.2", "show"));
            string page = run.Do("wait 1", "show FeatureDlg");
            Assert.Contains("nameText \"Lv.1   Sparrow I\"", page);
            Assert.Contains("A level 1 plane.", page);
            Assert.Equal("", run.Do("call FeatureDlg FeatureDlg.Btn_OnReturnMainWindowClick", "wait 1", "show FeatureDlg"));
        }
    }

    [Fact]
    public void TheGalleryPagesThroughPlanesAndEnterMakesOneTheCurrentPlane()
    {
        using (GameRun run = GameRun.Booted(Rich()))
        {
            Assert.Contains("planeName \"Eagle I\"", run.Do("call MainWindow MainWindow.ShowSkinDlg", "wait 1", "show SkinDlg/planeName"));
            string next = run.Do("call SkinDlg EnhancedScroller.HandleOnLeftClick", "wait 1", "show SkinDlg");
            Assert.Contains("planeName \"Condor I\"", next);
            // Paging on before the last plane's stats have risen shows only the page's own stats.
            string back = run.Do("call SkinDlg EnhancedScroller.pageTo 39", "wait 0.1", "call SkinDlg EnhancedScroller.pageTo 6", "wait 2", "show SkinDlg");
            Assert.Contains("shootSpeedText \"34\"", back);
            // The arrow reaches the last page, past the last plane, and comes back.
            string last = run.Do("call SkinDlg EnhancedScroller.pageTo 40", "call SkinDlg EnhancedScroller.HandleOnRightClick", "wait 1");
            Assert.DoesNotContain("Warning", last);
            Assert.DoesNotContain("Exception", last);
            run.Do("call SkinDlg EnhancedScroller.pageTo 6", "wait 1");
            run.Do("call SkinDlg SkinDlg.OnSelecedClick", "wait 0.1");
            // Page 6 counts from zero, so selecting it makes level 7 the current plane.
            Assert.Equal("i7", run.Saved("Key_MergePlaneSuper_CurPlaneLevel"));
            Assert.Contains("PlaneModel_7", run.Do("show showStandGo(Clone)"));
        }
    }

    [Fact]
    public void TheFreeAirdropComesAfterAMinuteAndGivesFourBoxesForJewels()
    {
        using (GameRun run = GameRun.Booted(Rich()))
        {
            Assert.Contains("airdropBox_free(Clone)", run.Do("wait 61", "show airDropBoxParent"));
            Assert.Contains("describeText", run.Do("call MainWindow MainWindow.OnHandleAirdropBox", "wait 1", "show AirDropBoxDlg"));
            run.Do("call AirDropBoxDlg AirDropBoxDlg.Btn_OnGetAwardClick", "wait 2");
            // The free airdrop's award costs 3 of the 50 jewels, leaving 47, and starts the
            // airdrop timer again.
            Assert.Equal("s47", run.Saved("Key_MergePlaneSuper_JewelNumber"));
            Assert.True(TimerRunning(run, "airDropBoxStr"));
        }
    }

    [Fact]
    public void TheAirdropsFiveTimesIncomeShowsX500AndTheGoldRain()
    {
        // Seed 2 makes the random airdrop award come out as the five-times-income reward, so the
        // x500% label and the gold effect can be checked.
        using (GameRun run = GameRun.Booted(Rich(), 2))
        {
            Assert.Contains("5倍金币收益持续60秒", run.Do("wait 61", "call MainWindow MainWindow.OnHandleAirdropBox", "wait 1", "show AirDropBoxDlg"));
            string rain = run.Do("call AirDropBoxDlg AirDropBoxDlg.Btn_OnGetAwardClick", "wait 1", "show MainWindow");
            Assert.Contains("earningText \"x500%\"", rain);
            Assert.Contains("goldEffectPrefab(Clone)", rain);
        }
    }

    private static bool TimerRunning(GameRun run, string key)
    {
        // Timers are saved as one string, and a running timer appears in it as its key followed by
        // a colon.
        return run.Saved("Key_TimerMgr_Timers").Contains(key + ":");
    }
}
