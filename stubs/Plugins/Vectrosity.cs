// Replaces Vectrosity (Starscene Software), the line-drawing library, its pre-3.0 API (VectorLine and the static
// Vector class). Own code written from the game's callers: a line keeps its points, colours, width and texture
// scale, and a draw records the points drawn; nothing is rendered.
using UnityEngine;

public enum LineType { Continuous, Discrete }

public enum Joins { Fill, Weld, None }

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	public Color[] lineColors;
	public Material material;
	public float lineWidth;
	public float textureScale;
	// The points as they were when the line was last drawn (null until drawn).
	public Vector3[] drawnPoints;

	public VectorLine (string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins) {
		this.name = name;
		points3 = points;
		this.material = material;
		lineWidth = width;
	}

	public void Resize (Vector3[] newPoints) {
		points3 = newPoints;
	}
}

public static class Vector
{
	public static void DestroyLine (ref VectorLine line) {
		line = null;
	}

	public static void SetTextureScale (VectorLine line, float textureScale) {
		line.textureScale = textureScale;
	}

	public static void DrawLine3D (VectorLine line) {
		line.drawnPoints = (Vector3[])line.points3.Clone ();
	}
}
