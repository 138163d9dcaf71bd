/*
 * Each lipstick waits for a touch, and every other stick's input detector forwards its touches
 * here too, so a touch on another stick moves a waiting stick to UnSelected. The touched stick
 * records itself as the shared selected stick, flings its cap off, dispatches "OnLipstickSelected"
 * and plays its holder animation and sound. Once sentOutContainer runs, it detaches from the
 * console, starts a stroke at its paint point and draws to that point every frame while in the
 * Painting state.
 */
using UnityEngine;
using System.Collections.Generic;

public class LipStick : DispatchingMonoBehaviour {
	
	public LipColor lipColor;

	private enum State
	{
		None,
		WaitingForSelection,
		UnSelected,
		Painting
	}
	
	public enum LipColor
	{
		Red,Pink,Violet
	}
	
	private State state;
	
	/// <summary>
	/// Shared by all instances and read by step1Lipstick through GetSelectedLipstick; it stays null
	/// until some stick is touched.
	/// </summary>
	private static LipStick selectedStick;
	
	private Drag drag;
	
	private Painting painting;
	
	private GameObject paintPoint;
	
	private AudioSource selectSound;
	

		

	// Use this for initialization
	void Start () {
		
		drag = GetComponent<Drag>();
		drag.enabled = false;
		
		List<LipStick> otherStick = new List<LipStick>(UnityObjectHelper.FindObjectsByType<LipStick>());
		foreach(LipStick component in otherStick){
			if(component == this)
				continue;
			component.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		}
		
		painting = UnityObjectHelper.FindObjectByType<Painting>();
		paintPoint = transform.FindChild("paintpoint").gameObject;
		state = State.WaitingForSelection;
		
		selectSound = transform.Find("selectSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
		switch(state)
		{
			case State.None:
			break;
			
			case State.UnSelected:
			break;
			
			case State.Painting:
						
				painting.LineTo(paintPoint.transform.position);
				
			break;
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		switch(state)
		{
			case State.None:
			break;
			
			case State.WaitingForSelection:
			
			if(touch.source.gameObject == this.gameObject){
				
				
				LipStick.selectedStick = this;
				
				Rigidbody capRigi = transform.Find("cap").rigidbody;
				
				// Detaching the cap and making it non-kinematic hands it to physics, so the torque
				// and force below move it independently of the stick.
				capRigi.transform.parent = null;
				capRigi.isKinematic = false;
				capRigi.AddTorque(Random.onUnitSphere * 250);
            	// Tilts the upward push of 250 by a random angle within 45 degrees of vertical.
            	Quaternion deviation = Quaternion.AngleAxis(Random.Range(-45f, 45f), Vector3.forward);
            	capRigi.AddForce(deviation * Vector3.up * 250);
				
				DispatchMessage("OnLipstickSelected",this);
				state = State.None;
				
				animation.Play("stickholderanim");
				
				selectSound.Play();
				
			}else{
				state = State.UnSelected;
				return;
			}
			
			break;
			
			case State.Painting:
			if(transform.localScale != Vector3.one)
				iTween.ScaleTo(gameObject, Vector3.one, 0.5f);
			break;
		}
	}
	
	public static LipStick GetSelectedLipstick()
	{
		return selectedStick;
	}
	
	public void MoveTo(Vector3 position)
	{
		drag.enabled = false;
		var args = new iTweenParams();
		args.position = position;
		args.easeType = iTween.EaseType.easeInCubic;
		iTween.MoveTo(gameObject,args.ToHash());
	}
	
	private void stickoutAnimation()
	{
		animation.Play("stickout");
		drag.enabled = true;
	}
	
	private void sentOutContainer()
	{
		transform.parent = null;
		
		painting.MoveTo( transform.FindChild("paintpoint").position ); 
		
		state = State.Painting;

		UnityObjectHelper.FindObjectByType<Console>().MoveBack();
	}
	
}
