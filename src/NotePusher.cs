/*
 * Moves the object along direction at speed units per second in its local space.
 */
using UnityEngine;

public class NotePusher : MonoBehaviour
{
    public float speed;
    public Vector3 direction;

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);
    }
}
