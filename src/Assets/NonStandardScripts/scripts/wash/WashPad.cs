/*
 * Drives a draggable washing pad. While the pad is touched and washing is not finished, every
 * frame compares the world-space pointer position with the last sample. Each move of more than 0.1
 * units dispatches OnMovingWashPad and checks whether the pad's child collider lies over a washing
 * collider with no bubble overlapping; if so, CastBubble is dispatched with the pad position.
 * While over the face, small bubbles pop up on the pad. Washing colliders come from
 * SetWashingColliders; until then the list is empty and no spot counts as face.
 */
using UnityEngine;
using System.Collections.Generic;

public class WashPad : DispatchingMonoBehaviour
{
    /// <summary>
    /// Colliders on this layer are treated as bubbles that block a new bubble at the same spot.
    /// </summary>
    private const int BubbleLayer = 2;

    public GameObject bubble;
    private Vector3 lastMousePos;
    private bool isTouched;
    private ParticleEmitter bubbleEmiter;
    private bool isValidPosition;
    private bool isCollidingToBubble;
    private GameObject padcollider;
    private float washPercentage;
    private List<GameObject> bubbleColliderList;
    private bool isWashingComplited;
    private Drag dragger;
    private Vector3 initialPosition;
    private List<Collider> washColliders;
    private bool isInFaceCollider;
    private tk2dSprite normalSprite;
    private tk2dSprite rumpleSprite;

    public GameObject smallBubble;
    private WashPadAnimation padAnimation;

    public AudioSource spongeSound;

    // Use this for initialization
    void Start()
    {
        bubbleEmiter = transform.Find("smallBubbleEmiter").GetComponent<ParticleEmitter>();
        bubbleEmiter.emit = false;
        padcollider = transform.Find("collider").gameObject;
        padcollider.collider.enabled = false;
        padcollider.GetComponent<ColliderEventListener>().AddEventListener(gameObject);
        bubbleColliderList = new List<GameObject>();
        dragger = GetComponent<Drag>();
        padAnimation = GetComponent<WashPadAnimation>();
        initialPosition = gameObject.transform.position;

        washColliders = new List<Collider>();
        normalSprite = transform.Find("spriteNormal").GetComponent<tk2dSprite>();
        rumpleSprite = transform.Find("spriteRumple").GetComponent<tk2dSprite>();
        rumpleSprite.renderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTouched && !isWashingComplited)
        {
            WashUpdate();
        }
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        isTouched = true;
        normalSprite.renderer.enabled = false;
        rumpleSprite.renderer.enabled = true;
        DispatchMessage("OnPandaHandItemPicked", null);

        if (!isWashingComplited)
        {
            padcollider.collider.enabled = true;
            // While dragged, the child collider takes over detection and the pad's own collider is
            // switched off; release reverses this unless washing is finished.
            gameObject.collider.enabled = false;
        }
    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        isTouched = false;
        normalSprite.renderer.enabled = true;
        rumpleSprite.renderer.enabled = false;
        CancelInvoke();
        spongeSound.audio.Stop();
        isValidPosition = false;
        bubbleEmiter.emit = false;
        // Zero marks "no sample yet", so WashUpdate restarts measuring from the pointer position
        // on the next touch.
        lastMousePos = Vector3.zero;

