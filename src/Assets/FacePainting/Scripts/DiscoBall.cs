/*
 * Plays the disco ball animation forward on Show and backward on Hide, with the child sprite
 * animation running only while shown. OnIn and OnOut freeze the animation when they are invoked.
 */
using UnityEngine;

public class DiscoBall : MonoBehaviour {

	bool isIn;
	tk2dAnimatedSprite sprite;
	
	void Start () {
		sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		// Parks the animation at 1% so the ball starts in its hidden pose.
		AnimationHelper.SetToPercentage(animation, 0.01f);
	}
	
	void Update () {
	
	}
	
	public void Show() {
		if (!animation.isPlaying) {
			AnimationHelper.SetToPercentageAndPlay(animation, 0.01f);
		}
		AnimationHelper.SetPlaySpeed(animation, 1.0f);
		sprite.Play();
	}
	
	void OnIn() {
		AnimationHelper.SetPlaySpeed(animation, 0.0f);
		isIn = true;
	}
	
	public void Hide() {
		isIn = false;
		sprite.Stop();
		AnimationHelper.SetPlaySpeed(animation, -1.0f);
	}
	
	void OnOut() {
		AnimationHelper.SetPlaySpeed(animation, 0.0f);
	}
}
