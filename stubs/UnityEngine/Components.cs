// Stand-in for the Unity engine, written from the calls in src/: components, values and the engine's statics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new(0f, 0f);
        public static Vector2 up => new(0f, 1f);
        public static Vector2 down => new(0f, -1f);
        public static Vector2 left => new(-1f, 0f);
        public static Vector2 right => new(1f, 0f);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
        public static Color black => new(0f, 0f, 0f);
        public static Color white => new(1f, 1f, 1f);
        public override string ToString() => $"({r:F2}, {g:F2}, {b:F2})";
    }

    public class SerializeField : Attribute { }

    /// <summary>
    /// Escape is the only key here, so "key" with any other name fails to parse; Unity's KeyCode
    /// covers the whole keyboard.
    /// </summary>
    public enum KeyCode { Escape }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.Active().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float halfHeight = orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(transform.position.x + (2f * point.x / Screen.width - 1f) * halfWidth,
                transform.position.y + (2f * point.y / Screen.height - 1f) * halfHeight, point.z);
        }
    }

    /// <summary>The speaker's stand-in: it writes the name of each clip it plays.</summary>
    public class AudioSource : Component
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && !mute) Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>The force acts over one physics step of 0.02 s on a mass of 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 800 by 600, whereas in Unity these values follow the real window.
        /// </summary>
        public static int width = 800, height = 600;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        /// <summary>
        /// Returns the held value at once, without the smoothing Unity's GetAxis applies.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.axes.GetValueOrDefault(axisName);
    }

    public static class Resources
    {
        /// <summary>Finds a file of that name, with any extension, in the Resources folder beside the program.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Only checks that a file exists and returns an empty object carrying the name, where
            // Unity loads the asset's data.
            return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new T { name = path } : null;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static void Quit() => Engine.quitting = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame; a scene that nothing registered is an error.</summary>
        public static void LoadScene(string sceneName) =>
            Engine.next = Engine.scenes.ContainsKey(sceneName) ? sceneName : throw new ArgumentException($"Scene '{sceneName}' is not in the build");
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        /// <summary>
        /// A plain delegate called directly, where Unity's onClick is a ButtonClickedEvent used
        /// through AddListener.
        /// </summary>
        public Action onClick;
    }
}
