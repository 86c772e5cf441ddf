/*
 * Returns to the Menu scene when Space, either Enter key or Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsHandler : MonoBehaviour
{
    void Update()
    {
        // GetKeyDown is true only on the frame of the press.
        bool pressedSpace = Input.GetKeyDown(KeyCode.Space);
        bool pressedEnter = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
        bool pressedEscape = Input.GetKeyDown(KeyCode.Escape);

        if (pressedSpace || pressedEnter || pressedEscape)
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
