/*
 * Runs a two-player match. On start it colours the brick sets by tag, spawns the ball and two
 * paddles, and stores the screen's world-space corners in static fields that paddles read for edge
 * clamping. Each frame it toggles pause on Escape and checks the static brick counters, which the
 * ball script increments: eight red hits ends the game for blue, and eight blue hits ends it for
 * red. Pausing and winning both freeze play by setting Time.timeScale to zero, while Update keeps
 * running so that Escape still works.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Static, so it keeps its value across scene loads; Start doesn't reset it.
    /// </summary>
    public static bool GameIsPaused = false;

    public paddle P;
    public otherBallScript oBall;
    private paddle pad1, pad2;
    private Transform ball;
    /// <summary>
    /// Counts red brick hits reported by otherBallScript, which can reach it without a reference
    /// because it is static; reset to zero in Start.
    /// </summary>
    public static int redcount;
    public static int bluecount;
    /// <summary>
    /// World-space screen corners, written in Start and read by paddle.Update to stop paddles near
    /// the top and bottom edges.
    /// </summary>
    public static Vector2 bottomLeft;
    public static Vector2 topRight;
    public GameObject PauseScene;
    public GameObject blueWinScene;
    public GameObject redWinScene;
    AudioSource backgroundMusic;
    public Camera cm;
    public GameObject[] leftBricks;
    public GameObject[] rightBricks;
    // Start is called before the first frame update
    void Start()
    {
        // Background music comes from an AudioSource on the assigned camera; if that camera has
        // none, Start throws on the next line.
        backgroundMusic = cm.GetComponent<AudioSource>();
        backgroundMusic.mute = false;
        // left bricks
        setBricksColor(leftBricks);
        // right bricks
        setBricksColor(rightBricks);
        // initialize ball
        Instantiate(oBall);
        // Screen pixels (0,0) and (width,height) are mapped through the main camera to world
        // coordinates, which gives the playfield bounds.
        bottomLeft = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
        topRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        // initialize paddle
        paddle pr = Instantiate(P);
        paddle pl = Instantiate(P);

        // Scale must be set before Init, because Init reads localScale.x to pull each paddle in
        // from x = ±4.5; with 0.3 this gives x = 4.2 and -4.2.
        pr.transform.localScale = new Vector3(0.3f, 3f, 1.5f);
        pl.transform.localScale = new Vector3(0.3f, 3f, 1.5f);

        pr.Init(true);
        pl.Init(false);
        pad1 = pr;
        pad2 = pl;
        // Needs an object tagged Ball to exist at this point; otherwise this throws and ball stays
        // unset.
        ball = GameObject.FindGameObjectWithTag("Ball").transform;
        redWinScene.SetActive(false);
        blueWinScene.SetActive(false);
        // The counters are static, so without this reset they would carry over from an earlier
        // match.
        redcount = 0;
        bluecount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameIsPaused)
            {
                Resume();
            }
            else
            {
                pause();
            }
        }
            // redcount counts red hits, so reaching 8 means blue wins; Update keeps running at
            // timeScale 0, so once this is met it reapplies the same state every frame.
            if (redcount == 8)
        {
            backgroundMusic.mute = true;
            // StartCoroutine returns at once, so the lines below don't wait for this delay.
            StartCoroutine(wait(1.0f));
            ball.gameObject.SetActive(false);
            pad1.gameObject.SetActive(false);
            pad2.gameObject.SetActive(false);
            blueWins();
        }
        if (bluecount == 8)
        {
            backgroundMusic.mute = true;
            StartCoroutine(wait(1.0f));
            ball.gameObject.SetActive(false);
            pad1.gameObject.SetActive(false);
            pad2.gameObject.SetActive(false);
            redWins();
        }
    }
    IEnumerator wait(float delay)
    {
        yield return new WaitForSeconds(delay);
    }
    /// <summary>
    /// Undoes pause: it restores the ball colour, hides the overlay and sets timeScale back to 1,
    /// so physics and deltaTime-based movement run again.
    /// </summary>
    public void Resume()
    {
        ball.gameObject.GetComponent<SpriteRenderer>().color = Color.black;
        PauseScene.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    /// <summary>
    /// With timeScale 0, physics stops and Time.deltaTime becomes zero, which halts paddle
    /// movement, while Update still runs to catch the next Escape.
    /// </summary>
    void pause()
    {
        ball.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        PauseScene.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;
    }

    /// <summary>
    /// Cuts paddle height from 3 to 1.5; paddle caches its height in Start, so its own edge clamp
    /// keeps the old margin.
    /// </summary>
    public void shrinkPaddle()
    {
        pad1.transform.localScale = new Vector3(0.5f, 1.5f, 1.5f);
        pad2.transform.localScale = new Vector3(0.5f, 1.5f, 1.5f);
    }
    /// <summary>
    /// Shows blue's win screen and freezes time; timeScale stays 0 until Resume or a startMenu
    /// scene load sets it back to 1.
    /// </summary>
    public void blueWins()
    {
        blueWinScene.SetActive(true);
        Time.timeScale = 0f;
    }

    public void redWins()
    {
        redWinScene.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Colours each direct child of each brick group by its tag; children with other tags keep
    /// their colour. Dividing by 256 makes 255 about 0.996 rather than 1, and grey 174 about 0.68.
    /// </summary>
    void setBricksColor(GameObject[] bricks)
    {
        foreach (var brick in bricks)
        {
            foreach (Transform child in brick.transform)
            {
                if (child.CompareTag("yellow"))
                {
                    child.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f / 256, 244f / 256, 0f);
                }
                if (child.CompareTag("blue"))
                {
                    child.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 25f / 256, 255f / 256);
                }
                if (child.CompareTag("black"))
                {
                    child.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f);
                }
                if (child.CompareTag("white"))
                {
                    child.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f / 256, 255f / 256, 255f / 256);
                }
                if (child.CompareTag("red"))
                {
                    child.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f / 256, 0f, 0f);
                }
                if (child.CompareTag("grey"))
                {
                    child.gameObject.GetComponent<SpriteRenderer>().color = new Color(174f / 256, 174f / 256, 174f / 256);
                }
            }
        }
    }
}
