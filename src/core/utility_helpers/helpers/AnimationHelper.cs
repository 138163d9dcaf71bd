/*
 * Static helpers for a legacy Animation component that act on every AnimationState it holds. They
 * set playback speed for all clips or for clips chosen by name, and pose clips at an absolute time
 * or a normalized position, either frozen there or playing on from it.
 */
using UnityEngine;

public class AnimationHelper
{
	public static void SetPlaySpeed (Animation animation, float speed) {
		foreach (AnimationState state in animation) {
			state.speed = speed;
		}
	}

	public static void SetPlaySpeed(Animation animation, float speed, string animationName) {
		SetPlaySpeed(animation, speed, animationName, false);
	}

	public static void SetToTime(Animation animation, float time) {
		if (!animation.isPlaying) {
			animation.Play();
		}

		foreach (AnimationState s in animation) {
			s.time = time;
		}

		// Sample applies the pose from the new time values, and Stop then halts playback, so the
		// object stays posed at that moment.
		animation.Sample ();
		animation.Stop ();
	}

	/// <summary>
	/// With notAnimationName false only the state named animationName gets the speed; with true
	/// every other state gets it and the named one is left alone.
	/// </summary>
	public static void SetPlaySpeed (Animation animation, float speed, string animationName, bool notAnimationName) {
		foreach (AnimationState state in animation) {
			if (state.name == animationName) { // Special name
				// Not the specified animation?
				if (!notAnimationName) {
					state.speed = speed;
				}
			} else { // Not an animation to proceed

				// Just a normal name?
				if (notAnimationName) {
					state.speed = speed;
				}
			}
		}
	}

	public static void SetToEnd(Animation animation) {
		// A normalizedTime of 1 is the last frame of each clip.
		SetToPercentage(animation, 1f);
	}

	public static void SetToPercentage(Animation animation, float percentage) {
		if (!animation.isPlaying) {
			animation.Play();
		}

		foreach (AnimationState s in animation) {
			s.normalizedTime = percentage;
		}

		animation.Sample ();
		animation.Stop ();
	}

	public static void SetToPercentageAndPlay(Animation animation, float percentage) {
		animation.Play ();
		foreach (AnimationState s in animation) {
			s.normalizedTime = percentage;
		}

		// Resets all states to speed 1 so playback runs forward at normal rate from the chosen
		// point.
		AnimationHelper.SetPlaySpeed (animation, 1f);
		animation.Sample ();
	}

	public static void SetToTimeAndPlay(Animation animation, float time) {
		animation.Play();
		foreach (AnimationState s in animation) {
			s.time = time;
		}

		SetPlaySpeed(animation, 1f);
		animation.Sample ();
	}
}
