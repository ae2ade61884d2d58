/*
 * Places a paddle on the left or right side and, unless it is AI, moves it every frame from its
 * input axis, stopping near the screen edges stored in GameManager's static bounds.
 */
using UnityEngine;

public class paddle : MonoBehaviour
{
    [SerializeField]
    private float speed = 8f;
    private float height;
    private string input;
    public bool isRightPaddle;
    public bool isAIPaddle;
    public Material pad1;
    public Material pad2;
    // Start is called before the first frame update
    void Start()
    {
        // Height is read only once, so later scale changes don't alter the edge margin used in
        // Update.
        height = transform.localScale.y;
    }

    /// <summary>
    /// Right paddles go to x = 4.5 minus their x scale and left ones to -4.5 plus it, so scale must
    /// be set first. AI paddles get no input name and are named AIPaddle; their speed of 4 is never
    /// used, because Update skips them.
    /// </summary>
    public void Init(bool isRight, bool isAI = false)
    {
        isRightPaddle = isRight;
        isAIPaddle = isAI;
        Vector2 pos = Vector2.zero;
        if (isRight)
        {
            GetComponent<Renderer>().material = pad1;
            pos = 4.5f * Vector2.right;
            pos -= Vector2.right * transform.localScale.x;
            input = "PaddleRight";

        }
        else
        {
            GetComponent<Renderer>().material = pad2;
            pos = 4.5f * Vector2.left;
            pos += Vector2.right * transform.localScale.x;
            if (!isAI)
            {
                input = "PaddleLeft";
            }
        }

        transform.position = pos;

        
        if (!isAI)
        {
            transform.name = input;
        }
        else
        {
            transform.name = "AIPaddle";
            speed = 4f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isAIPaddle)
        {
            float move = Input.GetAxis(input) * Time.deltaTime * speed;

            // Adds 0.5 of margin beyond half the height: with bottomLeft.y at -5 and height 3,
            // downward moves stop once the centre is below -3, and upward moves are still allowed.
            if (transform.position.y < GameManager.bottomLeft.y + height / 2 + 0.5f && move < 0)
            {
                move = 0;
            }

            if (transform.position.y > GameManager.topRight.y - height / 2 - 0.5f && move > 0)
            {
                move = 0;
            }

            transform.Translate(move * Vector2.up);

        }
    }
}
