/*
 * Static helpers shared across the game: level and feature-unlock constants, number and time
 * formatting, parsing of separator-delimited config strings, ID arithmetic for leveled weapon and
 * hero IDs, and reward handling. Leveled IDs follow one scheme: an ID below 100 is a base ID at
 * level 1, and base*100 + (level-1) encodes higher levels; GetOriginalID, GetWeaponHeroID and
 * GetWeaponHeroLevelID convert between the two forms. GetItem is the central reward path. It
 * changes GameRunningData.Instance and saved key values, may call itself to turn duplicate heroes
 * or weapons into fragments, and runs PlayerLevelUp for experience. It then may open a dialog,
 * broadcasts a refresh and saves. The prefab and hero display helpers borrow objects from
 * PoolManager and parent them with AttachChild.
 */
using System;
using UnityEngine;
using System.Globalization;

public static class Util
{
    public const int WeaponMaxLevel = 60;
    public const int HeroMaxLevel = 60;
    public const int MaxLevel = 60;                // 角色和武器的最大等级是60级
    public const int HardlevelOpenLevel = 10;      //困难关卡的开启等级
    public const int WeaponOpenLevel = 3;          //武器功能的开启等级
    public const int HeroOpenLevel = 1;            //角色面板的开启等级
    public const int PartnerOpenLevel = 2;         //雇佣兵系统的开启等级
    public const int SlotOpenLevel = 2;            //转盘系统的开启等级
    public const int DailyAwardsOpenLevel = 3;     //每日奖励系统的开启等级
    public const int LockZoneId = 7;               //锁住的场景ID
    public const float breakTimeScale_KZ = 1.25f;  //KZ模式破城挑战缩放
    public const float breakTimeScale_BKZ = 0.75f; //非KZ模式破城挑战缩放

    public const float levelFightingEasy = 0.3f;
    public const float levelFightingHard = -0.1f;

    public const int SlotRewardRequireTime = 10;
    public const int HardLevelDefaultCount = 3;   //默认噩梦关卡进入次数
    public const int SurviveShieldCount = 5;      //死亡护盾次数

    public static Vector3 PartnerPos1 = new Vector3(-1f, -0.5f, 0);
    public static Vector3 PartnerPos2 = new Vector3(-1f, 0.5f, 0);

    public static float timess = 0f;
    public static string saveFileName = "LoadingTime";

