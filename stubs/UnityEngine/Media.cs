/*
 * Stands in for Unity's assets, renderers, sound, particles, animator and immediate-mode GUI.
 * Nothing is drawn or heard: sounds and particle bursts are reported on standard output, and the
 * GUI keeps what each frame drew for the host to show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        float playingUntil = -1;

        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying => Time.time < playingUntil;

        public void Play()
        {
            playingUntil = Time.time + clip.length;
            Report(clip, volume);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Report(clip, volume);

        static void Report(AudioClip clip, float volume) => Console.WriteLine("sound " + clip.name + " " + volume.ToString(CultureInfo.InvariantCulture));
    }

    public class ParticleSystem : Component
    {
        float size, speed;

        public MainModule main => new MainModule(this);

        public void Play() => Console.WriteLine("particles " + name);

        // No particles are emitted here, so there are none to stop or clear.
        public void Stop() { }

        public void Clear() { }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float startSize { get => system.size; set => system.size = value; }

            public float startSpeed { get => system.speed; set => system.speed = value; }
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value) => bools[name] = value;

        // Unity's default: an animator forgets its parameters when its object is deactivated.
        internal override void Live(bool live)
        {
            if (!live)
            {
                bools.Clear();
            }
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        float shown = 1;

        /// <summary>Kept within 0 and 1, as Unity keeps it, so that a fade ends on exactly 0 or 1.</summary>
        public float alpha
        {
            get => shown;
            set => shown = Mathf.Clamp01(value);
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        /// <summary>What OnGUI drew in the last frame, a line an item.</summary>
        public static readonly List<string> drawn = new List<string>();

        public static Color color { get; set; } = Color.white;

        public static int depth { get; set; }

        public static void Label(Rect position, string text, GUIStyle style) => drawn.Add("label " + text);

        public static void DrawTexture(Rect position, Texture image) => drawn.Add("texture " + image.name + " " + color);
    }
}
