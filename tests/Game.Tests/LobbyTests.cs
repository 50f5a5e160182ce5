using System;
using Xunit;

public class LobbyTests
{
    private const string Slot0 = "lineGo(Clone)[0]/mergeItemGo(Clone)[0]";
    private const string Slot1 = "lineGo(Clone)[0]/mergeItemGo(Clone)[1]";
    private const string Slot2 = "lineGo(Clone)[1]/mergeItemGo(Clone)[0]";

    [Fact]
    public void BuyingSpendsThePriceRaisesItAndSavesTheBoard()
    {
        using (GameRun run = GameRun.Booted())
        {
            string before = run.Do("show MainWindow");
            Assert.Contains("goldText \"1.50k\"", before);
            Assert.Contains("buyText \"100\"", before);
            Assert.Contains("createGoldText \"1\"", before);
            run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "wait 0.03");
            Assert.Equal("s1400", run.Saved("Key_MergePlaneSuper_GoldNumber"));
            string after = run.Do("wait 1", "show MainWindow");
            Assert.Contains("goldText \"1.4", after);
            Assert.Contains("buyText \"110\"", after);
            Assert.Equal("s1;1;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
    }

    [Fact]
    public void BuyingWithoutGoldOrRoomOnlyShowsWhy()
    {
        using (GameRun poor = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_GoldNumber\ts50")))
        {
            Assert.Contains("金币不足!", poor.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "show UIEffectMgr"));
            Assert.Equal("s1;0;0;0;", poor.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
        using (GameRun full = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts1;2;1;2;")))
        {
            Assert.Contains("飞机坪已满!", full.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick", "show UIEffectMgr"));
            Assert.Contains("goldText \"1.50k\"", full.Do("show MainWindow"));
        }
    }

    [Fact]
    public void MergingTwoPlanesUnlocksTheNextLevelAndTheVideoDoublesItsJewels()
    {
        using (GameRun run = GameRun.Booted())
        {
            run.Do("call MergePanel MergePanel.Btn_OnBuyPlaneClick");
            string unlock = run.Do("drag " + Slot0 + "/planeImage/dragPlane " + Slot1, "wait 1", "show");
            Assert.Contains("planeNameText \"Swift I\"", unlock);
            Assert.Contains("jewelNumText \"x7\"", unlock);
            Assert.Equal("s0;2;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            Assert.Equal("i2", run.Saved("Key_MergePlaneSuper_MaxUnlockPlaneLevel"));
            string paid = run.Do("call UnLockTip UnLockTip.Btn_OnVedioAwardClick", "wait 2", "show");
            Assert.Contains("PlaneModel_2", run.Do("show showStandGo(Clone)"));
            Assert.Contains("video 11 watched to the end", paid);
            Assert.Contains("jewelText \"14\"", paid);
            Assert.DoesNotContain("UnLockTip", paid.Substring(paid.IndexOf("Canvas", StringComparison.Ordinal)));
        }
    }

    [Fact]
    public void DroppingOnAnEmptySlotMovesAndOnAnotherLevelSwaps()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts1;2;0;0;")))
        {
            run.Do("drag " + Slot0 + "/planeImage/dragPlane " + Slot2, "wait 1");
            Assert.Equal("s0;2;1;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            run.Do("drag " + Slot1 + "/planeImage/dragPlane " + Slot2, "wait 1");
            Assert.Equal("s0;1;2;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
    }

    [Fact]
    public void TheBinRefundsThePlanesPrice()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer("Key_MergePlaneSuper_MergeInfo\ts1;2;0;0;")))
        {
            run.Do("drag " + Slot1 + "/planeImage/dragPlane DeleteBin", "wait 3");
            Assert.Equal("s1;0;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
            Assert.StartsWith("s17", run.Saved("Key_MergePlaneSuper_GoldNumber"));
        }
    }

    [Fact]
    public void AFreeBoxDropsEveryFifteenSecondsAndOpensIntoAPlane()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer()))
        {
            Assert.Contains("planeBoxGo(Clone)", run.Do("wait 15.5", "show MergeGroup"));
            run.Do("wait 4");
            Assert.Equal("s1;1;0;0;", run.Saved("Key_MergePlaneSuper_MergeInfo"));
        }
    }

    [Fact]
    public void PlanesEarnGoldWhileTheGameRuns()
    {
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer()))
        {
            run.Do("wait 10");
            Assert.Equal("s1510", run.Saved("Key_MergePlaneSuper_GoldNumber"));
        }
    }

    [Fact]
    public void ComingBackAfterHoursPaysASixthOfTheIncomeForTheTimeAway()
    {
        string away = "Key_OffLineEarning\ts" + DateTime.Now.AddHours(-2).ToString(System.Globalization.CultureInfo.InvariantCulture);
        using (GameRun run = GameRun.Booted(GameRun.ReturningPlayer(away)))
        {
            Assert.Contains("numberText \"1.20k\"", run.Do("show OffLineDlg"));
            run.Do("call OffLineDlg OffLineDlg.Btn_OnGetClick", "wait 0.03");
            Assert.Equal("s2700", run.Saved("Key_MergePlaneSuper_GoldNumber"));
        }
    }
}
