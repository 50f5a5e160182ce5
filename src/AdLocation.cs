/// <summary>
/// Values start at 1, so a default zero matches no placement.
/// </summary>
public enum AdLocation
{
    //复活用的
    Revive = 1,
    //领取空投空投箱 广告位ID（<AD_UNIT_ID>）
    AirDropFree = 2,
    //飞机快速升级领取的空投箱
    FastBuyFreeUp = 3,
    //商城内领取免费空投箱
    ShopBuyForVedio = 4,
    //空投箱加速
    AddSpeedEaring = 5,
    //离线收益1.5倍
    OffLineDouble = 6,
    //登录界面签到领取空投箱
    LoginSignIn = 7,
    //幸运轮盘抽奖池里免费抽奖按钮
    LucyWheel = 8,
    //胜利结算界面的三倍领取  点飞机 胜利结算 领取 空投箱 都走五倍 1.5
    SuccessReceiveMore = 9,
    //免费试飞高级飞机
    FreeTryHightPlane = 10,
    //解锁飞机五倍收益
    UnLocakPlaneDouble = 11,
    //免费抽卡 其余抽卡走当前免费抽卡
    DrawCard = 12,
    //翻牌购买
    OpenAllCard = 13,
    //全屏视频
    FullScreenVideo = 14,
    //退出广告
    Quit = 15,
}
