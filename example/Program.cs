// Stands in for the engine's scenes and player loop: builds each scene's objects in code with
// their fields wired as the scene would hold them, reads one command a line, runs frames through
// the stand-in and prints what the player would see.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Each entry is both a block object's name and a bool field of GroundProperties that
    /// BuildLevel sets to true by reflection, so every entry must match a public field name; its
    /// index also places the block on x.
    /// </summary>
    static readonly string[] blockKinds = { "fall", "speedUp", "jumpAllowed", "transportBlock", "infoBlock", "gravityBlock", "gravityEndBlock", "reverseBlock", "killerBlock" };
    /// <summary>
    /// Set only while the menu scene is built. Build hands it to every later scene's menu, so the
    /// menu scene has to be built first, as Start makes sure.
    /// </summary>
    static GameObject master;
    /// <summary>
    /// Raised by each scene build; Frames compares it before and after a frame to learn that a
    /// scene was loaded during that frame.
    /// </summary>
    static int loads;
    /// <summary>
    /// Set through Application.quitting; it stops Frames early and makes Run return false.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        Start();
        string line;
        // Ends at end of input or once Run reports that the game has quit; a blank line runs no
        // frame.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    public static void Start()
    {
        // Subscribed before the first LoadScene, because SceneManager.LoadScene raises sceneLoaded
        // before it returns and the menu would otherwise never be built.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        Application.quitting += () => quit = true;
        SceneManager.LoadScene("_Menu");
        // One frame gives the menu's objects their Start and prints the first status line.
        Frames(1);
    }

    // Runs one input line; false once the game has quit.
    public static bool Run(string line)
    {
        // Words are split on spaces, so object names and arguments can't contain one.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    return !quit;
                case "key":
                    // An unknown key name throws and is reported by the catch below, with no frame
                    // run; Engine.RunFrame clears pressed keys after each frame, so a key counts
                    // only for the frame that follows.
                    Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                    break;
                case "axis":
                    // Unlike a key, an axis value stays held for all later frames until another
                    // axis line sets it, for example to 0.
                    Input.HoldAxis(w[1], Number(w[2]));
                    break;
                case "touch":
                    // The contact lasts until a leave line: its first frame sends
                    // OnCollisionEnter, and every frame sends OnCollisionStay.
                    Engine.Touch(Find(w[1]));
                    break;
                case "leave":
                    Engine.Leave(Find(w[1]));
                    break;
                case "enter":
                    // A trigger is sent once, in the next frame's physics step.
                    Engine.Enter(Find(w[1]));
                    break;
                case "move":
                    // Sets the position directly and leaves velocity as it is.
                    Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                    break;
                case "wait":
                    // wait 0 runs no frame but still prints the status line.
                    frames = int.Parse(w[1]);
                    break;
                case "show":
                    // Prints the object without running a frame.
                    Show(Find(w[1]));
                    return !quit;
                default:
                    // Any other first word names an object and the second names a public method; a
                    // missing third word gives a null argument. For example, GameMaster
                    // AdjustPlayerSpeed 10 calls AdjustPlayerSpeed on the first component that has
                    // it, passing the string 10.
                    Call(Find(w[0]), w[1], w.ElementAtOrDefault(2));
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return !quit;
        }
        Frames(frames);
        return !quit;
    }

    /// <summary>
    /// Uses the invariant culture, so 0.5 parses the same under any machine locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Turns a missing object into an exception whose message Run prints.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Components are tried in the order they were added, Transform first, and the first one with a
    /// public method of that name is called. A name that is overloaded on a component makes
    /// GetMethod throw, and Run reports that.
    /// </summary>
    static void Call(GameObject o, string method, string arg)
    {
        foreach (Component c in o.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethod(method);
            if (m != null)
            {
                Engine.Invoke(c, m, arg);
                return;
            }
        }
        throw new ArgumentException("no method " + method + " on " + o.name);
    }

    // The engine loads a scene at the end of a frame and starts its objects in the next one.
    static void Frames(int n)
    {
        for (int i = 0; i < n && !quit; i++)
        {
            int before = loads;
            Engine.RunFrame();
            // For example, wait 3 where the second frame loads a scene runs four frames in all.
            if (loads != before)
            {
                Engine.RunFrame();
            }
        }
        if (quit)
        {
            Console.WriteLine("quit");
            return;
        }
        GameObject player = GameObject.Find("Player");
        // Only active objects count. Canvases count only when enabled, and texts only when enabled
        // and not empty; the player part is left out when no Player exists or it was destroyed.
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name
            + " | canvases: " + string.Join(", ", Object.FindObjectsOfType<Canvas>().Where(c => c.enabled))
            + " | texts: " + string.Join(", ", Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").Select(t => "\"" + t.text + "\""))
            + (player ? " | player " + player.transform.position : "")
            + " | objects: " + Object.FindObjectsOfType<Transform>().Length);
    }

    static void Show(GameObject o)
    {
        Console.WriteLine(o.name + ": active " + o.activeSelf + ", at " + o.transform.position);
        foreach (Component c in o.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name);
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                // Members declared on Object or on Component itself fail IsSubclassOf, so name,
                // gameObject and transform are skipped, while fields such as Behaviour.enabled and
                // Transform.position are listed.
                if (m.DeclaringType.IsSubclassOf(typeof(Component)) && m is FieldInfo or PropertyInfo)
                {
                    // A getter that throws ends the listing, and Run prints the exception's
                    // message.
                    object value = m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c);
                    Console.WriteLine("    " + m.Name + ": " + Format(value));
                }
            }
        }
    }

    static string Format(object value)
    {
        // Strings are left out because they enumerate as characters. Other collections print their
        // items recursively, so a Text array shows its objects' names, which is what
        // Component.ToString gives.
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        return value?.ToString() ?? "null";
    }

    static void Build(string scene)
    {
        loads++;
        // _Menu builds the menu and 00 builds the hub; every other scene name gets the same test
        // level.
        if (scene == "_Menu")
        {
            BuildMenu();
        }
        else if (scene == "00")
        {
            BuildHub();
        }
        else
        {
            BuildLevel();
        }
        // Every scene, the menu included, gets the same in-game GUI, built after the scene's own
        // objects exist.
        GameMenu menu = Add<GameMenu>("GameGUICanvas");
        menu.gameObject.AddComponent<GameGUICanvas>();
        menu.inGameMenuCanvas = Add<Canvas>("InGameMenu");
        menu.inGameMenuCanvas.enabled = false;
        menu.inGameHudCanvas = Add<Canvas>("HUD");
        menu.inGameHudCanvas.enabled = false;
        // The info text doubles as the panel: displayedInfoPanel is the text's own object.
        menu.infoText = Label("InfoPanel", "", true);
        menu.displayedInfoPanel = menu.infoText.gameObject;
        menu.levelGUI = Label("LevelText", "", true);
        menu.gameScoreGUI = Label("GameScoreText", "", true);
        menu.closeColorText = Label("Manual", "Manual", true);
        menu.closeColorHelp = menu.closeColorText.gameObject.AddComponent<Button>();
        menu.manualTexts = new[]
        {
            Label("ManualText1", "Green falls, blue tells, cyan jumps, red turns gravity off and on", false),
            Label("ManualText2", "Magenta speeds up, yellow moves, pink reverses, white kills", false)
        };
        menu.colorGUI = Add<RawImage>("ColorHelp");
        menu.colorGUI.enabled = false;
        // For the menu scene, BuildMenu has just set master; later scenes reuse the one from the
        // menu build.
        menu.gameMaster = master;
        master.GetComponent<GameMaster>().go = menu.gameObject;
    }

    static void BuildMenu()
    {
        MenuManager menu = Add<MenuManager>("MenuManager");
        menu.mainMenu = Add<Canvas>("MainMenu");
        menu.achievements = Add<Canvas>("Achievements");
        menu.credits = Add<Canvas>("Credits");
        menu.changelog = Add<Canvas>("Changelog");
        menu.creditsButton = Add<Button>("CreditsButton");
        menu.achievementsButton = Add<Button>("AchievementsButton");
        menu.changelogButton = Add<Button>("ChangelogButton");
        menu.playButton = Add<Button>("PlayButton");
        menu.quitButton = Add<Button>("QuitButton");
        menu.kaczka = Add<Rigidbody>("kaczka").gameObject;
        menu.pajonk = Add<Rigidbody>("pajonk").gameObject;
        ChangelogChanger changelog = Add<ChangelogChanger>("ChangelogChanger");
        changelog.dates = new Text[3];
        changelog.texts = new Text[3];
        // Three changelog entries, each a date and a text, all built disabled.
        for (int i = 0; i < 3; i++)
        {
            changelog.dates[i] = Label("Date" + (i + 1), "date " + (i + 1), false);
            changelog.texts[i] = Label("Text" + (i + 1), "changes " + (i + 1), false);
        }
        master = Add<GameMaster>("GameMaster").gameObject;
    }

    static void BuildHub()
    {
        BuildPlayer();
        Add<Levels>("Levels");
        // Portals come normal first, then gravity, numbered from 1 within each kind; with, say, 8
        // normal levels, i = 9 gives PortalG1 with level 1.
        for (int i = 1; i <= GameMaster.easyLevelAmount + GameMaster.gravityLevelAmount; i++)
        {
            bool normal = i <= GameMaster.easyLevelAmount;
            PortalsAvailability portal = Add<PortalsAvailability>(normal ? "PortalN" + i : "PortalG" + (i - GameMaster.easyLevelAmount));
            portal.levelType = normal ? 'N' : 'G';
            portal.level = normal ? i : i - GameMaster.easyLevelAmount;
            // Portals are three units apart on x and ten units ahead on z.
            portal.transform.position = new Vector3(i * 3, 0, 10);
            // A separate object named after the portal with Particle added, such as
            // PortalN1Particle.
            portal.particle = new GameObject(portal.gameObject.name + "Particle");
        }
    }

    static void BuildLevel()
    {
        BuildPlayer();
        for (int i = 0; i < blockKinds.Length; i++)
        {
            GroundProperties block = Add<GroundProperties>(blockKinds[i]);
            // GetField returns null for a name that is not a public field, and SetValue then
            // throws.
            typeof(GroundProperties).GetField(blockKinds[i]).SetValue(block, true);
            block.gameObject.AddComponent<Light>();
            block.gameObject.AddComponent<ParticleSystem>();
            block.gameObject.AddComponent<Rigidbody>();
            block.gameObject.AddComponent<Renderer>();
            // Blocks lie at x = 0, 2, … 16, from fall to killerBlock.
            block.transform.position = new Vector3(i * 2, 0, 0);
        }
        GroundProperties transport = GameObject.Find("transportBlock").GetComponent<GroundProperties>();
        // Both z ends at 4 keep the transport block's path on the line z = 4; its far x end is 8.
        transport.posZ1 = transport.posZ2 = 4;
        transport.posX2 = 8;
        GameObject.Find("infoBlock").GetComponent<GroundProperties>().infoText = "Roll onto a cyan block to jump";
        GameObject.Find("gravityBlock").GetComponent<GroundProperties>().gravEndBlock = GameObject.Find("gravityEndBlock");
        for (int i = 1; i <= 2; i++)
        {
            Add<ScoreAddit>("Pickup" + i).gameObject.AddComponent<Collider>();
        }
        // Placed at x = 20, past the last block at 16.
        Add<EndBlock>("EndBlock").transform.position = new Vector3(20, 0, 0);
    }

    static void BuildPlayer()
    {
        Rigidbody player = Add<Rigidbody>("Player");
        // Start height 1, which a level restart brings the player back to.
        player.transform.position = new Vector3(0, 1, 0);
        player.gameObject.AddComponent<PlayerControl>();
        player.gameObject.AddComponent<DeathCheck>();
        CameraControl camera = Add<CameraControl>("MainCamera");
        // Five above the player and ten behind it, an offset of (0, 5, -10).
        camera.transform.position = new Vector3(0, 6, -10);
        camera.target = player.transform;
    }

    /// <summary>
    /// Makes a new GameObject for each component, so each call yields its own named object.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static Text Label(string name, string text, bool enabled)
    {
        Text label = Add<Text>(name);
        label.text = text;
        label.enabled = enabled;
        return label;
    }
}
