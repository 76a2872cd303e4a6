/*
 * Part of the engine stand-in: audio, the Animator's parameters, renderers and materials, cameras
 * with their image effects, and Gizmos, which note what is drawn.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    // Plays until Stop, or until its clip has played out unless it loops; time runs in real
    // seconds unless AudioListener.pause.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0f;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;

        internal void Advance(float seconds)
        {
            if (!isPlaying || AudioListener.pause) return;
            time += seconds;
            if (clip && time >= clip.length)
            {
                if (loop) time -= clip.length;
                else
                {
                    time = clip.length;
                    isPlaying = false;
                }
            }
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// A trigger is stored as a true bool and stays set until it is overwritten, so GetBool
        /// reads it as true. Unity resets a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Unity's Material has no constructor taking a name string; it is built from a Shader or
        /// from another Material.
        /// </summary>
        public Material(string name) => this.name = name;

        public void SetTextureOffset(string name, Vector2 value) => values[name] = value;
        public Vector2 GetTextureOffset(string name) => values.TryGetValue(name, out object v) ? (Vector2)v : Vector2.zero;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0f;
        public override string ToString() => name + string.Concat(values.Select(v => " " + v.Key + "=" + v.Value));
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        public Material material
        {
            get => ownMaterial ??= new Material(name);
            set => ownMaterial = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class RenderTexture : Object
    {
        public RenderTexture source { get; internal set; }
        public Material material { get; internal set; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Blit only records the source and the material on dest and draws nothing, whereas Unity
        /// renders the source through the material into dest.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat = null)
        {
            dest.source = source;
            dest.material = mat;
        }
    }

    // Each frame the camera's image passes from frame to output through OnRenderImage.
    public class Camera : Behaviour
    {
        internal readonly RenderTexture frame = new RenderTexture();
        public readonly RenderTexture output = new RenderTexture();

        public static Camera main =>
            Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public static class Gizmos
    {
        public static readonly List<(string shape, Color color, Vector3 a, Vector3 b, float radius)> drawn = new List<(string, Color, Vector3, Vector3, float)>();
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(("line", color, from, to, 0f));
        public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add(("sphere", color, center, center, radius));
    }
}
