/*
 * Registers itself with each FootTrigger whose collider it enters and unregisters on exit.
 * PlayEmitter and DisableEmitter toggle the child particle emitter, which Start switches off.
 */
using UnityEngine;

public class NailsEmitterBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
		emitter = GetComponentInChildren<ParticleEmitter>();
		emitter.emit = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter(Collider other) {
		FootTrigger ft = other.GetComponent<FootTrigger>();
		if(ft) {
			ft.AddEmitter(this);
		}
	}
	
	void OnTriggerExit(Collider other) {
		FootTrigger ft = other.GetComponent<FootTrigger>();
		if(ft) {
			ft.DeleteEmitter(this);
		}
	}
	
	private ParticleEmitter emitter;
	

	
	public void PlayEmitter () {
		emitter.emit = true;
		
	}
	
	public void DisableEmitter () {
		emitter.emit = false;
	}
}
