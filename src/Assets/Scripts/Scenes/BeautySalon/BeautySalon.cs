/*
 * Runs the salon hub scene. On start it rebuilds the saved animals from PersistentData, places the
 * camera on a floor, and then brings in new visitors one arrival at a time. Animals report their
 * progress by dispatching messages to this object when they reach the door, a waiting spot or a
 * chair, or are clicked. Most of these milestones write the whole animal list back to
 * PersistentData. Picking a seated animal, the shoe pile or a shortcut button saves state and
 * hands off to BeautySalonLoader to load a minigame. Static fields keep the chosen animal, the
 * shoe-pile flag and debug visibility when another scene loads, because they outlive this
 * component.
 */
using System;
using System.Collections.Generic;
using P31RestKit;
using UnityEngine;

public class BeautySalon : MonoBehaviour
{
    /// <summary>
    /// Exposed through the static getters below. It is set when a seated animal is picked or when a
    /// shortcut button picks an animal at random.
    /// </summary>
    private static AnimalType lastChosenAnimal;
    private static Gender lastChosenAnimalGender;

    private GameSelectButton[] debugButtons;

    /// <summary>
    /// Built in Start from animalPrefabs, keyed by each prefab's own BeautySalonAnimal type. A
    /// later prefab with the same type replaces an earlier one.
    /// </summary>
    private Dictionary<AnimalType, GameObject> animalType2Prefab;

    private BeautySalonCamera salonCamera;

    [SerializeField]
    private BeautySalonGroundFloor groundFloor;
    [SerializeField]
    public List<GameObject> animalPrefabs;
    /// <summary>
    /// Set just before any minigame load. It blocks further loads from touches and debug buttons
    /// and turns SaveState into a no-op, so the state written just before leaving is not
    /// overwritten.
    /// </summary>
    private bool loadingGame;

    [SerializeField]
    private BeautySalonShoePile shoePile;
    /// <summary>
    /// Set after the first game of a run, or when one game remains in the round. The shoe pile is
    /// only kept in the scene while this is true.
    /// </summary>
    private static bool showShoesNextTime;
    private static bool playedGameYet;

    public AudioSource doorbellSound;

    private static bool hideDebug;
    private int maxAnimalAmount = 4;
    /// <summary>
    /// Only the first Start in a run of the app jumps to floor 1. Later visits to the scene restore
    /// the floor saved in PersistentData.
    /// </summary>
    private static bool isFirstTime = true;
    public float animalVisitInterval = 3f;

    private UnityInputDetectorBehaviour nailPolishButton;
    private UnityInputDetectorBehaviour facePaintButton;

    private void Awake()
    {
    }

    private void Start()
    {
        this.animalType2Prefab = new Dictionary<AnimalType, GameObject>();
        foreach (GameObject pf in this.animalPrefabs)
        {
            AnimalType type = pf.GetComponent<BeautySalonAnimal>().GetAnimalType();
            this.animalType2Prefab[type] = pf;
        }

        // Debug game buttons send their presses, including the special sequence, to this object.
        this.debugButtons = UnityObjectHelper.FindObjectsByType<GameSelectButton>();
        foreach (GameSelectButton butt in this.debugButtons)
        {
            butt.AddEventListener(gameObject);
        }

        this.nailPolishButton = GameObject.Find("nailpolishbutton").GetComponent<UnityInputDetectorBehaviour>();
        this.nailPolishButton.addExternalListener(this.gameObject);

        this.facePaintButton = GameObject.Find("facepaintbutton").GetComponent<UnityInputDetectorBehaviour>();
        this.facePaintButton.addExternalListener(this.gameObject);

        // Each saved animal is re-created and resumes its stored state, so visitors keep their
        // place across minigames.
        List<BeautySalonAnimalSerializeData> datas = PersistentData.Get().GetAnimalStates();
        foreach (BeautySalonAnimalSerializeData data in datas)
        {
            this.DeserializeAnimal(data);
        }

        this.salonCamera = UnityObjectHelper.FindObjectByType<BeautySalonCamera>();

        if (isFirstTime)
        {
            isFirstTime = false;
            this.salonCamera.MoveToFloor(1, true);
        }
        else
        {
            this.salonCamera.MoveToFloor(PersistentData.Get().currentFloor, true);
        }
        
        // If the shoe pile stays, its touches are routed to OnTouch. Otherwise it is destroyed,
        // and the null check on shoePile in OnTouch covers that case.
        if (BeautySalon.showShoesNextTime)
        {
            this.shoePile.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
        }
        else
        {
            UnityEngine.Object.Destroy(this.shoePile.gameObject);
        }

        if (BeautySalon.hideDebug)
        {
            this.DestroyDebug();
        }

        // Starts the visitor loop. Later calls are scheduled from OnAnimalArrivedAtWaitingSpot.
        this.TryAddAnimal();
    }

