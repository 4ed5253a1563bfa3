/*
 * Runs scripted test battles one after another from the rows of DataManager.MockFightDatas,
 * starting at id 1. For each row it sets the level, hero, weapons and one partner in
 * GameRunningData, then loads the battle scene Times times. Each QUEST_FINISH broadcast appends
 * the finished battle's results to a CSV file and loads the next run. When no row exists for the
 * next id it loads the main menu, and Update keeps the time scale at the current row's TimeScale.
 */
using UnityEngine;

/// <summary>
/// 测试战斗
/// </summary>
public class MockFights : MonoBehaviour {

    public int currCsvId;

    public int oneLevelTimesLeft;

    public int heroDieTime;

    private MockFightData mMockFightData;

    /// <summary>
    /// Keeps one copy across scene loads; Instance stays null until this has run, since nothing
    /// creates the object on demand.
    /// </summary>
    void Awake()
    {
        if (_Instance != null)
        {
            if (_Instance != this)
            {
                Destroy(gameObject);
            }
            return;
        }
        else
        {
            _Instance = this;
            DontDestroyOnLoad(this);
        }
    }

    static MockFights _Instance = null;
    public static MockFights Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Start()
    {
        // Both counters start at 0, so LoadLevel drops oneLevelTimesLeft to -1 and goes straight
        // to the first row, id 1.
        currCsvId = 0;
        oneLevelTimesLeft = 0;
        LoadLevel(false);
    }

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.QUEST_FINISH.ToString(), ReloadLevel);        
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.QUEST_FINISH.ToString(), ReloadLevel);
    }

    void Update()
    {
        // Without row data the time scale is forced to 1; otherwise Approximately skips setting a
        // scale that already matches apart from float noise.
        if (mMockFightData == null)
        {
            TimeManager.SetTimeScale(1f);
            return;
        }
        // 战斗中有特殊需求
        if (!Mathf.Approximately(TimeManager.GetTimeScale(), mMockFightData.TimeScale))
        {
            TimeManager.SetTimeScale(mMockFightData.TimeScale);
        }
    }

    private void ReloadLevel()
    {
        // SaveData must run first, while the finished battle's BattleScene is still loaded.
        SaveData();
        LoadLevel(false);
    }

    private void LoadLevel(bool first = false)
    {
        // Trace for Times = 3: the row's first load sets 3, and the next two finishes leave 2 and
        // 1, which reload the same level, so the row runs three battles before 0 moves on to the
        // next id.
        oneLevelTimesLeft--;
        heroDieTime = 0;
        if (oneLevelTimesLeft > 0)
        {
            Loading loading = (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading);
            if (loading != null)
            {
                loading.ApplicationLoadLevel(SceneName.Battle);
            }
        }
        else
        {
            currCsvId++;
            mMockFightData = DataManager.MockFightDatas.GetObject(currCsvId);
            if (mMockFightData != null)
            {
                oneLevelTimesLeft = mMockFightData.Times;

                GameRunningData.Instance.LevelId = mMockFightData.LevelID;

                GameRunningData.Instance.BattleHero.HeroId = mMockFightData.HeroID;
                // Three weapon slots for the hero and one filled slot for the single partner; the
                // partner list is cleared first so earlier rows leave nothing behind.
                GameRunningData.Instance.BattleHero.Weapons = new BattleWeapon[] {
                        new BattleWeapon() { WeaponId = mMockFightData.HeroWeapon1 },
                        new BattleWeapon() { WeaponId = mMockFightData.HeroWeapon2 },
                        null
                    };
                GameRunningData.Instance.BattleAllPartners.Clear();
                GameRunningData.Instance.BattleAllPartners.Add(new BattleHeroData()
                {
                    HeroId = mMockFightData.PartnerID,
                    Weapons = new BattleWeapon[] {
                        new BattleWeapon() { WeaponId = mMockFightData.PartnerWeapon1 },
                        null,
                        null
                        },
                    EquipIndex = 0
                });
                Loading loading = (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading);
                if (loading != null)
                {
                    loading.ApplicationLoadLevel(SceneName.Battle);
                }
            }
            else
            {
                // No row for this id ends the run and returns to the main menu; mMockFightData is
                // now null, so Update resets the time scale to 1.
                Loading loading = (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading);
                if (loading != null)
                {
                    loading.ApplicationLoadLevel(SceneName.MainMenu);
                }
            }

        }
        
    }

    public void SaveData()
    {
        Debug.Log("LevelTime:" + oneLevelTimesLeft);
        Debug.Log("HeroLife:" + BattleScene.Instance.GetHero().life);
        Debug.Log("PlayTime:" + BattleScene.Instance.PlayTime);

        // Reads the whole file, appends one line and writes it all back; an empty read starts a
        // new file with a header row.
        string str = MemoryTools.ReadFile(Application.dataPath + "../../../../Design/MockFights.csv");
        if (string.IsNullOrEmpty(str))
        { // 表头数据
            str = "LevelID,HeroLife,HeroDieTime,PartnerLife,PlayTime\n";
        }

        string partnerStr = string.Empty;
        // Partner lives are joined with trailing semicolons, so lives 80 and 50 give "80;50;" in
        // one CSV column.
        foreach (Character chara in BattleScene.Instance.partner)
        {
            partnerStr = partnerStr + chara.life + ";";
        }

        str = str + mMockFightData.LevelID + ","
                  + BattleScene.Instance.GetHero().life + ","
                  + heroDieTime + ","
                  + partnerStr + ","
                  + BattleScene.Instance.PlayTime + "\n";

        MemoryTools.WriteFile(Application.dataPath + "../../../../Design/MockFights.csv", str, true);
    }

}
