/*
 * Starts every child Animation on a looping clip picked at random from the six names, at a random
 * start time, so the crowd members do not move in step.
 */
using UnityEngine;

public class crowdScript : MonoBehaviour
{
    string[] names = { "idle", "applause", "applause2", "celebration", "celebration2", "celebration3" };
    // Use this for initialization
    void Start()
    {
        Animation[] anims = gameObject.GetComponentsInChildren<Animation>();
        foreach (var anim in anims)
        {
            // Integer Random.Range excludes its upper bound, so any of the six indexes can be
            // picked and none falls out of range.
            string animPlay = names[Random.Range(0, names.Length)];
            anim.wrapMode = WrapMode.Loop;
            anim.GetComponent<Animation>().CrossFade(animPlay);
            // Sets a start offset of up to three seconds into the chosen clip.
            anim[animPlay].time = Random.Range(0.0f, 3.0f);
        }

    }

}
