/*
 * Labels itself with its minigame type and fits its box collider to the text mesh. A touch starts
 * a three-second timer that dispatches OnGameSelectButtonSpecialSequence if it runs out. Releasing
 * cancels any pending timer and dispatches OnGameSelectButtonPressed.
 */
using UnityEngine;

public class GameSelectButton : DispatchingMonoBehaviour {
	
	public MinigameType gameType;
	
	private bool isLoading = false;
	
	void Start () {
		
		var textMesh = GetComponent<tk2dTextMesh>();
		textMesh.text = gameType.ToString();
		textMesh.maxChars = textMesh.text.Length;
		textMesh.Commit();
		
		var bounds = GetComponent<MeshFilter>().sharedMesh.bounds;
		
		((BoxCollider)collider).center = bounds.center;
		((BoxCollider)collider).extents = bounds.extents;
	}
	
	void Update () {
	
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		
		Invoke("SpecialCheck", 3f);
		
	}
	
	private void SpecialCheck(){
		DispatchMessage("OnGameSelectButtonSpecialSequence", gameType);
	}
	
	private void OnTouchAndRelease(UnityInputDetectorTouch touch){
		
		CancelInvoke();
		
		DispatchMessage("OnGameSelectButtonPressed", gameType);
		
	}
}
