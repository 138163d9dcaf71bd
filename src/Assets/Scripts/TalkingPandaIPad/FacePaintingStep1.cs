/*
 * Runs the face-painting scene. PrepareStep loads the chosen animal head into the container,
 * subscribes this object to the sticker buttons, color swatches, lamp switch, next button and
 * console, and starts the expression timers. PrepareStep toggles the emitters and lamp sprites
 * looked up in Start, so Start must run first. The first paint stroke or sticker reveals the lamp.
 * Pulling its switch enters a dark disco mode that dims the lit sprites, swaps the music and hides
 * the consoles, then switches back after 8 seconds. The next button forces dark mode, shows end
 * particles and returns to the salon 4 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class FacePaintingStep1 : MonoBehaviour {

	const float LightSwitchDuration = 1f;
	
	//
	// Fields
	//
	
	State state;
	/// <summary>
	/// Set in PrepareStep; every expression and face-paint light call goes through it, so those
	/// must not run before PrepareStep.
	/// </summary>
	AnimalHead head;
	Painting painting;
	bool erasing;
	
	UnityInputDetectorBehaviour lightButton;
	NextButton doneButton;
	
	/// <summary>
	/// Current light mode; ToggleDark reads it to pick a branch and then flips it.
	/// </summary>
	bool isDark;
	FacePaintingConsole console;
	FacePaintingConsole sideConsole;
	
	FacePaintingStickerButton activeSticker;
	
	/// <summary>
	/// Sprites whose color the light tween greys; built in Start from all child sprites minus the
	/// lit lamp sprite and unlitSprites, so those keep full brightness in the dark.
	/// </summary>
	List<tk2dSprite> lightedSprites;
	
	public AudioSource selectPaintSound;
	public AudioSource selectStickerSound;
	public AudioSource dragBarSound;
	public AudioSource doneSound;
	
	List<ParticleEmitter> discoEmitters;
	
	Transform animalContainer;
	
	Transform lamp;
	/// <summary>
	/// Guards TryShowLamp so only the first paint stroke or sticker schedules the lamp animation.
	/// </summary>
	bool lampShown;
	
	/// <summary>
	/// True once the next button is pressed; it lengthens the happy-animation delay from 0.6 to 1.5
	/// seconds in ToggleDark.
	/// </summary>
	bool isEnd = false;
	
	[SerializeField]
	List<tk2dSprite> unlitSprites;
	
	string normalMusicClip;
	float normalMusicVolume;
	
	DiscoBall discoBall;
	
	/// <summary>
	/// Last brightness the tween reported; each new tween starts here, so reversing mid-fade
	/// carries on from the current grey.
	/// </summary>
	float lastLightValue = 1.0f;
	
	bool startedPainting = false;
	int amountOfStickersPlaced = 0;
	
	/// <summary>
	/// Cap on amazed sounds, set to 2 in Start; amountOfAmazedSoundPlayed counts against it.
	/// </summary>
	int maximumAmazedSoundPlayed = 0;
	int amountOfAmazedSoundPlayed = 0;
	bool playedFirstSound = false;
	
	tk2dSprite lampOff;
	tk2dSprite lampOn;
	
	public AudioSource lampShowSound;
	public AudioSource lampSound;
	
	private bool selectTouch = false;
	
	//
	// Methods
	//
	void Start () {
		Debug.Log("Start");
		maximumAmazedSoundPlayed = 2;
		amountOfAmazedSoundPlayed = 0;
		
		discoEmitters = new List<ParticleEmitter>(transform.Find("discolight").GetComponentsInChildren<ParticleEmitter>());
		
		lampOff = transform.Find("lamp/lightOffSprite").GetComponent<tk2dSprite>();
		lampOn = transform.Find("lamp/lightOnSprite").GetComponent<tk2dSprite>();
		
		lightedSprites = 
		new List<tk2dSprite>(this.GetComponentsInChildren<tk2dSprite>());
		
		lightedSprites.Remove(lampOn);
		
		// Removes the serialized unlit sprites from the dimmed list; a sprite listed here that is
		// not a child is just not found.
		unlitSprites.ForEach(delegate(tk2dSprite s) { lightedSprites.Remove(s);});
		
		normalMusicClip = BeautySalonMusicSupplier.GetLastSuppliedClipname();
		normalMusicVolume = MusicManager.maxVolume;
		
		discoBall = transform.Find("discoball").GetComponent<DiscoBall>();
		
		isEnd = false;
	}
	
	void PrepareStep() {
		head = AnimalHead.LoadHead(BeautySalon.GetLastChosenAnimalType());
		animalContainer = transform.Find("animalcontainer");
		animalContainer.animation.playAutomatically = false;
		animalContainer.animation.Stop();
		
		head.AlignToPosition(animalContainer.position,true);
		head.transform.parent = animalContainer;
		
		// Keeps the Painting on the mask that PrepareForFacePainting returns for this head.
		painting = head.PrepareForFacePainting().mask.GetComponent<Painting>();
		
		FacePaintingStickerButton[] stickers = GetComponentsInChildren<FacePaintingStickerButton>();
		foreach(FacePaintingStickerButton sticker in stickers) {
			sticker.AddEventListener(gameObject);
		}
		
		ColorSwatch[] swatches = GetComponentsInChildren<ColorSwatch>();
		foreach(ColorSwatch swatch in swatches) {
			swatch.AddEventListener(gameObject);
		}
		
		lamp = transform.Find("lamp");
		AnimationHelper.SetToPercentage(lamp.animation,0f);
		
		lightButton = transform.Find("lamp/lightbutton").GetComponent<UnityInputDetectorBehaviour>();
		lightButton.addExternalListener(gameObject);
		
		doneButton = transform.Find("nextbutton").GetComponent<NextButton>();
		doneButton.AddEventListener(gameObject);
		
		console = transform.Find("console").GetComponent<FacePaintingConsole>();
		console.AddEventListener(gameObject);
		
		sideConsole = transform.Find("sideconsole").GetComponent<FacePaintingConsole>();
		
		Vector3 rightTop = new Vector3(1f,0f,0f);
		// Viewport x of 1 is the right edge of the screen; only its world x is used, pinning the
		// side console to that edge at its own y and z.
		rightTop = UnityEngine.Camera.mainCamera.ViewportToWorldPoint(rightTop);
		
		sideConsole.transform.position = Vector3Helper.ModifyX(sideConsole.transform.position, rightTop.x);
			
		ToggleDiscoLight(false);
		ToggleLampLight(false);
		
		// Blink reschedules itself, but MakeAnimalCurious does not, so after the 0.3 s call below
		// and the one random call here, no more curious animations come until these timers are
		// restarted.
		RestartExpressionTimers();
		
		Invoke("MakeAnimalCurious",0.3f);
	}
	
	void RestartExpressionTimers() {
		Invoke("Blink",UnityEngine.Random.Range(6f,10f));
		Invoke("MakeAnimalCurious",UnityEngine.Random.Range(10f,15f));
	}
	
	void OnStickerButton(FacePaintingStickerButton sticker) {
		activeSticker = sticker;
		state = State.Stickering;
		selectStickerSound.Play();
	}
	
	void OnStickerPlaced(FacePaintingStickerButton sticker) {
		TryShowLamp();
		amountOfStickersPlaced = amountOfStickersPlaced + 1;
		PlayAmazedSoundAtRandomRate();
	}
	
	void OnColorSwatchPickup(bool isEraser) {
		selectTouch = true;
		state = State.Painting;
		erasing = isEraser;
		selectPaintSound.Play();
	}
	
	void OnPainted(ColorSwatch swatch) {
		console.Hide(false);
		TryShowLamp();
		// Cancelling before re-invoking restarts the delay, so the console returns only 1.5 s
		// after the last stroke, not after the first.
		CancelInvoke("ShowConsole");
		Invoke("ShowConsole",1.5f);
	}
	
	void OnColorSwatchMoveBack() {
		Debug.Log("MoveBack");
		// Integer Random.Range excludes the upper bound, giving 1 to 3, so this is a one-in-three
		// chance of a delayed satisfied sound.
		if(UnityEngine.Random.Range(1,4) == 1)
		{
			Invoke("MakeAnimalSatisfied",1.0f);
			startedPainting = true;
		}
	}
	
	void ShowConsole() {
		console.Show();
	}
	
	void TryShowLamp() {
		if(lampShown == false) { 
			lampShown = true;
			Invoke("PlayLampAnimation",1.5f);
		}
	}
	
	void PlayLampAnimation(){
		lamp.animation.Play();
		// Avoids restarting the show sound if it is still playing.
		if(lampShowSound.isPlaying == false){
			lampShowSound.Play();
		}
	}
	
	void StartStep() {
			
	}
	
	void ToggleDiscoLight(bool on) {
		discoEmitters.ForEach(delegate(ParticleEmitter e) {
			e.ClearParticles();
		});
		
		discoEmitters.ForEach(delegate(ParticleEmitter e) {
			e.emit = on;
		});	
	}
	
	void ToggleLampLight(bool on) {
		lampOn.renderer.enabled = on ? true : false;
		lampOff.renderer.enabled = on ? false : true;
	}
	
	void Blink() {
		// Scheduling the next blink first keeps the 6 to 10 second loop going on its own.
		Invoke("Blink",UnityEngine.Random.Range(6f,10f));
		head.PlayBlinkAnimation();
	}
	
	void OnNextButtonPressed() {
		isEnd = true;
		// Disabling the switch collider keeps the player from leaving dark mode during the ending.
		transform.FindChild("lamp/lightbutton").collider.enabled = false;
		
		state = State.None;
		// Drops any pending 8-second return to light, so the scene stays dark until GoToSalon.
		CancelInvoke("ToggleDark");
		// ToggleDark here runs before GoToSalon is scheduled, so its CancelInvoke does not remove
		// that call.
		if(!isDark) { ToggleDark(); }
		transform.Find("endparticles").GetComponent<EndParticles>().Show();
		doneSound.Play();
		Invoke("GoToSalon",4.0f);
	}
		
	void OnTouch(UnityInputDetectorTouch touch) {

		if(touch.source == lightButton) {
			lampSound.Play();
			
			lightButton.animation.Blend("lightswitchpull");
			// ToggleDark cancels all pending invokes when going dark, so the 8-second revert must
			// be scheduled after it, not before.
			ToggleDark();
			
			if(isDark) {
				Invoke("ToggleDark",8f);
			}
			else
			{
				CancelInvoke("ToggleDark");
			}
			
		}
	}
	
	void ToggleDark() {
		iTweenParams p = new iTweenParams();
		p.time = LightSwitchDuration;
		// The tween runs from lastLightValue to 1.0 going light or to 0.4 going dark over one
		// second, with OnLightTweenUpdate receiving each value.
		p.from = lastLightValue;
		p.easeType = iTween.EaseType.easeOutCubic;
		p.onUpdate = "OnLightTweenUpdate";
		p.onUpdateTarget = gameObject;
		
		if(isDark) {
			head.NormalExpression();
			
			RestartExpressionTimers();
			
			// Rewind, Sample and Stop put the container back at its first animation frame, undoing
			// the dance pose.
			animalContainer.animation.Rewind();
			animalContainer.animation.Sample();
			animalContainer.animation.Stop();
			
			ToggleDiscoLight(false);
			ToggleLampLight(false);
			
			console.Show();
			sideConsole.Show();
			head.FacePaintGoLight(LightSwitchDuration);
			isDark = false;
			
			p.to = 1.0f;
		
			
			if(!doneButton.IsShown())
				doneButton.Show();
			
			MusicManager.maxVolume = normalMusicVolume;
			MusicManager.PlayClip(normalMusicClip);
			
			discoBall.Hide();
			
		} else {
			// Cancels every pending Invoke on this component, including the blink and curious
			// timers, which the light branch restarts.
			CancelInvoke();
			if(!isEnd)
				Invoke("PlayAnimalHappyAnimation",0.6f);
			else
				Invoke("PlayAnimalHappyAnimation",1.5f);
			
			ToggleDiscoLight(true);
			ToggleLampLight(true);
			
			console.Hide();
			sideConsole.Hide();
			head.FacePaintGoDark(LightSwitchDuration);
			isDark = true;
			
			p.to = 0.4f;
			
			MusicManager.maxVolume = 0.8f;
			MusicManager.PlayClip("dancing music 1");
			
			discoBall.Show();
			
		}
		
		iTween.ValueTo(gameObject,p.ToHash());
	}
	
	void PlayAnimalHappyAnimation() {
		head.PlayHappyAnimation(false, 0.0f);
		animalContainer.animation.Play();
	}
	
	void OnLightTweenUpdate(float val) {
		lastLightValue = val;
		
		// Each channel gets the tween value, so 0.4 gives a 40% grey tint on every lit sprite with
		// alpha left at 1.
		Color c = new Color(val,val,val,1.0f);
		
		foreach(tk2dSprite sprite in lightedSprites) {
			sprite.color = c;
		}
	}
	
	void GoToSalon() {
		MusicManager.maxVolume = normalMusicVolume;
		MusicManager.PlayClip(normalMusicClip);
		BeautySalonLoader.LoadSalon();
	}
	
	void OnEraserButton() {
		this.state = State.Erasing;
	}
	
	void Update() {
	}
	
	enum State {
		None = 0,
		Painting,
		Erasing,
		Stickering
	}
	
	
	void MakeAnimalSatisfied()
	{
		head.PlaySatisfiedSound();
	}
	
	void MakeAnimalCurious()
	{
		head.PlayCuriousAnimation();
	}
	
	void MakeAnimalAmazed()
	{
		head.PlayAmazedAnimation();
	}
	
	void PlayAmazedSoundAtRandomRate()
	{
		// Needs at least four stickers placed, a one-in-three roll (1 to 3) and fewer than the
		// maximum plays; with the cap of 2 the first pass uses amazedSound and the second
		// amazedSound2.
		if (amountOfStickersPlaced >= 4 && UnityEngine.Random.Range(1,4) == 1 && amountOfAmazedSoundPlayed < maximumAmazedSoundPlayed)
		{
			if(playedFirstSound == false)
			{
				head.amazedSound.Play();
				playedFirstSound = true;
			}
			else
			{
				head.amazedSound2.Play();
			}
			
			amountOfAmazedSoundPlayed = amountOfAmazedSoundPlayed + 1;
		}
	}
	
		
}
