// Stand-in for Unity's host services (UnityEngine): time, screen, camera, input, application,
// log, PlayerPrefs, audio, sprites and GUI, as shared/design.md describes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            // A fixed 0.02 seconds a frame, where Unity reports how long each frame really took.
            get { return 0.02f; }
        }
    }

    public static class Screen
    {
        public const int width = 800;
        public const int height = 480;
    }

    // Orthographic: the screen's height spans twice orthographicSize world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera wins whatever its tag, while Unity only returns a camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Player.objects.SelectMany(o => o.components).OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); }
        }

        private float pixelsPerUnit
        {
            get { return Screen.height / (2 * orthographicSize); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2) / pixelsPerUnit, eye.y + (position.y - Screen.height / 2) / pixelsPerUnit, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) * pixelsPerUnit + Screen.width / 2, (position.y - eye.y) * pixelsPerUnit + Screen.height / 2, position.z - eye.z);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    // Android: touches only, no mouse attached.
    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static Vector3 mousePosition
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string loadedLevelName { get; internal set; }

        // The level loads at the end of the frame.
        public static void LoadLevel(string name)
        {
            Player.levelToLoad = name;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }
    }

    // Kept in memory for the process.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out object value) && value is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object value) && value is float f ? f : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class AudioClip : Object
    {
    }

    // The loudspeaker is standard output.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Stays true after Play until Stop is called, while Unity clears it once the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip != null)
            {
                isPlaying = true;
                Console.WriteLine("sound: " + clip.name);
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // Keeps colour and depth; draws nowhere.
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
