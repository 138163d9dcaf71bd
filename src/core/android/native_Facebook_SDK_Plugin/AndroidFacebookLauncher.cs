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

		if (intentActivitiesSize > 0) {
			plyrActivity.Call ("startActivity", viewObject);
			result = true;
		}

		return result;
	}
	
	static int GetIntentActivitiesSize (AndroidJavaObject packageManager, AndroidJavaObject intentObject) {
		AndroidJavaObject listIntents = packageManager.Call<AndroidJavaObject>("queryIntentActivities", new object[2]{intentObject, 0});
		int size = listIntents.Call<int>("size");
		return size;
	}
	
	static AndroidJavaObject CreateUriFromUriString (string uriString) {
		AndroidJavaClass jclass = new AndroidJavaClass ("android.net.Uri");
		AndroidJavaObject data = jclass.CallStatic<AndroidJavaObject> ("parse", uriString);
		return data;
	}

	static AndroidJavaObject GetViewForData (AndroidJavaObject data) {
		AndroidJavaObject viewObject = new AndroidJavaObject("android.content.Intent", new object[2]{"android.intent.action.VIEW", data});
		return viewObject;
	}

	static AndroidJavaObject GetUnityPlayerActivity () {
		AndroidJavaClass jclass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject plyrActivity = jclass.GetStatic<AndroidJavaObject>("currentActivity");

		return plyrActivity;
	}
	#endregion
}
