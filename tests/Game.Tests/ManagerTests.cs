/*
 * Tests the timer and object-pool managers by driving them through EngineLoop, which starts a
 * fresh save, advances simulated time and restarts the game. The managers are reached through
 * shared Instance singletons, so parallel tests are turned off to keep one test's state out of
 * another.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ManagerTests
{
    [Fact]
    public void TimerCountsDownCallsBackOnceAndGoesOnAfterRestart()
    {
        EngineLoop.NewSave();
        int calls = 0;
        TimerMgr.Instance.AddTimerItem("shopFreeBuy", 5, () => calls++);
        EngineLoop.Run(2.5f);
        Assert.True(TimerMgr.Instance.JudgeStateOfTimer("shopFreeBuy"));
        // 2.5 of 5 seconds remain, and the text shows 00:03, so part of a second is expected to
        // round up.
        Assert.Equal("00:03", TimerMgr.Instance.GetCruTimerData("shopFreeBuy"));

        EngineLoop.Restart();
        TimerMgr.Instance.LoadTimersData();
        // The remaining time survives the restart, but the callback has to be attached again on
        // the next line.
        Assert.Equal(3, TimerMgr.Instance.GetCurTimerSeconds("shopFreeBuy"));
        TimerMgr.Instance.ReRigisterEvent("shopFreeBuy", () => calls++);
        EngineLoop.Run(2f);
        Assert.Equal(0, calls);
        EngineLoop.Run(1f);
        // The 2 + 1 simulated seconds match the 3 restored seconds, so the callback fires exactly
        // then, and never again.
        Assert.Equal(1, calls);
        EngineLoop.Run(2f);
        Assert.Equal(1, calls);
        Assert.False(TimerMgr.Instance.JudgeStateOfTimer("shopFreeBuy"));
        Assert.Equal("00:00", TimerMgr.Instance.GetCruTimerData("shopFreeBuy"));
    }

    [Fact]
    public void TimerRemovedOrRestartedInItsCallbackKeepsOneCountdown()
    {
        EngineLoop.NewSave();
        int calls = 0;
        TimerMgr.Instance.RemoveTimerItem("none");
        TimerMgr.Instance.AddTimerItem("turnTableStr", 1, null);
        TimerMgr.Instance.RemoveTimerItem("turnTableStr");
        Action again = null;
        // The callback re-adds its own key, so three calls in 3.05 seconds prove that each re-add
        // replaces the countdown instead of stacking a second one.
        again = () => { calls++; TimerMgr.Instance.AddTimerItem("airDropBoxStr", 1, again); };
        TimerMgr.Instance.AddTimerItem("airDropBoxStr", 1, again);
        EngineLoop.Run(3.05f);
        Assert.Equal(3, calls);
        Assert.False(TimerMgr.Instance.JudgeStateOfTimer("turnTableStr"));
    }

    [Fact]
    public void PoolReusesReturnedCopiesAndIgnoresASecondReturn()
    {
        EngineLoop.NewSave();
        GameObject prefab = new GameObject("PoolTestBullet");
        prefab.SetActive(false);
        Transform root = new GameObject("root").transform;
        GameObjectPool.Instance.InitPrefabs(prefab, 2, root);
        GameObject a = GameObjectPool.Instance.FetchObject(prefab);
        GameObject b = GameObjectPool.Instance.FetchObject(prefab);
        // Only two copies were pre-made, so this third fetch must still return a new, distinct
        // object.
        GameObject c = GameObjectPool.Instance.FetchObject(prefab);
        Assert.NotSame(a, b);
        Assert.NotSame(b, c);
        Assert.True(a.activeSelf && c.activeSelf);
        Assert.Same(root, a.transform.parent);

        a.GetComponent<PoolObject>().Return();
        // If this second Return were queued, the fetch on the last line would get a again.
        a.GetComponent<PoolObject>().Return();
        Assert.False(a.activeSelf);
        Assert.Same(a, GameObjectPool.Instance.FetchObject(prefab));
        Assert.NotSame(a, GameObjectPool.Instance.FetchObject(prefab));
    }
}
