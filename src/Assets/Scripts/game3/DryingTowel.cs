/*
 * Runs a draggable towel that plays a wipe sound while held and reports water drips it touches. On
 * its first pick-up it swaps the normal sprite for a rumpled one. MoveAway sends it back to where
 * it started.
 */
using UnityEngine;

public class DryingTowel : DispatchingMonoBehaviour
{
    private const int DripLayer = 2;
    private bool isTouched;

	private GameObject dryCollider;

    private Drag dragger;
    private Vector3 initialPosition;
	
	private tk2dSprite normalSprite;
	private tk2dSprite rumpleSprite;

	private bool isTaken;

    public AudioSource wipeSound;
	
	void Start ()
	{
        dryCollider = transform.Find("dryCollider").gameObject;
        // Registers this object as the listener on the child collider's ColliderEventListener.
        dryCollider.GetComponent<ColliderEventListener>().AddEventListener(gameObject);
        dragger = GetComponent<Drag>();
        // This start point is where MoveAway returns the towel.
        initialPosition = transform.position;
        normalSprite = transform.Find("spriteNormal").GetComponent<tk2dSprite>();
		rumpleSprite = transform.Find("spriteRumple").GetComponent<tk2dSprite>();
		rumpleSprite.renderer.enabled = false;



	}

	void Update ()
	{
	    // Restarts the sound whenever it ends while the towel is still held, so it loops for the
	    // whole hold.
	    if (isTouched && !wipeSound.audio.isPlaying)
	    {
	        wipeSound.audio.Play();
	    }
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{
        isTouched = true;
        DispatchMessage("OnPandaHandItemPicked");
		// isTaken makes the sprite swap happen on the first touch only.
		if (!isTaken) {
			normalSprite.gameObject.animation.Play("spritedisappear");
			rumpleSprite.renderer.enabled = true;
			isTaken = true;
		}
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
        isTouched = false;
        wipeSound.audio.Stop();
	}

	void OnTriggerEnter(Collider other)
    {
	    // The WaterDrip component sits on the parent of the collider that was hit.
	    WaterDrip drip = other.gameObject.transform.parent.GetComponent<WaterDrip>();
	    if (drip && isTouched) {
            // Turning the collider off stops one drip from being reported twice.
            other.collider.enabled = false;
            DispatchMessage("OnTowelTouchWaterDrip", drip.gameObject);	        
	    }
	}

    public void MoveAway()
    {
        // Dragging stops before the tween starts so the drag doesn't pull against the return move.
        dragger.StopDragging();
        wipeSound.audio.Stop();

        iTweenParams param = new iTweenParams();
        param.position = initialPosition;
        param.time = 1f;
        param.easeType = iTween.EaseType.easeOutQuad;
        
        iTween.MoveTo(gameObject, param.ToHash());
    }

}
