// Stand-in for the engine's player loop: messages by name, frames, coroutines, triggers, copies and scene loads; not the engine itself.
// Host only: RegisterScene, Start, RunFrame, quitRequested and LiveObjects (to find objects and show the screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Drives every object from static lists shared across scenes: the host calls Start, then
    /// RunFrame once per frame, and each frame moves the clock that Time, AudioSettings and the
    /// audio sources read. Lifecycle messages go out by name through Call rather than through
    /// Unity's native dispatch. While a scene is built or a copy is made, the suspended count holds
    /// back Awake and OnEnable until the whole hierarchy exists, and WakeAll then sends them.
    /// Instantiate copies fields by reflection instead of by Unity's serializer, and destroys wait
    /// in a list until the end of the frame.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame lasts exactly this long, where Unity's frame length varies with real time.
        /// </summary>
        private const double step = 1.0 / 60.0;

        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static int suspended;

        internal static double clock;
        internal static double levelLoadClock;
        internal static int frameCount;
        internal static int pendingScene = -1;

        public static bool quitRequested { get; internal set; }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        // Clears whatever ran before, then builds the scene at clock zero.
        public static void Start(int buildIndex)
        {
            foreach (GameObject gameObject in LiveObjects().Where(o => o.transform.parent == null))
            {
                DestroyNow(gameObject);
            }
            pendingDestroy.Clear();
            touching.Clear();
            clock = 0;
            frameCount = 0;
            pendingScene = -1;
            quitRequested = false;
            Input.Reset();
            Load(buildIndex);
        }

        public static GameObject[] LiveObjects()
        {
            return objects.Where(o => !o.destroyed).ToArray();
        }

        // One frame: clock, audio, Start, Update, coroutines, triggers, then destroys and a requested load.
        public static void RunFrame()
        {
            frameCount++;
            double previousClock = clock;
            clock += step;
            foreach (AudioSource source in components.OfType<AudioSource>().ToArray())
            {
                source.Advance(previousClock, clock);
            }
            MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.awoken && !behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Running(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy && !coroutine.stopped && coroutine.Ready() && !coroutine.Step())
                    {
                        behaviour.coroutines.Remove(coroutine);
                    }
                }
            }
            // Triggers are checked once per frame after Update and coroutines, where Unity sends
            // trigger messages from its physics step before Update; only OnTriggerEnter is sent
            // here, while Unity also sends OnTriggerStay and OnTriggerExit.
            CheckTriggers();
            foreach (Object target in pendingDestroy.ToArray())
            {
                DestroyNow(target);
            }
            pendingDestroy.Clear();
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                int buildIndex = pendingScene;
                pendingScene = -1;
                Load(buildIndex);
            }
        }

        private static bool Running(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void Load(int buildIndex)
        {
            foreach (GameObject gameObject in LiveObjects().Where(o => o.transform.parent == null && !o.keptOnLoad))
            {
                DestroyNow(gameObject);
            }
            levelLoadClock = clock;
            if (!scenes.TryGetValue(buildIndex, out Action build))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded");
                return;
            }
            suspended++;
            build();
            suspended--;
            WakeAll(components.OfType<MonoBehaviour>().ToArray());
        }

        // Awake and OnEnable for those not yet woken whose object is active in the hierarchy.
        private static void WakeAll(MonoBehaviour[] behaviours)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static void Added(Component component)
        {
            components.Add(component);
            if (suspended == 0 && component is MonoBehaviour behaviour && component.gameObject.activeInHierarchy)
            {
                Wake(behaviour);
            }
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Call(behaviour, "Awake");
            if (behaviour.enabled && !behaviour.destroyed)
            {
                Call(behaviour, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject gameObject, bool active)
        {
            if (suspended > 0)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>())
            {
                if (!behaviour.awoken)
                {
                    Wake(behaviour);
                }
                else if (behaviour.enabled)
                {
                    Call(behaviour, "OnEnable");
                }
            }
            // On deactivation, coroutines on this object and its children are stopped, but no
            // OnDisable is sent, which Unity sends to each enabled script.
            if (!active)
            {
                foreach (MonoBehaviour behaviour in Hierarchy(gameObject).SelectMany(o => o.components).OfType<MonoBehaviour>())
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject gameObject)
        {
            yield return gameObject;
            foreach (Transform child in gameObject.transform)
            {
                foreach (GameObject descendant in Hierarchy(child.gameObject))
                {
                    yield return descendant;
                }
            }
        }

        // Calls a method by name, private ones too; a one-parameter method gets the argument.
        internal static void Call(Object target, string methodName, object argument = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == methodName));
                }
                found = list.ToArray();
                methods[(type, methodName)] = found;
            }
            foreach (MethodInfo method in found)
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] arguments;
                if (parameters.Length == 0 && argument == null)
                {
                    arguments = new object[0];
                }
                else if (parameters.Length == 1 && argument != null && parameters[0].ParameterType.IsInstanceOfType(argument))
                {
                    arguments = new[] { argument };
                }
                else if (parameters.Length == 1 && argument is IConvertible && parameters[0].ParameterType.IsPrimitive)
                {
                    arguments = new[] { Convert.ChangeType(argument, parameters[0].ParameterType) };
                }
                else
                {
                    continue;
                }
                try
                {
                    method.Invoke(target, arguments);
                }
                catch (TargetInvocationException exception)
                {
                    Debug.LogError(exception.InnerException);
                }
                return;
            }
        }

        internal static void Destroy(Object target)
        {
            if (target != null)
            {
                pendingDestroy.Add(target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target == null)
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in gameObject.components.ToArray())
                {
                    DestroyNow(component);
                }
                gameObject.transform.SetParent(null, false);
                objects.Remove(gameObject);
                gameObject.destroyed = true;
                return;
            }
            Component destroyedComponent = (Component)target;
            if (destroyedComponent is MonoBehaviour behaviour)
            {
                behaviour.StopAllCoroutines();
                if (behaviour.awoken)
                {
                    Call(behaviour, "OnDestroy");
                }
            }
            destroyedComponent.gameObject.components.Remove(destroyedComponent);
            components.Remove(destroyedComponent);
            destroyedComponent.destroyed = true;
        }

        internal static Collider[] LiveColliders()
        {
            return components.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
        }

        // A trigger enter goes to both objects when two colliders, one a trigger, start to overlap.
        private static void CheckTriggers()
        {
            Collider[] colliders = LiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Physics.Overlap(a, b))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            SendTrigger(a, b);
                            SendTrigger(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        private static void SendTrigger(Collider receiver, Collider other)
        {
            foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.destroyed && !other.destroyed)
                {
                    Call(behaviour, "OnTriggerEnter", other);
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            suspended++;
            GameObject copy = CopyHierarchy(source, copies);
            foreach (KeyValuePair<object, object> pair in copies.ToArray())
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, pair.Value, copies);
                }
            }
            copy.name = source.name + "(Clone)";
            if (parent == null || worldPositionStays)
            {
                copy.transform.SetParent(parent, false);
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            else
            {
                copy.transform.SetParent(parent, false);
            }
            suspended--;
            if (suspended == 0)
            {
                WakeAll(copy.GetComponentsInChildren<MonoBehaviour>());
            }
            return original is GameObject ? (T)(Object)copy : (T)copies[original];
        }

        // A script's serialized strings, arrays, lists and serializable classes are never null, as in the engine.
        internal static void FillSerializedFields(object target)
        {
            for (Type type = target.GetType(); type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type fieldType = field.FieldType;
                    if (field.GetValue(target) != null || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (fieldType == typeof(string))
                    {
                        field.SetValue(target, "");
                    }
                    else if (fieldType.IsArray)
                    {
                        field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
                    }
                    else if ((fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)) || (fieldType.IsDefined(typeof(SerializableAttribute), false) && fieldType.GetConstructor(Type.EmptyTypes) != null && !typeof(Object).IsAssignableFrom(fieldType)))
                    {
                        field.SetValue(target, Activator.CreateInstance(fieldType));
                    }
                }
            }
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    copies[component] = copy.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, copies);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object source, object copy, Dictionary<object, object> copies)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        // Every field not marked NonSerialized is copied, including private fields
                        // without SerializeField, whereas Unity's Instantiate carries over only
                        // serialized fields.
                        field.SetValue(copy, CopyValue(field.GetValue(source), copies));
                    }
                }
            }
        }

        // Objects inside the copied hierarchy become their copies; arrays, lists and serializable classes are copied anew.
        private static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (copies.TryGetValue(value, out object copied))
            {
                return copied;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    newList.Add(CopyValue(item, copies));
                }
                return newList;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                object newObject = RuntimeHelpers.GetUninitializedObject(type);
                copies[value] = newObject;
                CopyFields(value, newObject, copies);
                return newObject;
            }
            // Any other reference, such as a Dictionary, ends up shared by the original and the
            // copy; Unity's serializer leaves such fields out.
            return value;
        }
    }
}
