// Example host: does the engine's part for the game on the Unity stand-in. It builds the "Menu" and
// "Game" scenes from the scripts of src/, with placeholder art and sound, and runs them on typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes from plain objects and drives them one text command at a time; all
/// of this state lives in the static Engine, so Setup must run before Command or Run.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Setup();
        Run(Console.In, Console.Out);
    }

    /// <summary>Registers the two scenes and opens the menu.</summary>
    public static void Setup()
    {
        // Without the invariant culture, float.Parse in wait and axis and the "0.##" formats in
        // Show would follow the machine's locale, so "wait 0.1" could fail to parse where the
        // decimal separator is a comma.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset also clears PlayerPrefs, the input axes and the frame count, so each Setup starts
        // from a blank engine; the tests rely on this by calling Setup once per test.
        Engine.Reset();
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Game"] = Game;
        // LoadScene only marks the scene as pending; the Frame below builds it and counts one
        // frame, so after Setup Time.time is already 0.02 s.
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    /// <summary>
    /// Called by Engine.Frame when "Menu" loads. In the stub, a script on an active object gets
    /// Awake inside AddComponent, before the fields below are set, while Start runs later in that
    /// same frame, after this builder returns, so Start sees every field.
    /// </summary>
    static void Menu()
    {
        Make("Main Camera").AddComponent<Camera>();
        var fadeObject = Make("Fade Screen");
        fadeObject.AddComponent<AudioSource>();
        var fade = fadeObject.AddComponent<FadeScreen>();
        fade.fadeTexture = new Texture2D { name = "fade" };
        fade.menuMusic = Clip("menu music", 95);
        fade.fadespeed = 0.5f;

        var menu = Make("Menu Controller").AddComponent<MenuController>();
        menu.mainMenu = Make("Main Menu");
        menu.mainMenuImage = Make("Main Menu Image");
        // These three screens begin hidden, so their children, such as the story button and texts,
        // are inactive in the hierarchy too: Find and Show skip them until a click activates the
        // parent.
        menu.playMenu = Make("Play Menu", active: false);
        menu.controllerMenu = Make("Controls Menu", active: false);
        menu.creditsMenu = Make("Credits Menu", active: false);
        menu.creditsImage = Make("Credits Image", menu.creditsMenu);
        // Six images against seven clips: PlayMenu plays clip 0, and each of the six story
        // advances then shows image i with clip i + 1.
        menu.storyImages = Enumerable.Range(0, 6).Select(i => new Sprite { name = "story image " + i }).ToArray();
        menu.storyButton = Make("Story Button", menu.playMenu);
        menu.storyButton.AddComponent<Image>();
        menu.audioClips = Enumerable.Range(0, 7).Select(i => Clip("story " + i, 8)).ToArray();
        menu.audioSource = Make("Story Audio").AddComponent<AudioSource>();
        menu.textL = Make("Story Text Left", menu.playMenu).AddComponent<Text>();
        menu.textR = Make("Story Text Right", menu.playMenu).AddComponent<Text>();
        var buttonSound = Make("Button Sound").AddComponent<AudioSource>();
        buttonSound.clip = Clip("click", 0.2f);
        // These three fields are filled through reflection, as a serialized scene would fill them,
        // because plain assignment can't reach them when they are private.
        Set(menu, "audios", buttonSound);
        Set(menu, "accessibilityButton", Make("Accessibility Button").AddComponent<Image>());
        Set(menu, "accessibilityButtons", new[] { new Sprite { name = "accessibility off" }, new Sprite { name = "accessibility on" } });
    }

    /// <summary>
    /// Called by Engine.Frame when "Game" loads. The camera object carries both the music source
    /// and the camera, and it is the music source that LevelSetup's field named mainCamera
    /// receives.
    /// </summary>
    static void Game()
    {
        var camera = Make("Main Camera");
        var music = camera.AddComponent<AudioSource>();
        camera.AddComponent<Camera>();
        camera.AddComponent<Perspective2DSortMode>();

        var setup = Make("Level Setup").AddComponent<LevelSetup>();
        Set(setup, "musicSelections", new[] { Clip("track 1", 60), Clip("track 2", 75), Clip("track 3", 90) });
        // Three backgrounds scrolling at 2, 4 and 6 units a second, each with a 40-unit tile.
        Set(setup, "backgroundSelections", Enumerable.Range(1, 3).Select(i => Background("Background " + i, i * 2f, 40f)).ToArray());
        Set(setup, "mainCamera", music);

        var player = Make("Player");
        // The player starts at scale 10, the size from which, in the tests, pickups grow it and
        // hits shrink it in steps of 5.
        player.transform.localScale = new Vector3(10, 10, 10);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<AudioSource>().clip = Clip("pop", 0.3f);
        player.AddComponent<SpriteRenderer>();
        var controller = player.AddComponent<PlayerController>();
        var iconsObject = Make("Accessibility Icons", player);
        Set(controller, "accessibilityIcons", iconsObject);
        // The icons come in the order up, down, right, left, each a child of the icons object with
        // its own SpriteRenderer, so deactivating that one object hides all four.
        Set(controller, "icons", new[] { "Up Icon", "Down Icon", "Right Icon", "Left Icon" }.Select(name => Sprite(Make(name, iconsObject))).ToArray());

        var spawner = Make("Spawner").AddComponent<Spawner>();
        Set(spawner, "pc", controller);
        // Item makes prefabs, which are kept out of Engine.objects: they never run and never
        // appear in Show, and only their clones, named with "(Clone)", can be found by name.
        var enemy = Sprite(Item("Spike", 0));
        // Tagged "Enemy" like the rock below; in the tests, a hit from an untagged object leaves
        // the player unchanged.
        enemy.tag = "Enemy";
        Set(spawner, "itemsToSpawn", new[] { Item("Bubble Source", 0), enemy, Sprite(Item("Seaweed prop", 0)) });

        var rock = Item("Rock", -1f);
        rock.tag = "Enemy";
        Make("Level Generator").AddComponent<LevelGenerator>().toSpawn = Sprite(rock);

        foreach (var name in new[] { "Sand 1", "Sand 2" })
            Sprite(Make(name)).AddComponent<SandRandomizer>();
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, so every object made here
    /// belongs to the current scene; a null parent leaves it at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static GameObject Sprite(GameObject o)
    {
        o.AddComponent<SpriteRenderer>();
        return o;
    }

    /// <summary>
    /// Because the prefab has already left Engine.objects when Mover is added, Mover gets no Awake
    /// call, and the prefab never gets Start or Update.
    /// </summary>
    static GameObject Item(string name, float speed)
    {
        var prefab = Engine.Prefab(name);
        prefab.AddComponent<Mover>().speed = speed;
        return prefab;
    }

    static GameObject Background(string name, float scrollSpeed, float tileWidth)
    {
        var background = Make(name);
        var scroller = background.AddComponent<Done_BGScroller>();
        scroller.scrollSpeed = scrollSpeed;
        scroller.tileWidth = tileWidth;
        return background;
    }

    /// <summary>
    /// The length is in seconds of game time; the level test, for one, times the end of a track by
    /// it.
    /// </summary>
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>Sets a field as the engine's serializer does, private ones included.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>Reads commands, one a line, until the input ends or the game quits.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        // quitRequested is checked before each read, so once a command quits, the remaining lines
        // stay unread and nothing more is printed.
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            // An exception from a command prints only its message, and the loop carries on with
            // the next line.
            try
            {
                output.Write(Command(line));
            }
            catch (Exception e)
            {
                output.WriteLine(e.Message);
            }
        }
    }

    /// <summary>Carries out one command and returns what it prints.</summary>
    public static string Command(string line)
    {
        // Splitting in two keeps everything after the verb as rest: "click StoryAdvance" gives
        // verb "click" and rest "StoryAdvance", while an empty line gives verb "" and lands in
        // default.
        var words = line.Trim().Split(' ', 2);
        string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
        var axis = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (verb)
        {
            case "click":
                // Scans every scene object, inactive ones included; FirstOrDefault(m => m) uses
                // the stub's bool conversion to skip objects that have no MenuController.
                var menu = Engine.objects.Select(o => o.GetComponent<MenuController>()).FirstOrDefault(m => m)
                    ?? throw new InvalidOperationException("no menu in this scene");
                // DeclaredOnly limits clicks to MenuController's own public methods, so inherited
                // members such as StartCoroutine can't be invoked by name; the method is called
                // with no arguments.
                var method = typeof(MenuController).GetMethod(rest, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    ?? throw new ArgumentException($"no menu button '{rest}'");
                // DoNotWrapExceptions lets a script's own exception reach Run unwrapped, so Run
                // prints that exception's message rather than a TargetInvocationException's.
                method.Invoke(menu, BindingFlags.DoNotWrapExceptions, null, null, null);
                break;
            // The when clause sends any other axis form, such as "axis Sideways 1", to default.
            // Setting an axis runs no frame; the value takes effect in the next frame that a wait
            // runs.
            case "axis" when axis.Length == 2 && (axis[0] == "Horizontal" || axis[0] == "Vertical"):
                Input.SetAxis(axis[0], float.Parse(axis[1]));
                return "";
            case "wait":
                // Engine.Run rounds to whole 0.02 s frames, so "wait 0.1" runs 5 frames and "wait
                // 4.9" runs 245; no extra frame follows.
                Engine.Run(float.Parse(rest));
                return "";
            case "hit":
                // Hands the collision straight to the player's scripts, as physics would. Both
                // names must belong to active objects, or Find throws before any frame runs.
                Find("Player").SendMessage("OnCollisionStay2D", new Collision2D { gameObject = Find(rest) });
                break;
            case "pickup":
                Find("Player").SendMessage("OnParticleCollision", Find(rest));
                break;
            case "show":
                // show only reads state and runs no frame.
                return Show();
            default:
                throw new FormatException($"can't read '{line}': try click, axis, wait, hit, pickup or show");
        }
        // click, hit and pickup each end with one frame, so a scene load they request happens at
        // once: after Setup's frame, "click StartGame" brings Time.time to 0.04 s with the Game
        // scene built.
        Engine.Frame();
        return "";
    }

    /// <summary>The active object of that name.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
            ?? throw new ArgumentException($"no active object named '{name}'");

    /// <summary>
    /// Writes one header line, in which GUI.drawn reports whatever the last frame's OnGUI drew,
    /// then one line per active object listing its components through Describe.
    /// </summary>
    static string Show()
    {
        var text = new StringBuilder($"{Engine.scene} time {Time.time:0.00}s, cursor {(Cursor.visible ? "shown" : "hidden")}, "
            + (GUI.drawn ? $"overlay alpha {GUI.drawnColor.a:0.##}" : "no overlay") + "\n");
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
            text.Append($"  {o.name} [{o.tag}] at {o.transform.position} scale {o.transform.localScale}")
                .AppendJoin("", o.GetComponents<Component>().Select(Describe)).Append('\n');
        return text.ToString();
    }

    /// <summary>
    /// Arms are tried in order, so the engine components come before the MonoBehaviour catch-all. A
    /// Transform matches only "_" and adds nothing, since its position and scale are already on the
    /// line; for scripts, only public int and float fields are listed.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        AudioSource a => $"; audio {a.clip?.name ?? "none"} {(a.isPlaying ? "playing" : "stopped")}{(a.loop ? " loop" : "")} volume {a.volume:0.##}",
        SpriteRenderer r => $"; sprite {(r.enabled ? "shown" : "hidden")} alpha {r.color.a:0.##} size {r.size}",
        Image i => $"; image {i.sprite?.name ?? "none"}",
        Text t => $"; text \"{t.text}\"",
        Rigidbody2D b => $"; velocity {b.velocity}",
        Camera k => $"; camera sorts {k.transparencySortMode}",
        MonoBehaviour m => $"; {m.GetType().Name}" + string.Concat(m.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
            .Where(f => f.FieldType == typeof(float) || f.FieldType == typeof(int)).Select(f => $" {f.Name} {f.GetValue(m):0.##}")),
        _ => "",
    };
}
