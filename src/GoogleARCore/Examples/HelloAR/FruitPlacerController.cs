#pragma warning disable 0618

namespace GoogleARCore.Examples.HelloAR
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    using GoogleARCore;
    using GoogleARCore.Examples.Common;
    using System.Linq;

    /// <summary>
    /// Same placing, rotating and UI handling as the animal controller, but picks one of 26 fruit
    /// prefabs by name.
    /// </summary>
    public class FruitPlacerController : MonoBehaviour
    {
        public Camera FirstPersonCamera;    //camera to see the plane
        public GameObject DetectedPlanePrefab;   // plane prefab to show over nur ground

        private const float k_ModelRotation = 180.0f;   //value of rotation for object to do on touch

        private bool m_IsQuitting = false;        // to check if you are quit the app or not

        private GameObject arObject;    //to show the AR Object

        private float initialFingersDistance;   //to store the initail distance between 2 fingers
        private Vector3 initialScale;           //to store the initial scale of the object
        private Touch touch;                    //to store the current touch reference
        private int temp;
        private bool zoomEnabled;   //to know if zoom functionality is enabled or not
        private bool rotationEnabled;   //to know is the rotation functionality is enabled or not
        private int fingerCount = 0;    //to know the number of fingers currently pressed on the screen
        private Vector3 startFingerPos; //to store the current finger position for verticle rotation

        public AudioClip audioClip;     //to store the Audio Clip that play voice of fruits
        public AudioSource audioSource; //to store the audio source that hold the reference of audio clip and play audio

        private bool deleteObject;  //to check weather object will delete or not
        private Anchor anchor;      //the anchor the placed object stands on
        Animator animator;      //to get animator reference to start stop animations

        //to store the all objects to instantiate
        public GameObject apple;    
        public GameObject banana;
        public GameObject cherry;
        public GameObject dragonfruit;
        public GameObject EggFruit;
        public GameObject fig;
        public GameObject grapes;
        public GameObject HoneydewMelon;
        public GameObject IvyFruit;
        public GameObject jackFruit;
        public GameObject kiwi;
        public GameObject lemon;
        public GameObject mango;
        public GameObject Nectarine;
        public GameObject orange;
        public GameObject papaya;
        public GameObject Quince;
        public GameObject rasberry;
        public GameObject strawberry;
        public GameObject tomato;
        public GameObject Ugni;
        public GameObject VelvetBean;
        public GameObject watermelon;
        public GameObject Ximenia;
        public GameObject Yam;
        public GameObject Zucchini;

        private List<DetectedPlane> m_AllPlanes = new List<DetectedPlane>();    //list to store available planes
        private float rotationRate = 3.0f;   //till now we are not using this variable

        /// <summary>
        /// Must match a case label in Update exactly, including spaces and upper case, for example
        /// "DRAGON FRUIT" or "WATER MELON".
        /// </summary>
        private string modelname = "APPLE";   //to know the which fruit was selected by user and on this base instantiate the object

        public void Start()
        {
            audioSource.clip = audioClip;   //to atached the AudioClip to AudioSource to play on touch for specific fruit
        }

        /// <summary>
        /// The Unity Update() method.
        /// </summary>
        public void Update()
        {
            // Runs first so that quitting and error handling happen before touches are handled.
            _UpdateApplicationLifecycle();  //to check if user clicks on the back button to quit the app


            // Check whether at least one plane is currently tracked.
            Session.GetTrackables<DetectedPlane>(m_AllPlanes, TrackableQueryFilter.All);
            // This flag is worked out every frame, but nothing reads it afterwards.
            var showSearchingUI = true;
            for (int i = 0; i < m_AllPlanes.Count; i++)
            {
                if (m_AllPlanes[i].TrackingState == TrackingState.Tracking)
                {
                    showSearchingUI = false;
                    break;
                }
            }

            //once user touches to display a plane, zoom the object etc functionality is handels here
            if (Input.touchCount > 0)   //to check how many fingers are on the screen
            {
                // Only the first finger is used to place and rotate.
                touch = Input.GetTouch(0);  //getting the reference of the finger

                switch (touch.phase)   //if finger count is equal then check if that is the begining of the touch
                {
                    case TouchPhase.Began:   //if touch is began
                        TrackableHit hit;
                        // Hits count only inside a plane's polygon, or on feature points that have
                        // a normal.
                        TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                            TrackableHitFlags.FeaturePointWithSurfaceNormal;

                        // If the ray misses, nothing happens and the current fruit stays where it
                        // is.
                        if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                        {
                            // Use hit pose and camera pose to check if hittest is from the
                            // back of the plane, if it is, no need to create the anchor.
                            if ((hit.Trackable is DetectedPlane) &&
                                Vector3.Dot(FirstPersonCamera.transform.position - hit.Pose.position,
                                    hit.Pose.rotation * Vector3.up) < 0)
                            {
                                // The hit came from the underside of the plane, so nothing is
                                // placed.
                                Debug.Log("Hit at back of the current DetectedPlane");
                            }
                            else
                            {

                                //we have touched a valid surface, now place object there as per the name.
                                switch (modelname)
                                {
                                    // Each case destroys the earlier model first, so only one
                                    // fruit is ever shown.
                                    case "APPLE":    //if alphapetname is A to place Apple
                                        if (arObject != null)   //if there is some object on scene then 
                                        {
                                            Destroy(arObject);  //destroy the current object first 
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(apple, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "BANANA":     //if alphapetname is B to place Banana
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(banana, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "CHERRY":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(cherry, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "DRAGON FRUIT":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(dragonfruit, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "EGG FRUIT":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(EggFruit, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "FIG":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(fig, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    // The label is "GRAPE" but the field is grapes. The UI must
                                    // send "GRAPE".
                                    case "GRAPE":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(grapes ,hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "HONEYDEW MELON":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(HoneydewMelon,hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "IVY FRUIT":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(IvyFruit, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "JACK FRUIT":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(jackFruit, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "KIWI":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(kiwi, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "LEMON":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(lemon, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "MANGO":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(mango, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "NECTARINE":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(Nectarine, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "ORANGE":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(orange, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "PAPAYA":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(papaya, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "QUINCE":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(Quince, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    // The label is spelled "RASPBERRY" while the field is
                                    // rasberry. The label is what must match.
                                    case "RASPBERRY":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(rasberry, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "STRAWBERRY":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(strawberry, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "TOMATO":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(tomato, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "UGNI":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(Ugni, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "VELVET BEAN":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(VelvetBean, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "WATER MELON":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(watermelon, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "XIMENIA":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(Ximenia, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "YAM":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(Yam, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    case "ZUCCHINI":
                                        if (arObject != null)   //if there is some object on scene then
                                        {
                                            Destroy(arObject);  //destroy the current object first
                                        }
                                        //instantiate the desired object
                                        arObject = Instantiate(Zucchini, hit.Pose.position, hit.Pose.rotation);
                                        break;
                                    default:    //no fruit has this name, so nothing is placed
                                        return;
                                }
                                // Rotate the instantiated object by 180 degrees about the y axis.
                                arObject.transform.Rotate(0.0f, k_ModelRotation, 0.0f, Space.Self);
                                // Create an anchor to allow ARCore to track the hitpoint as understanding of
                                // the physical world evolves.
                                if (anchor != null)     //the earlier fruit's anchor is no longer tracked
                                {
                                    Destroy(anchor.gameObject);
                                }
                                anchor = hit.Trackable.CreateAnchor(hit.Pose);

                                // Make game object a child of the anchor.
                                arObject.transform.parent = anchor.transform;
                            }
                        }
                        // Only the Began phase places a model. Other phases fall through to the
                        // rotation below.
                        break;

                }
            }

            //on draging the finger left or right we are rotating the object left and right according
            if (touch.phase == TouchPhase.Moved)
            {
                // A single finger rotates the model. With more fingers on the screen it does not
                // rotate.
                if (Input.touchCount == 1 && arObject != null)   //we want that these functionalities works when we are touching the screen with one finger
                {
                    startFingerPos = touch.deltaPosition;
                    // The model turns about world y at half a degree per pixel of horizontal drag.
                    // A 20 px drag to the right gives -10 degrees.
                    arObject.transform.Rotate(new Vector3(0.0f, -startFingerPos.x, startFingerPos.z * 0.5f) * 0.5f, Space.World);
                }
            }

            //if user wants to delete the object
            if (deleteObject)
            {
                if (arObject != null)   //if there is some object on scene then 
                {
                    Destroy(arObject);  //destroy the current object first 
                }
                // The flag is cleared after one use, so each request deletes at most once.
                deleteObject = false;
            }

        }

        /// <summary>
        /// Check and update the application lifecycle.
        /// </summary>
        private void _UpdateApplicationLifecycle()
        {
            // Exit the app when the 'back' button is pressed.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }

            // Only allow the screen to sleep when not tracking.
            if (Session.Status != SessionStatus.Tracking)
            {
                // The value is in seconds. While tracking, the screen never sleeps.
                Screen.sleepTimeout = 15;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            // Once a quit is scheduled, the toast and Invoke calls are not queued again.
            if (m_IsQuitting)
            {
                return;
            }

            // Quit if ARCore was unable to connect and give Unity some time for the toast to
            // appear.

            if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
            {
                _ShowAndroidToastMessage("Camera permission is needed to run this application.");
                m_IsQuitting = true;
                // The 0.5 s delay gives the toast time to show before the app quits.
                Invoke("_DoQuit", 0.5f);
            }
            else if (Session.Status.IsError())
            {
                _ShowAndroidToastMessage(
                    "ARCore encountered a problem connecting.  Please start the app again.");
                m_IsQuitting = true;
                Invoke("_DoQuit", 0.5f);

            }
        }

        /// <summary>
        /// Actually quit the application.
        /// </summary>
        private void _DoQuit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Show an Android toast message.
        /// </summary>
        /// <param name="message">Message string to show in the toast.</param>
        private void _ShowAndroidToastMessage(string message)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            if (unityActivity != null)
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                // Toasts have to be made on the Android UI thread.
                unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                        message, 0);
                    toastObject.Call("show");
                }));
            }
        }

        

        //functions to perform some task on some events on the UI

        public void SaveImage(string imageName)
        {
            // The screen can only be read once the frame is drawn.
            StartCoroutine(_SaveImageAtEndOfFrame(imageName));
        }

        private IEnumerator _SaveImageAtEndOfFrame(string imageName)
        {
            yield return new WaitForEndOfFrame();
            // Saves a screenshot to the "KidsAR" gallery album using the given name.
            var texture = theTexture2D();
            NativeGallery.SaveImageToGallery(texture, "KidsAR", imageName);
            Destroy(texture);   //the image is saved, so the texture is freed
        }

        public void DisablePlane(string willDisable)
        {
            if (willDisable == "Yes")
            {
                onToggleplanes(false);
            }
            else
            {
                onToggleplanes(true);
            }
        }

        public Texture2D theTexture2D()
        {
            // Makes a full-screen RGB24 texture with no mipmaps.
            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            // Apply uploads the pixels that were read.
            tex.Apply();
            return tex;
        }

        public void PlayAudio(string WillPlay)
        {
            if (WillPlay == "Yes")
            {
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
            }
        }

        //to show the toast using java code
        public void ZoomTheObject()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");


            if (unityActivity != null)
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                        "Zoom", 0);
                    toastObject.Call("show");
                }));
            }
        }

        /// <summary>
        /// The name has to equal a fruit case label in Update, or no model is placed.
        /// </summary>
        public void ChangeAlphapet(string alphapetName)
        {
            modelname = alphapetName;
        }

        /// <summary>
        /// Only sets a flag. The model is removed on the next Update.
        /// </summary>
        public void DeleteObject(string willDelete)
        {
            if (willDelete == "Yes")
            {
                deleteObject = true;
            }
            else
            {
                deleteObject = false;
            }
        }

        public void QuiteTheApplication(string willQuit)
        {
            if (willQuit == "Yes")
            {
                Application.Quit();
            }
        }

        //enable and disable the plane for geeting the plane count on screen
        public void onToggleplanes(bool flag)
        {
            // Every object tagged "plane" needs both a Renderer and a DetectedPlaneVisualizer.
            var gameObjects = GameObject.FindGameObjectsWithTag("plane");

            foreach (var plane in gameObjects)
            {
                var renderer = plane.GetComponent<Renderer>();
                var visualizer = plane.GetComponent<DetectedPlaneVisualizer>();
                renderer.enabled = flag;
                visualizer.enabled = flag;
            }
        }

        /// <summary>
        /// Maps a button label to a scene. A label that is not listed does nothing.
        /// </summary>
        public void ChangeTheScene(string thescenename)
        {
            switch(thescenename)
            {
                case "LEARN ALPHABETS":SceneManager.LoadSceneAsync("AlphapetScene");    break;
                case "KNOW ABOUT FRUITS & VEGETABLES":SceneManager.LoadSceneAsync("FruitScene");    break;
                case "KNOW ABOUT ANIMALS":SceneManager.LoadSceneAsync("AnimalScene");   break;
            }
        }

        /// <summary>
        /// Removes the model and hides the planes before the active scene is unloaded.
        /// </summary>
        public void ClearScene(string willClear)
        {
            if(willClear == "Yes")
            {
                if (arObject != null)   //if there is some object on scene then 
                {
                    Destroy(arObject);  //destroy the current object first 
                }
                onToggleplanes(false);
                SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name);
            }
        }

        //void below method is to check that program is running on which thread
        void runOnUiThread()
        {
            Debug.Log("I'm running on the Java UI thread!");
        }
    }
}
