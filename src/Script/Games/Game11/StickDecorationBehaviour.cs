/*
 * Stamps decoration images onto the Painting. Start listens to every StickDecorationSelect, whose
 * messages match SetDecorations, and disables this component so Update only runs once it is
 * enabled again. Each mouse press that hits a FootTrigger paints one randomly chosen decoration
 * centred on the cursor.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickDecorationBehaviour : MonoBehaviour {

	private Painting paint;
	private bool seletedDecoration;
	private List<Texture2D> decorations = new List<Texture2D>();
	private AudioSource panelBarSound;
	private AudioSource stickSound;
	
	// Use this for initialization
	void Start () {
		StickDecorationSelect[] stickDecorationSelected= UnityObjectHelper.FindObjectsByType<StickDecorationSelect>();
		foreach (var select in stickDecorationSelected) {
			select.AddEventListener(gameObject);
		}
		this.enabled = false;
		
		panelBarSound = transform.Find("PanelBarSound").GetComponent<AudioSource>();
		stickSound = transform.Find("stickSound").GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			IsInFeetTrigger();
		}
	}
	
	public void SetPaint(Painting paint) {
		this.paint = paint;
	}
	
	void SetDecorations(List<Texture2D> de) {
		seletedDecoration = true;
		decorations = de;
		Debug.Log("SetDecorations!!!");
	}
	
	void PaintImageAt() {
		// An empty list returns without painting or playing the stick sound.
		if(decorations.Count <= 0) {
			return;
		}
		Vector3 point = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		Texture2D texture = decorations[Mathf2.BetterRandomInt(0, decorations.Count - 1)];
		float pixelSize = paint.GetPixelSize();
		
		// Shifts the point by half the texture size in world units so the image is centred.
		// Integer division drops odd pixels, so a 33-pixel width at 0.01 per pixel shifts by 16 ×
		// 0.01 = 0.16.
		point -= new Vector3(texture.width / 2 * pixelSize, texture.height / 2 * pixelSize, 0f);
		paint.ImageAt (texture, point);
		stickSound.Play();
		Debug.Log("PaintImageAt!!!");
	}
	
	public void PlayPanelBarSound() {
		panelBarSound.Play();
	}
	
	void IsInFeetTrigger(){
		Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition); 
		List<RaycastHit> hitList = new List<RaycastHit>(Physics.RaycastAll(ray));
		Transform trans;
		
		if (AssertHitFeetTrigger(hitList, out trans))
		{
			PaintImageAt();
		}
	}
	
	
	bool AssertHitFeetTrigger(List<RaycastHit> hitList, out Transform slide)
	{
		bool isHit = false;
		slide = null;
		
		// Find returns a default RaycastHit with a null transform when no hit carries a
		// FootTrigger, which the check below relies on.
		RaycastHit slideHit = hitList.Find(delegate(RaycastHit hit)
		                                   {
			return hit.transform.GetComponent<FootTrigger>() != null;
		});
		
		if (slideHit.transform != null)
		{
			slide = slideHit.transform;
			isHit = true;
		}
		
		return isHit;
	}
}
