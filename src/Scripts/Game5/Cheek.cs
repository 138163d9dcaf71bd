/*
 * Fades a cheek sprite in while a moving brush stays in its trigger, playing the brush animation
 * and sound, and reports the cheek by object name to Game5Step1 once it is fully opaque.
 */
using UnityEngine;

public class Cheek : MonoBehaviour {
	
	private float alpha;
	DragBrush dragBrush;
	Game5Step1 step;
	void Start()
	{
		step = FindObjectOfType(typeof(Game5Step1)) as Game5Step1;
		dragBrush = UnityObjectHelper.FindObjectByType<DragBrush>();
	}
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider cheeckcol){
		
	}
	
	void OnTriggerStay(Collider cheekcol){
		if(dragBrush.IsDragging())
		{
			dragBrush.PlayAnimation();
			UnityObjectHelper.FindObjectByType<PlayBrushSound>().PlayBruSound();
			if(alpha<1){
				// Alpha grows by 0.015 per physics step while dragging, so about 67 steps reach
				// full opacity; after that the cheek is reported again on every step.
				alpha +=0.015f;
			}		
			GetComponentInChildren<tk2dSprite>().color=new Color(1,1,1,alpha);

			if(alpha>=1){
				if(gameObject.name=="RightCheek")
					step.SetCheekStatus("RightCheek");
				if(gameObject.name =="LeftCheek")
					step.SetCheekStatus("LeftCheek");
				Debug.Log(""+gameObject.name);
			}
		}
		else{
			// The sound stops when the brush rests inside the cheek as well as when it leaves.
			UnityObjectHelper.FindObjectByType<PlayBrushSound>().StopBruSound();
		}
		
	}

	void OnTriggerExit(Collider cheekcol){
		UnityObjectHelper.FindObjectByType<PlayBrushSound>().StopBruSound();
	}

}
