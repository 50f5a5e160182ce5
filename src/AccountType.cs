/// <summary>
/// Numeric values are stored and compared, so existing members must keep their numbers.
/// </summary>
public enum AccountType
{
    /// <summary>
    /// 匿名登录，无任何好友关系
    /// </summary>
    ANONYMOUS = 0,

    /// <summary>
    /// 注册账号
    /// </summary>
    REGISTERED = 1,

    /// <summary>
    /// 新浪微博 应用的开心账号 新浪微博用AesBase64Utils.encodeAesBase64(openId).replaceAll("=", "-").replaceAll("/", "_")进行编码openId
    /// </summary>
    SINA_WEIBO = 2,

    /// <summary>
    /// QQ账号 应用的开心账号
    /// </summary>
    QQ = 3,

    /// <summary>
    /// QQ微博 应用的开心账号 QQ微博用AesBase64Utils.encodeAesBase64(openId).replaceAll("=", "-").replaceAll("/", "_")进行编码openId
    /// </summary>
    QQ_WEIBO = 4,

    /// <summary>
    /// 91账号 应用的开心账号
    /// </summary>
    ND91 = 5,

    /// <summary>
    /// 65：微信账号 应用的开心账号 微信账号用AesBase64Utils.encodeAesBase64(openId).replaceAll("=", "-").replaceAll("/", "_")
    /// </summary>
    WEIXIN = 6,

    /// <summary>
    /// 橙游 11到20是联运的账号
    /// </summary>
    TYPE1 = 11,

    /// <summary>
    /// 九游
    /// </summary>
    TYPE2 = 12,

    /// <summary>
    /// 咪咕
    /// </summary>
    TYPE3 = 13,

    /// <summary>
    /// 抖音
    /// </summary>
    TYPE4 = 14,

    /// <summary>
    /// 178
    /// </summary>
    TYPE5 = 15,

    /// <summary>
    /// 淘米
    /// </summary>
    TYPE6 = 16,

    /// <summary>
    /// 游戏
    /// </summary>
    TYPE7 = 17,

    /// <summary>
    /// 挂机游戏
    /// </summary>
    TYPE8 = 18,

    /// <summary>
    /// Reserved in the partner range with no description.
    /// </summary>
    TYPE9 = 19,

    TYPE10 = 20,
}
