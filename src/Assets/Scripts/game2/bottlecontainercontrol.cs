using UnityEngine;

public class bottlecontainercontrol : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void consolein(){
		AnimationHelper.SetPlaySpeed(animation, 0);
	}

	void BottleControlOut(){
		Game2Step2 game2Step2 = UnityObjectHelper.FindObjectByType<Game2Step2>();
		game2Step2.PlayEndParticle();
	}
}
