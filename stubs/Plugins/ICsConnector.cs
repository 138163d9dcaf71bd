// Replaces the interface of the maker's shared parents-page overlay (not in this repo): what a game gives the overlay.
// The members are those CsBeautySalonConnector's comments don't mark optional.
public interface ICsConnector
{
	int GetGameId ();
	bool GetShowPromotion ();
	void SetShowPromotion (bool on);
	bool HasSoundSettings ();
	bool GetSoundEnabled ();
	void SetSoundEnabled (bool on);
	bool GetMusicEnabled ();
	void SetMusicEnabled (bool on);
	void CloseParentsPage ();
	void OpenParentsPage ();
	void OpenParentsPageLandscape ();
	void OpenParentsPagePortrait ();
	void ClosePromoPage ();
	void OpenPromoPage ();
	bool IsOnScreenPromoPage ();
	bool IsApplicationBusy ();
	string GetGooglePlayFlurryKey ();
	string GetIOSFlurryKey ();
	string GetSamsungFlurryKey ();
	void EnableTestMode ();
	bool HasInAppPurchase ();
	bool GetInAppPurchaseEnabled ();
	void SetInAppPurchaseEnabled (bool on);
	bool HasCustomToggle ();
	bool GetCustomToggleEnabled ();
	void SetCustomToggleEnabled (bool on);
}
