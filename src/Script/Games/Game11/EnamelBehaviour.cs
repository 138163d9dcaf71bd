/*
 * Paints or erases nail polish on a Painting by following the tip of the selected bottle brush
 * while the mouse button is held. Start registers this object as a listener on every
 * NailsBottleSelect and on the clean brush's TopPointTrigger. The messages those objects dispatch
 * match SetPaintPoint, ActiveCleanMode and NailsBottomSelected here. Update does nothing until
 * SetPaint has supplied a Painting and a paint point has been set.
 */
using UnityEngine;

public class EnamelBehaviour : MonoBehaviour {
	
	private Painting paint;
	private bool mouseDown;
	private bool cleanMode = true;
	private Transform paintPointTrans;
	
	
	private AudioSource wipeColorSound;
	private bool canPlaySound;
	
	private TopPointTrigger cleanTopPointTrigger;

	// Use this for initialization
	void Start () {
		NailsBottleSelect[] nailsBottleSelects = UnityObjectHelper.FindObjectsByType<NailsBottleSelect>();
		foreach (var nail in nailsBottleSelects) {
			nail.AddEventListener(gameObject);
		}
		
		wipeColorSound = transform.Find("WipeColorSound").GetComponent<AudioSource>();
		
		// Update stays off from here until enabled is set back to true.
		enabled = false;
		
		cleanTopPointTrigger = transform.Find("Clean/brush/TopPoint").GetComponent<TopPointTrigger>();
		cleanTopPointTrigger.AddEventListener(gameObject);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (paint != null){
			if (Input.GetMouseButtonDown(0)) {
				this.mouseDown = true;
				Debug.Log("mouseDown");
			}
			else if (Input.GetMouseButtonUp(0)) {
				this.mouseDown = false;
				Debug.Log("mouseUp");
				wipeColorSound.Stop();
			}
			
			// Clean mode restores the painting along the tip path, and otherwise it draws with the
			// current stamp. The wipe sound only starts when the sound flag allows it, and it
			// stops on button release or in CantPlaySound.
			if(cleanMode && this.mouseDown && paintPointTrans != null) {
				if(canPlaySound && !wipeColorSound.isPlaying) {
					wipeColorSound.Play();
				}
				paint.RestoreLineTo(paintPointTrans.position);
			} else if(!cleanMode && this.mouseDown && paintPointTrans != null) {
				paint.LineTo(paintPointTrans.position);
			}
		}
		
		
		
	}
	
	void ActiveCleanMode(bool active) {
		cleanMode = active;
	}
	
	void SetPaintPoint(Transform trans) {
		paintPointTrans = trans;
	}
	
	public void SetPaint(Painting paint) {
		this.paint = paint;
	}
	
	void NailsBottomSelected(Texture2D stamp) {
		// SetPaint must have run first, because paint is used here without a null check.
		this.paint.stamp = stamp;
		Debug.Log("stamp:"+stamp.name);
		
	}
	
	void CanPlaySound() {

		canPlaySound = true;
	}

	
	void CantPlaySound() {

		canPlaySound = false;
		wipeColorSound.Stop();

	}

	
}
