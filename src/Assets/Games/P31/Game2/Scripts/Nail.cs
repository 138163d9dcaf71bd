/*
 * Represents one nail that can be cut. A touch either moves the NailCutter to this nail's
 * cutPosition or, if the cutter is already there, plays its cut animation. CutTheNail drops the
 * fragment with a random physics push and reports to Game2Step1 so it can count down the nails.
 */
using UnityEngine;

public class Nail : MonoBehaviour {
	
	NailCutter nailCutter;
	bool isCutted;
	Vector3 cutterPosition;
	
	public int ID;

	Game2Step1 game2Step1;

	// Use this for initialization
	void Start () {
		isCutted = false;
		nailCutter = UnityObjectHelper.FindObjectByType<NailCutter>();
		game2Step1 = UnityObjectHelper.FindObjectByType<Game2Step1>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTouch()
	{
		if(!isCutted && nailCutter.getInPosition())
		{
			// Unity's Vector3 equality tolerates only tiny differences, so the cut plays only once
			// the cutter has fully reached this nail.
			if(nailCutter.transform.position == transform.FindChild("cutPosition").position)
			{
				isCutted = true;
				nailCutter.PlayCutAnimation();
			}
			else
			{
				nailCutter.MoveToPosition(this);
			}
		}

	}
	
	void OnTriggerEnter()
	{
	}
	
	public void CutTheNail()
	{
		// After a cut, the fragment is detached from this nail, so a second call finds no child,
		// logs, and does not count the nail twice.
		if(transform.FindChild("NailFragment") != null)
		{
			Rigidbody rigi = transform.FindChild("NailFragment").gameObject.rigidbody;
			
			DoRandomTorqueForce(rigi, 180, 45);
			
			transform.parent = null;
			isCutted = true;
			
			
			
			game2Step1.ReduceNailNumber();
		}
		else
		{
			Debug.Log("This Nail is cutted");
		}
	}
	
	void DoRandomTorqueForce(Rigidbody rigi,float maxForce, float maxRotation)
	{
		rigi.transform.parent = null;  
        rigi.isKinematic = false;
        rigi.useGravity = true;
        rigi.AddTorque(Random.onUnitSphere * maxForce);
        // The upward push is tilted by a random angle about Z; with maxRotation 45 and maxForce
        // 180, it is a 180-unit force up to 45° left or right of straight up.
        Quaternion deviation = Quaternion.AngleAxis(Random.Range(-maxRotation, maxRotation), Vector3.forward);
        rigi.AddForce(deviation * Vector3.up * maxForce);
	}
	
	public bool GetIsCutted()
	{
		return isCutted;
	}
}
