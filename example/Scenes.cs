// The three scenes' root objects, as the game's scenes hold them, in the prefab line format of the engine
// stand-in (stubs/UnityEngine/Prefab.cs). Scenes are not written as files; Engine.LoadScene builds them from here.
using UnityEngine;

/// <summary>
/// Each text below is one root object per top line, with its children nested under it by two more
/// spaces of indentation; after a name's colon come component names and key=value settings
/// (active=false, onClick=..., TweenScale.enabled=false), and path values such as Title/m_Day refer
/// to other objects in the same text. MockFights has no scene of its own: Program spawns it into
/// whatever scene is loaded.
/// </summary>
public static class Scenes
{
    /// <summary>The NGUI root every scene has: its camera and the HudManager with its three roots.</summary>
    public const string UIRoot = @"
UI Root: UIPanel
  UICamera: Camera UICamera layer=5
  HudManager: HudManager
    ShowHudRoot:
    HideHudRoot:
    StartHudRoot:
";

    /// <summary>
    /// The main menu is a single controller object with one button whose onClick names
    /// Invoke_StartGame; Register spawns the shared UIRoot next to it.
    /// </summary>
    public const string MainMenu = @"
MainMenu: MainmenuUIControler
  StartButton: UIButton onClick=Invoke_StartGame
";

    /// <summary>The designer's fight loop (测试战斗), placed in the main menu when the example is asked for it.</summary>
    public const string MockFights = "MockFights: MockFights";

    /// <summary>
    /// Level's root is TopBar, not an object named Level; its GameUIControler gets m_Day pointed at
    /// the UILabel under Title, and back's onClick names CloseOwn.
    /// </summary>
    public const string Level = @"
TopBar: GameUIControler m_Day=Title/m_Day
  m_Price: PriceIcon
  GoldButton: UIButton onClick=InvokeOpenShopGold
  GemButton: UIButton onClick=InvokeOpenShopGem
  heroIconRoot:
  Title:
    m_Day: UILabel
  VipBtn: UIButton onClick=InvokeOpenVIP
    0:
    1:
    2:
    3:
    4:
  back: UIButton onClick=CloseOwn
";

