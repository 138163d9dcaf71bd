using UnityEngine;

public class SmallSparkle : MonoBehaviour {
	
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
		particleEmitter.Emit();
	}
}
