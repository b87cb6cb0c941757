// Stand-in for the Unity engine's sound, animation, rendering, screenshot and scene parts. Nothing
// is heard or drawn here: each keeps the state that a person would see or hear.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Plays one clip of clipLength seconds, which the host sets, and stops at its end.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public float clipLength = 1;

        /// <summary>Where the clip stands, in seconds.</summary>
        public float clipTime { get; private set; }

        public void Rebind()
        {
            clipTime = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (enabled)
            {
                clipTime = Math.Min(clipTime + speed * deltaTime, clipLength);
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// The phone's camera: its transform is the phone's pose.
    /// </summary>
    public class Camera : Behaviour
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture2D : Object
    {
        public readonly int width;
        public readonly int height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>
        /// Nothing renders here, so the screen reads as black. As in the engine, the screen can
        /// only be read once the frame is drawn; before that the error is logged and nothing read.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (!PlayerLoop.frameDrawn)
            {
                Console.WriteLine("Error: ReadPixels read the screen before the frame was drawn");
                return;
            }
            for (var row = 0; row < (int)source.height; row++)
            {
                Array.Clear(pixels, ((destY + row) * width + destX) * 3, (int)source.width * 3);
            }
        }

        public void Apply()
        {
        }

        public byte[] GetRawTextureData()
        {
            return pixels;
        }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Keeps which scene is active; scene contents are not loaded here.
    /// </summary>
    public static class SceneManager
    {
        internal static string activeScene = "";

        public static void LoadSceneAsync(string sceneName)
        {
            activeScene = sceneName;
        }

        public static void UnloadSceneAsync(string sceneName)
        {
            if (activeScene == sceneName)
            {
                activeScene = "";
            }
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }
    }
}
