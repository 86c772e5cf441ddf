/*
 * Each frame checks whether the player's x and z lie inside this object's scaled footprint. When
 * the player enters it, the object shows and hides its listed objects through the shared
 * StateHandler.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ender : MonoBehaviour
{
    public List<GameObject> makeAppear;
    public List<GameObject> makeDisappear;

    private bool playerIsInCollider;
    private bool collisionLock;
    private float halfScaleX;
    private float halfScaleZ;
    private StateHandler stateHandler;
    private PlayerHandler player;

    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        halfScaleX = transform.localScale.x / 2f;
        // The half sizes are taken once at Start, so scaling the object later does not change the
        // zone.
        halfScaleZ = transform.localScale.z / 2f;
    }

    void Update()
    {
        playerIsInCollider = player.transform.position.x > transform.position.x - halfScaleX && player.transform.position.x < transform.position.x + halfScaleX &&
                             player.transform.position.z > transform.position.z - halfScaleZ && player.transform.position.z < transform.position.z + halfScaleZ;
        if (playerIsInCollider && !collisionLock)
        {
            Activate(player);
        }
        // collisionLock holds last frame's result, so Activate fires only on the frame of entry.
        // Staying inside does not repeat it, while leaving and coming back fires it again.
        collisionLock = playerIsInCollider;
    }

    public void Activate(PlayerHandler player)
    {
        foreach (GameObject g in makeAppear)
        {
            stateHandler.Show(g);
        }
        foreach (GameObject g in makeDisappear)
        {
            stateHandler.Kill(g);
        }
    }
}
