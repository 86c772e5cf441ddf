/*
 * Moves this object's local position back and forth along axes around where it stood at Start,
 * adding sin(angle) times offset on each axis. angle grows by rate per second and returns to its
 * starting value after a full 360-degree turn.
 */
using UnityEngine;

public class SinePos : MonoBehaviour
{
    /// <summary>
    /// Converts the degree-valued angle to radians for Mathf.Sin.
    /// </summary>
    public const float RAD_VALF = 0.017453292f;
    public float angle;
    public float rate = 1.0f;
    public float offset = 1.0f;
    public Vector3 axes;

    private float startX;
    private float startY;
    private float startZ;

    private float startAngle;
    // Start is called before the first frame update

    private void Start()
    {
        startX = transform.localPosition.x;
        startY = transform.localPosition.y;
        startZ = transform.localPosition.z;

        startAngle = angle;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = new Vector3(startX + Mathf.Sin(angle * RAD_VALF) * offset * axes.x, startY + Mathf.Sin(angle * RAD_VALF) * offset * axes.y, startZ + Mathf.Sin(angle * RAD_VALF) * offset * axes.z);
        angle += rate * Time.deltaTime;
        if(angle >= 360 + startAngle)
        {
            angle = startAngle;
        }
    }
}
