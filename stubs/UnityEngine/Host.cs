// Stand-in for the Unity engine: the host's side of it, which builds scenes, runs frames and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int frameCount, activeScene = -1, pendingScene = -1;

        /// <summary>
        /// The object of that name, an active one before an inactive one.
        /// </summary>
        public static GameObject Find(string name) =>
            objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>
        /// Puts finger fingerId at a screen position with a phase for the next frame.
        /// </summary>
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            touches.RemoveAll(t => t.fingerId == fingerId);
            touches.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
        }

        public static void ReleaseTouch(int fingerId)
        {
            int index = touches.FindIndex(t => t.fingerId == fingerId);
            if (index >= 0) touches[index] = new Touch { fingerId = fingerId, phase = TouchPhase.Ended, position = touches[index].position };
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key); else keys.Remove(key);
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            var later = nextFrame.ToList();
            nextFrame.Clear();
            if (pendingScene >= 0) LoadScene();
            later.ForEach(action => action());
            var live = components.Where(c => c.live).ToList();
            foreach (var c in live.Where(c => c.live && !c.started)) { c.started = true; Call(c, "Start"); }
            foreach (var c in live.Where(c => c.live && c.started)) Call(c, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (coroutine.frame < frameCount && coroutine.resumeAt <= Time.time && !coroutine.Step()) coroutines.Remove(coroutine);
            }
            foreach (var c in live.Where(c => c.live)) Call(c, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                var queued = destroyQueue.ToList();
                destroyQueue.Clear();
                DestroyNow(queued);
            }
            for (int i = touches.Count - 1; i >= 0; i--)
            {
                if (touches[i].phase == TouchPhase.Ended) touches.RemoveAt(i);
                else touches[i] = new Touch { fingerId = touches[i].fingerId, phase = TouchPhase.Stationary, position = touches[i].position };
            }
            frameCount++;
        }

        /// <summary>
        /// Destroys every object, kept ones too, and forgets the scenes, so that a new game can start.
        /// </summary>
        public static void Reset()
        {
            DestroyNow(objects.Where(o => o.transform.parent == null).ToList<Object>());
            coroutines.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            touches.Clear();
            keys.Clear();
            scenes.Clear();
            frameCount = 0;
            activeScene = pendingScene = -1;
            Shader.keywords.Clear();
            Application.platform = RuntimePlatform.Android;
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
        }

        private static void LoadScene()
        {
            DestroyNow(objects.Where(o => o.transform.parent == null && !o.kept).ToList<Object>());
            activeScene = pendingScene;
            pendingScene = -1;
            int first = components.Count;
            building = true;
            // A build index never passed to RegisterScene throws KeyNotFoundException here, inside
            // Frame, after the old scene's objects are already gone; Unity instead logs an error
            // for an unknown build index.
            scenes[activeScene]();
            building = false;
            Sync(components.Skip(first).ToList());
        }

        private static void DestroyNow(List<Object> targets)
        {
            var dying = components.Where(c => targets.Any(t => t is GameObject g ? c.IsUnder(g.transform) : t == c)).ToList();
            // Dying components get only OnDisable, and only if they were live; Unity also calls
            // OnDestroy on destroyed components that were awoken, which this stub never calls.
            Sync(dying, true);
            foreach (var c in dying)
            {
                c.destroyed = true;
                components.Remove(c);
                c.gameObject.components.Remove(c);
                if (c is Transform t)
                {
                    t.SetParent(null);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
        }

        /// <summary>
        /// Brings components' lifecycle up to date: Awake the first time their object is active, then
        /// OnEnable or OnDisable as they come alive or stop.
        /// </summary>
        internal static void Sync(List<Component> list, bool dying = false)
        {
            foreach (var c in list)
            {
                bool active = !dying && !c.destroyed && c.gameObject.activeInHierarchy;
                if (active && !c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                bool on = active && c.isEnabled;
                if (on != c.live)
                {
                    c.live = on;
                    Call(c, on ? "OnEnable" : "OnDisable");
                }
            }
        }

        private static void Call(Component c, string name)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (Type type = c.GetType(); method == null && type != typeof(Component); type = type.BaseType)
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }
    }
}
