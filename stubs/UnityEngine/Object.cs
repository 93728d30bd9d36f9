// Stand-in for the Unity engine's objects and components, written from what src/ and play/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object is false and == null, as in the engine.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        // Copies the object with its components and their field values.
        public static GameObject Instantiate(GameObject original)
        {
            // Only components are copied; child objects are not, unlike Unity. MemberwiseClone
            // also copies the awoken and started flags, so a clone of an object that has already
            // run Awake and Start never runs them again.
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// Destroys at once and removes the object from all, where Unity waits until the end of the
        /// frame; the cast means destroying a component throws here, while Unity would remove just
        /// that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            GameObject.all.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;
    }

    public class GameObject : Object
    {
        // Every live object, in the order it was made.
        public static readonly List<GameObject> all = new();
        public readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string method, float time) => Engine.invokes.Add((this, Time.time + time, method));

        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == method);

        public void StartCoroutine(string method) => Engine.Resume(this, (System.Collections.IEnumerator)Send(method));

        // Calls a message by name, private ones included; an exception is printed and play goes on.
        internal object Send(string method, params object[] args)
        {
            try
            {
                return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                return null;
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        // Keeps the world position and rotation.
        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            parent = newParent;
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    // Moves by velocity each frame; no gravity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    // A sphere around its object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class SerializeField : Attribute
    {
    }

    public class WaitForFixedUpdate
    {
    }
}
