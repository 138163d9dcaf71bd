/*
 * Runs the foaming step. PrepareStep loads the head for the last chosen animal, hands its shave
 * colliders and the head to the foam bottle, and prepares the beard for step2. StartStep places
 * the head, offers the bottle through the panda hand and starts the blink loop. Each
 * SpilledGelToCollider message reduces a list of uncovered colliders, and once few are left the
 * bottle moves away and GameStepManager is notified.
 */
using UnityEngine;
using System.Collections.Generic;


public class Minigame4Step1 : MonoBehaviour
{

    public Minigame4Step2 step2;

    PandaHand pandaHand;
    private bool isPandaHandIn;
    private FoamBottle foamBottle;
    private AnimalHead head;
    private int gelCount;
    private List<Collider> shaveColliders;
    private bool isFinished;

    // Use this for initialization
    void Start()
    {

    }

    void PrepareStep()
    {
        head = AnimalHead.LoadHead(BeautySalon.GetLastChosenAnimalType());
        BeardShavingObjects shaveObject = head.PrepareForBeardShaving();
        // A copy is kept for counting, so removing covered colliders here does not stop the bottle
        // from recognising them in its own list.
        shaveColliders = new List<Collider>(shaveObject.shavecolliders);
        foamBottle = GetComponentInChildren<FoamBottle>();
        foamBottle.AddEventListener(gameObject);
        foamBottle.SetShaveColliders(shaveObject.shavecolliders);
        foamBottle.PrepareAnimalHead(head);

        step2.PrepareBeard();
    }

    void StartStep()
    {
        head.AlignToPosition(transform.Find("animalPlace").position, true);
        pandaHand = GetComponentInChildren<PandaHand>();
        Invoke("MakeAnimalEmbarrased", .5f);
        GiveFoam();
        RandomlyBlinkEyes();
    }

    void GiveFoam()
    {
        pandaHand.Show(foamBottle.gameObject);
        isPandaHandIn = true;
    }

    void OnPandaHandItemPicked()
    {
        if (isPandaHandIn)
        {
            pandaHand.Take();
            isPandaHandIn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SpilledGelToCollider(Collider shaveCollider)
    {
        shaveColliders.Remove(shaveCollider);
        Debug.Log("left colliders " + shaveColliders.Count);

        // Remove does nothing for an already covered collider, so only distinct colliders count:
        // with six colliders the step finishes after four are foamed. IsFinished lets this fire
        // once; the bottle leaves after 1 second and the step ends one second later.
        if (shaveColliders.Count <= 2 && !isFinished)
        {
            isFinished = true;
            Invoke("StepComplete", 1f);
        }
    }

    void RandomlyBlinkEyes()
    {
        Invoke("PlayAnimalBlink", Random.Range(4f, 8f));
    }

    void PlayAnimalBlink()
    {
        if (isFinished) return;

        head.PlayBlinkAnimation();
        Invoke("RandomlyBlinkEyes", Random.Range(4f, 8f));
    }

    void StepComplete()
    {
        foamBottle.MoveAway();
        Invoke("EndStep", 1f);
    }

    void EndStep()
    {
        GameStepManager gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        gameStepManager.StepComplete();
    }

    void MakeAnimalEmbarrased()
    {
        head.PlayEmbarassedAnimation();
    }
}
