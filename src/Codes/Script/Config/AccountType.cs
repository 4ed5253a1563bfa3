/// <summary>
/// Values 6 to 10 are unused and TYPE1 starts at 11, so any new member needs its own explicit
/// value.
/// </summary>
public enum AccountType
{
    /// <summary>
    /// 匿名用户
    /// </summary>
    ANONYMOUS = 0,
    /// <summary>
    /// 注册用户
    /// </summary>
    REGISTERED = 1,
    /// <summary>
    /// 新浪微博
    /// </summary>
    SINA_WEIBO = 2,
    /// <summary>
    /// QQ
    /// </summary>
    QQ = 3,
    /// <summary>
    /// 腾讯微博
    /// </summary>
    QQ_WEIBO = 4,
    /// <summary>
    /// 91用户账户登录
    /// </summary>
    ND91 = 5,
    
    /// <summary>
    /// A3
    /// </summary>
    TYPE1 = 11,

    /// <summary>
    /// A4
    /// </summary>
    TYPE2 = 12,

    /// <summary>
    /// Twitter
    /// </summary>
    TYPE3 = 13,

    /// <summary>
    /// Facebook
    /// </summary>
    TYPE4 = 14,
    /// <summary>
    /// Google
    /// </summary>
    TYPE5 = 15,

    /// <summary>
    /// 微信
    /// </summary>
    TYPE6 = 16,

    /// <summary>
    /// pr  账户 
    /// </summary>
    TYPE7 = 17,

    TYPE8 = 18,

    /// <summary>
    /// pr_sandbox  账户 
    /// </summary>
    TYPE9 = 19,

    /// <summary>
    /// 微信 AppStore audit 独有的渠道  账户 
    /// </summary>
    TYPE10 = 20,
    
}
