/*
 * Lets a mini game scene run by itself for testing. Awake creates a GameStepManager. On the first
 * Update after that, the tester sends OnPrepareSceneForTest and starts the manager at
 * startAtStep's id, or at 0 when startAtStep is not set.
 */
using UnityEngine;

public class MiniGameTester : DispatchingMonoBehaviour{
	private GameStepManager manager;
	public GameStepInfo startAtStep;
	
	private bool active;
	private bool initialized;
	public static bool allowTesters = true;
	
	void Awake(){
		MiniGameTester[] testers = FindObjectsOfType(typeof(MiniGameTester)) as MiniGameTester[];
		if(testers.Length > 1){
			Destroy(gameObject);
			return;
		}
		if(allowTesters){
			Debug.Log("MiniGameTester creating stepManager");
			active = true;
			GameObject manObj = new GameObject();
			manager = manObj.AddComponent<GameStepManager>();
		}else{
			Destroy(gameObject);
		}
	}
	
	void Start(){
	}
	
	void Update () {
		if(initialized)return;
		if(!active)return;
		DispatchMessage("OnPrepareSceneForTest");
		if(startAtStep != null){
			manager.Initialize((uint)startAtStep.id);
		}else{
			manager.Initialize(0);
		}
		initialized = true;
	}
}
