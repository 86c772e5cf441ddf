/*
 * Bobs the Peep sprite, always facing direction 2, with particles playing. Each frame it copies
 * the bob phase into the player's beingPaunched flag.
 */
using UnityEngine;

public class Pauncher : MonoBehaviour
{
    public float bobThreshold;
    public PlayerHandler player;
    
    private float bob;
    private float bobUpThreshold;
    private Vector3 bobUp = new Vector3(0f, 0.3f, 0f);
    private Vector3 bobDown = Vector3.zero;
    private ParticleSystem poofs;
    private Peep peep;

    void Start()
    {
        peep = GetComponentInChildren<Peep>();
        poofs = GetComponentInChildren<ParticleSystem>();
        // The peep is up for the last quarter of each cycle. With a threshold of 1 that is from
        // 0.75 to 1 second, so beingPaunched is true about a quarter of the time.
        bobUpThreshold = 3f * bobThreshold / 4f;
    }

    void Update()
    {
        peep.SetDir(2);
        bob += Time.deltaTime;
        if (!poofs.isPlaying)
        {
            poofs.Play();
        }
        if (bob > bobUpThreshold)
        {
            peep.transform.localPosition = bobUp;
            // The flag is written on every frame, so it follows the bob phase.
            player.beingPaunched = true;
        }
        else
        {
            peep.transform.localPosition = bobDown;
            player.beingPaunched = false;
        }
        if (bob > bobThreshold)
        {
            bob = 0f;
        }
    }
}
