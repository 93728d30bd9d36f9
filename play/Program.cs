/*
 * Registers the Lobby and Game scene builders with SceneManager, loads the Lobby through one
 * engine frame, and then turns each console line into a click, an input change or a wait of some
 * number of frames, printing the screen after each. Clicks reach scripts by name: every button
 * made by AddButtons sends its own name as a message to one script, so a click only has an effect
 * if that script has a method of that name. The Game builder wires together the player, a turning
 * level that carries four spawners, an inactive bullet handed to the pool, and the game manager's
 * texts.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the Lobby and Game scenes in code, as their scene files would hold them, and
/// runs frames from typed commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        // hasQuit is checked before the next line is read, so once a click calls Application.Quit
        // no further command is taken; a null from ReadLine (end of input) also ends the loop.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Do(line));
        }
    }

    public static void Start()
    {
        SceneManager.scenes["Lobby"] = Lobby;
        SceneManager.scenes["Game"] = Game;
        SceneManager.LoadScene("Lobby");
        // LoadScene only records the name; this frame performs the load and runs Awake and Start,
        // so without it the screen would show no scene name and no objects.
        Engine.Frame();
    }

    // Carries out one command, then returns the screen.
    public static string Do(string line)
    {
        // An empty line leaves words empty, so words[0] throws and the help text is returned; a
        // missing argument or an unparsable number is handled the same way.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var frames = 1;
        var said = "";
        try
        {
            switch (words[0])
            {
                case "click":
                    // Only active objects are searched, so of the two buttons named Back the one
                    // on the visible canvas is found; FirstOrDefault(b => b) skips same-named
                    // objects that have no Button.
                    var button = GameObject.all.Where(g => g.activeInHierarchy && g.name == words[1]).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b);
                    if (button)
                    {
                        // The handler runs before any frame, so a LoadScene it calls takes effect
                        // in the frame that follows.
                        button.onClick();
                    }
                    else
                    {
                        said = "There is no button " + words[1] + "\n";
                    }
                    break;
                case "move":
                    // If the second number fails to parse, the horizontal axis has already been
                    // changed when the help text returns.
                    Input.axes["Horizontal"] = float.Parse(words[1]);
                    Input.axes["Vertical"] = float.Parse(words[2]);
                    // No frame runs, so the new axes only move anything during later waits.
                    frames = 0;
                    break;
                case "key":
                    // Frame clears keysDown at its end, so the key is seen during this command's
                    // one frame only.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    // With deltaTime 0.02, "wait 1" runs 50 frames and "wait 0.9" runs 45; "wait
                    // 0.01" gives 0.5, which Math.Round rounds to even, 0, and a negative time
                    // runs no frames.
                    frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime);
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception)
        {
            return "Commands: click NAME, move H V, key R, wait SECONDS\n";
        }
        // Stops early if a script quits partway through a wait.
        for (var i = 0; i < frames && !Application.hasQuit; i++)
        {
            Engine.Frame();
        }
        return said + Screen();
    }

    // The scene's name, then each active object that has more than its Transform.
    static string Screen() => SceneManager.activeScene + "\n" + string.Concat(GameObject.all.Where(g => g.activeInHierarchy && g.components.Count > 1).Select(g =>
    {
        var text = g.GetComponent<Text>();
        var p = g.transform.position;
        var f = g.transform.forward;
        // The heading is measured from +z towards +x, so a forward of (1, 0, 0) prints 90° and (0,
        // 0, -1) prints 180°. Bare parents such as the canvases are left out of the listing, but
        // their children are shown.
        return text ? $"  {g.name}: {text.text}\n"
            : g.GetComponent<Button>() ? $"  [{g.name}]\n"
            : $"  {g.name} ({p.x:0.0}, {p.y:0.0}, {p.z:0.0}) facing {MathF.Atan2(f.x, f.z) * 180 / MathF.PI:0}°\n";
    }));

    static GameObject Make(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        // With no parent the object stays at the root; SetParent keeps the world position, which
        // is the origin for a new object.
        g.transform.SetParent(parent?.transform);
        return g;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    // A button calls the method of its name on the given script.
    static void AddButtons(GameObject parent, MonoBehaviour script, params string[] names)
    {
        foreach (var name in names)
        {
            // Each foreach iteration has its own name variable, so every lambda sends its own
            // button's name; Send does nothing when the script has no method by that name.
            Make(name, parent).AddComponent<Button>().onClick = () => script.Send(name);
        }
    }

    public static void Lobby()
    {
        var ui = Make("UIManager").AddComponent<UIManager>();
        ui.MainMenuCanvas = Make("MainMenuCanvas");
        AddButtons(ui.MainMenuCanvas, ui, "DifficultySelection", "Ranking", "GameQuit");
        ui.DifficultyCanvas = Make("DifficultyCanvas");
        AddButtons(ui.DifficultyCanvas, ui, "Easy", "Normal", "Hard", "Extreme", "GameStart", "Back");
        // Only the main menu's buttons are visible at first; the other two canvases are hidden
        // through their parents.
        ui.DifficultyCanvas.SetActive(false);
        ui.RankingCanvas = Make("RankingCanvas");
        ui.EasyRecord = Label("EasyRecord", ui.RankingCanvas);
        ui.NormalRecord = Label("NormalRecord", ui.RankingCanvas);
        ui.HardRecord = Label("HardRecord", ui.RankingCanvas);
        ui.ExtremeRecord = Label("ExtremeRecord", ui.RankingCanvas);
        AddButtons(ui.RankingCanvas, ui, "Back");
        ui.RankingCanvas.SetActive(false);
        // The music itself is silent here.
        Make("Music").AddComponent<DoNotDestroyOnLoad>();
    }

    public static void Game()
    {
        var player = Make("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<PlayerController>();

        // The field turns, and its spawners at the corners with it.
        var level = Make("Level");
        level.AddComponent<Rotator>();
        // The corners are 8 units out along both x and z from the level's centre; the position
        // setter turns these world points into local ones under the level.
        foreach (var corner in new[] { new Vector3(8, 1, 8), new Vector3(-8, 1, 8), new Vector3(-8, 1, -8), new Vector3(8, 1, -8) })
        {
            var spawner = Make("BulletSpawner", level);
            spawner.transform.position = corner;
            spawner.AddComponent<BulletSpawner>().target = player.transform;
        }

        var bullet = Make("Bullet");
        bullet.AddComponent<Bullet>();
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Collider>().isTrigger = true;
        // While it is inactive, the prefab runs no scripts, is not found and takes no part in
        // collisions; its trigger collider later lets the engine send OnTriggerEnter to its
        // Bullet.
        bullet.SetActive(false);
        var pool = Make("ObjectPooling").AddComponent<ObjectPooling>();
        // The pool's prefab field is not public, so it is set by reflection; if the field is
        // renamed, GetField returns null and building the Game scene throws.
        typeof(ObjectPooling).GetField("poolingObjectPrefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pool, bullet);

        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.player = player;
        manager.timeText = Label("timeText", null);
        // gameoverText has no Text of its own; it only groups recordText and the Lobby button, so
        // hiding it hides both.
        manager.gameoverText = Make("gameoverText");
        manager.recordText = Label("recordText", manager.gameoverText);
        AddButtons(manager.gameoverText, manager, "Lobby");
        manager.gameoverText.SetActive(false);
    }
}
