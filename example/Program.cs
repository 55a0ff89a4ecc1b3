// The host, in Unity's place: loads "SplashScreen" and runs the engine's frame loop in real time until Ctrl+C.
// A key pressed holds the KeyCode of the same name for a moment; G, T, R and M stand for the menus' buttons.
// As the renderer's stand-in it prints a line whenever what a player would see changes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
SceneManager.LoadScene("SplashScreen");
var holds = new Dictionary<KeyCode, double>();
Stopwatch clock = Stopwatch.StartNew();
double last = 0, nextLine = 0;
string shown = null;
while (true)
{
    double now = clock.Elapsed.TotalSeconds;
    while (Console.KeyAvailable)
    {
        ConsoleKey key = Console.ReadKey(true).Key;
        MainMenu menu = UnityEngine.Object.FindObjectsOfType<MainMenu>().FirstOrDefault();
        GameManager game = GameManager.instance;
        // R and M act only while an end panel shows, so they never reach a match in play.
        bool ended = game && (game.trencherwinGUI.activeSelf || game.sniperwinGUI.activeSelf);
        if (key == ConsoleKey.G && menu) menu.StartGame();
        else if (key == ConsoleKey.T && menu) menu.Tutorial();
        else if (key == ConsoleKey.R && ended) game.RestartGame();
        else if (key == ConsoleKey.M && ended) game.ReturnToMain();
        else if (Enum.TryParse(key.ToString(), out KeyCode code)) holds[code] = now + 0.3;
    }
    Input.held.Clear();
    // Rebuilt every frame from the holds still running.
    Input.held.UnionWith(holds.Where(h => h.Value > now).Select(h => h.Key));
    // dt is the real time since the last step, so the game keeps wall-clock pace.
    Engine.Step((float)(now - last));
    last = now;
    if (now >= nextLine)
    {
        string line = View();
        if (line != shown)
        {
            Console.WriteLine(line);
            shown = line;
            // A new view prints no sooner than 0.25 s after the last one.
            nextLine = now + 0.25;
        }
    }
    Thread.Sleep(20);
}

static string View()
{
    var parts = new List<string> { Engine.scene };
    parts.AddRange(UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.GetComponent<CanvasRenderer>().GetAlpha() > 0).Select(t => t.text));
    parts.AddRange(UnityEngine.Object.FindObjectsOfType<Sniper>().Select(s => "sight " + s._player.name + " " + Place(s)));
    parts.AddRange(UnityEngine.Object.FindObjectsOfType<Trencher>().Select(t => t._player.name + " " + Place(t)));
    parts.AddRange(UnityEngine.Object.FindObjectsOfType<LineRenderer>().Where(l => l.gameObject.CompareTag("Phone")).Select(l => "phone " + Place(l)));
    return string.Join(" | ", parts);
}

static string Place(Component c) =>
    string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", c.transform.position.x, c.transform.position.z);
