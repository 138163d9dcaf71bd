/*
 * Animates a perfume button press. A touch sprays particles while the button sinks 0.04 units over
 * 0.8 seconds. MoveBack returns it over another 0.8 seconds and counts the press, and Unlock
 * releases it and completes the step on the third press.
 */
using UnityEngine;

public class PerfumeButton : MonoBehaviour {
	private Vector3 startlocalposition;
	private int pressbuttontime;
	private bool locker;
	private GameObject particlesystem;
	private GameStepManager manager;
	// Use this for initialization
	void Start () {
		startlocalposition = transform.localPosition;
		pressbuttontime =0;
		locker =false;
		particlesystem = UnityObjectHelper.FindObjectByType<PerfumeParticle>().gameObject;
		particlesystem.particleEmitter.emit = false;
		manager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnTouch(){

		// locker ignores touches during the 1.6-second down-and-back cycle, so each counted press
		// is a full cycle.
		if(!locker){
			particlesystem.particleEmitter.emit = true;
			iTweenParams p = new iTweenParams();
			
			p.position = startlocalposition + new Vector3(0, -0.04f, 0);
			p.isLocal = true;
			p.time = 0.8f;
			p.easeType = iTween.EaseType.easeInOutQuart;
			p.onComplete = "MoveBack";
			p.onCompleteTarget = gameObject;
			
			iTween.MoveTo(gameObject,p.ToHash());	
			locker=true;
		}	
	}
	
	void MoveBack(){
		particlesystem.particleEmitter.emit = false;
		iTweenParams p = new iTweenParams();
		p.position = startlocalposition;
		p.isLocal = true;
		p.time = 0.8f;
		p.easeType = iTween.EaseType.easeInOutQuart;
		p.onComplete = "Unlock";
		p.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject,p.ToHash());			

		pressbuttontime++;
		Debug.Log("Times"+pressbuttontime);
	}

	void Unlock(){
		
		locker=false;
		// The equality check means completion fires once; later presses keep counting past 3
		// without completing again.
		if(pressbuttontime==3)
		{
			manager.StepComplete();
		}
	}
}
