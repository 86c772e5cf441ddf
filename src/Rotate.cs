/*
 * Spins this object about axes at rate degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float rate = 0.25f;
    public Vector3 axes = new Vector3(0, 1, 0);
    private void Update()
    {
        transform.Rotate(axes, rate * Time.deltaTime);
    }
}
