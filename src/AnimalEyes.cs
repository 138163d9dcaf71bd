/*
 * Drives an animal's eye expressions by scaling child Transforms between Vector3.one (shown) and
 * Vector3.zero (hidden) rather than toggling GameObjects. Start looks up every eye variant by
 * child path, and every public Show method then follows one pattern: first hide everything through
 * DisableAllEyes and usually DisableAllEyeBallsStates, then scale up the pieces for one
 * expression. A child FingerFollowingEyeBalls component supplies the pupils that track a look-at
 * point, and only ShowNormalEyes turns its scale and following back on. Timed sequences use
 * MonoBehaviour.Invoke with method-name strings, so renaming ShowNormalEyes or ShowCloseEyes
 * silently breaks them.
 */
using UnityEngine;

public class AnimalEyes : MonoBehaviour
{
	private EyeBallStates eyeBallStates;
	private EyesOpen eyesOpen;
	private EyesWink eyesWink;
	private EyesClosed eyesClosed;
	private EyesState eyesState;
	private EyesSneeze eyesSneeze;

    public enum EyesState
    {
        Open,
        Blink,
        Wink
    }

	/// <summary>
	/// Set only in Start; every Show method returns early while it is false, so calls made before
	/// Start have no effect.
	/// </summary>
	private bool initialized = false;
    private FingerFollowingEyeBalls followingEyes;

	// Use this for initialization
	void Start ()
	{
		initialized = true;
        // Only the first FingerFollowingEyeBalls found under this object is used; the Show
        // methods, DisableAllEyes and the look-at methods all dereference it.
        followingEyes = GetComponentInChildren<FingerFollowingEyeBalls>();
		
		//Eyes Container
		eyesClosed = new EyesClosed();
		// Transform.Find with "left/..." returns a grandchild whose parent is the shared "left"
		// container, and every right-eye path likewise shares "right". That is why the Enable
		// helpers, which also scale the parent, interact with each other.
		eyesClosed.leftEye = transform.Find("left/closed");
		eyesClosed.rightEye = transform.Find("right/closed");
		
		//Eyes Container
		eyesOpen = new EyesOpen();
		eyesOpen.leftEye = transform.Find("left/open");
		eyesOpen.rightEye = transform.Find("right/open");
		
		//Eyes Container
		eyesWink = new EyesWink();
		eyesWink.leftEye = transform.Find("left/wink");
		eyesWink.rightEye = transform.Find("right/wink");

		eyesSneeze = new EyesSneeze();
		eyesSneeze.leftEye1 = transform.Find("left/sneeze-1");
		eyesSneeze.leftEye2 = transform.Find("left/sneeze-2");
		eyesSneeze.rightEye1 = transform.Find("right/sneeze-1");
		eyesSneeze.rightEye2 = transform.Find("right/sneeze-2");
		
		//Eyes Balls container
		eyeBallStates = new EyeBallStates();
		
        //Eyes balls container normal
		eyeBallStates.normal = new EyeBalls();
		eyeBallStates.normal.parentObject = transform.Find("eyeballs/normal");
		eyeBallStates.normal.leftEyeBall = transform.Find("eyeballs/normal/left");
		eyeBallStates.normal.rightEyeBall = transform.Find("eyeballs/normal/right");

		//Eyes balls container down
		eyeBallStates.down = new EyeBalls();
		eyeBallStates.down.parentObject = transform.Find("eyeballs/down");
		eyeBallStates.down.leftEyeBall = transform.Find("eyeballs/down/left");
		eyeBallStates.down.rightEyeBall = transform.Find("eyeballs/down/right");
		
		//Eyes balls container middle		
		eyeBallStates.middle = new EyeBalls();
		eyeBallStates.middle.parentObject = transform.Find("eyeballs/middle");
		eyeBallStates.middle.leftEyeBall = transform.Find("eyeballs/middle/left");
		eyeBallStates.middle.rightEyeBall = transform.Find("eyeballs/middle/right");
		
		// Start ends in the default expression, which hides the fixed eyeballs and hands gaze to
		// the following eyes.
		ShowNormalEyes();
	}
	
