using UnityEngine;
using System.Collections.Generic;

public class JewelryObjects
{
	public List<Collider> jewelcolliders;
	public GameObject necklace;
}
