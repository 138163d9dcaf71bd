using System.Collections.Generic;
using UnityEngine;
public class UnityInputDetectorTouch{
	public int fingerId;
	public Vector2 position;
	public UnityInputDetectorBehaviour source;
}

/// <summary>
/// Monobehaviour class to add touch support to a script. Each UnityInputDetectorBehaviour registers itself on Awake(),
/// and the first instance performs the position calculations on each frame update.
/// 
/// Use function names OnTouch, OnTouchRelease, OnTouchAndRelease (require other scripts to have the first called), OnTouchAnywhere and OnTouchReleaseAnywhere to get called back with
/// a UnityInputDetectorTouch object.
/// 
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour 
{
	public bool detectMove = false; //Enable this if you need move functionality
	private static  UnityInputDetectorBehaviour lastTouchedDetector; //Who was the last guy to be touched?
	/// <summary>
	/// Shared by all instances: the first Update of a frame sets it and LateUpdate clears it, so
	/// input is processed once per frame.
	/// </summary>
	static bool processed = false; //Make sure we aren't executing twice
	static  List<UnityInputDetectorBehaviour> instances = new List<UnityInputDetectorBehaviour>(); //List of everyone's instances
	static  Dictionary<UnityInputDetectorBehaviour,List<GameObject>> lookup = new Dictionary<UnityInputDetectorBehaviour, List<GameObject>>(); //Don't want two instances on a single object, so make some lists.
	static Vector3 lastMousePosition = new Vector3();
	static  bool mouseDown = false;
	static  Camera exclusiveCamera;
	
	
	void Awake()
	{
		instances.Add(this);

		lookup[this] = new List<GameObject>(); //Initiate an array of gameobjects to send messages to
		lookup[this].Add(gameObject); //Add our gameobject to the array
		
	}
	
	public static void SetExclusiveCamera(Camera camera){
		exclusiveCamera = camera;
	}
	
	
	/// <summary>
	/// Resets the shared mouse state, so a button held while any instance is disabled is forgotten
	/// until the next press.
	/// </summary>
	void OnDisable()
	{
		mouseDown = false;
		lastMousePosition = new Vector3();
	}
	
	void Update()
	{
		if(processed)//Just use the first instance to do our processing
			return;
		
		processed = true;
			
		//Here we replace any touches we can't directly detect with, well, mouse clicks and movements.
		bool mouseDetected = false;
		TouchPhase mousePhase = TouchPhase.Began;
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) //Don't do this in android or iphone, it will possibly arrive later than the other touches
		{
			if(Input.GetMouseButtonDown(0))
			{
				mouseDetected = true;
				mouseDown = true;
				lastMousePosition = Input.mousePosition;
				mousePhase = TouchPhase.Began;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				mouseDetected = true;
				mouseDown = false;
				mousePhase = TouchPhase.Ended;
			}
			else if(mouseDown) //Here we check if the mouse moved
			{
				mouseDetected = true;
				
				if(Input.mousePosition != lastMousePosition)
				{
					lastMousePosition = Input.mousePosition;
					mousePhase = TouchPhase.Moved;
				}
				else
				{
					mousePhase = TouchPhase.Stationary;
				}
			}
		}
		
		foreach(Touch touch in Input.touches)
		{//Process actual touches on android and iPhone
			processTouchAt(touch.position,touch.phase,touch.fingerId);
		}
		if(mouseDetected)
		{
			// The mouse reports fingerId 0, the same id as the first real touch.
			processTouchAt(new Vector2(Input.mousePosition.x,Input.mousePosition.y),mousePhase,0);
		}
	}
	
	/// <summary>
	/// Sorts by descending depth so the frontmost camera is raycast first.
	/// </summary>
	int SortCamera(Camera a, Camera b)
	{
		if(a.depth > b.depth)
			return -1;
		if(a.depth == b.depth)
			return 0;
		return 1;
	}
	
	bool RayCastCameras(Vector3 position, out RaycastHit info)
	{
		//Take a position onscreen and send a raycast using all the cameras in our scene.
		
		RaycastHit hit;
		Ray ray;
		// An exclusive camera, when set, replaces all scene cameras.
		Camera[] allCameras = FindObjectsOfType(typeof(Camera)) as Camera[];
		
		List<Camera> cameras;
		if(exclusiveCamera != null)
		{
			cameras = new List<Camera>();
			cameras.Add(exclusiveCamera);
		}
		else
		{
			cameras = new List<Camera>(allCameras);
		}
		
		cameras.Sort(SortCamera);
		foreach(Camera camera in cameras)
		{
			if(camera.enabled)
			{
				ray = camera.ScreenPointToRay(position);
				// The first enabled camera that hits anything wins, even if the object hit has no
				// detector.
				if(Physics.Raycast(ray, out hit))
				{
					info = hit;
					return true;
				}
			}
		}
		info = new RaycastHit();
		return false;
	}
	
	void processTouchAt(Vector2 position, TouchPhase phase, int index)
	{
		if(phase == TouchPhase.Stationary)//Check if this is a stationary event (No point in checking it)
		{
			return;
		}
		if(phase == TouchPhase.Canceled)//Cancelled touches are ignored
		{
			return;
		}
		
		//Localized variable to see if we ended
		bool end = (phase == TouchPhase.Ended);
		bool began = (phase == TouchPhase.Began);
		
		//See if anyone wants to know if our touches are moving anywhere - we will send events to them
		bool anyMoveReceives = false;
		foreach(UnityInputDetectorBehaviour un in instances)
		{
			if(un.detectMove)
			{
				anyMoveReceives = true;
			}
		}
		
		// Moves and stationary events are dropped before the raycast when no instance asks for
		// moves.
		if(!end && !began && !anyMoveReceives)
		{//No point in continuing if there are not move listeners.
			return;
		}
		
		
		RaycastHit hit = new RaycastHit();
		bool hitSomething = RayCastCameras(position, out hit);
		
		//See if an object was collided with
		UnityInputDetectorBehaviour uInput=null;
		if(hitSomething)
		{
			
			Collider collider = hit.collider;
			GameObject go = collider.gameObject;
			// Only a detector on the hit collider's own object is found, not on a parent.
			uInput = go.GetComponent<UnityInputDetectorBehaviour>();
		}
		
		UnityInputDetectorTouch inputTouch = new UnityInputDetectorTouch();
		string functionToCall = string.Empty;
		
		if(uInput != null)
		{
			//Wtih uinput, broadcast certains message, for each instance in our list, unless it doesn't want moves
			if((uInput.detectMove || end || began) && uInput && uInput.enabled)
			{
				
				bool touchedAndReleased = false;
				
				
				//Select which event to send, and which array list to send to
				if(began)
				{
					functionToCall = "OnTouch";
					lastTouchedDetector = uInput;
				}
				else if(end)
				{
					// lastTouchedDetector is one shared field, so a press by another finger
					// replaces it and OnTouchAndRelease is not sent.
					if(lastTouchedDetector == uInput)
					{
						touchedAndReleased =true;
					}
					lastTouchedDetector = null;
					functionToCall = "OnTouchRelease";
				}
				else
				{
					functionToCall = "OnTouchMove";
				}
				
				List<GameObject> gameObjects = lookup[uInput];
			
				//Prepare our data
				inputTouch.fingerId = index;
				inputTouch.position = position;
				inputTouch.source = uInput;
	
				
				for(int i=0;i<gameObjects.Count;i++) //Loop through the list of objects to send messages to
				{
					// Null entries are skipped here but only removed by the anywhere loops below.
					if(gameObjects[i] == null)
						continue;
					gameObjects[i].SendMessage(functionToCall,inputTouch,SendMessageOptions.DontRequireReceiver);
				
					//If the touch origin matches the release origin, plan to send all the messages
					if(touchedAndReleased){
						gameObjects[i].SendMessage("OnTouchAndRelease",inputTouch,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		
		//Send a ANYWHERE ! version of the event :)
		if(began || end) {
			if(began) functionToCall = "OnTouchAnywhere"; else functionToCall="OnTouchReleaseAnywhere";
			// Anywhere events go to every registered instance, hit or not. source is only set when
			// a detector was hit and is null otherwise.
			for(int i=0;i<instances.Count;i++){
				List<GameObject> gameObjects = lookup[instances[i]];
				inputTouch.fingerId = index;
				inputTouch.position = position;
				//Handle destroyed ones
				for(int k=gameObjects.Count,j=0;j<k;j++)
				{
					
					//Remove any deleted objects
					if(gameObjects[j] == null)
					{
						// Decrementing j and k keeps the index on the element that moved into this
						// slot.
						gameObjects.RemoveAt(j);
						j--;
						k--;
						continue;
					}

					gameObjects[j].SendMessage(functionToCall,inputTouch,SendMessageOptions.DontRequireReceiver);
					
				}
			}
		}
		else//Sending TOUCH ANYWHERE MOVE MESSAGE DIUDE
		{		
			inputTouch.fingerId = index;
			inputTouch.position = position;
			functionToCall = "OnTouchMoveAnywhere";
		
			for(int instanceI = 0; instanceI<instances.Count; instanceI++)
			{
				if(instances[instanceI].detectMove)//Only if they want move transfers!
				{
					List<GameObject> gameObjects = lookup[instances[instanceI]];
					for(int k=gameObjects.Count,j=0;j<k;j++)
					{
						
						//Remove any deleted objects
						if(gameObjects[j] == null)
						{
							gameObjects.RemoveAt(j);
							j--;
							k--;
							continue;
						}
						gameObjects[j].SendMessage(functionToCall,inputTouch,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	
	void LateUpdate()
	{
		processed = false;
	}
	
	public void addExternalListener(GameObject go)
	{
		lookup[this].Add(go);
	}
	
	public void removeExternalListener(GameObject go)
	{
		lookup[this].Remove(go);
	}
	
	void OnDestroy()
	{
		instances.Remove(this);
		lookup.Remove(this);
	}
}
