/*
 * At Start, passes the listed objects through the shared StateHandler, showing one list and hiding
 * the other so both are recorded there. Each frame, the score and game texts are visible only
 * while at least one of the three arcade objects is active in the hierarchy.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SceneHandler : MonoBehaviour
{
    public GameObject arcade1;
    public GameObject arcade2;
    public GameObject arcade3;

    public List<GameObject> setActiveAtStart;
    public List<GameObject> setInactiveAtStart;

    public TextMeshProUGUI scoreText;    
    public TextMeshProUGUI gameText;    

    private StateHandler stateHandler;

    // Start is called before the first frame update
    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
        foreach (GameObject go in setActiveAtStart)
        {
            stateHandler.Show(go);
        }

        foreach(GameObject go in setInactiveAtStart)
        {
            stateHandler.Kill(go);
        }
    }

    private void Update()
    {
        scoreText.gameObject.SetActive(arcade1.activeInHierarchy || arcade2.activeInHierarchy || arcade3.activeInHierarchy);
        gameText.gameObject.SetActive(arcade1.activeInHierarchy || arcade2.activeInHierarchy || arcade3.activeInHierarchy);
    }
}