        if (!isWashingComplited)
        {
            padcollider.collider.enabled = false;
            gameObject.collider.enabled = true;
        }
    }

    void WashUpdate()
    {
        // On the first frame after a touch, both positions are the same, so no movement is
        // counted.
        if (lastMousePos == Vector3.zero) lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (isInFaceCollider)
        {
            EmiterSmallBubbles();
        }
        else
        {
            bubbleEmiter.emit = false;
        }

        // A move of 0.15 units passes this check, dispatches OnMovingWashPad and starts the sponge
        // sound if it is not playing; a move of 0.05 does nothing until enough distance builds up
        // from the last sample.
        if (Vector3.Distance(lastMousePos, mousePos) > .1f)
        {
            lastMousePos = mousePos;

            DispatchMessage("OnMovingWashPad", null);
            if (IsValidPosForNewBubble(gameObject.transform.position, ref washPercentage))
            {
                DispatchMessage("CastBubble", transform.position);
                lastMousePos = mousePos;
            }

            if (!spongeSound.audio.isPlaying)
            {
                spongeSound.audio.Play();
            }
        }
    }

    void EmiterSmallBubbles()
    {
        // Integers from 0 to 19 are drawn and only 0, 1 or 2 spawn a bubble, about 3 frames in 20.
        if (Random.Range(0, 20) > 2)
            return;

        GameObject sbubble = Instantiate(smallBubble) as GameObject;
        Vector3 pos = RandomPositionOnPad();
        pos.z = transform.position.z;
        sbubble.transform.position = pos;
        sbubble.transform.parent = transform;
        sbubble.GetComponent<SmallWashBubble>().PlayAppearAnimation();
    }

    Vector3 RandomPositionOnPad()
    {
        Bounds bounds = transform.collider.bounds;
        float xBound = 0.12f;
        float yBound = 0.12f;

        Vector3 position = Vector3.zero;
        // The offset is up to 0.12 units in x and y around the pad centre; z stays zero and the
        // caller sets it.
        position.x = transform.position.x + Random.Range(-xBound, xBound);
        position.y = transform.position.y + Random.Range(-yBound, yBound);

        return position;
    }

    bool IsValidPosForNewBubble(Vector3 pos, ref float per)
    {
        bool isValidPosition = true;

        // Casts along the pad's forward axis from the child collider and marks the pad as over the
        // face if any hit is a washing collider. The position is valid only when the face is hit
        // and no bubble collider currently overlaps the pad.
        Ray ray = new Ray(padcollider.transform.position, transform.forward);
        RaycastHit[] hitAll = Physics.RaycastAll(ray);
        isInFaceCollider = false;

        foreach (RaycastHit hit in hitAll)
        {
            if (washColliders.Find(i => i == hit.collider))
            {
                isInFaceCollider = true;
            }
        }

        // show it does not collide
        if (bubbleColliderList.Count > 0 || !isInFaceCollider)
        {
            isValidPosition = false;
        }
        return isValidPosition;
    }

    void OnTriggerStay(Collider other)
    {
        // Also marks the pad as over the face while a washing collider stays inside its trigger,
        // between raycast checks.
        if (washColliders.Find(i => i == other))
        {
            isInFaceCollider = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Tracks which bubbles overlap the pad so IsValidPosForNewBubble can refuse to place one
        // on top of another.
        if (other.gameObject.layer == BubbleLayer)
        {
            AddToBubbleColliderList(other.gameObject);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == BubbleLayer)
        {
            RemoveFromBubbleColliderList(other.gameObject);
        }
    }

    void AddToBubbleColliderList(GameObject bubble)
    {
        // Skips duplicates so a single exit removes the bubble.
        if (!bubbleColliderList.Find(i => i == bubble))
        {
            bubbleColliderList.Add(bubble);
        }
    }

    void RemoveFromBubbleColliderList(GameObject bubble)
    {
        bubbleColliderList.Remove(bubble);
    }

    /// <summary>
    /// Ends washing for good: drag and both colliders are turned off and pending Invokes are
    /// cancelled before the pad tweens back.
    /// </summary>
    public void StopDragging()
    {
        dragger.StopDragging();
        collider.enabled = false;
        padcollider.collider.enabled = false;
        isWashingComplited = true;
        CancelInvoke();
        MoveAway();
    }

    public void MoveAway()
    {
        iTweenParams p = new iTweenParams();
        p.position = initialPosition;
        p.time = 1f;
        p.easeType = iTween.EaseType.easeOutQuad;

        iTween.MoveTo(gameObject, p.ToHash());
    }

    public void SetWashingColliders(List<Collider> colliders)
    {
        washColliders = colliders;
    }
}
