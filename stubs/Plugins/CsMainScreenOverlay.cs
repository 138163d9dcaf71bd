// Replaces the maker's shared main-screen overlay (the parents-page button and its settings), which is not in this
// repo. This small stand-in keeps the game's connector, covers the screen until it has been shown, takes half a
// second of game time to animate in, and reads the game's settings from the connector when it shows; it draws nothing.
using UnityEngine;

public static class CsMainScreenOverlay
{
	const float animateInTime = 0.5f;
	static ICsConnector connector;
	static bool shown;
	static float coveringUntil;

	public static void Initialize (ICsConnector gameConnector) {
		connector = gameConnector;
		shown = false;
	}

	public static void ImmediatelyShowOverlay () {
		Show (0f);
	}

	public static void AnimateInOverlay () {
		Show (animateInTime);
	}

	public static bool IsScreenCovering () {
		return !shown || Time.time < coveringUntil;
	}

	static void Show (float duration) {
		shown = true;
		coveringUntil = Time.time + duration;
		Debug.Log ("CsMainScreenOverlay: shown for game " + connector.GetGameId () + (connector.HasSoundSettings () ?
			", sound " + (connector.GetSoundEnabled () ? "on" : "off") + ", music " + (connector.GetMusicEnabled () ? "on" : "off") : ""));
	}
}
