/*
 * Trigger for conversations and the scene changes tied to them. When a PlayerHandler enters, this
 * becomes the player's talk target and the on-collision show and hide lists always apply. With no
 * secondary strings, the main actions run at once: an optional player move with mob, plus the
 * makeAppear and makeDisappear lists. Otherwise they wait for CompleteAction, which also swaps in
 * the secondary lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class Talker : MonoBehaviour
{
    /// <summary>
    /// Vector3.zero means the player stays put; any other value moves the player there and turns
    /// off cursor following.
    /// </summary>
    public Vector3 repositionPlayerAt;
    public GameObject mob;
    public List<string> strings;
    public List<string> secondaryStrings;
    public Texture portrait;
    public List<GameObject> makeAppear;
    public List<GameObject> makeDisappear;
    public List<GameObject> makeAppearOnCollision;
    public List<GameObject> makeDisappearOnCollision;

    public NPC associatedNPC;

    private StateHandler stateHandler;
    // Start is called before the first frame update
    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
    }

    private void OnTriggerEnter(Collider collision)
    {
        PlayerHandler player = collision.GetComponent<PlayerHandler>();
        // The PlayerHandler must be on the entering collider itself, unlike Teleporter's parent
        // search.
        if (player)
        {
            player.SetTalking(this);
            if(secondaryStrings == null || secondaryStrings.Count <= 0)
            {
                if(repositionPlayerAt != Vector3.zero)
                {
                    player.followingCursor = false;
                    player.transform.position = repositionPlayerAt;
                    if (mob != null)
                    {
                        stateHandler.Show(mob);
                        player.mob = mob;
                    }
                }

                foreach (GameObject go in makeAppear)
                {
                    stateHandler.Show(go);
                }

                foreach (GameObject go in makeDisappear)
                {
                    stateHandler.Kill(go);
                }
            }

            foreach (GameObject go in makeAppearOnCollision)
            {
                stateHandler.Show(go);
            }

            foreach (GameObject go in makeDisappearOnCollision)
            {
                stateHandler.Kill(go);
            }
        }
    }

    public void CompleteAction(PlayerHandler player)
    {
        // strings now refers to the secondaryStrings list itself, so a later entry still sees it
        // as non-empty and leaves the actions to CompleteAction again.
        strings = secondaryStrings;
        if (repositionPlayerAt != Vector3.zero)
        {
            player.followingCursor = false;
            player.transform.position = repositionPlayerAt;
            if (mob != null)
            {
                stateHandler.Show(mob);
                player.mob = mob;
            }
        }

        foreach (GameObject go in makeAppear)
        {
            stateHandler.Show(go);
        }

        foreach (GameObject go in makeDisappear)
        {
            stateHandler.Kill(go);
        }
    }
}
