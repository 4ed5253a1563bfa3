/// <summary>
/// Every member except NONE is a distinct power of two, so several can be combined as bits in one
/// int.
/// </summary>
public enum QYSpecificFunction
{
    /// <summary>
    /// 盗版
    /// </summary>
    Pirate = 1,
    /// <summary>
    /// 计费点开关
    /// </summary>
    TEL = 2,
    /// <summary>
    /// GM命令
    /// </summary>
    Slot = 4,
    /// <summary>
    /// 接收推送消息
    /// </summary>
    Push = 8,
    /// <summary>
    /// 活动面板
    /// </summary>
    Active = 16,
    /// <summary>
    /// 免责声明面板
    /// </summary>
    Declaration = 32,
    /// <summary>
    /// 是否显示更多页面的开机福利
    /// </summary>
    ShowOpenGift = 64,
    /// <summary>
    /// 宝箱掉落判断
    /// </summary>
    GiftBoxClilider = 128,
    /// <summary>
    /// 是否iCloud同步
    /// </summary>
    SuperGiftBoxClilider = 256,

    DHM = 512,
    SPE_10 = 1024,
    /// <summary>
    /// NONE is -1, which has every bit set; it is not zero.
    /// </summary>
    NONE = -1
}
