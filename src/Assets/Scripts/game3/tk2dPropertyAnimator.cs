using UnityEngine;

/* Lets an animation or tween drive the colour of the 2D Toolkit sprite on this object. */
public class tk2dPropertyAnimator : MonoBehaviour {
	
	public Color color {
		set { GetComponent<tk2dSprite>().color = value; }
	}
}
