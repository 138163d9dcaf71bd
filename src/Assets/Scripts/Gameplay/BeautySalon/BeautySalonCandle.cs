/*
 * Starts each child animated sprite at a random frame of its first clip so the sprites do not
 * animate in unison.
 */
using UnityEngine;

public class BeautySalonCandle : MonoBehaviour
{
	private void Start()
	{
		tk2dAnimatedSprite[] sprites = GetComponentsInChildren<tk2dAnimatedSprite>();
		foreach (tk2dAnimatedSprite sprite in sprites)
		{
			int frames = sprite.anim.clips[0].frames.Length;
			sprite.PlayFromFrame(Mathf2.BetterRandomInt(0, frames - 1));
		}
	}

	private void Update()
	{

	}
}
