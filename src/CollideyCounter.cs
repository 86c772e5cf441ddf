/*
 * Each frame tests whether the player's x and z lie inside a width by depth rectangle centred on
 * this object. If they do and a Whacacolleague is found on this object or a parent, it adds one
 * point, plays the hit sound and destroys itself, so each target counts once.
 */
using UnityEngine;

public class CollideyCounter : MonoBehaviour
{
    public float width;
    public float depth;
    public AudioClip hit;

    private float halfWidth;
    private float halfDepth;
    private Transform playerTransform;
    private PlayerHandler player;
    private Whacacolleague whacacolleague;

    void Start()
    {
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        playerTransform = player.transform;
        halfWidth = width / 2f;
        halfDepth = depth / 2f;
        whacacolleague = GetComponentInParent<Whacacolleague>();
    }

    void Update()
    {
        if (playerTransform.position.x > transform.position.x - halfWidth && playerTransform.position.x < transform.position.x + halfWidth &&
            playerTransform.position.z > transform.position.z - halfDepth && playerTransform.position.z < transform.position.z + halfDepth)
        {
            // Without a Whacacolleague the overlap does nothing and the object stays.
            if (whacacolleague != null)
            {
                whacacolleague.AddScore(1);
                player.PlaySound(hit);
                Destroy(gameObject);
            }
        }
    }
}
