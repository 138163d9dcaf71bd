using UnityEngine;

public class stickercontainercontrol : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void consolein(){
		AnimationHelper.SetPlaySpeed(animation, 0);
	}

	void StickersControlOut(){
		Game2Step3 game2Step3 = UnityObjectHelper.FindObjectByType<Game2Step3>();
		game2Step3.PlayEndParticle();
	}
}
