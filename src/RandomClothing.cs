/*
 * On Awake, gives the Peep on this object random colours: skin, hair and shoes are picked from the
 * arrays, which must be non-empty, while bodyColour and pantColour are random opaque RGB.
 */
using UnityEngine;

public class RandomClothing : MonoBehaviour
{
    public Color[] skins;
    public Color[] hairs;
    public Color[] shoes;
    void Awake()
    {
        Peep p = GetComponent<Peep>();
        p.peepColour = skins[Random.Range(0, skins.Length)];
        p.hairColour = hairs[Random.Range(0, hairs.Length)];
        p.bodyColour = new Color(Random.Range(0, 256) / 256f, Random.Range(0, 256) / 256f, Random.Range(0, 256) / 256f, 1f);
        p.pantColour = new Color(Random.Range(0, 256) / 256f, Random.Range(0, 256) / 256f, Random.Range(0, 256) / 256f, 1f);
        p.shoeColour = shoes[Random.Range(0, shoes.Length)];
    }
}
