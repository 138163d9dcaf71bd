/*
 * Stretches a curtain horizontally as the pointer is dragged, keeping its x scale between minScale
 * and 1. OnTouch starts a drag only while the salon camera is unlocked; Update then maps
 * horizontal pointer travel to scale, locks the camera once the drag passes 0.2 world units,
 * broadcasts OnCurtainMoved and plays a sound at most once per drag. Releasing anywhere ends the
 * drag and unlocks the camera if this curtain was dragging.
 */
using UnityEngine;

public class BeautySalonCurtain : DispatchingMonoBehaviour
{
    public bool isRightCurtain;

    [SerializeField]
    private float minScale = 0.18f;

    private bool dragging;
    private Vector3 dragStartWorldPosition;
    private float dragStartScaleX;

    private Transform curtain;

    private float maxDraggableDistance;
    private Vector3 endPoint;

    private float maxScaleChange;


    private BeautySalonCamera salonCamera;

    private Transform curtainSound;
    private bool canPlayCurtainSound = true;



    private void Start()
    {
        salonCamera = UnityObjectHelper.FindObjectByType<BeautySalonCamera>();
        curtain = transform.Find("curtain");
        endPoint = transform.Find("endpoint").position;

        // Signed, so an endpoint to the left of the object means a leftward drag increases scale.
        maxDraggableDistance = endPoint.x - transform.position.x;

        maxScaleChange = (1 - minScale);

        curtainSound = transform.Find("curtainSound");
    }

    private void Update()
    {
        if (!dragging)
        {
            return;
        }

        float dragCursorPosX = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition).x;
        float dragDistance = dragCursorPosX - dragStartWorldPosition.x;


        // lock camera if we're dragging
        if (Mathf.Abs(dragDistance) >= 0.2f && !salonCamera.IsLocked())
        {
            salonCamera.Lock(true);
        }

        // Example: with minScale 0.18 the change range is 0.82, so dragging half of
        // maxDraggableDistance adds 0.41 to the starting scale before clamping.
        float dragPercentage = dragDistance / maxDraggableDistance;

        float scaleDelta = maxScaleChange * dragPercentage;

        float newScale = dragStartScaleX + scaleDelta;
        newScale = Mathf.Max(newScale, minScale);
		newScale = Mathf.Min(newScale, 1);

        if (newScale != curtain.localScale.x)
        {
            curtain.localScale = Vector3Helper.ModifyX(curtain.localScale, newScale);
            DispatchMessage("OnCurtainMoved", this);

            // canPlayCurtainSound is cleared after one play and reset on release, limiting
            // playback to once per drag.
            if (!curtainSound.audio.isPlaying && canPlayCurtainSound)
            {
                curtainSound.audio.Play();
                canPlayCurtainSound = false;
            }
        }
    }

    public float GetPercentageOpen()
    {
        // Maps scale minScale to 0 and scale 1 to 1; scale 0.59 gives 0.41 / 0.82 = 0.5.
        return (curtain.localScale.x - minScale) / maxScaleChange;
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        // Ignores touches while the camera is locked or rolling to lock.
        if (salonCamera.IsLocked())
        {
            return;
        }
        dragging = true;

        dragStartScaleX = curtain.localScale.x;
        dragStartWorldPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        // Only unlocks when this curtain was dragging.
        if (dragging && salonCamera.IsLocked())
        {
            salonCamera.Unlock();
        }

        dragging = false;
        canPlayCurtainSound = true;
    }
}
