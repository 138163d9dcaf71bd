using UnityEngine;
using System.Collections.Generic;

public class StickerControl : MonoBehaviour {
	bool isStickerMode;
	List<Texture2D> activeStickerList;
	Painting painting;
	bool isStickerSet;
	bool showNextButton;

	AudioSource stickSound;

	// Use this for initialization
	void Start () {
		isStickerMode = false;
		isStickerSet = false;
		showNextButton = false;

		stickSound = transform.Find("stickSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing happens until setSticker has been called and sticker mode is on.
		if (isStickerMode && isStickerSet){
			Vector3 drawPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			if (Input.GetMouseButtonDown(0)) {
				paintImage(drawPoint);
			}


			if (Input.GetMouseButtonUp(0))
			{

				IsInFingerTrigger();
			}
			// show the next button
			if (!showNextButton)
			{
				showButton();
			}
		}
		

	}
	
	void showButton()
	{
		// show the next button for step3
		NextButton nextButton = UnityObjectHelper.FindObjectByType<Game2Step3>().GetComponentInChildren<NextButton>();
		nextButton.Show();
		showNextButton = true;
		
	}
	
	

	public void setSticker(List<Texture2D> stamps){
		
		
		painting = UnityObjectHelper.FindObjectByType<Painting>();		
		activeStickerList = stamps;		
		isStickerSet = true;
	}
		
	public void setStickerMode(bool stickerMode)
	{
		isStickerMode = stickerMode;
	}
	
	public void paintImage(Vector3 drawPoint){
		
		// activeStickerList must not be empty.
		Texture2D refTexture = activeStickerList[Mathf2.BetterRandomInt(0, activeStickerList.Count-1)];

		
		
		// l'offset est le centre de l'image... Comme ça si le centre de la sprite
		// est (en coordonées unity) aux coords de la souris, le centre de l'image sera bien
		// aux coordonnées de la souris
		float pixelSize = painting.GetPixelSize();
		// width / 2 is integer division before scaling. For example, a 65x32 texture with
		// pixelSize 0.01 shifts by (0.32, 0.16).
		drawPoint -= new Vector3(refTexture.width / 2 * pixelSize, refTexture.height / 2 * pixelSize, 0);

		painting.ImageAt(refTexture, drawPoint);
		
	}

	void IsInFingerTrigger(){
		Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
		List<RaycastHit> hitList = new List<RaycastHit>(Physics.RaycastAll(ray));
		Transform slide;

		// The sound plays only when the release point hits a child of a Painting.
		if (AssertHitFingerTrigger(hitList, out slide)){
			
			stickSound.Play();
			
		}
	}
	
	bool AssertHitFingerTrigger(List<RaycastHit> hitList, out Transform slide){
		bool hitPaperSlide = false;
		slide = null;
		// Find on a struct list returns default(RaycastHit) when nothing matches. That is why a
		// null transform below means no hit.
		RaycastHit hit = hitList.Find(delegate (RaycastHit hit1) { return hit1.transform.parent != null && hit1.transform.parent.GetComponent<Painting>() != null; });
		if (hit.transform != null)
		{
			slide = hit.transform;
			hitPaperSlide = true;
		}
		return hitPaperSlide;
	}
}
