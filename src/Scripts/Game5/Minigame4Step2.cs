/*
 * Runs the shaving step. PrepareBeard takes the beard, foam and face colliders from the head and
 * wires the razor to this object. PrepareStep aligns the head and collects the gels. StartStep
 * fades the gels, fades in the foam, hands over the razor and starts blinking. The razor's
 * messages then drive the hurt reactions and the finish. PrepareBeard must run before PrepareStep,
 * which uses the head it finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame4Step2 : MonoBehaviour {
	private PandaHand pandaHand;
	private AnimalHead head;
	private Razor razor;
	private bool isPandaHandIn;

	private List<GelBehaviour> gels;
	
	private List<Collider> faceColliders;
	private GameObject beard;
	private GameObject foam;
	private TexturePlane foamTexture;
	private BeardShavingObjects beardObjects;

	private bool isFinished;

	private EndParticles endParticles;

	private bool isPlayingAnimalHurt;
	private int timesAnimalHurt;
	private int maxAnimalHurt = 2;

	// Use this for initialization
	void Start () {
	}

	public void PrepareBeard() {
		head = UnityObjectHelper.FindObjectByType<AnimalHead>();

		beardObjects = head.PrepareForBeardShaving();
		beard = beardObjects.beard;
		foam = beardObjects.foam;
		faceColliders = beardObjects.faceColliders;
		foamTexture = foam.GetComponent<TexturePlane>();
		
		razor = GetComponentInChildren<Razor>();
		razor.AddEventListener(gameObject);
		razor.SetFaceColliders(faceColliders);
		razor.InitPainting();

	}

	private void PrepareStep () {
		pandaHand = GetComponentInChildren<PandaHand>();
		endParticles = GetComponentInChildren<EndParticles>();

		head.AlignToPosition(transform.Find("animalPlace").position, true);

		gels = new List<GelBehaviour>(UnityObjectHelper.FindObjectsByType<GelBehaviour>());
	}

	private void StartStep () {
		Invoke("FadeAwayGels", 0.3f);
		FadeFoamIn();
		Give();
		RandomlyBlinkEyes();
	}

	private void FadeFoamIn () {

		// Tweens from the current colour with zero alpha up to the current colour, after first
		// making the foam transparent so it does not flash before the first update.
		Color from = foamTexture.color;
		from.a = 0;
		Color to = foamTexture.color;
		Color f = foamTexture.color;
		
		f.a = 0;
		foamTexture.color = f;

		iTweenParams p = new iTweenParams();
		p.time = 0.5f;
		p.easeType = iTween.EaseType.easeInCubic;
		p.from = from;
		p.to = to;
		p.onUpdate = "UpdateFoamColor";
		p.onUpdateTarget = gameObject;
		p.onCompleteTarget = gameObject;
		p.onComplete = "FoamFadeComplete";
		iTween.ValueTo(gameObject, p.ToHash());
	}

	private void FadeFoamOut () {	
		
		Color from = foamTexture.color;
		Color to = foamTexture.color;

		to.a = 0;
		
		iTweenParams p = new iTweenParams();
		p.time = 0.3f;
		p.from = from;
		p.to = to;
		p.onUpdate = "UpdateFoamColor";
		p.onUpdateTarget = gameObject;
		iTween.ValueTo(gameObject, p.ToHash());
	}

	/// <summary>
	/// This runs once the foam is fully visible, so the beard is hidden only after foam covers it.
	/// </summary>
	private void FoamFadeComplete () {
		beard.renderer.enabled = false;
	}

	private void FadeAwayGels () {
		foreach(GelBehaviour gel in gels) {
			gel.Disappear();
		}
	}

	private void UpdateFoamColor (Color newcol) {
		foamTexture.color = newcol;
		foam.renderer.enabled = true;

		
		foam.transform.localScale = Vector3.one;
	}

	private void Give () {
		pandaHand.Show(razor.gameObject);
		isPandaHandIn = true;
	}

	private void OnPandaHandItemPicked () {
		if(isPandaHandIn){
			pandaHand.Take();
			isPandaHandIn = false;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void RandomlyBlinkEyes () {
		Invoke("PlayAnimalBlink", Random.Range(2.0f, 4.0f));
	}

	private void PlayAnimalBlink () {
		if(isFinished) return;

		// CancelInvoke stops every pending Invoke on this behaviour, so the blink timer is
		// replaced rather than stacked.
		CancelInvoke();

		head.PlayBlinkAnimation();
		Invoke("RandomlyBlinkEyes", Random.Range(2.0f, 4.0f));
	}

	private void OnRazorHitFace () {
		if(isFinished || isPlayingAnimalHurt) return;
		// Random.Range(0, 30) on ints yields 0 to 29, so a face hit reacts only about once in 30
		// calls.
		if(!OkDoHurtAnimation()) return;

		CancelInvoke();

		// A razor x below 0.9 counts as the left side. After two hurt animations none play, but
		// blinking still pauses for 1.5 seconds.
		if(razor.transform.position.x < 0.9f) {
			if(timesAnimalHurt < maxAnimalHurt){
				head.PlayHurtFaceLeftAnimation();
				timesAnimalHurt++;
			}

		} else {
			if(timesAnimalHurt < maxAnimalHurt){
				head.PlayHurtFaceRightAnimation();
				timesAnimalHurt++;
			}
		}

		isPlayingAnimalHurt = true;

		Invoke("FreeHurtPlayAnimation", 1.5f);
	}

	private bool OkDoHurtAnimation() {
		int r = Random.Range(0, 30);

		if(r == 8) return true;
		return false;
	}

	private void FreeHurtPlayAnimation () {
		isPlayingAnimalHurt = false;
		RandomlyBlinkEyes();
	}

	private void OnPaintingFinished () {
		// The razor dispatches this every frame while under 5% of the foam remains, so the flag
		// lets only the first call finish the step.
		if(isFinished)return;

		isFinished = true;
		// Stops the blink timer; the happy animation follows after one second and step completion
		// after three.
		CancelInvoke();

		FadeFoamOut();
		endParticles.Show();
		RazorAway();

		Invoke("EndStep", 3.0f);
		Invoke("AnimalHappy", 1.0f);
	}

	private void AnimalHappy () {
		head.PlayHappyAnimation(false, 0);
	}

	private void RazorAway () {
		razor.MoveAway();
	}

	private void EndStep() {
		GameStepManager gsm = UnityObjectHelper.FindObjectByType<GameStepManager>();
		gsm.StepComplete();
	}
}
