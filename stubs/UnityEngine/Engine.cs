// Stand-in for Unity's player loop and object store: the live objects, Awake/OnEnable/Start/Update/FixedUpdate/LateUpdate/
// OnDisable/OnDestroy called by name, Invoke and coroutines, Destroy at the end of the frame, scene changes and Instantiate's
// cloning. The host (or a test) calls Tick to run a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Component> pendingWake = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int buildingAsset, suspendWake, fillDepth;
        static float fixedClock;

        /// <summary>Builds the named scene's scripted objects; set by the host.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Forgets every object and timer: a fresh start for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
            all.Clear(); invokes.Clear(); coroutines.Clear(); pendingWake.Clear(); pendingDestroy.Clear();
            Resources.cache.Clear();
            Time.Reset(); Input.Reset(); Random.Reset(); Screen.Reset();
            fixedClock = 0f;
            SceneManagement.SceneManager.Reset();
        }

        internal static void Register(GameObject go) { all.Add(go); }
        /// <summary>Marks a scene object that stands for scene data nobody wrote: it gives any component or child asked of it.</summary>
        public static void MakePlaceholder(GameObject go) { go.lenient = true; }
        /// <summary>True for a placeholder, which may be given a blank button the host is asked to press.</summary>
        public static bool IsPlaceholder(GameObject go) { return go.lenient; }
        internal static IEnumerable<GameObject> LiveObjects() { return all.Where(g => !g.destroyed).ToArray(); }
        internal static int RootIndex(GameObject go) { return all.Where(g => !g.destroyed && g.transform.parent == null).ToList().IndexOf(go); }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            if (found != null && found.IsVirtual) found = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, found.GetParameters().Select(p => p.ParameterType).ToArray(), null) ?? found;
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message by name as Unity does; an exception is logged and the loop goes on.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = value == null ? FindMethod(mb.GetType(), name, 0) : null;
            if (m == null) m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(m.IsStatic ? null : mb, m.GetParameters().Length == 0 ? new object[0] : new[] { value });
                // Any message whose method returns IEnumerator is started as a coroutine here,
                // Update included, whereas Unity starts only some messages, such as Start, as
                // coroutines and reports an error for an Update that returns IEnumerator.
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static void Call(Component c, string name)
        {
            if (c is MonoBehaviour mb && !c.destroyed) CallMessage(mb, name, null);
            else if (c is Animator a && name == "OnEnable" && !c.destroyed) a.EnterDefaultState();
        }

        internal static void Added(Component c)
        {
            if (!c.gameObject.isAsset) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || c.awoken || !c.gameObject.activeInHierarchy) return;
            if (suspendWake > 0) { pendingWake.Add(c); return; }
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable");
        }

        /// <summary>Runs the builder with Awake held back, then wakes all it made, as a scene or a clone is woken whole.</summary>
        public static void Build(Action builder)
        {
            suspendWake++;
            try { builder(); }
            finally
            {
                if (--suspendWake == 0)
                {
                    Component[] woken = pendingWake.ToArray();
                    pendingWake.Clear();
                    foreach (Component c in woken) Wake(c);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || go.isAsset) return;
            Walk(go, go, now);
        }

        static void Walk(GameObject root, GameObject go, bool now)
        {
            if (go != root && !go.activeSelf) return;
            foreach (Component c in go.AllComponents().ToArray())
            {
                if (now)
                {
                    if (!c.awoken) Wake(c);
                    else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
                }
                else if (c.awoken)
                {
                    if (c is Behaviour b && b.enabled) Call(c, "OnDisable");
                    if (c is MonoBehaviour mb) coroutines.RemoveAll(co => co.owner == mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Walk(root, child.gameObject, now);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { Wake(b); return; }
            Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.AllComponents().Reverse().ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                all.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.awoken && !c.gameObject.isAsset)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                coroutines.RemoveAll(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = mb, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Waiting(Coroutine co, bool endOfFrame, bool fixedStep)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame) return !endOfFrame;
            if (w is WaitForFixedUpdate) return !fixedStep;
            if (endOfFrame || fixedStep) return true;
            if (w is float until) return Time.time < until;
            if (w is CustomYieldInstruction cy) return cy.keepWaiting;
            if (w is Coroutine other) return !other.done;
            if (w is AsyncOperation op) return !op.isDone;
            return false;
        }

        static void Step(Coroutine co)
        {
            co.waitingOn = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
                if (!moved) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitingOn = current is WaitForSeconds ws ? Time.time + ws.seconds : current;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines(bool endOfFrame, bool fixedStep)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed) { coroutines.Remove(co); continue; }
                if (!Waiting(co, endOfFrame, fixedStep)) Step(co);
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.AllComponents().ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed && !go.destroyed) yield return mb;
            }
        }

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Tick(float dt)
        {
            Time.Advance(dt);
            while (fixedClock + Time.fixedDeltaTime <= Time.time)
            {
                fixedClock += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Running().ToArray()) if (mb.started) CallMessage(mb, "FixedUpdate", null);
                Physics.Simulate(Time.fixedDeltaTime);
                RunCoroutines(false, true);
                Time.inFixedStep = false;
            }
            MonoBehaviour[] unstarted;
            while ((unstarted = Running().Where(m => !m.started).ToArray()).Length > 0)
                foreach (MonoBehaviour mb in unstarted)
                {
                    mb.started = true;
                    CallMessage(mb, "Start", null);
                }
            foreach (MonoBehaviour mb in Running().ToArray()) if (mb.started && !mb.destroyed) CallMessage(mb, "Update", null);
            foreach (InvokeEntry inv in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.at += inv.repeat;
                else invokes.Remove(inv);
                if (!inv.owner.destroyed) CallMessage(inv.owner, inv.method, null);
            }
            RunCoroutines(false, false);
            Animator.Advance(Time.deltaTime);
            foreach (MonoBehaviour mb in Running().ToArray()) if (mb.started && !mb.destroyed) CallMessage(mb, "LateUpdate", null);
            RunCoroutines(true, false);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in pendingDestroy.Where(p => p.Value <= Time.time).ToArray())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void ChangeScene(string sceneName)
        {
            foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && !g.dontDestroy).ToArray()) DestroyNow(go);
            invokes.RemoveAll(i => i.owner.destroyed);
            if (SceneBuilder != null) Build(() => SceneBuilder(sceneName));
        }

        /// <summary>Makes a blank (placeholder) child, as a placeholder gives any child it is asked for.</summary>
        internal static Transform BlankChild(Transform parent, string childName)
        {
            bool asset = parent.gameObject.isAsset;
            if (asset) buildingAsset++;
            GameObject go = new GameObject(childName);
            if (asset) buildingAsset--;
            go.lenient = true;
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Fills a placeholder component's empty serialized references with blank objects named after the field;
        /// a serializable class field is made and filled under a child of its name, as Unity always makes one.</summary>
        internal static void FillReferences(Component c)
        {
            if (fillDepth >= 2 || c.GetType().Namespace != null) return;
            fillDepth++;
            try { Fill(c, c.transform, typeof(MonoBehaviour), 0); }
            finally { fillDepth--; }
        }

        static void Fill(object target, Transform holder, Type stop, int nesting)
        {
            foreach (FieldInfo f in Fields(target.GetType(), stop).Where(Serialized))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(target);
                if (ft == typeof(GameObject) && (value == null || ((Object)value).destroyed)) f.SetValue(target, holder.Find(f.Name).gameObject);
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && (value == null || ((Object)value).destroyed))
                    f.SetValue(target, holder.Find(f.Name).gameObject.GetComponent(ft));
                else if (ft.IsArray && value == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && value == null) f.SetValue(target, Activator.CreateInstance(ft));
                else if (nesting < 2 && ft.IsSerializable && !ft.IsEnum && !ft.IsPrimitive && ft != typeof(string)
                    && (ft.IsValueType ? ft.Namespace == null : !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null))
                {
                    if (value == null) value = Activator.CreateInstance(ft);
                    if (ft.Namespace == null) Fill(value, holder.Find(f.Name), null, nesting + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // Every instance field down to Object is copied as it stands, serialized or not,
                // and lists and class instances are shared between original and copy; Unity's
                // Instantiate of such an asset copies only its serialized data and gives the copy
                // its own lists and nested class instances.
                foreach (FieldInfo f in Fields(original.GetType(), typeof(Object))) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = null;
            Build(() =>
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray()) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldPositionStays && !position.HasValue);
                if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag; go.layer = source.layer; go.activeSelfValue = source.activeSelf; go.lenient = source.lenient;
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            foreach (Component c in go.AllComponents()) Added(c);
            return go;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType(), typeof(Component)))
            {
                bool stub = f.DeclaringType.Namespace != null;
                if (f.IsStatic || f.IsLiteral || f.Name == "children" || f.Name == "parentValue" || !stub && !Serialized(f)) continue;
                f.SetValue(target, CopyValue(f.GetValue(source), map, stub));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool stub)
        {
            // A null string or a null serializable-class field stays null in the copy here, while
            // Unity's serialization gives the clone an empty string or a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, stub), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map, stub));
                return copy;
            }
            if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
            // Values of types in a namespace, such as AnimationCurve, and other values in stub
            // fields are passed on by reference, so the clone shares them with the original;
            // Unity's Instantiate gives the clone its own copies of serialized values such as
            // curves.
            if (stub || !value.GetType().IsSerializable || value.GetType().Namespace != null) return value;
            object clone = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in Fields(value.GetType(), null).Where(Serialized)) f.SetValue(clone, CopyValue(f.GetValue(value), map, false));
            return clone;
        }
    }
}
