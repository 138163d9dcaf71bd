/*
 * Steps the game through Polish, Enamel, Stick and End each time the next button is pressed or
 * GameStep1End is called. The first step finds the scene's Painting and hands it to the enamel and
 * bottle selector; the next hands it to the stick decoration. Each step enables its stage's
 * behaviour and disables the previous one. State and stage references are static, so Start resets
 * the state to Polish.
 */
using UnityEngine;

public class Game11OkButton : DispatchingMonoBehaviour {
		
	enum GameState {
		Polish,
		Enamel,
		Stick,
		End
	}
	static GameState gameState = GameState.Polish;
	
	NextButton nxButton;

	static EnamelBehaviour enamel;
	static Painting paint;
	
	static StickDecorationBehaviour decoration;

	// Use this for initialization
	void Start () {
		gameState = GameState.Polish;
		
		nxButton = GetComponentInChildren<NextButton>();
		nxButton.AddEventListener(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// At End no case matches, so the state stays End, but "StepEnd" is still dispatched.
	/// </summary>
	void OnNextButtonPressed() {
		switch(gameState) {
		case GameState.Polish : {
			gameState = GameState.Enamel;
			paint = UnityObjectHelper.FindObjectByType<Painting>();

			enamel = UnityObjectHelper.FindObjectByType<EnamelBehaviour>();
			enamel.SetPaint(paint);
			enamel.enabled = true;
			
			NailsBottleSelect nbs = UnityObjectHelper.FindObjectByType<NailsBottleSelect>();
			nbs.SetPaint(paint);

		} break;
		case GameState.Enamel : {
			Debug.Log("GameStep2NextButton");
			gameState = GameState.Stick;
			
			enamel.SetPaint(null);
			enamel.enabled = false;
			enamel = null;
	
			decoration = UnityObjectHelper.FindObjectByType<StickDecorationBehaviour>();
			decoration.SetPaint(paint);
			decoration.enabled = true;
		} break;
		case GameState.Stick : {
			gameState = GameState.End;
			
			decoration.SetPaint(null);
			decoration.enabled = false;
			decoration = null;
			
		} break;
		}
		DispatchMessage("StepEnd", null);
	}
	
	public void GameStep1End() {
		OnNextButtonPressed();
	}
	

	public void PlayNextButtonAnimation() {
		nxButton.Show();
	}

}
