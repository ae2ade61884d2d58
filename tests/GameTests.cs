/*
 * Plays the example through Game.Start and Game.Run as a player would, then checks scene objects,
 * Time.timeScale, the managers' static fields and the console. The constructor sends console
 * output to this test's own StringWriter, so assertions on printed sounds see only this test's
 * lines. Game.Start reloads the menu but leaves the scripts' static fields as they were, which is
 * why some tests reset them first. Lookups use Engine.Find, which sees only active objects, so
 * Assert.Null means absent or inactive.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the example's scenes with typed lines, as a player does. One class, so the tests run one at a
/// time: the scripts keep static state (counts, pause flags, time scale).
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh writer.
    /// </summary>
    readonly StringWriter output = new();

    public GameTests() => Console.SetOut(output);

    static void Play(string button)
    {
        // Clicks a match button; the test below shows the match loads as that command's frame
        // ends. Then two more frames give the match's scripts Start and Update.
        Game.Start();
        Game.Run("click " + button);
        Game.Run("frames 2");
    }

    /// <summary>
    /// Unlike Game.Named, this returns null instead of throwing, so tests can assert absence.
    /// </summary>
    static GameObject Named(string name) => Engine.Find(name);

    /// <summary>
    /// Prefabs are outside the scene, so this finds only a ball in play.
    /// </summary>
    static GameObject Ball => GameObject.FindGameObjectWithTag("Ball");

    static Color Colour(string name) => Named(name).GetComponent<SpriteRenderer>().color;

    [Fact]
    public void MenuShowsGameInfoAndEsc()
    {
        Game.Start();
        // Both objects are built inactive; after these frames the test expects them to be active.
        Game.Run("frames 7");
        Assert.NotNull(Named("gameInfo"));
        Assert.NotNull(Named("esc"));
    }

    [Theory]
    [InlineData("TwoPlayer", "TwoPlayerGame")]
    [InlineData("OnePlayer", "OnePlayerGame")]
    public void MenuButtonsStartMatchesWithTimeRunning(string button, string scene)
    {
        Game.Start();
        // Time is stopped first, so the assertion below shows the button sets it back to 1.
        Time.timeScale = 0f;
        Game.Run("click " + button);
        // The scene has already changed after one command, because the click's frame ends with the
        // load.
        Assert.Equal(scene, Engine.scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseMenuReturnsToMenuAndQuitEndsTheProgram()
    {
        Play("TwoPlayer");
        Game.Run("key Escape");
        Game.Run("click Menu");
        Assert.Equal("opening_scene", Engine.scene);
        Assert.Equal(1f, Time.timeScale);
        Game.Run("click Quit");
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void TwoPlayerSetUpColoursBricksAndPlacesBallAndPaddles()
    {
        // Set to 3 so the last assertion shows that setting up the match resets both counts to 0.
        GameManager.redcount = GameManager.bluecount = 3;
        Play("TwoPlayer");
        Assert.Equal(new Color(255f / 256, 244f / 256, 0f), Colour("yellowL"));
        Assert.Equal(new Color(0f, 25f / 256, 255f / 256), Colour("blue1"));
        Assert.Equal(new Color(0f, 0f, 0f), Colour("blackL"));
        Assert.Equal(new Color(255f / 256, 255f / 256, 255f / 256), Colour("whiteR"));
        Assert.Equal(new Color(255f / 256, 0f, 0f), Colour("red1"));
        Assert.Equal(new Color(174f / 256, 174f / 256, 174f / 256), Colour("greyR"));
        Assert.Single(Engine.Active(), g => g.CompareTag("Ball"));
        // Game builds nothing with these names, so the match's scripts must name the paddles they
        // place.
        Assert.Equal(4.2f, Named("PaddleRight").transform.position.x, 3);
        Assert.Equal(-4.2f, Named("PaddleLeft").transform.position.x, 3);
        Assert.Null(Named("BlueWins"));
        Assert.Null(Named("RedWins"));
        Assert.Equal((0, 0), (GameManager.redcount, GameManager.bluecount));
    }

    [Fact]
    public void PaddlesFollowTheirAxesAndStopShortOfTheEdges()
    {
        Play("TwoPlayer");
        Game.Run("axis PaddleLeft 1");
        Game.Run("axis PaddleRight -1");
        // Two seconds of holding, enough to reach both edges; the small margins below allow for
        // the last frame's step.
        Game.Run("frames 120");
        Game.Run("axis PaddleLeft 0");
        Game.Run("axis PaddleRight 0");
        // The top edge is at 5: a paddle 3 high stops once past 5 - 1.5 - 0.5.
        Assert.InRange(Named("PaddleLeft").transform.position.y, 3f, 3.14f);
        Assert.InRange(Named("PaddleRight").transform.position.y, -3.14f, -3f);
    }

    [Fact]
    public void BallIsLaunchedInOneOfSixDirections()
    {
        Play("TwoPlayer");
        var velocity = Ball.GetComponent<Rigidbody2D>().velocity;
        var directions = new[] { (-1f, 1f), (-1f, 0f), (-1f, -1f), (1f, -1f), (1f, 0f), (1f, 1f) };
        // Dividing by 15 and rounding turns the velocity into a direction: each part is ±15, or 0
        // for the vertical one, so the ball never goes straight up or down.
        Assert.Contains((MathF.Round(velocity.x / 15f, 3), MathF.Round(velocity.y / 15f, 3)), directions);
    }

    [Fact]
    public void RedBrickHitIsCountedAndExplodesWithSounds()
    {
        Play("TwoPlayer");
        Game.Run("hit red1");
        Assert.Equal(1, GameManager.redcount);
        Assert.True(Named("red1").GetComponent<Animator>().GetBool("Disappear"));
        // Only these two lines have been printed: clip names, which come from files of those names
        // in the Resources folder.
        Assert.Equal(new[] { "sound: forbricks", "sound: break" }, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
        // The explosion copy is present after 140 frames and gone by 150, which brackets when it
        // is destroyed.
        Game.Run("frames 140");
        Assert.NotNull(Named("redExplosion(Clone)"));
        Game.Run("frames 10");
        Assert.Null(Named("redExplosion(Clone)"));
    }

    [Fact]
    public void BlackBrickTurnsGreyBeforeExplodingAndEdgePlaysWallSound()
    {
        Play("TwoPlayer");
        // The first hit retags the black brick as grey and recolours it without an explosion; the
        // second hit explodes it as grey.
        Game.Run("hit blackL");
        Assert.Equal("grey", Named("blackL").tag);
        Assert.Equal(new Color(174f / 256, 174f / 256, 174f / 256), Colour("blackL"));
        Assert.Null(Named("greyExplosion(Clone)"));
        Game.Run("hit blackL");
        Assert.NotNull(Named("greyExplosion(Clone)"));
        Game.Run("hit Edge");
        Assert.EndsWith("sound: for walls", output.ToString().Trim());
    }

    [Fact]
    public void SoundsAreLoadedFromResourcesAndPlayedByName()
    {
        Play("TwoPlayer");
        foreach (var name in new[] { "wall", "brick", "Colorbrick", "other" })
        {
            soundManger.playSound(name);
        }
        // Four names but three lines, because "other" plays nothing.
        Assert.Equal(new[] { "sound: for walls", "sound: forbricks", "sound: break" }, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Theory]
    [InlineData("TwoPlayer")]
    [InlineData("OnePlayer")]
    public void EscapePausesAndEscapeOrResumeButtonResumes(string match)
    {
        // The pause flags are static and may have been left set by an earlier test.
        GameManager.GameIsPaused = OnePGameManager.GameIsPaused = false;
        Play(match);
        // Pauses twice, resuming first with a second Escape and then with the Resume button.
        foreach (var resume in new[] { "key Escape", "click Resume" })
        {
            Game.Run("key Escape");
            Assert.NotNull(Named("PauseScene"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(Color.white, Ball.GetComponent<SpriteRenderer>().color);
            Game.Run(resume);
            Assert.Null(Named("PauseScene"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(Color.black, Ball.GetComponent<SpriteRenderer>().color);
        }
    }

    [Theory]
    [InlineData("TwoPlayer", 8, "red", "BlueWins")]
    [InlineData("TwoPlayer", 8, "blue", "RedWins")]
    [InlineData("OnePlayer", 7, "red", "BlueWins")]
    [InlineData("OnePlayer", 7, "blue", "RedWins")]
    public void ColourHitsEndTheMatchOnTheWinnersScreen(string match, int hits, string colour, string winner)
    {
        Play(match);
        // Hits every brick but the last needed, for example red1 to red7 in the two-player match,
        // so the winner's screen must still be hidden.
        for (int i = 1; i < hits; i++)
        {
            Game.Run($"hit {colour}{i}");
        }
        Assert.Null(Named(winner));
        Game.Run($"hit {colour}{hits}");
        Assert.NotNull(Named(winner));
        // The end of a match removes or hides the ball and every paddle, mutes the camera's
        // AudioSource and stops time.
        Assert.DoesNotContain(Engine.Active(), g => g.CompareTag("Ball") || g.GetComponent<paddle>() != null);
        Assert.True(Named("Main Camera").GetComponent<AudioSource>().mute);
        Assert.Equal(0f, Time.timeScale);
        Game.Run("click Menu");
        Assert.Equal("opening_scene", Engine.scene);
    }

    [Fact]
    public void ComputerPaddleFollowsTheBallOnlyWhileItIsAheadAndPlayerFollowsTheAxis()
    {
        // As in a program that has not played a two-player match.
        GameManager.bottomLeft = GameManager.topRight = Vector2.zero;
        Play("OnePlayer");
        Ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        var computer = Named("AIPaddle").transform;
        Ball.transform.position = new Vector2(0f, 2f);
        Game.Run("frames 30");
        Assert.InRange(computer.position.y, 1.5f, 1.64f);
        Ball.transform.position = new Vector2(-6f, 4f);
        Game.Run("frames 120");
        Assert.Equal(-3.5f, computer.position.y, 3);
        // The player's paddle is moved both by its own script and by the manager, 8 units a second each.
        Game.Run("axis PaddleRight 1");
        Game.Run("frames 5");
        Game.Run("axis PaddleRight 0");
        Assert.InRange(Named("PaddleRight").transform.position.y, 1.55f, 1.65f);
    }

    [Theory]
    [InlineData("TwoPlayer")]
    [InlineData("OnePlayer")]
    public void ShrinkButtonMakesBothPaddlesHalfAsHigh(string match)
    {
        Play(match);
        Game.Run("click Shrink");
        var paddles = Engine.Active().Where(g => g.GetComponent<paddle>() != null).ToList();
        // Exactly the two match paddles, each scaled to 1.5, half the 3 units a paddle stands
        // high.
        Assert.Equal(2, paddles.Count);
        Assert.All(paddles, p => Assert.Equal(1.5f, p.transform.localScale.y));
    }
}
