/*
 * Stand-in of Unity's assets and the components that show or play them. There is no art here:
 * Resources.Load gives a blank placeholder named after its path, WWW a blank texture named after
 * its url. Materials keep colours by property name; AudioSource logs what it plays, and a clip
 * that does not loop ends after its length.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Resources
    {
        // A component comes on a new inactive object named after the path, outside the scene.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return (T)(Object)GameObject.Asset(path);
            }
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return (T)(Object)GameObject.Asset(path).AddComponent(typeof(T));
            }
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public class Texture : Object
    {
        public int width = 64;
        public int height = 64;
    }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect = new Rect(0, 0, 64, 64);

        internal Sprite() { }

        // Named after its texture.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material() { }

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;

        public Color GetColor(string propertyName)
        {
            Color c;
            colors.TryGetValue(propertyName, out c);
            return c;
        }
    }

    public class Renderer : Component
    {
        private Material own;
        public Material sharedMaterial;

        // The renderer's own copy, made on first use.
        public Material material
        {
            get
            {
                if (own == null)
                {
                    own = sharedMaterial = sharedMaterial == null ? new Material("Default-Material") : new Material(sharedMaterial);
                    own.name += " (Instance)";
                }
                return own;
            }
            set { own = sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    public class CanvasRenderer : Component { }

    public class ParticleSystem : Component { }

    // A blank placeholder: a few seconds of silence.
    public class AudioClip : Object
    {
        public float length => 3f;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;
        private double endsAt;                  // in unscaled time, as Unity's audio

        // A clip that does not loop ends once its length has passed.
        public bool isPlaying => playing && (loop || Time.rt < endsAt);

        public void Play()
        {
            playing = true;
            endsAt = Time.rt + (clip == null ? 0 : clip.length);
            Debug.Log("[audio] " + name + " plays " + (clip == null ? "nothing" : clip.name) + " loop=" + loop + " volume=" + volume.ToString(CultureInfo.InvariantCulture));
        }

        public void Stop()
        {
            playing = false;
            Debug.Log("[audio] " + name + " stops");
        }
    }

    // A download that is done from the next frame on.
    public class WWW
    {
        private int frame = Time.frameCount;
        private Texture2D tex;
        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
        }

        public bool isDone => Time.frameCount > frame;

        public Texture2D texture => tex == null ? tex = new Texture2D { name = url } : tex;

        // The download holds nothing native here; the texture taken stays valid.
        public void Dispose() { }
    }
}
