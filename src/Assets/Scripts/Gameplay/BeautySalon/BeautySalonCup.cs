/*
 * Serves a draggable cup to animals, driven by the release messages sent by
 * BeautySalonItemForAnimal. Dropped over an animal, the cup tweens to that animal's drink point,
 * switches to the cup sprite and emits particles. One second later the animal smiles and the cup
 * tweens home, where OnReturned restores the cup-2 sprite.
 */
using UnityEngine;

public class BeautySalonCup : MonoBehaviour
{
    public AudioSource animalDrinkingSound;

    private Vector3 origWorldPosition;
    private Drag drag;
    private BeautySalonAnimal animalBeingServed;

	private ParticleEmitter emitter;
    private tk2dSprite sprite;
	private BoxCollider touchCollider;
	private CapsuleCollider dragCollider;

	private void Start()
	{
		sprite = GetComponentInChildren<tk2dSprite>();

		emitter = GetComponentInChildren<ParticleEmitter>();
		emitter.emit = false;
		emitter.ClearParticles();

		drag = GetComponent<Drag>();
		origWorldPosition = transform.position;

        dragCollider = GetComponent<CapsuleCollider>();
		touchCollider = GetComponent<BoxCollider>();

		// At rest the box collider takes touches. OnDragStart swaps in the capsule collider, which
		// stays active until ReturnToOriginalPlace swaps back.
		touchCollider.enabled = true;
		dragCollider.enabled = false;

		ToggleDragCollider(false);
		OnReturned();
	}

	private void Update()
	{

	}

    private void OnDragStart()
    {
        ToggleDragCollider(true);
    }

	private void ToggleDragCollider(bool on)
	{
		touchCollider.enabled = !on;
		dragCollider.enabled = on;
	}

    private void OnReleaseOutsideAnimal()
    {
        // Skipped while an animal is still being served, so a release during the serve does not
        // pull the cup home early.
        if (animalBeingServed == null)
        {
            ReturnToOriginalPlace();
        }
    }

    private void ReturnToOriginalPlace()
    {
		ToggleDragCollider(false);

        // Stopping any running tween first keeps a serve tween and a return tween from moving the
        // cup at the same time.
        iTween.Stop(gameObject);

        iTweenParams p = new iTweenParams();
        p.position = origWorldPosition;
        p.time = 0.8f;
        p.easeType = iTween.EaseType.easeOutCubic;
        p.onComplete = "OnReturned";
        p.onCompleteTarget = gameObject;

        iTween.MoveTo(gameObject, p.ToHash());
    }

    private void OnReturned()
    {
        sprite.spriteId = sprite.collection.GetSpriteIdByName("cup-2");
    }

    private void OnReleaseOverAnimal(BeautySalonAnimal animal)
    {
        animalBeingServed = animal;

        drag.StopDragging();

        animalDrinkingSound.Play();

        iTween.Stop(gameObject);

        iTweenParams p = new iTweenParams();
        p.position = animal.GetDrinkPoint().position;
        p.time = 0.8f;
        p.easeType = iTween.EaseType.easeOutCubic;
        p.onComplete = "OnTweenComplete";
        p.onCompleteTarget = gameObject;

        iTween.MoveTo(gameObject, p.ToHash());
    }

    private void MakeAnimalSmile()
    {
        animalBeingServed.GetComponent<BeautySalonAnimalGraphics>().PlaySmileAnimation(false, true);
        // Looks the animal up again by name to play its child comfortablesound. Clearing
        // animalBeingServed lets a later release outside an animal send the cup home.
        GameObject.Find(animalBeingServed.name).transform.Find("comfortablesound").audio.Play();
        animalBeingServed = null;
    }

    private void OnTweenComplete()
    {
        sprite.spriteId = sprite.collection.GetSpriteIdByName("cup");

		emitter.Emit();

        // Both calls fire after one second, so the smile and the trip home begin together.
        Invoke("MakeAnimalSmile", 1);
        Invoke("ReturnToOriginalPlace", 1.0f);
    }
}
