/*
 * Turns game events into analytics reports sent two ways: a numeric code or "code,value" string
 * passed to AndroidUtil, and a readable event name passed to the talkingData component. Two lookup
 * tables map StatisticsID and EventCode values to those names. Awake publishes the component
 * through the static Instance, so callers need Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; an instance that wakes later overwrites it.
    /// </summary>
    public static StatisticsData Instance;
    public TalkingDataStatistics talkingData;

    public StatisticsData()
    {
        // Filled when the object is constructed, before Awake runs; Add throws if a key is
        // repeated.
        staEventNameDic = new Dictionary<StatisticsID, string>();
        staEventNameDic.Add(StatisticsID.CurMaxPlaneLevel, "最高飞机_统计");
        staEventNameDic.Add(StatisticsID.CurMaxLevel, "最高等级_统计");
        staEventNameDic.Add(StatisticsID.StarFighting, "进入战斗_统计");
        staEventNameDic.Add(StatisticsID.EndFighting, "结束战斗_统计");
        staEventNameDic.Add(StatisticsID.ShopBuyByDiamond, "商城界面钻石购买_统计");
        staEventNameDic.Add(StatisticsID.ShopBuyByVedio, "商城界面广告购买_统计");
        staEventNameDic.Add(StatisticsID.TimerProp_4h, "四小时收益_统计");
        staEventNameDic.Add(StatisticsID.TimerProp_1d, "一天收益_统计");
        staEventNameDic.Add(StatisticsID.TimerProp_2d, "两天收益_统计");
        staEventNameDic.Add(StatisticsID.ShowAirdropBox, "出现空投包_统计");
        staEventNameDic.Add(StatisticsID.BuyAirdropBoxByVedio, "视频购买空投包_统计");
        staEventNameDic.Add(StatisticsID.BuyAirdropBoxByDiamond, "钻石购买空投包_统计");
        staEventNameDic.Add(StatisticsID.ShowPlaneLevelUpTip, "出现免费升级界面_统计");
        staEventNameDic.Add(StatisticsID.ClickPlaneLevelUp, "点击免费升级广告_统计");
        staEventNameDic.Add(StatisticsID.ShowTryOutPlane, "出现满级试用提示_统计");
        staEventNameDic.Add(StatisticsID.ClickTryOutPlane, "点击满级试用_统计");
        staEventNameDic.Add(StatisticsID.SignIn, "点击签到_统计");
        staEventNameDic.Add(StatisticsID.EnterLuckTable, "进入九宫格界面_统计");
        staEventNameDic.Add(StatisticsID.LuckTableHighestTimes, "抽到最高奖励时的次数_统计");
    }
    public Dictionary<StatisticsID, string> staEventNameDic;


    /// <summary>
    /// Static, so every instance shares this one table.
    /// </summary>
    public static Dictionary<EventCode, string> adEventNameDic = new Dictionary<EventCode, string> 
    {
        { EventCode.Revive ,"********复活_AD"},
        { EventCode.AirDropFree ,"******空投箱_AD"},
        { EventCode.FastBuyFreeUp ,"免费升级飞机_AD"},
        { EventCode.ShopBuyForVedio ,"**商店买飞机_AD"},
        { EventCode.AddSpeedEaring ,"金币双倍加速_AD"},
        { EventCode.OffLineDouble ,"****离线收益_AD"},
        { EventCode.LoginSignIn ,"****签到双倍_AD"},
        { EventCode.LucyWheel ,"****幸运转盘_AD"},
        { EventCode.SuccessReceiveMore ,"****结算三倍_AD"},
        { EventCode.FreeTryHightPlane ,"****满级试用_AD"},
        { EventCode.UnLocakPlaneDouble ,"****解锁双倍_AD"},
        { EventCode.DrawCard ,"**九宫格翻牌_AD"},
        { EventCode.OpenAllCard ,"闯关成功翻牌_AD"},
        { EventCode.FullScreenVideo ,"全屏广告_AD"},
    };
    // Start is called before the first frame update
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// 发送统计功能
    public void SendData(StatisticsID id)
    {
        // The Android send runs before the name lookup, so an id missing from staEventNameDic
        // still reaches AndroidUtil and then throws KeyNotFoundException.
        Debugger.LogError("StatisticsID"+(int)id);
        AndroidUtil.Instance.SendStatisticsData((int)id);
        talkingData.StatisticsAdEvent(staEventNameDic[id],null);
    }
    /// 发送统计功能
    public void SendData(EventCode id)
    {
        // Only talkingData receives this event; an EventCode with no entry in adEventNameDic
        // throws KeyNotFoundException.
        talkingData.StatisticsAdEvent(adEventNameDic[id], null);
    }
    /// 发送统计功能
    public void SendData(StatisticsID id,int level)
    {
        // Joins the enum's integer value and level with a comma, so an id whose value is 5, with
        // level 12, gives "5,12".
        string value = (int)id+","+level;
        AndroidUtil.Instance.SendStatisticsData(value);
        talkingData.StatisticsAdEvent(staEventNameDic[id], null);
    }
    /// 发送统计功能
    public void SendDataLuck(StatisticsID id, int times)
    {
        // Same "id,times" form, but sent only through the Luck Android call; talkingData gets
        // nothing here.
        string value = (int)id + "," + times;
        Debugger.LogError("StatisticsID" + value);
        AndroidUtil.Instance.SendStatisticsDataLuck(value);
    }




}
