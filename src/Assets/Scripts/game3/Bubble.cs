/*
 * Soap bubble that plays clip 0 to appear and clip 1 to pop, then 0.7 s later turns off its
 * collider and shrinks to zero.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{	
	private tk2dAnimatedSprite animSprite;

	private bool isRemoved;

	public int layer = 2;

	void Start ()
	{
	    gameObject.layer = layer;
	    animSprite = GetComponentInChildren<tk2dAnimatedSprite>();
	}

	void Update ()
	{
	}

    public void Appear()
	{
    	// Appear may run on a fresh clone before Start, so fetch the sprite here.
    	if (animSprite == null)
        {
	        animSprite = GetComponentInChildren<tk2dAnimatedSprite>();
    	}
	    animSprite.Play(0);
	}

	public void Disappear()
	{
		if (isRemoved) {
			return;			
		}
        animSprite.Play(1);
        Invoke("DestroySelf", 0.7f);
		isRemoved = true;
	}
    
    void DestroySelf()
    {
        collider.enabled = false;
        transform.localScale = Vector3.zero;
    }
    
}
