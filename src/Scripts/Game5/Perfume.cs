/*
 * Counts presses on the perfume bottle. Each touch disables its collider, emits particles, and
 * plays the spray animation and sound; the first touch also plays the animal's satisfied sound.
 * CheckIfFinished re-enables the collider for the next press, and on the third press calls
 * Game5Step2.PlayEndParticle instead.
 */
using UnityEngine;

public class Perfume : MonoBehaviour {

	// Use this for initialization
	private int pressTime;
	private GameObject particlesystem;
	private AudioSource perfumeSound;
	private AudioSource screenSparkleSound;
	private bool canPlayPerfumeSound = true;

	void Start () {
		pressTime=0;
		particlesystem = UnityObjectHelper.FindObjectByType<PerfumeParticle>().gameObject;
		particlesystem.particleEmitter.emit = false;

		perfumeSound = transform.Find("perfumeSound").GetComponent<AudioSource>();
		screenSparkleSound = transform.Find("screenSparkleSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTouch(UnityInputDetectorTouch touch){	
		Debug.Log ("OnTouchPerfume");
		gameObject.collider.enabled=false;
		pressTime++;
		particlesystem.particleEmitter.emit = true;
		animation.Play();
		Debug.Log("Press Perfume, play animation");

		perfumeSound.Play();

		if(canPlayPerfumeSound){
			UnityObjectHelper.FindObjectByType<AnimalHead>().PlaySatisfiedSound();
			canPlayPerfumeSound = false;
		}
	}

	void DisableParticleEmitter(){
		particlesystem.particleEmitter.emit = false;
	}

	void CheckIfFinished(){
		// Only a count of exactly three ends the step, and the collider is then left disabled.
		if(pressTime==3){
			UnityObjectHelper.FindObjectByType<Game5Step2>().PlayEndParticle();
			screenSparkleSound.Play();
		}
		else{
			gameObject.collider.enabled=true;
		}
	}

}
