/*
 * Lets the player pick up a shower head that sprays water while held and washes away bubbles it
 * touches. Start registers this object with its child collider listeners and stores the rest
 * position. OnTouch and OnTouchReleaseAnywhere switch the held flag, emitter, own collider and
 * sound, and dispatch pick and release messages. MoveAway ends dragging and tweens the head back
 * to its rest position.
 */
using UnityEngine;

public class ShowerHead : DispatchingMonoBehaviour
{
    private const int BubbleLayer = 2;
    public GameObject showerBorder;

    private ParticleEmitter waterEmiter;
    private Drag dragger;
    private GameObject waterCollider;
    private Vector3 initialPosition;

    private bool isTouched;

    public AudioSource washSound;

    // Use this for initialization
    void Start()
    {
        ColliderEventListener[] colis = GetComponentsInChildren<ColliderEventListener>();
        foreach (ColliderEventListener c in colis)
            c.AddEventListener(gameObject);
        dragger = GetComponent<Drag>();
        waterEmiter = GetComponentInChildren<ParticleEmitter>();
        waterEmiter.emit = false;
        initialPosition = transform.position;
    }

    void LateUpdate()
    {
        if (showerBorder)
        {
            // Clamps only the x axis, so the head cannot pass left of the border object.
            if (transform.position.x < showerBorder.transform.position.x)
            {
                Vector3 pos = transform.position;
                pos.x = showerBorder.transform.position.x;
                Debug.Log("is over");
                transform.position = pos;
            }
        }

        if (isTouched)
        {
            // Checked every frame while held, so the wash sound restarts whenever it ends and
            // keeps looping.
            if (!washSound.audio.isPlaying)
            {
                washSound.audio.Play();
            }

        }
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        isTouched = true;
        waterEmiter.emit = true;
        gameObject.collider.enabled = false;
        DispatchMessage("OnShowerPicked", null);

    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        isTouched = false;
        waterEmiter.emit = false;
        washSound.audio.Stop();
        gameObject.collider.enabled = true;

        DispatchMessage("OnShowerReleased", null);
    }

    void OnTriggerEnter(Collider other)
    {
        // Bubbles touched while the head is not held are ignored.
        if (!isTouched) return;

        Bubble bubble = other.gameObject.GetComponent<Bubble>();
        if (bubble)
        {
            DispatchMessage("WashAwayBubble", bubble);
        }
    }

    public void MoveAway()
    {
        dragger.StopDragging();

        collider.enabled = false;
        waterEmiter.emit = false;
        washSound.audio.Stop();

        iTweenParams p = new iTweenParams();
        p.position = initialPosition;
        // Returns in 0.7 seconds, slowing as it arrives.
        p.time = .7f;
        p.easeType = iTween.EaseType.easeOutCubic;
        iTween.MoveTo(gameObject, p.ToHash());
    }

}