    //配表用小数表示的的加成，在游戏里用百分比显示
    public static string ToPercentage(float f)
    {
        // The small nudge keeps values stored just under a whole percent from truncating down. A
        // value of 0.1499999 would print 14% without it; with it, (0.1499999+0.0001)*100 =
        // 15.00989, which gives 15%. The int cast truncates toward zero.
        return ((int)((f + 0.0001f) * 100)) + "%";
    }
    //把秒转成mm:ss
    public static string ToTimeMinutes(int seconds, bool showHour = false)
    {
        // Hours appear only above 3600 seconds or when forced, so exactly 3600 gives "60:00",
        // while 3725 gives "01:02:05". Minutes are not capped in the short form.
        if (seconds > 3600 || showHour) {
            int h = seconds / 3600;
            int m = seconds % 3600 / 60;
            int s = seconds % 60;
            return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
        }
        int min = seconds / 60;
        int sec = seconds % 60;
        return string.Format("{0:D2}:{1:D2}", min, sec);
    }
    //把阿拉伯数字转换中文数字，距离x：1-一，2-二等,暂且支持到10
    public static string NumToString(int x)
    {
        string[] strs = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
        // Only 0 through 10 map to a numeral, and larger values give an empty string. x must not
        // be negative, because a negative index throws IndexOutOfRangeException.
        if (x < strs.Length) {
            return strs[x];
        }
        return string.Empty;
    }
    //从列表中随机count个数字
    public static System.Collections.Generic.List<int> GetRandomNumber(int min, int max, int count)
    {
        // The range is inclusive at both ends, so min 1 and max 5 builds 1..5. Asking for more
        // than max-min+1 numbers makes the generic overload return null.
        System.Collections.Generic.List<int> all = new System.Collections.Generic.List<int>();
        for (int i = min; i <= max; i++) {
            all.Add(i);
        }
        return Util.GetRandomNumber<int>(all, count);
    }
    //从列表中随机count个元素
    public static System.Collections.Generic.List<T> GetRandomNumber<T>(System.Collections.Generic.List<T> all, int count)
    {
        // Returns null when there are fewer elements than requested. A count of zero or less
        // yields an empty list.
        if (all == null || all.Count < count)
            return null;

        System.Collections.Generic.List<T> ret = new System.Collections.Generic.List<T>();
        // Draws without replacement from a shrinking pool of unused indexes, so each element
        // appears at most once and results come in draw order.
        System.Collections.Generic.List<int> indexList = new System.Collections.Generic.List<int>();
        for (int i = 0; i < all.Count; i++) {
            indexList.Add(i);
        }
        for (int i = 1; i <= count; i++) {
            //UnityEngine.Random.Range不包括最大值
            int index = indexList[UnityEngine.Random.Range(0, indexList.Count)];
            ret.Add(all[index]);
            // Remove deletes by value, and each value here is a distinct index, so it drops
            // exactly the one just drawn.
            indexList.Remove(index);
        }
        return ret;
    }
    //用于得到关卡记录的类型，-100表示单一关卡，其他的表示挑战里的配置
    public static int GetTJLType(int TJLLevelId)
    {
        // Smaller IDs are single levels. Larger ones take the hundreds digit of the last three
        // digits: 1002345 % 1000 = 345, and 345 / 100 = 3.
        if (TJLLevelId < 1000000) {
            return -100;
        }
        return (TJLLevelId % 1000) / 100;
    }
    //获得一级ID,兼容10122的写法
    public static int GetOriginalID(int currentID)
    {
        // IDs from 1 to 99 are already base IDs. Larger IDs drop their last two digits, so 10122
        // becomes 101. Exactly 100, zero and negative IDs log an error and return -1.
        if (currentID > 0 && currentID < 100)
            return currentID;
        else if (currentID > 100)
            return currentID / 100;
        UnityEngine.Debug.LogError("Error ID" + currentID);
        return -1;
    }
    //获得噩梦关卡的刷怪ID，兼容2000101的写法
    public static int GeHardLevelSpawnID(int currentID)
    {
        // IDs up to 2000100 pass through unchanged. Above that, the remainder by 20001 is taken:
        // 2000101 - 20001*100 = 1. Zero and negative IDs log an error and return -1.
        if (currentID > 0 && currentID < 2000101)
            return currentID;
        else if (currentID > 2000100)
            return currentID % 20001;
        UnityEngine.Debug.LogError("Error ID" + currentID);
        return -1;
    }
    //是否为锁住的关卡
    public static bool ZoneIsLock(int zoneID)
    {
        // Any zone at or beyond LockZoneId counts as locked, not just that single ID.
        return zoneID >= Util.LockZoneId;
    }
    //判断两个英雄、武器的去除等级后ID是否相同
    public static bool GetOriginalIDEqual(int id, int otherId)
    {
        // Both IDs are reduced to their base before comparing, so 101 and 10122 match. Two invalid
        // IDs both become -1 and also compare equal.
        if (GetOriginalID(id) == GetOriginalID(otherId)) {
            return true;
        }
        return false;
    }
    //从字符串中获得int数组
    public static int[] GetIntArrayFromString(string src, char _split = ',')
    {
        if (string.IsNullOrEmpty(src)) {
            UnityEngine.Debug.LogError("IntArray is null!!!");
            return null;
        }
        string[] strs = src.Split(_split);
        int[] array = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++) {
            // TryParse writes 0 on failure, so empty or unparseable items become 0: "1,,x,4" gives
            // [1,0,0,4]. Parsing uses the current culture.
            int.TryParse(strs[i], out array[i]);
        }
        return array;
    }

    public static string[] GetStringArrayFromString(string src, char _split = ',')
    {
        if (string.IsNullOrEmpty(src)) {
            UnityEngine.Debug.LogError("StringArray is null!!!");
            return null;
        }
        // Empty items between separators are kept. The loop copies them into a new array of the
        // same length.
        string[] strs = src.Split(_split);
        string[] array = new string[strs.Length];
        for (int i = 0; i < strs.Length; i++) {
            array[i] = strs[i];
        }
        return array;
    }

    public static float[] GetFloatArrayFromString(string src, char _split = ',')
    {
        if (string.IsNullOrEmpty(src)) {
            UnityEngine.Debug.LogError("IntArray is null!!!");
            return null;
        }
        string[] strs = src.Split(_split);
        float[] array = new float[strs.Length];
        for (int i = 0; i < strs.Length; i++) {
            // The invariant culture keeps '.' as the decimal mark on any device locale. Items that
            // fail to parse become 0.
            float.TryParse(strs[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out array[i]);
        }
        return array;
    }

    public static bool OpenGuide(int ZoneID)
    {
        // Opens nothing when guiding is off or this zone's guide is already finished. Otherwise it
        // returns whatever starting the zone guide reports.
        if (!GameRunningData.Instance.isGuide || GameRunningData.Instance.FinishedGuideZoneID.Contains(ZoneID))
        {
            return false;
        }
        GuideUIControler guide = HudManager.Instance.OpenHud(HudType.PanelGuide).BaseWin as GuideUIControler;
        return guide.StartGuideZoneByID(ZoneID);
    }


    //得到当前ID的原ID的最大值的1级ID（类似1010->THE L96 AWM最大升级ID）
    public static int GetCurrMaxID(bool isWeapon, int currentID)
    {
        // The upgrade map holds the current upgraded ID for each base ID. Without an entry, the
        // base ID itself is returned.
        if (isWeapon) {
            int OriginalID = Util.GetOriginalID(currentID);
            int CurMaxOneLevelID;
            if (GameRunningData.Instance.WeaponsUpgradesFlag.TryGetValue(OriginalID, out CurMaxOneLevelID)) {
                OriginalID = CurMaxOneLevelID;
            }
            return OriginalID;
        }
        else {
            int OriginalID = Util.GetOriginalID(currentID);
            int CurMaxOneLevelID;
            if (GameRunningData.Instance.HerosUpgradesFlag.TryGetValue(OriginalID, out CurMaxOneLevelID)) {
                OriginalID = CurMaxOneLevelID;
            }
            return OriginalID;
        }
    }

    public static int GetCurMaxStarID(bool isWeapon, int currentID)
    {
        if (isWeapon) {
            int OriginalID = Util.GetOriginalID(currentID);
            int StarLevel;
            // The empty true branch just keeps the stored star entry. Otherwise the config default
            // star is encoded as a leveled ID: for ID 101 with DefaultStar 3, the result is
            // 101*100 + 2 = 10102.
            if (GameRunningData.Instance.WeaponsStarsFlag.TryGetValue(OriginalID, out StarLevel)) {
            }
            else {
                WeaponData bwd = DataManager.GetBaseWeaponData(OriginalID);
                StarLevel = Util.GetWeaponHeroID(currentID, bwd.DefaultStar);
            }
            return StarLevel;
        }
        else {
            int OriginalID = Util.GetOriginalID(currentID);
            int StarLevel;
            if (GameRunningData.Instance.HerosStarsFlag.TryGetValue(OriginalID, out StarLevel)) {
            }
            else {
                HeroData bwd = DataManager.GetBaseHeroData(OriginalID);
                StarLevel = Util.GetWeaponHeroID(currentID, bwd.DefaultStar);
            }
            return StarLevel;
        }
    }

    //得到武器或英雄的当前ID
    public static int GetWeaponHeroID(int id, int level)
    {
        // Level 1 is the bare base ID, and level n is base*100 + n-1. For example, ID 101 at level
        // 5 gives 10104.
        if (level == 1) {
            return GetOriginalID(id);
        }
        return GetOriginalID(id) * 100 + level - 1;
    }
    //得到武器或者英雄的最大星级
    public static int GetMaxStar(bool isWeapon, int id)
    {
        if (isWeapon) {
            WeaponData wd = DataManager.GetBaseWeaponData(id);
            return wd.MaxStar;
        }
        else {
            HeroData wd = DataManager.GetBaseHeroData(id);
            return wd.MaxStar;
        }
    }
    //得到某个关卡通过的星级数量
    public static int GetCurLevelStarCount(int LevelID)
    {
        int count = 0;
        // TryGetValue replaces this array. A level with no record counts 0; otherwise each true
        // flag adds one star.
        bool[] Got = new bool[3];
        if (GameRunningData.Instance.LevelScore.TryGetValue(LevelID, out Got)) {
            foreach (bool one in Got) {
                count += (one) ? 1 : 0;
            }
        }
        return count;
    }

    //公式(不能用于玩家血量):当前值=基础数值+属性成长(等级-1)+星级成长
    public static float ParameterFormula(int level, float levelParam, float starParam, float starFixedGrowth, bool retInt = false)
    {
        // Computes levelParam + starParam*(level-1) + starFixedGrowth, then truncates to one
        // decimal. For level 3, 10, 1.25 and 0.5 the sum is 13.0, and a sum of 10.37 becomes 10.3.
        // The int casts truncate toward zero, so negative results move up.
        float result = levelParam + starParam * (level - 1) + starFixedGrowth;
        int temp = (int)(result * 10);
        result = temp / 10.0f;
        if (retInt) {
            return (int)result;
        }
        return result;
    }

    public static void ShowTime(string tip = "")
    {
    }

    //获得等级,兼容10122的写法
    public static int GetWeaponHeroLevelID(int currentID)
    {
        // Inverse of GetWeaponHeroID: base IDs are level 1, and 10104 gives 4+1 = 5, clamped to
        // 1..MaxLevel. Exactly 100 and IDs of zero or less log an error and return -1.
        if (currentID > 0 && currentID < 100)
            return 1;
        else if (currentID > 100) {
            int level = currentID % 100 + 1;
            return UnityEngine.Mathf.Clamp(level, 1, Util.MaxLevel);
        }
        UnityEngine.Debug.LogError("Error ID" + currentID);
        return -1;
    }

    public static int GetLevel(int currentID)
    {
        // Same decoding as GetWeaponHeroLevelID, but without clamping or error checks. Any ID
        // below 100, including zero and negatives, is level 1.
        return currentID < 100 ? 1 : (currentID % 100 + 1);
    }

    public static bool IsInScreen(UnityEngine.Transform t)
    {
        // Only horizontal distance from the camera transform counts. More than 5 world units to
        // either side counts as off screen.
        if(Mathf.Abs(t.position.x - CameraManager.Instance.transform.position.x) > 5)
        {
            return false;
        }
        return true;
    }
    //购买判断
    public static bool CanBuy(int Gold, int Gem)
    {
        return GameRunningData.Instance.GoldSize >= Gold && GameRunningData.Instance.GemSize >= Gem;
    }

    public static bool CanBuy(PriceItem _price)
    {
        // An item with a real-money price is never buyable this way. Otherwise both currency
        // balances must cover the cost.
        return _price.Money <= 0 && GameRunningData.Instance.GoldSize >= _price.GoldSize && GameRunningData.Instance.GemSize >= _price.GemSize;
    }

    public static BuyData GetBuyDataByGem(int Gem)
    {
        // Gem becomes the shortfall beyond the current balance. The first of buy entries 1 to 5
        // whose Gem covers it is returned, and entry 5 when none do.
        Gem = Gem - GameRunningData.Instance.GemSize;
        for (int i = 1; i <= 5; i++) {
            BuyData wd = DataManager.GetBuyDataByID(i);
            if (Gem <= wd.Gem)
                return wd;
        }
        return DataManager.GetBuyDataByID(5);
    }

    //武器每秒伤害计算函数
    public static float CalWeaponDamage(WeaponData _weaponData)
    {
        WeaponUpgrades wd = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponData.Id, true);
        // Average damage per hit, (min + max) / 2, divided by cooldown, using the highest upgrade
        // the player owns of this weapon.
        return (wd.DamageMax + wd.DamageMin) / 2f / _weaponData.Cooldown;
    }

    public static int GetCurrentTime()
    {
        // The server date as a yyyyMMdd integer, such as 20240131, so later days compare as larger
        // numbers.
        return int.Parse(ServerTime.Instance.GetTime().ToString("yyyyMMdd"));
    }

    public static bool GetTimeRefreshEveryDay(string saveKey, int hour, int minu)
    {
        // The key stores seconds since 1970. A missing key loads 0, so the refresh falls on the
        // first day of 1970 and any current time passes it.
        long lastTime = GameRunningData.LoadData(saveKey, (long)0);
        System.DateTime lastTimeNew = DateTimeExtension.ConvertLongDateTime(lastTime * 1000);
        // The refresh moment is hour:minu on the day of the last save. If the save came after that
        // moment, the next day's is used: a save at 06:00 with a 05:00 refresh waits until 05:00
        // the next day. Passing the moment returns true and records the current time, so later
        // calls in the same cycle return false.
        System.DateTime refreshTime = new System.DateTime(lastTimeNew.Year, lastTimeNew.Month, lastTimeNew.Day, hour, minu, 0);
        if (lastTimeNew > refreshTime) {
            refreshTime = refreshTime + new System.TimeSpan(1, 0, 0, 0);
        }
        if (ServerTime.Instance.GetTime() > refreshTime) {
            GameRunningData.SaveData(saveKey, ServerTime.Instance.GetTime().currenttimemillis() / 1000);
            return true;
        }
        return false;
    }

    //阿尔法"转换为"初始星级的碎片数量"
    public static int WeaponHeroToFragment(bool isWeapon, int id)
    {
        int step = 1;
        if (isWeapon) {
            WeaponData wd = DataManager.GetBaseWeaponData(id);
            step = wd.DefaultStar;
        }
        else {
            HeroData hd = DataManager.GetBaseHeroData(id);
            step = hd.DefaultStar;
        }

        int returnVal = 0;
        // Maps config default stars 1 to 5 to 5, 10, 20, 30 or 40 fragments. Any other star value
        // gives 0.
        switch (step) {
        case 1:
            returnVal = 5;
            break;
        case 2:
            returnVal = 10;
            break;
        case 3:
            returnVal = 20;
            break;
        case 4:
            returnVal = 30;
            break;
        case 5:
            returnVal = 40;
            break;
        }
        return returnVal;
    }

    public static void GetItem(Item_Type type, int ExtraData, int Num, bool showDialog = true, HudType sourceHud = HudType.None)
    {
        // Zero amounts do nothing: no dialog, broadcast or save.
        if (Num == 0) {
            return;
        }
        switch (type) {
        case Item_Type.Gold:
            GameRunningData.Instance.GoldSize += Num;
            AudioManager.PlaySound(AudioManager.GainGoldFilePath);
            break;
        case Item_Type.Gem:
            GameRunningData.Instance.GemSize += Num;
            AudioManager.PlaySound(AudioManager.GainGemsFilePath);
            break;
        case Item_Type.WeaponFragment:
            FragmentUtils.AddFragment(Fragment_Type.Weapon, ExtraData, Num, showDialog);
            // Collection logging runs only for positive amounts, but the fragment broadcast also
            // fires for negative ones.
            if (Num > 0) {
                WeaponData bwd = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(ExtraData));
                CollectInfoManager.GetWeaponPart(new string[] { bwd.Name, ExtraData.ToString() });
            }
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_FRAGMENT_GET.ToString(), ExtraData);
            break;
        case Item_Type.CharacterFragment:
            FragmentUtils.AddFragment(Fragment_Type.Hero, ExtraData, Num, showDialog);
            if (Num > 0) {
                HeroData hd = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(ExtraData));
                CollectInfoManager.GetRoleDNA(new string[] { hd.Name, ExtraData.ToString(), Num.ToString() });
            }
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_FRAGMENT_GET.ToString(), ExtraData);
            break;
        case Item_Type.Character:
            // An owned hero turns into fragments through a nested GetItem that hands showDialog to
            // fragment handling. Clearing showDialog afterwards keeps this call from opening a
            // second item dialog.
            ExtraData = GetOriginalID(ExtraData);
            if (IsHaveHero(ExtraData)) {
                int stage = WeaponHeroToFragment(false, ExtraData);
                int FragmentId = FragmentUtils.GetFragmentIDByHeroMechID(ExtraData);
                Util.GetItem(Item_Type.CharacterFragment, FragmentId, stage, showDialog);
                showDialog = false;
            }
            else {
                GameRunningData.Instance.CharactersBuyFlag.Add(ExtraData);
                HeroData hd = DataManager.GetBaseHeroData(ExtraData);
                CollectInfoManager.GetRoleSuccess(new string[] { hd.Name });
                // A main-type hero becomes the battle hero. Its favorite weapon becomes owned and
                // goes into slot 0 at its highest owned upgrade. Removing the weapon before adding
                // it leaves a single entry if it was already owned once.
                if (hd.Type == (int)CharacterType.ZhuJue) {
                    GameRunningData.Instance.BattleHero.HeroId = ExtraData;
                    int favoriteWeaponId = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId).FavoriteWeaponID;
                    GameRunningData.Instance.WeaponsBuyFlag.Remove(GetOriginalID(favoriteWeaponId));
                    GameRunningData.Instance.WeaponsBuyFlag.Add(GetOriginalID(favoriteWeaponId));
                    GameRunningData.Instance.BattleHero.Weapons[0] = new BattleWeapon() { WeaponId = GetCurrMaxID(true, favoriteWeaponId) };
                }
                else if (hd.Type == (int)CharacterType.HuoBan) {
                    // Partner heroes add their favorite weapon ID as stored, without first
                    // reducing it to a base ID.
                    GameRunningData.Instance.WeaponsBuyFlag.Add(hd.FavoriteWeaponID);
                    PartnerControler.Instance.AddNewPartner(ExtraData);
                }
                AudioManager.PlaySound(AudioManager.GainGoodFilePath);

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_BUY_SUCCESS.ToString(), ExtraData);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
            }
            break;
        case Item_Type.Weapon:
            // Duplicate weapons follow the same fragment rule as heroes. The fragment ID comes
            // from GetFragmentIDByHeroMechID here as well.
            ExtraData = GetOriginalID(ExtraData);
            if (IsHaveWeapon(ExtraData)) {
                int stage = WeaponHeroToFragment(true, ExtraData);
                int FragmentId = FragmentUtils.GetFragmentIDByHeroMechID(ExtraData);
                Util.GetItem(Item_Type.WeaponFragment, FragmentId, stage, showDialog);
                showDialog = false;
            }
            else {
                GameRunningData.Instance.WeaponsBuyFlag.Add(ExtraData);
                WeaponData wd = DataManager.GetBaseWeaponData(ExtraData);
                CollectInfoManager.GetWeaponSuccess(new string[] { wd.Name });
                WeaponControler.Instance.EquipWeapon(ExtraData);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), ExtraData);
                AudioManager.PlaySound(AudioManager.GainGoodFilePath);
            }
            break;
        case Item_Type.Experience:
            // Experience is added to the saved total first, and PlayerLevelUp may then spend it on
            // levels. Comparing the saved level before and after decides whether the upgrade
            // dialog opens.
            int exp =  GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
            exp += Num;
            GameRunningData.SaveData(Pref_Key.Player_Experience.ToString(), exp);
            int oldLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
            PlayerLevelUp();
            int newLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
            if (newLevel > oldLevel && showDialog) {
                SimpleDialog simple = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                simple.ShowItem(Item_Type.Upgrade, oldLevel, newLevel);
            }
            break;
        case Item_Type.HardLevel:
            if (ExtraData != (int)Chapter_Type.STORY) {
                //这里的Num奖励次数是累计的
                Num = Mathf.Clamp(Num, 0, Util.HardLevelDefaultCount);
                GameRunningData.SaveHardLevelCount(ExtraData, Num);
            }
            break;
        case Item_Type.Lottery:
            // With nothing saved, the count starts from 1, so the first grant of Num stores 1 +
            // Num.
            int currLot = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
            GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), currLot + Num);
            break;
        case Item_Type.EndlessGold:
            int currLotGold = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0);
            GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), currLotGold + Num);
            break;
        case Item_Type.VipWeaponBuff:
            int count;
            // All VIP weapon buff counts accumulate under the fixed key 1.
            if (GameRunningData.Instance.Vip_WeaponBuff.TryGetValue(1, out count)) {
                GameRunningData.Instance.Vip_WeaponBuff[1] = count + Num;
            }
            else {
                GameRunningData.Instance.Vip_WeaponBuff.Add(1, Num);
            }
            GameRunningData.Save();
            break;
        case Item_Type.VipWeaponOwn:
            ExtraData = GetOriginalID(ExtraData);
            // A VIP weapon the player doesn't own yet starts at the player's level and is then
            // owned and equipped: at level 5, base 101 stores upgrade ID 10104. The VIP count
            // grows whether or not the weapon was already owned.
            if (!IsHaveWeapon(ExtraData)) {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), ExtraData);
                int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
                if (level > 1) {
                    GameRunningData.Instance.WeaponsUpgradesFlag[ExtraData] = GetWeaponHeroID(ExtraData, level);
                }
                GameRunningData.Instance.WeaponsBuyFlag.Add(ExtraData);
                WeaponControler.Instance.EquipWeapon(ExtraData);
            }
            if (GameRunningData.Instance.Vip_WeaponOwn.ContainsKey(ExtraData)) {
                GameRunningData.Instance.Vip_WeaponOwn[ExtraData] = GameRunningData.Instance.Vip_WeaponOwn[ExtraData] + Num;
            }
            else {
                GameRunningData.Instance.Vip_WeaponOwn.Add(ExtraData, Num);
            }
            GameRunningData.Save();
            break;
        default:
            // Unknown types return before the dialog, broadcast and save below.
            return;
        }

        // Daily awards always get their own dialog, whatever showDialog says. Experience and
        // fragment types are left out of the generic dialog because their branches handle dialogs
        // themselves.
        if (sourceHud == HudType.PanelDailyAwards) {
            DialogUIControl dialoguser = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
            dialoguser.ShowDailyAward();
        }
        else if (showDialog && type != Item_Type.Experience && type != Item_Type.WeaponFragment && type != Item_Type.CharacterFragment) {
            SimpleDialog simple = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simple.ShowItem(type, ExtraData, Num);
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        GameRunningData.Save();
    }

    //玩家升级特殊处理
    private static void PlayerLevelUp()
    {
        // Each call applies at most one level-up, using the cost for the current level, then calls
        // itself, so a large gain can raise several levels. For example, exp 250 with costs 100
        // then 120 ends two levels up with 30 left, as long as the next cost exceeds 30. It stops
        // at MaxLevel or when no config row exists.
        int exp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
        int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        if (level < Util.MaxLevel) {
            PlayerUpgradesData pd = DataManager.PlayerUpgrades.GetObject(level);
            if (pd != null && exp >= pd.Experience) {
                level++;
                exp -= pd.Experience;
                GameRunningData.SaveData(Pref_Key.Player_Experience.ToString(), exp);
                GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), level);
                CollectInfoManager.Player_Level(level.ToString());
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LEVEL_UPGRADE.ToString());
                PlayerLevelUp();
            }
        }
        // 刷新显示的经验条
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
        //等级相同的VIP武器也要升级
        foreach (int key in GameRunningData.Instance.Vip_WeaponOwn.Keys) {
            // VIP weapons follow the player's level: each positive key gets the upgrade ID for the
            // saved level. This loop also runs on every nested call.
            if (key > 0) {
                int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
                GameRunningData.Instance.WeaponsUpgradesFlag[key] = Util.GetWeaponHeroID(key, playerLevel);
            }
        }
    }

    //获得挑战类型对应的可选关卡数量默认数
    public static int GetTJLTypeDefaultCount(int TJLType)
    {
        // Types 1 and 8 default to 3 choices, and every other type to 2.
        int DefaultCount = 2;
        if (TJLType == 1)
            DefaultCount = 3;
        if (TJLType == 8)
            DefaultCount = 3;
        return DefaultCount;
    }

    public static bool IsHaveWeapon(int weaponID)
    {
            // Ownership is checked by base ID, so any leveled ID of an owned weapon counts.
            return GameRunningData.Instance.WeaponsBuyFlag.Contains(GetOriginalID(weaponID));
    }

    public static bool IsHaveHero(int heroID)
    {
        return GameRunningData.Instance.CharactersBuyFlag.Contains(GetOriginalID(heroID));
    }

    #region 延时加载额外prefab
    /// <summary>
    /// 延时创建一个特效prefab
    /// </summary>
    /// <param name="sceneObj">场景物体</param>
    /// <param name="PrefabPath">路径</param>
    /// <param name="pos">相对父对象位置</param>
    /// <param name="delayTime">等待创建时间</param>
    /// <param name="lastTime">创建后过多久销毁,小于等于0表示建立后永久不销毁</param>
    public static System.Collections.IEnumerator CoroutineDestroyExtraPrefab(SceneObject sceneObj, string PrefabPath,
        Vector3 pos, float delayTime, float lastTime, Transform parentRoot, Action callback)
    {
        // Must run as a coroutine. The prefab path is the key in _ExtraPrefab, so a path already
        // present is reused without creating or moving anything, yet it is still removed after
        // lastTime.
        yield return new WaitForSeconds(delayTime);
        if (sceneObj._ExtraPrefab == null) {
            sceneObj._ExtraPrefab = new System.Collections.Generic.Dictionary<string, GameObject>();
        }
        GameObject go = null;
        if (!sceneObj._ExtraPrefab.TryGetValue(PrefabPath, out go)) {
            go = PoolManager.Instance.BorrowResource(PrefabPath);
            go.name = go.name.Replace("(Clone)", string.Empty);
            if (parentRoot == null) {
                // Without an explicit parent, a Character uses its Pivot, and any other object
                // uses its own transform.
                if (sceneObj is Character) {
                    parentRoot = (sceneObj as Character).Pivot;
                }
                else {
                    parentRoot = sceneObj.transform;
                }
            }
            // AttachChild also copies the parent's layer through the new subtree. Position and
            // scale are set after parenting, so they apply locally.
            parentRoot.AttachChild(go.transform, true);
            go.transform.localPosition = pos;
            sceneObj._ExtraPrefab.Add(PrefabPath, go);
            go.transform.localScale = Vector3.one;
        }
        // A lastTime of zero or less keeps the object. The callback runs either right after
        // creation or after the object is returned to the pool.
        if (lastTime > 0) {
            yield return new WaitForSeconds(lastTime);
            DestroyExtraPrefab(sceneObj, PrefabPath);
            if (callback != null) {
                callback();
            }
        }
        else {
            if (callback != null) {
                callback();
            }
        }
    }

    //是否克制对方
    public static bool IsAttributeRestraint(int weaponAttackType, int zombieAttributeRestraint)
    {
        // Types outside Ice..Fire never restrain. Within that range, the zombie attribute must sit
        // exactly one step above the weapon type, and Fire wraps around to restrain Ice, which
        // closes the cycle.
        if (weaponAttackType < (int)WeaponAttackType.Ice
            || weaponAttackType > (int)WeaponAttackType.Fire) {
            return false;
        }
        if (zombieAttributeRestraint < (int)WeaponAttackType.Ice
            || zombieAttributeRestraint > (int)WeaponAttackType.Fire) {
            return false;
        }
        if (zombieAttributeRestraint - weaponAttackType == 1)
            return true;
        else if (zombieAttributeRestraint == (int)WeaponAttackType.Ice && weaponAttackType == (int)WeaponAttackType.Fire)
            return true;
        return false;
    }
    //销毁一个prefab
    public static void DestroyExtraPrefab(SceneObject sceneObj, string PrefabPath)
    {
        GameObject go = null;
        // Only entries recorded by CoroutineDestroyExtraPrefab are removed, and each goes back to
        // the pool under the same path.
        if (sceneObj._ExtraPrefab != null && sceneObj._ExtraPrefab.TryGetValue(PrefabPath, out go)) {
            sceneObj._ExtraPrefab.Remove(PrefabPath);
            PoolManager.Instance.ReturnResource(PrefabPath, go);
        }
    }
    #endregion
    //直接创建一个Hero出来
    public static Transform ShowHero(HeroData _heroData, int weaponID, Transform heroRoot, bool autoRandom = true)
    {
        Transform petTrans = null;
        Hero hero = heroRoot.GetComponentInChildren<Hero>();
        //如果hero已经存在并且是相同的，就直接显示hero
        if (hero != null && Util.GetOriginalIDEqual(hero.id, _heroData.Id)) {
            petTrans = hero.transform;
        }
        else {
            heroRoot.DestroyAllChild();
            petTrans = PoolManager.Instance.BorrowResource(_heroData.UIPrefabPath).transform;
            heroRoot.AttachChild(petTrans, true);
            petTrans.localPosition = Vector3.zero;
            hero = petTrans.GetComponent<Hero>();
        }

        // Prepares the hero for display only. Gameplay updates are off, only the given weapon sits
        // in slot 0, the animator runs on unscaled time so it animates while the time scale is
        // zero, and the shadow is hidden.
        hero.ignoreUpdate = true;
        hero.id = _heroData.Id;
        hero.Init(null);
        hero.weapons = new BattleWeapon[3] { new BattleWeapon() { WeaponId = weaponID }, null, null };
        hero.weaponIndex = 0;
        hero.UpdateWeapon(null, false);
        hero.animator.speed = 1;
        hero.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        hero.shadow.ShowShadow(false);
        //world空间需要修改层级
        UIPanel up = GetPanel(heroRoot.gameObject);
        ChangeSpriteSortingLayer(hero.animator.transform, up.sortingLayerName, up.sortingOrder + 1);

        HeroAnimShow has = petTrans.gameObject.AddMissingComponent<HeroAnimShow>();
        // Runs on every call, including calls that reuse an existing hero.
        has.Init(autoRandom);
        return petTrans;
    }
    //改变模型的排序
    public static void ChangeSpriteSortingLayer(Transform t, string sortingLayerName, int sortingOrder)
    {
        // Recurses through all descendants of t, but t's own SpriteRenderer is left unchanged.
        for (int i = 0; i < t.childCount; i++) {
            Transform child = t.GetChild(i);
            SpriteRenderer sr = child.GetComponent<SpriteRenderer>();
            if (sr != null) {
                sr.sortingLayerName = sortingLayerName;
                sr.sortingOrder = sortingOrder;
            }
            if (child.childCount > 0) {
                ChangeSpriteSortingLayer(child, sortingLayerName, sortingOrder);
            }
        }
    }

    //寻找父节点中的UIPanel
    public static UIPanel GetPanel(GameObject go)
    {
        // The search starts from the parent, so a UIPanel on go itself is ignored. It returns the
        // nearest ancestor panel, or null once the root is passed.
        Transform t = go.transform;
        while (true) {
            Transform tempParent = t.parent;
            if (tempParent == null) {
                break;
            }
            else {
                UIPanel panel = tempParent.GetComponent<UIPanel>();
                if (panel == null) {
                    t = tempParent;
                }
                else {
                    return panel;
                }
            }
        }
        return null;
    }
}
