/*
 * Shows a hand that carries an item into view and holds it until it is taken. Show parents the
 * item under the "Sprite/anchor" child, then plays the hand-in sound and the animation. OnHandIn
 * freezes the animation by setting its speed to 0, and Take sets the speed back to 1 and releases
 * the item. If Show runs before Start, it only stores the item and offset, and Start repeats the
 * call once the child references are found.
 */
using UnityEngine;

public class PandaHand : MonoBehaviour {
	
	private GameObject holdingItem;
	private Transform anchor;
	private Renderer renderer;
	private bool initialized;
	private Vector3 offset;
	private AudioSource handInSound;
	private AudioSource pickUpToolFromHand;
	
	private bool isAnimating;
	
	// Use this for initialization
	void Start () {
	
		anchor =  transform.Find("Sprite/anchor");
		handInSound = transform.Find("HandInSound").GetComponent<AudioSource>();
		pickUpToolFromHand = transform.Find("PickUpToolFromHand").GetComponent<AudioSource>();
		renderer = GetComponentInChildren<Renderer>();
		renderer.enabled = false;
		
		// Must be set before the pending Show below, or that call would return early again.
		initialized = true;
		
		if (holdingItem != null){
			Show(holdingItem, offset);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public bool IsAnimating(){
		return isAnimating;
	}
	
	public void Show(GameObject go, Vector3 _offset){
		
		offset = _offset;
		holdingItem = go;
		
		// The renderer and anchor are not looked up yet. Start will call Show again with the
		// stored values.
		if (!initialized) return;
		
		renderer.enabled = true;
		holdingItem.transform.parent = anchor;
		holdingItem.transform.localPosition = offset;
		
		PlayHandInSound();
		
		isAnimating = true;
		animation.Play();
	}
	
	private void OnHandIn(){
		isAnimating = false;
		AnimationHelper.SetPlaySpeed(animation, 0);
	}
	
	public void Show(GameObject go){
		Show(go, Vector3.zero);
	}
	
	public GameObject Take(){
		// The item is detached only if it still hangs from the anchor, so an item that has already
		// been moved elsewhere keeps its parent. The stored item is returned even when it is null.
		if (holdingItem && holdingItem.transform.parent == anchor)
			holdingItem.transform.parent = null;
		
		GameObject item = holdingItem;
		holdingItem = null;
		
		PlayPickUpToolSound();
		
		isAnimating = true;
		AnimationHelper.SetPlaySpeed(animation, 1);
		return item;
		
	}
	
	public void SetVisible(bool on){
		renderer.enabled = on;
	}
	
	private void PlayHandInSound(){
		handInSound.Play();
	}
	
	private void PlayPickUpToolSound(){
		pickUpToolFromHand.Play();
	}
	
}
