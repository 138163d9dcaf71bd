/*
 * MonoBehaviours for the staged facial-mask minigame and the props it uses. Step 2 loads the
 * chosen animal head and, while the player holds the handed paste and drags over the head's mask
 * colliders, spawns Paste blobs parented to the head. Step 3 hands in cucumbers one by one and
 * parents each placed cucumber to the same head. Step 4 counts the Paste and Cucumber objects
 * still in the scene and waits for the Tissue, whose trigger dispatches PasteCleaned, to wipe them
 * away. Each step finishes by calling GameStepManager.StepComplete after an Invoke delay, and a
 * finished flag stops its chain of timed idle animal expressions. The yogurt, hair and floor
 * classes are small standalone props driven by touch, triggers or dispatched messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class Minigame7Step2 : MonoBehaviour {
    /// <summary>
    /// World-space distance the pointer must travel from the last placement point before another
    /// blob is spawned. For example, moves of 0.05 and then 0.07 place nothing after the first
    /// move, because 0.05 &lt; 0.11, and place a blob after the second, because the total of 0.12
    /// &gt; 0.11.
    /// </summary>
    private const float MinDragDistance = 0.11f;

    /// <summary>
    /// Layer given to each spawned blob. TouchCollidingToAnyPaste tests overlapping colliders
    /// against this same value.
    /// </summary>
    public int PasteLayer = 2;
    /// <summary>
    /// With the defaults, the satisfied sound plays at blob 25 (50 / 2). The step ends after blob
    /// 51 if at most minCollidersLeft mask colliders are still untouched, or after blob 101 in any
    /// case.
    /// </summary>
    public int minPasteAmount = 50;
    public int maxPasteAmount = 100;

    public AudioSource applyPasteSound;
    /// <summary>
    /// How many mask colliders may stay untouched while the step can still end through the
    /// minPasteAmount route.
    /// </summary>
    public int minCollidersLeft = 6;

    private PandaHand pandaHand;
    private HandedPaste handedPaste;
    /// <summary>
    /// Set only in HandedPasteTaken. Update ignores all input until the player has taken the paste.
    /// </summary>
    private bool pasteTaken;

    private AnimalHead head;
    private List<Collider> maskColliders;
    private List<Collider> cucumberColliders;
    private bool isTouched;

    private GameObject paste;
    private List<GameObject> pasteList;
    /// <summary>
    /// A separate copy, so that removing covered colliders never changes maskColliders, which
    /// TouchingFacialMaskCollider still iterates every frame.
    /// </summary>
    private List<Collider> untouchedMaskColliders;

    private bool maskingFinished;
    /// <summary>
    /// Depth of the template blob, captured once in Start. Each spawned blob starts from this z.
    /// </summary>
    private float pasteZ;
    private TouchCollider touchCollider;
    private Vector3 previousPosition;

    /// <summary>
    /// Each lookup expects a matching child: transform.Find returns null when "paste" is missing,
    /// and then .gameObject throws.
    /// </summary>
    private void Start() {
        pandaHand = GetComponentInChildren<PandaHand> ();
        handedPaste = GetComponentInChildren<HandedPaste> ();
        handedPaste.AddEventListener (gameObject);
        paste = transform.Find ("paste").gameObject;
        pasteList = new List<GameObject> ();
        pasteZ = paste.transform.position.z;
        touchCollider = GetComponentInChildren<TouchCollider> ();
        previousPosition = Vector3.zero;
    }

    /// <summary>
    /// InitAnimal must run first, because InitGameColliders reads the head it assigns.
    /// </summary>
    private void PrepareStep() {
        InitAnimal ();
        InitGameColliders ();
    }

    private void StartStep() {
        pandaHand.Show (handedPaste.gameObject);
        DoRandomAnimalExpression ();
    }

    private void InitAnimal() {
        // Loads a fresh head for the last chosen animal type. Steps 3 and 4 instead find the head
        // that already exists in the scene.
        head = AnimalHead.LoadHead (BeautySalon.GetLastChosenAnimalType ());

        head.AlignToPosition (transform.Find ("animalplace").position, false);
    }

    private void InitGameColliders() {
        FacialMaskObjects facialMaskObjects = head.PrepareForFacialMask ();
        maskColliders = facialMaskObjects.maskcolliders;
        // Every mask collider starts as untouched and is removed on its first contact.
        untouchedMaskColliders = new List<Collider> (maskColliders);
        cucumberColliders = facialMaskObjects.cucumbercolliders;
    }

    private void Update() {
        // Nothing happens until the paste is taken, a touch is held and masking is still running.
        if (!pasteTaken || !isTouched || maskingFinished) {
            return;
        }

        // The touch collider follows the pointer every frame, even when no blob is placed, so its
        // trigger contacts stay current.
        touchCollider.SetPosition(GetTouchPosition());
        PasteUpdate ();
    }

    private void PasteUpdate() {
        // The collider check runs first and also records coverage. A collider touched during a
        // short, sub-threshold drag still counts as covered.
        if (!TouchingFacialMaskCollider ()) {
            return;
        }

        if (!IsOverMinDragDistance ()) {
            return;
        }

        Vector3 touchPosition = GetTouchPosition ();
        // Stored before z is replaced, so the next distance check compares two points taken from
        // the same camera conversion.
        previousPosition = touchPosition;
        touchPosition.z = pasteZ;
        ApplyPasteTo (touchPosition);
    }

    /// <summary>
    /// Measures from the last placement point, or from the touch-down point, and not from the
    /// previous frame. Slow drags therefore still build up distance.
    /// </summary>
    private bool IsOverMinDragDistance() {
        bool isOverLimit = false;

        Vector3 touchPosition = GetTouchPosition ();
        Vector3 delta = touchPosition - previousPosition;
        Debug.Log ("delta: " + delta.magnitude);
        if (delta.magnitude > MinDragDistance) {
            isOverLimit = true;
        }

        return isOverLimit;
    }

    private bool TouchingFacialMaskCollider() {
        bool isTouching = false;
        Vector3 touchPosition = GetTouchPosition ();

        foreach (Collider collider in maskColliders) {
            // Bounds.Contains tests a 3D box, so the touch point is moved to each collider's depth
            // first. Only x and y then decide the hit.
            touchPosition.z = collider.transform.position.z;
            if(collider.bounds.Contains(touchPosition)) {
                // Only the first containing collider is removed, because of the break. Removing a
                // collider that is already gone just returns false and leaves the count unchanged.
                untouchedMaskColliders.Remove(collider);
                Debug.Log("colliders left " + untouchedMaskColliders.Count);
                isTouching = true;
                break;
            }
        }

        return isTouching;
    }

    private Vector3 GetTouchPosition() {
        // Converts the current pointer screen position to world space. It is used for the hit
        // test, for distance checks and for blob placement.
        return Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
    }

    /// <summary>
    /// Returns true when any trigger the touch collider currently overlaps is on PasteLayer. Null
    /// entries, such as destroyed objects, are skipped.
    /// </summary>
    private bool TouchCollidingToAnyPaste() {
        List<Collider> collidingTouchColliders = touchCollider.GetCollidingColliders ();
        if (collidingTouchColliders.Count < 1) {
            return false;
        }

        foreach (Collider collidingCollider in collidingTouchColliders) {
            if (collidingCollider == null) {
                continue;
            }

            if (collidingCollider.gameObject.layer == PasteLayer) {
                return true;
            }
        }

        return false;
    }

    private void ApplyPasteTo(Vector3 pastePosition) {
        if (!applyPasteSound.isPlaying) {
            applyPasteSound.Play();
        }

        // Clones the template blob found in Start, so each new blob copies its components and
        // animation.
        GameObject newpaste = Instantiate (paste) as GameObject;
        newpaste.GetComponent<Paste>().SetLayer(PasteLayer);
        // Parenting to the head lets later steps find the blobs alongside the animal and move them
        // with it.
        newpaste.transform.parent = head.transform;
        // Each blob gets its own depth offset. The 50th blob, with a count of 49 before the add,
        // sits 0.0049 beyond pasteZ, so no two blobs share a z.
        pastePosition.z += pasteList.Count/10000f;
        newpaste.transform.position = pastePosition;
        newpaste.transform.localRotation = RandomRotation ();
        pasteList.Add(newpaste);

        // The handed paste is destroyed on the first application. Unity's overloaded null check
        // treats a destroyed object as null, so later calls skip this.
        if (handedPaste != null) {
            Destroy(handedPaste.gameObject);
        }

        // Exact equality fires once. Integer division means a minPasteAmount of 51 also triggers
        // at 25.
        if (pasteList.Count  == minPasteAmount / 2) {
            head.PlaySatisfiedSound ();
        }

        // Example with the defaults: 60 blobs with 5 colliders left ends the step, while 60 blobs
        // with 8 left keeps going until blob 101.
        if ((pasteList.Count > minPasteAmount && untouchedMaskColliders.Count <= minCollidersLeft) || pasteList.Count > maxPasteAmount) {
            MaskingDone();
        }
    }

    private Quaternion RandomRotation() {
        // Spins each blob only around z, so the blobs vary in look but stay flat to the camera.
        float randomZ = UnityEngine.Random.Range (0.0f, 360.0f);
        Vector3 origRotation = new Vector3 (0.0f, 0.0f, randomZ);

        return Quaternion.Euler (origRotation);
    }

    private void HandedPasteTaken() {
        pandaHand.Take ();
        head.PlayCuriousAnimation ();
        pasteTaken = true;
    }

    private void OnTouchAnywhere(UnityInputDetectorTouch touch) {
        // Resetting to the touch-down point means the first blob of every stroke needs a drag of
        // more than 0.11 from where the finger landed.
        isTouched = true;
        previousPosition = GetTouchPosition ();
    }

    private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
        isTouched = false;
        // Stops the looping apply sound that ApplyPasteTo starts.
        applyPasteSound.Stop ();
    }

    private void MaskingDone() {
        // Setting this flag stops Update and makes every pending expression callback return
        // without rescheduling.
        maskingFinished = true;
        Invoke ("EndStep", 0.5f);
    }

    private void EndStep() {
        GameStepManager gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager> ();
        gameStepManager.StepComplete ();
    }

    private void DoRandomAnimalExpression() {
        if (maskingFinished) {
            return;
        }

        // Random.Range with ints excludes the upper bound, so the result is 0, 1 or 2. Curious has
        // a 1/3 chance and blink 2/3, each after 2 to 3.5 s. Each animation method calls this
        // method again, which keeps the chain going until masking finishes.
        int rand = UnityEngine.Random.Range (0, 3);
        switch (rand) {
        case 0:
            Invoke ("PlayAnimalCurious", UnityEngine.Random.Range (2f, 3.5f));
            break;
        default:
            Invoke ("PlayAnimalBlink", UnityEngine.Random.Range (2f, 3.5f));
            break;
        }
    }

    private void PlayAnimalBlink() {
        if (maskingFinished) {
            return;
        }

        head.PlayBlinkAnimation ();
        Invoke ("DoRandomAnimalExpression", UnityEngine.Random.Range (2f, 3.5f));
    }

    private void PlayAnimalCurious() {
        if (maskingFinished) {
            return;
        }

        head.PlayCuriousAnimation ();
        Invoke ("DoRandomAnimalExpression", UnityEngine.Random.Range (2f, 3.5f));
    }
}
public class Minigame7Step3 : MonoBehaviour {
    private AnimalHead head;
    private PandaHand pandaHand;

    private Cucumber[] cucumbers;
    private int cucumbersPlaced;
    private bool isPandaHandIn;
    private bool isFinished;
    private SmallSparkle smallSparkle;
    /// <summary>
    /// Cucumber scale for each animal type, applied in OnCucumberPlaced. An animal type missing
    /// from this table makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private Dictionary<AnimalType, Vector3> animalCucumberSize;

    private void Start() {
        pandaHand = GetComponentInChildren<PandaHand> ();
        // Every Cucumber in the scene gets this object as a listener. The array order also sets
        // the order in which they are handed in.
        cucumbers = UnityObjectHelper.FindObjectsByType<Cucumber> ();
        smallSparkle = GetComponentInChildren<SmallSparkle> ();

        foreach (Cucumber cucumber in cucumbers) {
            cucumber.AddEventListener(gameObject);
        }

        InitAnimalCucumberSizes ();
    }

    private void PrepareStep() {
        InitAnimal ();
        InitGameColliders ();
    }

    private void StartStep() {
        HandInCucumber ();
        DoRandomAnimalExpression ();
    }

    private void InitAnimalCucumberSizes() {
        animalCucumberSize = new Dictionary<AnimalType, Vector3> ();
        // Only x and y shrink, and z stays at 1, so the sprite's depth scale is untouched.
        Vector3 somewhatSmaller = new Vector3 (0.55f, 0.55f, 1.0f);
        Vector3 mediumSized = new Vector3 (0.65f, 0.65f, 1.0f);
        Vector3 biggerSized = new Vector3 (0.95f, 0.95f, 1.0f);

        animalCucumberSize.Add (AnimalType.Bear, somewhatSmaller);
        animalCucumberSize.Add (AnimalType.Cow, somewhatSmaller);
        animalCucumberSize.Add (AnimalType.Hippo, somewhatSmaller);
        animalCucumberSize.Add (AnimalType.Pig, somewhatSmaller);
        animalCucumberSize.Add (AnimalType.Sheep, mediumSized);
        animalCucumberSize.Add (AnimalType.Dog, biggerSized);
        animalCucumberSize.Add (AnimalType.Walrus, somewhatSmaller);
    }

    private void Update() {

    }

    private void InitAnimal() {
        // Reuses the head already in the scene instead of loading a new one.
        head = UnityObjectHelper.FindObjectByType<AnimalHead> ();

        head.AlignToPosition (transform.Find ("animalplace").position, false);
    }

    private void InitGameColliders() {
        FacialMaskObjects facialMaskObjects = head.PrepareForFacialMask ();
        // Cucumbers may only be dropped onto the head's cucumber colliders.
        List<Collider> allowedColliders = facialMaskObjects.cucumbercolliders;

        foreach (Cucumber cucumber in cucumbers) {
            cucumber.SetAllowedColliders(allowedColliders);
        }
    }

    private void HandInCucumber() {
        // cucumbersPlaced doubles as the index of the next cucumber to offer. It must stay below
        // cucumbers.Length, which OnCucumberPlaced ensures by not scheduling another hand-in after
        // the last one.
        pandaHand.Show (cucumbers [cucumbersPlaced].gameObject);
        isPandaHandIn = true;
    }

    private void PandaHandAway() {
        pandaHand.Take ();
    }

    private void OnCucumberPlaced(Cucumber cucumber) {
        // Incremented before use, so the first cucumber moves by -0.01 and the second by -0.02,
        // giving each one its own depth.
        cucumbersPlaced++;
        cucumber.transform.parent = head.transform;
        cucumber.PlayShrinkenAnimation (animalCucumberSize[head.animalType]);
        cucumber.PlayMoveToAnimation (-0.01f * cucumbersPlaced);

        // Cancels any pending hand-in first, so two quick placements can't queue two hand-ins.
        CancelInvoke ("HandInCucumber");
        if (cucumbersPlaced >= cucumbers.Length) {
            isFinished = true;
            Invoke ("EndStep", 1.9f);
        } else {
            Invoke ("HandInCucumber", 1.0f);
        }
    }

    private void OnCucumberTweenToCompeleted(Cucumber cucumber) {
        EmitCucumberStars(cucumber.transform.position);
    }

    private void EmitCucumberStars(Vector3 pos) {
        // The single shared sparkle keeps its own depth and jumps to the cucumber's x and y.
        pos.z = smallSparkle.transform.position.z;
        smallSparkle.transform.position = pos;
        smallSparkle.Sparkle ();
    }

    private void EndStep() {
        GameStepManager gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager> ();
        gameStepManager.StepComplete ();
    }

    private void DoRandomAnimalExpression() {
        if (isFinished) {
            return;
        }
        
        // The result is 0 to 3. A 0 (1 in 4) only reschedules this method without any animation,
        // and the other values blink after 2 to 3.5 s.
        int rand = UnityEngine.Random.Range (0, 4);
        switch (rand) {
        case 0:
            Invoke ("DoRandomAnimalExpression", UnityEngine.Random.Range (2f, 3.5f));
            break;
        default:
            Invoke ("PlayAnimalBlink", UnityEngine.Random.Range (2f, 3.5f));
            break;
        }
    }

    private void PlayAnimalBlink() {
        if (isFinished) {
            return;
        }

        head.PlayBlinkAnimation ();
        Invoke ("DoRandomAnimalExpression", UnityEngine.Random.Range (2f, 3.5f));
    }
}
public class Minigame7Step4 : MonoBehaviour {
    private AnimalHead head;
    private PandaHand pandaHand;
    private Tissue tissue;
    private bool isPandaHandIn;
    /// <summary>
    /// Counts of blobs and cucumbers still to remove. The step completes once pasteCount is 1 or
    /// less and cucumberCount is 0 or less.
    /// </summary>
    private int pasteCount;
    private int cucumberCount;
    private bool isFinished;

    private List<tk2dSprite> animalBlackeyes;

    private void Start() {
        pandaHand = GetComponentInChildren<PandaHand> ();
        tissue = GetComponentInChildren<Tissue> ();
        tissue.AddEventListener (gameObject);
    }

    private void PrepareStep() {
        InitAnimal ();
        InitCucumbers ();
        // Counts every Paste component in the scene when the step is prepared. The counter is
        // never refreshed after this point.
        Paste[] pastes = UnityObjectHelper.FindObjectsByType<Paste> ();
        pasteCount = pastes.Length;
    }

    private void InitAnimal() {
        head = UnityObjectHelper.FindObjectByType<AnimalHead> ();
        FacialMaskObjects facialMaskObjects = head.PrepareForFacialMask ();
        animalBlackeyes = facialMaskObjects.blackeyes;

        head.AlignToPosition (transform.Find ("animalplace").position, false);
    }

    private void InitCucumbers() {
        Cucumber[] cucumbers = UnityObjectHelper.FindObjectsByType<Cucumber> ();
        GameObject tissueColliderObject = tissue.transform.Find ("tissuecollider").gameObject;
        foreach (Cucumber cucumber in cucumbers) {
            // Adds the drop behaviour at runtime. This object listens for its events, and the
            // tissue's collider is what triggers the drop.
            cucumber.gameObject.AddComponent<CucumberDrop>();
            cucumber.gameObject.GetComponent<CucumberDrop>().AddEventListener(gameObject);
            cucumber.gameObject.GetComponent<CucumberDrop>().SetDropTriggerer(tissueColliderObject);
        }

        cucumberCount = cucumbers.Length;
    }

    private void StartStep() {
        HandTissue ();
        DoRandomAnimalExpression ();
    }

    private void HandTissue() {
        pandaHand.Show (tissue.gameObject);
        isPandaHandIn = true;
    }

    private void OnTissuePicked() {
        pandaHand.Take ();
    }

    private void Update() {

    }

    private void PasteCleaned() {
        pasteCount--;
        // Both handlers check the same condition, so whichever removal happens last triggers
        // completion. Example: with 60 blobs and 2 cucumbers, 59 wipes and both cucumber removals
        // are needed.
        if (pasteCount <= 1 && cucumberCount <= 0) {
            Invoke ("StepComplited", 0.7f);
        }
    }

    private void CucumberDestroyd() {
        cucumberCount--;
        if (pasteCount <= 1 && cucumberCount <= 0) {
            Invoke ("StepComplited", 0.7f);
        } else {
            // Each cucumber removal that does not complete the step replays the fade on every
            // black-eye sprite.
            FadeawayBlackeyes ();
        }
    }

    private void StepComplited() {
        tissue.MoveAway ();
        isFinished = true;
        // With no arguments, CancelInvoke clears every pending Invoke on this behaviour, including
        // the expression chain. It must run before the two Invokes below, or it would cancel them
        // too.
        CancelInvoke ();
        GetComponentInChildren<EndParticles> ().Show ();
        Invoke ("PlayAnimalAmazed", 0.85f);
        Invoke ("EndStep", 3.0f);
    }

    private void EndStep() {
        // Finds the manager through Unity's FindObjectOfType and an `as` cast.
        GameStepManager gameStepManager = GameObject.FindObjectOfType(typeof (GameStepManager)) as GameStepManager;
        gameStepManager.StepComplete ();
    }

    private void DoRandomAnimalExpression() {
        if (isFinished) {
            return;
        }

        // Either 0 or 1, so curious and blink are equally likely, each after 1.5 to 3 s.
        int rand = UnityEngine.Random.Range (0, 2);
        switch (rand) {
        case 0:
            Invoke ("PlayAnimalCurious", UnityEngine.Random.Range (1.5f, 3f));
            break;
        default:
            Invoke ("PlayAnimalBlink", UnityEngine.Random.Range (1.5f, 3f));
            break;
        }
    }

    private void PlayAnimalBlink() {
        if (isFinished) {
            return;
        }

        head.PlayBlinkAnimation ();
        Invoke ("DoRandomAnimalExpression", UnityEngine.Random.Range (1.5f, 3f));
    }

    private void PlayAnimalCurious() {
        if (isFinished) {
            return;
        }

        head.PlayCuriousAnimation ();
        Invoke ("DoRandomAnimalExpression", UnityEngine.Random.Range (1.5f, 3f));
    }

    private void PlayAnimalAmazed() {
        head.PlayAmazedAnimation ();
    }

    private void FadeawayBlackeyes() {
        foreach (tk2dSprite blackeye in animalBlackeyes) {
            // Plays the default animation clip on each black-eye object.
            blackeye.gameObject.animation.Play ();
        }
    }
}
public class Paste : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Plays the appear clip as soon as a blob, including each clone, becomes active.
        animation.Play ("pasteappear");
    }

    // Update is called once per frame
    void Update () {

    }

    public void SetLayer(int _layer) {
        // Moves the whole GameObject onto the given layer. Step 2 uses this so
        // TouchCollidingToAnyPaste can recognise blobs.
        gameObject.layer = _layer;
    }

    public void Disappear() {
        animation.Play ("pastedisappear");
    }

    private void DestroySelf() {
        // Disables only the collider, so the blob stops taking part in triggers. The GameObject
        // itself remains.
        collider.enabled = false;
    }
}
public class Strawberry : DispatchingMonoBehaviour {
    private tk2dSprite sprite;
    private void Start () {
        // Caches the sprite component on this object.
        sprite = GetComponent<tk2dSprite> ();
    }

    private void Update () {

    }

    public void Disappear() {
        animation.Play ("berrydisappear");
    }

    public void Appear() {
        animation.Play ("berryappear");
    }
}
public class Tissue : DispatchingMonoBehaviour {
    private bool isTouched;
    private GameObject tissueCollider;
    private Cucumber[] cucumbers;
    private int pasteCount;
    private Vector3 initialPosition;
    private tk2dSprite normalSprite;
    private tk2dSprite rumpleSprite;
    private bool isTaken;

    public AudioSource takenSound;
    public AudioSource wipeMaskAwaySound;

    private void Start () {
        // The child collider's events are forwarded to this object. initialPosition is kept so
        // that MoveAway can return the tissue to where it started.
        tissueCollider = transform.Find ("tissuecollider").gameObject;
        tissueCollider.GetComponent<ColliderEventListener> ().AddEventListener (gameObject);
        cucumbers = UnityObjectHelper.FindObjectsByType<Cucumber> ();
        initialPosition = transform.position;

        normalSprite = transform.Find ("spriteNormal").GetComponent<tk2dSprite> ();
        rumpleSprite = transform.Find ("spriteRumple").GetComponent<tk2dSprite> ();
        // The crumpled sprite stays hidden until the tissue is first picked up.
        rumpleSprite.renderer.enabled = false;
    }

    private void Update () {

    }

    private void OnTouch(UnityInputDetectorTouch touch) {
        // OnTissuePicked is dispatched on every touch, while the sound and sprite swap below
        // happen only on the first.
        DispatchMessage ("OnTissuePicked", null);
        isTouched = true;
        // The root collider is off while the tissue is held and comes back on release.
        ToggleCollider (false);

        if (!isTaken) {
            takenSound.Play ();
            normalSprite.gameObject.animation.Play ("toweldisappear");
            rumpleSprite.renderer.enabled = true;
            isTaken = true;
        }
    }

    private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
        wipeMaskAwaySound.Stop ();
        isTouched = false;
        ToggleCollider (true);
    }

    private void ToggleCollider(bool enable) {
        collider.enabled = enable;
    }

    private void OnTriggerEnter(Collider other) {
        // Blobs are wiped only while the tissue is held, so resting contacts are ignored.
        if (!isTouched) {
            return;
        }

        Paste paste = other.gameObject.GetComponent ("Paste") as Paste;
        if (paste != null) {
            if (!wipeMaskAwaySound.isPlaying) {
                wipeMaskAwaySound.Play();
            }
            paste.Disappear ();

            // Disabling the blob's collider means the same blob can't enter again and be counted
            // twice. Each blob therefore dispatches PasteCleaned at most once.
            other.enabled = false;

            DispatchMessage ("PasteCleaned", null);
        }
    }

    public void MoveAway() {
        // Stops any drag and disables the collider before tweening back. This keeps the player
        // from grabbing the tissue, and keeps it from wiping, during the 1 s ease back.
        GetComponent<Drag> ().StopDragging ();
        collider.enabled = false;

        iTweenParams moveParams = new iTweenParams ();
        moveParams.position = initialPosition;
        moveParams.time = 1.0f;
        moveParams.easeType = iTween.EaseType.easeInOutQuad;
        iTween.MoveTo (gameObject, moveParams.ToHash());
    }
}
public class TouchCollider : DispatchingMonoBehaviour {
    public GameObject lister;
    public List<Collider> allowedColliders;
    public bool collideAnywhere = true;
    private List<Collider> collidingColliders;

    private void Start() {
        // A kinematic, gravity-free rigidbody lets this trigger receive enter and exit events
        // while SetPosition moves it directly. Movement along z is frozen.
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        collider.isTrigger = true;

        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;

        if (lister != null) {
            AddEventListener(lister);
        }

        collidingColliders = new List<Collider>();
    }

    private void Update () {

    }

    public void SetPosition(Vector3 newposition) {
        // Keeps the collider's own depth and takes only x and y from the given position.
        newposition.z = transform.position.z;
        transform.position = newposition;
    }

    public void AddAllowedCollider(Collider _collider) {
        // List.Find returns null when nothing matches, and UnityEngine.Object's implicit bool
        // conversion turns that into false. A collider already in the list is therefore not added
        // again.
        if (!allowedColliders.Find (delegate(Collider i) {
            return i == _collider;
        })) {
            allowedColliders.Add (_collider);
        }
    }

    public List<Collider> GetCollidingColliders() {
        // Returns the live list itself, so callers see later trigger changes and may find
        // destroyed entries.
        return collidingColliders;
    }

    public bool IsCollidingToSomething()
    {
        bool isColliding = false;
        if (collidingColliders.Count > 0)
        {
            isColliding = true;
        }

        return isColliding;
    }

    private void OnTriggerEnter(Collider collider) {
        // When collideAnywhere is true, every trigger is recorded and reported. Otherwise only
        // colliders listed in allowedColliders are.
        if (collideAnywhere) {
            AddCollidingCollider(collider);
            DispatchMessage("TouchCollided", collider);
            return;
        }

        foreach (Collider allowedCollider in allowedColliders) {
            if (collider == allowedCollider) {
                AddCollidingCollider(collider);
                DispatchMessage("TouchCollided", collider);
            }
        }
    }

    private void OnTriggerExit(Collider collider) {
        if (collideAnywhere) {
            RemoveCollidingCollider(collider);
            DispatchMessage("TouchExitCollider", collider);
            return;
        }

        foreach (Collider allowedCollider in allowedColliders) {
            if (collider == allowedCollider) {
                RemoveCollidingCollider(collider);
                DispatchMessage("TouchExitCollider", collider);
            }
        }
    }

    private void AddCollidingCollider(Collider collider) {
        // Uses the same Find-and-bool test as AddAllowedCollider, so a collider is recorded once
        // however many enter events arrive.
        if (!collidingColliders.Find (delegate(Collider i) {
            return i == collider;
        })) {
            collidingColliders.Add(collider);
        }
    }

    private void RemoveCollidingCollider(Collider collider) {
        collidingColliders.Remove (collider);
    }
}
public class YogurtBowl : MonoBehaviour {
    private Strawberry[] berriesBig;
    private Strawberry[] berriesSmall;
    private Strawberry[] berriesXSmall;
    private GameObject berriesBigObject;
    private GameObject berriesSmallObject;
    private GameObject berriesXSmallObject;

    // Use this for initialization
    private void Start () {
        // Each berry tier is a child group under "yogurt", and the strawberries inside each group
        // are collected for the appear and disappear clips.
        berriesBigObject = transform.Find ("yogurt/berriesBig").gameObject;
        berriesSmallObject = transform.Find ("yogurt/berriesSmall").gameObject;
        berriesXSmallObject = transform.Find ("yogurt/berriesXSmall").gameObject;
        berriesBig = berriesBigObject.GetComponentsInChildren<Strawberry> ();
        berriesSmall = berriesSmallObject.GetComponentsInChildren<Strawberry> ();
        berriesXSmall = berriesXSmallObject.GetComponentsInChildren<Strawberry> ();
        // The small and extra-small tiers start at scale zero and become visible only when their
        // Show method sets the scale to one.
        berriesSmallObject.transform.localScale = Vector3.zero;
        berriesXSmallObject.transform.localScale = Vector3.zero;

        // The bowl's own clip is set to its start and given speed zero, so the colour change waits
        // for the first Show call.
        AnimationHelper.SetToPercentageAndPlay (animation, 0.0f);
        PauseAnimation ();
    }

    public void ShowSmallBerries() {
        // Swaps the big berries for the small ones and sets the colour clip running at speed 1.
        berriesSmallObject.transform.localScale = Vector3.one;
        PlayAppearAnimation (berriesSmall);
        PlayDisappearAnimation (berriesBig);
        PlayColorChangeAnimation ();
    }

    public void ShowXSmallBerries() {
        // Same swap one tier down, from small to extra-small.
        berriesXSmallObject.transform.localScale = Vector3.one;
        PlayAppearAnimation (berriesXSmall);
        PlayDisappearAnimation (berriesSmall);
        PlayColorChangeAnimation ();
    }

    private void PlayAppearAnimation(Strawberry[] berries) {
        foreach (Strawberry berry in berries) {
            berry.gameObject.animation.Play("berryappear");
        }
    }

    private void PlayDisappearAnimation(Strawberry[] berries) {
        foreach (Strawberry berry in berries) {
            berry.gameObject.animation.Play("berrydisappear");
        }
    }

    private void PlayColorChangeAnimation() {
        AnimationHelper.SetPlaySpeed (animation, 1.0f);
    }

    private void PauseAnimation() {
        AnimationHelper.SetPlaySpeed (animation, 0.0f);
    }

    // Update is called once per frame
    private void Update () {

    }
}
public class YogurtMixer : DispatchingMonoBehaviour {
    public GameObject yogurt;
    /// <summary>
    /// stirFactor grows by 0.15 per second of changing angle. With 0.25 the message fires after
    /// about 1.67 s of stirring, then the factor resets and counts up again.
    /// </summary>
    public float maxStirFactor = 0.25f;
    public AudioSource mixingSound;

    private tk2dSprite sprite;
    private bool isTouched;
    private float stirFactor;
    private Vector3 place;
    private Vector3 currentRotation;
    private Vector3 offset;
    private Vector3 lastMousePos;

    private void Start () {
        sprite = GetComponentInChildren<tk2dSprite> ();
        // The stirring circle is centred on the "mixerplace" object found at Start.
        place = GameObject.Find ("mixerplace").transform.position;
        currentRotation = Vector3.zero;
    }

    private void Update () {
        if (isTouched) {
            StirUpdate();
        }
    }

    private void OnTouch(UnityInputDetectorTouch touch) {
        isTouched = true;
        Vector3 mousePos = Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
        mousePos.z = place.z;
        // Setting the position to mousePos plus (place - mousePos) puts the mixer exactly at
        // place, at place's depth.
        offset = place - mousePos;
        transform.position = mousePos;
        transform.position += offset;
    }

    private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
        mixingSound.Stop ();
        isTouched = false;
    }

    private void StirUpdate() {
        Vector3 mousePos = Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
        // Measures the pointer's direction from the yogurt's centre as an angle counterclockwise
        // from straight up.
        float degrees = GetRotateAngle (new Vector2 (0, 1), new Vector2 (mousePos.x - yogurt.transform.position.x, 
                                                                          mousePos.y - yogurt.transform.position.y));
        // Adding 90 turns that angle into the standard math angle. Pointer to the left gives 90,
        // then 180, so the mixer sits 0.18 left of place. Pointer to the right gives 270, then
        // 360, which is 0.18 right.
        degrees += 90;
        transform.position = new Vector3 (place.x + 0.18f * Mathf.Cos (degrees * Mathf.Deg2Rad), place.y + 0.18f * Mathf.Sin (degrees * Mathf.Deg2Rad), transform.position.z);
        yogurt.transform.localRotation = Quaternion.Euler (0, 0, degrees);
        // The factor only grows on frames where the yogurt's angle actually changed, so holding
        // still adds nothing.
        if (yogurt.transform.localRotation.eulerAngles != currentRotation) {
            stirFactor += Time.deltaTime * 0.15f;
        }

        if (stirFactor > maxStirFactor) {
            stirFactor = 0.0f;
            DispatchMessage("OnYogurtStirStepComplete", null);
        }

        currentRotation = yogurt.transform.localRotation.eulerAngles;
    }

    /// <summary>
    /// Returns the counterclockwise angle from a1 to a2 in degrees, in the range 0 to 360. It also
    /// starts the mixing sound if it is not already playing.
    /// </summary>
    private float GetRotateAngle(Vector2 a1, Vector2 a2)
    {
        if (!mixingSound.isPlaying) {
            mixingSound.Play();
        }
        float PI = Mathf.Acos(-1);
        float angle;
        a1.Normalize();
        a2.Normalize();
        float dot = Vector2.Dot(a1, a2);
        float rad;
        // Nearly parallel and nearly opposite vectors are settled directly instead of through
        // Acos.
        if (Mathf.Abs(dot - 1) <= 0.000001f)
        {
            rad = 0;
        }
        else if (Mathf.Abs(dot + 1) <= 0.000001f)
        {
            rad = PI;
        }
        else
        {
            rad = Mathf.Acos(dot);   //求出弧度
            double d = a1.x * a2.y - a2.x * a1.y; //叉积
            // With a1 = (0,1), d equals -a2.x. A vector to the right (1,0) gives an Acos of 90°, d
            // is -1, and the result becomes 270°, matching a counterclockwise measurement.
            if (d < 0)
            {
                rad = 2 * PI - rad;
            }
        }
        angle = rad * 180 / PI;   //弧度转换为角度
        return angle;
    }
}
public class YogurtRotate : DispatchingMonoBehaviour {
    public float minAngle;
    public float maxAngle = 360;
    public bool rollOnIdle = true;
    public float idleRollToAngle;
    public float rollBackSpeed;
    public float deceleration = 3.0f;

    private float currentAngle;
    private bool rotating;
    private Vector3 lastDragScreenPoint;
    private Vector3 prevRotation;
    private bool checkForStepComplete;

    private void Start () {

    }

    /// <summary>
    /// Records the current z angle and the pointer's viewport point, then starts the 2 s stirring
    /// check.
    /// </summary>
    public void StartRotating(Vector3 dragPointPosition) {
        currentAngle = transform.rotation.eulerAngles.z;
        lastDragScreenPoint = Camera.mainCamera.ScreenToViewportPoint (Input.mousePosition);
        prevRotation = Vector3.zero;
        rotating = true;
        InvokeStirringCheck ();
    }

    public void StopRotating() {
        rotating = false;
        checkForStepComplete = false;
        // Clears the pending stirring check along with any other Invoke on this behaviour.
        CancelInvoke ();
    }

    public float GetPercentageRotated() {
        // Example: with minAngle 0 and maxAngle 360, an angle of 90 gives 0.25. currentAngle
        // accumulates without wrapping, so the result can exceed 1 or go below 0.
        return (currentAngle - minAngle) / (maxAngle - minAngle);
    }

    // Update is called once per frame
	private void Update () {
        if (rotating) {
            // MeasureSpeed runs before lastDragScreenPoint is updated, so it compares this frame's
            // pointer against last frame's point.
            MeasureSpeed();
            Vector3 origin = Camera.mainCamera.WorldToViewportPoint(transform.position);
            Vector3 lastDragDirection = lastDragScreenPoint - origin;
            Vector3 newDragDirection = Camera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
            lastDragScreenPoint = newDragDirection;

            newDragDirection = newDragDirection - origin;

            lastDragDirection.Normalize();
            newDragDirection.Normalize();

            // The swept angle around the object's viewport position is multiplied by 10, so a 3°
            // sweep turns the object 30°. The sign of the cross product's z picks the direction,
            // with positive meaning counterclockwise.
            float angle = Vector3.Angle(lastDragDirection, newDragDirection) * 10;
            bool dragDirectionLeft = Vector3.Cross(lastDragDirection, newDragDirection).z > 0;
            angle = dragDirectionLeft ? angle : -angle;

            currentAngle += angle;

            transform.rotation = Quaternion.Euler (0.0f, 0.0f, currentAngle);

            // The flag reflects only the latest frame. The periodic check fires only if the object
            // turned on the last frame before it runs.
            if (transform.rotation.eulerAngles.z != prevRotation.z) {
                checkForStepComplete = true;
            } else {
                checkForStepComplete = false;
            }

            prevRotation = transform.rotation.eulerAngles;
        } 
        else if (rollOnIdle) {
            // MeasureSpeed leaves rollBackSpeed at or below zero, and Mathf.MoveTowards moves away
            // from its target when given a negative step. After release the angle therefore drifts
            // away from idleRollToAngle while the speed decays toward zero. For example, -2 with a
            // deceleration of 3 reaches 0 after about 0.67 s, and the angle then holds.
            rollBackSpeed = Mathf.MoveTowards (rollBackSpeed, 0f, deceleration * Time.deltaTime);
            currentAngle = Mathf.MoveTowards (currentAngle, idleRollToAngle, Time.deltaTime * rollBackSpeed);
            transform.rotation = Quaternion.Euler (0.0f, 0.0f, currentAngle);
        }
    }

    private void YogurtStirringCheck() {
        // Every 2 s while rotating, the message is dispatched if the latest frame changed the
        // rotation, and the check reschedules itself.
        if (checkForStepComplete) {
            DispatchMessage("OnYogurtStirStepComplete", null);
        }
        InvokeStirringCheck ();
    }

    private void InvokeStirringCheck() {
        // Clearing all pending Invokes first leaves exactly one check queued.
        CancelInvoke ();
        Invoke ("YogurtStirringCheck", 2f);
    }

    private void MeasureSpeed() {
        Vector3 dragspeed = lastDragScreenPoint - Camera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
        // Converts the viewport distance per frame into a speed. A move of 0.05 of the viewport
        // gives 1.0, stored as -1.
        float speed = dragspeed.magnitude * 20;
        rollBackSpeed = -speed;
        Debug.Log (rollBackSpeed);
    }
}
public class DragOutHairSound : MonoBehaviour {
    private AudioSource sound;

    // Use this for initialization
    void Start () {
        // Uses the first AudioSource found on this object or its children.
        sound = GetComponentInChildren<AudioSource>();
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    public void PlayDragOutHairSound() {
        sound.Play();
    }
}
public class DropFloor : MonoBehaviour {
    private Game8Step1 game8Step1;

    void Start () {
        game8Step1 = UnityObjectHelper.FindObjectByType<Game8Step1> ();
    }

    void Update () {
    }

    void OnTriggerEnter(Collider other) {
        // Any collider entering this trigger is reported to the Game8Step1 found at Start, with no
        // filtering by type.
        game8Step1.HairDropOnFloor ();
    }
}
