/*
 * Runs the rinse step: PrepareStep reuses the head from the previous step, collects every Bubble
 * in the scene and gives each dirt sprite a tk2dPropertyAnimator so its colour can be faded. Each
 * WashAwayBubble pops one bubble and starts a 1.5 s dirt fade on the first call. Once one or no
 * bubbles remain, it schedules WashComplited, which sends the shower away, shows star particles
 * for 1 s and completes the step at 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Minigame3Step2 : MonoBehaviour
{
    private Vector3 bubblePlaceholder;
    private List<Bubble> oldBubbles;
    private List<Bubble> newBubbles;
    private GameObject animal;
    private ShowerHead showerHead;
    private PandaHand pandaHand;
    private bool isPandaHandIn;
    private GameObject waterDrip;
    private List<GameObject> waterDrips;
    private int dripCount;
    private AnimalHead head;
    private bool isFinished;
    private bool dirtIsFadedAway;
    private List<tk2dSprite> facedirtSprites;
    private EndParticles endParticles;
    private bool shoverheadTouched;

    void Start()
    {
        bubblePlaceholder = gameObject.transform.Find("bubblePlace").position;
        showerHead = GetComponentInChildren<ShowerHead>();
		showerHead.AddEventListener(gameObject);
        pandaHand = GetComponentInChildren<PandaHand>();

        endParticles = GetComponentInChildren<EndParticles>();
    }

    void Update()
    {
    }

    void StartStep()
    {
        GiveShowerHead();
        DoRandomAnimalExpression();
    }

    void PrepareStep()
    {
        head = UnityObjectHelper.FindObjectByType<AnimalHead>();
        head.AlignToPosition(gameObject.transform.Find("animalPlace").position);
        // Bubbles cast in the lathering step are only shrunk when popped, never destroyed, so they
        // still exist and are found here.
        newBubbles = new List<Bubble>(UnityObjectHelper.FindObjectsByType<Bubble>());
        facedirtSprites = head.PrepareForFaceWashing().faceDirts;
        foreach (tk2dSprite sprite in facedirtSprites)
        {
            sprite.gameObject.AddComponent<tk2dPropertyAnimator>();
        }



    }

    void GiveShowerHead()
    {
        pandaHand.Show(showerHead.gameObject);
        isPandaHandIn = true;
    }

    void OnShowerPicked()
    {
        // Take runs only once, on the first pick after the hand offered the shower.
        if (isPandaHandIn)
        {
            pandaHand.Take();
            isPandaHandIn = false;
        }
        shoverheadTouched = true;
    }

    void OnShowerReleased()
    {
        shoverheadTouched = false;
    }
    
    void WashAwayBubble(Bubble item)
    {
        newBubbles.Remove(item);
        item.Disappear();
        Debug.Log("bubbles " + newBubbles.Count);
        if (!dirtIsFadedAway)
        {
            FadeAwayFacedirts();
        }
        // The step finishes with one bubble still left: with 10 bubbles, the ninth wash triggers
        // completion, and isFinished stops a second schedule.
        if (newBubbles.Count <= 1 && !isFinished)
        {
            isFinished = true;
            Invoke("WashComplited", 1f);
        }
    }

    void WashComplited()
    {
        // CancelInvoke clears the pending blink; the two Invokes after it are scheduled later and
        // so still fire.
        CancelInvoke();
        showerHead.MoveAway();

        endParticles.Show();
        MakeAnimalHappy();
        Invoke("StopEmitStars", 1f);
        Invoke("EndStep", 2f);
    }

    void StopEmitStars()
    {
        endParticles.Stop();
    }

    void MakeAnimalHappy()
    {
        head.PlaySatisfiedSound();
    }

    void DoRandomAnimalExpression()
    {
        if (isFinished)
        {
            return;
        }
        Invoke("PlayAnimalBlink", Random.Range(1.5f, 3f));
    }

    void PlayAnimalBlink()
    {
        if (isFinished)
        {
            return;
        }
        head.PlayBlinkAnimation();
        Invoke("DoRandomAnimalExpression", Random.Range(1.5f, 3f));
    }

    void FadeAwayFacedirts()
    {
        // iTween calls ChangeFacedirtsAlphaValue on this object each update, with alpha going from
        // 1 to 0 over 1.5 s.
        Hashtable hash = iTween.Hash("from", 1f, "to", 0f, "time", 1.5f, "onupdate", "ChangeFacedirtsAlphaValue");
        iTween.ValueTo(gameObject, hash);
        
        dirtIsFadedAway = true;
    }

    void ChangeFacedirtsAlphaValue(float newaplha)
    {
        // White with the new alpha, set through the property animator added in PrepareStep, fades
        // every dirt sprite together.
        Color c = Color.white;
        c.a = newaplha;
        foreach (tk2dSprite sprite in facedirtSprites)
        {
            sprite.GetComponent<tk2dPropertyAnimator>().color = c;
        }
    }

    void EndStep()
    {
        head.NormalExpression();
        GameStepManager stepManager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
        stepManager.StepComplete();
    }
}
