/*
 * Keeps countdowns by key in one dictionary that Update decrements by the frame time; a timer that
 * reaches zero is removed and then its callback runs. Every change, and every frame that begins
 * with timers, writes all of them to PlayerPrefs as text, and LoadTimersData rebuilds them without
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Named countdowns, ticked every frame. The remaining seconds are saved, so a countdown goes on
/// after a restart once LoadTimersData has run; its owner registers the callback again.
/// </summary>
public class TimerMgr : MonoBehaviour
{
    private static readonly string Key_TimerMgr_Timers = "Key_TimerMgr_Timers";

    private class TimerItem
    {
        public float remaining;
        public Action onDone;
    }

    private static TimerMgr _instance;
    private Dictionary<string, TimerItem> _timers = new Dictionary<string, TimerItem>();

    public static TimerMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("TimerMgr");
                go.AddComponent<TimerMgr>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        if (_timers.Count == 0)
        {
            return;
        }
        // Iterates over a copy of the keys because callbacks may add or remove timers; one removed
        // by an earlier callback this frame is skipped, and one added now first ticks next frame.
        foreach (string key in _timers.Keys.ToList())
        {
            TimerItem item;
            if (!_timers.TryGetValue(key, out item))
            {
                continue;
            }
            item.remaining -= Time.deltaTime;
            if (item.remaining <= 0)
            {
                // Removed before the callback, which may start the same timer again.
                _timers.Remove(key);
                if (item.onDone != null)
                {
                    item.onDone();
                }
            }
        }
        SaveTimersData();
    }

    public void AddTimerItem(string key, int seconds, Action onDone)
    {
        // Starting a key that already runs replaces its time and callback.
        _timers[key] = new TimerItem { remaining = seconds, onDone = onDone };
        SaveTimersData();
    }

    public void RemoveTimerItem(string key)
    {
        _timers.Remove(key);
        SaveTimersData();
    }

    public void ReRigisterEvent(string key, Action onDone)
    {
        TimerItem item;
        if (_timers.TryGetValue(key, out item))
        {
            item.onDone = onDone;
        }
    }

    public bool JudgeStateOfTimer(string key)
    {
        return _timers.ContainsKey(key);
    }

    public int GetCurTimerSeconds(string key)
    {
        TimerItem item;
        // Rounded up: 0.2 s left reads 1, and a timer that is absent reads 0.
        return _timers.TryGetValue(key, out item) ? Mathf.CeilToInt(item.remaining) : 0;
    }

    /// <summary>
    /// "mm:ss"; "00:00" once the timer has ended.
    /// </summary>
    public string GetCruTimerData(string key)
    {
        int seconds = GetCurTimerSeconds(key);
        // 125 seconds gives "02:05"; minutes are not capped, so 3725 gives "62:05".
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    public void LoadTimersData()
    {
        _timers.Clear();
        // Entries look like "key:seconds|key:seconds"; LastIndexOf lets a key contain ':'. Time
        // that passed while the game was closed is not subtracted.
        string data = PlayerPrefs.GetString(Key_TimerMgr_Timers);
        foreach (string entry in data.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int split = entry.LastIndexOf(':');
            _timers[entry.Substring(0, split)] = new TimerItem { remaining = float.Parse(entry.Substring(split + 1), System.Globalization.CultureInfo.InvariantCulture) };
        }
    }

    private void SaveTimersData()
    {
        // Invariant culture keeps '.' as the decimal point, matching the parse in LoadTimersData.
        string data = string.Join("|", _timers.Select(t => t.Key + ":" + t.Value.remaining.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        PlayerPrefs.SetString(Key_TimerMgr_Timers, data);
    }
}
