/*
 * Moves one salon visitor through a fixed series of states. It walks to the door, waits until the
 * door opens, tweens to a free waiting spot, and after a tap tweens to a free chair, where a
 * balloon shows its assigned minigame. Arrivals at the door, waiting spot and chair, and clicks,
 * are announced with DispatchMessage to listeners such as the salon controller. SerializeToData
 * and DeserializeFromData carry the state, target id, game, gender and style through saves.
 * Deserializing restarts unfinished moves or snaps the animal back to where it was waiting. Books,
 * the bath and touches change its look or trigger the next step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BeautySalonAnimalGraphics))]
public class BeautySalonAnimal : DispatchingMonoBehaviour
{
    private BeautySalonAnimalState state;
    private Transform balloonMarker;

    [SerializeField]
    private GameObject balloonPrefab;

    [SerializeField]
    private AnimalType animalType;
    public MinigameType assignedGame;

    private BeautySalonDoor door;

    private Gender gender;

    private AnimalStyle style;

    /// <summary>
    /// Id of the waiting spot or chair the animal is heading to or sitting at, depending on the
    /// state. It is -1 until one is picked.
    /// </summary>
    private int targetId = -1;

    private BeautySalonAnimalGraphics graphics;
    /// <summary>
    /// Local offset of the bottommarker child. Subtracting it from a destination puts the animal's
    /// feet, not its pivot, on that point.
    /// </summary>
    private Vector3 localMarkerPosition;
    private SmallSparkle sparkle;

    private Transform bookPoint;
    private Transform drinkPoint;
    private Transform lookAtTarget;

    private BeautySalonBook ownedBook;
    private Panda salonPanda;

    private bool inBath;

    private BeautySalonCamera salonCamera;

    private Vector3 dragStartWorldPosition;

    private void Awake()
    {
        this.graphics = this.GetComponent<BeautySalonAnimalGraphics>();

        this.door = UnityObjectHelper.FindObjectByType<BeautySalonDoor>();
        this.salonPanda = UnityObjectHelper.FindObjectByType<Panda>();
        this.salonCamera = UnityObjectHelper.FindObjectByType<BeautySalonCamera>();
        this.localMarkerPosition = this.transform.Find("bottommarker").localPosition;
        this.balloonMarker = this.transform.Find("balloonmarker");

        this.bookPoint = this.transform.Find("bookpoint");
        this.drinkPoint = this.transform.Find("drinkpoint");

        // Stops the legacy animation so the walk to the door only plays once WalkToDoor starts it.
        // Update treats the end of that clip as arrival.
        this.animation.Stop();
    }

    private void Start()
    {
        this.sparkle = this.GetComponentInChildren<SmallSparkle>();

        // Blinks at random intervals of 6 to 10 seconds; each Blink schedules the next one.
        this.Invoke("Blink", UnityEngine.Random.Range(6.0f, 10.0f));
    }

    private void Blink()
    {
        graphics.PlayBlinkAnimation();
        this.Invoke("Blink", UnityEngine.Random.Range(6.0f, 10.0f));
    }

    /// <summary>
    /// A book makes the animal look at its book point; null clears the look target.
    /// </summary>
    public void SetOwnedBook(BeautySalonBook book)
    {
        if (book != null)
        {
            this.graphics.SetLookAtPosition(this.bookPoint.position);
        }
        else
        {
            this.graphics.ClearLookAtPosition();
        }

        this.ownedBook = book;
    }

    public BeautySalonBook GetOwnedBook()
    {
        return this.ownedBook;
    }

    public Transform GetDrinkPoint()
    {
        return this.drinkPoint;
    }

    public Transform GetBookPoint()
    {
        return this.bookPoint;
    }

    public AnimalType GetAnimalType()
    {
        return this.animalType;
    }

    public BeautySalonAnimalState GetState()
    {
        return this.state;
    }

    /// <summary>
    /// Arrival at the door is detected by polling. Once the walk clip stops, the animal listens to
    /// the door for OnDoorOpen and tells its own listeners it has arrived.
    /// </summary>
    private void Update()
    {
        switch (this.state)
        {
            case BeautySalonAnimalState.WalkingToDoor:
                if (!this.animation.isPlaying)
                {
                    this.state = BeautySalonAnimalState.WaitingAtDoor;

                    this.door.AddEventListener(this.gameObject);
                    DispatchMessage("OnAnimalArrivedAtDoor", this);
                }
                break;
        }
    }

    public void WalkToDoor()
    {
        this.state = BeautySalonAnimalState.WalkingToDoor;
        this.animation.Play();
    }

    /// <summary>
    /// Takes the first unclaimed waiting spot in the scene, and the result is used without a null
    /// check, so a free spot must exist. The animal then unsubscribes from the door, so later door
    /// openings do not move it again.
    /// </summary>
    private void OnDoorOpen(BeautySalonDoor door)
    {
        this.salonPanda.ShowOpenArms();

        List<BeautySalonWaitingSpot> waitingSpots = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonWaitingSpot>();
        BeautySalonWaitingSpot spot = waitingSpots.Find((BeautySalonWaitingSpot s) => !s.claimed);

        door.RemoveEventListener(this.gameObject);

        this.WalkToWaitingSpot(spot);
    }

    /// <summary>
    /// Claims the spot at once, so the next animal sent in picks a different one. For example, with
    /// bottommarker at local (0, -1, 0) and a spot at (5, 2, 0), the tween ends with the root at
    /// (5, 3, 0).
    /// </summary>
    private void WalkToWaitingSpot(BeautySalonWaitingSpot spot)
    {
        this.targetId = spot.GetId();

        spot.claimed = true;

        this.state = BeautySalonAnimalState.WalkingIn;

        iTweenParams parms = new iTweenParams();
        parms.position = spot.GetAnimalPosition() - this.localMarkerPosition;
        parms.time = 1.0f;
        parms.easeType = iTween.EaseType.easeOutCubic;

        parms.onComplete = "OnTweenToSpotComplete";
        parms.onCompleteTarget = this.gameObject;

        iTween.MoveTo(this.gameObject, parms.ToHash());
    }

    private void OnTweenToSpotComplete()
    {
        this.state = BeautySalonAnimalState.WaitingInside;
        DispatchMessage("OnAnimalArrivedAtWaitingSpot", this);
    }

    /// <summary>
    /// chair.Occupy claims the chair when the move starts, so a tap on another animal already sees
    /// the chair as taken.
    /// </summary>
    private void MoveToChair(BeautySalonChair chair)
    {
        this.state = BeautySalonAnimalState.MovingToChair;
        this.targetId = chair.GetId();

        chair.Occupy(this);

        iTweenParams parms = new iTweenParams();
        parms.position = chair.GetAnimalMarker().position - this.localMarkerPosition;
        parms.time = 1.0f;
        parms.easeType = iTween.EaseType.easeOutCubic;

        parms.onComplete = "OnTweenToChairComplete";
        parms.onCompleteTarget = this.gameObject;

        iTween.MoveTo(this.gameObject, parms.ToHash());
    }

    private void OnTweenToChairComplete()
    {
        // Plays the comfortable sound from a scene object found by name: "salon", then the
        // lowercased animal type, then "(Clone)", which is the suffix Unity gives instantiated
        // copies.
        Transform comfortableSound = GameObject.Find("salon" + this.animalType.ToString().ToLower() + "(Clone)").transform.Find("comfortablesound");
        comfortableSound.audio.Play();

        this.state = BeautySalonAnimalState.WaitingAtChair;

        BeautySalonChair chair = this.GetChairById(targetId);

        // Parenting to the chair marker with the same negative offset keeps the feet on the marker
        // and makes the animal follow the chair.
        this.transform.parent = chair.GetAnimalMarker();
        this.transform.rotation = Quaternion.identity;
        this.transform.localPosition = -this.localMarkerPosition;

        // Every visitor arrives in the Suit look. Any other style is applied here, with a sparkle.
        if (this.style != AnimalStyle.Suit)
        {
            this.graphics.ChangeStyle(this.style);
            this.sparkle.Sparkle();
        }

        this.graphics.PlaySmileAnimation(false, true);
        this.CreateBalloon();

        // Releases the camera lock that was set when the animal was tapped at its waiting spot.
        this.salonCamera.Unlock();
        this.DispatchMessage("OnAnimalArrivedAtChair", this);
    }

    private void CreateBalloon()
    {
        GameObject balloonObj = UnityEngine.Object.Instantiate(this.balloonPrefab) as GameObject;
        tk2dSprite iconSprite = balloonObj.transform.Find("Sprite/iconsprite").GetComponent<tk2dSprite>();
        // The icon is looked up by the lowercased minigame enum name, so the sprite collection
        // needs a sprite with that name for each game.
        iconSprite.spriteId = iconSprite.collection.GetSpriteIdByName(this.assignedGame.ToString().ToLower());
        balloonObj.transform.position = this.balloonMarker.position;

        balloonObj.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
    }

    /// <summary>
    /// Must be called on an instance whose state is still UnInitialized, so a second call throws.
    /// The graphics always start in Suit, with a beard only for the shave game.
    /// </summary>
    public void DeserializeFromData(BeautySalonAnimalSerializeData data)
    {
        if (this.state != BeautySalonAnimalState.UnInitialized)
        {
            throw new Exception("Can not deserialize if animal already has state");
        }

        Debug.Log("Deserialize animal " + data.animalType+" "+data.gameType+" "+data.state);

        this.state = data.state;
        this.assignedGame = data.gameType;
        this.targetId = data.targetId;
        this.style = data.style;
        this.gender = data.gender;

        bool showBeard = this.assignedGame == MinigameType.MiniGame4ShaveBeard;

        this.graphics.Configure(this.animalType, this.gender, AnimalStyle.Suit, showBeard);

        // Resumes by state. Moves that were in progress (to the door, to a waiting spot, to a
        // chair) start again, while the two inside waiting states snap into place and re-claim
        // their spot or chair.
        switch (this.state)
        {
            case BeautySalonAnimalState.UnInitialized:
                break;
            case BeautySalonAnimalState.WalkingToDoor:
                this.WalkToDoor();
                break;
            case BeautySalonAnimalState.WaitingAtDoor:
                this.door.AddEventListener(this.gameObject);
                // Jumps the walk clip to its end so the animal stands at the door. The state is
                // already WaitingAtDoor, so Update will not announce the arrival a second time.
                AnimationHelper.SetToPercentage(this.animation, 1.0f);
                break;
            case BeautySalonAnimalState.WalkingIn:
                BeautySalonWaitingSpot waitingSpot = this.GetWaitingSpotById(this.targetId);
                this.WalkToWaitingSpot(waitingSpot);
                break;
            case BeautySalonAnimalState.WaitingInside:
                BeautySalonWaitingSpot spot = this.GetWaitingSpotById(this.targetId);
                spot.claimed = true;
                this.transform.position = spot.GetAnimalPosition() - this.localMarkerPosition;
                break;
            case BeautySalonAnimalState.MovingToChair:
                BeautySalonChair targetChair = this.GetChairById(this.targetId);
                this.MoveToChair(targetChair);
                break;
            case BeautySalonAnimalState.WaitingAtChair:
                BeautySalonChair chair = this.GetChairById(this.targetId);
                // Restores the seated look without the sparkle and smile of a live arrival. The
                // balloon is created again because it is not part of the saved data.
                chair.Occupy(this);
                this.transform.position = chair.GetAnimalMarker().position - this.localMarkerPosition;
                this.transform.parent = chair.GetAnimalMarker();

                this.graphics.ChangeStyle(this.style);

                this.CreateBalloon();

                break;
        }
    }

    /// <summary>
    /// In the bath the style is set to None; leaving the bath restores the stored style.
    /// </summary>
    public void SetInBath(bool _inBath)
    {
        this.inBath = _inBath;

        this.graphics.ChangeStyle(this.inBath ? AnimalStyle.None : this.style);
    }
    #region Find destinations
    private BeautySalonWaitingSpot GetWaitingSpotById(int id)
    {
        List<BeautySalonWaitingSpot> waitingSpots = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonWaitingSpot>();
        return waitingSpots.Find((BeautySalonWaitingSpot s) => s.GetId() == this.targetId);
    }

    private BeautySalonChair GetChairById(int id)
    {
        List<BeautySalonChair> chairs = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonChair>();
        return chairs.Find((BeautySalonChair c) => c.GetId() == this.targetId);
    }
    #endregion


    public void SerializeToData(ref BeautySalonAnimalSerializeData data)
    {
        data.animalType = this.animalType;
        data.state = this.state;
        data.gameType = this.assignedGame;
        data.targetId = this.targetId;
        data.gender = this.gender;
        data.style = this.style;
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        // Records where the press began, in world space, so the release can tell a tap from a
        // drag.
        this.dragStartWorldPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnTouchAndRelease(UnityInputDetectorTouch touch)
    {
        Vector3 releaseWorldPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

        // A release more than 0.05 world units from the press point counts as a drag and is
        // ignored.
        if (Vector3.Distance(dragStartWorldPosition, releaseWorldPosition) > 0.05f)
        {
            return;
        }

        switch (this.state)
        {
            // Picks a random unoccupied chair on any floor. If none is free, the tap does nothing
            // and the animal stays on its spot.
            case BeautySalonAnimalState.WaitingInside:
                List<BeautySalonChair> chairs = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonChair>();
                chairs.RemoveAll((BeautySalonChair c) => c.GetOccupant() != null);
                if (chairs.Count == 0)
                    break;
                
                int rand = Mathf2.BetterRandomInt(0, chairs.Count-1);
                BeautySalonChair targetChair = chairs[rand];
                BeautySalonWaitingSpot spot = this.GetWaitingSpotById(this.targetId);
                // The waiting spot is released before the move, so a later visitor can claim it.
                spot.claimed = false;

                this.MoveToChair(targetChair);
                
                // The camera scrolls to the chair's floor and stays locked until
                // OnTweenToChairComplete unlocks it.
                this.salonCamera.MoveToFloor(targetChair.GetFloor().GetId(), immediately: false);
                this.salonCamera.Lock(rollToCurrentFloor: true);

                DispatchMessage("OnAnimalClickedOnWaitingSpot", this);

                break;
            case BeautySalonAnimalState.WaitingAtChair:
                // A seated animal only reports the click; the listener decides whether to load the
                // game.
                DispatchMessage("OnAnimalClickedInChair", this);
                break;
        }
    }

    public Gender GetGender()
    {
        return this.gender;
    }

    public int GetTargetId()
    {
        return this.targetId;
    }
}
