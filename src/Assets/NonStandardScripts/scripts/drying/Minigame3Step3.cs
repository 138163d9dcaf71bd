/*
 * Runs a drying step in which water drops appear on the animal's face and the player wipes them
 * off with a towel handed over by the panda hand. PrepareStep must run before StartStep, because
 * it finds the head and spawns the drops that later calls use. The towel and every drop send named
 * messages back to this object. Each removed drop raises a counter, and when it reaches the number
 * spawned the step closes: the towel leaves, particles show, the animal looks happy, and
 * GameStepManager is told after three seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame3Step3 : MonoBehaviour
{

    /// <summary>
    /// Number of drops spawned once in PrepareStep; RemoveWaterDrip compares its counter with
    /// drips.Count, so ten removals end the step.
    /// </summary>
    private const int maxDrips = 10;

    private PandaHand pandaHand;
    private DryingTowel towel;
    private bool isPandaHandIn;
    private GameObject animal;
    private Vector3 animalPlace;
    private GameObject waterDrip;
    private List<GameObject> drips;
    private int dripsRemoved;
    private AnimalHead head;
    private bool isFinished;

    private List<Collider> washColliders;
    private EndParticles endParticles;

    // Use this for initialization
    void Start()
    {
        pandaHand = GetComponentInChildren<PandaHand>();
        towel = GetComponentInChildren<DryingTowel>();
        // Registers this object so messages the towel dispatches reach the private handlers here
        // by name.
        towel.AddEventListener(gameObject);
        endParticles = GetComponentInChildren<EndParticles>();
    }

    void PrepareStep()
    {
        head = UnityObjectHelper.FindObjectByType<AnimalHead>();
        head.AlignToPosition(transform.Find("animalPlace").position, false);
        // The head's drip colliders define where drops may appear, so they must be stored before
        // CastWaterDripRandomly runs.
        washColliders = head.PrepareForFaceWashing().waterDripColliders;
        waterDrip = transform.Find("waterDrip").gameObject;
        drips = new List<GameObject>();

        CastWaterDripRandomly();
    }

    void StartStep()
    {
        GiveHairDryer();
        DoRandomAnimalExpression();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void GiveHairDryer()
    {
        pandaHand.Show(towel.gameObject);
        isPandaHandIn = true;
    }

    private void OnPandaHandItemPicked()
    {
        if (isPandaHandIn)
        {
            pandaHand.Take();
            isPandaHandIn = false;
        }
    }

    private void CastWaterDripRandomly()
    {
        for (int i = 0; i < maxDrips; i++)
        {
            GameObject newdrip = Instantiate(waterDrip) as GameObject;
            newdrip.transform.position = RandomWaterDropPosition();
            drips.Add(newdrip);

            newdrip.GetComponent<WaterDrip>().AddEventListener(gameObject);
        }
    }

    private Vector3 RandomWaterDropPosition()
    {
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Count - 1, and at least one collider is needed. X is inset 0.1 from each side: bounds
        // from 0 to 1 give x between 0.1 and 0.9. Y spans the full height, and z is copied from
        // the template drop.
        int randomColliderIndex = Random.Range(0, washColliders.Count);
        Vector3 pos = new Vector3();
        pos.x = Random.Range(washColliders[randomColliderIndex].bounds.min.x + .1f, washColliders[randomColliderIndex].bounds.max.x - .1f);
        pos.y = Random.Range(washColliders[randomColliderIndex].bounds.min.y, washColliders[randomColliderIndex].bounds.max.y);
        pos.z = waterDrip.transform.position.z;
        return pos;
    }

    private List<BoxCollider> GetCollidersFrom(GameObject target)
    {
        List<BoxCollider> list = new List<BoxCollider>(target.GetComponentsInChildren<BoxCollider>());
        return list;
    }

    private void OnWaterDropAnimationFinished(WaterDrip drip)
    {
        // A drop is not destroyed when its fall ends; it moves to a new random spot and falls
        // again.
        drip.transform.position = RandomWaterDropPosition();
    }

    private void OnTowelTouchWaterDrip(GameObject item)
    {
        RemoveWaterDrip(item);
    }

    void RemoveWaterDrip(GameObject item)
    {
        // Removed drops stay in the list, so drips.Count stays 10 and the step completes on the
        // tenth removal.
        dripsRemoved++;
        Debug.Log("Drips removed " + dripsRemoved);
        item.GetComponent<WaterDrip>().PlayDisappearAnimation();
        if (dripsRemoved == drips.Count)
        {
            Invoke("CompleteStep", .5f);
        }

    }

    private void CompleteStep()
    {
        towel.MoveAway();
        isFinished = true;
        endParticles.Show();

        // Cancels every pending Invoke, including the blink loop, before the closing calls are
        // scheduled, so those calls are not cancelled too.
        CancelInvoke();
        Invoke("MakeAnimalHappy", .4f);
        Invoke("EndStep", 3f);
    }

    void DoRandomAnimalExpression()
    {
        if (isFinished) return;

        // This method and PlayAnimalBlink schedule each other 4 to 8 seconds apart until
        // isFinished is set.
        Invoke("PlayAnimalBlink", Random.Range(4f, 8f));
    }

    void PlayAnimalBlink()
    {
        if (isFinished) return;

        head.PlayBlinkAnimation();
        Invoke("DoRandomAnimalExpression", Random.Range(4f, 8f));
    }

    void MakeAnimalHappy()
    {
        head.PlayHoldFaceAnimation();
    }

    void EndStep()
    {
        Debug.Log("end step");
        GameStepManager gameStepManager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
        gameStepManager.StepComplete();
    }
}
