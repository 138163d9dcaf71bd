/*
 * Runs the step where the finished necklace is put on the chosen animal. PrepareStep loads the
 * animal head and copies each strung bead onto the animal's necklace at the collider of the same
 * name. It then shrinks the necklace and detaches it. StartStep brings in the panda hand holding
 * the necklace, starts the blinking loop and destroys the Step1 object. Neckless messages drive
 * the rest: the first drag takes the hand away and plays a curious look, and reaching the target
 * sends the necklace back onto the animal. When that tween ends, the step plays its effects and
 * completes.
 */
using UnityEngine;
using System.Collections.Generic;


public class Minigame6Step2 : MonoBehaviour {

	private const float NECKLACE_SIZE = 0.7f;
	
	private AnimalHead head;
	private List<Collider> animalJewelholders;
	private List<JewelLocation2> necklessJewelHolders;
	private Transform necklessTarget;
	private float JEWEL_SCALE;
	private Neckless neckless;

	private PandaHand pandaHand;
	private bool isNecklacePicked;

	private Transform[] jewelPlaceholders;
	
	private List<Collider> animalJewelPlaceholders;
	private GameObject animalsNecklace;

	private Vector3 necklacePositionOnAnimal;

	private Vector3 necklaceInitialPosition;
	private Transform necklaceInitialParent;

	private AudioSource completeSound;

	private Transform slideupBox;
	

	// Use this for initialization
	void Start () {

		necklessTarget = transform.Find("necklessTarget");

		pandaHand = GetComponentInChildren<PandaHand>();

		necklessJewelHolders = new List<JewelLocation2>(UnityObjectHelper.FindObjectsByType<JewelLocation2>());

		completeSound = GameObject.Find("CompleteSound").audio;
	}

	private void PrepareStep() {

		PrepareAnimalForGame();
		
		animalsNecklace.AddComponent<Neckless>();
		animalsNecklace.AddComponent<UnityInputDetectorBehaviour>();
		animalsNecklace.AddComponent<Drag>();
		
		// The necklace must be set up here before PlaceJewelsToNecklace runs, because that method
		// parents beads to it.
		neckless = animalsNecklace.GetComponent<Neckless>();
		neckless.AddEventListener(gameObject);
		neckless.SetTarget(transform.Find("necklessTarget").position);

		// Detached from the head. OnNecklaceOnDraggerToTarget restores the parent and local
		// position saved in PrepareAnimalForGame, because MoveTo tweens in local space.
		neckless.transform.parent = null;

		PlaceJewelsToNecklace();
		RescaleAnimalNecklace();
	}
	
	private void StartStep() {

		Invoke("PandaHandIn", 0.3f);
		DisableAllColliderInNecklace();

		Invoke("Blink", Random.Range(5f,10f));

		DestoryStep1();
	}

	private void DisableAllColliderInNecklace() {

		// PlaceJewelsToNecklace reads these positions during PrepareStep, so this must run after
		// it.
		foreach (Collider col in animalJewelPlaceholders) {
			Destroy(col.gameObject);
		}

	}

	private void DestoryStep1() {
		Destroy(GameObject.Find("Step1"));
	}




	void PrepareAnimalForGame() {
		head = AnimalHead.LoadHead(BeautySalon.GetLastChosenAnimalType());
		head.AlignToPosition(transform.Find("animalPosition").position, true);

		JewelryObjects jewelryObjects = head.PrepareForJewelry();
		animalJewelPlaceholders = jewelryObjects.jewelcolliders;
		animalsNecklace = jewelryObjects.necklace;
		necklaceInitialPosition = animalsNecklace.transform.localPosition;
		necklaceInitialParent = animalsNecklace.transform.parent;

		InitBeadSizeForAnimal();
	}

	private void InitBeadSizeForAnimal() {
		// Walrus and hippo beads use a 0.6 scale and all other animals 0.4. The value is set
		// before PlaceJewelsToNecklace reads it.
		if (head.animalType == AnimalType.Walrus || head.animalType == AnimalType.Hippo)
		{
			JEWEL_SCALE = 0.6f;
		}
		else {
			JEWEL_SCALE = 0.4f;
		}
	}
	
	void PlaceJewelsToNecklace() {

		foreach (Collider animalCollider in animalJewelPlaceholders) {

			string neckColliderName = animalCollider.gameObject.name;

			foreach (JewelLocation2 necklessHolder in necklessJewelHolders) {

				string jewelId = necklessHolder.id;

				// Matching uses the exact name string. A holder with no jewel leaves its collider
				// bare, and each copied bead is frozen by disabling its script, collider and Drag.
				if (neckColliderName.Equals(jewelId)) {
					Jewel2 jewel = necklessHolder.CurrentJewel();
					
					if(jewel) {
						jewel.transform.parent = neckless.transform;
						jewel.transform.position = animalCollider.transform.position;
						jewel.transform.localScale = new Vector3(JEWEL_SCALE, JEWEL_SCALE, 1f);
						jewel.enabled = false;
						jewel.collider.enabled = false;
						jewel.GetComponent<Drag>().enabled = false;
					}
				}
			}
		}
	}

	private void RescaleAnimalNecklace() {
		animalsNecklace.transform.localScale = new Vector3(NECKLACE_SIZE, NECKLACE_SIZE, 1f);
	}

	bool necklacePlaced = false;

	void Update() {
		if (necklacePlaced) {
			head.SetLookAtPosition(neckless.transform.position);
		}
	}

	void PandaHandIn() {
		pandaHand.Show(animalsNecklace);
		isNecklacePicked = true;
	}
	
	void OnNecklacePicked() {
		if (isNecklacePicked) {
			pandaHand.Take();
			isNecklacePicked = false;
			head.PlayCuriousAnimation();
		}
	}

	void OnNecklaceOnDraggerToTarget() {

		// Neckless can send this on several frames while the necklace stays in range, so only the
		// first call acts.
		if (necklacePlaced) {
			return;
		}

		animalsNecklace.transform.parent = necklaceInitialParent;

		neckless.MoveTo(necklaceInitialPosition);
		neckless.ScaleToNormal();

		necklacePlaced = true;
	}

	void OnNecklessTweenComplete() {
		GetComponentInChildren<EndParticles>().Show();

		// The happy animation starts after 0.3 seconds and the step completes at 3.8 seconds.
		Invoke("MakeAnimalHappy", 0.3f);
		completeSound.Play();

		Invoke("EndStep", 3.8f);
	}

	void MakeAnimalHappy() {
		head.PlayHappyAnimation(false, 0f);
	}

	private void Blink() {

		if (necklacePlaced) {
			return;
		}

		head.PlayBlinkAnimation();

		Debug.Log("Blink");
		// After a first delay of 5 to 10 seconds, blinks repeat every 7 to 13 seconds. The chain
		// stops once the necklace is placed.
		Invoke("Blink", Random.Range(7f,13f));
	}


	void EndStep() {
		GameStepManager stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		stepManager.StepComplete();
	}
	
}
