/*
 * Dispatches OnBeautySalonButton on touch release only if the salon camera was not dragging when
 * the touch began and no camera drag started afterwards. This way, dragging the view is not taken
 * as a button press.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class BeautySalonButton : DispatchingMonoBehaviour
{
	private BeautySalonCamera camera;
	private bool allowRelease = true;

	private void Start()
	{
		camera = UnityObjectHelper.FindObjectByType<BeautySalonCamera>();
		// Registering with the camera is what delivers OnStartCameraDrag, which cancels a pending
		// release.
		camera.AddEventListener(gameObject);
	}

	private void OnStartCameraDrag(BeautySalonCamera camera)
	{
		allowRelease = false;
	}

	private void Update()
	{

	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (!camera.IsDragging())
		{
			allowRelease = true;
		}
		else
		{
			allowRelease = false;
		}
	}

	private void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		if (allowRelease)
		{
			Debug.Log("OnBeautySalonButton");
			DispatchMessage("OnBeautySalonButton", this);
		}
	}
}
