/*
 * Lets a sticker be touched to pass its stamp textures to the scene's StickerControl, then dropped
 * to paint at the pointer's world position before snapping back to its starting place; it shrinks
 * to 0.65 while over the nails collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sticker : MonoBehaviour {

	public List<Texture2D> stamps;
	private StickerControl stickerControl;
	private Vector3 startPosition;
	
	void Start(){
		stickerControl = UnityObjectHelper.FindObjectByType<StickerControl>();
		startPosition = transform.localPosition;
	}
	
	void Update () {
		
	}
	
	// on touch
	void OnTouch(UnityInputDetectorTouch touch){
		
		stickerControl.setSticker(stamps);			
	}

	void OnDragEnd(){
		stickerControl.paintImage(Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition));
		transform.localPosition = startPosition;		
	}

	void OnTriggerEnter(Collider col)
	{
		Debug.Log("OnTriggerEnter" + col.name);
		if (col.name == "nailscollider")
		{
			iTween.ScaleTo(gameObject, new Vector3(0.65f, 0.65f, 1f), 0.5f);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.name == "nailscollider"){
			iTween.ScaleTo(gameObject, new Vector3(1, 1, 1f), 0.5f);
		}
	}
	
}
