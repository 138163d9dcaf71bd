using UnityEngine;

/* Marks a step of a minigame for the GameStepManager: steps run in id order, each seen through
 * the camera on this object. The step script beside it receives PrepareStep and StartStep. */
[RequireComponent(typeof(Camera))]
public class GameStepInfo : MonoBehaviour {
	
	public int id;
	public bool doTransition;
}
