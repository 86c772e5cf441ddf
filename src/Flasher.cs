/*
 * Pulses the material's alpha around 0.5 with a sine wave in the given colour.
 */
using UnityEngine;

public class Flasher : MonoBehaviour
{
    public float flashAngle;
    public float flashSpeed;
    public float delta;
    public float red;
    public float green;
    public float blue;
    
    private MeshRenderer flashMesh;

    void Start()
    {
        flashMesh = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        flashAngle += flashSpeed;
        if (flashAngle > 360)
        {
            flashAngle -= 360f;
        }
        // Mathf.Sin takes radians. Alpha spans 0.5 plus or minus delta, so 0.25 gives 0.25 to
        // 0.75, and flashSpeed is added per frame, not per second.
        flashMesh.material.color = new Color(red, green, blue, 0.5f + Mathf.Sin(flashAngle)*delta);
    }
}
