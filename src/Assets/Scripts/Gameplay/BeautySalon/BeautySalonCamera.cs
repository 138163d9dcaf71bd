/*
 * Drives a camera that moves vertically between numbered floors through a small state machine run
 * from Update. Start collects every BeautySalonFloor by id, expecting ids 1 to Count so that floor
 * 1 and floor Count mark the ends of the scroll range. A press stops any tween and waits; once the
 * pointer has moved far enough the camera follows it, and on release it picks a floor and tweens
 * there with iTween, whose completion callback OnRollTween returns it to accepting touches. Lock
 * and Unlock let other scripts, such as the curtains, freeze or release this input, and drag start
 * and end are broadcast through DispatchMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeautySalonCamera : DispatchingMonoBehaviour
{
    private enum State
    {
        InActive,
        WaitingForMovement,
        Dragging,
        RollingToFloor,
        Locked,
        RollingToFloorThenLock
    }

    /// <summary>
    /// Vertical pointer travel, as a fraction of screen height, that turns a press into a drag;
    /// with 0.02 on a 1000 pixel screen that is 20 pixels.
    /// </summary>
    public float movementBeforeDragScreenPerc = 0.02f;
    /// <summary>
    /// Factor applied to drag movement past the first or last floor; 0 pins the camera to that
    /// floor's position instead.
    /// </summary>
    public float topBottomVisiblePercentage = 0.25f;
    /// <summary>
    /// Fraction of the distance to the neighbouring floor the camera must cover during a drag
    /// before release moves it there rather than back.
    /// </summary>
    public float percToNextFloorBeforeMove = 0.5f;
    private int currentFloorIndex = 1;

    private Vector3 lastMouseScreenPosition;

    private State state;

    /// <summary>
    /// Keyed by each floor's GetId; lookups by currentFloorIndex, 1 and Count assume those ids
    /// exist.
    /// </summary>
    private Dictionary<int, BeautySalonFloor> floors;
    private bool initialized;
    private Vector3 dragStartMouseScreenPosition;

    private void Start()
    {
        camera.enabled = true;

        floors = new Dictionary<int, BeautySalonFloor>();
        BeautySalonFloor[] floorControls = UnityObjectHelper.FindObjectsByType<BeautySalonFloor>();
        foreach (BeautySalonFloor floor in floorControls)
        {
            floors[floor.GetId()] = floor;
        }

        initialized = true;

        // No tween is started here, so RollingToFloor only serves to accept touches until
        // something moves the camera.
        state = State.RollingToFloor;
    }

    public bool IsDragging()
    {
        return state == State.Dragging;
    }

    public int GetCurrentFloor()
    {
        return currentFloorIndex;
    }

    public void MoveToFloor(int floor, bool immediately)
    {
        currentFloorIndex = floor;
        if (immediately)
        {
            transform.position = floors[currentFloorIndex].GetCameraPosition();
            state = State.InActive;
        }
        else
        {
            RollToCurrentFloor();
            // RollToCurrentFloor already sets this state; set again so both branches end in a
            // known state.
            state = State.RollingToFloor;
        }
    }

    private void Update()
    {
        switch (state)
        {
            case State.Locked:
                // nothing
                break;
            case State.InActive:
                InActiveUpdate();
                break;
            case State.Dragging:
                DraggingUpdate();
                break;
            case State.RollingToFloor:
                RollingUpdate();
                break;
            case State.WaitingForMovement:
                WaitUpdate();
                break;
            case State.RollingToFloorThenLock:
                RollingUpdate();
                break;
        }
    }

    private void InActiveUpdate()
    {
        CheckForTouch();
    }

    private void CheckForTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Interrupts any roll in progress so a new touch takes over from wherever the camera
            // currently is.
            iTween.Stop(gameObject);

            lastMouseScreenPosition = Input.mousePosition;

            state = State.WaitingForMovement;
        }
    }

    private void WaitUpdate()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Released before moving past the threshold, so the camera rolls back to the floor it
            // is on.
            MoveToFloor(currentFloorIndex, false);
        }
        else
        {
            float movedScreenPerc = Mathf.Abs(Input.mousePosition.y - lastMouseScreenPosition.y) / camera.GetScreenHeight();

            // now we're dragging
            if (movedScreenPerc >= movementBeforeDragScreenPerc)
            {
                lastMouseScreenPosition = Input.mousePosition;
                dragStartMouseScreenPosition = Input.mousePosition;

                state = State.Dragging;

                DispatchMessage("OnStartCameraDrag", this);
            }
        }
    }

    private void RollToCurrentFloor()
    {
        state = State.RollingToFloor;

        iTweenParams p = new iTweenParams();
        p.position = floors[currentFloorIndex].GetCameraPosition();
        p.time = 1;
        // iTween sends this message to the camera's own GameObject when the move finishes, which
        // leaves the rolling state.
        p.onComplete = "OnRollTween";
        p.onCompleteTarget = gameObject;
        p.easeType = iTween.EaseType.easeOutCubic;

        iTween.MoveTo(gameObject, p.ToHash());
    }

    private void DraggingUpdate()
    {
        if (Input.GetMouseButtonUp(0))
        {
            int floorToSnap = 0;
            // Pointer ended higher on screen than where the drag began, which moved the camera
            // down, toward lower floor ids; both choices are clamped to the range 1 to Count.
            if (Input.mousePosition.y > dragStartMouseScreenPosition.y)
            {
                floorToSnap = Mathf.Max(1, currentFloorIndex - 1);
            }
            else
            {
                floorToSnap = Mathf.Min(floors.Count, currentFloorIndex + 1);
            }

            BeautySalonFloor currentFloor = floors[currentFloorIndex];
            BeautySalonFloor snapFloor = floors[floorToSnap];

            // Example: current floor at y 0, neighbour at y 10, camera now at y 6 gives 6 / 10 =
            // 0.6, which meets the default 0.5, so the neighbour becomes current.
            float distanceToSnap = Mathf.Abs((currentFloor.transform.position - snapFloor.transform.position).y);
            float distanceTraveled = Mathf.Abs((currentFloor.transform.position - transform.position).y);

            if (distanceTraveled / distanceToSnap >= percToNextFloorBeforeMove)
            {
                currentFloorIndex = floorToSnap;
            }

            RollToCurrentFloor();

            DispatchMessage("OnEndCameraDrag", this);
        }
        else
        {
            float deltaPixelY = (Input.mousePosition - lastMouseScreenPosition).y;
            // Negated so the content follows the pointer: moving the pointer up moves the camera
            // down.
            deltaPixelY = -deltaPixelY;
            float deltaInPerc = deltaPixelY / camera.GetScreenHeight();
            // Converts a screen fraction to world units using the orthographic view height of
            // twice orthographicSize; a 100 pixel move on a 1000 pixel screen with size 5 gives
            // 0.1 * 10 = 1 unit.
            float cameraDeltaY = deltaInPerc * camera.orthographicSize * 2;

            float newY = transform.position.y + cameraDeltaY;

            Vector3 firstFloorPos = floors[1].GetCameraPosition();
            Vector3 lastFloorPos = floors[floors.Count].GetCameraPosition();
            // Floor 1 is treated as the lowest camera height and the last floor as the highest;
            // moving outside that span is damped or clamped below.
            bool beyondMax = newY < firstFloorPos.y;
            bool beyondMin = newY > lastFloorPos.y;
            if (beyondMax || beyondMin)
            {
                if (topBottomVisiblePercentage == 0)
                {
                    cameraDeltaY = 0;

                    // Snaps the whole position, x and z included, to the boundary floor's camera
                    // position.
                    transform.position = beyondMax ? firstFloorPos : lastFloorPos;
                }
                else
                {
                    cameraDeltaY *= topBottomVisiblePercentage;

                    transform.position += new Vector3(0, cameraDeltaY, 0);
                }
            }
            else
            {
                transform.position += new Vector3(0, cameraDeltaY, 0);
            }

            lastMouseScreenPosition = Input.mousePosition;
        }
    }

    private void OnRollTween()
    {
        // A roll started by Lock(true) ends locked; any other roll ends back in InActive and ready
        // for touches.
        if (state == State.RollingToFloorThenLock)
        {
            state = State.Locked;
        }
        else
        {
            state = State.InActive;
        }
    }

    private void RollingUpdate()
    {
        switch (state)
        {
            // Locked states ignore input until Unlock; plain rolling still accepts a touch, which
            // stops the tween.
            case State.RollingToFloorThenLock:
            case State.Locked:
                break;
            default:
                CheckForTouch();
                break;
        }
    }

    public void Lock(bool rollToCurrentFloor)
    {
        if (rollToCurrentFloor)
        {
            RollToCurrentFloor();
            // Set after RollToCurrentFloor, which writes RollingToFloor, so that OnRollTween locks
            // on completion.
            state = State.RollingToFloorThenLock;
        }
        else
        {
            state = State.Locked;
        }
    }

    public bool IsLocked()
    {
        // Counts the roll that will end in Locked as already locked, so callers stop input at
        // once.
        return state == State.Locked || state == State.RollingToFloorThenLock;
    }

    public void Unlock()
    {
        // Starts no tween; this state simply accepts touches again, and a roll still running from
        // Lock ends in InActive.
        state = State.RollingToFloor;
    }
}
