using UnityEngine;
using System.Collections.Generic;

public class FacialMaskObjects
{
	public List<Collider> maskcolliders;
	public List<Collider> cucumbercolliders;
	public List<tk2dSprite> blackeyes;

}
