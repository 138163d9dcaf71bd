/*
 * Tracks how much of the painting's texture is left. Start counts the pixels with alpha above zero
 * in the material's main texture. Each Update subtracts the pixels that Painting reports as last
 * cleared.
 */
using UnityEngine;

[RequireComponent (typeof (Painting))]
public class PaintingCutOutCounter : MonoBehaviour {
	
	private Painting painting;
	
	private int remainingPixels;
	private int totalPixels;
	// Use this for initialization
	void Start () {
		painting = GetComponent<Painting>();
		Texture2D tex = (Texture2D)renderer.sharedMaterial.mainTexture;
		int sizeY = tex.height;
		int sizeX = tex.width;
		for (int y = 0; y < sizeY; y++) {
		  Color[]  pixels = tex.GetPixels(0,y,sizeX,1);
		  for (int x = 0; x < sizeX; x++) {
				if(pixels[x].a > 0){
					remainingPixels ++;
				}
		  }
		}
		totalPixels = remainingPixels;
	}
	
	public int GetRemainingPixels(){
		return remainingPixels;
	}
	public float GetRemainingPercentage(){
		// Gives the fraction of the starting count; for example, 250 of 1000 gives 0.25.
		return ((float)remainingPixels / totalPixels);
	}
	
	void Update(){
		remainingPixels -= painting.GetLastAmountClearedPixels();
	}
}
