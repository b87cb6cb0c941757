#pragma warning disable 0618

namespace GoogleARCore.Examples.HelloAR
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    using GoogleARCore;
    using GoogleARCore.Examples.Common;


    /// <summary>
    /// Places one elephant model on a tapped ARCore surface, rotates it with a one-finger drag and
    /// handles the UI buttons. Only one placed object exists at a time.
    /// </summary>
    public class AnimalPlacerController : MonoBehaviour
    {
        public Camera FirstPersonCamera;    //camera to see the plane
        public GameObject DetectedPlanePrefab;   // plane prefab to show over nur ground

        /// <summary>
        /// Turns the model half a turn about its own up axis after it is placed.
        /// </summary>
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

        public AudioClip audioClip;     //to store the Audio Clip that play voice of lion
        public AudioSource audioSource; //to store the audio source that hold the reference of audio clip and play audio

        private bool deleteObject;  //to check weather object will delete or not
        private Anchor anchor;      //the anchor the placed object stands on
        Animator animator;          //to store animator refrence to start stop animations

        public GameObject elephant;     //to store the elephant from the inspector

        private List<DetectedPlane> m_AllPlanes = new List<DetectedPlane>(); //to store the list of all plane available to put the object
        private float rotationRate = 3.0f;   //till now we are not using this variable
        private string modelname = "ELEPHANT";   //to know the which alphapet was selected by user and on this base instantiate the object
        public void Start()
        {
            // The clip is set once here, so PlayAudio always plays this clip.
            audioSource.clip = audioClip;   //to atached the AudioClip to AudioSource to play on touch for specific animal
        }

        /// <summary>
        /// The Unity Update() method.
        /// </summary>
        public void Update()
        {
            // Runs first so that the quit and error handling happens before any touch is handled
            // in the same frame.
            _UpdateApplicationLifecycle();      //to check if user clicks on the back button to quit the app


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
            if (Input.touchCount > 0)    //to check how many fingers are on the screen
            {
                // Only the first finger drives both placing and rotating.
                touch = Input.GetTouch(0);  //getting the reference of the finger

                //if finger count is equal then check if that is the begining of the touch
                if (touch.phase == TouchPhase.Began)
                {
                    TrackableHit hit;
                    // Hits count only inside a detected plane's polygon, or on feature points that
                    // have a surface normal.
                    TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
                        TrackableHitFlags.FeaturePointWithSurfaceNormal;

                    // If the ray hits nothing, no model is placed and the current one is kept.
                    if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
                    {
                        // Use hit pose and camera pose to check if hittest is from the
                        // back of the plane, if it is, no need to create the anchor.
                        if ((hit.Trackable is DetectedPlane) &&
                            Vector3.Dot(FirstPersonCamera.transform.position - hit.Pose.position,
                                hit.Pose.rotation * Vector3.up) < 0)
                        {
                            // The camera is below the plane's up normal, so the tap came from
                            // underneath. Nothing is placed.
                            Debug.Log("Hit at back of the current DetectedPlane");
                        }
                        else
                        {
                            //we have touched a valid surface, now place object there as per the name.
                            switch (modelname)
                            {
                                case "ELEPHANT":    //if modelname is ELEPHANT to place Elephant
                                    // Only one model is kept. Any earlier model is destroyed
                                    // before a new one is made.
                                    if (arObject != null)   //if there is some object on scene then 
                                    {
                                        Destroy(arObject);  //destroy the current object first 
                                    }
                                    //instantiate the desired object
                                    arObject = Instantiate(elephant, hit.Pose.position, hit.Pose.rotation);
                                    // This Animator is what StartAnimation and StopAnimation use.
                                    // It is only set once an elephant has been placed.
                                    animator = arObject.GetComponent<Animator>();   //get animator commponent so we can stop or start the animation throw UI
                                    break;
                                default:    //no model has this name, so nothing is placed
                                    return;
                            }
                            // Rotate the instantiated object by 180 degrees about the y axis.
                            arObject.transform.Rotate(0.0f, k_ModelRotation, 0.0f, Space.Self);
                            // Create an anchor to allow ARCore to track the hitpoint as understanding of
                            // the physical world evolves.
                            if (anchor != null)     //the earlier model's anchor is no longer tracked
                            {
                                Destroy(anchor.gameObject);
                            }
                            anchor = hit.Trackable.CreateAnchor(hit.Pose);

                            // Make game object a child of the anchor.
                            arObject.transform.parent = anchor.transform;
                        }
                    }
                }
            }

            //on draging the finger left or right we are rotating the object left and right according
            if (touch.phase == TouchPhase.Moved)
            {
                // A single finger rotates the model. With two or more fingers on the screen it
                // does not rotate.
                if (Input.touchCount == 1 && arObject != null)   //we want that these functionalities works when we are touching the screen with one finger
                {
                    // deltaPosition is the movement in pixels since the last frame, and its z is
                    // always 0.
                    startFingerPos = touch.deltaPosition;
                    // The model turns about the world y axis, opposite in sign to the horizontal
                    // drag, at half a degree per pixel. For example, a 20 px drag to the right
                    // turns it -10 degrees.
                    arObject.transform.Rotate(new Vector3(0.0f, -startFingerPos.x, startFingerPos.z * 0.5f) * 0.5f, Space.World);
                }   
            }

            //if user wants to delete the object
            if(deleteObject)
            {
                if (arObject != null)   //if there is some object on scene then 
                {
                    Destroy(arObject);  //destroy the current object first 
                }
                // The flag is cleared after one use, so each delete request removes at most one
                // model.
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
                // The value is in seconds, so without tracking the screen may sleep after 15 s of
                // no input. While tracking it never sleeps.
                Screen.sleepTimeout = 15;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            // Once a quit has been scheduled, no further toasts or Invoke calls are queued.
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
                // The 0.5 s delay lets the toast appear before the app closes.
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
            // Uses Unity's current Android activity, so this only does something on Android.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            if (unityActivity != null)
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                // Toasts must be created on the Android UI thread, not on Unity's thread.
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
            // Saves the current screen into the "KidsAR" album under the given file name.
            var texture = theTexture2D();
            NativeGallery.SaveImageToGallery(texture, "KidsAR", imageName);
            Destroy(texture);   //the image is saved, so the texture is freed
        }

        /// <summary>
        /// "Yes" hides the plane visuals. Any other value shows them.
        /// </summary>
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
            // Makes a full-screen RGB texture with no mipmaps and no alpha.
            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            // Apply uploads the pixels that were read into the texture.
            tex.Apply();
            return tex;
        }

        /// <summary>
        /// "Yes" plays the clip from the start. Any other value stops it.
        /// </summary>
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
        /// The value must match a case in Update exactly, such as "ELEPHANT". Other values place
        /// nothing.
        /// </summary>
        public void ChangeAlphapet(string alphapetName)
        {
            modelname = alphapetName;
        }

        /// <summary>
        /// Only sets a flag. The object is destroyed on the next Update.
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
            // Acts only on objects tagged "plane". Each one must have a Renderer and a
            // DetectedPlaneVisualizer.
            var gameObjects = GameObject.FindGameObjectsWithTag("plane");

            foreach (var plane in gameObjects)
            {
                var renderer = plane.GetComponent<Renderer>();
                var visualizer = plane.GetComponent<DetectedPlaneVisualizer>();
                // Both are switched, so the plane stays hidden even if the visualizer would turn
                // its renderer back on.
                renderer.enabled = flag;
                visualizer.enabled = flag;
            }
        }

        public void ChangeTheScene(string thescenename)
        {
            // Button labels are mapped to scene names. A label that is not listed does nothing.
            switch (thescenename)
            {
                case "LEARN ALPHABETS": SceneManager.LoadSceneAsync("AlphapetScene"); break;
                case "KNOW ABOUT FRUITS & VEGETABLES": SceneManager.LoadSceneAsync("FruitScene"); break;
                case "KNOW ABOUT ANIMALS": SceneManager.LoadSceneAsync("AnimalScene"); break;
            }
        }

        /// <summary>
        /// Removes the model and hides the planes before the active scene is unloaded.
        /// </summary>
        public void ClearScene(string willClear)
        {
            if (willClear == "Yes")
            {
                if (arObject != null)   //if there is some object on scene then 
                {
                    Destroy(arObject);  //destroy the current object first 
                }
                onToggleplanes(false);
                SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name);
            }
        }

        //Start stop Animation functionality
        #region Start Stop Animation

        public void StartAnimation()
        {
            // Rebind returns the model to its first frame so the animation plays again from the
            // start. With no model placed there is nothing to animate.
            if (animator != null)
            {
                animator.speed = 1;
                animator.Rebind();
            }
        }

        public void StopAnimation()
        {
            // Runs the animation to its end almost at once and leaves it there.
            if (animator != null)
            {
                animator.speed = 200;
            }
        }
        #endregion
    }
}
