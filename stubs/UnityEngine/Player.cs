// Stand-in for Unity's player loop (Unity has no such class): the host's handle on scenes, input
// and frames, in Unity's frame order, as shared/design.md describes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        // Level name → the builder that creates that scene's objects.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static string levelToLoad;
        private static bool building;
        private static readonly List<Touch> nextTouches = new List<Touch>();
        private static readonly List<GameObject> clicks = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Finger 0 at a screen point, in Input.touches for the next frame only.
        public static void Touch(Vector2 screenPoint, TouchPhase phase)
        {
            nextTouches.Add(new Touch { fingerId = 0, position = screenPoint, phase = phase });
        }

        // Clicks the object's Button during the next frame's Update phase.
        public static void Click(GameObject target)
        {
            clicks.Add(target);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.touches = nextTouches.ToArray();
            nextTouches.Clear();

            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => !b.started && b.isActiveAndEnabled).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in waiting.Where(b => b.isActiveAndEnabled))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
            }

            // FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
            // them zero or more times a frame to keep a fixed timestep.
            SendAll(Running(), "FixedUpdate");
            Physics2D.Step();

            List<MonoBehaviour> updating = Running();
            foreach (GameObject target in clicks.ToList().Where(o => o.activeInHierarchy))
            {
                target.GetComponent<Button>()?.onClick.Invoke();
            }
            clicks.Clear();
            SendAll(updating, "Update");
            SendAll(Running(), "OnGUI");

            foreach (GameObject gone in objects.Where(o => o.toDestroy).ToList())
            {
                Remove(gone);
            }
            Input.touches = new Touch[0];
            if (levelToLoad != null)
            {
                Load();
            }
        }

        private static void Load()
        {
            string level = levelToLoad;
            levelToLoad = null;
            foreach (GameObject gone in objects.Where(o => !o.kept).ToList())
            {
                Remove(gone);
            }
            Application.loadedLevelName = level;
            building = true;
            scenes[level]();
            building = false;
            foreach (GameObject loaded in objects.ToList())
            {
                Wake(loaded);
            }
            SendAll(Behaviours().Where(b => b.isActiveAndEnabled).ToList(), "OnLevelWasLoaded");
        }

        /// <summary>
        /// Removed behaviours get no OnDisable or OnDestroy in this stub, unlike Unity, which sends
        /// both.
        /// </summary>
        private static void Remove(GameObject gone)
        {
            foreach (Transform child in gone.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            gone.transform.parent = null;
            gone.destroyed = true;
            gone.components.ForEach(c => c.destroyed = true);
            objects.Remove(gone);
        }

        // Awake goes once to each behaviour of an active object, but waits while a scene is built.
        internal static void Wake(GameObject target)
        {
            if (building || !target.activeInHierarchy)
            {
                return;
            }
            // Only Awake is sent here, whereas Unity also sends OnEnable to each enabled behaviour
            // right after its Awake.
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                Send(behaviour, "Awake", null);
            }
            foreach (Transform child in target.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>();
        }

        private static List<MonoBehaviour> Running()
        {
            return Behaviours().Where(b => b.started && b.isActiveAndEnabled).ToList();
        }

        private static void SendAll(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.isActiveAndEnabled))
            {
                Send(behaviour, message, null);
            }
        }

        // Messages are found by name, private or public, with or without their parameter.
        internal static void Send(MonoBehaviour behaviour, string message, object argument)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            object[] arguments = method?.GetParameters().Length == 1 ? new[] { argument } : null;
            // An exception thrown by a message leaves Frame here, whereas Unity logs it and
            // carries on with the other scripts.
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void SendMessage(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }
    }
}
