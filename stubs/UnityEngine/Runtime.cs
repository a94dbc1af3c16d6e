// Stand-in for Unity's engine (UnityEngine): the runtime that plays the engine's part. It keeps the
// scene's objects, runs simulated frames of fixed length with their messages, coroutines and Invokes,
// builds scenes through the host's scene table, and stands still while the user is in another app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Runtime
    {
        public const double FrameSeconds = 0.02;

        internal class Call
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> unawake = new List<MonoBehaviour>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Action>> later = new List<KeyValuePair<double, Action>>();
        static readonly Dictionary<string, GameObject> shared = new Dictionary<string, GameObject>();
        static readonly List<string> hidden = new List<string>();
        static readonly Type[] boundTypes = { typeof(GameObject), typeof(Text), typeof(InputField), typeof(Button), typeof(Transform), typeof(AudioClip) };
        internal static string sceneToLoad;
        internal static bool escape;

        // The host's scene table: builds the named scene's objects and scripts.
        public static Action<string> Builder;
        public static string scene;
        internal static int frame;
        internal static double time;
        public static bool paused;
        public static bool quit;

        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
            {
                DestroyObject(o);
            }
            unawake.Clear();
            unstarted.Clear();
            routines.Clear();
            invokes.Clear();
            later.Clear();
            sceneToLoad = scene = null;
            frame = 0;
            time = 0;
            paused = quit = escape = false;
            PlayerPrefs.values.Clear();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            PlayFab.PlayFabClientAPI.Reset();
            Tapdaq.AdManager.Reset();
            Phone.Reset();
        }

        // A page that several scripts of the scene name alike is one object.
        public static void Share(params string[] fieldNames)
        {
            foreach (string fieldName in fieldNames)
            {
                shared[fieldName] = null;
            }
        }

        // The objects of the fields whose names begin so are saved hidden in the scene.
        public static void Hide(params string[] fieldNames)
        {
            hidden.AddRange(fieldNames);
        }

        // An object that is not in the scene, to be instantiated.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void Step()
        {
            frame++;
            time = frame * FrameSeconds;
            foreach (MonoBehaviour b in unstarted.ToList())
            {
                if (b.gameObject.active && unstarted.Remove(b) && Send(b, "Start") is IEnumerator routine)
                {
                    StartCoroutine(b, routine, null);
                }
            }
            // Each step runs FixedUpdate and Update exactly once, so both see the same fixed
            // 0.02-second frame, whereas Unity may run FixedUpdate zero or several times per
            // rendered frame.
            SendToStarted("FixedUpdate");
            SendToStarted("Update");
            escape = false;
            foreach (Coroutine c in routines.ToList())
            {
                // A coroutine whose object is inactive only waits here and carries on once the
                // object is active again; Unity stops the object's coroutines when it is
                // deactivated.
                if (!c.done && c.owner.gameObject.active && frame >= c.wakeFrame && time + 1e-6 >= c.wakeTime)
                {
                    Advance(c);
                }
            }
            routines.RemoveAll(c => c.done);
            foreach (Call call in invokes.Where(i => time + 1e-6 >= i.due).ToList())
            {
                invokes.Remove(call);
                Send(call.owner, call.method);
            }
            foreach (KeyValuePair<double, Action> action in later.Where(a => time + 1e-6 >= a.Key).ToList())
            {
                later.Remove(action);
                Run(action.Value);
            }
            if (sceneToLoad != null)
            {
                LoadScene();
            }
        }

        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            List<GameObject> active = objects.Where(o => o.active).ToList();
            s.AppendLine("scene " + scene + ", " + time.ToString("0.00") + " s" + (paused ? ", paused (the user is in another app)" : ""));
            s.AppendLine("active: " + string.Join(", ", active.Select(Label)));
            foreach (GameObject o in active)
            {
                foreach (Component c in o.components)
                {
                    if (c is Text text)
                    {
                        s.AppendLine("Text " + Label(o) + ": \"" + text.text + "\"");
                    }
                    else if (c is InputField input)
                    {
                        s.AppendLine("InputField " + Label(o) + ": \"" + input.text + "\"" + (input.interactable ? "" : " (locked)"));
                    }
                    else if (c is Button button)
                    {
                        s.AppendLine("Button " + Label(o) + (button.interactable ? ": on" : ": off"));
                    }
                }
            }
            return s.ToString();
        }

        public static void Back()
        {
            escape = true;
        }

        // The thrown dice came to rest on the table with this side (DiceSide1..DiceSide6).
        public static void Land(string side)
        {
            Collider floor = new GameObject(side, false) { tag = side }.AddComponent<Collider>();
            // Both messages go to every behaviour on an active object, and OnCollisionEnter gets
            // an empty Collision, whereas Unity sends them only to the objects that touched.
            SendToAll("OnCollisionEnter", new Collision());
            SendToAll("OnTriggerEnter", floor);
        }

        public static void Resume()
        {
            if (paused)
            {
                paused = false;
                SendToAll("OnApplicationPause", false);
                SendToAll("OnApplicationFocus", true);
            }
        }

        internal static void OpenApp(string what)
        {
            Debug.Log("Opened " + what);
            if (!paused)
            {
                paused = true;
                SendToAll("OnApplicationFocus", false);
                SendToAll("OnApplicationPause", true);
            }
        }

        // Runs the action in a frame some seconds (one frame at least) from now.
        internal static void Later(double seconds, Action action)
        {
            later.Add(new KeyValuePair<double, Action>(time + Math.Max(seconds, FrameSeconds), action));
        }

        internal static IEnumerable<T> Components<T>()
        {
            return objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = null;
            for (Type t = b.GetType(); t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
            }
            if (method == null || b.gameObject.destroyed)
            {
                return null;
            }
            try
            {
                return method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static void Report(Exception e)
        {
            Console.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            if (routine != null)
            {
                routines.Add(c);
                Advance(c);
            }
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in routines.Where(c => c.owner == owner && c.name == name))
            {
                c.done = true;
            }
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                c.done = true;
                return;
            }
            c.wakeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds, a Coroutine or null alike, resumes on
            // the next frame; Unity would wait for a yielded Coroutine to finish.
            c.wakeTime = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go == null || go.destroyed)
            {
                return;
            }
            objects.Remove(go);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
            {
                unstarted.Remove(b);
                invokes.RemoveAll(i => i.owner == b);
                routines.ForEach(c => c.done |= c.owner == b);
                if (!unawake.Remove(b))
                {
                    // Only OnDisable is sent, and only to behaviours already awoken; Unity also
                    // sends OnDestroy.
                    Send(b, "OnDisable");
                }
            }
            go.destroyed = true;
        }

        internal static GameObject Clone(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in prefab.components.Where(c => !(c is Transform)))
            {
                copy.Attach(c.Copy());
            }
            Wake();
            return copy;
        }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject o in objects.Where(o => !o.kept).ToList())
            {
                DestroyObject(o);
            }
            scene = name;
            shared.Clear();
            hidden.Clear();
            Builder(name);
            foreach (MonoBehaviour b in unawake.ToList())
            {
                Bind(b);
            }
            Wake();
        }

        // The Inspector's part: a reference that the scene table did not set gets an object of its own.
        static void Bind(MonoBehaviour b)
        {
            foreach (FieldInfo field in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!boundTypes.Contains(field.FieldType) || field.GetValue(b) != null)
                {
                    continue;
                }
                if (field.FieldType == typeof(AudioClip))
                {
                    field.SetValue(b, new AudioClip { name = field.Name });
                    continue;
                }
                if (!shared.TryGetValue(field.Name, out GameObject go) || go == null)
                {
                    go = new GameObject(field.Name) { owner = b.GetType().Name, active = !hidden.Any(field.Name.StartsWith) };
                    if (shared.ContainsKey(field.Name))
                    {
                        shared[field.Name] = go;
                    }
                }
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(b, go);
                }
                else if (field.FieldType == typeof(Transform))
                {
                    field.SetValue(b, go.transform);
                }
                else
                {
                    field.SetValue(b, go.components.FirstOrDefault(field.FieldType.IsInstanceOfType) ?? go.AddComponent(field.FieldType));
                }
            }
        }

        static void Wake()
        {
            List<MonoBehaviour> woken = unawake.ToList();
            unawake.Clear();
            foreach (MonoBehaviour b in woken)
            {
                // Awake and OnEnable go out even when the object is inactive; Unity holds both
                // back until the object is first active.
                Send(b, "Awake");
                Send(b, "OnEnable");
                if (!b.gameObject.destroyed)
                {
                    unstarted.Add(b);
                }
            }
        }

        static void SendToStarted(string message)
        {
            // Behaviours have no enabled flag here, so every started behaviour on an active object
            // gets the message; Unity skips disabled behaviours.
            foreach (MonoBehaviour b in Components<MonoBehaviour>())
            {
                if (!unstarted.Contains(b))
                {
                    Send(b, message);
                }
            }
        }

        static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in Components<MonoBehaviour>())
            {
                Send(b, message, arg);
            }
        }

        static string Label(GameObject o)
        {
            return o.owner == null ? o.name : o.owner + "." + o.name;
        }
    }
}
