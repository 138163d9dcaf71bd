using UnityEngine;
using System.Collections.Generic;

/* Keeps the textures of 2D Toolkit sprite collections loaded while this object lives.
 * The art here is blank: a load records the collection once and logs it. */
public class tk2dTextureLoader : MonoBehaviour {
	
	private List<tk2dSpriteCollectionData> loaded = new List<tk2dSpriteCollectionData>();
	
	public void AddLoad (tk2dSpriteCollectionData collection) {
		if (loaded.Contains(collection)) return;
		loaded.Add(collection);
		Debug.Log("tk2dTextureLoader: loaded " + collection.spriteCollectionName);
	}
}
