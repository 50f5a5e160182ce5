/*
 * Lazily created singleton that carries reward callback hooks and two counters saved across
 * sessions. SetAirDropDlg picks the air drop type, and AirDropAwardCB then fires only the
 * callbacks for that type, so the type must be set before the award callback runs. The defeat
 * count and the try-plane flag are read from PlayerPrefs once, in the constructor, and written
 * back on every change.
 */
using System;
using UnityEngine;

public class AdvertiseMgr
{
    private static AdvertiseMgr _instance;
    public System.Action OnAirDropWithPlaneEvent;
    public System.Action OnAirDropWithEarningEvent;
    public System.Action<int> OnFastBuyLevelUpEvent;
    /// <summary>
    /// Starts as AirDropType.None until SetAirDropDlg is called, and None makes AirDropAwardCB do
    /// nothing.
    /// </summary>
    private AirDropType _dropType;
    public System.Action OnTurnTableAddSpeedEvent;
    public System.Action OnTurnTableFourHourEvent;
    public System.Action OnTurnTableFourPlaneEvent;
    public System.Action OnTurnTableTwentyJewelEvent;
    public System.Action OnTurnTableFiveEarningEvent;
    public System.Action OnTurnTableOneDayEvent;
    private static readonly string Key_MergePlaneSuper_DefeateCount = "Key_MergePlaneSuper_DefeateCount";
    private static readonly string Key_MergePlaneSuper_TryPlaneStatue = "Key_MergePlaneSuper_TryPlaneStatue";
    private int _defeateCount;
    private bool _isUseTryPlane;

    public AdvertiseMgr()
    {
        // Defaults to 0 when no value has been stored yet.
        _defeateCount = PlayerPrefs.GetInt(Key_MergePlaneSuper_DefeateCount, 0);
        // PlayerPrefs has no bool type, so the flag is stored as an int: 1 means true and any
        // other stored value reads as false.
        _isUseTryPlane = PlayerPrefs.GetInt(Key_MergePlaneSuper_TryPlaneStatue, 0) == 1;
    }

    public static AdvertiseMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdvertiseMgr();
            }
            return _instance;
        }
    }

    public AirDropType GetAirDropType
    {
        get
        {
            return _dropType;
        }
    }

    public void SetAirDropDlg(AirDropType _type)
    {
        _dropType = _type;
    }

    public void AirDropAwardCB()
    {
        switch (_dropType)
        {
            case AirDropType.None:
                break;
            // Any listeners run first, then an AirDropBox is added through AirBoxMgr. The box is
            // added even when no listener is registered.
            case AirDropType.FourPlane:
                if (OnAirDropWithPlaneEvent != null)
                {
                    OnAirDropWithPlaneEvent();
                }
                AirBoxMgr.Instance.VedioAddAirBox(AirBoxType.AirDropBox);
                break;
            case AirDropType.FiveMultipleEarning:
                if (OnAirDropWithEarningEvent != null)
                {
                    OnAirDropWithEarningEvent();
                }
                break;
        }
    }

    public int GetDefeateCount
    {
        get
        {
            return _defeateCount;
        }
    }

    public bool GetUseTryPlaneState
    {
        get
        {
            return _isUseTryPlane;
        }
    }

    public void AddDefeateCount(int number)
    {
        // The number is not range-checked, so a negative value lowers the count. Each call saves
        // the new total at once.
        _defeateCount += number;
        PlayerPrefs.SetInt(Key_MergePlaneSuper_DefeateCount, _defeateCount);
    }

    public void ResetDefeateCount()
    {
        _defeateCount = 0;
        PlayerPrefs.SetInt(Key_MergePlaneSuper_DefeateCount, _defeateCount);
    }

    public bool IsShowMaxLevelPlane()
    {
        // For example, counts 0 and 1 return false and 2 or more return true. It stays true until
        // ResetDefeateCount sets the count back to 0.
        return _defeateCount >= 2;
    }

    public void SetFreeUsePlaneState(bool isUse)
    {
        _isUseTryPlane = isUse;
        // Stores the flag as 1 or 0 so it matches the comparison in the constructor.
        int state = isUse ? 1 : 0;
        PlayerPrefs.SetInt(Key_MergePlaneSuper_TryPlaneStatue, state);
    }

    public System.Action OnWaitingTipHideEvent;
}
