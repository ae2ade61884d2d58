// Plays the engine's part for the game's scripts: builds the three scenes they load, runs frames and turns
// typed lines into keys, axes, button clicks and ball collisions (see README.md).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns typed lines into game input for the scripts: Start registers three scenes and opens the
/// menu, and Run carries out one command, usually followed by one frame.
/// </summary>
public static class Game
{
    /// <summary>
    /// Opens the menu, then passes each line of standard input to Run until input ends or
    /// Engine.quitting is set.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        // Engine.quitting is checked before each read, so once a command sets it the loop ends
        // without waiting for another line.
        while (!Engine.quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Registers the scenes under the names the scripts load, and opens the menu.</summary>
    public static void Start()
    {
        Engine.Register("opening_scene", Opening);
        Engine.Register("TwoPlayerGame", Match<GameManager>);
        Engine.Register("OnePlayerGame", Match<OnePGameManager>);
        Engine.Load("opening_scene");
    }

    /// <summary>Carries out one typed command; every command but frames is followed by one frame.</summary>
    public static void Run(string line)
    {
        // Splits into at most two parts, the command and the rest: "axis PaddleLeft 1" gives
        // ["axis", "PaddleLeft 1"]. A blank line gives no parts, so word[0] throws and the catch
        // below reports it.
        var word = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (word[0])
            {
                case "frames":
                    // Returns before the frame at the end of the switch, so "frames 3" runs
                    // exactly three frames. A count of zero or less runs none, and a missing count
                    // throws.
                    for (int i = int.Parse(word[1]); i > 0; i--) Engine.Frame();
                    return;
                case "key":
                    // A name that is not a KeyCode member throws. Scripts only see the press
                    // during the frame that follows.
                    Engine.Press(Enum.Parse<KeyCode>(word[1]));
                    break;
                case "axis":
                    // The rest is split again. The first part is the axis name and the second its
                    // value, which float.Parse reads with the current culture.
                    var axis = word[1].Split(' ');
                    Engine.Hold(axis[0], float.Parse(axis[1]));
                    break;
                // The handlers run at once, inside this command. The frame after the switch then
                // follows, so a scene load they request takes effect at the end of that frame.
                case "click":
                    (Named(word[1]).GetComponent<Button>() ?? throw new ArgumentException(word[1] + " is not a button")).onClick();
                    break;
                case "hit":
                    // The first active object tagged Ball is the body. Only its scripts receive
                    // OnCollisionEnter2D, with the named object as the other party.
                    Engine.Collide(GameObject.FindGameObjectWithTag("Ball") ?? throw new ArgumentException("no ball in play"), Named(word[1]));
                    break;
                case "show":
                    Console.WriteLine("scene " + Engine.scene);
                    foreach (var go in Engine.Active())
                    {
                        var sprite = go.GetComponent<SpriteRenderer>();
                        Console.WriteLine($"  {go.name} [{go.tag}] at {(Vector2)go.transform.position} size {(Vector2)go.transform.localScale}"
                            + (sprite == null ? "" : $" colour {sprite.color}"));
                    }
                    break;
                default:
                    // Thrown inside the try, so an unknown command prints an error and runs no
                    // frame.
                    throw new FormatException("unknown command");
            }
            // One frame follows every command except frames, so a pressed key reaches GetKeyDown
            // and a requested scene gets loaded.
            Engine.Frame();
        }
        catch (Exception e)
        {
            // Any failure, in the command or in a script during the frame, is printed and the rest
            // of that frame is skipped; Main goes on with the next line.
            Console.WriteLine($"error: {line}: {e.Message}");
        }
    }

    /// <summary>
    /// Engine.Find looks only at active objects, so a missing or inactive name throws here.
    /// </summary>
    static GameObject Named(string name) => Engine.Find(name) ?? throw new ArgumentException("nothing named " + name);

