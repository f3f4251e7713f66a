// Stand-in for the Unity engine (not the engine itself): the modules that the game's scripts call,
// each with only the members that they use. Nothing is drawn or heard; values are kept for reading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return 1f / 60; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Application
    {
        public static int targetFrameRate;
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "drawing-puzzles");

        // A folder of the user's; tests point it elsewhere.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        // No browser here: the address is printed.
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in a file under persistentDataPath, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if(path != file)
            {
                file = path;
                values = new Dictionary<string, string>();
                if(File.Exists(path))
                {
                    foreach(string line in File.ReadAllLines(path))
                    {
                        string[] kv = line.Split('\t');
                        values[kv[0]] = kv[1];
                    }
                }
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            Write();
        }

        static void Write()
        {
            List<string> lines = new List<string>();
            foreach(KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key)
        {
            string v;
            return Values().TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;
        }

        public static float GetFloat(string key)
        {
            string v;
            return Values().TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void DeleteAll()
        {
            Values().Clear();
            Write();
        }
    }

    // No art ships: each load gives a blank asset named by its path.
    public static class Resources
    {
        // One asset a path and type, shared by every load, as the engine keeps them.
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object, new()
        {
            if(!loaded.TryGetValue(typeof(T) + path, out Object asset)) loaded[typeof(T) + path] = asset = new T { name = path };
            return (T)asset;
        }

        public static void UnloadAsset(Object asset) {}
    }

    public class Sprite : Object {}
    public class AudioClip : Object {}

    public class SpriteRenderer : Component { public Sprite sprite; }
    public class TextMesh : Component { public string text; }
    public class RectTransform : Component { public Vector2 sizeDelta; }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    public class AnimationState
    {
        public float speed = 1, time;
    }

    // Nothing is animated: each clip keeps the state that the scripts set.
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states;

        public AnimationState this[string clip]
        {
            get
            {
                if(states == null) states = new Dictionary<string, AnimationState>();
                if(!states.ContainsKey(clip)) states[clip] = new AnimationState();
                return states[clip];
            }
        }

        public void Play(string clip) { this[clip].time = 0; }
    }

    // Nothing is heard: the source keeps what it plays and how loud.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float volume = 1;
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) {}
    }

    // One screen unit is one world unit.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach(GameObject go in PlayerLoop.Objects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if(c != null) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour {}

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        // The collider of an active object whose box holds the point.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach(GameObject go in PlayerLoop.Objects())
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                Vector3 p = go.transform.position;
                if(box != null && Math.Abs(point.x - p.x) <= box.size.x / 2 && Math.Abs(point.y - p.y) <= box.size.y / 2) return box;
            }
            return null;
        }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The touches of this frame, handed in by PlayerLoop.Frame.
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }
}

// Named by a using directive alone; nothing of it is called.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager {}
}
