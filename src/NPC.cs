/*
 * Wanders at random, but only while within lodRange of the player, and hides its peep outside that
 * range. Every thinkThreshold seconds it may pick a new direction, when thinks is set, and a new
 * move roll, when moves is set. It then walks and bobs as in Mover, with no bouncer test; the
 * controller's own collision handles contact.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    public bool moves;
    public bool thinks;
    public float moveSpeed;
    public float thinkThreshold;
    public float bobThreshold;
    public int lodRange = 10;

    private bool inRange;
    private bool lastInRange;
    private int thought;
    private int moving;
    private float thinker;
    private float bob;
    private float halfBobThreshold;
    private Vector3 bobUp = new Vector3(0f, 0.1f, 0f);
    private Vector3 bobDown = Vector3.zero;
    private Vector3 worldForward;
    private Vector3 worldRight;
    private Vector3 moveVec;
    private GameObject player;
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
        halfBobThreshold = bobThreshold / 2f;
        player = GameObject.Find("Player");
        // Starting as in range means the first frame out of range hides the peep, while an NPC
        // starting in range sees no change.
        lastInRange = true;
        poofs.Stop();
    }

    void Update()
    {

        // Positions are truncated to integers and compared strictly, so lodRange 10 allows
        // truncated differences from -9 to 9 on each axis.
        int x = (int)transform.position.x;
        int z = (int)transform.position.z;
        int px = (int)player.transform.position.x;
        int pz = (int)player.transform.position.z;
        inRange = x > px - lodRange && x < px + lodRange &&
                  z > pz - lodRange && z < pz + lodRange;
        if (inRange != lastInRange)
        {
            poofs.Stop();
            // Out of range, the rest of Update is skipped, so think timing and bobbing pause until
            // the player returns.
            peep.gameObject.SetActive(inRange);
            lastInRange = inRange;
        }
        if (inRange)
        {
            thinker += Time.deltaTime;
            if (thinker > thinkThreshold)
            {
                if (thinks)
                {
                    // The integer Random.Range gives 0 to 7, one of the eight directions.
                    thought = Random.Range(0, 8);
                }
                if (moves)
                {
                    moving = Random.Range(0, 8);
                }
                thinker = 0f;
            }
            float xMod;
            float yMod;
            switch (thought)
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
            moveVec.x = 0f;
            moveVec.z = 0f;
            // Only rolls of 5, 6 or 7 move, a 3 in 8 chance per think. moving starts at 0, so an
            // NPC with moves off never walks, and thought starts at 0, facing negative z.
            if (moving > 4)
            {
                // Like Mover, this uses the frame time, so speed is in units per second.
                moveVec += worldForward * yMod * moveSpeed * Time.deltaTime;
                moveVec += worldRight * xMod * moveSpeed * Time.deltaTime;
                bob += Time.deltaTime;
                if (!poofs.isPlaying)
                {
                    poofs.Play();
                }
                // With half the threshold, the peep is up during the second half of each bob
                // cycle.
                if (bob > halfBobThreshold)
                {
                    peep.transform.localPosition = bobUp;
                }
                else
                {
                    peep.transform.localPosition = bobDown;
                }
                if (bob > bobThreshold)
                {
                    bob = 0f;
                }
            }
            else
            {
                poofs.Stop();
                peep.transform.localPosition = bobDown;
            }
            // Move is called even with a zero vector when standing still.
            controller.Move(moveVec);
            if (xMod < 0.0)
            {
                peep.SetDir(6);
            }
            // Facing changes only on an x part, as in Mover.
            if (xMod > 0.0)
            {
                peep.SetDir(2);
            }
        }
    }
}
