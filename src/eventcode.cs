/// <summary>
/// Codes start at one, so zero is not a named event; existing numbers should keep their meaning.
/// </summary>
public enum EventCode{
	Revive = 1, // 复活
	AirDropFree = 2, //空投免费
	FastBuyFreeUp = 3, //引导操作免费升级
	ShopBuyForVedio = 4, //商店只能看视频购买的项目
	AddSpeedEaring = 5, // 加速时间
	OffLineDouble = 6, //离线双倍
	LoginSignIn = 7, //登录签到
	LucyWheel = 8,//转盘抽奖
	SuccessReceiveMore = 9, //胜利获得更多
	FreeTryHightPlane = 10,//体验高等级飞机
	UnLocakPlaneDouble = 11,//解锁飞机双倍
	DrawCard = 12,//抽卡抽一张
	OpenAllCard=13,//一键打开
	FullScreenVideo=14,
}
