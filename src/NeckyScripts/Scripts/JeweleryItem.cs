/*
 * A draggable jewel that snaps into JewelryLocation slots and then slides forward along them. A
 * touch marks it touched, and entering a slot that holds a jewel records that jewel as a swap
 * target. On release, a placed jewel snaps back to its own slot. An unplaced jewel either sends
 * the target home and takes its slot, or returns to its initial position. Each placement tweens to
 * the slot, and each finished tween calls SetToNext, which keeps stepping to the next slot until
 * there is none. The collider stays off while the jewel moves, so no trigger events fire
 * mid-flight.
 */
using UnityEngine;

public class JeweleryItem : MonoBehaviour 
{
    private bool isPlaced;
    private bool isTouched;
    private Drag dragger;
    private JewelryLocation currentJewLocation;

    private Vector3 initialPosition;
    /// <summary>
    /// Set only while the jewel is touched; cleared on any trigger exit and when a return finishes.
    /// </summary>
    private JeweleryItem collidingJewel;

    
	// Use this for initialization
	void Start () 
    {
        dragger = GetComponent<Drag>();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}



    public bool IsTouched()
    {
        return isTouched;
    }



    void OnTouch(UnityInputDetectorTouch touch)
    {
        Debug.Log("isTouched");
        isTouched = true;
    }


    void OnTriggerExit(Collider other)
    {
        // Any exit clears the target, even one from a collider other than the slot that set it.
        collidingJewel = null;
    }



    void OnTriggerEnter(Collider other)
    {

        Debug.Log("trigger to other jewel");
        
        JewelryLocation location = other.gameObject.GetComponent<JewelryLocation>();
        if (location == null)
            return;

        JeweleryItem attachedItem = location.CurrentJewel();
        if (attachedItem == null)
            return;
        
        // Reset before the check, so an untouched jewel keeps no swap target.
        collidingJewel = null;
        if (IsTouched())
        {
            collidingJewel = attachedItem;
            Debug.Log("colliding jewel = " + collidingJewel.gameObject.name);
        }
    }


    public JewelryLocation GetCurrentLocation()
    {
        return currentJewLocation;
    }



    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        if (isPlaced && isTouched)
        {
            // A placed jewel snaps back: PlaceJewelToNeckless frees its slot and then claims the
            // same slot again.
            PlaceJewelToNeckless(currentJewLocation.gameObject);
        }
        else if (!isPlaced && isTouched)
        {
            if (collidingJewel != null)
            {
                Debug.Log("Attached colliding jewel = " + collidingJewel.gameObject.name);
                // The slot is read first, because ReturnToInitialPosition clears the other jewel's
                // current location.
                JewelryLocation l = collidingJewel.GetCurrentLocation();
                collidingJewel.gameObject.collider.enabled = false;
                collidingJewel.ReturnToInitialPosition();
                l.DetachJewelFromList(collidingJewel);

                PlaceJewelToNeckless(l.gameObject);
            }
            else
            {
                ReturnToInitialPosition();
            }
        }

        // Cleared on every release, whichever branch ran.
        isTouched = false;
    }






    public void PlaceJewelToNeckless(GameObject placeholder)
    {

        Debug.Log("PlaceJewelToNeckless " + placeholder.gameObject.name);

        // Frees the old slot, passing true, before the new one is claimed.
        if (currentJewLocation != null)
            currentJewLocation.SetFree(gameObject, true);

        currentJewLocation = placeholder.GetComponent<JewelryLocation>();

        SetPlaced(true);

        Vector3 targetPoint = placeholder.transform.position;
        // When the tween ends, TweenToCompleted runs, which starts the SetToNext chain.
        TweenTo(targetPoint, iTween.EaseType.easeOutCubic);
    }




    public void SetPlaced(bool placed)
    {
        isPlaced = placed;
        isTouched = false;
        // dragger is set in Start, so this expects Start to have run.
        dragger.StopDragging();
    }




    private void TweenTo(Vector3 tweenToPosition, iTween.EaseType easeType)
    {
        collider.enabled = false;
        Vector3 point = tweenToPosition;
        // The target z is 0.1 less than the slot's; for example, a slot at z 0 gives -0.1.
        point.z -= 0.1f;
        tweenToPosition.z = point.z;

        iTweenParams tween = new iTweenParams();
        tween.position = tweenToPosition;
        tween.time = 0.06f;
        tween.easeType = easeType;
        // iTween calls this method by name on onCompleteTarget.
        tween.onComplete = "TweenToCompleted";
        tween.onCompleteTarget = gameObject;

        iTween.MoveTo(gameObject, tween.ToHash());
    }

    private void TweenToCompleted()
    {
        SetToNext();
    }

    public void RemoveFromJewelery()
    {
        currentJewLocation = null;
        isPlaced = false;
    }

    public bool IsPlacedToJewelery()
    {
        return isPlaced;
    }

    public int CurrentLocationIndex()
    {
        // A jewel that is not placed, or has no location, returns 0, the same as a jewel at index
        // 0.
        if (currentJewLocation != null && isPlaced)
            return currentJewLocation.GetIndex();

        return 0;
    }

    public void SetToNext()
    {
        Debug.Log("- caller " + gameObject.name);

        // Each finished tween calls this again, so the jewel moves one slot at a time until Next
        // returns null.
        JewelryLocation nextLocation = currentJewLocation.Next();

        // Еще можно упорядочить
        if (nextLocation != null)
        {

            // Освобождаем текущую локацию
            currentJewLocation.SetFree(gameObject, true);

            // И занимаем новую
            currentJewLocation = nextLocation;

            TweenTo(currentJewLocation.transform.position, iTween.EaseType.linear);

        }
        else
        {
            // Освобождаем текущую локацию
            currentJewLocation.SetFree(gameObject, false);
            // On the last slot the jewel settles: it is marked placed and untouched and becomes
            // touchable again.
            isPlaced = true;
            isTouched = false;
            collider.enabled = true;
        }
    }


    public void SetInitialPosition(Vector3 position)
    {
        initialPosition = position;
    }

    public void ReturnToInitialPosition()
    {
        dragger.StopDragging();
        currentJewLocation = null;
        isPlaced = false;

        Vector3 tweenToPosition = initialPosition;
        // Flies 1 unit lower in z and snaps to the exact initial position in ReturnCompleted.
        tweenToPosition.z -= 1;
        iTweenParams tween = new iTweenParams();
        tween.position = tweenToPosition;
        tween.time = 0.7f;
        tween.easeType = iTween.EaseType.easeOutCubic;
        tween.onComplete = "ReturnCompleted";
        tween.onCompleteTarget = gameObject;

        iTween.MoveTo(gameObject, tween.ToHash());
    }


    private void ReturnCompleted()
    {
        collider.enabled = true;
        collidingJewel = null;
        transform.position = initialPosition;
    }

    public void DisableTouch()
    {
        collider.enabled = false;
    }


    
}
