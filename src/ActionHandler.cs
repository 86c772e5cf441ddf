/*
 * Records itself as the player's latest actioner when the player's collider enters its trigger. On
 * Activate it checks the offered item against seekItem and, on a match, shows and hides objects
 * through the shared StateHandler and changes the player's items.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionHandler : MonoBehaviour
{
    public string seekItem;
    public string giveItem;
    public string takeItem;
    public List<GameObject> makeAppear;
    public List<GameObject> makeDisappear;

    private StateHandler stateHandler;

    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
    }

    void OnTriggerEnter(Collider collision)
    {
        PlayerHandler player = collision.GetComponent<PlayerHandler>();
        if (player)
        {
            // Only the latest trigger entered is kept, and nothing here clears it when the player
            // leaves.
            player.lastActioner = this;
        }   
    }

    public bool Activate(PlayerHandler player, string item)
    {
        // A null or empty seekItem matches any item, null included. Otherwise the item must equal
        // seekItem exactly, or the method returns false with no effects.
        if (seekItem == null || seekItem.Length <= 0 || item == seekItem)
        {
            foreach(GameObject g in makeAppear)
            {
                stateHandler.Show(g);
            }
            foreach (GameObject g in makeDisappear)
            {
                stateHandler.Kill(g);
            }
            if (giveItem != null && giveItem.Length > 0)
            {
                player.CollectItem(giveItem);
            }
            if (takeItem != null && takeItem.Length > 0)
            {
                player.RemoveItem(takeItem);
            }
            return true;
        }
        return false;
    }
}
