using UnityEngine;

public class CsBeautySalonConnector : ICsConnector {
	
	public System.Action OnEnableTestMode;
	static bool inAppPurchaseEnabled = false;
	static bool customToggleEnabled = false;
	
	
	public int GetGameId(){
		return 15;
	}
	
	// mandatory if GetShowPromotion is implemented
	public bool GetShowPromotion(){
		return PersistentData.Get().showPromotion;
	}
	
	// mandatory if GetShowPromotion is implemented
	public void SetShowPromotion(bool on){
		PersistentData.Get().showPromotion = on;
		PersistentData.Get().Save();
	}	
	
	public bool HasSoundSettings(){
		return true;
	}
	
	// mandatory if HasSoundSettings is implemented
	public bool GetSoundEnabled(){
		return PersistentData.Get().soundEnabled;
	}
	
	// mandatory if HasSoundSettings is implemented
	public void SetSoundEnabled( bool on ){
		PersistentData.Get().soundEnabled = on;
		PersistentData.Get().Save();
		AudioVolumeControl.SetSoundVolume( on ? 1 : 0 );
	}
	
	// mandatory if HasSoundSettings is implemented
	public bool GetMusicEnabled(){
		return PersistentData.Get().musicEnabled;
	}
	
	// mandatory if HasSoundSettings is implemented
	public void SetMusicEnabled( bool on ){
		PersistentData.Get().musicEnabled = on;
		PersistentData.Get().Save();
		AudioVolumeControl.SetMusicVolume( on ? 1 : 0 );
	}	
	
	public void CloseParentsPage(){
		BeautySalonLoader.LoadIntro();
	}
	
	public void OpenParentsPage( ){
		BeautySalonLoader.LoadParentsPage();
	}

	public void OpenParentsPageLandscape(){
		BeautySalonLoader.LoadParentsPageLandscape();
	}

	public void OpenParentsPagePortrait(){
		BeautySalonLoader.LoadParentsPagePortrait();
	}
	
	public void ClosePromoPage(){
	}
	
	public void OpenPromoPage(){
	}
	
	// mandatory if promo selector is on screen
	public bool IsOnScreenPromoPage( ){
		return true;
	}	
	
	// mandatory
	public bool IsApplicationBusy(){
		return Loader.IsLoading();
	}	

	// mandatory
	public string GetGooglePlayFlurryKey(){
		return "YOUR_GOOGLE_PLAY_FLURRY_KEY";
	}

	// mandatory
	public string GetIOSFlurryKey(){
		return "YOUR_IOS_FLURRY_KEY";
	}

	// mandatory
	public string GetSamsungFlurryKey(){
		return string.Empty;
	}
	
	// optional: default no popup
	public string GetAmazonFlurryKey(){
		return "YOUR_AMAZON_FLURRY_KEY";
	}
	
	// optional: default no popup
	public string GetOfficeFlurryKey(){
		return "YOUR_OFFICE_FLURRY_KEY";
	}
	
	// optional: default no popup
	public string GetToysRUsFlurryKey(){
		return string.Empty;
	}
	
	public void EnableTestMode(){
		if( OnEnableTestMode != null )
		{
			OnEnableTestMode();
		}
	}

	// mandatory if GetInAppPurchaseEnabled is implemented
	public bool HasInAppPurchase(){
		return false;
	}
	
	// mandatory if HasInAppPurchase is implemented
	public bool GetInAppPurchaseEnabled(){
		return inAppPurchaseEnabled;
	}
	
	// mandatory if HasInAppPurchase is implemented
	public void SetInAppPurchaseEnabled( bool on ){
		inAppPurchaseEnabled = on;
	}
	
	// mandatory if GetCustomToggleEnabled is implemented
	public bool HasCustomToggle(){
		return false;
	}
	
	// mandatory if HasCustomToggle is implemented
	public bool GetCustomToggleEnabled(){
		return customToggleEnabled;
	}

	// mandatory if HasCustomToggle is implemented
	public void SetCustomToggleEnabled( bool on ){
		customToggleEnabled = on;
	}
}
