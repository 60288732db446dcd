// Example host doing Unity's part for src/Assets/Scripts: builds their scenes, plays typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Setup();
        // The loop stops once Application.quitting is set, as Application.Quit does, or when input
        // ends. Every accepted command prints Show afterwards.
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;) {
            Console.WriteLine(Command(line) ? Show() : "usage: press|release KEY, click BUTTON, wait N");
        }
    }

    public static void Setup()
    {
        // List order gives the scene indexes. Menu is 0, so it is built first.
        // SceneManager.LoadScene finds a scene by this name, and LoadSceneAsync uses the index.
        Engine.Scenes = new() { ("Menu", Menu), ("Game", Game) };
        Engine.Load(0);
    }

    // False, playing no frame, when mistyped or its button is not shown.
    public static bool Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // A command is exactly two words, such as "wait 5". A single word or three words is
        // rejected before anything runs.
        if (w.Length != 2) return false;
        // Enum.TryParse also accepts a number such as "7", which yields an undefined KeyCode.
        // IsDefined rejects it. The key stays in Input.down or Input.up only through the next
        // frame.
        if ((w[0] == "press" || w[0] == "release") && Enum.TryParse(w[1], out KeyCode key) && Enum.IsDefined(key)) {
            (w[0] == "press" ? Input.down : Input.up).Add(key);
        } else if (w[0] == "click" && GameObject.Find(w[1]) != null && Engine.Scripts().Find(s => s.GetType().GetMethod(w[1]) != null) is { } script) {
            // Find only sees active objects, so a hidden button cannot be clicked. The method runs
            // on the first active script that has a public method of that name. It is called
            // outside any frame, and one frame follows.
            script.GetType().GetMethod(w[1]).Invoke(script, null);
        } else if (w[0] != "wait" || !int.TryParse(w[1], out frames) || frames < 0) {
            // A negative count fails here. TryParse has then already overwritten frames, but that
            // value is never used.
            return false;
        }
        // press, release and click play one frame. "wait 0" plays none but still succeeds, so Show
        // reports the unchanged state.
        for (int i = 0; i < frames; i++) Engine.Frame();
        return true;
    }

    // The scene's visible texts and the runner's position.
    public static string Show()
    {
        // This is null while Player is hidden or absent, and then the runner part is left off.
        var p = GameObject.Find("Player")?.transform.position;
        // Texts come from active objects only, parents before children, in the order they were
        // added.
        return string.Join(" | ", Engine.Objects().Select(g => g.GetComponent<Text>()?.text).Where(t => t != null))
            + (p is Vector3 v ? $" | runner {v.x:0.00}, {v.y:0.00}" : "");
    }

    /// <summary>
    /// The object starts as a root. SetParent with a null parent removes it from the roots and adds
    /// it back, so it stays a root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// The box is centred on the object's position. A trigger box stops no falling body but still
    /// reports contacts.
    /// </summary>
    static GameObject Box(GameObject g, float width, float height, bool trigger = false)
    {
        var c = g.AddComponent<Collider2D>();
        (c.size, c.isTrigger) = (new(width, height), trigger);
        return g;
    }

    static GameObject Label(string name, GameObject parent, string text = "") { var g = Make(name, parent); g.AddComponent<Text>().text = text; return g; }
    /// <summary>
    /// A hidden object hides its whole subtree from Find, Show, physics and frames.
    /// </summary>
    static GameObject Hide(GameObject g) { g.SetActive(false); return g; }

    // A button is an object named as the method it calls.
    static GameObject Buttons(GameObject box, params string[] names)
    {
        foreach (var name in names) Label(name, box, "[" + name + "]");
        return box;
    }

    static void Menu()
    {
        Make("MenuControl").AddComponent<MenuControl>();
        Hide(Label("LoadingBox", Buttons(Make("Canvas"), "StartGame", "ReadProgressButton", "QuitGame"), "Loading..."));
    }

    static void Game()
    {
        Make("AudioManager").AddComponent<AudioSource>().gameObject.AddComponent<AudioManager>();
        var bg = Make("Background").AddComponent<BgControl>().gameObject;
        Make("Bg1", bg);
        // Bg2 sits 7.2 to the right of Bg1.
        Make("Bg2", bg, 7.2f);

        // Prefabs stay under a hidden holder. Tiles are GroundWidth wide, 7.2 apart.
        var prefabs = Hide(Make("Prefabs"));
        var coins1 = Make("Coins1", prefabs);
        var coins2 = Make("Coins2", prefabs);
        // Coins1 holds one coin and Coins2 holds two. Positions are relative to each holder.
        foreach (var coin in new[] { Make("Coin", coins1, 1), Make("Coin", coins2, 1), Make("Coin", coins2, 2, 2.5f) }) Box(coin, 0.4f, 0.4f, true).AddComponent<CoinControl>();
        // Under a parent at y 0, the tile top is -1.823 + 0.5 = -1.323. That equals the bottom of
        // the 1-high player at -0.823, so the player starts standing on the ground.
        var safe = Box(Make("Ground", prefabs, 0, -1.823f, "Ground"), 6.72f, 1);
        Make("Coins", safe, 0, 1).AddComponent<RandomCoinControl>().CoinPrefabs = new[] { coins1, coins2 };
        var hazard = Box(Make("Ground", prefabs, 0, -1.823f, "Ground"), 6.72f, 1);
        // The two tile prefabs differ only in this tagged Enemy, which stands at x 3 on the second
        // tile.
        Box(Make("Enemy", hazard, 3, 0.75f, "Enemy"), 0.5f, 0.5f);
        Make("GroundControl").AddComponent<GroundControl>().GroundPrefabs = new[] { safe, hazard };

        // The player starts hidden, so it takes no physics, no frames and no runner line in Show
        // until it is shown.
        var player = Hide(Box(Make("Player", Make("PlayerBox"), -2.8f, -0.823f), 0.45f, 1));
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerControl>();
        // The wide "Die" floor lies 4 below the origin, under the ground tiles.
        Box(Make("DieFloor", null, 0, -4, "Die"), 100, 1);

        var canvas = Make("Canvas");
        Label("InfoBox", canvas);
        Label("CoinNum", canvas);
        var scoreBox = Make("ScoreBox", Hide(Make("OverGame", canvas)));
        Label("Score", scoreBox);
        Hide(Buttons(Make("BtnBox1", scoreBox), "StartFuc", "Save"));
        // Child 0 of BtnBox2 is the StartGame button. Its Text label therefore shows right after
        // "[StartGame]".
        Label("Text", Hide(Buttons(Make("BtnBox2", scoreBox), "StartGame", "ToMenu")).transform.GetChild(0).gameObject);
        Hide(Make("TipSuc", scoreBox));
    }
}
