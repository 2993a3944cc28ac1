// Stand-in for the game engine (UnityEngine): objects, components, transforms and their lifecycle.
// Written from the scripts' calls; no rendering and no physics.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Clones the whole hierarchy; fields pointing inside it point at the clone's counterparts.
        /// The clone is a live root object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject or a Component can be cloned here, and any other asset such as a
            // Sprite fails this cast, while Unity can instantiate any Object.
            GameObject tSource = original is Component tComponent ? tComponent.gameObject : (GameObject)(Object)original;
            var tMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject tClone = tSource.cloneTree(tMap);
            foreach (KeyValuePair<object, object> tPair in tMap)
            {
                if (tPair.Key is Component && !(tPair.Key is Transform))
                {
                    for (Type t = tPair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        // Only public fields are copied here, so private fields, even ones Unity
                        // serializes, keep their defaults in the clone, and objects outside the
                        // hierarchy other than generic lists are shared by reference instead of
                        // copied as Unity's serializer does.
                        foreach (var tField in t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                        {
                            tField.SetValue(tPair.Value, mapValue(tField.GetValue(tPair.Key), tMap));
                        }
                    }
                }
            }
            EngineHost.refresh(tClone);
            return (T)tMap[original];
        }

        static object mapValue(object tValue, Dictionary<object, object> tMap)
        {
            if (tValue == null) return null;
            if (tMap.TryGetValue(tValue, out object tMapped)) return tMapped;
            if (tValue is IList tList && tValue.GetType().IsGenericType)
            {
                var tNewList = (IList)Activator.CreateInstance(tValue.GetType());
                foreach (object tItem in tList) tNewList.Add(mapValue(tItem, tMap));
                return tNewList;
            }
            return tValue;
        }

        /// <summary>
        /// Destruction happens at once here, with OnDisable called during this call and OnDestroy
        /// never called, whereas Unity destroys at the end of the current frame and calls
        /// OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject tGameObject)
            {
                tGameObject.destroyTree();
            }
            else if (obj is Component tComponent)
            {
                tComponent.destroyed = true;
                EngineHost.refresh(tComponent.gameObject);
                tComponent.gameObject.components.Remove(tComponent);
            }
        }

        /// <summary>
        /// The first active object of the type in the scene.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject tRoot in EngineHost.roots.ToArray())
            {
                T tFound = find<T>(tRoot);
                if (tFound != null) return tFound;
            }
            return null;
        }

        static T find<T>(GameObject tGameObject) where T : Object
        {
            if (!tGameObject.isLive) return null;
            if (tGameObject is T tSelf) return tSelf;
            T tFound = tGameObject.GetComponent<T>();
            foreach (Transform tChild in tGameObject.transform.children)
            {
                if (tFound != null) break;
                tFound = find<T>(tChild.gameObject);
            }
            return tFound;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject tGameObject = target is Component tComponent ? tComponent.gameObject : (GameObject)target;
            tGameObject.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keep;
        bool _activeSelf = true;

        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform here, so casting transform to RectTransform works
            // on any object, whereas in Unity only UI objects have one.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool isLive
        {
            get { return !destroyed && activeInHierarchy && !transform.root.gameObject.isAsset; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            EngineHost.refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T tComponent = new T();
            tComponent.gameObject = this;
            components.Add(tComponent);
            EngineHost.refresh(this);
            return tComponent;
        }

        public T GetComponent<T>()
        {
            foreach (Component tComponent in components)
            {
                if (tComponent is T tFound) return tFound;
            }
            return default(T);
        }

        /// <summary>
        /// Calls the named method, public or private, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component tComponent in components.ToArray())
            {
                var tMethod = EngineHost.findMethod(tComponent.GetType(), methodName);
                // A component without the method is passed over silently here, whereas Unity by
                // default logs an error when no component receives the message.
                if (tMethod != null)
                {
                    tMethod.Invoke(tComponent, tMethod.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }

        internal GameObject cloneTree(Dictionary<object, object> tMap)
        {
            // The clone keeps the source's name here, whereas Unity's Instantiate appends
            // "(Clone)" to the name of the copied root.
            var tClone = new GameObject(name);
            tClone._activeSelf = _activeSelf;
            tMap[this] = tClone;
            tMap[transform] = tClone.transform;
            tClone.transform.localPosition = transform.localPosition;
            tClone.transform.localScale = transform.localScale;
            tClone.transform.localEulerAngles = transform.localEulerAngles;
            ((RectTransform)tClone.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
            foreach (Component tComponent in components)
            {
                if (tComponent is Transform) continue;
                var tNew = (Component)Activator.CreateInstance(tComponent.GetType());
                tNew.gameObject = tClone;
                tClone.components.Add(tNew);
                tMap[tComponent] = tNew;
            }
            foreach (Transform tChild in transform.children)
            {
                tChild.gameObject.cloneTree(tMap).transform.setParentRaw(tClone.transform);
            }
            return tClone;
        }

        internal void destroyTree()
        {
            markDestroyed(this);
            EngineHost.refresh(this);
            transform.setParentRaw(null);
            EngineHost.roots.Remove(this);
        }

        static void markDestroyed(GameObject tGameObject)
        {
            tGameObject.destroyed = true;
            foreach (Transform tChild in tGameObject.transform.children) markDestroyed(tChild.gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; EngineHost.refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.startCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        internal void call(string tMethodName)
        {
            var tMethod = EngineHost.findMethod(GetType(), tMethodName);
            if (tMethod != null && tMethod.GetParameters().Length == 0) tMethod.Invoke(this, null);
        }

        internal void refresh(bool tIsLive)
        {
            if (tIsLive && !awoken)
            {
                awoken = true;
                call("Awake");
                tIsLive = gameObject.isLive;
            }
            bool tWant = tIsLive && enabled && !destroyed;
            if (tWant && !enabledCalled)
            {
                enabledCalled = true;
                EngineHost.live.Add(this);
                call("OnEnable");
            }
            else if (!tWant && enabledCalled)
            {
                enabledCalled = false;
                EngineHost.live.Remove(this);
                if (!gameObject.isLive) EngineHost.stopCoroutines(this);
                call("OnDisable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// World position: the local positions of the chain added; rotation and scale are not applied.
        /// </summary>
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 tWorld = position;
            setParentRaw(parent);
            if (worldPositionStays) position = tWorld;
            EngineHost.refresh(gameObject);
        }

        internal void setParentRaw(Transform tParent)
        {
            if (_parent != null) _parent.children.Remove(this);
            else EngineHost.roots.Remove(gameObject);
            _parent = tParent;
            if (_parent != null) _parent.children.Add(this);
            else if (!gameObject.destroyed) EngineHost.roots.Add(gameObject);
        }

        public void Translate(Vector3 translation)
        {
            // Adds straight to localPosition with no rotation applied, whereas Unity's default
            // Space.Self moves along the object's rotated axes.
            localPosition += translation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            // Gives localPosition's x and y here, ignoring the anchors and pivot that Unity takes
            // into account.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
