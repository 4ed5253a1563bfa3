using UnityEngine;
/// <summary>
/// 商店资料
/// </summary>
public class ShopData : Data
{
    public ShopData()
        : base()
    {

    }

    /// <summary>
    /// Shop rows carry up to two gifts. Each gift is described by Type, Amount, ExtraData and Text
    /// columns.
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// 商品类型
    /// </summary>
    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    /// <summary>
    /// 礼物1类型
    /// </summary>
    [CsvColumn]
    public int Gift1Type { get; set; }

    /// <summary>
    /// 礼物1数量
    /// </summary>
    [CsvColumn]
    public int Gift1Amount { get; set; }

    /// <summary>
    /// This class overrides no Check, so gift types and ExtraData are not checked against hero or
    /// weapon tables the way SlotData checks its rows.
    /// </summary>
    [CsvColumn]
    public int Gift1ExtraData { get; set; }

    [CsvColumn]
    public string Gift1Text { get; set; }

    /// <summary>
    /// 礼物2类型
    /// </summary>
    [CsvColumn]
    public int Gift2Type { get; set; }

    /// <summary>
    /// 礼物2数量
    /// </summary>
    [CsvColumn]
    public int Gift2Amount { get; set; }

    [CsvColumn]
    public int Gift2ExtraData { get; set; }

    /// <summary>
    /// Prices come in gems, gold and money, and Pricemoney is the only float. ItemFixedPos holds
    /// two values in one comma-separated string, such as "120,-40".
    /// </summary>
    [CsvColumn]
    public string Gift2Text { get; set; }

    /// <summary>
    /// 商品价格（钻石）
    /// </summary>
    [CsvColumn]
    public int PriceGem { get; set; }

    /// <summary>
    /// 商品价格（金币）
    /// </summary>
    [CsvColumn]
    public int PriceGold { get; set; }

    /// <summary>
    /// 商品价格（$）
    /// </summary>
    [CsvColumn]
    public float Pricemoney { get; set; }

    /// <summary>
    /// 内购ID
    /// </summary>
    [CsvColumn]
    public int BuyID { get; set; }

    /// <summary>
    /// 要商店表里的商品图需要是Item_XXX的名字，要不然点击的时候就觉得是什么也没点击到。
    /// </summary>
    [CsvColumn]
    public string ItemPrefab { get; set; }

    /// <summary>
    /// 用于存放图标的位置。value1,value2
    /// </summary>
    [CsvColumn]
    public string ItemFixedPos { get; set; }
}
