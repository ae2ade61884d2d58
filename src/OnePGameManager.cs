/*
 * Runs a one-player match against a computer paddle. Start mirrors the two-player setup, but it
 * marks the left paddle as AI, tints both paddles, and writes the screen bounds into both its own
 * static fields and GameManager's. Each frame it handles Escape pause, steers the AI paddle
 * relative to the ball, moves the right paddle from the PaddleRight axis, and ends the game once
 * either GameManager counter reaches seven. It reads and resets GameManager's counters because
 * those are the ones otherBallScript increments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class OnePGameManager : MonoBehaviour
{
    public static bool GameIsPaused = false;

    public paddle P;
    public otherBallScript oBall;
    private paddle pad1,pad2;
    /// <summary>
    /// The Inspector value only lasts until MoveAI runs, which sets speed to 8 every frame before
    /// MovePlayer reads it, so the player paddle also moves at 8.
    /// </summary>
    [SerializeField]
    private float speed = 5f;
    private Transform ball;
    public static int redcount;
    public static int bluecount;
    public static Vector2 bottomLeft;
    public static Vector2 topRight;
    public GameObject PauseScene;
    public GameObject blueWinScene;
    public GameObject redWinScene;
    AudioSource backgroundMusic;
    public Camera cm;
    /// <summary>
    /// Refreshed every frame from the right paddle's y scale and used as the clamp margin for both
    /// paddles, so shrinkPaddle takes effect on the next frame.
    /// </summary>
    private float height;
    public GameObject[] leftBricks;
    public GameObject[] rightBricks;
    // Start is called before the first frame update
    void Start()
    {
        backgroundMusic = cm.GetComponent<AudioSource>();
        backgroundMusic.mute = false;
        // left bricks
        setBricksColor(leftBricks);
        // right bricks
        setBricksColor(rightBricks);
        // initialize ball
        Instantiate(oBall);
        // The chained assignment fills both copies; paddle.Update reads GameManager's bounds, so
        // those must be set here as well.
        GameManager.bottomLeft = bottomLeft = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
        GameManager.topRight = topRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        // initialize paddle
        paddle pr = Instantiate(P);
        paddle pl = Instantiate(P);

        // Set before Init, which reads localScale.x to place each paddle at x = ±4.2.
        pr.transform.localScale = new Vector3(0.3f, 3f, 1.5f);
        pl.transform.localScale = new Vector3(0.3f, 3f, 1.5f);

        pr.Init(true);
        // The second argument marks the left paddle as AI: it gets no input axis and paddle.Update
        // skips it, so MoveAI is what moves it.
        pl.Init(false, true);
        // These tints use the same red and blue values that setBricksColor gives the red and blue
        // bricks.
        pr.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f / 256, 0f, 0f);
        pl.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 25f / 256, 255f / 256);
        pad1 = pr;
        pad2 = pl;
        ball = GameObject.FindGameObjectWithTag("Ball").transform;
        redWinScene.SetActive(false);
        blueWinScene.SetActive(false);
        // These are the counters otherBallScript increments, so they are the ones that need
        // clearing.
        GameManager.redcount = 0;
        GameManager.bluecount = 0;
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

        // Both paddles share this y scale, so the right paddle's value serves as the margin for
        // both.
        height = pad1.transform.localScale.y ;
        // MoveAI has to run first, because it sets speed to 8 before MovePlayer uses it.
        MoveAI();
        MovePlayer();
        // Either colour reaching seven ends the game. The | on bools is still a logical OR, with
        // both sides evaluated. If both reach seven in the same frame, the blue check below wins
        // and red is declared the winner.
        if  (GameManager.redcount == 7 | GameManager.bluecount == 7)
        {
            backgroundMusic.mute= true;
            // StartCoroutine returns at once, so the lines below don't wait for the delay.
            StartCoroutine(wait(1.0f));
            ball.gameObject.SetActive(false);
            pad1.gameObject.SetActive(false);
            pad2.gameObject.SetActive(false);
            if (GameManager.bluecount == 7)
            {
                redWins();
            }
            else
            {
                blueWins();
            }

        }
    }
    IEnumerator wait(float delay)
    {
        yield return new WaitForSeconds(delay);
    }
    public void Resume()
    {
        ball.gameObject.GetComponent<SpriteRenderer>().color = Color.black;
        PauseScene.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    void pause()
    {
        ball.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        PauseScene.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;
    }

    public void shrinkPaddle()
    {
        pad1.transform.localScale = new Vector3(0.3f, 1.5f, 1.5f);
        pad2.transform.localScale = new Vector3(0.3f, 1.5f, 1.5f);
    }

    /// <summary>
    /// Moves the paddle vertically unless the ball is within 0.5 of its centre. When the ball's x
    /// is greater than the paddle's, the paddle follows it; otherwise it moves away from the ball's
    /// height. Example: paddle at y 0 and ball at y 2, x 1 gives an upward step of 8·deltaTime; the
    /// same ball at x -5 gives a downward step.
    /// </summary>
    private void MoveAI()
    {
        speed = 8f;
        if (ball.position.x > pad2.transform.position.x)
        {
            if (ball.position.y < pad2.transform.position.y - 0.5f)
            {
                pad2.transform.Translate(Vector2.down * speed * Time.deltaTime);
            }
            else if (ball.position.y > pad2.transform.position.y + 0.5f)
            {
                pad2.transform.Translate(Vector2.up * speed * Time.deltaTime);
            }
        }
        else
        {
            if (ball.position.y > pad2.transform.position.y + 0.5f)
            {
                pad2.transform.Translate(Vector2.down * speed * Time.deltaTime);
            }
            else if (ball.position.y < pad2.transform.position.y - 0.5f)
            {
                pad2.transform.Translate(Vector2.up * speed * Time.deltaTime);
            }
        }

        // out of bounds check
        if (pad2.transform.position.y > topRight.y - height / 2)
        {
            pad2.transform.position = new Vector2(pad2.transform.position.x, topRight.y - height / 2);
        }
        else if (pad2.transform.position.y < bottomLeft.y + height / 2)
        {
            pad2.transform.position = new Vector2(pad2.transform.position.x, bottomLeft.y + height / 2);
        }
    }

    /// <summary>
    /// Zeroes the step only when it would push further past an edge, so a paddle at the edge can
    /// still move back. The check uses the position before the step, so one frame's move can carry
    /// it past the limit.
    /// </summary>
    private void MovePlayer()
    {
        float pad1Move = Input.GetAxis("PaddleRight") * Time.deltaTime * speed;

        if (pad1.transform.position.y < bottomLeft.y + height / 2 && pad1Move < 0)
        {
            pad1Move = 0;
        }

        if (pad1.transform.position.y > topRight.y - height / 2 && pad1Move > 0)
        {
            pad1Move = 0;
        }

        pad1.transform.Translate(pad1Move * Vector2.up);
    }
    /// <summary>
    /// Shows blue's win screen and freezes time until a scene load or Resume sets timeScale back to
    /// 1.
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
    /// Uses the same tag-to-colour mapping as the two-player manager; the red and blue values match
    /// the paddle tints set in Start.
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
