using UnityEngine;

// This script cycles through the graphic portions of the texture, by scrolling the image
public class CycleUV : MonoBehaviour
{
    public int xSegments;
    public int ySegments;
    public float interval;
    
    private int u;
    private int v;
    private float time;
    private float uActual;
    private float vActual;
    private float xDivision;
    private float yDivision;
    private Material mat;

    void Start()
    {

        mat = GetComponent<Renderer>().material;
        mat.SetTextureOffset("_MainTex", Vector2.zero);
        // A segment count of zero or less is clamped to 1, which keeps the divisions finite.
        if (xSegments <= 0)
        {
            xSegments = 1;
        }
        if (ySegments <= 0)
        {
            ySegments = 1;
        }
        xDivision = 1f / xSegments;
        yDivision = 1f / ySegments;
    }

    void Update()
    {
        // Time steps by the frame time, so interval is in seconds.
        time += Time.deltaTime;
        if (time >= interval)
        {
            time = 0f;
            // u moves first, and v only advances when u wraps. With 4×2 segments the order is
            // (0,0),(1,0),(2,0),(3,0),(0,1) and so on; with one column, u wraps at once and v moves.
            if (xSegments > 1 || ySegments > 1)
            {
                u++;
                if (u >= xSegments)
                {
                    u = 0;
                    if (ySegments > 1)
                    {
                        v++;
                        if (v >= ySegments)
                        {
                            v = 0;
                        }
                    }
                }
            }
            mat.SetTextureOffset("_MainTex", new Vector2(u*xDivision, v*yDivision));
        }
    }
}
