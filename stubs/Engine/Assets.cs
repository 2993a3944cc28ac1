// Stand-in for the game engine (UnityEngine): assets, Resources, renderers, audio, physics bodies
// (values only, no simulation), attributes and the WWW web call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>
        /// Stand-in only: puts an asset under a path. A GameObject leaves the scene and outlives scene loads.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject tGameObject)
            {
                tGameObject.isAsset = true;
                EngineHost.roots.Remove(tGameObject);
            }
            _assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return _assets.TryGetValue(path, out Object tAsset) ? tAsset as T : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return _assets.Where(p => p.Key.StartsWith(path + "/") && p.Value is T).Select(p => (T)p.Value).ToArray();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; }
        public float pixelsPerUnit { get; }

        /// <summary>
        /// A blank placeholder: a name and a size.
        /// </summary>
        public Sprite(string name, float width, float height, float pixelsPerUnit = 100f)
        {
            this.name = name;
            rect = new Rect(0f, 0f, width, height);
            this.pixelsPerUnit = pixelsPerUnit;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Collider2D : Behaviour
    {
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Does the HTTP GET at once; done when created.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

        public string text { get; }
        public string error { get; }

        public WWW(string url)
        {
            try
            {
                text = _client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>Stand-in only: the answer is read in the constructor, so nothing is left to release.</summary>
        public void Dispose() { }
    }
}
