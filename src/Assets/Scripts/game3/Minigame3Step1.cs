/*
 * Runs the lathering step of the face wash: PrepareStep loads the chosen animal head, removes a
 * few dirt sprites at random and hands the wash colliders to the wash pad, and StartStep then
 * offers the pad through the panda hand and starts an idle blink loop. Each CastBubble clones the
 * template bubble onto the head, and reaching MaxBubbles stops dragging and reports the step
 * complete to GameStepManager 1.5 s later. PrepareStep must run before any bubble is cast, since
 * head is only assigned there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame3Step1 : MonoBehaviour
{
    private GameObject bubble;
    private WashPad washpad;
    private List<GameObject> bubbles;
    private AnimalHead head;
    private ParticleEmitter endbubbleEmiter;
    private PandaHand pandaHand;
    private bool isPandaHandIn;
    private bool curiousPlayedOnce;

    public GameObject flyBubble;

    private bool isFinished;

    /// <summary>
    /// Bubbles needed to finish; once the count passes a third of this (15 with 45, by integer
    /// division), the animal plays its curious animation once.
    /// </summary>
    public int MaxBubbles = 45;
    public int removeDirtsAmount = 2;
    private int bubbleCount;
    
    private TouchCollider touchCollider;
    
    void Start ()
    {
        washpad = GetComponentInChildren<WashPad>();
		washpad.AddEventListener(gameObject);
        bubble = transform.Find("bubble").gameObject;
        bubbles = new List<GameObject>();

        endbubbleEmiter = GetComponentInChildren<ParticleEmitter>();
        endbubbleEmiter.emit = false;
        
        pandaHand = GetComponentInChildren<PandaHand>();
	}
    

    void PrepareStep()
    {
        head = AnimalHead.LoadHead(BeautySalon.GetLastChosenAnimalType());
        head.AlignToPosition(gameObject.transform.Find("animalPlace").position);

        WashFaceObjects washFaceObjects = head.PrepareForFaceWashing();

        List<Collider> washColliders = washFaceObjects.washColliders;
        List<tk2dSprite> facedirtSprites = washFaceObjects.faceDirts;

        RemoveSpritesRandomly(facedirtSprites);

        washpad.SetWashingColliders(washColliders);
    }

    void StartStep()
    {
        GiveWashpad();
        DoRandomAnimalExpression();
    }
    
    void Update ()
    {
	
	}

    void RemoveSpritesRandomly(List<tk2dSprite> alldirts)
    {
        // With fewer dirt sprites than the amount to remove, none are removed.
        if (removeDirtsAmount > alldirts.Count)
        {
            return;
        }
        for (int i = 0; i < removeDirtsAmount; i++)
        {
            
            int index = Random.Range(0, alldirts.Count);
            Destroy(alldirts[index]);
            // Removing the picked entry keeps each pick distinct: with 5 dirts and
            // removeDirtsAmount 2, two different sprite components are destroyed and 3 entries are
            // left.
            alldirts.Remove(alldirts[index]);
            Debug.Log("destroy sprite");
        }
    }

    void GiveWashpad()
    {
        pandaHand.Show(washpad.gameObject);
        isPandaHandIn = true;
    }

    void OnPandaHandItemPicked()
    {
        // The flag makes Take run only once for each Show of the pad.
        if (isPandaHandIn)
        {
            pandaHand.Take();
            isPandaHandIn = false;
        }
    }

    void CastBubble(Vector3 position)
    {
        GameObject castedBubble = (GameObject) Object.Instantiate(bubble);
        // Keep the template's depth and scatter up to 0.08 on x and y so bubbles don't stack;
        // parenting to the head keeps them on it as it moves.
        position.z = bubble.transform.position.z;
        float xOffset = 0.08f, yOffset = 0.08f;
        position.x += Random.Range(-xOffset, xOffset);
        position.y += Random.Range(-yOffset, yOffset);
        castedBubble.transform.position = position;
        castedBubble.transform.parent = head.transform;
        bubbles.Add(castedBubble);
        bubbleCount++;
        Debug.Log("Bubble count: " + bubbleCount);
        castedBubble.GetComponent<Bubble>().Appear();

        CheckForEndBubble();
    }

    void CheckForEndBubble()
    {
        if (bubbleCount >= MaxBubbles)
        {
            washpad.StopDragging();
            isFinished = true;
            StepCompleted();
        } else if (bubbleCount > MaxBubbles / 3)
        {
            PlayAnimalCurious();
        }
    }

    void OnMovingWashPad()
    {
        // Range over ints excludes 10, so i is 0 to 9 and a flying bubble spawns on about one wash
        // pad move in ten.
        int i = Random.Range(0, 10);
        if (i == 3)
        {
            CastFlyingBubble();
        }
    }

    void CastFlyingBubble()
    {
        if (flyBubble == null)
        {
            return;
        }
        GameObject castedFlyBubble = (GameObject)Object.Instantiate(flyBubble);
        Vector3 position = washpad.transform.position;
        position.z = flyBubble.transform.position.z;
        castedFlyBubble.transform.position = position;
        castedFlyBubble.transform.parent = head.transform;
    }

    void DoRandomAnimalExpression()
    {
        if (isFinished)
        {
            return;
        }
        Invoke("PlayAnimalBlink", Random.Range(2f,4f));
    }

    void PlayAnimalBlink()
    {
        if (isFinished)
        {
            return;
        }
        // CancelInvoke drops any other pending expression call, so only one blink or curious chain
        // runs at a time.
        CancelInvoke();
        head.PlayBlinkAnimation();
        Invoke("DoRandomAnimalExpression", Random.Range(2f, 4f));
    }

    void PlayAnimalCurious()
    {
        if (isFinished || curiousPlayedOnce)
        {
            return;
        }
        CancelInvoke();
        curiousPlayedOnce = true;
        head.PlayCuriousAnimation();
        Invoke("DoRandomAnimalExpression", Random.Range(2f, 5f));
    }

    void StepCompleted()
    {
        Invoke("EndStep", 1.5f);
    }

    void StopEndBubbles()
    {
        endbubbleEmiter.emit = false;
    }

    void EndStep()
    {
        CancelInvoke();
        GameStepManager stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        stepManager.StepComplete();
    }
    
}
