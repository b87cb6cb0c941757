// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the app's scripts and the example host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of all that the engine owns. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Clones a GameObject with its components into the scene. A component's fields that
        /// pointed into the original point into the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            var copies = new Dictionary<Object, Object> { { original, clone }, { original.transform, clone.transform } };
            foreach (var part in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)part.MemberwiseClone();
                copies[part] = copy;
                clone.Attach(copy);
            }
            foreach (var copy in clone.components)
            {
                for (var type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object target && copies.TryGetValue(target, out var mapped))
                        {
                            field.SetValue(copy, mapped);
                        }
                    }
                }
            }
            return clone;
        }

        /// <summary>
        /// Takes a GameObject and its components out of the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                GameObject.live.Remove(gameObject);
                gameObject.components.ForEach(part => part.destroyed = true);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// The live components of type T in the scene, in the order their objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.live.SelectMany(o => o.components).OfType<T>().ToArray();
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        // The scene: every object made in it and not destroyed, in the order it was made.
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public readonly Transform transform;

        /// <summary>
        /// With inScene false the object is a prefab: an asset that only its clones bring into
        /// the scene.
        /// </summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                live.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var part = new T();
            Attach(part);
            return part;
        }

        internal void Attach(Component part)
        {
            part.gameObject = this;
            components.Add(part);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return live.Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Calls the named method, private ones too, once that much engine time has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.Schedule(this, methodName, time);
        }

        /// <summary>
        /// Runs the coroutine at once up to its first yield; the player loop goes on with it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Resume(routine);
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public enum Space
    {
        World,
        Self
    }

    /// <summary>
    /// Position and rotation are in world space; setting the parent keeps them, as Unity does.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            // About its own axes the turn follows the rotation it has; about the world's it comes first.
            var turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
        }
    }
}
