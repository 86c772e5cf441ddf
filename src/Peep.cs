using UnityEngine;

public class Peep : MonoBehaviour {
    /// <summary>
    /// When set, Start skips caching and colouring every renderer, and Update toggles only the two
    /// base peep objects, leaving the clothing objects untouched.
    /// </summary>
    public bool ignoreClothes;
    public GameObject peepLeft;
    public GameObject hairLeft;
    public GameObject bodyLeft;
    public GameObject pantLeft;
    public GameObject shoeLeft;
    public GameObject beardLeft;
    public GameObject peepRight;
    public GameObject hairRight;
    public GameObject bodyRight;
    public GameObject pantRight;
    public GameObject shoeRight;
    public GameObject beardRight;

    public Color peepColour;
    public Color hairColour;
    public Color bodyColour;
    public Color pantColour;
    public Color shoeColour;
    public Color beardColour;

    /// <summary>
    /// Facing value supplied through SetDir: values above 4 select the left-hand set, values below
    /// 4 select the right-hand set, and 4 itself selects neither.
    /// </summary>
    private int dir;
    /// <summary>
    /// Direction applied on the previous frame, so Update toggles objects only when the facing
    /// changes.
    /// </summary>
    private int lastDir;

    MeshRenderer peepLeftMesh;
    MeshRenderer hairLeftMesh;
    MeshRenderer bodyLeftMesh;
    MeshRenderer pantLeftMesh;
    MeshRenderer shoeLeftMesh;
    MeshRenderer beardLeftMesh;

    MeshRenderer peepRightMesh;
    MeshRenderer hairRightMesh;
    MeshRenderer bodyRightMesh;
    MeshRenderer pantRightMesh;
    MeshRenderer shoeRightMesh;
    MeshRenderer beardRightMesh;

    // Use this for initialization
    void Start () {
        // Each part's left and right renderers are cached before its setter runs, because the
        // setter writes to both of them.
        if (!ignoreClothes) {
            peepLeftMesh = peepLeft.GetComponent<MeshRenderer>();
            peepRightMesh = peepRight.GetComponent<MeshRenderer>();
            SetPeepColour(peepColour);

            hairLeftMesh = hairLeft.GetComponent<MeshRenderer>();
            hairRightMesh = hairRight.GetComponent<MeshRenderer>();
            SetHairColour(hairColour);

            bodyLeftMesh = bodyLeft.GetComponent<MeshRenderer>();
            bodyRightMesh = bodyRight.GetComponent<MeshRenderer>();
            SetBodyColour(bodyColour);

            pantLeftMesh = pantLeft.GetComponent<MeshRenderer>();
            pantRightMesh = pantRight.GetComponent<MeshRenderer>();
            SetPantColour(pantColour);

            shoeLeftMesh = shoeLeft.GetComponent<MeshRenderer>();
            shoeRightMesh = shoeRight.GetComponent<MeshRenderer>();
            SetShoeColour(shoeColour);

            // Beards are optional: both objects must be assigned, otherwise the beard renderers
            // stay uncached and the beard colour is not applied.
            if (beardLeft && beardRight) {
                beardLeftMesh = beardLeft.GetComponent<MeshRenderer>();
                beardRightMesh = beardRight.GetComponent<MeshRenderer>();
                SetBeardColour(beardColour);
            }
        }
        // Setting -1 makes the first Update differ from dir, which defaults to 0, so that first
        // frame shows the right-hand set (0 < 4).
        lastDir = -1;
    }
	
	// Update is called once per frame
	void Update () {
		// Skipping unchanged directions avoids calling SetActive on every object each frame.
		if (dir != lastDir) {
            if (dir > 4) {
                peepLeft.SetActive(true);
                peepRight.SetActive(false);

                if (!ignoreClothes) {
                    hairLeft.SetActive(true);
                    bodyLeft.SetActive(true);
                    pantLeft.SetActive(true);
                    shoeLeft.SetActive(true);
                    if (beardLeft) {
                        beardLeft.SetActive(true);
                    }

                    hairRight.SetActive(false);
                    bodyRight.SetActive(false);
                    pantRight.SetActive(false);
                    shoeRight.SetActive(false);
                    if (beardRight) {
                        beardRight.SetActive(false);
                    }
                }
            }
            // This is a separate check rather than an else, so dir == 4 falls through both
            // branches and keeps whichever side was last shown.
            if (dir < 4) {
                peepLeft.SetActive(false);
                peepRight.SetActive(true);

                if (!ignoreClothes) {
                    hairLeft.SetActive(false);
                    bodyLeft.SetActive(false);
                    pantLeft.SetActive(false);
                    shoeLeft.SetActive(false);
                    if (beardLeft) {
                        beardLeft.SetActive(false);
                    }

                    hairRight.SetActive(true);
                    bodyRight.SetActive(true);
                    pantRight.SetActive(true);
                    shoeRight.SetActive(true);
                    if (beardRight) {
                        beardRight.SetActive(true);
                    }
                }
            }
        }

        // Recorded even when nothing was toggled, e.g. dir 4 after 6 stores 4, so a later return
        // to 6 counts as a change and is applied again.
        lastDir = dir;
    }

    public void SetDir(int dir)
    {
        // Only stores the value; the visible switch happens in the next Update.
        this.dir = dir;
    }

    public void SetPeepColour(Color peepColour)
    {
        this.peepColour = peepColour;
        // Both sides get the colour so it survives a direction switch; Renderer.material gives
        // each renderer its own material instance, so other peeps sharing the asset keep their
        // colour.
        peepLeftMesh.material.color = this.peepColour;
        peepRightMesh.material.color = this.peepColour;
    }

    public void SetHairColour(Color hairColour)
    {
        this.hairColour = hairColour;
        hairLeftMesh.material.color = this.hairColour;
        hairRightMesh.material.color = this.hairColour;
    }

    public void SetBodyColour(Color bodyColour)
    {
        this.bodyColour = bodyColour;
        bodyLeftMesh.material.color = this.bodyColour;
        bodyRightMesh.material.color = this.bodyColour;
    }

    public void SetPantColour(Color pantColour)
    {
        this.pantColour = pantColour;
        pantLeftMesh.material.color = this.pantColour;
        pantRightMesh.material.color = this.pantColour;
    }

    public void SetShoeColour(Color shoeColour)
    {
        this.shoeColour = shoeColour;
        shoeLeftMesh.material.color = this.shoeColour;
        shoeRightMesh.material.color = this.shoeColour;
    }

    public void SetBeardColour(Color beardColour)
    {
        this.beardColour = beardColour;
        // Like the other setters, this relies on renderers cached in Start, which for beards
        // happens only when both beard objects exist.
        beardLeftMesh.material.color = this.beardColour;
        beardRightMesh.material.color = this.beardColour;
    }
}
