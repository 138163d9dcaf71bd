/*
 * Runs the intro scene. Awake caches child transforms, applies the saved sound and music flags,
 * and starts the intro music. Start creates the connector, initializes the overlay with it and
 * finds the downloader. Update calls TryInitialize every frame until the downloader no longer
 * needs to finish. After that, either the full intro animation plays, or it is skipped to its end
 * with the overlay shown at once; both paths lead to the play button animation. Touching the play
 * button loads the salon, and Escape quits, but only while the overlay is not covering the screen.
 */
using UnityEngine;
using TPStarter;

public class IntroManager : MonoBehaviour 
{
	bool initialized;
	Transform playButton;
	Transform puff;
	Transform paintfaceSound;
    Transform happySound;
    Transform curiousSound;
    Transform magicalSound;
    OBBDownloader obbDownloader;
    CsBeautySalonConnector csConnector;

	void Awake()
	{
		playButton = transform.Find("playbutton");
		puff = transform.Find("cushion");
        paintfaceSound = transform.Find("paintSound");
        happySound = transform.Find("happySound");
        curiousSound = transform.Find("curiousSound");
        magicalSound = transform.Find("magicalSound");
		
        ApplySoundSettings();

        Input.multiTouchEnabled = false;

        if (!TPStarter.ImmersiveMode.ContainsCurrentActivity())
        {
            TPStarter.ImmersiveMode.AddCurrentActivity();
        }
    }

    private void ApplySoundSettings()
    {
        bool soundEnabled = PersistentData.Get().soundEnabled;
        bool musicEnabled = PersistentData.Get().musicEnabled;
        // Each saved flag maps to full volume or silence, 1 or 0.
        AudioVolumeControl.SetSoundVolume(soundEnabled ? 1f : 0f);
        AudioVolumeControl.SetMusicVolume(musicEnabled ? 1f : 0f);
        MusicManager.maxVolume = 0.35f;
        MusicManager.SetClipNameSupplier(new MusicClipNameSupplier(BeautySalonMusicSupplier.SupplyMusicClipForScene));
        MusicManager.StartMusicFor("intro");
    }

	void Start(){
        Debug.Log("Intro Start()");

        csConnector = new CsBeautySalonConnector();
        CsMainScreenOverlay.Initialize(csConnector);

        obbDownloader = transform.Find("obbdownloader").GetComponent<OBBDownloader>();
	}
	
	void TryInitialize(){
		Debug.Log("obbDownloader.NeedFinishDownload() " +  (obbDownloader != null && obbDownloader.NeedFinishDownload()));
		// Returning before initialized is set makes Update retry on every frame until the download
		// no longer needs finishing.
		if( obbDownloader != null && obbDownloader.NeedFinishDownload() ){
			return;
		}
		
		// show played
		if( UnityObjectHelper.FindObjectByType<Loader>() == null ){
			PlayAnimation();
		}else {
			AnimationHelper.SetToPercentage(animation,1f);
			CsMainScreenOverlay.ImmediatelyShowOverlay();
			PlayPlayButtonAnimation();
		}
		
		initialized = true;
	}

	void Update () 
	{
        if ( !initialized ) {
			TryInitialize();
		}
	}
	
	void LateUpdate(){
		if( Input.GetKeyDown( KeyCode.Escape ) && !CsMainScreenOverlay.IsScreenCovering() ){
			Debug.Log("Quit application..");
			Application.Quit();
		}
	}
	
	void OnPlayButtonPopUp(){
		playButton.FindChild("popsound").audio.Play();
	}
	
	void OnLogoPopUp(){
		transform.FindChild("logo").FindChild("popsound").audio.Play();
	}
	
	void PlayAnimation(){
		animation.Play();
        paintfaceSound.audio.Play();
	}
	
	void OnAnimationComplete(){
		PlayPlayButtonAnimation();
        paintfaceSound.audio.Stop();
	}
	
	void PlayPlayButtonAnimation(){
		playButton.animation.Play();
		// This registers the object for OnTouch messages from the play button.
		playButton.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
	}
    void PlayAnimalCuriousSound()
    {
        curiousSound.audio.Play();
    }

    void PlayAnimalHappySound()
    {
        happySound.audio.Play();
    }

    void PlayMagicalSound()
    {
        magicalSound.audio.Play();
    }
        
    void OnTouch( UnityInputDetectorTouch touch ){
		if( !CsMainScreenOverlay.IsScreenCovering() ){
	        playButton.FindChild("touchsound").audio.Play();
			// Dropping the listener before loading means a second touch cannot start another load.
			touch.source.removeExternalListener( gameObject );
			Android360SDK.LoginAndroid360();
			BeautySalonLoader.LoadSalon();
		}
	}
	
	void PlayPuffAnimation(){
		puff.animation.Play();
	}
	
	void ShowOverlay(){
		CsMainScreenOverlay.AnimateInOverlay();
	}	
}
