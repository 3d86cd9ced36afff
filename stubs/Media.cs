// Stand-ins for Unity's UI, sound, animation and editor drawing (UnityEngine, UnityEngine.UI): plain
// holders of what the scripts set, with no rendering or sound. Sprites are blank placeholders.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Remembers the last trigger set; no animation is played.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public struct Color
    {
        public static Color green => new Color();
    }

    /// <summary>Editor-only drawing: nothing happens.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawRay(Ray ray) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
        public Sprite sprite;
        public void SetNativeSize() { }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
