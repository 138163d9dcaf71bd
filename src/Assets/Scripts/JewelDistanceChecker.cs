/*
 * Holds a JewelLocation2 reference paired with a float deltaDistance value.
 */
using UnityEngine;

public class JewelDistanceChecker
{
	public JewelLocation2 location;
	public float deltaDistance;
}
