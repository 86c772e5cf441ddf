/*
 * Switches between zones, gated by an optional item. Update checks the player against this
 * object's x/z footprint. On the frame of entry, it either registers this warper with the player
 * and sets teleportTo to this object's x/z at the player's height, or plays the locked sound when
 * the required item is missing. Activate toggles every zone and shows a transition picked by the
 * first zone that was active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Warper : MonoBehaviour
{
    /// <summary>
    /// Null or empty means no item is needed.
    /// </summary>
    public string requires;
    public string sceneText1;
    public string sceneText2;
    public List<GameObject> zones;
    public Texture scene1;
    public Texture scene2;
    public AudioClip locked;

    private bool playerIsInCollider;
    private bool collisionLock;
    private float halfScaleX;
    private float halfScaleZ;
    private StateHandler stateHandler;
    private PlayerHandler player;

    // Start is called before the first frame update
    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        halfScaleX = transform.localScale.x / 2;
        halfScaleZ = transform.localScale.z / 2;
    }

    // Update is called once per frame
    void Update()
    {
        playerIsInCollider = player.transform.position.x > transform.position.x - halfScaleX && player.transform.position.x < transform.position.x + halfScaleX && player.transform.position.z > transform.position.z - halfScaleZ && player.transform.position.z < transform.position.z + halfScaleZ;
        if (playerIsInCollider && false == collisionLock)
        {
            if (null == requires || requires.Length == 0 || player.HasItem(requires))
            {
                player.SetWarper(this);
                player.teleportTo = new Vector3(transform.position.x, player.transform.position.y, transform.position.z);
            }
            else
            {
                player.PlaySound(locked);
            }
        }
        collisionLock = playerIsInCollider;
    }

    private void OnTriggerEnter(Collider collision)
    {
        PlayerHandler player = collision.GetComponentInParent<PlayerHandler>();
        if (player)
        {
            // A physics entry plays the locked sound on the same condition as Update.
            if (null != requires && requires.Length > 0 && false == player.HasItem(requires))
            {
                player.PlaySound(locked);
            }
        }
    }

    public void Activate(PlayerHandler player)
    {
        // 1-based position of the zone being examined; the first active zone decides and the
        // method then returns, so with no active zone nothing happens.
        int counter = 0;
        foreach (GameObject go in zones)
        {
            counter++;
            if (go.activeInHierarchy)
            {
                // Every zone is toggled, not only the one found. Zones A active and B inactive
                // become A hidden and B shown, and counter 1 picks scene1 with sceneText1. A first
                // active zone at position 3 or later gets no transition.
                foreach (GameObject go2 in zones)
                {
                    if (go2.activeInHierarchy)
                    {
                        stateHandler.Kill(go2);
                    }
                    else
                    {
                        stateHandler.Show(go2);
                    }
                }
                if (counter == 1)
                {
                    player.SetTransition(scene1, sceneText1);
                }
                if (counter == 2)
                {
                    player.SetTransition(scene2, sceneText2);
                }
                return;
            }
        }
    }
}
