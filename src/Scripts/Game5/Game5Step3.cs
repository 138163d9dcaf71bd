/*
 * Runs the final step. PrepareStep aligns the head, shows the swipe container and eases the head
 * 0.25 units left over two seconds. The next button reverses that shift, slides the container out,
 * shows particles and the happy animation, and completes the step after three seconds.
 */
using UnityEngine;

public class Game5Step3 : MonoBehaviour {

	// Use this for initialization
	private AnimalHead head;
	private NextButton button;
	private EndSequence endSequence;
	private bool showNextButton;
	void Start () {
		Debug.Log ("Game5Step3 Start");
		button = GetComponentInChildren<NextButton>();
		// Registers this object as a listener so the button's OnNextButtonPressed message reaches
		// it.
		button.AddEventListener(gameObject);
		showNextButton = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void StartStep () {
		Debug.Log ("StartStep");
	}
	
	void PrepareStep (){
		Debug.Log ("PrepareStep");
		head = UnityObjectHelper.FindObjectByType<AnimalHead>();
		head.AlignToPosition(transform.Find("AnimalFace").position, false);
		transform.FindChild("swipecontainer").gameObject.SetActiveRecursively(true);
		iTween.MoveTo(head.gameObject,new Vector3(head.transform.position.x-0.25f,head.transform.position.y,head.transform.position.z),2.0f);

	}
	
	void OnNextButtonPressed () {
		Debug.Log("Play Animation. Minigame Finished.");
		PlayEndParticle();
		
	}
	
	public void PlayEndParticle()
	{
		iTween.MoveTo(UnityObjectHelper.FindObjectByType<SwipeContainer>().gameObject,transform.FindChild("containerOutPosition").position,2.0f);
		// Moves the head back by the 0.25 units PrepareStep shifted it; head is null unless
		// PrepareStep ran first.
		iTween.MoveTo(head.gameObject,new Vector3(head.transform.position.x+0.25f,head.transform.position.y,head.transform.position.z),2.0f);
		transform.FindChild("endparticles").GetComponent<EndParticles>().Show ();
		head.PlayHappyAnimation(true, 3);
		Invoke("GameStepFinished",3.0f);
		
	}
	
	void GameStepFinished () {
		GameStepManager gsm = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gsm.StepComplete();
		Debug.Log ("Game5Step2Finished");
	}
	
	public void showButton () {
		// The flag shows the button at most once however often this is called.
		if(!showNextButton){
			button.Show();
			showNextButton = true;
		}
	}
}
