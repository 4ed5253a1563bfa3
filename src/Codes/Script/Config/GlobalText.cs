// GlobalText: the game's UI text constants; each format string takes exactly the arguments its string.Format call
// sites pass.
using System.Collections.Generic;
using UnityEngine;

public static class GlobalText
{
    // Dialogs and common tips
    public static readonly string DialogTitleTip = "提示";
    /// <summary>
    /// Button labels for the common dialog; neither one takes an argument.
    /// </summary>
    public static readonly string DialogOk = "确定";
    public static readonly string DialogClose = "取消";
    public static readonly string DialogTip1 = "无尽模式的成绩将参与排行榜排名，需要保持网络连接，是否进入？";
    public static readonly string DialogTip2 = "本赛季即将结束，此时挑战的成绩可能来不及计入排名，是否继续？";
    public static readonly string TipsText = "升级主角和武器可以大幅提升战力，更轻松地通过关卡！";
    public static readonly string ConnectFail = "连接服务器失败，请稍后再试";
    public static readonly string NetworkConnectionFailed = "网络连接失败，请检查网络";
    public static readonly string Purchase_Fail = "购买失败";
    public static readonly string Please_Try_Again = "请稍后重试";
    public static readonly string NoGift = "暂无可购买的礼包";
    public static readonly string Not_Enough_Golds = "金币不足";
    /// <summary>
    /// {0} is the price in yuan and {1} the gem count: ("6", 60) gives "水晶不足，是否花费6元购买60水晶？".
    /// </summary>
    public static readonly string Not_Enough_Gems = "水晶不足，是否花费{0}元购买{1}水晶？";
    public static readonly string SimpleText_PlayLevelLimit = "等级不能超过玩家等级";
    /// <summary>
    /// Current over maximum: (3, 10) gives "3/10".
    /// </summary>
    public static readonly string LevelText = "{0}/{1}";
    /// <summary>
    /// {0} is the level or stage that has to be cleared first; UnLockTips2 takes the requirement to
    /// reach.
    /// </summary>
    public static readonly string UnLockTips = "通关{0}后开启";
    public static readonly string UnLockTips2 = "达到{0}解锁";

    // Screen titles and tabs
    public static readonly string Hero = "主角";
    public static readonly string Partner = "队友";
    public static readonly string Weapon = "武器";
    public static readonly string Info = "属性";
    public static readonly string UpgradeLevel = "升级";
    public static readonly string UpgradeStar = "升星";
    public static readonly string Inherit = "继承";
    public static readonly string Skin = "皮肤";
    public static readonly string EquipWeapon = "装备";
    public static readonly string Shop = "商店";
    public static readonly string Slot = "贩卖机";
    public static readonly string Setting = "设置";
    public static readonly string Instruction = "游戏说明";
    public static readonly string EndLess = "无尽模式";

    // Buttons and prices
    public static readonly string JiCheng = "继承";
    public static readonly string GouMaiJiCheng = "购买并继承";
    public static readonly string GouMaiShengji = "购买并升级";
    public static readonly string GouMaiQueding = "确定购买";
    public static readonly string LijiGouMai = "立即购买";
    public static readonly string LijiLingqu = "立即领取";
    public static readonly string LijiFuHuo = "立即复活";
    /// <summary>
    /// These price strings each take the amount in yuan as {0}; GiftBuyTips takes the gift name
    /// first and the price second.
    /// </summary>
    public static readonly string BuyPrice = "{0}元";
    public static readonly string GiftRealPrice = "售价：{0}元";
    public static readonly string GiftBuyTips = "购买{0}需支付{1}元";
    public static readonly string ZhouMoText = "特惠价：仅需{0}元";
    public static readonly string BuyVIPSuccess = "成功开通{0}！";
    /// <summary>
    /// {0} is the number of days left; DailyAwardsTitle takes the day number, so 3 gives "第3天".
    /// </summary>
    public static readonly string VIPLeft = "剩余{0}天";
    public static readonly string DailyAwardsTitle = "第{0}天";

