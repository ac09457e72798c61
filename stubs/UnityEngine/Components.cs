// A plain stand-in for the Unity engine: the animator, sound, resources, cameras, colliders and plain
// assets that the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // A state's normalizedTime rises by one each second of game time. A trigger names the state that
    // follows when the current one ends; a state reached by a trigger gives way to "Empty" when it ends.
    public class Animator : Behaviour
    {
        string state = "Empty", trigger;
        float time;
        bool byTrigger;

        public void Play(string stateName, int layer = -1) { state = stateName; time = 0; byTrigger = false; }
        public void SetTrigger(string name) { trigger = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state, time); }

        internal void Advance(float deltaTime)
        {
            time += deltaTime;
            if (time < 1) return;
            if (trigger != null) { state = trigger; trigger = null; time = 0; byTrigger = true; }
            else if (byTrigger) { state = "Empty"; time = 0; byTrigger = false; }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public readonly float normalizedTime;
        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) { return state == name; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        float startedAt;

        void Awake() { if (playOnAwake && clip != null) Play(); }
        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); } }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // Assets are files under Resources/ beside the build, asked for by path without extension: a WAV file
    // gives an AudioClip, any other file a TextAsset.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object asset)) return asset;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.EndsWith(".wav")) {
                byte[] wav = File.ReadAllBytes(file);
                // Length is the data chunk's size over the byte rate in the format chunk.
                asset = new AudioClip { name = Path.GetFileName(path), length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) };
            } else {
                asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return cache[path] = asset;
        }

        public static void UnloadUnusedAssets() { cache.Clear(); }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    // A sphere of its radius around its object.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
