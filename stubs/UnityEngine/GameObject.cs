// Stand-in for Unity's engine core (UnityEngine): GameObject, its components and activation. Plain: draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform. Unity gives a plain Transform to objects
            // that are not UI elements.
            var rect = new RectTransform();
            rect.gameObjectField = this;
            transform = rect;
            components.Add(rect);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfField; }
            internal set { activeSelfField = value; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy)
            {
                ChangeTree(this, value);
            }
        }

        // Sends Awake/OnEnable (active) or OnDisable (inactive) down the part of the tree whose activeInHierarchy changed.
        internal static void ChangeTree(GameObject go, bool active)
        {
            if (go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                if (active)
                {
                    if (!go.activeInHierarchy || go.destroyed)
                    {
                        return;
                    }
                    mb.Wake();
                }
                else
                {
                    if (mb.awoken && mb.enabledField)
                    {
                        mb.SendMessageNow("OnDisable");
                    }
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfField)
                {
                    ChangeTree(child.gameObject, active);
                }
            }
        }

        internal static void SetAssetTree(GameObject go, bool asset)
        {
            go.isAsset = asset;
            foreach (Transform child in go.transform.children)
            {
                SetAssetTree(child.gameObject, asset);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return transform;
            }
            Component c = AttachComponent(componentType);
            if (c is MonoBehaviour mb && !isAsset && activeInHierarchy)
            {
                mb.Wake();
            }
            return c;
        }

        // Creates and attaches a component without any message.
        internal Component AttachComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectField = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineHost.behaviours.Add(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }
}
