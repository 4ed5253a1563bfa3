// The three scenes' root objects, as the game's scenes hold them, in the prefab line format of the engine
// stand-in (stubs/UnityEngine/Prefab.cs). Scenes are not written as files; Engine.LoadScene builds them from here.
using UnityEngine;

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

    public const string MainMenu = @"
MainMenu: MainmenuUIControler
  StartButton: UIButton onClick=Invoke_StartGame
";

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

    public const string Battle = @"
Battle: Camera tag=MainCamera
";

    public static void Register()
    {
        Engine.RegisterScene("MainMenu", () => { Engine.Spawn(UIRoot); Engine.Spawn(MainMenu); });
        Engine.RegisterScene("Level", () => { Engine.Spawn(UIRoot); Engine.Spawn(Level); });
        Engine.RegisterScene("Battle", () => { Engine.Spawn(UIRoot); Engine.Spawn(Battle); });
    }
}
