/*
 * Plays a one-time squirrel sequence when a trigger point enters the vertical range of the main
 * camera's viewport, and re-arms it once the point leaves. Update runs a state machine. In Idle it
 * starts the eating clip, and timed Invoke calls then move it to startle and put-on-head. The
 * sprite's completion callback starts the running clip together with the object's own animation.
 * When that animation ends, the squirrel is hidden until the point is out of view, and then Reset
 * rewinds everything. Both sounds are stopped on every frame the point is out of view.
 */
using UnityEngine;

public class BeautySalonBottom : MonoBehaviour
{
    public AudioSource squirrelEatingSound;
    public AudioSource squirrelRunningSound;

	[SerializeField]
	private tk2dAnimatedSprite squirrel;
	[SerializeField]
	private Transform triggerPoint;

    private enum State
    {
        Idle,
        Eating,
        Startled,
        PuttingOnHead,
        Running,
        WaitForReset
    }

    /// <summary>
    /// Holds the default value Idle until Start calls Reset, which sets Idle explicitly and stops
    /// the sprite.
    /// </summary>
    private State state;

    private void Start()
    {
        animation.Stop ();
        Reset();
    }

    private void Update()
    {
        if (!IsInView())
        {
            squirrelEatingSound.audio.Stop();
            squirrelRunningSound.audio.Stop();
        }

        switch (state)
        {
            case State.Idle:
                if(IsInView())
                {
                    StartSequence();
                }
                break;
        case State.Running:
            // Running ends when the object animation started in OnPutOnHeadComplete finishes.
            // Hiding the renderer keeps the squirrel from showing at the end of its path.
            if (!animation.isPlaying)
            {
                squirrel.renderer.enabled = false;
                state = State.WaitForReset;
            }
            else
            {
                if (!squirrelRunningSound.audio.isPlaying && IsInView())
                {
                    squirrelRunningSound.audio.Play();
                }
            }
            break;
        case State.Eating:
            if(!squirrelEatingSound.audio.isPlaying && IsInView())
            {
                squirrelEatingSound.audio.Play();
            }
            break;
            case State.WaitForReset:
                // Waiting until the point leaves view means the sequence cannot replay while the
                // player is still looking at it.
                if(!IsInView())
                {
                    Reset();
                }
                break;
        }
    }

    private bool IsInView()
    {
        Vector3 viewPosition = Camera.mainCamera.WorldToViewportPoint(triggerPoint.position);
        // Only viewport y is tested, so x and depth are ignored. For example, a point at viewport
        // (3, 0.5) counts as in view, and one at (0.5, 1.2) does not.
        if (viewPosition.y >= 0 && viewPosition.y <= 1)
        {
            return true;
        }

        return false;
    }

    private void StartSequence()
    {
        state = State.Eating;

        squirrel.renderer.enabled = true;
        squirrel.Play("eating");
        Invoke("Startle", 1.5f);
    }

    private void Startle()
    {
        state = State.Startled;
        squirrel.Play("startle");
        Invoke("PutOnHead", 1f);
    }

    private void PutOnHead()
    {
        state = State.PuttingOnHead;
        // The delegate is set before Play so that the end of the putonhead clip moves the squirrel
        // into Running.
        squirrel.animationCompleteDelegate = OnPutOnHeadComplete;
        squirrel.Play("putonhead");
    }

    private void OnPutOnHeadComplete(tk2dAnimatedSprite sprite, int clipId)
    {
        state = State.Running;
        squirrel.Play("running");
        animation.Play();
    }

    private void Reset()
    {
        state = State.Idle;
        squirrel.Stop();
        // Puts the object animation back at 0 percent so the next run starts from the same pose.
        AnimationHelper.SetToPercentage(animation, 0);
    }
}
