/*
 * Plays the game from typed commands. Run resets the Engine, registers the scenes and loads
 * Splash, then reads one command per line until input ends or the engine quits. Do turns each
 * command into changes to Input or Time and runs frames. After every line, Report prints the texts
 * that changed, using the shown dictionary kept across lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part: loads the Splash, runs frames from the lines a player types and prints what
/// the player would see and hear.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Engine.Reset();
        Engine.Out = output;
        Scenes.Register();
        Engine.Load("Splash");
        var shown = new Dictionary<TextMeshProUGUI, string>();
        // Texts print only when new or changed. Printing once before any command shows what Splash
        // displays as soon as it loads.
        Report(shown);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            // Empty entries are dropped, so extra spaces make no blank words and a blank line is
            // skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // A bad number, a missing argument, an unknown key name, or the ArgumentException
            // thrown for an unknown command or button prints "? " and the line, and the run goes
            // on.
            try
            {
                Do(words, line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                output.WriteLine("? " + line.Trim());
            }
            Report(shown);
        }
    }

    static void Do(string[] words, string line)
    {
        switch (words[0])
        {
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            case "fps":
                // For example, fps 50 gives 0.02 seconds a frame, the value Reset sets.
                Time.deltaTime = 1f / int.Parse(words[1]);
                break;
            case "press":
                // Every key named is held and pressed together, and Release keeps them for one
                // frame.
                foreach (string key in words.Skip(1))
                {
                    Input.held.Add(Enum.Parse<KeyCode>(key));
                }
                Input.pressed.UnionWith(Input.held);
                Release(1);
                break;
            case "hold":
                Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                Input.pressed.UnionWith(Input.held);
                Release(int.Parse(words[2]));
                break;
            case "click":
                // click x y takes an optional frame count, defaulting to 1, and uses mouse button
                // 0.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.mouseHeld[0] = Input.mousePressed[0] = true;
                Release(words.Length > 3 ? int.Parse(words[3]) : 1);
                break;
            case "button":
                // Looks up by object name, such as Bag or Use from the Game scene, calls its
                // listeners directly, then runs two frames.
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                if (button == null)
                {
                    throw new ArgumentException();
                }
                button.onClick.Invoke();
                Frames(2);
                break;
            case "type":
                // Appends the text after the five characters "type ". A bare "type" with a field
                // focused throws ArgumentOutOfRangeException, an ArgumentException, so "?" is
                // printed.
                InputField field = Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.isFocused);
                if (field != null)
                {
                    field.text += line.Substring(5);
                }
                Frames(1);
                break;
            case "look":
                Look(words.Length > 1 ? line.Substring(5) : null);
                break;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    /// The input set for the first of n frames goes on being held for the rest, then one frame
    /// passes with nothing held, so the next press is a new one.
    /// </summary>
    static void Release(int n)
    {
        // For hold with n = 3: one frame with the key pressed and held, two frames held only, then
        // one frame after Input.Clear, four frames in all.
        Frames(1);
        Input.pressed.Clear();
        Input.mousePressed[0] = false;
        Frames(n - 1);
        Input.Clear();
        Frames(1);
    }

    static void Frames(int n)
    {
        // Stops early once quit is set, so later commands run no frames.
        for (int i = 0; i < n && !Engine.quit; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Prints each text that appeared or changed since the last instruction.
    /// </summary>
    static void Report(Dictionary<TextMeshProUGUI, string> shown)
    {
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>(true))
        {
            // Dropping hidden or empty texts means one that reappears with the same words prints
            // again.
            if (!text.gameObject.activeInHierarchy || text.text.Length == 0)
            {
                shown.Remove(text);
            }
            else if (!shown.TryGetValue(text, out string before) || before != text.text)
            {
                shown[text] = text.text;
                Engine.Out.WriteLine(text.name + ": " + text.text.Replace("\n", " / "));
            }
        }
    }

    static void Look(string name)
    {
        if (name == null)
        {
            // Without a name, this lists the objects found by the call without the true argument,
            // unlike the named lookup below.
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
            {
                Engine.Out.WriteLine(t.name + " " + t.position);
            }
            return;
        }
        Transform[] all = Object.FindObjectsOfType<Transform>(true).Where(t => t.name == name).ToArray();
        // Several objects can share a name, such as the four FrogSpawn ones, so an active match is
        // preferred over an inactive one.
        Transform found = all.FirstOrDefault(t => t.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
        if (found == null)
        {
            Engine.Out.WriteLine("no " + name);
            return;
        }
        string state = name + ": " + (found.gameObject.activeInHierarchy ? "active" : "inactive") + " at " + found.position;
        if (found.localEulerAngles != Vector3.zero)
        {
            state += ", turned " + found.localEulerAngles;
        }
        RawImage image = found.GetComponent<RawImage>();
        if (image != null)
        {
            state += ", image " + image.color + " " + (image.texture ? image.texture.name : "none");
        }
        TextMeshProUGUI text = found.GetComponent<TextMeshProUGUI>();
        if (text != null)
        {
            state += ", text \"" + text.text.Replace("\n", " / ") + "\"";
        }
        Light light = found.GetComponent<Light>();
        if (light != null)
        {
            state += ", light " + light.color;
        }
        Renderer renderer = found.GetComponent<Renderer>();
        if (renderer != null)
        {
            state += ", colour " + renderer.material.color + " offset " + renderer.material.GetTextureOffset("_MainTex");
        }
        ParticleSystem particles = found.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            state += particles.isPlaying ? ", playing" : ", stopped";
        }
        Engine.Out.WriteLine(state);
    }
}
