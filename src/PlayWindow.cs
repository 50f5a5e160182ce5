/*
 * Runs the in-play HUD: level numbers, an enemy-progress bar, queued weapon/buff hint popups, buff
 * icons, a pause panel and boss warning effects. OnEnable resets all of this, reads the current
 * level and subscribes to SceneManager and Player events, and OnDisable removes those
 * subscriptions. The progress bar is driven two ways: SceneManager fill events animate it to a
 * given fraction, while BarFillRefresh adds to a kill count and tweens it. Hint popups wait in
 * buffHintList, and WeaponHintAni plays them one at a time, each finished one starting the next.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BuffListInfo
{
    public LuckBox.BuffType _btType;
    public GameObject obj;

    public BuffListInfo(LuckBox.BuffType b, GameObject o)
    {
        _btType = b;
        obj = o;
    }
}

public class PlayWindow : MonoBehaviour
{
    
    [Header("关卡等级Left")]
    public Text leftText;

    [Header("关卡等级Center")]
    public Text centerText;

    [Header("关卡等级Right")]
    public Text RightText;

    [Header("进度条")]
    public Image fillImage;

    [Header("进度信息")]
    public Text fillText;

    [Header("Buff列表")]
    public List<BuffeShow> _buffList;

    public GameObject weaponHintGo;

    /// <summary>
    /// Set in Awake, so the window awoken last is the one other code reaches.
    /// </summary>
    public static PlayWindow Instance;
    /// <summary>
    /// Queue of pending hint popups, whose first usable entry is the one animating; WeaponHintAni
    /// removes each entry when its popup ends.
    /// </summary>
    private List<BuffListInfo> buffHintList;

    [Header("暂停黑色面板")]
    public GameObject pauseGo;

    [Header("警告")]
    public GameObject warningGo;
    [Header("Boss出场")]
    public GameObject showBossLogo;
    [Header("关卡")]
    public Text newLevelText;

    private int totalEnemyNumber;
    /// <summary>
    /// Running total of the counts passed to BarFillRefresh; zeroed on every enable.
    /// </summary>
    private int curEnemyNumber;

    /// <summary>
    /// Kept so that a new fill event can stop an animation still running.
    /// </summary>
    private Coroutine fillCoroutine;
    /// <summary>
    /// Null means no hint popup is animating; WeaponAnimation only starts the queue when it is
    /// null.
    /// </summary>
    private Coroutine weaponCoroutine;

    [Header("进度条")]
    public GameObject barGo;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Runs the window animation forward, the opposite of HideBar(true) after a boss warning.
        HideBar(false);
        pauseGo.SetActive(true);
        curEnemyNumber = 0;
        totalEnemyNumber = Spawner.Instance.EnemyTotalNum;
        SceneManager.Instance.OnFillAmountEvent += FillInfoShow;
        SoundSys.Instance.PlayBGMusic(BgMusicType.play);
        weaponHintGo.SetActive(false);
        // Popups left from the previous enable are destroyed so they do not linger on screen.
        if (buffHintList != null)
        {
            for(int i = 0; i < buffHintList.Count; i++)
            {
                if (buffHintList[i] != null)
                {
                    Destroy(buffHintList[i].obj);
                }
            }
            buffHintList.Clear();
        }
        buffHintList = new List<BuffListInfo>();
        // Deactivating the object stops its coroutines without reaching the line that nulls this,
        // so it is cleared here or the queue would never start again.
        weaponCoroutine = null;
        Refresh();
        for (int i = 0; i < _buffList.Count; i++)
        {
            _buffList[i].gameObject.SetActive(false);
        }
        MergeMgr.Instance.ResetPlayTime();
        fillImage.fillAmount = 0;
        fillText.text = "0%";
        StartEmptyWarning(false);

        // Each enable adds these handlers once; OnDisable takes them off again.
        Player.Instance.OnUpdateVelocityEvent += SetPause;
        Player.Instance.ClearScreenEvent += ClearScreen;
    }

    private void OnDisable()
    {
        SceneManager.Instance.OnFillAmountEvent -= FillInfoShow;
        Player.Instance.OnUpdateVelocityEvent -= SetPause;
        Player.Instance.ClearScreenEvent -= ClearScreen;
    }

    /// <summary>
    /// Ignored outside play; the panel is shown when isPause is false and hidden when it is true.
    /// </summary>
    private void SetPause(bool isPause)
    {
        if (!SceneManager.Instance.isPlaying)
        {
            return;
        }
        pauseGo.SetActive(!isPause);
    }

    /// <summary>
    /// Showing the panel also forces the bar to 100% through FireFinish.
    /// </summary>
    public void SetPausePanel(bool flag)
    {
        pauseGo.SetActive(flag);
        if (flag)
        {
            FireFinish();
        }
    }

    void Start()
    {
    }

    void Update()
    {
        MergeMgr.Instance.AddGameTimer(Time.deltaTime);
    }


    private void StartEmptyWarning(bool isTrue)
    {
        warningGo.SetActive(isTrue);
    }

    public void FillInfoShow(float percent)
    {
        // A new target restarts the animation from wherever the bar currently is.
        if (fillCoroutine != null)
        {
            StopCoroutine(fillCoroutine);
            fillCoroutine = null;
        }
        fillCoroutine = StartCoroutine(FillAnimation(percent));
    }

    IEnumerator FillAnimation(float _percent)
    {
        yield return null;
        float totalTimer = 3f;
        float curtimer = 0;

        // Lerp starts from the current fill each frame with t growing to 1 over 3 s, so the bar
        // eases in and reaches the target by 3 s at the latest; for example, at t = 0.5 each frame
        // halves the remaining gap.
        while (Mathf.Abs(_percent - fillImage.fillAmount) > 0.01f)
        {
            curtimer += Time.deltaTime;
            curtimer = Mathf.Min(curtimer, totalTimer);
            fillImage.fillAmount = Mathf.Lerp(fillImage.fillAmount, _percent, curtimer / totalTimer);
            fillText.text = (int)(fillImage.fillAmount * 100) + "%";
            yield return null;
        }
        // The loop stops within 0.01, so the exact value is set at the end.
        fillImage.fillAmount = _percent;
        fillText.text = (int)(fillImage.fillAmount * 100)  + "%";
    }

    /// <summary>
    /// 关卡刷新
    /// </summary>
    public void Refresh()
    {
        int curLevel = SceneManager.Instance.CurLevel;
        leftText.text = (curLevel - 1).ToString();
        centerText.text = curLevel.ToString();
        RightText.text = (curLevel + 1).ToString();
        // Hides the left number's container on level 1, so "0" is never shown.
        leftText.transform.parent.gameObject.SetActive(curLevel > 1);
        newLevelText.text = "第 " + curLevel + " 关";
    }

    public void WeaponAnimation(LuckBox.BuffType _type,BuffShowType _showType)
    {
        // Copies the template popup, which OnEnable keeps inactive, so the copy stays hidden until
        // WeaponHintAni shows it.
        GameObject go = Instantiate(weaponHintGo, transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        BuffListInfo bli = new BuffListInfo(_type, go);
        buffHintList.Add(bli);

        // If a popup is already playing, the new entry just waits; WeaponHintAni chains to it
        // later.
        if (weaponCoroutine == null)
        {
            for (int i = 0; i < buffHintList.Count; i++) {
                if (buffHintList[i] != null && (buffHintList[i].obj != null))
                {
                    weaponCoroutine = StartCoroutine(WeaponHintAni(buffHintList[i]));
                    break;
                }
            }
        }

        // Normal icons restart only when their buff type matches, while a Left or Right slot takes
        // on the new type; turning an icon off and on again restarts its display.
        for (int i = 0; i < _buffList.Count; i++)
        {
            if (_buffList[i]._info.showType == _showType)
            {
                switch (_buffList[i]._info.showType)
                {
                    case BuffShowType.Normal:
                        if (_buffList[i]._info.buffType == _type)
                        {
                            _buffList[i].gameObject.SetActive(false);
                            _buffList[i].gameObject.SetActive(true);
                        }
                        break;
                    case BuffShowType.Left:
                    case BuffShowType.Right:
                        _buffList[i]._info.buffType = _type;
                        _buffList[i].gameObject.SetActive(false);
                        _buffList[i].gameObject.SetActive(true);
                        break;
                }
            }
        }
    }

    private IEnumerator WeaponHintAni(BuffListInfo _bli)
    {
        GameObject targetObj = _bli.obj;
        // Each popup starts 720 units to the left and fully transparent, then slides to the center
        // while fading in.
        targetObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.left * 720;
        Image targetImage = targetObj.GetComponent<Image>();
        targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 0);
        targetObj.transform.localScale = Vector3.one;
        targetObj.SetActive(true);

        // Slide-in, a 0.2 s hold, then a 0.2 s shrink with 0.1 s to spare before the popup is
        // destroyed.
        yield return StartCoroutine(WeaponStep_1(_bli));

        yield return new WaitForSeconds(.2f);

        targetObj.transform.DOScale(0, .2f);

        yield return new WaitForSeconds(.3f);

        targetObj.SetActive(false);
        Destroy(targetObj);
        buffHintList.Remove(_bli);

        // Cleared before scanning, so it stays null when the queue is empty and the next
        // WeaponAnimation call restarts it.
        weaponCoroutine = null;
        for (int i = 0; i < buffHintList.Count; i++)
        {
            if (buffHintList[i] != null && (buffHintList[i].obj != null))
            {
                weaponCoroutine = StartCoroutine(WeaponHintAni(buffHintList[i]));
                break;
            }
        }
    }

    private IEnumerator WeaponStep_1(BuffListInfo _bli)
    {
        GameObject _obj = _bli.obj;
        _obj.GetComponent<WeaponHint>().HintAnimationByType(_bli._btType);
        RectTransform rect = _obj.GetComponent<RectTransform>();
        Image targetImage = _obj.GetComponent<Image>();

        float lerpTimer = 0;

        // Exits when the position is within 0.1 of the center and alpha is within 0.02 of 1; with
        // t capped at 0.2, each frame then covers a fifth of the remaining gap, for example 720 to
        // 576 to 460.8.
        while (Mathf.Abs(Vector3.Distance(rect.anchoredPosition3D, Vector3.zero)) > 0.1f || Mathf.Abs(_obj.GetComponent<Image>().color.a - 1) > 0.02f)
        {
            lerpTimer += Time.deltaTime;
            lerpTimer = Mathf.Min(lerpTimer, 0.2f);
            rect.anchoredPosition3D = Vector3.Lerp(rect.anchoredPosition3D, Vector3.zero, lerpTimer);
            targetImage.color = Color.Lerp(targetImage.color, new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 1), lerpTimer);
            // Yielding a float only waits one frame.
            yield return Time.deltaTime;
        }

        rect.anchoredPosition3D = Vector3.zero;
        targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 1f);
    }

    /// <summary>
    /// Must be started as a coroutine; the warning shows for 3 s, then HideBar(true) runs the
    /// window animation in reverse.
    /// </summary>
    public IEnumerator ShowBossWaveEffect()
    {
        Debug.LogError("开始显示");
        StartEmptyWarning(true);
        SoundSys.Instance.PlaySoundByType(SoundType.Warning, 1, 1);
        Spawner.Instance.SetWarningBossWaveState(true);
        yield return new WaitForSeconds(3f);
        Spawner.Instance.SetWarningBossWaveState(false);
        Debug.LogError("显示结束");
        StartEmptyWarning(false);
        HideBar(true);
    }

    public IEnumerator ShowOutBigBossEffect()
    {
        showBossLogo.SetActive(true);
        yield return new WaitForSeconds(3f);
        showBossLogo.SetActive(false);
    }

    private void ClearScreen()
    {
        showBossLogo.SetActive(false);
    }

    public void BarFillRefresh(int reduceNum)
    {
        curEnemyNumber += reduceNum;
        // Capped at 0.99 so only FireFinish shows 100%; for example, 30 of 50 enemies gives 0.6
        // and "60%".
        float _percent = Mathf.Min(0.99f, (float)curEnemyNumber / Spawner.Instance.EnemyTotalNum);
        fillImage.DOFillAmount(_percent, 0.5f);
        // The text shows the new progress at once, while the bar tweens to it over half a second.
        fillText.text = (int)(_percent * 100) + "%";
    }

    public void FireFinish()
    {
        fillImage.fillAmount = 1f;
        fillText.text = "100%";
    }

    public void HideBar(bool isEnable = true)
    {
        // isEnable true sets speed −1, so the clip runs backward from its end; false runs it
        // forward from the same point.
        var ani = GetComponent<Animator>();
        ani.StartPlayback();
        ani.speed = isEnable ? -1 : 1;
        ani.Play("_play_window_ani", 0, 1f);
    }
}
