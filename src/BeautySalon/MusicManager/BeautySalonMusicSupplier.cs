using UnityEngine;
using System.Collections.Generic;

public class BeautySalonMusicSupplier {
	
	private static Dictionary<string, int> rotatingIndexes;
	private static string lastSupplied = string.Empty;
	
	public static string SupplyMusicClipForScene(string sceneName){

		string clipName = string.Empty;
		
		//switch on full scene name to correctly fetch the wanted clip
		switch(sceneName) {
			case "intro" : clipName = "splash screen music";break;
			case "salon" : clipName = "main background music";break;
			case "parents" : case "ParentsPage" : case "CsParentsPageLandscape" : case "CsParentsPagePortrait" : clipName = "main background music";break;
			default : clipName = "game background music " + ((Mathf2.BetterRandomInt(0,1) == 1) ?"1":"2"); break;
		}
		
		
		//remember last supplied clipname for logging purposes
		lastSupplied = clipName;
		
		//returning the clip name to play on the audiosource
		return clipName;
	}
	
	public static string GetLastSuppliedClipname(){
		
		return lastSupplied;
	}
	
}
