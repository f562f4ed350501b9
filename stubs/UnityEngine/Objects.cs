// Stand-in for the Unity engine (not here): objects, components and the transform hierarchy,
// with only the members that the game's scripts, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Copies the hierarchy with its components and all their fields; references to objects
        /// inside the copied hierarchy are pointed at their copies, as Unity does.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Collect(source, map);
            foreach (var pair in map)
            {
                for (Type type = pair.Key.GetType(); type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied, private or not, and instances of plain classes
                        // are shared by reference; Unity copies only serialized fields and gives
                        // each clone its own copy of serializable classes.
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }

            var copy = (GameObject)map[source];
            copy.transform._parent = null;
            Host.roots.Add(copy);
            copy.name = source.name + "(Clone)";
            copy.isPrefab = false;
            Host.Wake(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            // The component goes at once and no OnDisable or OnDestroy runs; Unity calls both and
            // removes the component at the end of the frame.
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject._components.Remove(component);
                return;
            }

            var go = (GameObject)obj;
            // Removal here is immediate and OnDestroy is never called, whereas Unity's Destroy
            // waits until the end of the frame and calls OnDestroy.
            if (go.IsLive)
            {
                Host.Disable(go);
            }

            go.transform.SetParent(null);
            Host.roots.Remove(go);
            MarkDestroyed(go);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((obj as GameObject) ?? ((Component)obj).gameObject).keptOnLoad = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go._components)
            {
                component.destroyed = true;
            }

            foreach (Transform child in go.transform._children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static void Collect(GameObject go, Dictionary<Object, Object> map)
        {
            map[go] = (Object)RuntimeHelpers.GetUninitializedObject(go.GetType());
            foreach (Component component in go._components)
            {
                map[component] = (Object)RuntimeHelpers.GetUninitializedObject(component.GetType());
            }

            foreach (Transform child in go.transform._children)
            {
                Collect(child.gameObject, map);
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }

            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }

                return copy;
            }

            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }

                return copy;
            }

            return value;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool keptOnLoad;

        /// <summary>
        /// The host's part: a prefab is kept out of the scene and gets no calls until instantiated.
        /// </summary>
        public bool isPrefab;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Activator.CreateInstance(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            transform.gameObject = this;
            _components.Add(transform);
            Host.roots.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool IsLive
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }

                return !destroyed && activeInHierarchy && !root.gameObject.isPrefab;
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }

            if (!value && IsLive)
            {
                Host.Disable(this);
            }

            _activeSelf = value;
            if (value)
            {
                Host.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            if (IsLive && !Host.loading)
            {
                Host.WakeOne(component);
            }

            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too, unlike Unity's default GetComponentInChildren,
            // which skips inactive GameObjects.
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform._children.Count; i++)
            {
                found = transform._children[i].gameObject.GetComponentInChildren<T>();
            }

            return found;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string value)
        {
            return gameObject.CompareTag(value);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Timed { at = Host.now + time, owner = this, method = methodName });
        }

        public void StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even when the GameObject is inactive, whereas Unity refuses it
            // with an error.
            Host.Resume(new Host.Timed { owner = this, routine = routine });
        }

        public void StopAllCoroutines()
        {
            Host.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Transform parent => _parent;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                // Moving a transform teleports its rigidbody: no sweep from where it was.
                Place(value);
                GetComponent<Rigidbody>()?._last = null;
            }
        }

        internal void Place(Vector3 value)
        {
            localPosition = _parent == null ? value : Vector3.Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                Host.roots.Remove(gameObject);
            }

            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
            }
            else if (!gameObject.destroyed)
            {
                Host.roots.Add(gameObject);
            }

            // Only position and rotation are restored; Unity's SetParent also adjusts localScale
            // to keep the world scale.
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin, anchorMax;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
