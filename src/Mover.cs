/*
 * Drives a character controller in one of eight compass directions at moveSpeed units per second.
 * While moving it bobs the Peep sprite and plays particle poofs. When the next step would enter
 * any bouncer's footprint, it turns round and skips that step.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    public bool move;
    public int direction;
    public float moveSpeed;
    public float bobThreshold;
    public GameObject[] bouncers;

    private float bob;
    private float bobUpThreshold;
    private Vector3 bobUp = new Vector3(0f, 0.3f, 0f);
    private Vector3 bobDown = Vector3.zero;
    private Vector3 worldForward;
    private Vector3 worldRight;
    private Vector3 moveVec;
    private CharacterController controller;
    private ParticleSystem poofs;
    private Peep peep;

    void Start()
    {
        worldForward = new Vector3(0, 0, 1);
        worldRight = new Vector3(1, 0, 0);
        controller = GetComponent<CharacterController>();
        peep = GetComponentInChildren<Peep>();
        poofs = GetComponentInChildren<ParticleSystem>();
        // This is three quarters of the threshold. With a threshold of 1, the peep is up only for
        // the last quarter of each cycle.
        bobUpThreshold = 3f * bobThreshold / 4f;
    }

    void Update()
    {
        float xMod;
        float yMod;
        // Directions run 0 for negative z, 2 for positive x, 4 for positive z and 6 for negative
        // x, with odd values for the diagonals. Any value outside 0 to 7 acts as 0.
        switch (direction)
        {
            case 0:
                xMod = 0f;
                yMod = -1f;
                break;
            case 1:
                xMod = 1f;
                yMod = -1f;
                break;
            case 2:
                xMod = 1f;
                yMod = 0f;
                break;
            case 3:
                xMod = 1f;
                yMod = 1f;
                break;
            case 4:
                xMod = 0f;
                yMod = 1f;
                break;
            case 5:
                xMod = -1f;
                yMod = 1f;
                break;
            case 6:
                xMod = -1f;
                yMod = 0f;
                break;
            case 7:
                xMod = -1f;
                yMod = -1f;
                break;
            default:
                xMod = 0f;
                yMod = -1f;
                break;
        }
        // Only x and z are cleared, and y is never set, so the controller gets no vertical step
        // from here.
        moveVec.x = 0f;
        moveVec.z = 0f;
        if (move)
        {
            // Diagonals are not normalised, so a moveSpeed of 2 covers about 2.83 units per second
            // diagonally.
            moveVec += worldForward * yMod * moveSpeed * Time.deltaTime;
            moveVec += worldRight * xMod * moveSpeed * Time.deltaTime;
            bob += Time.deltaTime;
            if (!poofs.isPlaying)
            {
                poofs.Play();
            }
            if (bob > bobUpThreshold)
            {
                peep.transform.localPosition = bobUp;
            }
            else
            {
                peep.transform.localPosition = bobDown;
            }
            // bob resets only after it passes the threshold, so each cycle runs slightly past
            // bobThreshold.
            if (bob > bobThreshold)
            {
                bob = 0f;
            }
        }
        else
        {
            // When standing still, the poofs stop and the peep returns to its rest height every
            // frame.
            poofs.Stop();
            peep.transform.localPosition = bobDown;
        }
        bool overlaps = false;
        // Each bouncer's world scale in x and z is taken as its footprint, tested against where
        // this frame's step would land.
        foreach (GameObject bouncer in bouncers)
        {
            Transform bt = bouncer.transform;
            float boundsXRange = bt.localScale.x / 2f;
            float boundsZRange = bt.localScale.z / 2f;
            float xb = bt.position.x;
            float zb = bt.position.z;
            Vector3 nextPosition = transform.position + moveVec;
            if (nextPosition.x > xb - boundsXRange && nextPosition.x < xb + boundsXRange &&
                nextPosition.z > zb - boundsZRange && nextPosition.z < zb + boundsZRange)
            {
                // Adding 4 modulo 8 reverses the direction: 1 becomes 5 and 6 becomes 2. If two
                // bouncers overlap at once, the direction flips twice and ends where it started.
                direction = (direction + 4) % 8;
                overlaps = true;
            }
        }
        // A blocked frame moves nothing, and the reversed direction takes effect on the next
        // frame.
        if (!overlaps)
        {
            controller.Move(moveVec);
        }
        // Facing follows only the x part, so pure north or south movement keeps the last facing.
        if (xMod < 0.0)
        {
            peep.SetDir(6);
        }
        if (xMod > 0.0)
        {
            peep.SetDir(2);
        }
    }

    private void OnDestroy()
    {
        // Stops the particles when this component is destroyed.
        poofs.Stop();
    }
}
