/*
 * Launches the ball in a random direction and reacts to its collisions. A hit on a coloured brick
 * plays a sound, spawns a matching explosion and sets the brick's Disappear animation flag; red
 * and blue hits also add to GameManager's static counters, which decide the match in both
 * managers. Black bricks turn grey on their first hit, and edges play a wall sound.
 */
using UnityEngine;
using System.Linq;
public class otherBallScript : MonoBehaviour
{
    public Rigidbody2D rb;
    /// <summary>
    /// These tags lead to the explosion path; black is not among them and is handled separately
    /// below.
    /// </summary>
    private string[] coliderTags = { "yellow", "red", "grey", "blue" };
    public Transform[] explosions;
    private Transform explosion;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        Vector2 direction = Vector2.zero;
        // Integer Range excludes its upper bound, so rand is 2 to 7, and each value picks one of
        // six directions, none straight up or down. Diagonals have length √2, so they receive
        // about 1061 units of force against 750 for straight directions.
        float rand = Random.Range(2, 8);
        if (rand == 2) direction = Vector2.left + Vector2.up;
        else if (rand == 3) direction = Vector2.left;
        else if (rand == 4) direction = Vector2.left + Vector2.down;
        else if (rand == 5) direction = Vector2.right + Vector2.down;
        else if (rand == 6) direction = Vector2.right;
        else if (rand == 7) direction = Vector2.right + Vector2.up;
        rb.AddForce(direction * 750);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // explosions needs at least four entries, indexed blue 0, grey 1, red 2 and yellow 3, and
        // every brick hit here needs an Animator.
        if (coliderTags.Contains(other.gameObject.tag))
        {
            // play brick sound
            soundManger.playSound("brick");
            if (other.gameObject.CompareTag("blue"))
            {
                explosion = explosions[0];
            }
            else if (other.gameObject.CompareTag("grey"))
            {
                explosion = explosions[1];
            }
            else if (other.gameObject.CompareTag("red"))
            {
                explosion = explosions[2];
            }
            else if (other.gameObject.CompareTag("yellow"))
            {
                explosion = explosions[3];
            }
            var exp=Instantiate(explosion, other.transform.position, other.transform.rotation);
            Animator animator = other.gameObject.GetComponent<Animator>();
            animator.SetBool("Disappear", true);
            Destroy(exp.gameObject, 2.5f);
            
            if (other.gameObject.tag == "red")
            {
                GameManager.redcount += 1;
                soundManger.playSound("Colorbrick");
            }
            if (other.gameObject.tag == "blue")
            {
                GameManager.bluecount += 1;

                soundManger.playSound("Colorbrick");
            }
           
        }
        // This runs after the check above, so a black brick's first hit only greys it; with its
        // tag now grey, the next hit takes the explosion path. The colour matches grey in
        // setBricksColor.
        if (other.transform.CompareTag("black"))
        {
            // play brick sound
            soundManger.playSound("brick");
            other.gameObject.GetComponent<SpriteRenderer>().color = new Color(174f / 256, 174f / 256, 174f / 256);
            other.gameObject.tag = "grey";
        }


        if (other.gameObject.tag == "Edge")
        {
            soundManger.playSound("wall");
        }
    }

}
