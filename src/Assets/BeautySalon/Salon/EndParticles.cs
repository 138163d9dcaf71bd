/*
 * Drives every child particle emitter together. Start stops them and clears any leftover
 * particles. Show turns emission on and plays whichever sounds are assigned. Stop only turns
 * emission off.
 */
using UnityEngine;

public class EndParticles : MonoBehaviour {
	
	private ParticleEmitter[] emitters;

	public AudioSource cheerSound;
	public AudioSource endSound;
	
	void Start () {
	
		emitters = GetComponentsInChildren<ParticleEmitter>();
		
		foreach(ParticleEmitter emitter in emitters){
			emitter.emit = false;
			emitter.ClearParticles();
		}
	}
	
	void Update () {
	
	}
	
	public void Show(){
		foreach(ParticleEmitter emitter in emitters){
			emitter.emit = true;
		}
		if(endSound != null)
			endSound.Play();
		if(cheerSound != null)
			cheerSound.Play();
	}
	
	public void Stop(){
		foreach(ParticleEmitter emitter in emitters){
			emitter.emit = false;
		}
	}
}
