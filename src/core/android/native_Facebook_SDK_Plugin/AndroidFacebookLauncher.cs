/*
 * Opens a URL on Android by wrapping it in a VIEW intent and starting that intent from the Unity
 * player's current activity. OpenUrl checks the platform, then builds the Uri and intent and asks
 * the package manager which activities can handle it. The intent is launched only if at least one
 * can, and the returned bool reports whether it was launched.
 */
using UnityEngine;

public class AndroidFacebookLauncher {

	#region Constructors
	public AndroidFacebookLauncher ()
	{

	}
	#endregion

	#region Functions
	public static bool OpenUrl (string url) {
		bool result = false;

		// Android Java calls need the Android runtime, so on other platforms the result stays
		// false.
		if (Application.platform == RuntimePlatform.Android) {
			result = StartViewForFacebookAppUrl (url);
		}

		return result;
	}

	static bool StartViewForFacebookAppUrl (string url) {
		bool result = false;
		AndroidJavaObject data = CreateUriFromUriString (url);
		AndroidJavaObject viewObject = GetViewForData (data);

		AndroidJavaObject plyrActivity = GetUnityPlayerActivity ();
		AndroidJavaObject packageMgr = plyrActivity.Call<AndroidJavaObject>("getPackageManager");
		int intentActivitiesSize = GetIntentActivitiesSize (packageMgr, viewObject);

		// Starting an intent that no activity resolves would throw, so a zero count skips the
		// launch.
		if (intentActivitiesSize > 0) {
			plyrActivity.Call ("startActivity", viewObject);
			result = true;
		}

		return result;
	}
	
	static int GetIntentActivitiesSize (AndroidJavaObject packageManager, AndroidJavaObject intentObject) {
		// A flags value of 0 asks for no extra filtering of the matched activities.
		AndroidJavaObject listIntents = packageManager.Call<AndroidJavaObject>("queryIntentActivities", new object[2]{intentObject, 0});
		return listIntents.Call<int>("size");
	}
	
	static AndroidJavaObject CreateUriFromUriString (string uriString) {
		AndroidJavaClass jclass = new AndroidJavaClass ("android.net.Uri");
		return jclass.CallStatic<AndroidJavaObject> ("parse", uriString);
	}

	static AndroidJavaObject GetViewForData (AndroidJavaObject data) {
		return new AndroidJavaObject("android.content.Intent", new object[2]{"android.intent.action.VIEW", data});
	}

	static AndroidJavaObject GetUnityPlayerActivity () {
		AndroidJavaClass jclass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		return jclass.GetStatic<AndroidJavaObject>("currentActivity");
	}
	#endregion
}
