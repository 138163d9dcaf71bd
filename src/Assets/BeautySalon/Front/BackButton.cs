/*
 * Handles the back control for touch and the Escape key. In the salon scene it loads the intro;
 * anywhere else it loads the salon. Input is skipped while a load is running. In the salon the
 * button starts hidden and returns after 1.2 seconds.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	
	private bool touched;
	private tk2dSprite sprite;
	
	void Start () {
		
		sprite = GetComponentInChildren<tk2dSprite>();
		
		if (Loader.GetCurrentScene() == "salon"){
			Disable();
			Invoke("Enable", 1.2f);
		}
		
		
	}
		
	void OnTouch(UnityInputDetectorTouch touch){
		
		if (touched) return;
		if (Loader.IsLoading()) return;
		
		// touched is never reset, so only the first accepted touch starts a load, while Escape can
		// fire again.
		touched = true;
		
		if (Loader.GetCurrentScene() == "salon")
			BeautySalonLoader.LoadIntro();
		else
			BeautySalonLoader.LoadSalon();
		
	}
	
	void Enable(){
		animation.Play();
		collider.enabled = true;
	}
	
	void Disable(){
		sprite.renderer.enabled = false;
		collider.enabled = false;
	}
	
	void LateUpdate(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (Loader.IsLoading()) return;
			if (Loader.GetCurrentScene() == "salon")
				BeautySalonLoader.LoadIntro();
			else
				BeautySalonLoader.LoadSalon();
		}
			
	}
	
	
	
}
