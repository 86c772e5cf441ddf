/*
 * Each frame reads arrow keys, the vertical axis and confirm and quit input. It moves a wrapping
 * selection over four entries and places the selector, then loads, logs or quits on confirm. Timed
 * effects run on top of this: after 2 seconds the frog slides in, and after 3 seconds the portrait
 * fades in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuHandler : MonoBehaviour
{
    public RectTransform selector;
    public RectTransform frog;
    public RawImage mrKorokov;

    private const int NEW_GAME = 0;
    private const int LOAD_GAME = 1;
    private const int OPTIONS = 2;
    private const int QUIT = 3;

    private bool keyLock;
    private bool frogOn;
    private bool mrKorokovOn;
    private int selection;
    private float timer;

    void Start()
    {
        // The portrait starts fully transparent, so the fade-in has something to raise.
        mrKorokov.color = new Color(1f, 1f, 1f, 0f);
    }

    void Update()
    {
        bool up = Input.GetKey(KeyCode.UpArrow);
        bool down = Input.GetKey(KeyCode.DownArrow);
        // Keys count while held, but the mouse counts only on the frame it is pressed.
        bool enter = Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter) || Input.GetMouseButtonDown(0);
        bool quit = Input.GetKey(KeyCode.Escape);
        float axisMovement = Input.GetAxis("Vertical");
        // keyLock is last frame's input, so a held key moves the selection one step only until it
        // is released.
        if (!keyLock)
        {
            if (up)
            {
                // Entries are laid out top to bottom, so up lowers the index.
                selection--;
            }
            else if (down)
            {
                selection++;
            } else if (axisMovement < 0.0f)
            {
                selection++;
            } else if (axisMovement > 0.0f)
            {
                selection--;
            }
        }
        // The selection wraps: up from NEW_GAME goes to QUIT, and down from QUIT goes to NEW_GAME.
        if (selection < 0)
        {
            selection = QUIT;
        } else if (selection > QUIT)
        {
            selection = NEW_GAME;
        }
        // Each entry sits 50 units lower, so selection 2 puts the selector at y 100.
        selector.anchoredPosition = new Vector3(-300, 200 - 50 * selection);
        if (enter)
        {
            switch (selection)
            {
                // New and load both lead to the same Loading scene.
                case NEW_GAME:
                case LOAD_GAME:
                    SceneManager.LoadScene("Loading");
                    break;
                case OPTIONS:
                    Debug.Log("Options :D!");
                    break;
                case QUIT:
                    Application.Quit();
                    break;
            }
        }
        if (quit)
        {
            Application.Quit();
        }
        // An axis value between 0 and 0.05 still moves the selection but does not set the lock, so
        // it can step again on every frame.
        keyLock = up || down || enter || quit || Mathf.Abs(axisMovement) > 0.05f;
        timer += Time.deltaTime;
        if (timer > 2f)
        {
            frogOn = true;
        }
        if (timer > 3f)
        {
            mrKorokovOn = true;
        }
        if (frogOn)
        {
            // Half the remaining distance is covered each frame, so the slide speed depends on
            // frame rate.
            frog.anchoredPosition = Vector3.Lerp(frog.anchoredPosition, new Vector3(300, -100), 0.5f);
        }
        if (mrKorokovOn)
        {
            // Alpha moves 1 percent of the way to 1 each frame and approaches it without a set
            // end.
            mrKorokov.color = new Color(1f, 1f, 1f, Mathf.Lerp(mrKorokov.color.a, 1f, 0.01f));
        }
    }
}
