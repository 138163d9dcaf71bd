using UnityEngine;

// Paints brush strokes into the texture of its renderer's material.
// The stamp is the brush: its alpha is the brush shape, its colour the paint.
// With modifyAlpha the brush cuts the texture's alpha away instead of painting colour.
public class Painting : MonoBehaviour {
	
	public Texture2D stamp;
	public bool modifyAlpha;
	
	private Texture2D texture;
	private Color[] originalPixels;
	private Vector3 lastPosition;
	private bool hasLastPosition;
	private int clearedPixels;
	
	void Start () {
		PrepareTexture();
	}
	
	// Paint into a copy, so the original pixels stay for restoring
	private void PrepareTexture() {
		if(texture != null)
			return;
		Texture2D source = (Texture2D)renderer.material.mainTexture;
		originalPixels = source.GetPixels();
		texture = new Texture2D(source.width, source.height);
		texture.SetPixels(originalPixels);
		texture.Apply();
		renderer.material.mainTexture = texture;
	}
	
	public void MoveTo(Vector3 worldPos) {
		lastPosition = worldPos;
		hasLastPosition = true;
	}
	
	public void LineTo(Vector3 worldPos) {
		StrokeTo(worldPos, false);
	}
	
	public void RestoreLineTo(Vector3 worldPos) {
		StrokeTo(worldPos, true);
	}
	
	public void RestorePaintAt(Vector3 worldPos) {
		MoveTo(worldPos);
		StrokeTo(worldPos, true);
	}
	
	// World size of one texel
	public float GetPixelSize() {
		PrepareTexture();
		return renderer.bounds.size.x / texture.width;
	}
	
	// Stamps the image with its lower left corner at worldPos
	public void ImageAt(Texture2D image, Vector3 worldPos) {
		PrepareTexture();
		Bounds bounds = renderer.bounds;
		int x = Mathf.RoundToInt((worldPos.x - bounds.min.x) / bounds.size.x * texture.width);
		int y = Mathf.RoundToInt((worldPos.y - bounds.min.y) / bounds.size.y * texture.height);
		Draw(image, x, y, false);
		texture.Apply();
	}
	
	// Pixels that went transparent since the last call
	public int GetLastAmountClearedPixels() {
		int cleared = clearedPixels;
		clearedPixels = 0;
		return cleared;
	}
	
	private void StrokeTo(Vector3 worldPos, bool restore) {
		PrepareTexture();
		if(!hasLastPosition)
			MoveTo(worldPos);
		
		Bounds bounds = renderer.bounds;
		float pixelSizeX = bounds.size.x / texture.width;
		float pixelSizeY = bounds.size.y / texture.height;
		// a stamp every quarter brush, at least every texel
		float spacing = Mathf.Max(stamp.width * pixelSizeX / 4f, pixelSizeX);
		Vector3 from = lastPosition;
		float distance = new Vector2(worldPos.x - from.x, worldPos.y - from.y).magnitude;
		int steps = Mathf.Max(1, Mathf.CeilToInt(distance / spacing));
		for(int i = 1; i <= steps; i++) {
			Vector3 p = Vector3.Lerp(from, worldPos, (float)i / steps);
			int x = Mathf.FloorToInt((p.x - bounds.min.x) / pixelSizeX) - stamp.width / 2;
			int y = Mathf.FloorToInt((p.y - bounds.min.y) / pixelSizeY) - stamp.height / 2;
			Draw(stamp, x, y, restore);
		}
		texture.Apply();
		MoveTo(worldPos);
	}
	
	private void Draw(Texture2D image, int startX, int startY, bool restore) {
		if(!enabled)
			return;
		Color[] imagePixels = image.GetPixels();
		for(int iy = 0; iy < image.height; iy++) {
			int y = startY + iy;
			if(y < 0 || y >= texture.height)
				continue;
			for(int ix = 0; ix < image.width; ix++) {
				int x = startX + ix;
				Color c = imagePixels[iy * image.width + ix];
				float a = c.a;
				if(x < 0 || x >= texture.width || a <= 0f)
					continue;
				Color old = texture.GetPixel(x, y);
				Color result;
				if(restore) {
					Color original = originalPixels[y * texture.width + x];
					result = a >= 1f ? original : Color.Lerp(old, original, a);
				} else if(modifyAlpha) {
					result = old;
					result.a = old.a * (1f - a);
				} else {
					// paint over
					result = c;
					result.a = a + old.a * (1f - a);
					if(result.a > 0f) {
						result.r = (c.r * a + old.r * old.a * (1f - a)) / result.a;
						result.g = (c.g * a + old.g * old.a * (1f - a)) / result.a;
						result.b = (c.b * a + old.b * old.a * (1f - a)) / result.a;
					}
				}
				// less than one step of an 8 bit alpha is transparent
				if(result.a < 1f / 255f)
					result.a = 0f;
				if(old.a > 0f && result.a == 0f)
					clearedPixels++;
				texture.SetPixel(x, y, result);
			}
		}
	}
}
