/*
 * Toggles between day and night when the player walks into this object's footprint, and eases the
 * sun toward the chosen look. Update tests the player against an x/z box spanning half this
 * object's scale on either side of its position, and calls Activate only on the frame of entry.
 * Activate flips the shared StateHandler day flag, picks target angles, colour, sound and scene
 * text, and counts flips for remarks, while every frame moves the sun part of the way to the
 * targets.
 */
using UnityEngine;

public class TimeChanger : MonoBehaviour
{
    public string dayText;
    public string nightText;
    public float angleSmoothing;
    public float colourSmoothing;
    public float dayAngleX;
    public float nightAngleX;
    public float dayAngleY;
    public float nightAngleY;
    public Color dayColour;
    public Color nightColour;
    public Transform sun;
    public Light sunLight;
    public AudioClip daySound;
    public AudioClip nightSound;

    private bool playerIsInCollider;
    private bool collisionLock;
    private float halfScaleX;
    private float halfScaleZ;

    private float goToAngleX;
    private float goToAngleY;
    private Color goToColour;

    private PlayerHandler player;
    private StateHandler stateHandler;

    // Start is called before the first frame update
    void Start()
    {
        stateHandler = GameObject.Find("StateHandler").GetComponent<StateHandler>();
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        halfScaleX = transform.localScale.x/2;
        halfScaleZ = transform.localScale.z/2;
    }

    // Update is called once per frame
    void Update()
    {
        playerIsInCollider = player.transform.position.x > transform.position.x - halfScaleX && player.transform.position.x < transform.position.x + halfScaleX && player.transform.position.z > transform.position.z - halfScaleZ && player.transform.position.z < transform.position.z + halfScaleZ;
        // collisionLock holds last frame's result, so standing in the box fires once; leaving and
        // re-entering fires again.
        if (playerIsInCollider && false == collisionLock)
        {
            Activate(player);
        }
        collisionLock = playerIsInCollider;

        // LerpAngle takes the short way around 360. Each frame closes the smoothing fraction of
        // the gap, so 0.1 closes 10 percent and the pace depends on frame rate.
        sun.localEulerAngles = new Vector3(Mathf.LerpAngle(sun.localEulerAngles.x, goToAngleX, angleSmoothing), Mathf.LerpAngle(sun.localEulerAngles.y, goToAngleY, angleSmoothing), 0);
        sunLight.color = new Color(Mathf.Lerp(sunLight.color.r, goToColour.r, colourSmoothing), Mathf.Lerp(sunLight.color.g, goToColour.g, colourSmoothing), Mathf.Lerp(sunLight.color.b, goToColour.b, colourSmoothing));
    }

    public void Activate(PlayerHandler player)
    {
        stateHandler.day = !stateHandler.day;

        if (stateHandler.day)
        {
            player.PlaySound(daySound);
            goToAngleX = dayAngleX;
            goToAngleY = dayAngleY;
            goToColour = dayColour;

            player.SetRawSceneText(dayText);
        }
        else
        {
            player.PlaySound(nightSound);
            goToAngleX = nightAngleX;
            goToAngleY = nightAngleY;
            goToColour = nightColour;

            player.SetRawSceneText(nightText);
        }

        stateHandler.dayFlips++;

        // If day has only been changed here since StateHandler.Start set it true, flip 32 lands on
        // day. Its targets then become the day angles with a fixed blue and the After midnight
        // text. Later counts match none of these values.
        if (stateHandler.dayFlips == 4)
        {
            player.SetMonologue("Whiling away the hours isn't going to help you know");
        }
        if (stateHandler.dayFlips == 8)
        {
            player.SetMonologue("Honestly this isn't going to do anything");
        }
        if (stateHandler.dayFlips == 16)
        {
            player.SetMonologue("Are you hoping to break the sun by doing this?");
        }
        if (stateHandler.dayFlips == 32)
        {
            player.SetMonologue("There, happy now?");
            player.PlaySound(daySound);
            goToAngleX = dayAngleX;
            goToAngleY = dayAngleY;
            goToColour = new Color(0.25f, 0.25f, 1f);

            player.SetRawSceneText("After midnight");
        }
    }

    public void OnEnable()
    {
        // Targets start at the sun's current state, so nothing moves before the first Activate.
        goToAngleX = sun.localEulerAngles.x;
        goToAngleY = sun.localEulerAngles.y;
        goToColour = sunLight.color;
    }
}
