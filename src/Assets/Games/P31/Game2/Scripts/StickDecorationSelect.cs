/*
 * On touch, dispatches the textures in texs as the chosen decorations and lowers its local z by
 * 0.2; because touched is static and reset in Start, only the first touch across all instances
 * also dispatches "PlayOkButtonAnimation". On release after a touch it returns to its stored
 * position and scales to 1.3, dispatching "PaintImageAt" first when inToFeetTrigger is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickDecorationSelect : DispatchingMonoBehaviour {
	
	bool drag = false;
	public List<Texture2D> texs = new List<Texture2D>();
	
	Vector3 oldPos = new Vector3();
	
	public bool inToFeetTrigger { private get; set; }
	
	static bool touched = false;

	// Use this for initialization
	void Start () {
		
		touched = false;
		oldPos = this.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{
		if(!touched){
			touched = true;
			DispatchMessage("PlayOkButtonAnimation", null);
		}
		
		
		drag = true;
		Vector3 position = this.transform.localPosition;
		position.z -= 0.2f;
		this.transform.localPosition = position;
		DispatchMessage("SetDecorations",texs);
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if(drag && inToFeetTrigger)
		{
			DispatchMessage("PaintImageAt", null);
			this.transform.localPosition = oldPos;
			drag = false;
			iTween.ScaleTo(this.gameObject,new Vector3(1.3f,1.3f,1f),1);
		}
		else if(drag)
		{
			this.transform.localPosition = oldPos;
			drag = false;
			iTween.ScaleTo(this.gameObject,new Vector3(1.3f,1.3f,1f),1);
		}
	}

}
