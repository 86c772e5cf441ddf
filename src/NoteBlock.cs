/*
 * A note carried by a NotePusher, counted as live while its y is above downPos. A live note scores
 * 100 for BlockRevolution when the player stands on it, then drops. A live note that passes limitZ
 * drops instead and plays the hit sound.
 */
using UnityEngine;

public class NoteBlock : MonoBehaviour
{
    public float width;
    public float depth;
    public float upPos;
    public float downPos;
    public float limitZ;
    public AudioClip hit;
    public BlockRevolution blockRevolution;

    private float halfWidth;
    private float halfDepth;
    private Transform playerTransform;
    private PlayerHandler player;

    void Start()
    {
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        playerTransform = player.transform;
        halfWidth = width / 2f;
        halfDepth = depth / 2f;
    }

    void Update()
    {
        // The z test is one-sided. It runs from the block's z to z plus half the depth, so z 10
        // and depth 4 accept a player z between 10 and 12.
        if (playerTransform.position.x > transform.position.x - halfWidth && playerTransform.position.x < transform.position.x + halfWidth &&
            transform.position.y > downPos &&
            playerTransform.position.z > transform.position.z && playerTransform.position.z < transform.position.z + halfDepth)
        {
            // Without a BlockRevolution the note neither scores nor drops here, and only the limit
            // test can lower it.
            if (blockRevolution != null)
            {
                blockRevolution.AddScore(100);
                // Dropping to downPos ends the live state, so the note scores once and the limit
                // test below no longer plays a sound for it.
                transform.position = new Vector3(transform.position.x, downPos, transform.position.z);
            }
        }
        if (transform.position.y > downPos && transform.position.z < limitZ)
        {
            transform.position = new Vector3(transform.position.x, downPos, transform.position.z);
            player.PlaySound(hit);
        }
    }
}
