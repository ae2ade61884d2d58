/*
 * Loads hit clips from Resources in Start and plays them through one shared AudioSource via the
 * static playSound, so other scripts can trigger a sound by name.
 */
using UnityEngine;

public class soundManger : MonoBehaviour
{
    public static AudioClip HitWall, HitBrick, backGroundNoise, opening, HitColorBrick;
    static AudioSource audioscript;
    // Start is called before the first frame update
    void Start()
    {
        HitWall = Resources.Load<AudioClip>("for walls");
        HitBrick = Resources.Load<AudioClip>("forbricks");
        HitColorBrick = Resources.Load<AudioClip>("break");
        audioscript = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Start must have run first, or audioscript is unset. Unknown names do nothing, and
    /// PlayOneShot lets clips overlap.
    /// </summary>
    public static void playSound(string clip)
    {
        switch (clip)
        {
            case "wall":
                audioscript.PlayOneShot(HitWall);
                break;
            case "brick":
                audioscript.PlayOneShot(HitBrick);
                break;
            case "Colorbrick":
                audioscript.PlayOneShot(HitColorBrick);
                break;
            default:
                break;
        }
    }
}
