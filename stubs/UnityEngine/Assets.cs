// Stand-in for Unity's engine (UnityEngine): Resources, assets, sound and animation. Unwritten
// content is a blank placeholder named after its path; text assets are read from real files.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (!loaded.TryGetValue((type, path), out Object asset))
            {
                asset = Create(path, type);
                loaded[(type, path)] = asset;
            }
            return Object.IsNull(asset) ? null : asset;
        }

        private static Object Create(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // A GameObject or other asset at any path comes back as a blank named object, where
            // Unity's Resources.Load gives null when nothing is at the path; only a text asset
            // with no file gives null here.
            if (type == typeof(GameObject))
            {
                return new GameObject(name, true);
            }
            if (type == typeof(TextAsset))
            {
                foreach (string extension in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file))
                    {
                        return new TextAsset(File.ReadAllText(file)) { name = name };
                    }
                }
                return null;
            }
            return Blank(type, name);
        }

        internal static Object Blank(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static void Clear() { loaded.Clear(); }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, so the sprite has no bounds or pivot, unlike Unity's
        /// Sprite.Create.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, where Unity turns it false once the clip has finished.
        /// </summary>
        public void Play() { isPlaying = clip != null; }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) { isPlaying = clip != null; }
    }

    public class Camera : Behaviour { }

    /// <summary>Legacy animation: records what it was told to play; nothing moves.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState { name = name };
                    states[name] = state;
                }
                return state;
            }
        }

        public bool Play() { isPlaying = true; return true; }

        public void Stop() { isPlaying = false; }

        public void Sample() { }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }
    }

    /// <summary>
    /// Plays a state by name; its normalized time climbs from the time given by one per second,
    /// as a one-second clip would.
    /// </summary>
    public class Animator : Behaviour
    {
        private string state;
        private float startTime;
        private float startNormalized;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            startTime = Time.time;
            startNormalized = normalizedTime;
        }

        public void Play(string stateName) { Play(stateName, 0, 0); }

        /// <summary>Triggers do nothing: no controller's transitions are written.</summary>
        public void SetTrigger(string name) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state == null ? 0 : startNormalized + Time.time - startTime);
        }
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime) { this.normalizedTime = normalizedTime; }

        public float normalizedTime { get; }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>A blank sprite of the name asked for.</summary>
        public Sprite GetSprite(string name)
        {
            // An unknown name still gives a sprite here, where Unity's SpriteAtlas.GetSprite gives
            // null.
            return (Sprite)Resources.Blank(typeof(Sprite), name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted and true is returned, where Unity returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
