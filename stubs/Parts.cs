// Stand-in for the Unity engine (not Unity itself): sound, particles, lights, renderers, assets,
// logging, scenes and UI, written from what the scripts in src/ call. Assets are blank
// placeholders with a name.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Reports each clip played to the host.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            isPlaying = true;
            Engine.Out.WriteLine("sound: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Material
    {
        public Color color = Color.white;
        internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        }
    }

    /// <summary>
    /// Each renderer has a material of its own.
    /// </summary>
    public class Renderer : Component
    {
        Material own;

        public Material material
        {
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }

        internal override Component Clone()
        {
            var r = (Renderer)base.Clone();
            r.own = new Material { color = material.color, offsets = new Dictionary<string, Vector2>(material.offsets) };
            return r;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Out.WriteLine("log: " + message);
        }

        /// <summary>
        /// Prints the first line, without a stack trace.
        /// </summary>
        public static void LogError(object message)
        {
            Engine.Out.WriteLine("error: " + message.ToString().Split('\n')[0].Trim());
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quit();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame, the scene that the host registered under that name replaces
        /// this one.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Color color = Color.white;
        public Texture texture;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// The host types into the focused field.
    /// </summary>
    public class InputField : Behaviour
    {
        public string text = "";
        public bool interactable = true;
        bool selected;

        public bool isFocused
        {
            get { return selected && interactable && isActiveAndEnabled; }
        }

        public void Select()
        {
            selected = true;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
