/*
 * Runs the bead-stringing step, where beads spawn at numbered places in a swipeable holder and are
 * strung onto a necklace. Start collects the child jewels, the next button, the swiper and the
 * necklace list. It registers this object as a listener on the button, the necklace list and every
 * Jewel2, and gives each Jewel2 the necklace list. When the necklace list reports a positive jewel
 * count the next button appears. Pressing it locks the jewels, plays stars and completes the step
 * through GameStepManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame6Step1 : MonoBehaviour {

	private List<JeweleryItem> jewels;
	public GameObject jewelPrefab;
	private GameObject accessories;

	private List<Jewel2> jewels2;
	private JewelList2 necklessJewelList;

	private NextButton button;
	private SwipeContainer swiper;

	private bool nextButtonShown;

	private EndParticles starsEmiter;

	// Use this for initialization
	void Start () {

		starsEmiter = GetComponentInChildren<EndParticles>();
		
		jewels = new List<JeweleryItem>(GetComponentsInChildren<JeweleryItem>());
		
		accessories = transform.Find("accessories").gameObject;
		
		button = GetComponentInChildren<NextButton>();
		button.AddEventListener(gameObject);
		
		swiper = GetComponentInChildren<SwipeContainer>();
		
		jewels2 = new List<Jewel2>(GetComponentsInChildren<Jewel2>());
		necklessJewelList = GetComponentInChildren<JewelList2>();
		necklessJewelList.AddEventListener(gameObject);
		
		foreach (Jewel2 j in jewels2) {
			j.InitWithLocationsList(necklessJewelList);
			j.AddEventListener(gameObject);
		}

	}

	private void StartStep() {
		SlideConfettiIn();
	}

	private void PrepareStep() {
		InitJeweles();
	}

	/// <summary>
	/// MoveFrom starts the holder 0.5 units below where it sits, then eases it up to its current
	/// position over 1.1 seconds.
	/// </summary>
	private void SlideConfettiIn() {
		Transform confetti = transform.Find("jewelryHolder");
		Vector3 targetPosition = confetti.position;
		targetPosition.y -= 0.5f;
		
		iTweenParams moveParams = new iTweenParams();
		moveParams.time = 1.1f;
		moveParams.easeType = iTween.EaseType.easeOutQuad;
		moveParams.position = targetPosition;
		
		iTween.MoveFrom(confetti.gameObject, moveParams.ToHash());
	}

	void OnJewelCountChanged(int count) {
		// The flag makes Show run once; a count of zero and any later count change nothing.
		if (!nextButtonShown && count > 0) {
			button.Show();
			nextButtonShown = true;
		}
	}
	
	void AttachJewelToList(JeweleryItem item) {
	}
	
	private void InitJeweles() {
		Position[] posObjects = UnityObjectHelper.FindObjectsByType<Position>();
		List<Position> jewelPositions = new List<Position>();
		
		Transform jewelPlaces = transform.Find("jewelryHolder/SwipeContainer/contentcontainer/jewelPlaces");

		Debug.Log("positions list size " + posObjects.Length);

		// The number of Position objects in the whole scene sets how many places are looked up.
		// Each of place1 to placeN must exist under jewelPlaces, or reading gameObject on the null
		// Find result throws.
		for (int i = 1; i <= posObjects.Length; i++) {
			string objName = "place"+i;
			GameObject gobj = jewelPlaces.Find(objName).gameObject;
			jewelPositions.Add(gobj.GetComponentInChildren<Position>());
		} 

		Debug.Log("positions list size " + jewelPositions.Count);

		int jewelIndex = 1;
		foreach (Position pos in jewelPositions) {
			Debug.Log("position" + pos);
			// Places get indexes 1, 2, 3 in name order. Position also dispatches
			// InstantiateNewJewel with itself on any frame it has no Jewel2 child, and that call
			// lands in the method below.
			pos.index = jewelIndex;
			Debug.Log ("Jewel id: " + jewelIndex);
			pos.AddEventListener(gameObject);
			InstantiateNewJewel(pos);
			jewelIndex++;
		}
	}
	
	void InstantiateNewJewel(Position jewelPos) {
		GameObject instance = Instantiate(jewelPrefab, jewelPos.transform.position, Quaternion.identity) as GameObject;
		instance.transform.parent = jewelPos.transform;
		tk2dSprite sprite = instance.GetComponentInChildren<tk2dSprite>();
		
		// For index 3 this picks the sprite named Bead-3 from the instance's tk2dSprite
		// collection.
		string spriteToChange = "Bead-" + jewelPos.index.ToString();

		sprite.spriteId = sprite.GetSpriteIdByName(spriteToChange);
	}
	
	private void SlideAccessoriesIn() {
		Vector3 targetPosition = accessories.transform.position;
		targetPosition.y -= 0.5f;
		
		iTweenParams moveParams = new iTweenParams();
		moveParams.position = targetPosition;
		moveParams.easeType = iTween.EaseType.easeOutQuad;
		moveParams.onComplete = "AccessoriesTweenComplited";
		moveParams.onCompleteTarget = gameObject;
		
		iTween.MoveFrom(accessories, moveParams.ToHash());
	}
	
	/// <summary>
	/// Records each jewel's position after the slide-in ends, which is its settled spot rather than
	/// the offset start of the tween.
	/// </summary>
	void AccessoriesTweenComplited() {
		foreach (JeweleryItem jewel in jewels) {
			jewel.SetInitialPosition(jewel.transform.position);
		}
	}
	
	void DraggingJewel(Jewel2 jewel) {
	}
	
	void OnNextButtonPressed() {
		Debug.Log("Button pressed()");
		
		foreach(JeweleryItem jewel in jewels) {
			jewel.DisableTouch();
		}
		
		starsEmiter.Show();
		
		// Stars emit for one second, and the step ends 1.5 seconds after they stop.
		Invoke("StopEmitStars", 1f);
		
		Invoke("EndStep",2.5f);
		
	}
	
	void StopEmitStars() {
		starsEmiter.Stop();
	}
	
	void EndStep() {
		GameStepManager stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		stepManager.StepComplete();
	}
	
}
