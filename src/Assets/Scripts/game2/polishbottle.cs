using UnityEngine;

public class polishbottle : MonoBehaviour {
    const float MaxDragDistance = 0.18f;
	
	ColorControl colorControl;
	
	// customized polish
	public Texture2D Stamp;
	
	Vector3 startPosition;
	// if the bottle has been touched
	bool outOfBottle;
	
	// all polishbottle list
	polishbottle[] pbottles;
	
	PaintingCutOutCounter counter;
	
	// decide whether move back
	bool painted;
	
	//whether drag in the bottle its self
	bool draginBottle;

	AudioSource selectBottleSound;
	
	// Use this for initialization
	void Start () {
		colorControl = UnityObjectHelper.FindObjectByType<ColorControl>();		
		startPosition = transform.localPosition;
		outOfBottle = false;
		draginBottle = true;
		painted = false;
        GetComponentInChildren<stickhead>().AddEventListener(gameObject);

		selectBottleSound = transform.Find("selectBottleSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	// navigated in the bottle
	void OnTriggerEnter(Collider col)
	{
		if (col.name == gameObject.name + "bottle")
		{
			draginBottle = true;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if (col.name == gameObject.name + "bottle"){
			draginBottle = false;
		}
	}
	
	// on touch
	void OnTouch(){
		Debug.Log ("polishbottleOnTouch");	
	}

// on drag
	void OnDrag(){
		if (!outOfBottle) {
			Vector3 aimDir = transform.localPosition - startPosition;
            aimDir.y = 0f;
		    aimDir.x = Mathf.Max(0f, aimDir.x);
		    transform.localPosition = startPosition + aimDir;
		    if (aimDir.magnitude >= MaxDragDistance) {
		        // Telling all the other bottles that we're back
		        pbottles = UnityObjectHelper.FindObjectsByType<polishbottle>();
		        foreach (polishbottle pb in pbottles) {
		            if (pb != this && pb.getStatus())
		            {
		                pb.MoveBackToBottle();                        
		            }
		        }
                
		        colorControl.setColor(this, Stamp);
		        outOfBottle = true;
				selectBottleSound.Play();
			}
		}
	}

	// move back
	public void MoveBackToBottle(){
		transform.localPosition = startPosition;
		outOfBottle = false;
	}

	public bool getStatus()
	{
		return outOfBottle;
	}

	// drag end
	void OnDragEnd(){
		Debug.Log ("DragEnd");
		
		if (painted)
		{
			Game2Step2 game2Step2 = UnityObjectHelper.FindObjectByType<Game2Step2>();
			game2Step2.showButton();
		}

		if (draginBottle){
			MoveBackToBottle();
		}					
	}

	public void setPainted()
	{
		painted = true;
	}

	void CanPlayCleanSound(bool on)
	{
		Debug.Log("CanPlayCleanSound:"+ on);
		colorControl.CanPlayCleanSound(on);
	}
}