	// Update is called once per frame
	void Update ()
	{		
	}

	public void PlayBlinkAnimation()
	{
		// CancelInvoke with no arguments drops every pending Invoke on this component, including a
		// ShowNormalEyes still queued by ShowWinkEyes.
		CancelInvoke();
		
		ShowCloseEyes();
		// Timeline: closed at 0 s, open at 0.2 s, closed at 0.4 s, open at 0.6 s, which makes two
		// blinks.
		Invoke("ShowNormalEyes", 0.2f);
		Invoke("ShowCloseEyes", 0.4f);
		Invoke("ShowNormalEyes", 0.6f);		
	}
	
	public void ShowNormalEyes()
	{
		if(!initialized)
		{
			return;
		}
		DisableAllEyes();
		EnableEyesOpen(true);
		
		DisableAllEyeBallsStates();
		// The normal eyeball container is made visible but both of its pupils stay at zero, so the
		// pupils seen come only from the following eyes scaled up below.
		eyeBallStates.normal.parentObject.localScale = Vector3.one;
		eyeBallStates.normal.leftEyeBall.localScale = Vector3.zero;
		eyeBallStates.normal.rightEyeBall.localScale = Vector3.zero;

        followingEyes.transform.localScale = Vector3.one;
        followingEyes.ToggleFollowing(true);

	}
	
	public void ShowHappyEyes()
	{
		if( !initialized )
		{
			return;
		}
		DisableAllEyes();
		// Happy face is just wink without eyeballs
		EnableEyesWink(true);
		
		// No eyeball state is re-enabled and following is switched off, so the happy face shows
		// the wink shapes alone.
		DisableAllEyeBallsStates();

        followingEyes.ToggleFollowing(false);
	}
	
	public void ShowWinkEyes()
	{
		if(!initialized)
		{
			return;
		}
		DisableAllEyes();

		DisableAllEyeBallsStates();
		EnableEyesOpen(true);
		eyeBallStates.normal.parentObject.localScale = Vector3.one;
		eyeBallStates.normal.leftEyeBall.localScale = Vector3.zero;
		eyeBallStates.normal.rightEyeBall.localScale = Vector3.one;
		// The "left" container is already at one from EnableEyesOpen, so scaling the wink child to
		// one shows it next to the open left eye, while the right wink child stays at zero from
		// DisableAllEyes.
		eyesWink.leftEye.localScale = Vector3.one;
        // This call is not cancelled first, so calling the method repeatedly queues one
        // ShowNormalEyes per call; PlayBlinkAnimation's CancelInvoke clears them.
        Invoke("ShowNormalEyes", 0.6f);

        followingEyes.ToggleFollowing(false);
	}

	public void ShowHurtEyes(bool leftIsHurt)
	{
		if(!initialized)
		{
			return;
		}
		DisableAllEyes();

		DisableAllEyeBallsStates();
		EnableEyesOpen(true);
		// With leftIsHurt true, the left side swaps its open eye for sneeze-1 and only the right
		// pupil is shown looking down; the else branch mirrors this for the right side.
		if(leftIsHurt)
		{
			eyeBallStates.down.parentObject.localScale = Vector3.one;
			eyeBallStates.down.leftEyeBall.localScale = Vector3.zero;
			eyeBallStates.down.rightEyeBall.localScale = Vector3.one;

			eyeBallStates.normal.parentObject.localScale = Vector3.one;
			eyeBallStates.normal.leftEyeBall.localScale = Vector3.zero;
			eyeBallStates.normal.rightEyeBall.localScale = Vector3.zero;;

			eyesOpen.leftEye.localScale = Vector3.zero;
			eyesOpen.leftEye.localScale = Vector3.zero;

			// The hurt eyes, is basically sneeze-1, we just don't animate, we keep it as it is set here
			eyesSneeze.leftEye1.localScale = Vector3.one;
			// The parent here is the shared "left" container, which is set to one again after the
			// disable step zeroed it.
			eyesSneeze.leftEye1.parent.localScale = Vector3.one;
		}
		else
		{
			eyeBallStates.down.parentObject.localScale = Vector3.one;
			eyeBallStates.down.leftEyeBall.localScale = Vector3.one;
			eyeBallStates.down.rightEyeBall.localScale = Vector3.zero;

			eyeBallStates.normal.parentObject.localScale = Vector3.one;
			eyeBallStates.normal.leftEyeBall.localScale = Vector3.zero;
			eyeBallStates.normal.rightEyeBall.localScale = Vector3.zero;;

			eyesOpen.rightEye.localScale = Vector3.zero;
			eyesOpen.rightEye.localScale = Vector3.zero;

			eyesSneeze.rightEye1.localScale = Vector3.one;
			eyesSneeze.rightEye1.parent.localScale = Vector3.one;
		}

        followingEyes.ToggleFollowing(false);
	}

