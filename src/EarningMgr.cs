/*
 * Pays passive gold once per second of play, taking the base rate from PlaneMergeMgr and
 * multiplying it while a five-times bonus timer or a double-speed timer is running. Both timers
 * count down in Update. They are restored from PlayerPrefs when the component is enabled and saved
 * when it is disabled. In that same enable/disable window, handlers subscribed to AdvertiseMgr
 * events extend them.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarningMgr : MonoBehaviour
{
    private static EarningMgr _instance;
    /// <summary>
    /// 加速时间
    /// </summary>
    [HideInInspector]
    public float addSpeedTime;
    /// <summary>
    /// 五倍收益总时长
    /// </summary>
    [HideInInspector]
    public float earningTime;

    /// <summary>
    /// 当前时间记录
    /// </summary>
    private float curTime;
    private float totalTime = 5;

    public static EarningMgr Instance
    {
        get
        {
            // AddComponent runs Awake at once, which assigns _instance, so the freshly created
            // object is what gets returned.
            if (_instance == null)
            {
                GameObject go = new GameObject("EarningMgr");
                go.AddComponent<EarningMgr>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        addSpeedTime = PlayerPrefs.GetFloat(Common.Key_OnLineAddSpeedTime);
        earningTime = PlayerPrefs.GetFloat(Common.Key_FiveMultipleEarningTime);

        AdvertiseMgr.Instance.OnAirDropWithEarningEvent += FiveMultipleEarningTime;
        AdvertiseMgr.Instance.OnTurnTableAddSpeedEvent += AddSpeedEarningTime;
        AdvertiseMgr.Instance.OnTurnTableFiveEarningEvent += FiveMultipleEarningTime;
    }

    private void OnDisable()
    {
        PlayerPrefs.SetFloat(Common.Key_OnLineAddSpeedTime, addSpeedTime);
        PlayerPrefs.SetFloat(Common.Key_FiveMultipleEarningTime, earningTime);

        AdvertiseMgr.Instance.OnAirDropWithEarningEvent -= FiveMultipleEarningTime;
        AdvertiseMgr.Instance.OnTurnTableAddSpeedEvent -= AddSpeedEarningTime;
        AdvertiseMgr.Instance.OnTurnTableFiveEarningEvent -= FiveMultipleEarningTime;
    }

    void Start()
    {

    }

    void Update()
    {
        // A timer stops at the first value at or below zero, which may be slightly negative; that
        // still reads as inactive.
        if (addSpeedTime > 0)
        {
            addSpeedTime -= Time.deltaTime;
        }
        if (earningTime > 0)
        {
            earningTime -= Time.deltaTime;
        }

        //时间累计
        curTime += Time.deltaTime;

        //check 收益
        if (curTime >= 1)
        {
            // Subtracting one second instead of resetting keeps the fractional remainder, so 1.03
            // becomes 0.03. Only one payout happens per frame: a 2.5 second frame pays once, and
            // the leftover 1.5 pays on the next frame.
            curTime -= 1;

            GoldEarning();
        }
    }

    /// <summary>
    /// 金子
    /// </summary>
    private void GoldEarning()
    {
        //基础收益
        long baseEarning = PlaneMergeMgr.Instance.TotalGoldEarning();

        //五倍收益
        if (IsFiveMultipleEarning())
        {
            baseEarning *= 5;
        }

        //加速收益
        if (IsAddSpeedEarning())
        {
            // Both bonuses multiply together: a base of 10 becomes 50, then 100 when both timers
            // are active.
            baseEarning *= 2;
        }

        //最终收益
        CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, baseEarning);
    }

    /// <summary>
    /// 加速时间增加
    /// </summary>
    public void AddSpeedEarningTime()
    {
        addSpeedTime += 150;
        // Each call adds 150 seconds, capped at 1800; 1700 plus 150 becomes 1800 and shows the
        // tip, which also appears when the sum lands exactly on 1800.
        if (addSpeedTime >= 1800)
        {
            addSpeedTime = 1800;
            UIEffectMgr.Instance.CreateShowTipText("加速时长已满!");
        }
    }

    /// <summary>
    /// 是否加速收益
    /// </summary>
    /// <returns></returns>
    public bool IsAddSpeedEarning()
    {
        return addSpeedTime > 0;
    }

    /// <summary>
    /// 五倍收益增加
    /// </summary>
    public void FiveMultipleEarningTime()
    {
        // Each call adds 60 seconds with no upper limit.
        earningTime += 60;
    }

    /// <summary>
    /// 是否五倍收益
    /// </summary>
    /// <returns></returns>
    public bool IsFiveMultipleEarning()
    {
        return earningTime > 0;
    }
}
