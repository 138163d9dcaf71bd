/*
 * Drives a draggable foam bottle that spreads gel over shave colliders. Touching it disables its
 * own collider and enables the trigger on its dropPosition child; trigger callbacks record whether
 * that trigger overlaps a shave collider and which one. While it does, Update emits foam and tries
 * to spill gel, which happens only after the drop point moves more than 0.008 units. Each spilled
 * gel is copied from the scene's shaveGel object, parented to the head and reported with
 * SpilledGelToCollider. SetShaveColliders and PrepareAnimalHead must be called first.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoamBottle : DispatchingMonoBehaviour
{
    private const string RotateAnimation = "turnbottle";

    private bool isTouched;
    private bool isPickedUp;
    private bool isInShaveCollider;
    private bool isTurned;

    private List<Collider> shaveColliders;
    private GameObject gelDropPlaceholder;
    private GameObject gelPrefab;
    private AnimalHead animalHead;
    private bool readyToSpillGel;
    private Vector3 initialPosition;
    private Drag dragger;
    private ParticleEmitter foamEmiter;
    private Transform[] castPoints;
    private Collider currentCollider;

    public AudioSource pickupSound;
    public AudioSource foamSound;
    private bool foamSoundCanStop;
    private Vector3 lastPosition;

    // Use this for initialization
    void Start()
    {
        shaveColliders = new List<Collider>();
        foamEmiter = GetComponentInChildren<ParticleEmitter>();
        foamEmiter.emit = false;
        gelDropPlaceholder = transform.Find("dropPosition").gameObject;
        // Registers this object as a listener of the dropPosition child, which starts with its
        // collider off until the bottle is touched.
        gelDropPlaceholder.GetComponent<ColliderEventListener>().AddEventListener(gameObject);
        gelDropPlaceholder.collider.enabled = false;
        // The scene's existing shaveGel object is used as the template for every gel copy.
        gelPrefab = GameObject.Find("shaveGel");

        dragger = GetComponent<Drag>();
        initialPosition = transform.position;
        Transform cast = transform.Find("castpoints");
        castPoints = cast.GetComponentsInChildren<Transform>();
    }

    public void PrepareAnimalHead(AnimalHead head)
    {
        animalHead = head;
    }

    void Update()
    {
        // Foam and gel run only while the drop point overlaps a shave collider; outside one,
        // emission is switched off every frame.
        if (isInShaveCollider)
        {
            EmitParticles(true);
            SpillGel();
        }
        else
        {
            EmitParticles(false);
        }

    }

    public void SetShaveColliders(List<Collider> colliders)
    {
        shaveColliders = colliders;
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        // The pickup sound plays only on the first touch.
        if (!isPickedUp)
        {
            pickupSound.Play();
            isPickedUp = true;
        }

        isTouched = true;
        DispatchMessage("OnPandaHandItemPicked", null);
        // Swaps colliders so the bottle body no longer catches touches while the drop point
        // trigger detects shave colliders.
        collider.enabled = false;
        gelDropPlaceholder.collider.enabled = true;
    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        isTouched = false;
        EmitParticles(false);
        foamSound.Stop();
        isInShaveCollider = false;
        collider.enabled = true;
        gelDropPlaceholder.collider.enabled = false;
    }

    void OnTriggerStay(Collider other)
    {
        // Cleared on every stay call and set again only for a shave collider. If the last overlap
        // reported is not a shave collider, CastGel finds null and spills nothing.
        currentCollider = null;
        if (!isTouched) return;

        //check collider
        if (shaveColliders.Find(i => i == other))
        {
            isInShaveCollider = true;
            currentCollider = other;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (shaveColliders.Find(i => i == other))
        {
            isInShaveCollider = false;
        }
    }

    void SpillGel()
    {
        if (!isTouched) return;

        Vector3 currentPosition = gelDropPlaceholder.transform.position;

        // LastPosition starts at the origin, so the first check compares against it. After that,
        // gel is cast only once the drop point has moved more than 0.008 units, for example 0.01.
        if (Vector3.Distance(lastPosition, currentPosition) > 0.008f)
        {
            lastPosition = currentPosition;
            Vector3 newPosition = currentPosition;
            newPosition.z = gelPrefab.transform.position.z;

            if (IsPositionValid(newPosition))
            {

                CastGel(gelDropPlaceholder.transform.position);
            }
        }
    }

    bool IsPositionValid(Vector3 targetPosition)
    {
        bool isPositionValid = false;


        // The result depends only on the shave collider flag.
        if (isInShaveCollider)
        {
            isPositionValid = true;
        }

        return isPositionValid;
    }

    void CastGel(Vector3 newposition)
    {
        // Without a current shave collider there is nothing to place the gel on or report.
        if (currentCollider == null)
        {
            return;
        }

        if (!foamSound.isPlaying)
        {
            foamSound.Play();
        }
        GameObject gel = (GameObject)Instantiate(gelPrefab);
        gel.transform.position = RandomPositionInCurrentCollider();
        // Parenting the gel to the head makes it follow the head; it grows from 0.1 scale over 0.6
        // seconds.
        gel.transform.parent = animalHead.transform;
        iTween.ScaleFrom(gel, new Vector3(.1f, .1f, 1f), .6f);

        DispatchMessage("SpilledGelToCollider", currentCollider);
    }

    Vector3 RandomPositionInCurrentCollider()
    {
        float size = .05f;
        Vector3 pos = currentCollider.transform.position;
        pos.x += Random.Range(-size, size);
        pos.y += Random.Range(-size, size);

        return pos;
    }

    void EmitParticles(bool _emit)
    {
        foamEmiter.emit = _emit;
    }

    public void MoveAway()
    {
        // Clears the touch state and stops drag, foam and sound before tweening back to the start
        // position over 0.9 seconds.
        collider.enabled = false;
        isTouched = false;
        isInShaveCollider = false;
        dragger.StopDragging();
        foamEmiter.emit = false;
        foamSound.Stop();

        iTweenParams p = new iTweenParams();
        p.position = initialPosition;
        p.time = .9f;
        p.easeType = iTween.EaseType.easeOutCubic;
        iTween.MoveTo(gameObject, p.ToHash());
    }
}
