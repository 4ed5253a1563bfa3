/*
 * Runs the battle HUD and turns touch-axis input into hero actions each frame. Awake publishes the
 * component as a static Instance, and Start puts the dao skill on cooldown unless a guide step
 * hides it. Update reads the Roll, Fire, Horizontal and Vertical axes of SimInput. Any input
 * leaves auto battle, the hero state may drop the input, and otherwise it triggers a roll or goes
 * to HandleFireButton. The ammo label and reload flow share the hero's changeWeaponAmmo flag.
 * While enabled, the component listens for the fighting refresh broadcast, and on resume it may
 * open the pause panel.
 */
using UnityEngine;

public class BattleUIController : BaseWin
{
    private static BattleUIController _instance;
    public static BattleUIController Instance { get { return _instance; } }
    public Camera uiCamera;
    public QuestInfo questInfo;
    public GoldLevel_ExtraTime goldLevel_ExtraTime;
    public LifeBar lifeBar;
    public LifeBar partnerLifeBar;
    public LifeBar partner2LifeBar;
    public GameObject partnerLifeBar_empty;
    public GameObject partner2LifeBar_empty;
    public Transform avatar;
    public UILabel level;
    public BossBlood _bossBlood;
    public ScoreCount scoreCount;
    public UILabel AmmoText;
    public RollButton rollButton;
    public DaoButton daoButton;
    public GameObject AttributeRestraint;
    public GameObject heroUI;
    public GameObject otherUI;
    public WeaponButton[] attackButtons;
    public RollButton DaZhao_RollButton;
    /// <summary>
    /// Dao skill cooldown used at Start and after each use; it defaults to 20.
    /// </summary>
    public float DaZhao_DaoCooldown = 20;

    /// <summary>
    /// Time left that keeps guide 85 open; Update counts it down and clears it when no break zombie
    /// is left.
    /// </summary>
    public float breakCooldown = 0;

    public Transform lootRewardBag;

	public GameObject streetRoot;

    public WeaponJiaBei weaponjiaBei;