    /// <summary>The battle: BattleScene with its roots, the camera, the street, and the battle HUD (BattleUIController
    /// with its input buttons, bars and labels).</summary>
    public const string Battle = @"
Battle: BattleScene
  BattleCamera: Camera CameraManager tag=MainCamera localPosition=0,0,-10
  StreetControl: StreetControl
  enemiesRoot:
  otherObjectRoot:
  BattleUI: BattleUIController rollButton=otherUI/RollButton daoButton=otherUI/DaoButton DaZhao_RollButton=heroUI/DaoSkillButton attackButtons=otherUI/AttackButton1,otherUI/AttackButton2
    uiCamera: Camera layer=5
    questInfo: QuestInfo
      labelTrans:
        escape:
          Count: UILabel
        survive:
          Text: UILabel
          Count: UILabel
        gold:
          Count: UILabel
        other: UILabel
        endless:
          Count: UILabel
          Text: UILabel
          BattleTime: UILabel
      _uislider: UISlider
        progressText: UILabel
      _battleTime: UILabel
      spawnDelayTime: UILabel
      battleStartInfo:
        Info: UILabel
      timeTipTween: PlayAllTweenerWhenEnable UILabel
    goldLevel_ExtraTime: GoldLevel_ExtraTime
      Number: UILabel
    scoreCount: ScoreCount
      Number: UILabel
    HeroBar:
      lifeBar: HeroLifeBar
        lifeui: UI2DSprite
        lifeText: UILabel
      avatar:
      level: UILabel
      AmmoText: UILabel
      AttributeRestraint:
    partnerLifeBar: LifeBar active=false
      life:
      Head:
    partner2LifeBar: LifeBar active=false
      life:
      Head:
    partnerLifeBar_empty: PartnerGiftButton index=0
    partner2LifeBar_empty: PartnerGiftButton index=1
    BossBlood: active=false
      _bossBlood: BossBlood
        life:
        curBlood: UI2DSprite
        nextBlood: UI2DSprite
        lifeSplitCount: UILabel
        bossName: UILabel
        uislider: UISlider
        questGoldStage:
          1: TweenScale TweenAlpha TweenScale.enabled=false TweenAlpha.enabled=false
          2: TweenScale TweenAlpha TweenScale.enabled=false TweenAlpha.enabled=false
          3: TweenScale TweenAlpha TweenScale.enabled=false TweenAlpha.enabled=false
        _bossArmor: BossArmor
          curBlood: UI2DSprite
          nextBlood: UI2DSprite
          lifeSplitCount: UILabel
          uislider: UISlider
    heroUI:
      DaoSkillButton: RollButton UI2DSprite UIButton onClick=OnDaoSkillClick
        Root:
          Jack:
          Rosa:
          Viktor:
          Raymond:
        rollButtonMask: UI2DSprite
        percent: UILabel
    otherUI:
      Joystick: VirtualJoystick UI2DSprite _camera=BattleUI/uiCamera
        knob:
      AttackButton1: WeaponButton axisName=Fire value=-1 Index=1
        Empty:
        AttackButton:
          scaleRoot:
            weaponRoot:
            attributeRoot:
              0:
              1:
              2:
              3:
            canBreakLight:
              1:
              2:
              3:
            jiabei: UILabel
          fullAmmoAnim:
          lockMask: active=false
      AttackButton2: WeaponButton axisName=Fire value=-2 Index=2
        Empty:
        AttackButton:
          scaleRoot:
            weaponRoot:
            attributeRoot:
              0:
              1:
              2:
              3:
            canBreakLight:
              1:
              2:
              3:
            jiabei: UILabel
          fullAmmoAnim:
          lockMask: active=false
      DaoButton: DaoButton axisName=Fire value=1
        Root:
          Jack:
          Rosa:
          Viktor:
          Raymond:
        lockMask: active=false
      RollButton: RollButton UI2DSprite FireButton axisName=Roll rollButton=.
        rollButtonMask: UI2DSprite
        percent: UILabel
      AutoButton: AutoButton
        auto:
        unAuto:
      Combo: Combo
        Bg: TweenScale enabled=false
          Number: UILabel TweenScale enabled=false duration=2 onFinished=OnComboTweenFinish
          LianJi:
            0:
            1:
            2:
      BattleGo: BattleGo
        goObj:
      Effect_Damaged: Effect_Damaged
        _damageEffect:
          RandomBlood:
            1:
            2:
            3:
    weaponjiaBei: WeaponJiaBei active=false
      zombieCount: UILabel
    lootRewardBag:
      1:
      2:
    streetRoot:
";

    /// <summary>
    /// Must run before the first Engine.LoadScene, as Program calls it, because a scene is looked
    /// up by the name handed to RegisterScene here, and the collision settings are global for every
    /// object spawned later. Each builder spawns UIRoot before the scene's own text, so every
    /// registered scene gets the NGUI root, its camera and the HudManager.
    /// </summary>
    public static void Register()
    {
        // The project's layer collision matrix: zombie bullets (layer 11) pass zombies (9) and bullets; the hero's
        // bullets (10) meet only zombies, not the heroes and hitboxes on the default layer.
        Physics2D.IgnoreLayerCollision(9, 11);
        // IgnoreLayerCollision works on a pair both ways, so (9, 11) covers both zombies and
        // zombie bullets; the pair (0, 11) is not ignored, so zombie bullets still meet the
        // default layer.
        Physics2D.IgnoreLayerCollision(11, 11);
        // Pairs left out, such as (9, 10), keep colliding, which is what lets the hero's bullets
        // hit zombies.
        Physics2D.IgnoreLayerCollision(0, 10);
        Physics2D.IgnoreLayerCollision(10, 10);
        // Hero and zombie bullets pass through each other.
        Physics2D.IgnoreLayerCollision(10, 11);
        // MainMenu is the name Program loads at start and waits for again after the mockfights
        // loop.
        Engine.RegisterScene("MainMenu", () => { Engine.Spawn(UIRoot); Engine.Spawn(MainMenu); });
        Engine.RegisterScene("Level", () => { Engine.Spawn(UIRoot); Engine.Spawn(Level); });
        // Battle gets the same shared UIRoot as the others, beside its own BattleCamera and the
        // BattleUI's uiCamera.
        Engine.RegisterScene("Battle", () => { Engine.Spawn(UIRoot); Engine.Spawn(Battle); });
    }
}
