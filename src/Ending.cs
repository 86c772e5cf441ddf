/*
 * Once delay seconds have passed, a single frame sets the caption and can move the player and
 * change the player's form. That frame also shows and hides the listed objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ending : MonoBehaviour
{
    public bool zombify;
    public bool cowify;
    public float delay;
    public string caption;
    public Vector3 repositionPlayerAt;

    public List<GameObject> makeAppear;
    public List<GameObject> makeDisappear;

    private bool activated;
    private float time;
    private StateHandler stateHandler;
    private PlayerHandler player;
    
    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
    }

    void LateUpdate()
    {
        // Time counts from the first LateUpdate. With a delay of 2 the ending fires on the first
        // frame past 2 seconds.
        time += Time.deltaTime;
        if (!activated && time > delay)
        {
            player.SetSceneText(null, caption);
            // A zero vector means "do not move", so the player cannot be placed at the world
            // origin this way.
            if (repositionPlayerAt != Vector3.zero)
            {
                // Cursor following stays off afterwards, since nothing here turns it back on.
                player.followingCursor = false;
                player.transform.position = repositionPlayerAt;
            }
            if (zombify)
            {
                player.Zombify();
            }
            if (cowify)
            {
                player.Cowify();
            }

            foreach (GameObject g in makeAppear)
            {
                stateHandler.Show(g);
            }
            foreach (GameObject g in makeDisappear)
            {
                stateHandler.Kill(g);
            }
            // The flag makes the ending run only once, even though time keeps growing.
            activated = true;
        }
    }
}
