// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, logging, prefs,
// cameras, renderers, audio, animation, GUI buttons and Ping, written from what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static float s_delta, s_time, s_unscaledTime;
        internal static bool s_inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        /// <summary>Scaled by timeScale; inside FixedUpdate, the fixed step.</summary>
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_delta; } }
        public static float time { get { return s_time; } }
        public static float unscaledTime { get { return s_unscaledTime; } }

        internal static void Reset()
        {
            s_delta = s_time = s_unscaledTime = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_delta = dt * timeScale;
            s_time += s_delta;
            s_unscaledTime += dt;
        }
    }

    public enum KeyCode { None = 0, Space = 32, Escape = 27, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        internal static Vector3 s_mouse;
        internal static bool s_held, s_pressed, s_released;
        static bool s_down, s_up, s_button;

        public static Vector3 mousePosition { get { return s_mouse; } }

        internal static void Reset() { s_mouse = Vector3.zero; s_held = s_pressed = s_released = s_down = s_up = s_button = false; }

        internal static void BeginFrame()
        {
            s_down = s_pressed;
            s_up = s_released;
            s_button = s_held;
            s_pressed = s_released = false;
        }

        /// <summary>
        /// Only button 0 and KeyCode.Mouse0 are ever reported, from the state BeginFrame latched.
        /// Other mouse buttons and every keyboard key read false in this stub, unlike Unity, which
        /// reports them all.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
        public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 && s_button; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 && s_down; }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 && s_up; }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static string s_loadedLevelName = string.Empty;
        internal static NetworkReachability s_reachability;

        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static NetworkReachability internetReachability { get { return s_reachability; } }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
    }

    public static class Debug
    {
        static void Write(string line)
        {
            EngineHost.Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(message?.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }

        public static void LogError(object message)
        {
            Write("Error: " + message);
            EngineHost.Errors.Add(message?.ToString());
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { return s_prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_prefs[key] = value; }
        public static void SetFloat(string key, float value) { s_prefs[key] = value; }
        public static void SetString(string key, string value) { s_prefs[key] = value; }
        public static bool HasKey(string key) { return s_prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { s_prefs.Remove(key); }
        public static void DeleteAll() { s_prefs.Clear(); }
        /// <summary>
        /// Does nothing here: prefs live only in the static dictionary for the life of the process,
        /// unlike Unity, which writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 384f;
        public float farClipPlane = 1000f;

        static IEnumerable<Camera> Enabled()
        {
            return Engine.LiveComponents().OfType<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy);
        }

        public static Camera main { get { return Enabled().FirstOrDefault(c => c.tag == "MainCamera"); } }
        public static Camera[] allCameras { get { return Enabled().ToArray(); } }

        /// <summary>One unit a pixel, the screen's centre at the camera's x and y; rays along +z.</summary>
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            // orthographic and orthographicSize are ignored in this stub, unlike Unity, whose ray
            // follows the camera's projection.
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + pixel.x - Screen.width / 2f, p.y + pixel.y - Screen.height / 2f, p.z), Vector3.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 pixel)
        {
            Ray r = ScreenPointToRay(pixel);
            return r.origin + Vector3.forward * pixel.z;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag in this stub; unlike Unity, no particles are emitted.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    /// <summary>Plays in real time: isPlaying holds for the clip's length unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        float m_until = -1f;

        public bool isPlaying { get { return m_until >= 0 && (loop || Time.unscaledTime < m_until); } }

        public void Play() { m_until = Time.unscaledTime + (clip != null ? clip.length : 0f); }
        public void Stop() { m_until = -1f; }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            m_until = Math.Max(m_until, Time.unscaledTime + oneShot.length);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>Legacy animation: isPlaying holds for the clip's length.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        float m_until = -1f;

        public bool isPlaying { get { return clip != null && m_until >= 0 && Time.time < m_until; } }
        public bool Play() { if (clip == null) return false; m_until = Time.time + clip.length; return true; }
        public void Stop() { m_until = -1f; }
    }

    public static class GUI
    {
        /// <summary>True when button 0 is released inside the rect (GUI y counts from the top).</summary>
        public static bool Button(Rect position, string text)
        {
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, where the operation finishes over later frames.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public static class Resources
    {
        /// <summary>
        /// Unloads nothing in this stub, unlike Unity, which frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    /// <summary>
    /// A real ICMP echo through .NET's Ping. The environment variable UNITY_PING_ADDRESS, where set,
    /// replaces the address asked for (e.g. 127.0.0.1 to stay on this machine).
    /// </summary>
    public sealed class Ping
    {
        readonly Task<System.Net.NetworkInformation.PingReply> m_reply;

        public Ping(string address)
        {
            ip = Environment.GetEnvironmentVariable("UNITY_PING_ADDRESS") ?? address;
            m_reply = Task.Run(() => new System.Net.NetworkInformation.Ping().SendPingAsync(ip, 2000));
        }

        public string ip { get; private set; }
        public bool isDone { get { return m_reply.IsCompleted; } }

        /// <summary>The round trip in milliseconds, or -1 when it failed.</summary>
        public int time
        {
            get
            {
                if (!m_reply.IsCompletedSuccessfully || m_reply.Result.Status != System.Net.NetworkInformation.IPStatus.Success) return -1;
                return (int)m_reply.Result.RoundtripTime;
            }
        }
    }
}
