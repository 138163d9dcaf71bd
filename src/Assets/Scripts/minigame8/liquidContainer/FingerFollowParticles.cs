using UnityEngine;

public class FingerFollowParticles : MonoBehaviour {

	public ParticleEmitter followParticle;

	// Use this for initialization
	void Start () {
		followParticle.emit = false;

	}
	
	// Update is called once per frame
	void Update () {

		// Emits only while the left button or primary touch is held.
		if (Input.GetMouseButton(0)) {

			Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			// Depth is replaced with the emitter's own z, so it stays on its plane.
			pos.z = followParticle.transform.position.z;

			followParticle.transform.position = pos;
			followParticle.emit = true;

		} else {
			followParticle.emit = false;
		}
	}

}
