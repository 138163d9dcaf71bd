/*
 * Drives the brush the player drags onto the animal. The first drag detaches it and sends the
 * panda hand away, and alternating position samples decide whether it is moving. Nearness to the
 * head triggers a sniff, and staying on the nose triggers sneezes. Cheek contact blocks nose
 * sneezes and the random curious animation. AnimalHead is only looked up in OnDragStart, so OnDrag
 * and the sniff check depend on a drag having started.
 */
using UnityEngine;

public class DragBrush : MonoBehaviour {

	private bool handinscreen;
	private bool isDragging;
	private int count;
	private AnimalHead animalHead;

	private Vector3 postion1;
	private Vector3 positon2;
	private bool playcurious;
	private bool stayinNose;
	private bool inCheek;
	private AudioSource takeHandSound;
	private bool canPlayTakeHandSound = true;
	private int PlayCuriousAnimationCount;
	private bool canPlaySniff = true;
	private bool dragging;

	// Use this for initialization
	void Start () {
		takeHandSound = transform.Find("TakeHandSound").GetComponent<AudioSource>();
		handinscreen = true;
		isDragging = false;
		playcurious = true;
		stayinNose = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The sniff plays once per brush, because canPlaySniff is never reset, and a sneeze
		// follows one second later.
		if(dragging && animalHead) {
			float dist = Vector3.Distance(transform.position, animalHead.transform.position);
			if(dist < 1.5f && canPlaySniff) {
				canPlaySniff = false;
				animalHead.PlaySniffAnimation();
				Invoke("PlaySneezeAnimation", 1.0f);
			}
		}
	}

	private void PlaySneezeAnimation () {
		animalHead.PlaySneezeAnimation();
	}

	private void OnTouch(UnityInputDetectorTouch touch){
		if(canPlayTakeHandSound){
			dragging = true;
			canPlayTakeHandSound = false;
			takeHandSound.Play();
		}
	}

	private void OnDragStart() {
		animalHead = UnityObjectHelper.FindObjectByType<AnimalHead>();
		isDragging = false;
		if(handinscreen)
		{
			transform.parent = null;
			UnityObjectHelper.FindObjectByType<Game5Step1>().PandaHandAway();
			handinscreen = false;
		}
	}
	
	private void OnDrag(){
		// Positions are stored alternately in the two fields, so the brush counts as moving when
		// the last two drag samples differ.
		if(count%2==0){
			postion1 = transform.position;
			count =1;
		}
		else{
			positon2 = transform.position;
			count =0;
		}
		if((postion1-positon2).magnitude!=0){
			isDragging = true;
		}
		else{
			isDragging = false;
		}

		if(playcurious){
			// A value above 9.9 out of 0 to 10 is about a 1% chance per drag event, capped at two
			// curious animations.
			float random = Random.Range(0f,10f);
			if(random>9.9f && PlayCuriousAnimationCount<2){
				animalHead.PlayCuriousAnimation();
				PlayCuriousAnimationCount ++;
			}
		}

		
	}

	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.name == "LeftCheek" || collider.gameObject.name == "RightCheek")
		{
			playcurious = false;
			inCheek=true;
		}

		if(collider.gameObject.name == "nosearea" && !inCheek){
			stayinNose=true;
			Invoke("PlaySneeze",2.0f);
		}

	}

	void OnTriggerExit(Collider collider){
		if(collider.gameObject.name == "LeftCheek" || collider.gameObject.name == "RightCheek")
		{
			playcurious = true;
			inCheek=false;
		}

		if(collider.gameObject.name == "nosearea"){
			stayinNose=false;
		}
	}
	
	private void OnDragEnd () {
		isDragging = false;
	}

	public bool IsDragging(){
		return isDragging;
	}

	public void PlayAnimation(){
		animation.Play();
	}

	private void PlaySneeze(){
		// Reschedules itself every two seconds while the brush stays in the nose area and out of
		// both cheeks.
		if(stayinNose && !inCheek){
			animalHead.PlaySneezeAnimation();
			Invoke("PlaySneeze",2.0f);
		}
		
	}
}
