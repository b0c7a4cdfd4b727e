// Stand-in for the Unity engine (UnityEngine): time, input, audio, animation, rendering and the
// other engine services that the game's scripts call. What a person would hear is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s (about 0.0167) here. In Unity, deltaTime is the
        /// measured time of each frame.
        /// </summary>
        public const float frame = 1f / 60f;
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => frame * timeScale;
        public static float unscaledDeltaTime => frame;
    }

    public enum KeyCode { None, Space, Escape, A, D, E, S, W, LeftShift, LeftControl }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;
        internal static bool button, buttonDown, buttonUp;
        public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        static float Key(KeyCode key) => held.Contains(key) ? 1 : 0;
        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Key(KeyCode.D) - Key(KeyCode.A),
            "Vertical" => Key(KeyCode.W) - Key(KeyCode.S),
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException("Input axis " + axisName + " is not set up")
        };

        internal static void EndFrame()
        {
            held.ExceptWith(tapped);
            tapped.Clear();
            down.Clear();
            mouseX = mouseY = 0;
            buttonDown = buttonUp = false;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        internal static Texture2D texture;
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public static class Screen
    {
        public const int width = 1920, height = 1080;
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        // The enabled camera tagged MainCamera.
        public static Camera main => Host.scene.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        // Perspective projection: z is the depth in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
            Vector3 local = new Vector3((p.x - Screen.width / 2f) / (Screen.height / 2f) * half, (p.y - Screen.height / 2f) / (Screen.height / 2f) * half, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
    }

    public class ParticleSystem : Component { }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name == name;
    }

    // Keeps its parameters; triggers read back through GetBool as in the engine.
    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        internal string state = "";
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (clip) Console.WriteLine("sound: " + clip.name);
        }
        /// <summary>
        /// The delay is ignored and the sound starts at once, unlike Unity, which waits the given
        /// seconds.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip)
        {
            if (clip) Console.WriteLine("sound: " + clip.name);
        }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) ? (float)v : defaultValue;
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }
}
