// Stand-in for the Unity engine's bridge to Android's Java objects: only the calls the app makes,
// the current activity, its runOnUiThread and Toast.makeText(...).show().
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        /// <summary>Every toast shown, in order.</summary>
        public static readonly List<string> toasts = new List<string>();

        protected readonly string className;
        readonly string text;

        internal AndroidJavaObject(string className, string text = null)
        {
            this.className = className;
            this.text = text;
        }

        public void Call(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                // Android queues the runnable on its UI thread, but this stub runs it at once on
                // the calling thread.
                case "android.app.Activity.runOnUiThread":
                    ((AndroidJavaRunnable)args[0])();
                    break;
                case "android.widget.Toast.show":
                    toasts.Add(text);
                    Console.WriteLine("Toast: " + text);
                    break;
                default:
                    // Any other method throws here, while Unity would look it up in Java through
                    // JNI.
                    throw new NotSupportedException(className + "." + methodName);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className + "." + fieldName != "com.unity3d.player.UnityPlayer.currentActivity")
            {
                throw new NotSupportedException(className + "." + fieldName);
            }
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }

        /// <summary>
        /// Toast.makeText(context, text, duration).
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className + "." + methodName != "android.widget.Toast.makeText")
            {
                throw new NotSupportedException(className + "." + methodName);
            }
            // The context and duration arguments are ignored here.
            return (T)(object)new AndroidJavaObject(className, (string)args[1]);
        }
    }
}
