/*
 * Fades a RawImage from opaque white to transparent at fadeSpeed alpha per second, starting
 * opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public float fadeSpeed;

    private float fadeAmount;
    private RawImage fade;

    void Start()
    {
        fade = GetComponent<RawImage>();
        fadeAmount = 1f;
    }

    void Update()
    {
        // The last step can leave alpha slightly below zero, for example 0.05 minus 0.1, and then
        // stops.
        if (fadeAmount > 0f)
        {
            fadeAmount -= fadeSpeed * Time.deltaTime;
            fade.color = new Color(1f, 1f, 1f, fadeAmount);
        }
    }
}