    /// <summary>
    /// The GameObject constructor makes the object a scene root. Setting parent then moves it under
    /// that transform, and a null parent leaves it a root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        return go;
    }

    static void AddButton(string name, Transform parent, Action onClick) => Make(name, parent).AddComponent<Button>().onClick += onClick;

    static void Opening()
    {
        // Everything is built before Load sends OnEnable, so the scripts' fields are already set
        // when they first run.
        var menu = Make("startMenu").AddComponent<startMenu>();
        AddButton("OnePlayer", menu.transform, menu.OnePlayerGame);
        AddButton("TwoPlayer", menu.transform, menu.TwoPlayerGame);
        AddButton("Quit", menu.transform, menu.QuitGame);
        var start = Make("Starter").AddComponent<starting>();
        start.gameInfo = Make("gameInfo", start.transform);
        start.esc = Make("esc", start.transform);
        // gameInfo and esc start inactive, so Find cannot see them until something activates them.
        start.gameInfo.SetActive(false);
        start.esc.SetActive(false);
    }

    /// <summary>The two matches' scenes, alike but for the manager, whose public fields are all set.</summary>
    static void Match<T>() where T : MonoBehaviour, new()
    {
        var camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<AudioSource>();
        var sounds = Make("Sounds");
        sounds.AddComponent<soundManger>();
        sounds.AddComponent<AudioSource>();
        var menu = Make("startMenu").AddComponent<startMenu>();
        // Declared dynamic so the same code can set fields and call methods on either manager type
        // by name. A member missing on T fails at run time, either when the scene is built or when
        // the button is clicked.
        dynamic manager = Make("Manager").AddComponent<T>();
        // Each panel starts inactive and holds a Menu button wired to Return2startMenu.
        GameObject pause = Panel("PauseScene", menu), blueWins = Panel("BlueWins", menu), redWins = Panel("RedWins", menu);
        AddButton("Resume", pause.transform, () => manager.Resume());
        // This button is a root, not a child of a panel, so it stays clickable during play.
        AddButton("Shrink", null, () => manager.shrinkPaddle());
        manager.cm = camera.AddComponent<Camera>();
        manager.PauseScene = pause;
        manager.blueWinScene = blueWins;
        manager.redWinScene = redWins;
        // The paddle and the ball are prefabs outside the scene, so nothing finds or updates them
        // until they are copied with Instantiate.
        manager.P = Paddle();
        manager.oBall = Ball();
        manager.leftBricks = new[] { Bricks("LeftBricks", -6f, "blue") };
        manager.rightBricks = new[] { Bricks("RightBricks", 6f, "red") };
        Make("Edge", null, "Edge");
    }

    static GameObject Panel(string name, startMenu menu)
    {
        var panel = Make(name);
        AddButton("Menu", panel.transform, menu.Return2startMenu);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Eight bricks of the side's colour, named blue1 to blue8 or red1 to red8, and one of each other tag.</summary>
    static GameObject Bricks(string name, float x, string colour)
    {
        var group = Make(name);
        // Twelve tags: eight of the side's colour, then yellow, black, white and grey.
        var tags = Enumerable.Repeat(colour, 8).Concat(new[] { "yellow", "black", "white", "grey" }).ToList();
        for (int i = 0; i < tags.Count; i++)
        {
            // Coloured bricks are numbered from 1. The others take their tag plus the group's
            // first letter, so LeftBricks gives yellowL, blackL, whiteL and greyL.
            var brick = Make(i < 8 ? colour + (i + 1) : tags[i] + name[0], group.transform, tags[i]);
            // Builds a column at the side's x, stepping down 0.75 from 4.5: brick 0 sits at 4.5
            // and brick 11 at 4.5 - 8.25 = -3.75.
            brick.transform.position = new Vector2(x, 4.5f - 0.75f * i);
            brick.AddComponent<SpriteRenderer>();
            brick.AddComponent<Animator>();
        }
        return group;
    }

    static paddle Paddle()
    {
        var prefab = Engine.Prefab(Make("Paddle"));
        prefab.AddComponent<SpriteRenderer>();
        var pad = prefab.AddComponent<paddle>();
        pad.pad1 = new Material { name = "pad1" };
        pad.pad2 = new Material { name = "pad2" };
        return pad;
    }

    static otherBallScript Ball()
    {
        var prefab = Engine.Prefab(Make("Ball", null, "Ball"));
        prefab.AddComponent<SpriteRenderer>().color = Color.black;
        prefab.AddComponent<Rigidbody2D>();
        var ball = prefab.AddComponent<otherBallScript>();
        // Makes four explosion prefabs in the order blue, grey, red, yellow, each only a named
        // object. Their copies are named, for example, redExplosion(Clone).
        ball.explosions = new[] { "blue", "grey", "red", "yellow" }.Select(c => Engine.Prefab(Make(c + "Explosion")).transform).ToArray();
        return ball;
    }
}
