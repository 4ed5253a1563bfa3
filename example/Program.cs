// The start: plays the host's (Unity's) part. Registers the game's scenes, loads MainMenu and steps frames,
// then reads commands from standard input, one a line (a piped file runs as a script):
//   click <path>[#n]      NGUI click on the object at that hierarchy path (or the active object whose path ends
//                         so; #n picks the n-th of several)
//   type <path> <text>    types the text into the input field at that path (a name, a redeem code)
//   axis <name> <value>   sets an input axis the game reads (Horizontal, Vertical, Fire, Roll)
//   key <name> <1|0>      holds a key down (1) until it is let go (0): Escape, the phone's back key; Space
//   wait <seconds>        steps frames for that long
//   pause                 the device sends the game to the background and back (as the home button does)
//   show [path]           prints the active objects under the path with their labels' text and sliders' values
//   quit                  ends the program
// With the argument mockfights, the designer's fight loop (MockFights) is first placed in the main menu and the frames
// run until it has played every row of Data/MockFights and is back there; each fight is appended to
// example/Design/MockFights.csv.
// Logs go to standard error. GAME_DATE (yyyy-MM-dd) sets the device's date; GAME_SAVE_DIR the saved game's folder.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string date = Environment.GetEnvironmentVariable("GAME_DATE");
        if (!string.IsNullOrEmpty(date)) Engine.StartDate = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture).AddHours(10);
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Step(1f);
        if (Array.IndexOf(args, "mockfights") >= 0)
        {
            Directory.CreateDirectory(Path.GetFullPath(Application.dataPath + "../../../../Design"));
            Engine.Spawn(Scenes.MockFights);
            Engine.Frame();
            while (Engine.ActiveScene != "MainMenu" || MockFights.Instance.oneLevelTimesLeft > 0) Engine.Frame();
            Engine.Step(1f);
        }
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "click":
                    if (!Host.Click(rest)) Console.WriteLine("no active object at " + rest);
                    Engine.Step(0.1f);
                    break;
                case "type":
                    string[] t = rest.Split(' ', 2);
                    if (!Host.Type(t[0], t.Length > 1 ? t[1] : string.Empty)) Console.WriteLine("no input field at " + t[0]);
                    break;
                case "axis":
                    string[] p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.SetAxis(p[0], float.Parse(p[1], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    string[] k = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.SetKey(Enum.Parse<KeyCode>(k[0]), k[1] == "1");
                    break;
                case "pause":
                    Engine.SendApplicationPause(true);
                    Engine.Frame();
                    Engine.SendApplicationPause(false);
                    Engine.Step(0.1f);
                    break;
                case "wait":
                    Engine.Step(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Host.Show(rest));
                    break;
                case "quit":
                    return 0;
                default:
                    Console.WriteLine("commands: click <path>, type <path> <text>, axis <name> <value>, key <name> <1|0>, wait <seconds>, pause, show [path], quit");
                    break;
            }
        }
        return 0;
    }
}
