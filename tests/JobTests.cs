/*
 * Tests the example app's jobs through a Phone helper. Each job gets one fact, or a theory run
 * once for the "animal" scene and once for the "fruit" scene: placing and replacing a model by
 * tapping, turning it by dragging, the yes/no dialogs, the animation and audio buttons, hiding
 * planes, saving the screen, toasts, the scene menu and session status. A test builds a phone,
 * feeds it taps, presses or text commands, then reads the results from engine statics such as
 * Object.FindObjectsOfType, Application.quitRequested, AndroidJavaObject.toasts and
 * Screen.sleepTimeout.
 */
using System;
using System.IO;
using System.Linq;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The scripts and the stand-ins keep engine state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the example's own scene and input; a tap at (540, 480) meets the floor.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Starts the scene with a model already standing on the floor, asserting one was placed so
    /// that a later failure can't come from an empty scene.
    /// </summary>
    static Phone Placed(string scene)
    {
        var phone = new Phone(scene);
        phone.Tap(540, 480);
        Assert.NotNull(phone.Model());
        return phone;
    }

    [Fact]
    public void TapOnTheFloorPlacesTheElephantOnAnAnchorAndOnlyThere()
    {
        var phone = new Phone("animal");
        phone.Tap(540, 480);
        var model = phone.Model();
        Assert.Equal("elephant(Clone)", model.name);
        Assert.Equal(0, model.transform.position.y, 3);
        // The expected depth works out as 1.5 / (0.5 × tan 30°) = 1.5 / 0.2887 ≈ 5.196, compared
        // to three decimal places.
        Assert.Equal(1.5f / (0.5f * (float)Math.Tan(Math.PI / 6)), model.transform.position.z, 3);
        // The model faces 180 degrees, checked to one decimal place.
        Assert.Equal(180, Phone.Turn(model), 1);
        Assert.NotNull(model.transform.parent.GetComponent<Anchor>());

        // A second tap replaces it.
        phone.Tap(300, 600);
        // Exactly one Animator shows that the first model went away; a left-over clone would make
        // two.
        Assert.Single(Object.FindObjectsOfType<Animator>());
        // x = 300 lies left of the screen's centre at 540, so the new model lands on the negative
        // x side.
        Assert.True(phone.Model().transform.position.x < 0);
        var second = phone.Model();

        // A name with no model places nothing and leaves the model as it stands.
        phone.Press("ChangeAlphapet", "LION");
        phone.Tap(540, 480);
        Assert.Same(second, phone.Model());
        Assert.Equal(180, Phone.Turn(second), 1);
        phone.Press("ChangeAlphapet", "ELEPHANT");

        // Above the horizon the ray meets no plane; from under the floor it meets the plane's back.
        phone.Tap(540, 1500);
        Assert.Same(second, phone.Model());
        // The second tap uses the same screen point as the first, so the only difference is the
        // camera's position. The single Animator then proves that no hidden clone was made.
        phone.Execute("move 0 -1 0");
        phone.Tap(540, 1500);
        Assert.Same(second, phone.Model());
        Assert.Single(Object.FindObjectsOfType<Animator>());
    }

    [Fact]
    public void EachFruitLabelPlacesItsOwnPrefab()
    {
        var phone = Placed("fruit");
        Assert.Equal("apple(Clone)", phone.Model().name);
        var labels = new[]
        {
            "APPLE apple", "BANANA banana", "CHERRY cherry", "DRAGON FRUIT dragonfruit", "EGG FRUIT EggFruit",
            "FIG fig", "GRAPE grapes", "HONEYDEW MELON HoneydewMelon", "IVY FRUIT IvyFruit", "JACK FRUIT jackFruit",
            "KIWI kiwi", "LEMON lemon", "MANGO mango", "NECTARINE Nectarine", "ORANGE orange", "PAPAYA papaya",
            "QUINCE Quince", "RASPBERRY rasberry", "STRAWBERRY strawberry", "TOMATO tomato", "UGNI Ugni",
            "VELVET BEAN VelvetBean", "WATER MELON watermelon", "XIMENIA Ximenia", "YAM Yam", "ZUCCHINI Zucchini"
        };
        foreach (var pair in labels)
        {
            // Splitting at the last space keeps labels of two words whole, so "DRAGON FRUIT
            // dragonfruit" gives the label "DRAGON FRUIT" and the prefab "dragonfruit". Prefab
            // names are checked exactly as spelt, "rasberry" included.
            var split = pair.LastIndexOf(' ');
            phone.Press("ChangeAlphapet", pair.Substring(0, split));
            phone.Tap(540, 480);
            Assert.Equal(pair.Substring(split + 1) + "(Clone)", phone.Model().name);
        }
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void OneFingerDragTurnsTheModelAndTwoFingersDoNot(string scene)
    {
        var phone = Placed(scene);
        // Starting from 180, a 20-pixel drag leaves the model at 170 degrees, which is half a
        // degree per pixel, turned the other way.
        phone.Drag(540, 1500, 20);
        Assert.Equal(170, Phone.Turn(phone.Model()), 1);

        // Both fingers carry the same 20-pixel move, so any turn would show up as a change from
        // 170.
        var moved = new Touch { phase = TouchPhase.Moved, position = new Vector2(560, 1500), deltaPosition = new Vector2(20, 0) };
        phone.Fingers(moved, moved);
        Assert.Equal(170, Phone.Turn(phone.Model()), 1);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void DeleteRemovesTheModelOnlyOnYes(string scene)
    {
        var phone = Placed(scene);
        phone.Press("DeleteObject", "No");
        Assert.NotNull(phone.Model());
        phone.Press("DeleteObject", "Yes");
        Assert.Null(phone.Model());
    }

    [Fact]
    public void StopRunsTheClipToItsEndAndStartRestartsIt()
    {
        var phone = Placed("animal");
        var animator = phone.Model().GetComponent<Animator>();
        var director = phone.Model().GetComponent<PlayableDirector>();

        phone.Press("StopAnimation");
        // Stop leaves the clip at exactly its full length, which the test reads as the clip having
        // been run to its end.
        Assert.Equal(200, animator.speed);
        Assert.Equal(animator.clipLength, animator.clipTime);
        phone.Press("StartAnimation");
        Assert.Equal(1, animator.speed);
        // After a restart, the clip time must be back near zero. The 0.1-second bound leaves room
        // for the frames that run during the press.
        Assert.True(animator.clipTime < 0.1f);

        // The second pair of buttons also drives the PlayableDirector, so its playing state is
        // checked along with the clip.
        phone.Press("StopTheAnimation");
        Assert.Equal(animator.clipLength, animator.clipTime);
        Assert.False(director.isPlaying);
        phone.Press("StartTheAnimation");
        Assert.Equal(1, animator.speed);
        Assert.True(animator.clipTime < 0.1f);
        Assert.True(director.isPlaying);

        // With the model deleted, or none placed yet, the buttons do nothing.
        phone.Press("DeleteObject", "Yes");
        phone.Press("StopAnimation");
        // The animator is still held from before the delete; its speed staying at 1 shows that
        // Stop no longer reached it.
        Assert.Equal(1, animator.speed);
        // Pressed on a fresh phone with nothing placed. There is no assertion, so the test only
        // needs the press to run.
        new Phone("animal").Press("StartAnimation");
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void PlayAudioPlaysTheSceneClipOnYesAndStopsOtherwise(string scene)
    {
        var phone = new Phone(scene);
        phone.Press("PlayAudio", "Yes");
        Assert.True(phone.audioSource.isPlaying);
        // The clip name depends on the scene, for example "fruit sound".
        Assert.Equal(scene + " sound", phone.audioSource.clip.name);
        phone.Press("PlayAudio", "No");
        Assert.False(phone.audioSource.isPlaying);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void DisablePlaneHidesRendererAndVisualizerOnYes(string scene)
    {
        var phone = new Phone(scene);
        var plane = GameObject.FindGameObjectsWithTag("plane").Single();
        phone.Press("DisablePlane", "Yes");
        Assert.False(plane.GetComponent<Renderer>().enabled);
        Assert.False(plane.GetComponent<DetectedPlaneVisualizer>().enabled);
        phone.Press("DisablePlane", "No");
        Assert.True(plane.GetComponent<Renderer>().enabled);
        Assert.True(plane.GetComponent<DetectedPlaneVisualizer>().enabled);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void SaveImageWritesTheScreenIntoTheKidsArAlbum(string scene)
    {
        // A new temporary folder for each run, named with a fresh Guid, so that a file from an
        // earlier run can't pass the size check. It is deleted at the end.
        NativeGallery.galleryFolder = Path.Combine(Path.GetTempPath(), "gallery-" + Guid.NewGuid());
        var phone = new Phone(scene);
        var console = new StringWriter();
        var stdout = Console.Out;
        // Console output is captured only around the press and put back at once, so that output
        // from later tests still reaches the real console.
        Console.SetOut(console);
        phone.Press("SaveImage", "shot.png");
        Console.SetOut(stdout);
        // The screen is read once the frame is drawn.
        Assert.DoesNotContain("ReadPixels", console.ToString());
        var saved = Path.Combine(NativeGallery.galleryFolder, "KidsAR", "shot.png");
        // 1080 × 1920 pixels × 3 bytes = 6,220,800 bytes, which is the exact length expected.
        Assert.Equal(Screen.width * Screen.height * 3, new FileInfo(saved).Length);
        Directory.Delete(NativeGallery.galleryFolder, true);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void ZoomShowsItsToast(string scene)
    {
        var phone = new Phone(scene);
        phone.Press("ZoomTheObject");
        // The whole list is compared, so an extra toast would fail the test as well.
        Assert.Equal(new[] { "Zoom" }, AndroidJavaObject.toasts);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void SceneMenuLoadsTheListedScenesOnly(string scene)
    {
        var phone = new Phone(scene);
        phone.Press("ChangeTheScene", "LEARN ALPHABETS");
        Assert.Equal("AlphapetScene", SceneManager.GetActiveScene().name);
        phone.Press("ChangeTheScene", "KNOW ABOUT FRUITS & VEGETABLES");
        Assert.Equal("FruitScene", SceneManager.GetActiveScene().name);
        phone.Press("ChangeTheScene", "KNOW ABOUT ANIMALS");
        Assert.Equal("AnimalScene", SceneManager.GetActiveScene().name);
        // A menu entry with no scene behind it leaves the last scene loaded, "AnimalScene",
        // active.
        phone.Press("ChangeTheScene", "KNOW ABOUT PLANETS");
        Assert.Equal("AnimalScene", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void ClearSceneOnYesRemovesModelHidesPlanesAndUnloads(string scene)
    {
        var phone = Placed(scene);
        var active = SceneManager.GetActiveScene().name;
        var renderer = GameObject.FindGameObjectsWithTag("plane").Single().GetComponent<Renderer>();
        phone.Press("ClearScene", "No");
        Assert.NotNull(phone.Model());
        Assert.True(renderer.enabled);
        Assert.Equal(active, SceneManager.GetActiveScene().name);

        phone.Press("ClearScene", "Yes");
        Assert.Null(phone.Model());
        Assert.False(renderer.enabled);
        // Unloading leaves no active scene, which shows up as an empty name.
        Assert.Equal("", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void QuitOnYesOrTheBackKey(string scene)
    {
        var phone = new Phone(scene);
        phone.Press("QuiteTheApplication", "No");
        Assert.False(Application.quitRequested);
        phone.Press("QuiteTheApplication", "Yes");
        Assert.True(Application.quitRequested);

        // A new phone, so that the back key is checked apart from the dialog.
        phone = new Phone(scene);
        phone.Back();
        Assert.True(Application.quitRequested);
    }

    [Theory]
    [InlineData("animal")]
    [InlineData("fruit")]
    public void SessionStatusSetsSleepAndErrorsToastThenQuit(string scene)
    {
        var phone = new Phone(scene);
        // Right after the scene is built, the timeout is already NeverSleep (-1) and not
        // SystemSetting (-2), so the app has set it itself.
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        phone.Execute("status NotTracking");
        Assert.Equal(15, Screen.sleepTimeout);
        phone.Execute("status Tracking");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        phone.Execute("status ErrorPermissionNotGranted");
        // After the error status, 20 frames show the toast but have not yet quit; the quit only
        // comes within the next 5 frames.
        phone.Frames(20);
        Assert.Equal(new[] { "Camera permission is needed to run this application." }, AndroidJavaObject.toasts);
        Assert.False(Application.quitRequested);
        phone.Frames(5);
        Assert.True(Application.quitRequested);

        phone = new Phone(scene);
        phone.Execute("status FatalError");
        // For the fatal error, 25 frames are enough for both the toast and the quit.
        phone.Frames(25);
        Assert.Equal(new[] { "ARCore encountered a problem connecting.  Please start the app again." }, AndroidJavaObject.toasts);
        Assert.True(Application.quitRequested);
    }
}
