/*
 * Plays the game's sound effects and background music through one scene-wide instance that other
 * code reaches via the static Instance. Each AudioClipStruct holds a clip together with its volume
 * and 3D blend, and PlaySoundByType turns a SoundType into one of these entries before handing it
 * to PlaySound. PlaySound reuses an idle AudioSource from a pool of components on this GameObject
 * and adds a new one when none is free. Awake must build that pool before anything plays, and
 * refresh copies the voice and music on/off settings from SoundManager each time the object is
 * enabled.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class AudioClipStruct
{
    /// <summary>
    /// Clip
    /// </summary>
    public AudioClip clip;
    /// <summary>
    /// Measures how much the sound is affected by 3D spatialisation calculations (attenuation, doppler). When set to 0, the sound is played as a 2D sound and is not spatialised.
    /// </summary>
    [Range(0, 1)]
    public float blend;
    /// <summary>
    /// The volume of the sound while playing.
    /// </summary>
    [Range(0, 1)]
    public float volume = 1;
}

public class SoundSys : MonoBehaviour
{
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private static AudioListener mListener;//static 声明静态
    [Header("打开空投箱")]
    public AudioClipStruct openAirBoxClip;
    [Header("合成时")]
    public AudioClipStruct mergeClip;
    [Header("解锁")]
    public AudioClipStruct unLockClip;
    [Header("收获金币")]
    public AudioClipStruct getGoldClip;
    [Header("收获钻石")]
    public AudioClipStruct getJewelClip;
    [Header("购买飞机")]
    public AudioClipStruct buyPlaneClip;
    [Header("击中病毒")]
    public AudioClipStruct hitClip;
    [Header("病毒裂开_1")]
    public AudioClipStruct brokenClip_1;
    [Header("病毒裂开_2")]
    public AudioClipStruct brokenClip_2;
    [Header("病毒裂开_3")]
    public AudioClipStruct brokenClip_3;
    [Header("病毒裂开_4")]
    public AudioClipStruct brokenClip_4;
    [Header("病毒裂开_5")]
    public AudioClipStruct brokenClip_5;
    [Header("病毒裂开_6")]
    public AudioClipStruct brokenClip_6;
    [Header("死亡音效")]
    public AudioClipStruct dieClip;
    [Header("吃到buff")]
    public AudioClipStruct eatBuff;
    [Header("威力炮弹炸开音效")]
    public AudioClipStruct powerShellBroken;
    [Header("激光发射音效")]
    public AudioClipStruct laserBroken;
    [Header("分裂炮弹炸开音效")]
    public AudioClipStruct splitShellBroken;
    [Header("螺旋丸炮弹炸开音效")]
    public AudioClipStruct rotateShellBroken;
    [Header("双子星打击音效")]
    public AudioClipStruct doubleFireBroken;
    [Header("警告滴滴")]
    public AudioClipStruct warningClip;
    [Header("翻牌")]
    public AudioClipStruct drawCardClip;
    [Header("打开宝箱")]
    public AudioClipStruct openAwardBoxClip;

    [Header("背景音乐AudioSource")]
    public AudioSource _bgAudioSource;
    [Header("背景音乐")]
    public AudioClipStruct mainbgm;

    public AudioClipStruct playbgm;

    public GameObject _BG;


    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private Dictionary<SoundType, AudioSource> dic = null;
    public static SoundSys Instance = null;

    [Header("Hit AudioSource")]
    public AudioSource _hitAudioSource;

    /// <summary>
    /// 是否开启了声音
    /// </summary>
    private bool isOppenState = true;
    /// <summary>
    /// 是否声音连续
    /// </summary>
    public bool isContinuously;
    /// <summary>
    /// 控制时长
    /// </summary>
    private float intervals = 0.2f;
    /// <summary>
    /// 制定时长
    /// </summary>
    public float intervalsCd = 0.2f;

    /// <summary>
    /// 音乐组件
    /// </summary>
    private List<AudioSource> listAudioSource;
    private void Awake()
    {
        // Assigned unconditionally, so if several instances exist, the last one to wake becomes
        // Instance.
        Instance = this;
        // Must run before any PlaySound call, because PlaySound iterates listAudioSource without a
        // null check.
        InitData();
        _bgAudioSource.loop = true;
    }


    private void OnEnable()
    {
        refresh();
    }

    public void refresh()
    {
        // Effects and the hit source are gated by the voice setting, while the background object
        // follows the music setting.
        isOppenState = SoundManager.Instance.GetCurVoiceState();
        _BG.SetActive(SoundManager.Instance.GetCurBgMusicState());
        // PlaySoundHit does not check isOppenState, so switching this GameObject off is what keeps
        // hit sounds silent when the voice setting is off.
        _hitAudioSource.gameObject.SetActive(SoundManager.Instance.GetCurVoiceState());
    }

    /// <summary>
    /// Turns the hit source on by enabling the component, not by calling Play, and only on the
    /// first hit of a burst. Each later hit only pushes back the end of the burst.
    /// </summary>
    public void PlaySoundHit()
    {
        if (!isContinuously)
        {
            _hitAudioSource.enabled = true;
        }
        isContinuously = true;
        intervals = intervalsCd;
    }

    /// <summary>
    /// Runs every frame from Update. For example, with intervalsCd at 0.2 and 60 frames per second,
    /// the source is disabled about 12 frames after the last PlaySoundHit.
    /// </summary>
    public void UpdateHitState()
    {
        if (!isContinuously)
        {
            return;
        }
        else
        {
            intervals -= Time.deltaTime;
            if (intervals <= 0)
            {
                isContinuously = false;
                // Disabling the component is what ends the hit sound.
                _hitAudioSource.enabled = false;
            }

        }


    }

    /// <param name="volume">音量</param>
    /// <param name="pitch">频率</param>
    /// <param name="blend">浑厚程度</param>
    public void PlaySoundByType(SoundType type,float volume = 1.0f,float pitch =1.0f,float blend = 0)
    {

        // With voice off, this returns before a clip is chosen.
        if(isOppenState == false)
        {
            return;
        }



        // Stays null for any type the switch does not list, and that null is still passed to
        // PlaySound.
        AudioClip _clip = null;

        // For every listed type, the caller's volume and blend are replaced by the inspector
        // values, and only pitch passes through unchanged.
        switch (type)
        {
            case SoundType.OpenAirBox:
                _clip = openAirBoxClip.clip;
                volume = openAirBoxClip.volume;
                blend = openAirBoxClip.blend;
                break;
            case SoundType.Merge:
                _clip = mergeClip.clip;
                volume = mergeClip.volume;
                blend = mergeClip.blend;
                break;
            case SoundType.UnLock:
                _clip = unLockClip.clip;
                volume = unLockClip.volume;
                blend = unLockClip.blend;
                break;
            case SoundType.GetGold:
                _clip = getGoldClip.clip;
                volume = getGoldClip.volume;
                blend = getGoldClip.blend;
                break;
            case SoundType.GetJewel:
                _clip = getJewelClip.clip;
                volume = getJewelClip.volume;
                blend = getJewelClip.blend;
                break;
            case SoundType.BuyPlane:
                _clip = buyPlaneClip.clip;
                volume = buyPlaneClip.volume;
                blend = buyPlaneClip.blend;
                break;
            case SoundType.die:
                _clip = dieClip.clip;
                volume = dieClip.volume;
                blend = dieClip.blend;
                break;
            case SoundType.broken_1:
                _clip = brokenClip_1.clip;
                volume = brokenClip_1.volume;
                blend = brokenClip_1.blend;
                break;
            case SoundType.broken_2:
                _clip = brokenClip_2.clip;
                volume = brokenClip_2.volume;
                blend = brokenClip_2.blend;
                break;
            case SoundType.broken_3:
                _clip = brokenClip_3.clip;
                volume = brokenClip_3.volume;
                blend = brokenClip_3.blend;
                break;
            case SoundType.broken_4:
                _clip = brokenClip_4.clip;
                volume = brokenClip_4.volume;
                blend = brokenClip_4.blend;
                break;
            case SoundType.broken_5:
                _clip = brokenClip_5.clip;
                volume = brokenClip_5.volume;
                blend = brokenClip_5.blend;
                break;
            case SoundType.broken_6:
                _clip = brokenClip_6.clip;
                volume = brokenClip_6.volume;
                blend = brokenClip_6.blend;
                break;
            case SoundType.hit:
                _clip = hitClip.clip;
                volume = hitClip.volume;
                blend = hitClip.blend;
                break;
            case SoundType.eatBuff:
                _clip = eatBuff.clip;
                volume = eatBuff.volume;
                blend = eatBuff.blend;
                break;
            case SoundType.PowerShellBroken:
                _clip = powerShellBroken.clip;
                volume = powerShellBroken.volume;
                blend = powerShellBroken.blend;
                break;
            case SoundType.LaserBroken:
                _clip = laserBroken.clip;
                volume = laserBroken.volume;
                blend = laserBroken.blend;
                break;
            case SoundType.SplitShellBroken:
                _clip = splitShellBroken.clip;
                volume = splitShellBroken.volume;
                blend = splitShellBroken.blend;
                break;
            case SoundType.RotateShellBroken:
                _clip = rotateShellBroken.clip;
                volume = rotateShellBroken.volume;
                blend = rotateShellBroken.blend;
                break;
            case SoundType.DoubleFireBroken:
                _clip = doubleFireBroken.clip;
                volume = doubleFireBroken.volume;
                blend = doubleFireBroken.blend;
                break;
            case SoundType.Warning:
                _clip = warningClip.clip;
                volume = warningClip.volume;
                blend = warningClip.blend;
                break;
            case SoundType.DrawCard:
                _clip = drawCardClip.clip;
                volume = drawCardClip.volume;
                blend = drawCardClip.blend;
                break;
            case SoundType.OpenAwardBox:
                _clip = openAwardBoxClip.clip;
                volume = openAwardBoxClip.volume;
                blend = openAwardBoxClip.blend;
                break;
            default:
                break;
        }

        PlaySound(_clip, volume, pitch, blend);
    }

    private void InitData()
    {
        // Called only from Awake; because this appends without clearing, a second call would add
        // the same components again.
        if (listAudioSource == null)
        {
            listAudioSource = new List<AudioSource>();

        }

        // Collects only AudioSources on this GameObject, not on its children.
        AudioSource[] audioComponents = this.gameObject.GetComponents<AudioSource>();//数组
        for (int i = 0; i < audioComponents.Length; i++)
        {
            listAudioSource.Add(audioComponents[i]);
        }
    }

    /// <param name="pitch">声调,也就是频率</param>
    /// <param name="blend">rang是[0,1]之间的值,0为2D,1为3D.数值越小声音越大，反之亦然</param>
    public void PlaySound(AudioClip clip, float volume = 1.0f, float pitch = 1.0f, float blend = 0f)
    {
        
        // Repeats the voice check so that callers using PlaySound directly are also muted.
        if (isOppenState == false)
        {
            return;
        }

        bool findNew_AudioSource = false;

        // Takes the first source in list order that is not playing, so earlier sources are reused
        // first.
        for (int i = 0; i < listAudioSource.Count; i++)
        {
            if (listAudioSource[i].isPlaying == false)
            {
                findNew_AudioSource = true;
                listAudioSource[i].PlayOneShot(clip);
                listAudioSource[i].pitch = pitch;
                listAudioSource[i].volume = volume;
                // Pitch, volume and spatialBlend are set after PlayOneShot on the same reused
                // source, so whatever the previous sound left there is overwritten on every call.
                listAudioSource[i].spatialBlend = blend;//指定声音受3d影响的程度??  0~1
                break;
            }
        }
        //如果没找到，则新增加一个组件
        if (findNew_AudioSource == false)
        {
            AudioSource _newAu = this.gameObject.AddComponent<AudioSource>();
            listAudioSource.Add(_newAu);
            _newAu.PlayOneShot(clip);
            _newAu.pitch = pitch;
            _newAu.volume = volume;
            _newAu.spatialBlend = blend;
        }
    }


    /// <summary>
    /// The volume argument is replaced by the clip's inspector volume for main and play, while
    /// pitch is applied as given. Any other type assigns a null clip.
    /// </summary>
    public void PlayBGMusic(BgMusicType type,float volume = 1.0f,float pitch = 1.0f)
    {

        AudioClip _clip = null;


        switch (type)
        {
            case BgMusicType.main:
                _clip = mainbgm.clip;
                volume = mainbgm.volume;
                break;
            case BgMusicType.play:
                _clip = playbgm.clip;
                volume = playbgm.volume;
                break;
            default:
                break;
        }

        _bgAudioSource.clip = _clip;
        _bgAudioSource.volume = volume;
        _bgAudioSource.pitch = pitch;
        _bgAudioSource.Play();
    }

    public void StopBGMusic()
    {
        // Only mutes the source; the clip keeps playing and looping, and the next PlayBGMusic sets
        // a volume again.
        _bgAudioSource.volume = 0;
    }


    void Update()
    {
        UpdateHitState();
    }
}
