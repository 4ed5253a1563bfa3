// The three scenes' root objects, as the game's scenes hold them, in the prefab line format of the engine
// stand-in (stubs/UnityEngine/Prefab.cs). Scenes are not written as files; Engine.LoadScene builds them from here.
using UnityEngine;

public static class Scenes
{
    public const string MainMenu = @"
MainMenu: Camera tag=MainCamera
";

    public const string Level = @"
Level: Camera tag=MainCamera
";

    public const string Battle = @"
Battle: Camera tag=MainCamera
";

    public static void Register()
    {
        Engine.RegisterScene("MainMenu", () => Engine.Spawn(MainMenu));
        Engine.RegisterScene("Level", () => Engine.Spawn(Level));
        Engine.RegisterScene("Battle", () => Engine.Spawn(Battle));
    }
}
