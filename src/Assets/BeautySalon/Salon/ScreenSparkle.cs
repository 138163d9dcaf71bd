using UnityEngine;

public class ScreenSparkle : MonoBehaviour {
	
	void Awake(){
		particleEmitter.emit = false;
		particleEmitter.ClearParticles();
	}
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Sparkle(){
		Sparkle(2f);
	}
	
	public void Sparkle(float time){
		particleEmitter.emit = true;
		Invoke("StopEmit", time);
	}
	
	private void StopEmit(){
		particleEmitter.emit = false;
	}
}