    /// <summary>
    /// Removes both kinds of debug button. Called at start when hideDebug is set, and right after
    /// the special sequence.
    /// </summary>
    private void DestroyDebug()
    {
        foreach (GameSelectButton butt in this.debugButtons)
        {
            UnityEngine.Object.Destroy(butt.gameObject);
        }

        List<AnimalButton> dbgButtons = UnityObjectHelper.FindObjectsByTypeAsList<AnimalButton>();
        dbgButtons.ForEach(((AnimalButton b) =>
        {
            UnityEngine.Object.Destroy(b.gameObject);
        }));
    }

    #region Callbacks
    /// <summary>
    /// CancelInvoke drops any pending TryAddAnimal before a new one is scheduled. Only one call is
    /// ever queued, and the next visitor is tried animalVisitInterval seconds (3 by default) after
    /// the latest arrival.
    /// </summary>
    private void OnAnimalArrivedAtWaitingSpot(BeautySalonAnimal animal)
    {
        this.SaveState();
        this.CancelInvoke();
        this.Invoke("TryAddAnimal", this.animalVisitInterval);
    }

    private void OnAnimalArrivedAtChair(BeautySalonAnimal animal)
    {
        this.SaveState();
    }

    private void OnAnimalArrivedAtDoor(BeautySalonAnimal animal)
    {
        this.doorbellSound.Play();
        this.SaveState();
    }

    private void OnAnimalClickedInChair(BeautySalonAnimal animal)
    {
        // Only an animal already waiting in its chair starts a game. The loadingGame check stops a
        // second click from starting another load.
        if (animal.GetState() == BeautySalonAnimalState.WaitingAtChair && !this.loadingGame)
        {
            BeautySalon.lastChosenAnimal = animal.GetAnimalType();
            BeautySalon.lastChosenAnimalGender = animal.GetGender();

            // The first game of a run always brings the shoe pile next time. After that it appears
            // when MiniGameSelector reports exactly one game left in the round.
            if (!BeautySalon.playedGameYet)
            {
                BeautySalon.playedGameYet = true;
                BeautySalon.showShoesNextTime = true;
            }
            else if (MiniGameSelector.GetAmountRemainingForRound() == 1)
            {
                BeautySalon.showShoesNextTime = true;
            }

            // The chosen animal is left out of the saved list, so Start will not re-create it.
            // This must run before loadingGame is set, because SaveState returns early once
            // loading has begun.
            this.SaveState(exclude: animal);
            this.loadingGame = true;

            BeautySalonLoader.LoadGameForAnimal(animal.assignedGame, animal.GetAnimalType());
        }
    }

    private void OnAnimalClickedOnWaitingSpot(BeautySalonAnimal animal)
    {
        List<BeautySalonChair> chairs = UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonChair>();
        BeautySalonChair chair = chairs.Find((BeautySalonChair c) => c.GetId() == animal.GetTargetId());

        int floor = chair.GetFloor().GetId();
    }
    #endregion


    /// <summary>
    /// Needs an animalType2Prefab entry for data.animalType, since a missing key throws.
    /// Registering this object as listener is what delivers the animal's dispatched messages to the
    /// callbacks above.
    /// </summary>
    private BeautySalonAnimal DeserializeAnimal(BeautySalonAnimalSerializeData data)
    {
        GameObject animalObj = UnityEngine.Object.Instantiate(this.animalType2Prefab[data.animalType]) as GameObject;
        BeautySalonAnimal animal = animalObj.GetComponent<BeautySalonAnimal>();
        animal.DeserializeFromData(data);
        animal.AddEventListener(this.gameObject);

        return animal;
    }

    /// <summary>
    /// Ignored while a game is loading. The shoe pile is matched by its game object, and the two
    /// buttons by their input detectors.
    /// </summary>
    private void OnTouch(UnityInputDetectorTouch touch)
    {
        if (!this.loadingGame)
        {
            if (this.shoePile != null && touch.source.gameObject == this.shoePile.gameObject)
            {
                BeautySalon.showShoesNextTime = false;
                this.SaveState();
                this.loadingGame = true;
                BeautySalonLoader.LoadShoeGame();
            }
            else if (touch.source == this.nailPolishButton)
            {
                this.DirectStartNailPolishGame();
            }
            else if (touch.source == this.facePaintButton)
            {
                this.DirectStartFacePaintGame();
            }
        }
    }

    private void DirectStartNailPolishGame()
    {
        // 50% chance of feet wrapping, otherwise nail polish
        MinigameType mg = Mathf2.BetterRandomInt(0, 1) == 1 ? MinigameType.MiniGame1FeetWrapping : MinigameType.MiniGame10NailPolishWrapper;


        List<AnimalType> possibleAnimals = MiniGameSelector.GetAllowedAnimalsForGame(mg);
        // The upper bound passed is Count - 1, the last valid index of possibleAnimals.
        int rand = Mathf2.BetterRandomInt(0, possibleAnimals.Count - 1);
        BeautySalon.lastChosenAnimal = possibleAnimals[rand];
        // Only the animal type is chosen here; lastChosenAnimalGender keeps whatever value it held
        // before.
        this.SaveState();
        this.loadingGame = true;

        BeautySalonLoader.LoadGameForAnimal(mg, BeautySalon.lastChosenAnimal);
    }

