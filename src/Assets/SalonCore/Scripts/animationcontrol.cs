/*
 * Poses the face while nose hairs are pulled. NoseHair sets the side and drag flag, then calls
 * ShowInPain, which jumps every state of the twitchleft or twitchright clip to one third and
 * samples it. ShowDragOut jumps to halfway, and ShowHappyEyes plays endAnimation.
 */
using UnityEngine;

public class animationcontrol : MonoBehaviour {
	bool drag;
	bool dragout;
	bool isLeft;
	// Use this for initialization
	void Start () {
		drag = false;
		dragout = false;
		AnimationHelper.SetPlaySpeed (animation, 1);
		isLeft = true;
		foreach (AnimationState state in animation) {
			Debug.Log (state.name);
		}

	}

	// Update is called once per frame
	void Update () {
		
	}
	public void setDrag(bool isdragging){
		drag = isdragging;
	}


	
	public void ShowInPain() {
			if (drag) {
				dragout = false;
				if(isLeft){
					animation.Play("twitchleft");
					foreach(AnimationState state in animation)
			           {
					// Sets every animation state on the component, not only the twitch clip;
					// Sample applies that pose at once.
					state.normalizedTime = 1f / 3f;
					state.speed = 1;
					}

					animation.Sample();
				}else{
					animation.Play("twitchright");
					foreach(AnimationState state in animation)
			           {
						state.normalizedTime = 1f / 3f;
						state.speed = 1;
					}

						animation.Sample();
				}
			} else if (!dragout) {
				AnimationHelper.SetToPercentage(animation, 0f);
			}
				
	}
	public void ShowDragOut(){
		drag = false;
		// dragout stays true until a later ShowInPain with drag set clears it, so the pose is not
		// reset meanwhile.
		dragout = true;
			if (isLeft) {
					animation.Play("twitchleft");
				foreach(AnimationState state in animation)
				{
					state.normalizedTime = 0.5f;
					state.speed = 1;
				}

					animation.Sample();
				} else {
					animation.Play("twitchright");
				foreach(AnimationState state in animation)
				{
					state.normalizedTime = 0.5f;
					state.speed = 1;
				}

					animation.Sample();
				}
			} 
	public void ShowHappyEyes(){
		animation.Play ("endAnimation");
	}

	public void setIsLeft(bool isL){
		isLeft = isL;
	}

}
