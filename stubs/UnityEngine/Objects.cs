// Stand-in for Unity's engine (UnityEngine): the objects, components and behaviours that the game's
// scripts use, run by the small runtime in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Destroys only a GameObject, and at once; a component or other object arrives as null and
        /// nothing happens, whereas Unity removes components too and waits until after the frame's
        /// updates.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Runtime.DestroyObject(obj as GameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Runtime.Components<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only a GameObject original works here: any other arrives at Clone as null and throws,
        /// whereas Unity copies a component's whole GameObject.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Runtime.Clone(original as GameObject, position, rotation) as T;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool kept;
        internal bool destroyed;
        internal string owner;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Runtime.objects.Add(this);
            }
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return active; }
        }

        /// <summary>
        /// Only the flag changes; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            if (component is MonoBehaviour behaviour && Runtime.objects.Contains(this))
            {
                Runtime.unawake.Add(behaviour);
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Runtime.objects.Where(o => o.active && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Runtime.StartCoroutine(this, (IEnumerator)Runtime.Send(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Runtime.StopCoroutine(this, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Runtime.invokes.Add(new Runtime.Call { owner = this, method = methodName, due = Runtime.time + time });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int wakeFrame;
        internal double wakeTime;
        internal bool done;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Only logs the clip; no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip);
        }
    }
}
