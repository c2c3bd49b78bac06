// Stand-in for the Unity player loop: the registry of objects, the messages found by name, the frame
// (FixedUpdate and physics, Update, coroutines and Invoke, LateUpdate, rendering messages, OnGUI) and the
// destroys and scene loads at the end of the frame. The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal struct PendingDestroy { public Object target; public float time; }

        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly Queue<Event> guiEvents = new Queue<Event>();
        internal static readonly HashSet<Renderer> seenRenderers = new HashSet<Renderer>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void ResetState()
        {
            foreach (GameObject g in gameObjects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            foreach (Coroutine c in coroutines) c.done = true;
            gameObjects.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            guiEvents.Clear();
            seenRenderers.Clear();
        }

        internal static IEnumerable<GameObject> LiveObjects() { return gameObjects.Where(g => g.Live).ToList(); }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive = false)
        {
            List<GameObject> found = gameObjects.Where(g => includeInactive ? g.InScene : g.Live).ToList();
            if (type == typeof(GameObject)) return found;
            return found.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
        }

        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                list.AddRange(t.GetFields(Instance).Where(f => !f.IsInitOnly || t.Assembly == typeof(Engine).Assembly));
            return fields[type] = list.ToArray();
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System.Collections.Generic"
                || t.Namespace?.StartsWith("UnityEngine") == true && !t.IsInterface;
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(Instance).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 2);
            return messages[(type, name)] = m;
        }

        internal static object Call(Behaviour b, string name, object arg, object arg2 = null)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m == null) return null;
            object[] args = new[] { arg, arg2 }.Take(m.GetParameters().Length).ToArray();
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator) && name != nameof(MonoBehaviour.StartCoroutine) && IsLifecycle(name))
                    ((MonoBehaviour)b).StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a message and goes on with the next script;
                // here it is rethrown with its original stack, which ends the rest of this frame.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static bool IsLifecycle(string name) { return name == "Start" || name.StartsWith("OnTrigger") || name.StartsWith("OnCollision"); }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour b)
            {
                Call(b, "Awake", null);
                if (b.enabledFlag && !b.destroyed && b.owner.Live) Call(b, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject root)
        {
            if (!root.Live) return;
            foreach (GameObject g in root.Tree(false).ToList())
                foreach (Component c in g.components.ToList())
                {
                    if (!c.awoken) Wake(c);
                    else if (c is MonoBehaviour b && b.enabledFlag) Call(b, "OnEnable", null);
                }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in root.Tree(false).ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopWork(b);
                    if (b.awoken && b.enabledFlag) Call(b, "OnDisable", null);
                }
        }

        static void StopWork(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == b)) c.done = true;
            invokes.RemoveAll(i => i.owner == b);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.Tree().Reverse().ToList())
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    gameObjects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                StopWork(b);
                bool live = b.owner.Live;
                if (b.awoken && b.enabledFlag && live) Call(b, "OnDisable", null);
                if (b.awoken) Call(b, "OnDestroy", null);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.owner.components.Remove(c);
        }

        static List<MonoBehaviour> Running()
        {
            return LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabledFlag && b.awoken)
                .OrderBy(b => Order(b.GetType())).ToList();
        }

        static int Order(Type type)
        {
            // Only the DefaultExecutionOrder attribute sets a script's order here, while Unity
            // also applies the project's Script Execution Order settings; because OrderBy is
            // stable, equal orders run in object and component order.
            if (!orders.TryGetValue(type, out int order)) orders[type] = order = type.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            return order;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Running())
            {
                if (b.destroyed || !b.enabledFlag || !b.owner.Live) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                    if (b.destroyed || !b.enabledFlag || !b.owner.Live) continue;
                }
                Call(b, message, null);
            }
        }

        internal static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            foreach (MonoBehaviour b in Running())
                if (!b.started && !b.destroyed && b.enabledFlag && b.owner.Live)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            foreach (AudioSource a in FindObjects(typeof(AudioSource)).Cast<AudioSource>().Where(a => !a.awakePlayed && a.enabled).ToList())
            {
                a.awakePlayed = true;
                if (a.playOnAwake) a.Play();
            }
            while (Time.fixedTimeInternal + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTimeInternal += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Each("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                Resume(w => w is WaitForFixedUpdate);
            }
            Each("Update");
            Resume(w => !(w is WaitForFixedUpdate || w is WaitForEndOfFrame));
            foreach (PendingInvoke i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0) i.time += i.repeat;
                else invokes.Remove(i);
                if (i.owner != null && i.owner.owner.Live) Call(i.owner, i.method, null);
                else invokes.Remove(i);
            }
            Each("LateUpdate");
            Render();
            // Only a Repaint is added each frame, with any queued events, unlike Unity, which also
            // sends Layout events to OnGUI unless useGUILayout is off.
            guiEvents.Enqueue(new Event { type = EventType.Repaint });
            while (guiEvents.Count > 0)
            {
                Event.current = guiEvents.Dequeue();
                foreach (MonoBehaviour b in Running()) if (b.enabledFlag && b.owner.Live) Call(b, "OnGUI", null);
                Event.current = null;
            }
            Resume(w => w is WaitForEndOfFrame);
            foreach (PendingDestroy d in pendingDestroys.Where(d => d.time <= Time.time).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.target);
            }
            coroutines.RemoveAll(c => c.done);
            UnityEngine.SceneManagement.SceneManager.ApplyPendingLoad();
        }

        static void Render()
        {
            var screen = new RenderTexture(Screen.width, Screen.height, 24);
            foreach (Camera cam in FindObjects(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToList())
                foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>())
                    if (b.enabledFlag && !b.destroyed) Call(b, "OnRenderImage", screen, screen);
            foreach (Renderer r in FindObjects(typeof(Renderer)).Cast<Renderer>().ToList())
                if (r.enabled && seenRenderers.Add(r)) r.gameObject.SendMessage("OnBecameVisible");
        }

        static void Resume(Func<object, bool> due)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.yieldFrame == Time.frameCount && !(c.waiting is WaitForEndOfFrame) || !Ready(c, due)) continue;
                Advance(c);
            }
        }

        static bool Ready(Coroutine c, Func<object, bool> due)
        {
            switch (c.waiting)
            {
                case WaitForSeconds _: return due(c.waiting) && Time.time >= c.resumeAt;
                case WaitForSecondsRealtime _: return due(c.waiting) && Time.unscaledTime >= c.resumeAt;
                case Coroutine inner: return due(c.waiting) && inner.done;
                default: return due(c.waiting);
            }
        }

        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner == null || !c.owner.owner.Live) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch { c.done = true; throw; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds s) c.resumeAt = Time.time + s.seconds;
                if (y is WaitForSecondsRealtime r) c.resumeAt = Time.unscaledTime + r.seconds;
                return;
            }
        }
    }
}
