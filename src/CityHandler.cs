/*
 * While no flight is under way, each frame has a random chance to place the helicopter at
 * helicopterStartX, at a random z, and start it moving. The flight ends once its world x drops
 * below helicopterEndX.
 */
using UnityEngine;

public class CityHandler : MonoBehaviour
{
    public int helicopterStartX;
    public int helicopterEndX;
    public int helicopterHeight;
    public int helicopterMinZ;
    public int helicopterMaxZ;
    public int helicopterFrequency;
    public float helicopterSpeed;
    public GameObject helicopter;
    
    private bool helicopterFlying;
    private Vector3 helicopterTrajectory;

    void Start()
    {
        // Translate uses the helicopter's local axes, so the sign of helicopterSpeed and the
        // helicopter's rotation decide whether x falls toward the end point.
        helicopterTrajectory = new Vector3(helicopterSpeed, 0f, 0f);    
    }

    void Update()
    {
        if (helicopterFlying)
        {
            helicopter.transform.Translate(helicopterTrajectory * Time.deltaTime);
            if (helicopter.transform.position.x < helicopterEndX)
            {
                helicopterFlying = false;
            }
        } else
        {
            // The integer Random.Range excludes its upper bound, so each frame has a 1 in
            // helicopterFrequency chance; 100 gives 1 percent. For the same reason helicopterMaxZ
            // itself is never picked.
            if (Random.Range(0, helicopterFrequency) == 0)
            {
                helicopter.transform.position = new Vector3(helicopterStartX, helicopterHeight, Random.Range(helicopterMinZ, helicopterMaxZ));
                helicopterFlying = true;
            }
        }
    }
}
