/*
 * Lets the child named contentcontainer be dragged along one axis and then glide on. A touch begun
 * over this object's collider enters Dragging, where Update moves the container by the pointer's
 * world delta and MeasureSpeed records its velocity. Release switches to RollingOut, where that
 * speed decays; while the container's edge sits inside this object's collider bounds, the speed is
 * instead replaced by a pull back to that edge.
 */
using UnityEngine;

public class SwipeContainer : DispatchingMonoBehaviour
{
	private State state;
	private float speed;
	private GameObject container;
	private Vector3 dragOffset;
	private Vector3 lastPosition;
	private Vector3 lastWorldMouse;
	
	
	public float distanceBeforeDrag = 0.1f;
	public float deceleration = 1.5f;
	public bool isVertical =true;
	public float endZoneSpeedPerc = 0.25f;
	public float endZoneRollBackEase = 0.2f;
	
	private enum State{
		InActive,
		Dragging,
		RollingOut,
		Centering
	}
	
	
	// Use this for initialization
	void Start ()
	{
		container = transform.Find("contentcontainer").gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(state){
			
		case State.InActive:
			break;
		case State.Dragging:
			Vector3 curMouse = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			curMouse.z = container.transform.position.z;
			// dragOffset keeps the touch-start gap between pointer and container, so only pointer
			// motion moves the container and it never jumps to the pointer.
			Vector3 rawDelta = (curMouse + dragOffset) - lastWorldMouse;
			if(IsOutOfBounds()){
				// With 0.25, a 0.4 pointer move past an end shifts the container only 0.1.
				rawDelta *= endZoneSpeedPerc;
			}
			
			if(isVertical){
				container.transform.position += new Vector3(0,rawDelta.y,0);
			}else{
				container.transform.position += new Vector3(rawDelta.x,0,0);
			}
			
			lastWorldMouse = curMouse+dragOffset;
			MeasureSpeed();
			break;
		case State.RollingOut:
			float correction = 0;
			if(IsOutOfBounds(out correction)){
				// Covers a fixed share of the gap each frame: a gap of -0.5, ease 0.2 and 0.02 s
				// frames give speed -5, which is a -0.1 step.
				speed = correction/Time.deltaTime*endZoneRollBackEase;
			}else{
				// With deceleration 1.5, a release speed of 3 units per second reaches zero after
				// 2 seconds.
				speed = Mathf.MoveTowards(speed,0,deceleration*Time.deltaTime);
			}
			if(isVertical){
				container.transform.position += new Vector3(0,speed*Time.deltaTime,0);
			}else{
				container.transform.position += new Vector3(speed*Time.deltaTime,0,0);
			}
			break;
		}
	}
	
	public bool IsSwiping(){
		return state == State.Dragging;
	}
	
	/// <summary>
	/// Without doRollOut, motion continues only to ease back inside the bounds.
	/// </summary>
	public void StopSwiping(bool doRollOut){
		if(doRollOut){
			state = State.RollingOut;
		}else{
			if(IsOutOfBounds()){
				state = State.RollingOut;
			}else{
				state = State.InActive;
			}
		}
	}
	
	#region UnityInputDetector

	void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		bool doHit = false;
		foreach (RaycastHit hit in hits)
		{
			if (hit.transform == this.transform)
			{
				doHit = true;
			}
		}
		if (doHit)
		{
			iTween.Stop(container.gameObject);
			DispatchMessage("SwipeStarted", this);
			Vector3 curMouse = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			curMouse.z = container.transform.position.z;
			dragOffset = container.transform.position - curMouse;
			lastWorldMouse = curMouse + dragOffset;
			lastPosition = container.transform.position;
			state = State.Dragging;
		}
	}
	
	void OnCenteringUpdate(){
		
	}
	
	void OnCenteringComplete(){
		state = State.InActive;
	}

	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if(state == State.Dragging){
			state = State.RollingOut;
			DispatchMessage("SwipeEnded",this);
		}
	}
	
	#endregion
	
	
	private bool IsOutOfBounds(){
		float correction=0;
		return IsOutOfBounds(out correction);
	}
	
	/// <summary>
	/// The low edge is tested first: the container is out when its low edge is above this
	/// collider's low edge, or its high edge is below this collider's high edge. Correction is the
	/// signed move that realigns that edge, e.g. master min 0 and container min 0.5 give -0.5.
	/// </summary>
	private bool IsOutOfBounds(out float correction){
		Bounds master = collider.bounds;
		Bounds cont = container.collider.bounds;
		bool outOfBounds = false;
		if(isVertical){
			if(cont.min.y > master.min.y){
				outOfBounds = true;
				correction = master.min.y - cont.min.y;
			}else if(cont.max.y < master.max.y){
				outOfBounds = true;
				correction = master.max.y - cont.max.y;
			}else{
				correction = 0;
			}
		}else{
			if(cont.min.x > master.min.x){
				outOfBounds = true;
				correction = master.min.x - cont.min.x;
			}else if(cont.max.x < master.max.x){
				outOfBounds = true;
				correction = master.max.x - cont.max.x;
			}else{
				correction = 0;
			}
		}
		return outOfBounds;
	}
	
	/// <summary>
	/// Frame displacement over deltaTime: a 0.05 move in 0.02 s gives 2.5 units per second, the
	/// speed RollingOut starts from.
	/// </summary>
	private void MeasureSpeed(){
		Vector3 deltaPos = container.transform.position - lastPosition;
		if(isVertical){	
			speed = deltaPos.y/Time.deltaTime;
		}else{
			speed = deltaPos.x/Time.deltaTime;	
		}
		lastPosition = container.transform.position;
	}
}
