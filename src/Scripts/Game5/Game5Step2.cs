/*
 * Runs the perfume step. PrepareStep places the head and points the eyes at the perfume, and
 * StartStep has the panda hand offer it. PlayEndParticle, which Perfume calls on the third press,
 * sends the hand away, plays the celebration and completes the step three seconds later. head is
 * set only in PrepareStep, so PlayEndParticle relies on it having run.
 */
using UnityEngine;

public class Game5Step2 : MonoBehaviour {
	
	private PandaHand pandaHand;
	private GameObject perfume;
	private AnimalHead head;
	// Use this for initialization
	void Start () 
	{
		pandaHand = UnityObjectHelper.FindObjectByType<PandaHand>();
		perfume = transform.Find("Perfume").gameObject;
		UnityObjectHelper.FindObjectByType<SwipeContainer>().gameObject.SetActiveRecursively (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void StartStep() {
		pandaHand.Show(perfume);
	}
	
	void PrepareStep() {
		head = UnityObjectHelper.FindObjectByType<AnimalHead>();
		head.AlignToPosition(transform.Find("AnimalFace").position, false);
		head.NormalExpression();

		UnityObjectHelper.FindObjectByType<FingerFollowingEyeBalls>().SetLookAtPosition(transform.FindChild("Perfume").position);
	}
	
	private void PandaHandAway()
	{
		Vector3 pos = pandaHand.gameObject.transform.localPosition;
		
		// Slides the hand 1.5 units along its local x over half a second.
		pos.x += 1.5f;
		
		iTweenParams p = new iTweenParams();
		p.position = pos;
		p.time = 0.5f;
		p.isLocal = true;
		
		iTween.MoveTo(pandaHand.gameObject, p.ToHash());
	}

	public void PlayEndParticle()
	{
		PandaHandAway();
		head.PlayHappyAnimation(true, 3);
		transform.FindChild("ScreenSparkle").GetComponent<ScreenSparkle>().Sparkle (1.5f);
		Invoke("GameStepFinished", 3.0f);
	}
	void GameStepFinished () {
		GameStepManager gsm = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		gsm.StepComplete();
		Debug.Log ("Game5Step2Finished");
	}
}
