// Stand-in for the Unity engine (UnityEngine): the host's part that runs the player loop, with Time and Input.
// PlayerHost is not Unity API: the example and the tests drive frames, keys and launches through it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerHost
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static float fixedPending;
        internal static int frameCount;
        public static bool quit;

        // One frame: fixed steps with the trigger check, Start, Update, coroutines, LateUpdate, then
        // what was destroyed leaves the scene.
        public static void Step(float deltaTime)
        {
            frameCount++;
            Input.down.Clear();
            Input.down.UnionWith(pressed);
            pressed.Clear();
            Time.time += deltaTime;
            for (fixedPending += deltaTime; fixedPending >= Time.fixedDeltaTime - 0.0001f; fixedPending -= Time.fixedDeltaTime)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                CheckTriggers();
            }
            Time.deltaTime = deltaTime;
            Send("Update");
            foreach (var c in coroutines.ToList())
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else if (c.Ready())
                    c.Advance();
            coroutines.RemoveAll(c => c.done);
            Send("LateUpdate");
            Sweep();
        }

        public static void PressKey(KeyCode key) { pressed.Add(key); }

        // A new launch: every object is destroyed, PlayerPrefs are kept.
        public static void NewLaunch()
        {
            GameObject.scene.ForEach(Object.Destroy);
            Sweep();
            coroutines.Clear();
            touching.Clear();
            quit = false;
            Time.time = Time.fixedTime = 0;
        }

        private static void Send(string message)
        {
            var live = GameObject.Active().SelectMany(g => g.Live()).OfType<Behaviour>().ToList();
            foreach (var b in live.Where(b => b.awoken && !b.started && b.enabled))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in live)
                if (b.started && b.enabled && b && b.gameObject.activeInHierarchy)
                    b.Send(message);
        }

        // OnTriggerEnter goes to both objects when a collider first overlaps a trigger.
        private static void CheckTriggers()
        {
            var colliders = GameObject.Active().SelectMany(g => g.Live()).OfType<SphereCollider>().Where(c => c.enabled).ToList();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject))
                {
                    if (Vector3.Distance(trigger.transform.position, other.transform.position) > trigger.radius + other.radius)
                        touching.Remove((trigger, other));
                    else if (touching.Add((trigger, other)))
                    {
                        trigger.gameObject.SendMessage("OnTriggerEnter", other);
                        other.gameObject.SendMessage("OnTriggerEnter", trigger);
                    }
                }
        }

        private static void Sweep()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                var gone = o is GameObject g ? g.Tree().ToList() : new List<GameObject>();
                foreach (var c in o is Component one ? new List<Component> { one } : gone.SelectMany(x => x.components).ToList())
                {
                    if (c.awoken)
                        c.Send("OnDestroy");
                    if (o is Component)
                        c.gameObject.components.Remove(c);
                }
                gone.ForEach(x => GameObject.scene.Remove(x));
                if (o is GameObject root)
                    root.transform.parentTransform?.children.Remove(root.transform);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Plain fields set by the host in this stub, where Unity's are read-only properties.
        /// </summary>
        public static float deltaTime, time, fixedTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public enum KeyCode { None, Escape }
}
