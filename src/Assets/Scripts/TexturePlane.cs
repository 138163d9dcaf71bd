using UnityEngine;

/* A textured plane whose colour (tint and alpha) is its material's colour. */
public class TexturePlane : MonoBehaviour {
	
	public Color color {
		get { return renderer.material.color; }
		set { renderer.material.color = value; }
	}
}
