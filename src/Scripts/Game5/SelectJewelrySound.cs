/*
 * Plays sounds for a swipeable jewelry list and registers its object as a listener on the
 * SwipeContainer. While the mouse button is held, Update adds up absolute vertical movement into
 * distance, and release resets it to zero. SwipeEnded plays the scroll sound only if that total
 * passes a platform threshold.
 */
using UnityEngine;

public class SelectJewelrySound : MonoBehaviour {
	// Use this for initialization
	private AudioSource selectItemSound;
	private AudioSource fallBackSound;
	private AudioSource scroolSound;

	private bool touched;
	private float distance;
	void Start () {
		selectItemSound = transform.Find("selectItemSound").GetComponent<AudioSource>();
		fallBackSound = transform.Find("fallBackSound").GetComponent<AudioSource>();
		scroolSound = transform.Find("scroolSound").GetComponent<AudioSource>();
		GetComponent<SwipeContainer>().AddEventListener(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			touched = true;
		}
		if(Input.GetMouseButtonUp(0)){
			touched = false;
			distance = 0;
		}
		if(touched){
			// The editor sums mouse axis times frame time (threshold 0.5), while devices sum raw
			// touch deltas (threshold 15). For example, touch deltas of 5, -6 and 7 total 18,
			// which plays the sound. Other platforms never add to distance.
			if(Application.platform==RuntimePlatform.WindowsEditor){
				float vertical = Input.GetAxis("Mouse Y");
				distance+=Mathf.Abs(vertical)*Time.deltaTime;
			}
			else if(Application.platform==RuntimePlatform.IPhonePlayer||Application.platform == RuntimePlatform.Android){
				Vector2 touchDeltaPosition = Input.touches[0].deltaPosition;
				float verticalMove = touchDeltaPosition.y;
				distance+=Mathf.Abs(verticalMove);
			}
		}
		
	}
	
	public void PlaySelectItemSound (){
		selectItemSound.Play();
	}
	
	public void PlayFallBackSound (){
		fallBackSound.Play();
	}
	
	private void SwipeEnded()
	{
		if(Application.platform==RuntimePlatform.WindowsEditor){
			if(distance >0.5f){
				scroolSound.Play ();
			}
		}
		else if(Application.platform==RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			if(distance>15){
				scroolSound.Play ();
			}
		}
	}
}
