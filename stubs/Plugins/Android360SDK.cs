// Replaces the Qihoo 360 sign-in bridge for Android. The service isn't available here: the player stays not signed in.
using UnityEngine;

public static class Android360SDK
{
	public static void LoginAndroid360 () {
		Debug.Log ("Android360SDK: sign-in isn't available here; not signed in");
	}
}
