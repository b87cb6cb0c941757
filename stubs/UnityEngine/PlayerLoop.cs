// Stand-in for the Unity engine's player loop, input, screen, application and console. The host
// sets the input for a frame and runs the frames; nothing here reads a real device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleARCore;

namespace UnityEngine
{
    /// <summary>
    /// Runs one frame a call: Start on each new enabled behaviour, Update on every live enabled
    /// one, the animators' clips, the Invoke calls that are due, then, once the frame is drawn,
    /// the coroutines that wait for its end.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>Engine time in seconds since the scene was built.</summary>
        public static double time;

        /// <summary>Whether the frame is drawn, so that the screen can be read.</summary>
        internal static bool frameDrawn;

        static readonly List<IEnumerator> endOfFrame = new List<IEnumerator>();

        static readonly List<(MonoBehaviour target, string methodName, double due)> invokes =
            new List<(MonoBehaviour target, string methodName, double due)>();

        internal static void Schedule(MonoBehaviour target, string methodName, float delay)
        {
            invokes.Add((target, methodName, time + delay));
        }

        public static void RunFrame(float deltaTime)
        {
            time += deltaTime;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour != null && behaviour.enabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var animator in Object.FindObjectsOfType<Animator>())
            {
                animator.Advance(deltaTime);
            }
            // A small margin, so that frames that add up to the delay reach it.
            var due = invokes.Where(i => i.due <= time + 1e-6).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var call in due.Where(i => i.target != null))
            {
                Call(call.target, call.methodName);
            }
            frameDrawn = true;
            var waiting = endOfFrame.ToList();
            endOfFrame.Clear();
            waiting.ForEach(Resume);
            frameDrawn = false;
        }

        /// <summary>
        /// Runs a coroutine to its next yield; each yield waits for the end of a frame, the only
        /// wait that the app uses. An exception is written to the console.
        /// </summary>
        internal static void Resume(IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    endOfFrame.Add(routine);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }

        // An exception from a script is written to the console and the loop goes on.
        static void Call(MonoBehaviour target, string methodName)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        /// <summary>
        /// Empties the scene and puts the engine, the device and the phone back as they start.
        /// </summary>
        public static void Reset()
        {
            time = 0;
            invokes.Clear();
            endOfFrame.Clear();
            GameObject.live.Clear();
            Input.touches = new Touch[0];
            Input.heldKeys.Clear();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Application.quitRequested = false;
            AndroidJavaObject.toasts.Clear();
            SceneManagement.SceneManager.activeScene = "";
            Session.Status = SessionStatus.None;
            Session.reportedTrackables.Clear();
        }
    }

    public static class Input
    {
        /// <summary>The fingers on the screen this frame, set by the host.</summary>
        public static Touch[] touches = new Touch[0];

        /// <summary>The keys held down this frame, set by the host.</summary>
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return heldKeys.Contains(key);
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        /// <summary>Whether the app has asked to quit.</summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("Application.Quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
