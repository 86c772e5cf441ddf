/*
 * Builds name-to-icon and name-to-description lookups from three parallel arrays at Start, for
 * lookups by item name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Itemizer : MonoBehaviour
{
    public string[] names;
    public string[] descriptions;
    public Texture[] textures;

    private Dictionary<string, Texture> textureDictionary;
    private Dictionary<string, string> descriptionDictionary;

    void Start()
    {
        textureDictionary = new Dictionary<string, Texture>();
        descriptionDictionary = new Dictionary<string, string>();
        // The arrays are matched by index, so textures and descriptions must be at least as long
        // as names. A repeated name makes Add throw.
        for (int i=0; i < names.Length; i++)
        {
            textureDictionary.Add(names[i], textures[i]);
            descriptionDictionary.Add(names[i], descriptions[i]);
        }
    }

    public Texture GetIcon(string name)
    {
        // An unknown name throws KeyNotFoundException, and a call before Start finds no
        // dictionary.
        return textureDictionary[name];
    }

    public string GetDescription(string name)
    {
        return descriptionDictionary[name];
    }
}
