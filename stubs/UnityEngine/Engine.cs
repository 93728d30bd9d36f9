// Stand-in for the Unity engine's frame loop, time, input, saved settings, scenes and UI. No
// rendering or sound: the start (play/) runs the frames and reads what is on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<(MonoBehaviour behaviour, float time, string method)> invokes = new();
        static List<(MonoBehaviour behaviour, IEnumerator routine)> coroutines = new();
        static HashSet<(Collider, Collider)> touching = new();

        static List<T> Live<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        // One frame: a pending scene load, Awake, Start, physics, coroutines, Update, then invokes.
        public static void Frame()
        {
            SceneManager.Load();
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Send("Awake");
            }
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }

            foreach (var body in Live<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            // A trigger that starts to overlap another collider tells the scripts on its object.
            var colliders = Live<Collider>();
            HashSet<(Collider, Collider)> overlapping = new();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var other in colliders.Where(c => c != trigger && (c.transform.position - trigger.transform.position).magnitude < c.radius + trigger.radius))
                {
                    overlapping.Add((trigger, other));
                    if (!touching.Contains((trigger, other)) && trigger.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
                    {
                        trigger.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnTriggerEnter", other));
                    }
                }
            }
            touching = overlapping;

            var running = coroutines;
            coroutines = new();
            foreach (var (behaviour, routine) in running.Where(c => c.behaviour && c.behaviour.gameObject.activeInHierarchy))
            {
                Resume(behaviour, routine);
            }

            foreach (var behaviour in Live<MonoBehaviour>().Where(b => b && b.gameObject.activeInHierarchy))
            {
                behaviour.Send("Update");
            }

            Time.time += Time.deltaTime;
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.behaviour)
                {
                    due.behaviour.Send(due.method);
                }
            }
            Input.keysDown.Clear();
        }

        // Runs a coroutine to its next yield; it resumes once a frame after the physics step.
        internal static void Resume(MonoBehaviour behaviour, IEnumerator routine)
        {
            try
            {
                if (routine != null && routine.MoveNext())
                {
                    coroutines.Add((behaviour, routine));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }

    public static class Time
    {
        public const float deltaTime = 1 / 50f;
        public static float time;
    }

    public enum KeyCode
    {
        R
    }

    // Holds what the start sets: the axes until changed, a key for one frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<KeyCode> keysDown = new();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    // Kept as key=value lines in a file in the working directory.
    public static class PlayerPrefs
    {
        public const string file = "PlayerPrefs.txt";

        static Dictionary<string, float> Read() => !File.Exists(file) ? new Dictionary<string, float>() :
            File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));

        public static float GetFloat(string key) => Read().GetValueOrDefault(key);

        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit() => hasQuit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes that the start registers, by name.
        public static readonly Dictionary<string, Action> scenes = new();
        public static string activeScene;
        static string next;

        public static void LoadScene(string sceneName) => next = sceneName;

        // Between frames every object not kept is destroyed and the next scene is built.
        internal static void Load()
        {
            if (next == null)
            {
                return;
            }
            GameObject.all.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            activeScene = next;
            next = null;
            scenes[activeScene]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    // Holds the method it calls when the start clicks it.
    public class Button : Component
    {
        public Action onClick;
    }
}
