/*
 * Registers each scene's builder with the Engine by name, so Engine.Load can build it. Splash,
 * Menu and Credits are built here, Loading inline, and Game by Game.Build. The public factories
 * below are shared with Game through using static.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code in the plainest layout that lets each job run. Art and sounds are
/// blank placeholders named after what they stand for.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Loading", () => Make("Loading").AddComponent<LoadingHandler>());
        Engine.RegisterScene("Game", Game.Build);
        Engine.RegisterScene("Credits", Credits);
    }

    static void Splash()
    {
        Transform canvas = Make("Canvas").transform;
        Make("Splash").AddComponent<SplashHandler>().logo = Image("Logo", canvas);
    }

    static void Menu()
    {
        Transform canvas = Make("Canvas").transform;
        var menu = Make("Menu").AddComponent<MenuHandler>();
        Text("MenuText", canvas, "New game / Load game / Options / Quit");
        menu.selector = Image("Selector", canvas).rectTransform;
        menu.frog = Image("Frog", canvas).rectTransform;
        // Places the frog image 900 right and 100 down from its anchor.
        menu.frog.anchoredPosition = new Vector2(900, -100);
        menu.mrKorokov = Image("MrKorokovPortrait", canvas);
    }

    static void Credits()
    {
        Text("CreditsText", Make("Canvas").transform, "Thanks for playing");
        Make("Credits").AddComponent<CreditsHandler>();
    }

    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set first, then the world position, so x, y and z are world coordinates
        // even under a parent.
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Ui(string name, Transform parent)
    {
        // No position is set, so the element stays where its parent puts it by default.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    public static RawImage Image(string name, Transform parent)
    {
        RawImage image = Ui(name, parent).AddComponent<RawImage>();
        // The texture is named after the object, such as "Logo".
        image.texture = Tex(name);
        return image;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    public static Texture Tex(string name)
    {
        return new Texture { name = name };
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
