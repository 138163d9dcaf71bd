/*
 * Paints with a selected polish bottle: setColor binds the bottle and stamp to the scene's
 * Painting, and while paint mode is on and the mouse button is held, Update draws a line to the
 * bottle's stickhead, or restores the surface there when the bottle is named "clear".
 */
using UnityEngine;

public class ColorControl : MonoBehaviour {
	
	Painting painting;
	bool clearMode;
	bool isPaintMode;
	
	polishbottle selectbottle;
	bool showNextButton;
	
	bool canPlayCleanSound;
	AudioSource cleanSound;

	// Use this for initialization
	void Start () {
		clearMode = true;
		isPaintMode = false;
		selectbottle = null;
		showNextButton = false;
		
		cleanSound = transform.Find("cleanSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isPaintMode && selectbottle != null)
		{
			if(!clearMode)
			{
				if(Input.GetMouseButton(0))
				{
					painting.LineTo(selectbottle.transform.FindChild("stickhead").position);
				}
			}
			else
			{
				if(Input.GetMouseButton(0))
				{
					painting.RestorePaintAt(selectbottle.transform.FindChild("stickhead").position);
					
					// The clean sound needs both clear mode and an earlier
					// CanPlayCleanSound(true); releasing the button clears that flag, so it has to
					// be set again before the next stroke can play the sound.
					if(canPlayCleanSound && !cleanSound.isPlaying)
					{
						cleanSound.Play();
					}
				}
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				canPlayCleanSound = false;
			}
			
		}
	}
	
	void OnTouch()
	{
		
	}
	
	public void setColor(polishbottle pbottle, Texture2D stamp)
	{
		painting = UnityObjectHelper.FindObjectByType<Painting>();
		painting.modifyAlpha = false;
		
		this.selectbottle = pbottle;
		painting.MoveTo(pbottle.transform.FindChild("stickhead").position);
		painting.stamp = stamp;
		
		if(pbottle.gameObject.name != "clear"){
			clearMode = false;
		}else{
			clearMode = true;
		}
	}
	
	public void setPaintMode(bool paintMode)
	{
		isPaintMode = paintMode;
	}
	
	public void CanPlayCleanSound(bool on)
	{
		canPlayCleanSound = on;
		if(!on)
		{
			cleanSound.Stop();
		}
	}
}
