/*
 * Decorative bubble that fades in, drifts upward with a sideways push that slows to a stop, and
 * destroys itself when touched or after 6 to 9 seconds.
 */
using UnityEngine;

public class FlyBubble : MonoBehaviour
{	
	public float maxXFactor = 0.1f;
	
	private bool visible;
	private bool initialized;
	
	private tk2dSprite bubblesprite;

	private Vector3 direction;
	private Vector3 currentDirection;

	private float easing = 0.02f;
	public float deceleration = 0.05f;
	float speed = -0.08f;

	private bool enable = true;
    float ymove;
    float xmove;


    // Use this for initialization
    void Start () {
        initialized = true;
        bubblesprite = GetComponentInChildren<tk2dSprite>();
     
        // The starting sideways speed is random in either direction; ymove is the fixed upward
        // speed in units per second.
        speed = Random.Range(-0.1f, 0.1f);
        ymove = Random.Range(0.07f, 0.15f);
        direction = new Vector3(xmove, ymove, 0);

        currentDirection = Vector3.zero;

        ToggleVisible(enable);
        animation.Play("flybubbleappear");
        Invoke("DestroySelf", Random.Range(6f, 9f)); 
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (!enable)
	    {
	        return;
	    }
	    // xmove is never set, so it stays zero and speed eases to zero: from 0.1 with deceleration
	    // 0.05 per second, the sideways drift ends after about 2 seconds.
	    speed = Mathf.MoveTowards(speed, xmove, deceleration*Time.deltaTime);
        Debug.Log("speed"+ speed);
        transform.position += new Vector3(speed * Time.deltaTime, ymove * Time.deltaTime, 0f);
	}

	void ToggleVisible(bool _visible){
		if (!initialized){
			return;
		}

		visible = _visible;
		if (visible){
			bubblesprite.renderer.enabled = true;
		}
		else
		{
			bubblesprite.renderer.enabled = false;
		}
	}
	
	void AppearAnimationFinished()
	{
	    animation.Play("bubblefly");
	}

    void OnTouch(UnityInputDetectorTouch touch)
    {
        DestroySelf();
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
