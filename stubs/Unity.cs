// Stand-in for Unity (UnityEngine, UnityEngine.Events, UnityEngine.UI, UnityEngine.SceneManagement): no
// engine and no rendering, only objects, their components and hierarchy, and the scene loads and quit
// that the game's host drives. Members that the plugin calls, and what the other stand-ins need.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        // Every object made, oldest first; those before firstLive belong to a game that has quit.
        private static readonly List<Object> objects = new List<Object>();
        private static int firstLive;
        private bool destroyed;

        public Object()
        {
            Register();
        }

        public virtual string name { get; set; }

        /// <summary>Copies the whole GameObject of the original, its components and children each its own.</summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Component
        {
            GameObject copy = original.gameObject.Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            return copy.GetComponent<T>();
        }

        /// <summary>Takes the object out of the scene; a GameObject takes its components and children with it.</summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            (obj as GameObject)?.DestroyParts();
        }

        internal void Register()
        {
            objects.Add(this);
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Skip(firstLive).Where(x => !x.destroyed).OfType<T>();
        }

        internal static void DestroyAll()
        {
            firstLive = objects.Count;
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
        }

        private GameObject()
        {
        }

        public Transform transform => (Transform)components[0];

        /// <summary>Builds the component as the engine does, private constructor or not, then runs its Awake.</summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            component.Send("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Looks at this object, then at its children in order, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        internal void DestroyParts()
        {
            foreach (Component component in components)
            {
                component.Send("OnDestroy");
                Destroy(component);
            }
            for (int i = 0; i < transform.childCount; i++) Destroy(transform.GetChild(i).gameObject);
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject { name = name };
            foreach (Component component in components) copy.Attach(component.Copy());
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Copy().transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal virtual Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.Register();
            return copy;
        }

        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        private Transform parent;
        private List<Transform> children = new List<Transform>();

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Rect
    {
    }

    public class Texture2D : Object
    {
        public static Texture2D blackTexture { get; } = new Texture2D();
    }

    /// <summary>No art is drawn here: a sprite is a blank placeholder for its texture.</summary>
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public static class Resources
    {
        /// <summary>The live objects of that type, oldest first.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.Live<T>().ToArray();
        }
    }

    public static class Application
    {
        /// <summary>The host quits: every live behaviour gets OnApplicationQuit, then the objects are gone.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Resources.FindObjectsOfTypeAll<MonoBehaviour>()) behaviour.Send("OnApplicationQuit");
            Object.DestroyAll();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        // A copy gets no listeners: those added while the game runs stay with the original.
        internal override Component Copy()
        {
            Button copy = (Button)base.Copy();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static Scene active;

        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>What the host calls when the game goes to another scene.</summary>
        public static void LoadScene(string sceneName)
        {
            Scene old = active;
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, active);
        }
    }
}
