/*
 * Stores teleportTo on the PlayerHandler found on, or above, the entering collider.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public Vector3 teleportTo;
    private void OnTriggerEnter(Collider collision)
    {
        PlayerHandler player = collision.GetComponentInParent<PlayerHandler>();
        if(player)
        {
            player.teleportTo = teleportTo;
        }
    }
}
