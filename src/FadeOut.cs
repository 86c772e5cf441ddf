using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades to white and then loads the credits once the player has no talker.
/// </summary>
public class FadeOut : MonoBehaviour
{
    public float fadeSpeed;

    private float fadeAmount;
    private RawImage fade;
    private PlayerHandler player;

    void Start()
    {
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        fade = GetComponent<RawImage>();
        fadeAmount = 0f;
    }

    void Update()
    {
        if (player.talker == null)
        {
            // Each frame adds fadeSpeed times the frame time. At a speed of 0.5, this takes two
            // seconds.
            if (fadeAmount < 1f)
            {
                fadeAmount += fadeSpeed * Time.deltaTime;
                fade.color = new Color(1f, 1f, 1f, fadeAmount);
            } else
            {
                SceneManager.LoadScene("Credits");
            }
        }
    }
}
