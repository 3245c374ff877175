// The start: plays the engine's part and no more. It builds the Home and Stage scenes as the Unity editor holds them
// (art as blank placeholders) and turns typed commands into touches, contacts and button clicks.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Prints the Home state once, before any frame has run, then answers each input line with one
/// state line until input ends.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Start();
        Console.WriteLine(State());
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Do(line));
    }

    public static void Start()
    {
        // Both builders must be registered before Boot, which loads Home at once; any later scene
        // change looks its builder up here by name.
        Engine.scenes["Home"] = Home;
        Engine.scenes["Stage"] = Stage;
        Engine.Boot("Home");
    }

    // Runs one command and returns the line that shows the scene, its Texts and its active objects.
    public static string Do(string line)
    {
        // Repeated spaces give no empty words, and an empty line gives no words at all, so
        // words[0] throws IndexOutOfRangeException and the catch below answers unknown command.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Taken before the command runs, so hit and leave without a second name use the slime that
        // was active at that moment.
        var slime = Object.FindObjectOfType<PlayerSlime>()?.gameObject;
        try
        {
            // Only click adds its second word to the key, so click start and click play are
            // separate cases while wait 1 matches wait; a bare click throws on words[1] and lands
            // in the catch.
            switch (words[0] + (words[0] == "click" ? " " + words[1] : ""))
            {
                case "wait":
                    // Counts real frames of 0.02 s each: wait 1.1 gives about 55 frames after
                    // rounding in Frames, and game time advances less per frame when
                    // Time.timeScale is below 1.
                    Frames(float.Parse(words[1]) / 0.02f);
                    break;
                case "click start":
                    var button = Named("StartButton");
                    // Named only sees active objects, so while the button is hidden this reports
                    // it missing instead of clicking.
                    if (button == null) return "no StartButton | " + State();
                    Object.FindObjectOfType<UIController>().InstantiatePlayer();
                    button.SetActive(false);
                    Frames(1);
                    break;
                case "click play":
                case "click restart":
                    // Both clicks make the same call; a scene load asked for during it only sets
                    // the pending name, so the new scene is built at the end of the frame that
                    // Frames(1) runs.
                    Object.FindObjectOfType<UIController>().Restart();
                    Frames(1);
                    break;
                case "swipe":
                    if (slime == null) return "no slime | " + State();
                    var from = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                    // A swipe spans six frames: Began at the start point for one, Stationary there
                    // for four, then Ended at the end point for one.
                    Press(TouchPhase.Began, from, 1);
                    Press(TouchPhase.Stationary, from, 4);
                    Press(TouchPhase.Ended, new Vector2(float.Parse(words[3]), float.Parse(words[4])), 1);
                    // The touch array stays until it is replaced, so without this line every later
                    // frame would see the Ended touch again.
                    Input.touches = new Touch[0];
                    break;
                case "hit":
                case "leave":
                    // Only objects with a Collider2D qualify, because Engine.Touch reads the
                    // collider on both sides.
                    var a = Named(words[1], true);
                    var b = words.Length > 2 ? Named(words[2], true) : slime;
                    // Names whichever side is missing, e.g. hit Star9 gives no Star9.
                    if (a == null || b == null) return "no " + (a == null ? words[1] : words.Length > 2 ? words[2] : "slime") + " | " + State();
                    Engine.Touch(a, b, words[0] == "hit");
                    // Touch sends its messages at once; this frame lets Update and coroutines
                    // follow up and carries out any Destroy or scene load they asked for.
                    Frames(1);
                    break;
                default:
                    return "unknown command | " + State();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "unknown command | " + State();
        }
        return State();
    }

    static void Frames(float count)
    {
        // Math.Round rounds halves to even, so a count of 2.5 gives 2 frames and a count under 0.5
        // gives none.
        for (int i = 0; i < Math.Round(count); i++) Engine.Step();
    }

    static void Press(TouchPhase phase, Vector2 position, int frames)
    {
        Input.touches = new[] { new Touch { phase = phase, position = position } };
        Frames(frames);
    }

    /// <summary>
    /// Prefabs and objects under an inactive parent never match; among several objects with one
    /// name, the earliest created wins.
    /// </summary>
    static GameObject Named(string name, bool body = false) => Engine.Active().FirstOrDefault(o => o.name == name && (!body || o.GetComponent<Collider2D>() != null));

    /// <summary>
    /// Joins three parts with | : the scene name, each active Text as name: text, then each active
    /// object with its x, y, e.g. Home | Money: 7, Rtime: 2 | ...
    /// </summary>
    static string State() => Engine.scene
        + " | " + string.Join(", ", Engine.Active().Where(o => o.GetComponent<Text>() != null).Select(o => o.name + ": " + o.GetComponent<Text>().text))
        + " | " + string.Join(", ", Engine.Active().Select(o => o.name + " " + o.transform.position));

    static GameObject New(string name, float x = 0f, float y = 0f, GameObject parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0f);
        // A child's x and y stay world coordinates, because a position here is not an offset from
        // the parent.
        obj.transform.parent = parent?.transform;
        return obj;
    }

    static GameObject Body(GameObject obj, bool trigger = true)
    {
        // A trigger (the default) turns contacts into OnTrigger messages; when both sides are
        // solid, the contact gives OnCollision messages and OnCollisionStay2D on every frame.
        obj.AddComponent<Collider2D>().isTrigger = trigger;
        return obj;
    }

    static Text Label(string name) => New(name).AddComponent<Text>();

    static AudioSource Sound(Component on, string clip)
    {
        var source = on.gameObject.AddComponent<AudioSource>();
        // The clip only carries a name, which Play logs as sound: name; the tests look for these
        // lines.
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static moveBlocking Path(GameObject block, float speed, params Vector3[] points)
    {
        // The mover goes on the block's parent, so the block must have one; each point becomes a
        // waypoint child named after the block, e.g. Spike1Point0 and Spike1Point1.
        var mover = block.transform.parent.gameObject.AddComponent<moveBlocking>();
        mover.block = block;
        mover.moveSpd = speed;
        mover.points = points.Select((p, i) => New(block.name + "Point" + i, p.x, p.y, mover.gameObject).transform).ToArray();
        return mover;
    }

    static void Home()
    {
        New("Playerstat").AddComponent<Playerstat>();
        var check = New("loadingcheck").AddComponent<loadingcheck>();
        check.money = Label("Money");
        check.Rtime = Label("Rtime");
        New("UIController").AddComponent<UIController>().home = "Stage";
    }

    static void Stage()
    {
        // Prefabs stay out of the scene list, so they run no scripts, never appear in State and
        // are only seen as their (Clone) copies.
        var dust = Engine.Prefab("StarDust");
        var burst = Engine.Prefab("Burst");
        var star = Body(Engine.Prefab("Star"));
        star.tag = "Star";
        var coin = Engine.Prefab("Coin");
        coin.AddComponent<Rigidbody2D>();
        coin.AddComponent<Coins_state>().lifetime = 1f;
        // The slime is solid, so contacts with the solid walls give collision messages and stay
        // contacts, while the trigger stars, enemies, spikes and dead zone give trigger messages.
        var slime = Body(Engine.Prefab("Slime"), false);
        slime.tag = "Player";
        slime.transform.position = new Vector3(-2.5f, 0f, 0f);
        slime.AddComponent<Rigidbody2D>().isKinematic = true;
        slime.AddComponent<SwipeScript>();
        var playerSlime = slime.AddComponent<PlayerSlime>();
        playerSlime.playerdieEff = burst;
        playerSlime.eff = burst;
        playerSlime.grassEff = Engine.Prefab("GrassEff");
        playerSlime.StarDust = dust;

        var shake = New("Camera").AddComponent<CameraShakeManager>();
        shake.duration = 0.2f;
        shake.magnitude = 0.1f;
        New("Blur", tag: "Blur").AddComponent<Animator>();
        var banner = New("Banner").AddComponent<Animator>();
        var audio = New("Audio").AddComponent<AudioManager>();
        audio.stageclear = Sound(audio, "stageclear");
        audio.gameclear = Sound(audio, "gameclear");
        audio.monshurt = Sound(audio, "monshurt");
        audio.moneydrop = Sound(audio, "moneydrop");
        audio.eat = Sound(audio, "eat");
        audio.die = Sound(audio, "die");
        audio.woosh = Sound(audio, "woosh");
        New("Playerstat").AddComponent<Playerstat>();
        var startButton = New("StartButton", 0f, -4f);
        // Hidden when built; in the tests it is still hidden at 0.5 s and can be clicked by 1.1 s.
        startButton.SetActive(false);
        var ui = New("UIController").AddComponent<UIController>();
        ui.slime_Perfab = slime;
        ui.myRevivetime = Label("Revive");
        ui.home = "Home";
        New("RPGUIshow").AddComponent<RPGUIshow>().money = Label("Money");
        Body(New("LeftWall", -3f, 0f, tag: "SideWall"), false);
        Body(New("RightWall", 3f, 0f, tag: "SideWall"), false);
        Body(New("DeadZone", 0f, -6f, tag: "DeadZone"));

        var stage1 = New("Stage1");
        Body(New("Star1", 0f, 1f, stage1, "Star"));
        Body(New("Star2", 0f, 3f, stage1, "Star"));
        Body(New("Enemy1", 0f, 4.5f, stage1, "Enemy")).AddComponent<Animator>();
        var grass = Body(New("Grass1", -3f, -2f, stage1, "Grass"));
        grass.AddComponent<Animator>();
        grass.AddComponent<grass>();
        // The spike moves between (-1, -3) and (1, -3) at speed 1; the cloud below moves between
        // (-2, 5) and (2, 5) at speed 0.5 and is marked as background.
        Path(Body(New("Spike1", -1f, -3f, New("SpikeMover", 0f, 0f, stage1), "Spike")), 1f, new Vector3(-1f, -3f, 0f), new Vector3(1f, -3f, 0f));
        Path(New("Cloud", -2f, 5f, New("CloudMover", 0f, 0f, stage1)), 0.5f, new Vector3(-2f, 5f, 0f), new Vector3(2f, 5f, 0f)).isBG = true;

        var stage2 = New("Stage2");
        stage2.SetActive(false);
        Body(New("Star3", 0f, 2f, stage2, "Star"));
        Body(New("Enemy2", 1f, 4f, stage2, "Enemy")).AddComponent<Animator>();
        var monster = Body(New("Monster", 0f, 0f, New("MonsterPath", 0f, 0f, stage2), "Monster"));
        // Animator events send methods to the monster's scripts: the Touched trigger sends
        // slowdown and the Hurt trigger sends Destroymyself.
        var clips = monster.AddComponent<Animator>().events;
        clips["Touched"] = "slowdown";
        clips["Hurt"] = "Destroymyself";
        var hits = monster.AddComponent<Monster>();
        hits.health = 3f;
        hits.money = 1f;
        hits.coin = coin;
        // A single waypoint at the crystal's place; the tests see the path removed and a Burst at
        // (0, -4) once the monster gets there.
        var path = Path(monster, 0.2f, new Vector3(0f, -4f, 0f));
        path.isMons = true;
        path.eff = burst;
        Body(New("Crystal", 0f, -4f, stage2, "Crystal")).AddComponent<Crystal>().health = 2f;

        var game = New("GameM").AddComponent<GameM>();
        game.spikes = new GameObject[0];
        game.spikesdie = burst;
        game.Starperfab = star;
        game.StarsPlace = new Vector3[8];
        game.Stars = new GameObject[0];
        game.StarDust = dust;
        game.enemy_Target = new GameObject[0];
        game.eff = burst;
        game.nextStage = banner;
        game.Stagesave = 1f;
        game.StartButton = startButton;
        game.Stagename = "Home";
        game.ClearedTarget = new[] { 1f, 1f };
        game.stages = new[] { stage1, stage2 };
    }
}
