/*
 * Moves the object fallSpeed units along its local y every frame, so a negative value moves it
 * down. It destroys itself once more than fuse seconds have passed.
 */
using UnityEngine;

public class Faller : MonoBehaviour
{
    public float fallSpeed;
    public float fuse;
    
    private float timeTaken;
    private Vector3 direction;

    void Start()
    {
        direction = new Vector3(0f, fallSpeed, 0f);       
    }

    void Update()
    {
        // The step is per frame and not scaled by frame time, so the speed depends on frame rate.
        transform.Translate(direction);
        if (timeTaken > fuse)
        {
            Destroy(gameObject);
        }
        timeTaken += Time.deltaTime;
    }
}