    // Weapons, heroes and fragments
    public static readonly string ChangeWeaponTip = "近战武器不能更换";
    public static readonly string NotFavoriteWeapon = "只能装备与专属武器同类型的武器";
    /// <summary>
    /// {0} is the name of the weapon that inheriting uses up.
    /// </summary>
    public static readonly string InheritWarn_weaponTip = "继承后{0}将被消耗，是否确定继承？";
    public static readonly string WeaponFragmentName = "部件";
    /// <summary>
    /// {0} is the item name, and the string adds the word for fragment after it.
    /// </summary>
    public static readonly string Shop_fragmentName = "{0}碎片";
    public static readonly string FragmentWay_Gift = "礼包购买";
    public static readonly string FragmentWay_TJL = "通缉令掉落";
    /// <summary>
    /// {0} names the level that drops the fragment; the normal-level string below takes the same
    /// argument.
    /// </summary>
    public static readonly string FragmentWay_HardLevel = "困难关卡{0}掉落";
    public static readonly string FragmentWay_NormalLevel = "普通关卡{0}掉落";
    public static readonly string FragmentWay_Shop = "碎片商店购买";
    public static readonly string FragmentWay_Shop2 = "武器商店购买";
    public static readonly string FragmentWay_Shop3 = "无尽商店兑换";
    public static readonly string FragmentWay_Slot = "贩卖机抽取";
    /// <summary>
    /// Three arguments: draws left, reward name and reward count, so (5, "A", 2) gives "再抽5次必得Ax2";
    /// the fragment version inserts "碎片" before the x.
    /// </summary>
    public static readonly string SlotRewardText = "再抽{0}次必得{1}x{2}";
    public static readonly string SlotRewardFragText = "再抽{0}次必得{1}碎片x{2}";

    // Levels, modes and activities
    public static readonly string LevelZoneName = "第{0}地带 {1}";
    public static readonly string LevelNotOpened = "该关卡尚未开启";
    public static readonly string HardLevelNotOpened = "困难关卡尚未开启";
    public static readonly string EndlessNotOpened = "无尽模式尚未开启";
    public static readonly string BigWheelNotOpened = "大转盘尚未开启";
    public static readonly string BigWheelNoTimes = "今日转盘次数已用完";
    public static readonly string BigWheelMax = "今日抽奖次数已达上限";
    public static readonly string MainLineLockTips = "请先通关前面的关卡";
    public static readonly string NotEnoughTimes = "今日挑战次数已用完";
    /// <summary>
    /// {0} is the tries left today and {1} the daily total.
    /// </summary>
    public static readonly string TJLCountTips = "剩余次数：{0}/{1}";
    public static readonly string BattleOverUpgrade_Unlock = "恭喜解锁：{0}";
    /// <summary>
    /// Five arguments: month, day, hour, minute and the remaining time. {2:D2} and {3:D2} accept
    /// integers only (a float throws FormatException) and pad to two digits, so hour 9, minute 5
    /// prints "09:05".
    /// </summary>
    public static readonly string SeasonTime = "赛季结束：{0}月{1}日 {2:D2}:{3:D2}（剩余{4}）";
    public static readonly string NoSeasonTime = "本赛季已结束，请等待新赛季开启";
    /// <summary>
    /// {0} is the region prefix and {1} the number that comes before "区".
    /// </summary>
    public static readonly string warzoneFormat = "{0}{1}区";

    // Level goals and stars
    public static readonly string QuestScorePassLevel = "通关";
    /// <summary>
    /// Each goal string takes its threshold as {0}: lives, shield left, or seconds.
    /// </summary>
    public static readonly string QuestScoreLife = "剩余生命不低于{0}";
    public static readonly string QuestScoreSurvive = "防护罩剩余不少于{0}";
    public static readonly string QuestScoreTime = "{0}秒内通关";
    public static readonly string QuestScoreEscape = "剩余时间不少于{0}秒";
    /// <summary>
    /// The leading [rrggbb] tag is NGUI colour markup and [-] ends it, so only {0} and its
    /// difficulty word take the colour.
    /// </summary>
    public static readonly string QuestFightingHard = "[ff4d4d]{0}（困难）[-]";
    public static readonly string QuestFightingSimple = "[ffd24d]{0}（适中）[-]";
    public static readonly string QuestFightingEasy = "[5dff5d]{0}（简单）[-]";

    // Keyed by LevelData.QuestObjectiveType; {0} is the goal's target (count, seconds or boss name).
    public static readonly Dictionary<string, string> QuestText = new Dictionary<string, string>
    {
        { "Boss", "击败{0}" },
        { "EndLess", "抵挡一波又一波的僵尸，坚持越久得分越高" },
        { "Escape", "{0}秒内到达终点" },
        { "Gold", "攻击金币怪，获得大量金币" },
        { "Kill", "消灭{0}只僵尸" },
        { "Survive", "守住防护罩，坚持{0}波" },
        { "TJL", "在限定时间内击败通缉目标" },
    };

