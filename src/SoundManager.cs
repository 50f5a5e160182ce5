/*
 * Holds on/off switches for background music, sound effects and vibration, and stores each in
 * PlayerPrefs as 1 or 0. InitData loads the stored values. Each Set method flips one switch and
 * writes it back. The getters only report the current state.
 */
using UnityEngine;


/// <summary>
/// 音效&&震动管理类
/// </summary>
public class SoundManager
{
    private static SoundManager _instance;
    private readonly string Key_BGMusicStatus = "Key_BGMusicStatus";
    private readonly string Key_SoundEffectStatus = "Key_SoundEffectStatus";
    private readonly string Key_VibrateStatus = "Key_VibrateStatus";

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SoundManager();
            }
            return _instance;
        }
    }


    /// <summary>
    /// 默认打开
    /// </summary>
    private static bool isBgMusicOpen = true;
    /// <summary>
    /// 判断音效是否打开
    /// </summary>
    private static bool isSoundEffectOpen = true;
    /// <summary>
    /// 判断震动是否打开
    /// </summary>
    private static bool isVibrateOpen = true;

    public bool GetBgMusicStatus
    {
        get { return isBgMusicOpen; }
    }

    public bool GetSoundEffectStatus
    {
        get { return isSoundEffectOpen; }
    }
    public bool GetVibrateStatus
    {
        get { return isVibrateOpen; }
    }

    public void InitData()
    {
        //BGC
        int bgMusic = PlayerPrefs.GetInt(Key_BGMusicStatus, 1);
        //SE
        int soundEffect = PlayerPrefs.GetInt(Key_SoundEffectStatus, 1);
        //Virbrate
        int virbrateStatus = PlayerPrefs.GetInt(Key_VibrateStatus, 1);
        // Only 0 turns a switch off; any other stored number counts as on.
        if (bgMusic == 0)
        {
            isBgMusicOpen = false;
        }
        else
        {
            isBgMusicOpen = true;
        }
        if (soundEffect == 0)
        {
            isSoundEffectOpen = false;
        }
        else
        {
            isSoundEffectOpen = true;
        }
        if (virbrateStatus == 0)
        {
            isVibrateOpen = false;
        }
        else
        {
            isVibrateOpen = true;
        }
    }

    /// <summary>
    /// 音效开关
    /// </summary>
    public void SetSoundEffectStatus()
    {
        // The switch is toggled rather than set to a value, so calling this twice restores the
        // original state.
        isSoundEffectOpen = !isSoundEffectOpen;

        int result = 1;
        if (isSoundEffectOpen)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        // Saving right after the toggle keeps the stored value matching the in-memory flag.
        PlayerPrefs.SetInt(Key_SoundEffectStatus, result);
    }

    /// <summary>
    /// 判断音效状态是否打开
    /// </summary>
    public bool GetCurVoiceState()
    {
        // This returns the same value as GetSoundEffectStatus.
        if (isSoundEffectOpen)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public void SetBgMusicStatus()
    {
        // The background music switch is toggled and then persisted in the same way as sound
        // effects.
        isBgMusicOpen = !isBgMusicOpen;

        int result = 1;
        if (isBgMusicOpen)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        PlayerPrefs.SetInt(Key_BGMusicStatus, result);
    }

    /// <summary>
    /// 判断背景音乐的状态是否打开
    /// </summary>
    public bool GetCurBgMusicState()
    {
        // This returns the same value as GetBgMusicStatus.
        if (isBgMusicOpen)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 震动开关
    /// </summary>
    public void SetVibrateStatus()
    {
        // The vibration switch follows the same toggle-and-save pattern; 0 is written when it
        // turns off.
        isVibrateOpen = !isVibrateOpen;

        int result = 1;
        if (isVibrateOpen)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        PlayerPrefs.SetInt(Key_VibrateStatus, result);
    }

    /// <summary>
    /// 判断震动的状态是否打开
    /// </summary>
    public bool GetCurVibrateState()
    {
        // This returns the same value as GetVibrateStatus.
        if (isVibrateOpen)
        {
            return true;
        }
        return false;
    }
}
