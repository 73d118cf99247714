// Stand-in for the Unity engine: the player loop. The host builds scenes through BuildScene and
// runs one frame at a time; the engine calls Awake, Start and Update by name, runs coroutines,
// destroys objects and loads scenes as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// While set, new game objects are assets: in no scene, and no Awake, Start or Update.
        /// </summary>
        public static bool MakingAssets;
        public static string[] BuildScenes = new string[0];
        public static Action<string> BuildScene;
        public static string SceneName { get; private set; }

        internal static int frameCount;
        internal static string pendingScene;
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static double time
        {
            get { return frameCount * (double)Time.deltaTime; }
        }

        /// <summary>
        /// The live game objects of the scene, in the order they were made.
        /// </summary>
        public static List<GameObject> Objects()
        {
            return sceneObjects.FindAll(o => !o.destroyed);
        }

        /// <summary>
        /// Drops the current scene and all input, then loads the named scene and runs its first frame.
        /// </summary>
        public static void Begin(string scene)
        {
            Input.Release();
            Load(scene);
            RunFrame();
        }

        /// <summary>
        /// One frame: the Starts due, then input (as Unity's event system), every Update, the
        /// coroutines due, then the end of the frame. A scene load completes with the new scene's
        /// first frame.
        /// </summary>
        public static void RunFrame(Action input = null)
        {
            frameCount++;
            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (!behaviour.started && Alive(behaviour))
                    {
                        behaviour.started = startedAny = true;
                        if (Call(behaviour, "Start") is IEnumerator routine)
                        {
                            StartCoroutine(behaviour, routine);
                        }
                    }
                }
            }
            Guard(input);
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Alive(behaviour))
                {
                    // No FixedUpdate or LateUpdate is called in this stub's frame, unlike Unity,
                    // which calls both each frame alongside Update.
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.FindAll(c => c.kind == 0 ? frameCount > c.frame : c.kind == 1 && time >= c.until - 1e-4))
            {
                Step(coroutine);
            }
            DestroyPending();
            foreach (Coroutine coroutine in coroutines.FindAll(c => c.kind == 2))
            {
                Step(coroutine);
            }
            DestroyPending();
            sceneObjects.RemoveAll(o => o.destroyed);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
                RunFrame();
            }
        }

        private static void Load(string scene)
        {
            foreach (GameObject gameObject in sceneObjects.ToArray())
            {
                DestroyNow(gameObject);
            }
            sceneObjects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            pendingScene = null;
            SceneName = scene;
            BuildScene(scene);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject gameObject in sceneObjects.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        private static bool Alive(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Register(GameObject gameObject)
        {
            if (!gameObject.isAsset)
            {
                sceneObjects.Add(gameObject);
            }
        }

        /// <summary>
        /// Calls a parameterless method by name, public or private, as Unity calls its messages.
        /// An exception is logged and the frame goes on.
        /// </summary>
        internal static object Call(Component component, string name)
        {
            Type type = component.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            object result = null;
            if (method != null)
            {
                Guard(() => result = method.Invoke(component, null));
            }
            return result;
        }

        /// <summary>
        /// Runs an action; an exception in it is logged as Unity logs one, and the frame goes on.
        /// </summary>
        public static void Guard(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines.FindAll(c => c.owner == owner && c.routine == routine))
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield. Its owner's destruction ends it.
        /// </summary>
        private static void Step(Coroutine coroutine)
        {
            bool more = false;
            if (!coroutine.done && coroutine.owner != null)
            {
                Guard(() => more = coroutine.routine.MoveNext());
            }
            if (!more || coroutine.done)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            object current = coroutine.routine.Current;
            coroutine.frame = frameCount;
            // Any other yielded value, a Coroutine included, waits just one frame here, whereas
            // Unity makes a routine that yields a Coroutine wait until that coroutine has
            // finished.
            coroutine.kind = 0;
            if (current is TimedWait wait)
            {
                coroutine.kind = 1;
                coroutine.until = time + wait.seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                coroutine.kind = 2;
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj is object)
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyPending()
        {
            Object[] pending = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object obj in pending)
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                gameObject.transform.SetParent(null, false);
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            // Nothing calls OnDisable or OnDestroy on what is destroyed in this stub, unlike
            // Unity, which calls them on the destroyed behaviours.
            obj.destroyed = true;
        }

        /// <summary>
        /// Copies a hierarchy: every component with its public serialized fields, references into the
        /// hierarchy pointing into the copy. Awake runs on the copy once it is whole.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            GameObject copy = Clone(original, map, copies);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            if (!copy.isAsset)
            {
                foreach (Component component in copies)
                {
                    // Awake runs here on every copied component, even under an inactive object,
                    // whereas Unity holds back Awake for an inactive object until it is activated.
                    Call(component, "Awake");
                }
            }
            return copy;
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType());
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            for (int i = 0; i < original.components.Count; i++)
            {
                Component component = i == 0 ? copy.transform : copy.Attach((Component)Activator.CreateInstance(original.components[i].GetType(), true));
                map[original.components[i]] = component;
                copies.Add(component);
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, map, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            // Only public fields are copied here, whereas Unity's Instantiate also copies private
            // fields marked with SerializeField.
            foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!field.IsInitOnly && !field.IsNotSerialized && Serialized(field.FieldType))
                {
                    field.SetValue(target, CopyValue(field.GetValue(source), field.FieldType, map));
                }
            }
        }

        // What Unity serializes: values, strings, engine objects, one-dimensional arrays of those
        // and [Serializable] classes.
        private static bool Serialized(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && Serialized(type.GetElementType());
            }
            // Generic types are left out, so a List<T> field is not copied by this stub, whereas
            // Unity serializes a List<T> of serializable elements.
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType);
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (type == typeof(string))
            {
                return value ?? "";
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = (Array)value ?? Array.CreateInstance(element, 0);
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), element, map), i);
                }
                return copy;
            }
            if (value == null || type.IsValueType)
            {
                return value;
            }
            object instance = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, map);
            return instance;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        // 0: the next frame, 1: until a time, 2: the end of the frame.
        internal int kind;
        internal int frame;
        internal double until;
    }

    public class YieldInstruction
    {
    }

    /// <summary>
    /// A wait of so many seconds; the frames' time is the only clock, so real time is the same.
    /// </summary>
    public abstract class TimedWait : YieldInstruction
    {
        internal readonly float seconds;

        protected TimedWait(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSeconds : TimedWait
    {
        public WaitForSeconds(float seconds) : base(seconds)
        {
        }
    }

    public sealed class WaitForSecondsRealtime : TimedWait
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public static float deltaTime
        {
            // A fixed 1/30 of a second here, so every frame counts as that long; in Unity
            // deltaTime is the measured length of the last frame.
            get { return 1f / 30f; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The load completes at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(Engine.BuildScenes[sceneBuildIndex]);
        }
    }
}
