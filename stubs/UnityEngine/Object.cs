// Stand-in for the engine's object model (Object, GameObject, Component, MonoBehaviour), not the engine itself.
// Host only: the GameObject(name) constructor and ScriptableObject.CreateInstance<T>().
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model inside one static world held by Engine. Objects compare
    /// equal to null once destroyed, components are kept in their GameObject's list, and a
    /// coroutine runs its first step at once. After that, it resumes when Ready allows.
    /// </summary>
    public class Object
    {
        [NonSerialized] private string objectName;
        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Engine.Instantiate(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target is Component component ? component.gameObject : target as GameObject;
            // This marks the root of whatever object is passed in, including a child object,
            // whereas the engine keeps only root objects and warns for any other.
            gameObject.transform.root.gameObject.keptOnLoad = true;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed;
            bool bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T instance = new T();
            // This stub names the instance after its type, where the engine leaves a new
            // instance's name empty.
            instance.name = typeof(T).Name;
            return instance;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keptOnLoad;
        private bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public Transform transform { get; internal set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.ActivationChanged(this, value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Engine.FillSerializedFields(component);
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        // Depth first, and only on objects active in the hierarchy, as in the engine.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.CollectInChildren(found);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return owner.tag == tag;
        }

        // Finds the method by name on every component of this object, private ones too.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in owner.components.ToArray())
            {
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Step())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.stopped = true;
            }
            coroutines.Clear();
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        private object waitingOn;
        private int yieldFrame;
        private double yieldTime;
        internal bool stopped;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // Runs to the next yield; false once the routine has ended.
        internal bool Step()
        {
            bool running;
            try
            {
                running = routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
                running = false;
            }
            waitingOn = running ? routine.Current : null;
            yieldFrame = Engine.frameCount;
            yieldTime = Time.time;
            return running;
        }

        internal bool Ready()
        {
            if (Engine.frameCount <= yieldFrame)
            {
                return false;
            }
            if (waitingOn is WaitForSeconds wait)
            {
                return Time.time >= yieldTime + wait.seconds - 1e-6;
            }
            if (waitingOn is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            // Any other yielded value, a nested Coroutine included, resumes on the next frame
            // here, whereas the engine waits for a yielded coroutine to finish.
            return true;
        }
    }
}