    public Zombie nbZombie;


    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        if (GameRunningData.Instance.isGuide)
        {
            // Guide level 0 hides the restraint panel and all hero buttons; on guide level 1 the
            // dao button stays hidden until guide zone 30 is done.
            if (GameRunningData.Instance.LevelId == 0)
            {
                AttributeRestraint.SetActive(false);
                heroUI.transform.SetChildActive(string.Empty);
            }
            else if (GameRunningData.Instance.LevelId == 1)
            {
                if (!(GameRunningData.Instance.FinishedGuideZoneID.Contains(30)))
                {
                    heroUI.transform.FindChild("DaoSkillButton").gameObject.SetActive(false);
                }
                else
                {
                    DaZhao_RollButton.StartRoll(DaZhao_DaoCooldown);
                }
            }
            else
            {
                DaZhao_RollButton.StartRoll(DaZhao_DaoCooldown);
            }
        }
        else
        {
            DaZhao_RollButton.StartRoll(DaZhao_DaoCooldown);
        }
        lootRewardBag.SetChildActive(string.Empty);
    }

    public Zombie GetNearBreakZombie()
    {
        // Picks the living break zombie closest along x only, within 10 units; because of <=, a
        // later zombie at equal distance wins. E.g. zombies at |dx| 4 and 12 give the one at 4.
        float minDis = 10f;
        Zombie closeBreakBron = null;
        foreach (Zombie z in BattleScene.Instance.currBreakZombie)
        {
            if (z != null && !z.Dying)
            {
                Vector3 d = z.transform.position - BattleScene.Instance.hero.transform.position;
                if (Mathf.Abs(d.x) <= minDis)
                {
                    closeBreakBron = z;
                    minDis = Mathf.Abs(d.x);
                }
            }
        }
        return closeBreakBron;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);
    }

    private void RefreshFighting()
    {
        FightingControler.GetAllFighting();
        FightingControler.ShowChangeDialog();
    }

    private void Update()
    {
        if (BattleScene.Instance.isComplete) //boss战完成 不能操作了
        {
            var maker = BattleScene.Instance.GetHero();
            // After the battle is won the fire input is zeroed every frame and nothing else is
            // handled.
            maker.HandleFireButton(0, Vector3.zero);
            return;
        }
        Hero hero = BattleScene.Instance.hero as Hero;
        if (!hero.gameObject.activeSelf || hero.Dying || hero.Freezed) // 只有active, 未死亡，未冰冻 为情况下才进入控制范围
        {
            return;
        }
        // break cooldown
        if (!(GameRunningData.Instance.isGuide && GameRunningData.Instance.LevelId == 0 && !GameRunningData.Instance.FinishedGuideZoneID.Contains(8)) && breakCooldown > 0)
        {
            breakCooldown -= Time.deltaTime;
            if (BattleScene.Instance.currBreakZombie.Count == 0)
            {
                breakCooldown = 0;
            }
            if (breakCooldown > 0)
            {
                Util.OpenGuide(85);
            }
        }


        float Key_roll = SimInput.GetAxis("Roll");

        float Key_fire = SimInput.GetAxis("Fire");

        Vector3 Key_direction = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));

        // 是否需要该行为来取消自动战斗
        bool moved = false;
        // Any movement, fire or roll input counts as a move and takes the hero out of auto battle.
        if (!Key_direction.Equals(Vector3.zero))
        {
            moved = true;
        }
        if (Key_fire != 0)
        {
            moved = true;
        }
        if (Key_roll != 0)
        {
            moved = true;
        }
        if (moved && hero.autoBattle)
        {
            hero.ChangeStateToAuto();
        }

        // 通过状态机的状态id来判定英雄状态
        if (hero.currState.stateID == 2020)
        {
            return;
        }
        // 通过英雄状态来决定输入的生效性
        switch (hero.heroState)
        {
            case HeroState.Breaking:
                return;
            case HeroState.Appearing:
                return;
            case HeroState.KnockBacking:
                return;
            case HeroState.DaoSkill:
                return;
            case HeroState.Rolling:
                return;
            case HeroState.AutoAttack:
            case HeroState.MeleeAttack:
                {
                    if (hero.currState is HeroAutoAttackState)
                    {
                        // During the first moment of an attack, while _DurationTemp is between 0
                        // and 0.5, input is ignored so the swing is not cut off.
                        if ((hero.currState as HeroAutoAttackState)._DurationTemp > 0 && (hero.currState as HeroAutoAttackState)._DurationTemp < 0.5f)
                        {
                            return;
                        }
                    }
                    else if (hero.currState is HeroMeleeAttackState)
                    {
                        if ((hero.currState as HeroMeleeAttackState)._DurationTemp > 0 && (hero.currState as HeroMeleeAttackState)._DurationTemp < 0.5f)
                        {
                            return;
                        }
                    }
                    // Input ends the current attack at once by setting Duration to 0; without
                    // input, auto attack keeps control, and melee keeps control while its Duration
                    // is above 0.
                    if (moved)
                    {
                        if (hero.heroState == HeroState.AutoAttack)
                        {
                            if (hero.currState is HeroAutoAttackState)
                            {
                                (hero.currState as HeroAutoAttackState).Duration = 0;
                            }
                        }
                        else
                        {
                            if (hero.currState is HeroMeleeAttackState)
                            {
                                (hero.currState as HeroMeleeAttackState).Duration = 0;
                            }
                        }
                    }
                    else
                    {
                        if (hero.heroState == HeroState.AutoAttack)
                        {
                            return;
                        }
                        else
                        {
                            if (hero.currState is HeroMeleeAttackState && (hero.currState as HeroMeleeAttackState).Duration > 0)
                            {
                                return;
                            }
                        }
                    }
                    break;
                }
        }

        // check roll button and action
        if (rollButton.IsCanRoll() && Key_roll != 0)
        {
            hero.ChangeState(HeroState.Rolling); //
        }

        // fire button action
        hero.HandleFireButton(Key_fire, Key_direction);

        // clear roll key input
        SimInput.SetAxis("Roll", 0);
    }

    public void RefreshAmmotext()
    {
        // hero武器没有子弹则隐藏
        // hero武器有子弹则更换之

        // refresh text
        Hero hero = BattleScene.Instance.GetHero();
        if (hero == null)
        {
            return;
        }
        // A negative capacity hides the label, 0 shows the unlimited text, and a positive value
        // shows owned/capacity.
        int AmmoCapacity = hero.currWeaponData.AmmoCapacity;
        if (AmmoCapacity < 0)
        {
            AmmoText.gameObject.SetActive(false);
        }
        else if (AmmoCapacity == 0)
        {
            AmmoText.gameObject.SetActive(true);
            AmmoText.text = "无限" + "  ";
        }
        else
        {
            AmmoText.gameObject.SetActive(true);
            int AmmoOwned = hero.weapons[hero.weaponIndex].Ammo;
            AmmoText.text = AmmoOwned + "/" + AmmoCapacity;
            // An empty magazine starts one reload; changeWeaponAmmo stops a second one while the
            // first runs.
            if (AmmoOwned <= 0 && !hero.changeWeaponAmmo)
            {
                ChangeWeaponAmmo();
            }
        }
    }

    public void ChangeWeaponAmmo()
    {
        Hero h = BattleScene.Instance.GetHero();
        int AmmoCapacity = h.currWeaponData.AmmoCapacity;
        int AmmoOwned = h.weapons[h.weaponIndex].Ammo;

        // The weapon index is kept at the start of the reload, so the refill goes to that weapon
        // even if the hero switches; the label is updated only if it is still the current weapon.
        int ammoWeaponId = h.weaponIndex;

        AudioManager.PlaySound(AudioManager.changeWeaponAmmoSound, 0.1f, 1f); // play sound
        h.changeWeaponAmmo = true;
        Transform lifeBarTrans = h.transform.Find("LifeBar");
        // The flag is cleared and the ammo refilled only in the callback given to AddExtraPrefab,
        // not at once.
        h.AddExtraPrefab(PoolManager.changeWeaponAmmoPrefab, new Vector3(0.36f, 0.59f, 0), 0, 2.2f, lifeBarTrans, () =>
        {
            h.changeWeaponAmmo = false;
            h.weapons[ammoWeaponId].Ammo = AmmoCapacity;
            AmmoOwned = h.weapons[ammoWeaponId].Ammo;
            if(ammoWeaponId == h.weaponIndex)
            {
            	AmmoText.text = AmmoOwned + "/" + AmmoCapacity;
            }
        });
    }

    public void OnDaoSkillClick()
    {
        Hero hero = BattleScene.Instance.GetHero();
        // 是否在cd
        if (!DaZhao_RollButton.IsCanRoll())
        {
            return;
        }
        // 是否在眩晕
        if (hero.currState != null && hero.currState.stateID == 2020)
        {
            return;
        }
        // 切换为道动作
        hero.ChangeState(HeroState.DaoSkill);
        // start cooldown
        DaZhao_RollButton.StartRoll(DaZhao_DaoCooldown);
    }

    public void ResetSiminput()
    {
        // Zeroes fire and movement input; the roll axis is left as it is.
        SimInput.SetAxis("Fire", 0);
        SimInput.SetAxis("Horizontal", 0);
        SimInput.SetAxis("Vertical", 0);
    }

    /// <summary>
    /// 游戏切出或切入
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if(isPause)
        {
        }
        else
        {
            // On resume the pause panel opens only if a hero exists, time runs at scale 1, the
            // battle is not complete and no guide step is showing; the camera refresh is broadcast
            // on every resume.
            if (BattleScene.Instance.GetHero() != null)
            {
                if (TimeManager.GetTimeScale () == 1f && !BattleScene.Instance.isComplete) {
                    if (!(HudManager.Instance.GetOpenHud (HudType.PanelGuide) != null && (HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)) {
                        HudManager.Instance.OpenHud (HudType.PausePanel);
                    }
                }
            }
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CAMERA.ToString());
        }

    }
}
