/*
 * The constructor gives each component its own GameObject and sets the fields a scene file would
 * hold. The Scene keeps the references so the program and tests can drive and read them. Adding a
 * component calls its Awake at once, so the static instances of GameController, AudioManager and
 * the rest are set while the constructor runs, and a second Scene replaces them. Fit and Check
 * deliver trigger messages straight to the first robot's collider instead of waiting for physics.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's one scene in code, with the values an inspector would hold, and plays the
/// host's part for a part fitted or a robot checked.
/// </summary>
public class Scene
{
    public GameController game;
    public UIManager ui;
    public Spawner spawner;
    public RobotChecker checker;
    public Pianola pianola;
    public PlayerController player;
    public RobotPiece left, right, head;

    public Scene()
    {
        game = new GameObject("GameController").AddComponent<GameController>();
        game.lives = 3;
        // A new game puts the player on the first point, so it starts at x = -2.
        game.playerPositions = new[] { Point("Position1", -2), Point("Position2", 0), Point("Position3", 2) };

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // PlaySound matches sources by GameObject name, so this source answers to "Error".
        audio.sounds = new[] { new GameObject("Error").AddComponent<AudioSource>() };

        checker = new GameObject("RobotChecker").AddComponent<RobotChecker>();

        spawner = new GameObject("Spawner").AddComponent<Spawner>();
        // The waves are structs in arrays, so each can be set in place. Game one's wave i has 3 +
        // i robots and a 3 s delay. Game two's wave i has 2 + i robots and a WaveDelay left at 0.
        spawner.robotWaves = new Spawner.robotwave[12];
        spawner.robotWavesGame2 = new Spawner.robotwave[12];
        for (int i = 0; i < 12; i++)
        {
            spawner.robotWaves[i].robotsPerWave = 3 + i;
            spawner.robotWaves[i].WaveDelay = 3.0f;
            spawner.robotWavesGame2[i].robotsPerWave = 2 + i;
        }
        // Private serialized fields, set as the engine does.
        Set(spawner, "valueForComplete", 10);
        Set(spawner, "valueForEasyPieces", 50);
        Set(spawner, "valueForNormalPieces", 80);
        // Each group holds prefabs of the forms in it: hard form 0, normal 2, 3 and 6, easy 4, 5
        // and 7, and complete 8.
        spawner.robotPrefabsHard = new[] { Robot(0) };
        spawner.robotPrefabsNormal = new[] { Robot(2), Robot(3), Robot(6) };
        spawner.robotPrefabsEasy = new[] { Robot(4), Robot(5), Robot(7) };
        spawner.robotPrefabsComplete = new[] { Robot(8) };

        pianola = new GameObject("Pianola").AddComponent<Pianola>();
        // All four lights start off. The maps play 0, 1, 2, 3 and then 3, 1, 2 before wrapping, so
        // the lit sequence runs 0 1 2 3 3 1 2 0.
        pianola.lights = new GameObject[4];
        for (int i = 0; i < pianola.lights.Length; i++)
        {
            pianola.lights[i] = new GameObject("Light" + i);
            pianola.lights[i].SetActive(false);
        }
        pianola.maps = new[]
        {
            new Pianola.LightMap { lights = new[] { 0, 1, 2, 3 } },
            new Pianola.LightMap { lights = new[] { 3, 1, 2 } },
        };

        player = new GameObject("Player").AddComponent<PlayerController>();

        ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.scoreTXT = Label("Score", "0", true);
        // There is one empty mark per life, and a failure writes "x" into the next one.
        ui.failedRobotX = new[] { Label("X1", "", true), Label("X2", "", true), Label("X3", "", true) };
        ui.gameOverTxt = Label("GameOver", "GAME OVER", false);
        ui.newHighscoreTxt = Label("NewHighscore", "NEW HIGHSCORE", false);
        ui.gameTypeTxt = Label("GameType", "-", true);
        // Lamp 0 shows a busy checker and lamp 1 a free one. Lamp 0 starts hidden so the checker
        // begins free.
        ui.lightsArray = new[] { new GameObject("LampBusy").AddComponent<Image>(), new GameObject("LampFree").AddComponent<Image>() };
        ui.lightsArray[0].gameObject.SetActive(false);
        ui.checker = checker;
        ui.screenFader = new GameObject("ScreenFader").AddComponent<Image>();
        // The Animator sits on the fader's object, and its recorded triggers let a test see the
        // "fade".
        ui.anim = ui.screenFader.gameObject.AddComponent<Animator>();
        // RobotChecker and Pianola reach the spawner through UIManager.instance.robotPianola, so
        // this link must be set.
        ui.robotPianola = spawner;
        ui.pianola = pianola;
        ui.playerController = player;

        left = Part("Arm_Left2");
        right = Part("Arm_Right2");
        head = Part("Head2");
    }

    // The robot at the station: the first on the line.
    public Collider2D FirstRobot => spawner.activeRobots.Count == 0 ? null : spawner.activeRobots[0].GetComponent<Collider2D>();

    // The forms of the robots on the line, the station's first.
    public int[] Line => spawner.activeRobots.Select(robot => robot.GetComponent<PosController>().currentActiveRobot).ToArray();

    /// <summary>
    /// Returns false without touching the part when the line is empty. Otherwise the part gets the
    /// robot's collider as if they had overlapped.
    /// </summary>
    public bool Fit(RobotPiece part)
    {
        var robot = FirstRobot;
        if (robot == null)
        {
            return false;
        }
        part.gameObject.SendMessage("OnTriggerEnter2D", robot);
        return true;
    }

    // The robot goes through the checker: enter, a frame, exit, a frame.
    public bool Check()
    {
        var robot = FirstRobot;
        if (robot == null)
        {
            return false;
        }
        checker.gameObject.SendMessage("OnTriggerEnter2D", robot);
        // One frame after the enter and one after the exit let per-frame code see the checker busy
        // and then free, and let the game-end check run.
        Engine.Step(0.1f);
        checker.gameObject.SendMessage("OnTriggerExit2D", robot);
        Engine.Step(0.1f);
        return true;
    }

    public static void Set(object target, string field, object value)
    {
        // GetField returns null for a name that is not a private instance field, so a misspelled
        // name throws here. The value must also fit the field's type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Transform Point(string name, float x)
    {
        var point = new GameObject(name).transform;
        // Only x differs among the player points; y and z stay 0.
        point.position = new Vector3(x, 0, 0);
        return point;
    }

    static Text Label(string name, string text, bool shown)
    {
        var label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        // The hidden labels are the game-over and highscore texts, which Screen and the tests read
        // through activeSelf.
        label.gameObject.SetActive(shown);
        return label;
    }

    // A robot prefab: its 16 forms as children, only the given one active.
    static GameObject Robot(int form)
    {
        // RobotChecker reacts only to colliders tagged "RobotPosition".
        var robot = new GameObject("Robot") { tag = "RobotPosition" };
        robot.AddComponent<PosController>().currentActiveRobot = form;
        robot.AddComponent<RobotController>();
        robot.AddComponent<Collider2D>();
        // Children are added in order, so GetChild(i) is form i, and only the child at
        // currentActiveRobot starts active.
        for (int i = 0; i < 16; i++)
        {
            var child = new GameObject("Form" + i);
            child.transform.SetParent(robot.transform);
            child.SetActive(i == form);
        }
        return robot;
    }

    static RobotPiece Part(string name)
    {
        var part = new GameObject(name);
        part.AddComponent<Collider2D>();
        return part.AddComponent<RobotPiece>();
    }
}
