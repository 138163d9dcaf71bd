/*
 * Runs a cheek-blush step. PrepareStep loads the last chosen animal head. A male head completes
 * the step at once; otherwise the head is aligned to the AnimalFace marker and each cheek object
 * gets a Cheek component. StartStep has the panda hand show the brush. SetCheekStatus flags cheeks
 * by name, and once both are flagged Update moves the brush out, plays the hold-face animation and
 * sparkle, then reports completion to GameStepManager. PrepareStep must run before both flags are
 * set, since Update uses head.
 */
using UnityEngine;

public class Game5Step1 : MonoBehaviour {
	// Use this for initialization
	private PandaHand pandaHand;
	private GameObject brush;
	private AnimalHead head;
	private bool LeftCheekStatus;
	private bool RightCheekStatus;

	private AudioSource screenSparkleSound;
	void Start () {
		pandaHand = transform.FindChild ("PandaHand").GetComponent<PandaHand> ();
		brush = transform.Find("brush").gameObject;
		LeftCheekStatus = RightCheekStatus =false;
		screenSparkleSound = transform.Find("ScreenSparkleSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// The flags are reset inside this block, so the finish sequence fires only once per pair
		// of set flags, not every frame.
		if(RightCheekStatus && LeftCheekStatus)
		{
			brush.GetComponent<Drag>().StopDragging();
			iTween.MoveTo(brush,transform.FindChild("brushoutposition").position,1);
			RightCheekStatus = LeftCheekStatus = false;
			head.PlayHoldFaceAnimation();
			PlayEndParticle();
		}
	}

	void StartStep() {
		Debug.Log("ShowBrush");
		pandaHand.Show(brush);
	}

	void PrepareStep() {
		head = AnimalHead.LoadHead(BeautySalon.GetLastChosenAnimalType());
		if(head.gender == Gender.Male) {
			GameStepManager gsm = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
			gsm.StepComplete();
		} else {
			head.AlignToPosition(transform.Find("AnimalFace").position, false);
		
			head.gameObject.transform.FindChild("gameobjects").FindChild("blush").FindChild("LeftCheek").gameObject.AddComponent<Cheek>();
			head.gameObject.transform.FindChild("gameobjects").FindChild("blush").FindChild("RightCheek").gameObject.AddComponent<Cheek>();
		}

	}

	public void PandaHandAway()
	{
		Vector3 pos = pandaHand.gameObject.transform.localPosition;
		
		// Moves the hand 1.5 units along local x over half a second.
		pos.x += 1.5f;
		
		iTweenParams p = new iTweenParams();
		p.position = pos;
		p.time = 0.5f;
		p.isLocal = true;
		
		iTween.MoveTo(pandaHand.gameObject, p.ToHash());
	}
	/// <summary>
	/// Only the exact names "RightCheek" and "LeftCheek" set a flag; other names are ignored, and
	/// repeated calls change nothing.
	/// </summary>
	public void SetCheekStatus(string cheekName)
	{
		if(cheekName =="RightCheek")
			RightCheekStatus = true;
		if(cheekName == "LeftCheek")
			LeftCheekStatus = true;


	}

	public void PlayEndParticle()
	{
		transform.FindChild("ScreenSparkle").GetComponent<ScreenSparkle>().Sparkle (1.5f);
		screenSparkleSound.Play();
		// Completion is reported 3 seconds after the sparkle starts.
		Invoke("GameStepFinished",3.0f);
		
	}
	
	void GameStepFinished () {
		GameStepManager gsm = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gsm.StepComplete();
		Debug.Log ("Game5Step1Finished");
	}
	
}
