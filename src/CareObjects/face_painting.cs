using UnityEngine;

public class FacePaintingObjects
{
	public GameObject mask;
}
