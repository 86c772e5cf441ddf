using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashHandler : MonoBehaviour
{
    public RawImage logo;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        // Logo starts fully transparent and fades in.
        logo.color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Any mouse click, the listed keys or about five seconds skips to the Menu scene.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey(KeyCode.Escape) || timer > 5f)
        {
            SceneManager.LoadScene("Menu");
        }
        // Adds the real frame time, so the skip comes after five seconds.
        timer += Time.deltaTime;
        // Eases alpha 3% of the remaining gap per frame, so the fade speed depends on frame rate.
        logo.color = new Color(1, 1, 1, Mathf.Lerp(logo.color.a, 1, 0.03f));
    }
}
