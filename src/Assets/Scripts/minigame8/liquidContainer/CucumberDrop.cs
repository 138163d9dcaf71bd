/*
 * Makes a cucumber piece fall away when it is tapped or when its trigger touches the assigned
 * triggerer. The drop frees it from its parent, spins and pushes it, and after 1.2 seconds it
 * dispatches a destroyed message and removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
[RequireComponent(typeof(Rigidbody))]
public class CucumberDrop : DispatchingMonoBehaviour {

	GameObject triggerer;

	private bool isDropping;
	public AudioSource dropSound;

	// Use this for initialization
	void Start () {
		collider.enabled = true;
		// As a trigger, contacts arrive through OnTriggerEnter without a physical collision
		// response.
		collider.isTrigger = true;

		dropSound = GameObject.Find("CucumberFallSound").GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetDropTriggerer(GameObject obj) {
		triggerer = obj;
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log("cucumber collider to" + other.gameObject.name.ToString());
		// With no triggerer set, no contact matches, so only a touch can drop it.
		if (other.gameObject == triggerer) {
			dropSound.Play();
			Drop();
		}
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		Drop();
	}

	private void Drop() {

		// The guard stops a second touch or contact from restarting the drop.
		if (isDropping) {
			return;
		}

		isDropping = true;

		collider.enabled = false;

		Drag dragger = GetComponent<Drag>();
		if (dragger) {
			dragger.StopDragging();
		}

		// The torque and force magnitudes are 120, and the push is tilted up to 25 degrees.
		DoRandomTorqueForce(rigidbody, 120,25);

		Invoke("DestroySelf", 1.2f);
	}

	private void DoRandomTorqueForce(Rigidbody rigi, float maxForce, float maxRotation) {
		
		rigi.transform.parent = null;
 		rigi.isKinematic = false;
		rigi.useGravity = true;

		Vector3 torque = Random.onUnitSphere * maxForce;
		rigi.AddTorque(torque);
		// Rotating up around the z axis tilts the push sideways. With 25, the push points within
		// 25 degrees of straight up.
		Quaternion rotationFwd = Quaternion.AngleAxis(Random.Range(-maxRotation, maxRotation), Vector3.forward);
										
		rigi.AddForce((rotationFwd * Vector3.up) * maxForce);

		
	}

	private void DestroySelf() {
		DispatchMessage("CucumberDestroyd", null);
		Destroy(this.gameObject);
	}
	
}
