using UnityEngine;

/// <summary>
/// Starts and stops both the model's Animator and its Timeline director together, so the two stay
/// in step.
/// </summary>
public class SandS : MonoBehaviour
{
    Animator animator;
    AudioSource audioSource;
    public UnityEngine.Playables.PlayableDirector playableDirector;
    
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();   //getting the animator attached to player
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    #region Start Stop Animation
    
    public void StopTheAnimation()
    {
        // At 200 times normal speed the current clip runs to its end almost at once, so the model
        // stops in its final pose rather than freezing halfway.
        animator.speed = 200;   //change animation speed to stop the animation directly to the end
        playableDirector.Stop();   //stop the playableDirector
    }

    public void StartTheAnimation()
    {
        animator.speed = 1;   //change the speed of animation to start the animation
        // Rebind resets the Animator to its default pose, so a restart begins from the first frame
        // instead of from the pose left by the speed-up.
        animator.Rebind();    //change the animation start position to the start of animation
        playableDirector.Play();   //paly the playable director also
    }
    #endregion
}
