/*
 * Loads the Game scene as soon as this scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingHandler : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene("Game");
    }
}
