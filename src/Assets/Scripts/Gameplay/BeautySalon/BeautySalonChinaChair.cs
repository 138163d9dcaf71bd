/*
 * Swaps a chair between a chair model and a bathtub each time its button is touched, with a poof
 * sprite and a particle burst on each swap. The shown part gets scale one and the hidden part
 * scale zero, and tub steam emits only while the tub is shown. On each swap the current occupant,
 * if any, smiles and is set in or out of the bath. An animal that occupies the chair while the tub
 * is shown is subscribed to, and it is put in the bath when it reports arriving.
 */
using UnityEngine;

public class BeautySalonChinaChair : DispatchingMonoBehaviour
{
	[SerializeField]
	private UnityInputDetectorBehaviour button;

	private Transform tub;
	private Transform chair;

	private tk2dAnimatedSprite poof;
	private ParticleEmitter poofParticles;
	private ParticleEmitter steam;

	private bool showingTub;
	private BeautySalonChair chairControl;

    public AudioSource changeSeat;

	private void Awake()
	{

	}

	private void Start()
	{
		chairControl = GetComponent<BeautySalonChair>();
		chairControl.AddEventListener(gameObject);

		tub = transform.Find("tub");
		chair = transform.Find("chair");

		steam = tub.Find("steam").particleEmitter;

		poof = transform.Find("poof").GetComponent<tk2dAnimatedSprite>();
		poofParticles = poof.transform.Find("particles").particleEmitter;

		// The initial ToggleTub(false) also fires the poof, so the poof is stopped, hidden and its
		// particles cleared straight afterwards.
		ToggleTub(false);
		poof.Stop();
		poof.renderer.enabled = false;
		poof.animationCompleteDelegate = OnPoofComplete;

		poofParticles.emit = false;
		poofParticles.ClearParticles();
		

		// Registers with the external button so that its touches arrive at OnTouch here.
		button.addExternalListener(gameObject);
	}

	private void OnChairOccupied(BeautySalonChair chair)
	{
		if (showingTub)
		{
			chair.GetOccupant().AddEventListener(gameObject);
		}
	}

	private void OnAnimalArrivedAtChair(BeautySalonAnimal animal)
	{
		animal.SetInBath(true);
	}

	private void OnPoofComplete(tk2dAnimatedSprite sprite, int clipId)
	{
		poof.renderer.enabled = false;
	}

	private void ToggleTub(bool showTub)
	{
		poofParticles.Emit();
		poof.renderer.enabled = true;
		poof.Play();

		chair.localScale = showTub ? Vector3.zero : Vector3.one;
		tub.localScale = showTub ? Vector3.one : Vector3.zero;

		steam.emit = showTub;

		showingTub = showTub;

		BeautySalonAnimal occupant = chairControl.GetOccupant();
		if (occupant != null)
		{
			occupant.GetComponent<BeautySalonAnimalGraphics>().PlaySmileAnimation(false, showTub);
			occupant.SetInBath(showTub);
		}
	}

	private void Update()
	{
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
        changeSeat.Play();
		ToggleTub(!showingTub);
	}
}
