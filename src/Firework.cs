/*
 * Rises flySpeed per frame and keeps its trail playing until fuse seconds have passed. Then it
 * removes the sprite and plays the explosion once. The whole object is destroyed after four times
 * the fuse.
 */
using UnityEngine;

public class Firework : MonoBehaviour
{
    public float flySpeed;
    public float fuse;
    public GameObject sprite;
    public ParticleSystem trail;
    public ParticleSystem explode;
    
    private bool explodeNow;
    private bool lastExplodeNow;
    private float timeTaken;
    private Vector3 direction;

    void Start()
    {
        direction = new Vector3(0f, flySpeed, 0f);    
        explode.Stop();
        trail.Play();
    }

    void Update()
    {
        transform.Translate(direction);
        if (timeTaken < fuse)
        {
            if (!trail.isPlaying)
            {
                trail.Play();
            }
        } else
        {
            explodeNow = true;
        }
        // explodeNow never goes back to false, so this block runs on one frame only.
        if (explodeNow != lastExplodeNow)
        {
            Destroy(sprite);
            explode.Play();
            lastExplodeNow = explodeNow;
        }
        timeTaken += Time.deltaTime;
        // With a fuse of 1, the explosion starts at 1 second and the object is removed after 4,
        // while it keeps rising.
        if (timeTaken > fuse*4)
        {
            Destroy(gameObject);
        }
    }
}
