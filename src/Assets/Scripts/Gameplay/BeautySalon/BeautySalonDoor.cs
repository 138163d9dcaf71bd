/*
 * Plays the door animation on touch unless it is already playing. The OnDoorOpen message plays the
 * sound and dispatches OnDoorOpen to listeners.
 */
using UnityEngine;

public class BeautySalonDoor : DispatchingMonoBehaviour
{
	public AudioSource doorOpenCloseSound;
	
	private void Awake()
	{
	}

	private void Start()
	{
		animation.Stop();
		animation.Rewind();
	}

	private void OnDoorOpen()
	{
		doorOpenCloseSound.Play();
		DispatchMessage("OnDoorOpen", this);
	}

	private void OnDoorClose()
	{
	}

	private void Update()
	{
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (!animation.isPlaying)
		{
			animation.Play();
		}
	}
}
