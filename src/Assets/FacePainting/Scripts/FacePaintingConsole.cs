/*
 * Slides the tool console in and out by playing one animation forward or backward. Show unlocks
 * every child swatch and sticker button, and Hide locks them unless told not to. ConsoleIn and
 * ConsoleOut stop the animation at either end and dispatch a matching message. IsIn is true only
 * after ConsoleIn and until the next Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacePaintingConsole : DispatchingMonoBehaviour {

	bool isIn;
	List<ColorSwatch> swatches;
	List<FacePaintingStickerButton> stickers;
	
	void Start () {
		AnimationHelper.SetToPercentageAndPlay(animation, 0.01f);
		swatches = new List<ColorSwatch>(GetComponentsInChildren<ColorSwatch>());
		stickers = new List<FacePaintingStickerButton>(GetComponentsInChildren<FacePaintingStickerButton>());
	}

	public bool IsIn() {
		return isIn;
	}
	
	void Update () {
	}
	
	void ConsoleIn() {
		AnimationHelper.SetPlaySpeed(animation, 0.0f);
		isIn = true;
		DispatchMessage("OnConsoleIn", null);
	}
	
	void ConsoleOut() {
		AnimationHelper.SetPlaySpeed(animation, 0.0f);
		DispatchMessage("OnConsoleOut", null);
	}
	
	public void Show() {
		AnimationHelper.SetToPercentageAndPlay(animation, 0.01f);
		AnimationHelper.SetPlaySpeed(animation, 1.0f);
		swatches.ForEach ((s) => s.Unlock());
		stickers.ForEach ((s) => s.Unlock());
	}
	
	public void Hide() {
		Hide (true);
	}
	
	public void Hide(bool lockTools) {
		isIn = false;
		if (lockTools) {
			swatches.ForEach ((s) => s.Lock());
			stickers.ForEach ((s) => s.Lock());
		}
		// Playing backward from the current frame slides the console out.
		AnimationHelper.SetPlaySpeed(animation, -1.0f);
	}
	
}
