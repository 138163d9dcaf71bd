/*
 * Drives the lefthand and righthand children of an animal through animation clips whose names are
 * built from the animal type. Start finds both children, marks the component initialized and rests
 * the hands at the start of their clips. Every show or play method returns early until then.
 */
using System;
using UnityEngine;

public class AnimalHands : MonoBehaviour
{
	private Transform leftHand;
	private Transform rightHand;

	private AnimalType animalType;
	
	private bool initialized = false;

	void Start ()
	{
		leftHand = transform.Find("lefthand");
		rightHand = transform.Find("righthand");

		initialized = true;
		ShowNormalHands();
	}
	
	void Update ()
	{		
	}

    /// <summary>
    /// Not gated by initialized, so the type can be set before Start; it is read only when a play
    /// method runs.
    /// </summary>
    public void SetAnimalType(AnimalType type)
    {
        animalType = type;
    }
	
	public void ShowNormalHands()
	{
		if( !initialized )
		{
			return;	
		}
		AnimationHelper.SetToPercentage( leftHand.animation, 0f );
		AnimationHelper.SetToPercentage( rightHand.animation, 0f );
	}

	public void PlayHappyHandsAnimation()
	{
		if( !initialized )
		{
			return;	
		}
		// One shared clip is tried first, looked up on the left hand only; if it is missing there,
		// each hand plays its own clip with the _l or _r suffix.
		string animationName = animalType.ToString() + "handsup";
		AnimationClip animationClip = tryFindAnimation( leftHand, animationName.ToLower() );
		if( animationClip )
		{
			SwitchAnimationClipAndPlay(leftHand, animationClip);
			SwitchAnimationClipAndPlay(rightHand, animationClip);
		}
		else {
			string leftName = animalType.ToString() + "handsup_l";
			string rightName = animalType.ToString() + "handsup_r";
						
			SwitchAnimationClipAndPlay(leftHand, leftName.ToLower());
			SwitchAnimationClipAndPlay(rightHand, rightName.ToLower());
		}
	}
	
	public void PlayHoldFaceAnimation()
	{
		if(!initialized)
		{
			return;	
		}
		string animationName = animalType.ToString() + "holdface";
		string leftName = animationName + "_l";
		string rightName = animationName + "_r";
		
		SwitchAnimationClipAndPlay(leftHand, leftName.ToLower());
		SwitchAnimationClipAndPlay(rightHand, rightName.ToLower());
	}
	
	/// <summary>
	/// Swaps in the clip found by lowercase name and restarts playback from 0 percent.
	/// </summary>
	private void SwitchAnimationClipAndPlay(Transform animatedTransform, string animationName)
	{
		animatedTransform.animation.clip = animatedTransform.animation.GetClip(animationName);
		AnimationHelper.SetToPercentageAndPlay( animatedTransform.animation, 0 );
	}
	
	private void SwitchAnimationClipAndPlay(Transform animatedTransform, AnimationClip animationClip)
	{
		animatedTransform.animation.clip = animationClip;
		AnimationHelper.SetToPercentageAndPlay( animatedTransform.animation, 0 );
	}
	
	private AnimationClip tryFindAnimation(Transform animatedTransform, string animationName)
	{
		return animatedTransform.animation.GetClip(animationName);
	}
}
