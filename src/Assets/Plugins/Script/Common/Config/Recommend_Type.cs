/// <summary>
/// 购买礼包推荐类型
/// </summary>
public enum Recommend_Type
{
    /// <summary>
    /// 男主礼包
    /// </summary>
    HeroGift,
    /// <summary>
    /// 伙伴礼包
    /// </summary>
    PartnerGift,
    /// <summary>
    /// 武器礼包
    /// </summary>
    WeaponGift,
    /// <summary>
    /// VIP礼包
    /// </summary>
    VIPShop
}
