/*
 * Runs a draggable hair dryer whose air particles flow only while it is held. Water drips it meets
 * during a hold are reported with RemoveWaterDrip, and MoveAway eases it back to its starting
 * point.
 */
using UnityEngine;

public class HairDryer : DispatchingMonoBehaviour {

    private const int DripLayer = 2;
    private bool isTouched;
    private ParticleEmitter airEmiter;
    private GameObject airCollider;
    private Drag dragger;
    private Vector3 initialPosition;

    void Start () {
        airEmiter = GetComponentInChildren<ParticleEmitter>();
        // Air stays off until the first touch.
        airEmiter.emit = false;
        airCollider = transform.Find("airCollider").gameObject;
        // Registers this object as the listener on the airCollider's ColliderEventListener.
        airCollider.GetComponent<ColliderEventListener>().AddEventListener(gameObject);
        dragger = GetComponent<Drag>();
        initialPosition = transform.position;
	
	}
	
	void Update () {
	    
	}

    void OnTouch(UnityInputDetectorTouch touch)
    {
        isTouched = true;
        airEmiter.emit = true;
        // Picking up the dryer asks listeners to move the panda hand away.
        DispatchMessage("PandaHandAway");
    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        isTouched = false;
        airEmiter.emit = false;
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("collided with " + other.gameObject.transform.parent);
        // The WaterDrip component is read from the parent of the collider that was hit.
        WaterDrip drip = other.gameObject.transform.parent.GetComponent<WaterDrip>();
        if (drip && isTouched)
        {
            // Turning the collider off keeps a drip from being removed twice.
            other.collider.enabled = false;
            DispatchMessage("RemoveWaterDrip", drip.gameObject);
        }
    }

    public void MoveAway()
    {
        // Dragging stops before the tween so the two don't fight over the position.
        dragger.StopDragging();

        iTweenParams param = new iTweenParams();
        param.position = initialPosition;
        param.time = 1f;
        param.easeType = iTween.EaseType.easeOutQuad;

        iTween.MoveTo(gameObject, param.ToHash());
    }
}
