// The engine's and the phone's part for the example: builds a scene in code as the editor would
// hold it, and turns commands into touches, button presses and frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using GoogleARCore.Examples.HelloAR;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class Phone
{
    public const float FrameLength = 0.02f;

    public readonly Camera camera;
    public readonly AudioSource audioSource;

    /// <summary>
    /// Builds the "animal" or the "fruit" scene and runs its first frame.
    /// </summary>
    public Phone(string scene)
    {
        PlayerLoop.Reset();
        Session.Status = SessionStatus.Tracking;

        // The phone stands 1.5 m above the floor and looks ahead, along z.
        camera = new GameObject("First Person Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 1.5f, 0);
        var floor = new DetectedPlane(new Pose(new Vector3(0, 0, 5), Quaternion.identity), 10, 10);
        Session.reportedTrackables.Add(floor);

        // The plane's visual, as the SDK's plane generator makes it from DetectedPlanePrefab.
        var planePrefab = new GameObject("Plane Visualizer", false) { tag = "plane" };
        planePrefab.AddComponent<Renderer>();
        planePrefab.AddComponent<DetectedPlaneVisualizer>();
        Object.Instantiate(planePrefab, floor.CenterPose.position, floor.CenterPose.rotation);

        audioSource = new GameObject("Audio Source").AddComponent<AudioSource>();
        var controllerObject = new GameObject("Controller");
        var controller = scene == "animal"
            ? (MonoBehaviour)controllerObject.AddComponent<AnimalPlacerController>()
            : controllerObject.AddComponent<FruitPlacerController>();

        // The inspector's wiring of the controller's public fields; each model prefab is named after its field.
        foreach (var field in controller.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            var value = field.FieldType == typeof(Camera) ? camera
                : field.FieldType == typeof(AudioSource) ? audioSource
                : field.FieldType == typeof(AudioClip) ? new AudioClip { name = scene + " sound" }
                : field.Name == "DetectedPlanePrefab" ? planePrefab
                : (Object)Prefab(field.Name);
            field.SetValue(controller, value);
        }
        SceneManager.LoadSceneAsync(scene == "animal" ? "AnimalScene" : "FruitScene");
        Frames(1);
    }

    static GameObject Prefab(string name)
    {
        var model = new GameObject(name, false);
        if (name == "elephant")
        {
            model.AddComponent<Animator>().clipLength = 2;
            var director = model.AddComponent<PlayableDirector>();
            // It plays on awake, so each placed elephant comes playing.
            director.Play();
            model.AddComponent<SandS>().playableDirector = director;
        }
        return model;
    }

    /// <summary>
    /// The placed model: the object that stands on an ARCore anchor, or null.
    /// </summary>
    public GameObject Model()
    {
        var placed = Object.FindObjectsOfType<Transform>()
            .FirstOrDefault(t => t.parent != null && t.parent.GetComponent<Anchor>() != null);
        return placed == null ? null : placed.gameObject;
    }

    /// <summary>
    /// The model's turn about the world's up axis in degrees, read off where it faces.
    /// </summary>
    public static double Turn(GameObject model)
    {
        var facing = model.transform.rotation * new Vector3(0, 0, 1);
        return (Math.Atan2(facing.x, facing.z) * 180 / Math.PI + 360) % 360;
    }

    public void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(FrameLength);
        }
    }

    /// <summary>
    /// One frame with these fingers on the screen.
    /// </summary>
    public void Fingers(params Touch[] touches)
    {
        Input.touches = touches;
        Frames(1);
        Input.touches = new Touch[0];
    }

    public void Tap(float x, float y)
    {
        Fingers(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
        Fingers(new Touch { phase = TouchPhase.Ended, position = new Vector2(x, y) });
    }

    public void Drag(float x, float y, float dx)
    {
        Fingers(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
        Fingers(new Touch { phase = TouchPhase.Moved, position = new Vector2(x + dx, y), deltaPosition = new Vector2(dx, 0) });
        Fingers(new Touch { phase = TouchPhase.Ended, position = new Vector2(x + dx, y) });
    }

    public void Back()
    {
        Input.heldKeys.Add(KeyCode.Escape);
        Frames(1);
        Input.heldKeys.Remove(KeyCode.Escape);
    }

    /// <summary>
    /// A UI button: calls the public method on the scene's component that has it, as OnClick
    /// does, then runs a frame. Answers false when no component has it.
    /// </summary>
    public bool Press(string name, string argument = null)
    {
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (method != null)
            {
                var parameters = method.GetParameters();
                method.Invoke(behaviour, parameters.Length == 0 ? null
                    : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) });
                Frames(1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Carries out one typed command; a mistake in it is said in one line.
    /// </summary>
    public void Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            var rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "tap": Tap(number(1), number(2)); break;
                case "drag": Drag(number(1), number(2), number(3)); break;
                case "back": Back(); break;
                case "status": Session.Status = Enum.Parse<SessionStatus>(rest); Frames(1); break;
                case "move": camera.transform.position = new Vector3(number(1), number(2), number(3)); Frames(1); break;
                case "wait": Frames((int)Math.Round(number(1) / FrameLength)); break;
                case "press":
                    var name = words.Length > 1 ? words[1] : "";
                    var argument = words.Length > 2 ? rest.Substring(name.Length).Trim() : null;
                    if (!Press(name, argument))
                    {
                        Console.WriteLine("No button calls " + name);
                    }
                    break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Cannot read: " + line.Trim());
        }
    }

    /// <summary>
    /// One line of what a person would see on the phone.
    /// </summary>
    public string Describe()
    {
        var model = Model();
        var text = "model none";
        if (model != null)
        {
            var turn = Turn(model);
            var p = model.transform.position;
            text = FormattableString.Invariant($"model {model.name} at ({p.x:F2}, {p.y:F2}, {p.z:F2}) turned {turn:F0}");
            var animator = model.GetComponent<Animator>();
            if (animator != null)
            {
                text += FormattableString.Invariant($" | animation speed {animator.speed}, {animator.clipTime:F2} of {animator.clipLength:F2} s");
            }
            var director = model.GetComponent<PlayableDirector>();
            if (director != null)
            {
                text += " | director " + (director.isPlaying ? "playing" : "stopped");
            }
        }
        var planes = GameObject.FindGameObjectsWithTag("plane").Any(p => p.GetComponent<Renderer>().enabled);
        var scene = SceneManager.GetActiveScene().name;
        var sleep = Screen.sleepTimeout == SleepTimeout.NeverSleep ? "never"
            : Screen.sleepTimeout == SleepTimeout.SystemSetting ? "system" : Screen.sleepTimeout + " s";
        return text + " | planes " + (planes ? "shown" : "hidden") + " | sound " + (audioSource.isPlaying ? "playing" : "stopped")
            + " | scene " + (scene == "" ? "none" : scene) + " | sleep " + sleep;
    }
}
