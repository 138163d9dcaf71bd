using UnityEngine;

public class BlushObjects
{
	public GameObject leftCheek;
	public GameObject rightCheek;
	
}