	public void ShowCloseEyes()
	{
		if(!initialized)
		{
			return;
		}
		DisableAllEyes();
		// No eyeball or following state changes here. The following eyes end up hidden only
		// because DisableAllEyes scales them to zero, and ToggleFollowing is left as it was.
		EnableEyesClosed(true);
	}
	
	public void ShowEyesLookDown()
	{
		if(!initialized)
		{
			return;
		}
		DisableAllEyes();

		DisableAllEyeBallsStates();
		EnableEyesOpen(true);
		// Unlike ShowNormalEyes, both pupils of the chosen state are scaled to one, and following
		// is turned off below.
		eyeBallStates.down.parentObject.localScale = Vector3.one;
		eyeBallStates.down.leftEyeBall.localScale = Vector3.one;
		eyeBallStates.down.rightEyeBall.localScale = Vector3.one;

        followingEyes.ToggleFollowing(false);
	}
	
	public void ShowEyeLookMiddle()
	{
		if(!initialized)
		{
			return;
		}
		DisableAllEyes();

		DisableAllEyeBallsStates();
		EnableEyesOpen(true);
		eyeBallStates.middle.parentObject.localScale = Vector3.one;
		eyeBallStates.middle.leftEyeBall.localScale = Vector3.one;
		eyeBallStates.middle.rightEyeBall.localScale = Vector3.one;

        followingEyes.ToggleFollowing(false);
	}
	
	public void ShowEyeSneeze1()
	{
		if(!initialized)
		{
			return;
		}
		DisableAllEyes();

		DisableAllEyeBallsStates();

		EnableEyesSneeze1(true);

        followingEyes.ToggleFollowing(false);
	}
	
	public void ShowEyeSneeze2()
	{
		if(!initialized)
		{
			return;
		}

		DisableAllEyes(); 
		DisableAllEyeBallsStates();

		EnableEyesSneeze2(true);

        followingEyes.ToggleFollowing(false);
	}
	
	/// <summary>
	/// Each state needs both its container and its pupil at scale one to be seen, so zeroing all
	/// nine transforms guarantees that no pupil from an earlier expression survives.
	/// </summary>
	private void DisableAllEyeBallsStates()
	{
		eyeBallStates.normal.parentObject.localScale = Vector3.zero;
		eyeBallStates.normal.leftEyeBall.localScale = Vector3.zero;
		eyeBallStates.normal.rightEyeBall.localScale = Vector3.zero;
		
		eyeBallStates.down.parentObject.localScale = Vector3.zero;
		eyeBallStates.down.leftEyeBall.localScale = Vector3.zero;
		eyeBallStates.down.rightEyeBall.localScale = Vector3.zero;
		
		eyeBallStates.middle.parentObject.localScale = Vector3.zero;
		eyeBallStates.middle.leftEyeBall.localScale = Vector3.zero;
		eyeBallStates.middle.rightEyeBall.localScale = Vector3.zero;
	}

	
	/// <summary>
	/// Because the open, closed, wink and sneeze helpers share the "left" and "right" parents, this
	/// leaves both containers at zero. Callers must therefore enable one variant afterwards, and
	/// that call sets the containers back to one.
	/// </summary>
	private void DisableAllEyes()
	{
		EnableEyesOpen(false);
		EnableEyesClosed(false);
		EnableEyesWink(false);
		EnableEyesSneeze1(false);
		EnableEyesSneeze2(false);
        EnableFollowingEyes(false);
	}

