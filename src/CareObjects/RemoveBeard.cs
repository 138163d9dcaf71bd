using UnityEngine;
using System.Collections.Generic;

public class BeardShavingObjects
{
	public List<Collider> shavecolliders;
	public List<Collider> faceColliders;
	public GameObject beard;
	public GameObject foam;
}
