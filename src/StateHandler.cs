/*
 * Holds shared game state: the day flag and flip count, plus two sets recording which objects were
 * shown or hidden through Show and Kill. Each call moves the object into one set and out of the
 * other, then sets its active state. Show and Kill rely on the sets created in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateHandler : MonoBehaviour
{
    public bool day;
    public int dayFlips;

    private HashSet<GameObject> intentionallySetInactive;
    private HashSet<GameObject> intentionallySetActive;
    // Start is called before the first frame update
    void Start()
    {
        intentionallySetInactive = new HashSet<GameObject>();
        intentionallySetActive = new HashSet<GameObject>();
        day = true;
        dayFlips = 0;
    }

    public void Save()
    {
        Debug.Log("Save game here");
    }

    public void Load()
    {
        Debug.Log("Load game here");
    }

    public void Show(GameObject go)
    {
        if (intentionallySetInactive.Contains(go))
        {
            intentionallySetInactive.Remove(go);
        }
        intentionallySetActive.Add(go);

        go.SetActive(true);
    }

    public void Kill(GameObject go)
    {
        if (intentionallySetActive.Contains(go))
        {
            intentionallySetActive.Remove(go);
        }
        intentionallySetInactive.Add(go);

        go.SetActive(false);
    }
}