    // Battle goal labels
    public static readonly string TargetKill = "消灭所有僵尸";
    /// <summary>
    /// {0} is how many bosses are left; TargetBossOne takes a single boss name.
    /// </summary>
    public static readonly string TargetBoss = "击败剩余{0}个BOSS";
    public static readonly string TargetBossOne = "击败{0}";
    public static readonly string TargetBoss_Guide = "击败BOSS";
    /// <summary>
    /// Wave current over total, so (2, 5) gives "第2/5波"; the shield string below takes current and
    /// maximum in the same way.
    /// </summary>
    public static readonly string TargetSurvive = "第{0}/{1}波";
    public static readonly string TargetSurviveText = "防护罩：{0}/{1}";
    public static readonly string TargetSurviveTipText = "守住防护罩，坚持到最后一波！";
    public static readonly string TargetEscapeTipText = "{0}秒内到达终点！";
    /// <summary>
    /// {0} is already a percentage, and the string appends the sign: 45 gives "45%".
    /// </summary>
    public static readonly string TargetProgressText = "{0}%";
    /// <summary>
    /// {0} is the number of seconds until the zombies arrive.
    /// </summary>
    public static readonly string TargetSpawnDelayTime = "{0}秒后僵尸来袭";

    // Name and redeem code dialogs
    public static readonly string NameIsNull = "名字不能为空";
    /// <summary>
    /// The limit of 8 is written into the text itself and does not come from any constant.
    /// </summary>
    public static readonly string NameIsToLong = "名字不能超过8个字";
    public static readonly string NameHasSpace = "名字不能包含空格";
    public static readonly string NameIsAllNum = "名字不能全是数字";
    public static readonly string NameHasUsed = "该名字已被使用";
    public static readonly string FormatError = "名字格式不正确";
    public static readonly string NameIsDisharmony = "名字包含敏感词，请重新输入";
    public static readonly string RegistSuccess = "注册成功";
    public static readonly string InputRedeemCode = "请输入兑换码";

    // Complaint screen (PanelTouSu): five lines of service information
    public static readonly string TousuText1 = "如您在游戏中遇到问题或需要投诉，请联系客服。";
    public static readonly string TousuText2 = "客服工作时间：每天 9:00-18:00";
    public static readonly string TousuText3 = "反馈时请注明您的玩家名称和问题发生的时间。";
    public static readonly string TousuText4 = "充值问题请提供订单号，以便我们尽快处理。";
    public static readonly string TousuText5 = "感谢您的支持与理解！";

    // Colors
    public static readonly Color TipColor = new Color(1f, 0.3f, 0.3f, 1f);
    public static readonly Color UpgradeColor = new Color(1f, 0.45f, 0.2f, 1f);

    // Combo.cs tier: 0 for up to 20 hits, 1 for 21-60, 2 above 60.
    public static readonly Color[] ComboTopColor =
    {
        new Color(1f, 1f, 1f, 1f),
        new Color(1f, 0.95f, 0.4f, 1f),
        new Color(1f, 0.6f, 0.3f, 1f),
    };
    /// <summary>
    /// Bottom of the combo gradient, using the same three tiers as ComboTopColor; both arrays need
    /// three entries.
    /// </summary>
    public static readonly Color[] ComboBottomColor =
    {
        new Color(1f, 0.85f, 0.3f, 1f),
        new Color(1f, 0.55f, 0.1f, 1f),
        new Color(0.9f, 0.15f, 0.1f, 1f),
    };

    // Indexed by weapon Quality - 1 (Quality 1-5: white, green, blue, purple, orange).
    public static readonly Color[] WeaponQualityColor =
    {
        new Color(1f, 1f, 1f, 1f),
        new Color(0.4f, 1f, 0.4f, 1f),
        new Color(0.3f, 0.7f, 1f, 1f),
        new Color(0.8f, 0.4f, 1f, 1f),
        new Color(1f, 0.6f, 0.2f, 1f),
    };

    // Name gradients, indexed by hero Quality + 1 (PanelHeroInfoUI), so Quality 0-5 fit.
    public static readonly Color[] WeaponNameTopColor =
    {
        new Color(0.85f, 0.85f, 0.85f, 1f),
        new Color(1f, 1f, 1f, 1f),
        new Color(0.7f, 1f, 0.7f, 1f),
        new Color(0.6f, 0.85f, 1f, 1f),
        new Color(0.9f, 0.7f, 1f, 1f),
        new Color(1f, 0.85f, 0.5f, 1f),
        new Color(1f, 0.6f, 0.6f, 1f),
    };
    /// <summary>
    /// Seven entries, the same as WeaponNameTopColor, indexed by Quality + 1: Quality 3 reads entry
    /// 4, and entry 0 fits only Quality -1.
    /// </summary>
    public static readonly Color[] WeaponNameBottomColor =
    {
        new Color(0.5f, 0.5f, 0.5f, 1f),
        new Color(0.75f, 0.75f, 0.75f, 1f),
        new Color(0.2f, 0.8f, 0.2f, 1f),
        new Color(0.1f, 0.5f, 1f, 1f),
        new Color(0.6f, 0.2f, 0.9f, 1f),
        new Color(1f, 0.5f, 0f, 1f),
        new Color(0.9f, 0.1f, 0.1f, 1f),
    };
}
