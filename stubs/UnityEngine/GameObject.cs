// Stand-in for Unity's GameObject: components, a Transform, active state, Find by name, SendMessage.
// A placeholder (lenient) object, standing for a prefab or scene object nobody wrote, adds a blank component or child when asked for one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        internal bool isAsset;
        internal bool lenient;
        readonly Transform transformValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            // Every object gets a RectTransform here, UI or not, so the transform is always a
            // RectTransform in this stub; a new Unity GameObject gets a plain Transform.
            transformValue = new RectTransform();
            transformValue.Attach(this);
            if (!isAsset) Engine.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return transformValue; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActiveChanged(this, was);
        }


        internal IEnumerable<Component> AllComponents()
        {
            yield return transformValue;
            foreach (Component c in components.ToArray()) if (!c.destroyed) yield return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transformValue;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (lenient) Engine.FillReferences(c);
            Engine.Added(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            Component found = AllComponents().FirstOrDefault(type.IsInstanceOfType);
            if (found == null && lenient && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) found = AddComponent(type);
            return found;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return AllComponents().OfType<T>().ToArray(); }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transformValue.children.ToArray())
                foreach (GameObject go in child.gameObject.SelfAndDescendants(includeInactive)) yield return go;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.AllComponents()).OfType<T>().ToArray();
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents and their components are searched too; Unity's GetComponentInParent
            // without includeInactive returns only components on active GameObjects.
            for (Transform t = transformValue; t != null; t = t.parent)
                foreach (T c in t.gameObject.AllComponents().OfType<T>()) return c;
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name != path[0] || go.transform.parent != null && name.StartsWith("/") || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                for (int i = 1; i < path.Length && t != null; i++) t = t.FindChildNoCreate(path[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in AllComponents().OfType<MonoBehaviour>())
                received |= Engine.CallMessage(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }    }
}
