/*
 * Handles one draggable jewel that the player moves from the desk into a grid of linked
 * JewelLocation2 slots. The drag callbacks lift the jewel slightly toward the camera. On release,
 * DragReleased picks one outcome: place it into the empty slot under it, swap it with the jewel
 * already there, snap it back, remove it from the necklace, or place it into the nearest free
 * slot. Placement requests go through the shared JewelList2. Movement is an iTween move whose
 * completion handler keeps dropping the jewel through `down` links until it rests. A jewel and its
 * slot point at each other, so every move clears the old slot before claiming the new one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Jewel2 : DispatchingMonoBehaviour 
{
    public JewelLocation2 currentLocation;

    private enum States
    {
        OnDesk,
        Dragging,
        Sliding,
        InNeckless
    }
    private const float smooth = 5f;
    private States state;

    /// <summary>
    /// Becomes true the first time OnDrag finds the jewel away from its parent's position, and is
    /// cleared in OnDragEnd; JewelLocation2.OnTriggerExit acts only while it is true.
    /// </summary>
    private bool isDragged;

    /// <summary>
    /// Slot whose trigger overlaps the jewel, set by JewelLocation2 trigger callbacks; DragReleased
    /// uses it as the drop target.
    /// </summary>
    private JewelLocation2 underLocation;

    private Drag dragger;

    private Vector3 initialPosition;

    private JewelList2 locationsList;

    private bool isPlacedLeftSide;

    /// <summary>
    /// True after PlaceToLocation or a swap and false after RemoveFromNeckless; it decides whether
    /// a release away from every slot removes the jewel or searches for the closest slot.
    /// </summary>
    private bool isPlaced;

    private bool isScaled;

    private SwipeObjectReturner swipeReturner;

    private Transform initialParent;

    private Vector3 targetPosition;

    private Vector3 orgLocalPosition;

    /// <summary>
    /// Copy of TweenTo's catchOnComplete; when true, a finished tween continues the drop, and
    /// DropDown checks it when the slot below is taken.
    /// </summary>
    private bool cathComplete;

    private bool isInTween;

    private AudioSource slidingSound;

    private AudioSource pickupSound;

    private AudioSource dropSound;

    


    /// <summary>
    /// The pickup, sliding and drop sounds are looked up by GameObject name, so scene objects with
    /// those names must exist before any drag or move plays a sound.
    /// </summary>
    void Start() 
    {
        swipeReturner = GetComponent<SwipeObjectReturner>();
        swipeReturner.AddEventListener(gameObject);

        dragger = GetComponent<Drag>();

        initialPosition = transform.position;
        initialParent = transform.parent;
        orgLocalPosition = transform.localPosition;
        state = States.OnDesk;

        currentLocation = null;
        locationsList = UnityObjectHelper.FindObjectByType<JewelList2>();

        gameObject.animation.Play();

        pickupSound = GameObject.Find("JewelPickupSound").audio;
        slidingSound = GameObject.Find("SlidingSound").audio;
        dropSound = GameObject.Find("DropSound").audio;
    }


    /// <summary>
    /// Start also assigns locationsList, so a list set here before Start runs is replaced by the
    /// lookup there.
    /// </summary>
    public void InitWithLocationsList(JewelList2 locations)
    {
        locationsList = locations;
    }


    /// <summary>
    /// Runs after this frame's movement and keeps the jewel from sinking below its parent's height
    /// unless an animation is playing; with the parent at y 0 and the jewel at -0.3, y is set back
    /// to 0.
    /// </summary>
    void LateUpdate() 
    {
        if (!enabled)
            return;

        if (transform.position.y < initialParent.position.y && !animation.isPlaying) {
            Vector3 temp = transform.position;
            temp.y = initialParent.position.y;
            transform.position = temp;
        }
    }


    public JewelLocation2 GetCurrentLocation()
    {
        return currentLocation;
    }

    public JewelLocation2 GetUnderLocation()
    {
        return underLocation;
    }

    public bool IsDragged()
    {
        return isDragged;
    }





    /// <summary>
    /// The previous slot is freed first, and the parent is cleared so the tween works in world
    /// space; catchOnComplete is true, so after arriving the jewel falls through `down` links.
    /// </summary>
    public void PlaceToLocation(JewelLocation2 location)
    {
        Vector3 targetPoint = location.transform.position;

        if (currentLocation != null)
            currentLocation.SetCurrentJewel(null);

        transform.parent = null;
        SetCurrentLocation(location);
        isPlacedLeftSide = (location.side == JewelSide.LEFT ? true : false);
        isPlaced = true;

        currentLocation.SetCurrentJewel(this);
        TweenTo(targetPoint, true);
    }


    /// <summary>
    /// Each call moves at most one slot down; its tween uses catchOnComplete true, so
    /// TweenToCompleted calls DropDown again until the slot below is taken or the bottom is
    /// reached.
    /// </summary>
    public void DropDown(bool catchComplete)
    {
        Debug.Log("drop down");

        JewelLocation2 down = currentLocation.down;

     



        if (down.CurrentJewel() == null)
        {
            // A bottom slot ends the fall with only the drop sound and no JewelDropComplete
            // message.
            if (currentLocation && currentLocation.isBottom)
            {
                Debug.Log("#### drop finished");
                dropSound.Play();
                return; 
            }

            currentLocation.SetCurrentJewel(null);
            SetCurrentLocation(null);

            SetCurrentLocation(down);
            down.SetCurrentJewel(this);

            Vector3 target = down.transform.position;

            TweenTo(target, true);
        }
        else if (currentLocation.up == null && cathComplete)
        {
            Debug.Log("#### drop finished 1");
            dropSound.Play();
            DispatchMessage("JewelDropComplete", this);
        }
        else if (cathComplete)
        {
            Debug.Log("#### drop finished 2");
            dropSound.Play();
            DispatchMessage("JewelDropComplete", this);
        }
    }



    /// <summary>
    /// Follows the `ln` link and does nothing when there is none or it is taken; the tween passes
    /// false, so no drop follows the sideways step.
    /// </summary>
    public void MoveRight()
    {
        JewelLocation2 right = currentLocation.ln;
        if (right == null)
            return;

        if (right.CurrentJewel() != null)
            return;

        // Освобождаем текущую локацию
        currentLocation.SetCurrentJewel(null);
        SetCurrentLocation(null);
        // И занимаем новую
        SetCurrentLocation(right);
        right.SetCurrentJewel(this);

        Vector3 target = right.transform.position;
        TweenTo(target, false);
    }



    public void MoveLeft()
    {
        // Cancels any pending Invoke calls on this behaviour before moving; the move itself
        // follows the `rn` link.
        CancelInvoke();

        JewelLocation2 left = currentLocation.rn;
        if (left == null)
            return;

        if (left.CurrentJewel() != null)
            return;
      

        // Освобождаем текущую локацию
        currentLocation.SetCurrentJewel(null);
        SetCurrentLocation(null);
        // И занимаем новую
        SetCurrentLocation(left);
        left.SetCurrentJewel(this);

        Vector3 target = left.transform.position;
        TweenTo(target, false);
    }


    /// <summary>
    /// Duration depends on distance: a move of 0.6 units takes 0.19 s and a move of 2 units takes
    /// 0.5 s. The completion handler is named as a string, so renaming TweenToCompleted breaks the
    /// callback.
    /// </summary>
    private void TweenTo(Vector3 tweenToPosition, bool catchOnComplete)
    {
        Vector3 point = tweenToPosition;
        tweenToPosition.z = point.z;

        cathComplete = catchOnComplete;

        iTweenParams tween = new iTweenParams();
        tween.position = tweenToPosition;
        tween.easeType = iTween.EaseType.linear;
        Vector3 delta = point - transform.position;
        Debug.Log("Delta to release " + delta.magnitude);
        tween.time = 0.19f;
        if (delta.magnitude > 1f)
            tween.time = 0.5f;

        tween.onComplete = "TweenToCompleted";
        tween.onCompleteTarget = gameObject;

        isInTween = true;
        iTween.MoveTo(gameObject, tween.ToHash());
    }

    /// <summary>
    /// Only tweens started with catchOnComplete go on; a `down` link or a non-bottom slot triggers
    /// another DropDown, and otherwise JewelDropComplete is sent.
    /// </summary>
    private void TweenToCompleted()
    {
        isInTween = false;

        if (!cathComplete)
            return;

        JewelLocation2 down = currentLocation.down;
        if (down != null || !currentLocation.isBottom)
        {
            DropDown(catchComplete: true);
        }
        else
        {
            Debug.Log("Drop finished 3");
            DispatchMessage("JewelDropComplete", this);
        }
    }


    private void OnDragStart()
    {
        if (!pickupSound.isPlaying)
          pickupSound.Play();

        Vector3 newPos = transform.position;
        transform.position = newPos;
    }



    /// <summary>
    /// Puts z back to the parent's z, undoing OnDrag's lift, before DragReleased chooses where the
    /// jewel goes.
    /// </summary>
    void OnDragEnd()
    {
        isDragged = false;
        dragger.StopDragging();
        Vector3 newPos = transform.position;
        newPos.z = initialParent.position.z;
        transform.position = newPos;
        DragReleased();
    }



    void OnDrag()
    {

        // The isDragged guard makes the 0.08 lift toward -z happen once per drag, so z goes from 0
        // to -0.08 instead of piling up every frame.
        if (transform.position != initialParent.position && !isDragged)
        {
            Vector3 newPos = transform.position;
            newPos.z -= 0.08f;

            transform.position = newPos;
            isDragged = true;  
        }
    }


    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
    }


    /// <summary>
    /// The underLocation check comes first, so a slot under the jewel always wins over the
    /// nearest-slot search below.
    /// </summary>
    private void DragReleased()
    {

        if (GetUnderLocation() != null && underLocation != null)
        {

            if (underLocation.CurrentJewel() == null)
            {
                if (isPlaced)
                {
                    // The old slot is read before placement so the gap it leaves can be handed to
                    // RearrangeJewelsFrom.
                    JewelLocation2 curLocation = GetCurrentLocation();

                    locationsList.PlaceJewelTo(this, underLocation);
                    locationsList.RearrangeJewelsFrom(curLocation);

                }
                else
                {
                    // Прикрепить к ожерелью
                    locationsList.PlaceJewelTo(this, underLocation);
                }
            }
            else if (underLocation.CurrentJewel() != this)
            {
                // Dropping onto another jewel replaces that jewel with this one.
                SwithPlaceWith(underLocation.CurrentJewel());
            }
            else
            {
                // Released over its own slot: the jewel snaps back without dropping.
                TweenTo(underLocation.transform.position, false);
            }

        }
        else
        {
            if (isPlaced)
            {
                // убрать с ожерелья
                RemoveFromNeckless();
            }
            else
            {
                // A release within 0.1 units of the parent counts as no move; a 0.05 offset sends
                // the jewel back, while a larger one places it in the nearest free slot.
                Vector3 currentDelta = transform.position - initialParent.position;
                if (currentDelta.magnitude < .1f)
                {
                    ReturnToInitialPosition();
                    return;
                }

                JewelLocation2 closest = ClosestLocation();

                if (closest != null)
                    locationsList.PlaceJewelTo(this, closest);
                else
                    ReturnToInitialPosition();
            }

        }
    }

    /// <summary>
    /// Measures the distance to every slot, sorts the distances in ascending order, and returns the
    /// first empty slot; it returns null when every slot is taken or the list is empty.
    /// </summary>
    private JewelLocation2 ClosestLocation()
    {
        List<JewelLocation2> allLocations = locationsList.GetAllLocations();
        List <JewelLocation2> notNullLocations = new List<JewelLocation2>();
        List<JewelDistanceChecker> deltas = new List<JewelDistanceChecker>();

        foreach (JewelLocation2 location in allLocations)
        {
            Vector3 delta = transform.position - location.transform.position;
            JewelDistanceChecker checker = new JewelDistanceChecker();
            checker.location = location;
            checker.deltaDistance = delta.magnitude;
            deltas.Add(checker);
        }

        SortVectors(deltas);

        foreach (JewelDistanceChecker item in deltas)
        {
            if (item.location.CurrentJewel() == null)
                return item.location;
        }

        return null;
    }


    /// <summary>
    /// In-place ascending bubble sort. Each pass shrinks the range by one, since the largest value
    /// has reached the end, and the loop stops after a pass with no swap; [3,1,2] becomes [1,2,3]
    /// on the first pass, and the second pass finds no swap.
    /// </summary>
    private void SortVectors(List<JewelDistanceChecker> deltas)
    {
        bool swapped = true;
        int j = 0;
        JewelDistanceChecker tmp;
        while (swapped)
        {
            swapped = false;
            j++;
            for (int i = 0; i < deltas.Count - j; i++)
            {
                if (deltas[i].deltaDistance > deltas[i + 1].deltaDistance)
                {
                    tmp = deltas[i];
                    deltas[i] = deltas[i + 1];
                    deltas[i + 1] = tmp;
                    swapped = true;
                }
            }
        }
    }



    private void RearrageJewelsList()
    {
        locationsList.RearrangeJewels();
    }




    /// <summary>
    /// Needs a current slot, because bufLocation is dereferenced for the log; the slot is kept
    /// there so the rearrangement can start from it after currentLocation is cleared.
    /// </summary>
    public void RemoveFromNeckless()
    {

        JewelLocation2 bufLocation = GetCurrentLocation();

        SwipeObjectReturner returner = GetComponent<SwipeObjectReturner>();
        returner.enabled = false;

        Debug.Log("jewel removed from " + bufLocation.gameObject);

        // Здесь надо убрать бриллиант из ожерелья и упорядочить оставшиеся
        locationsList.RemoveJewelFromList(this);

        if (currentLocation)
        {
            currentLocation.SetCurrentJewel(null);
            SetCurrentLocation(null);
        }

        SetUnderLocation(null);
        isPlaced = false;

        gameObject.animation.Play("jeweldisappear");

        locationsList.RearrangeJewelsFrom(bufLocation);
    }


    private void SwithPlaceWith(Jewel2 oldJewel)
    {
        // The dragged jewel takes the other jewel's slot; Unity defers the Destroy, so the list
        // calls below can still use oldJewel.
        SetCurrentLocation(oldJewel.GetCurrentLocation());
        currentLocation.SetCurrentJewel(this);
        oldJewel.SetUnderLocation(null);
        oldJewel.SetCurrentLocation(null);
        Destroy(oldJewel.gameObject);

        transform.parent = null;
        isPlaced = true;

        locationsList.RemoveJewelFromList(oldJewel);
        locationsList.AddToJewelList(this);
        TweenTo(currentLocation.transform.position, false);
    }



    private void ReturnToInitialPosition()
    {
        SwipeObjectReturner returner = GetComponent<SwipeObjectReturner>();
        returner.ReturnObject();
    }



    private void ReturnComplete()
    {
    }


    /// <summary>
    /// Null is stored too, which is how a trigger exit clears the target; the log only reports
    /// dragging over an occupied slot.
    /// </summary>
    public void SetUnderLocation(JewelLocation2 location)
    {
        underLocation = location;
        if (!location)
            return;

        if (IsDragged() && location.CurrentJewel() != null)
            Debug.Log("There is " + location.CurrentJewel().gameObject.name + " under " + location.gameObject.name + " already");
    }

 

    public bool IsPlacedToJewelery()
    {
        if (!currentLocation)
            return false;

        return true;
    }

    /// <summary>
    /// Returns 0 when the jewel has no slot.
    /// </summary>
    public int CurrentLocationIndex()
    {
        if (currentLocation != null)
            return currentLocation.index;

        return 0;
    }

    /// <summary>
    /// Sets only the jewel's side of the link; callers set the slot's jewel themselves. Each
    /// non-null assignment plays the sliding sound, so every placement, step down and sideways move
    /// is heard.
    /// </summary>
    public void SetCurrentLocation(JewelLocation2 location)
    {
        if (location == null)
            Debug.Log(gameObject.name + " set currentLocation = null");
        else
        {
            Debug.Log(gameObject.name + " set currentLocation = " + location);
            slidingSound.Play();
        }
        currentLocation = location;
        
    }


    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
