/*
 * Tracks whether the stick is inside a collider whose parent has AnimalLips, and while it is, each
 * frame plays the sound if the held pointer moved and stops it otherwise. Movement is measured as
 * |dx| + |dy|: the touch delta with a threshold of 15 on iPhone and Android, the mouse axes with
 * 0.05 in the Windows editor; on any other platform the sound is never started.
 */
using UnityEngine;

/// <summary>
/// Plays the stick colour sound while the stick is moved inside the lips trigger.
/// </summary>
public class StickTriggerBehaviour : MonoBehaviour {
	
	
	bool canPlaySound;
	AudioSource stickColorSound;
	
	
	// Use this for initialization
	void Start ()
	{
		stickColorSound = transform.Find("stickColorSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(canPlaySound)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				if(Input.GetMouseButton(0))
				{
					Vector2 touchDelta = Input.touches[0].deltaPosition;
					float x = touchDelta.x;
					float y = touchDelta.y;
					// Example: a delta of (10, -8) gives 18, above 15, so the sound plays; (5, 5)
					// gives 10 and stops it.
					float distance = Mathf.Abs(x) + Mathf.Abs(y);
					if(distance <= 15)
					{
						StopSound();
					}
					else
					{
						PlaySound();
					}
				}
				else
				{
					StopSound();
				}
			}
			else if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				if(Input.GetMouseButton(0))
				{
					float x = Input.GetAxis("Mouse X");
					float y = Input.GetAxis("Mouse Y");
					float distance = Mathf.Abs(x) + Mathf.Abs(y);
					Debug.Log(distance);
					if(distance <= 0.05f)
					{
						StopSound();
					}
					else
					{
						PlaySound();
					}
				}
				else
				{
					StopSound();
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		AnimalLips animalLips = c.transform.parent.GetComponent<AnimalLips>();
		if(animalLips)
		{
			canPlaySound = true;
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		AnimalLips animalLips = c.transform.parent.GetComponent<AnimalLips>();
		if(animalLips)
		{
			canPlaySound = false;
		}
	}
	
	void PlaySound()
	{
		if(!stickColorSound.isPlaying)
		{
			stickColorSound.Play();
		}
	}
	
	void StopSound()
	{
		stickColorSound.Stop();
	}
}
