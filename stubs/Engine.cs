// Stand-in for the Unity engine (not the engine itself): objects, the scene and the player loop,
// with only the members that the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute {}

    public class Object
    {
        public string name;
        internal bool destroyed;

        // Instantiate copies a GameObject, its children and their components into the scene's root.
        public static GameObject Instantiate(GameObject original)
        {
            return original.Clone(null, original.name + "(Clone)");
        }

        // Takes an object and its children out of the scene; a destroyed object equals null.
        public static void Destroy(Object obj)
        {
            // In this stub the object is destroyed and unlinked at once, unlike Unity, which
            // delays destruction until after the current Update loop.
            if(obj == null) return;
            obj.destroyed = true;
            if(obj is GameObject go)
            {
                go.transform.parent = null;
                GameObject.roots.Remove(go);
                foreach(Component c in go.components) c.destroyed = true;
                foreach(Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if(aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object obj) { return obj != null; }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            roots.Add(this);
        }

        /// <summary>
        /// Here only the flag is set, unlike Unity, which also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach(Component c in components)
            {
                if(c is T t) return t;
            }
            return null;
        }

        // Finds an active object by name, or by a path whose first part may stand anywhere.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach(GameObject go in PlayerLoop.Objects())
            {
                if(go.name != parts[0]) continue;
                Transform t = go.transform;
                for(int i = 1; i < parts.Length && t != null; i++)
                {
                    t = t.Find(parts[i]);
                    if(t != null && !t.gameObject.activeSelf) t = null;
                }
                if(t != null) return t.gameObject;
            }
            return null;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if(c is MonoBehaviour b) PlayerLoop.added.Add(b);
        }

        internal GameObject Clone(Transform parent, string cloneName)
        {
            GameObject go = new GameObject(cloneName);
            go.activeSelf = activeSelf;
            go.transform.parent = parent;
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            foreach(Component c in components) go.Attach(c.Copy());
            foreach(Transform child in transform.children) child.gameObject.Clone(go.transform, child.gameObject.name);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // localPosition is kept unchanged here, so the world position moves with the new
                // parent, unlike Unity's parent setter, which keeps the world position.
                if(parentTransform != null) parentTransform.children.Remove(this);
                else GameObject.roots.Remove(gameObject);
                parentTransform = value;
                if(value != null) value.children.Add(this);
                else GameObject.roots.Add(gameObject);
            }
        }

        // The parent's position plus localPosition.
        public Vector3 position
        {
            get
            {
                // Parent scale and rotation are ignored here, unlike Unity.
                if(parent == null) return localPosition;
                Vector3 p = parent.position;
                return new Vector3(p.x + localPosition.x, p.y + localPosition.y, p.z + localPosition.z);
            }
        }

        // Finds a child by name or path, whether active or not.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach(string part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if(t == null) return null;
            }
            return t;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // The engine's messages are private methods, found by name.
        internal void Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    // The player loop: the one part beyond the engine's surface, driven by the start and the tests.
    public static class PlayerLoop
    {
        internal static List<MonoBehaviour> added = new List<MonoBehaviour>();

        // Runs one frame with the touches handed in.
        public static void Frame(params Touch[] touches)
        {
            Input.touches = touches;
            List<MonoBehaviour> fresh = new List<MonoBehaviour>(added);
            added.Clear();
            // Awake for a new component waits for the next Frame here, unlike Unity, which calls
            // it within AddComponent on an active object. It also runs here even if the object is
            // inactive.
            foreach(MonoBehaviour b in fresh) if(b != null) b.Send("Awake");
            foreach(MonoBehaviour b in fresh) if(b != null) b.Send("Start");
            List<MonoBehaviour> live = Behaviours();
            foreach(MonoBehaviour b in live) if(b != null && b.enabled) b.Send("Update");
            foreach(MonoBehaviour b in live) if(b != null && b.enabled) b.Send("LateUpdate");
        }

        public static void Pause(bool pauseStatus)
        {
            foreach(MonoBehaviour b in Behaviours()) b.Send("OnApplicationPause", pauseStatus);
        }

        // Empties the scene.
        public static void Clear()
        {
            GameObject.roots.Clear();
            added.Clear();
            Input.touches = new Touch[0];
        }

        // Every active object, depth first.
        public static List<GameObject> Objects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach(GameObject root in GameObject.roots.ToArray()) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if(!go.activeSelf) return;
            list.Add(go);
            foreach(Transform child in go.transform.children) Collect(child.gameObject, list);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach(GameObject go in Objects())
            {
                foreach(Component c in go.components) if(c is MonoBehaviour b) list.Add(b);
            }
            return list;
        }
    }
}
