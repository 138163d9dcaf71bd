/*
 * Sparkle plays an optional sound and turns on particle emission for duration seconds. Start turns
 * emission off, and Update logs a warning every frame.
 */
using UnityEngine;

public class AreaSparkle : MonoBehaviour {

	private AudioSource sparkleSound;
	public float duration = 1f;
	
	void Start () {
		sparkleSound = GetComponent<AudioSource>();
		particleEmitter.emit = false;
		particleEmitter.ClearParticles();
	}
	
	void Update () {
		
		Debug.LogWarning("This prefab will be deleted, replace with smallsparkle or screensparkle");
		
	}
	
	public void Sparkle() {
		if(sparkleSound != null) {
			sparkleSound.Play();
		}
		particleEmitter.emit = true;
		// This drops any pending stop, so a repeated Sparkle runs the full duration again.
		CancelInvoke();
		Invoke("StopSparkle", duration);
	}
	
	private void StopSparkle() {
		particleEmitter.emit = false;
	}
	
}
