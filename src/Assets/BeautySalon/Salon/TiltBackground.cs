using UnityEngine;

public class TiltBackground : MonoBehaviour {
	
	private Vector3 origPosition;
	
	public float maxXMovement = 0.1f;
	public float maxYMovement = 0.1f;
	
	void Start () {
	
		origPosition = transform.position;
		
	}
	
	void Update () {
		
		var tilt = new Vector3();
		
		// Unity's Input.acceleration behaves differently on PC/Mac and iOS/Android.
		// On PC, tilting the screen does not affect acceleration.
		// To fake a 3D accelerometer, we'll let the mouse cursor control tilt on PC/Mac.
		switch (Application.platform){
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
				
				var clampedAcceleration = Input.acceleration;
				clampedAcceleration.x = Mathf.Clamp(clampedAcceleration.x, -0.5f, 0.5f);
				clampedAcceleration.z = Mathf.Clamp(clampedAcceleration.z, -0.5f, 0.0f);
				
				
				Debug.Log("Input.acceleration: " + Input.acceleration);
				Debug.Log("clampedAcceleration: " + clampedAcceleration);
				
				tilt.x = -clampedAcceleration.x * 2;
				tilt.y = (-clampedAcceleration.z + 0.25f) * 4;
				break;
			default:
				tilt = Camera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
				tilt -= new Vector3(0.5f, 0.5f, 0.0f);
				tilt *= 2;
				break;
		}
		
		tilt.x *= maxXMovement;
		tilt.y *= maxYMovement;
		
		transform.position = origPosition + tilt;
		
	}
}