    private void EnableFollowingEyes(bool _enable)
    {
        // Only the scale is changed here; whether the eyes keep tracking is controlled separately
        // by ToggleFollowing.
        followingEyes.transform.localScale = _enable ? Vector3.one : Vector3.zero;
    }

	private void EnableEyesClosed(bool _enable)
	{
		Vector3 toScale = _enable ? Vector3.one : Vector3.zero;
		
		// Setting the parent as well as the child is needed because an earlier disable call may
		// have zeroed the shared container.
		eyesClosed.leftEye.parent.localScale = toScale;
		eyesClosed.rightEye.parent.localScale = toScale;

		eyesClosed.leftEye.localScale = toScale;
		eyesClosed.rightEye.localScale = toScale;
	}
	
	private void EnableEyesOpen(bool _enable)
	{
		Vector3 toScale = _enable ? Vector3.one : Vector3.zero;
		
		eyesOpen.leftEye.parent.localScale = toScale;
		eyesOpen.rightEye.parent.localScale = toScale;

		eyesOpen.leftEye.localScale = toScale;
		eyesOpen.rightEye.localScale = toScale;
	}
	
	private void EnableEyesWink(bool _enable)
	{
		Vector3 toScale = _enable ? Vector3.one : Vector3.zero;

		eyesWink.leftEye.parent.localScale = toScale;
		eyesWink.rightEye.parent.localScale = toScale;

		eyesWink.leftEye.localScale = toScale;
		eyesWink.rightEye.localScale = toScale;
	}

	private void EnableEyesSneeze1(bool _enable)
	{
		Vector3 toScale = _enable ? Vector3.one : Vector3.zero;

		eyesSneeze.leftEye1.parent.localScale = toScale;
		eyesSneeze.rightEye1.parent.localScale = toScale;

		eyesSneeze.leftEye1.localScale = toScale;
		eyesSneeze.rightEye1.localScale = toScale;
	}

	private void EnableEyesSneeze2(bool _enable)
	{
		Vector3 toScale = _enable ? Vector3.one : Vector3.zero;

		eyesSneeze.leftEye2.parent.localScale = toScale;
		eyesSneeze.rightEye2.parent.localScale = toScale;

		eyesSneeze.leftEye2.localScale = toScale;
		eyesSneeze.rightEye2.localScale = toScale;
	}


    /// <summary>
    /// Passes the point to the following eyes; it only becomes visible as movement after
    /// ShowNormalEyes re-enables following and scale.
    /// </summary>
    public void SetLookAtPosition(Vector3 position)
    {
        followingEyes.SetLookAtPosition(position);
    }

    public void ClearLookAtPosition()
    {
        followingEyes.ClearLookAtPosition();
    }

	private class EyesClosed {
		public Transform rightEye;
		public Transform leftEye;
	}

	private class EyesOpen {
		public Transform rightEye;
		public Transform leftEye;
	}

	private class EyesWink {
		public Transform rightEye;
		public Transform leftEye;
	}

	private class EyesSneeze {
		public Transform rightEye1;
		public Transform leftEye1;
		public Transform rightEye2;
		public Transform leftEye2;
	}

	/// <summary>
	/// Groups the three pupil layouts (normal, down, middle); the Show methods pick one by scaling
	/// its EyeBalls members.
	/// </summary>
	private class EyeBallStates {
		public EyeBalls normal;
		public EyeBalls down;
		public EyeBalls middle;
	}

	/// <summary>
	/// The parent and both pupils are scaled independently, which lets ShowWinkEyes and
	/// ShowHurtEyes show a single pupil.
	/// </summary>
	private class EyeBalls {
		public Transform parentObject;
		public Transform leftEyeBall;
		public Transform rightEyeBall;
	}
	
}
