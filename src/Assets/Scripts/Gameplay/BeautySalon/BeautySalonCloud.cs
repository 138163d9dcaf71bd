/*
 * Moves the object to a random height between its child markers min and max, which are read once
 * at Start. Each time the animation ends, it picks a new height and plays the animation again.
 */
using UnityEngine;

public class BeautySalonCloud : MonoBehaviour
{
	private float minY;
	private float maxY;

	private void Start()
	{
		minY = transform.Find("min").position.y;
		maxY = transform.Find("max").position.y;

		RePosition();
	}

	private void Update()
	{
		if (!animation.isPlaying)
		{
			RePosition();
			animation.Play();
		}
	}

	private void RePosition()
	{
		float randomY = Random.Range(minY, maxY);
		transform.position = Vector3Helper.ModifyY(transform.position, randomY);
	}
}
