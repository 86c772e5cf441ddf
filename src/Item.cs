/*
 * Acts as a pickup: it gives its itemName to the player and removes itself through the shared
 * StateHandler.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public string itemName;

    private StateHandler stateHandler;

    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
    }

    void OnTriggerEnter(Collider collision)
    {
        // The parent search lets colliders on the player's child objects count as the player.
        PlayerHandler player = collision.GetComponentInParent<PlayerHandler>();
        if (player)
        {
            player.CollectItem(itemName);
            stateHandler.Kill(gameObject);
        }
    }
}