    private void DirectStartFacePaintGame()
    {
        List<AnimalType> possibleAnimals = MiniGameSelector.GetAllowedAnimalsForGame(MinigameType.MiniGame9FacePainting);
        int rand = Mathf2.BetterRandomInt(0, possibleAnimals.Count - 1);
        BeautySalon.lastChosenAnimal = possibleAnimals[rand];
        this.SaveState();
        this.loadingGame = true;

        BeautySalonLoader.LoadGameForAnimal(MinigameType.MiniGame9FacePainting, BeautySalon.lastChosenAnimal);
    }

    private void SaveState()
    {
        this.SaveState(exclude: null);
    }

    /// <summary>
    /// Records the camera floor and every BeautySalonAnimal in the scene except exclude, then saves
    /// PersistentData. The whole step is skipped while a game is loading.
    /// </summary>
    private void SaveState(BeautySalonAnimal exclude)
    {
        if (this.loadingGame)
        {
            return;
        }

        int floor = this.salonCamera.GetCurrentFloor();
        PersistentData.Get().currentFloor = floor;

        BeautySalonAnimal[] salonAnimals = UnityObjectHelper.FindObjectsByType<BeautySalonAnimal>();
        List<BeautySalonAnimalSerializeData> datas = new List<BeautySalonAnimalSerializeData>();
        foreach (BeautySalonAnimal animal in salonAnimals)
        {
            if (animal == exclude)
            {
                continue;
            }

            BeautySalonAnimalSerializeData data = new BeautySalonAnimalSerializeData();
            animal.SerializeToData(ref data);

            datas.Add(data);
        }

        PersistentData.Get().SetAnimalStates(datas);
        PersistentData.Get().Save();
    }

    private void Update()
    {
    }

    public static AnimalType GetLastChosenAnimalType()
    {
        return BeautySalon.lastChosenAnimal;
    }

    public static Gender GetLastChosenAnimalGender()
    {
        return lastChosenAnimalGender;
    }

    public static void OverrideLastChosenAnimalType(AnimalType animalType)
    {
        BeautySalon.lastChosenAnimal = animalType;
    }

    public static void OverrideLastChosenAnimalGender(Gender animalGender)
    {
        BeautySalon.lastChosenAnimalGender = animalGender;
    }

    /// <summary>
    /// Debug path: it loads the chosen game with the last chosen animal and does not save salon
    /// state first.
    /// </summary>
    public void OnGameSelectButtonPressed(MinigameType gameType)
    {
        if (!this.loadingGame)
        {
            Debug.Log("Debug load game " + gameType.ToString() + " " + BeautySalon.lastChosenAnimal);
            this.loadingGame = true;
            BeautySalonLoader.LoadGameForAnimal(gameType, BeautySalon.lastChosenAnimal);
        }
    }

    public void OnGameSelectButtonSpecialSequence(MinigameType gameType)
    {
        BeautySalon.hideDebug = true;
        this.DestroyDebug();
    }

    /// <summary>
    /// Adds at most one visitor per call. It returns early while any animal is still uninitialized,
    /// walking to the door or waiting there, so arrivals happen one at a time.
    /// </summary>
    private void TryAddAnimal()
    {
        // See if we need to add a visitor
        BeautySalonAnimal[] salonAnimals = UnityObjectHelper.FindObjectsByType<BeautySalonAnimal>();
        foreach (BeautySalonAnimal animal in salonAnimals)
        {
            switch (animal.GetState())
            {
                case BeautySalonAnimalState.UnInitialized:
                case BeautySalonAnimalState.WalkingToDoor:
                case BeautySalonAnimalState.WaitingAtDoor:
                    return;
            }
        }
        
        // All animals, seated ones included, are counted against the ground-floor waiting spots.
        // With 3 spots and 2 animals in the scene one more is added; with 3 animals none is.
        if (salonAnimals.Length < this.groundFloor.GetNumWaitingSpots())
        {
            // Add a random new one
            BeautySalonAnimalSerializeData data = new BeautySalonAnimalSerializeData();
            data.state = BeautySalonAnimalState.UnInitialized;
            // MiniGameSelector fills in the game, type, gender and style. Deserializing with the
            // UnInitialized state only sets the animal up, and WalkToDoor then starts it moving.
            MiniGameSelector.GetNext(out data.gameType, out data.animalType, out data.gender, out data.style);
            Debug.Log("added animal "+data.gameType+" "+data.gender);

            BeautySalonAnimal animal = this.DeserializeAnimal(data);
            animal.WalkToDoor();
        }
    }

    private void SetAnimalDataForGame(ref BeautySalonAnimalSerializeData data)
    {
        data.animalType = AnimalType.Hippo;
        data.gender = Gender.Male;
        data.style = AnimalStyle.Bathrobe;


    }
}
