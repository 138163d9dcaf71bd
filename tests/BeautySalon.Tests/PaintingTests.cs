/*
 * Tests the Painting component on a 4 x 4 world-unit quad showing a 40 x 40 texture, seen by an
 * orthographic camera 10 units back. The quad spans -2 to 2, so a world coordinate p maps to texel
 * floor((p + 2) * 10): x -1 is texel 10 and x 0 is texel 20. The painting is driven by DrawingTest
 * following the mouse, by EnamelBehaviour following a tip transform, or directly through
 * StickerControl. Each test reads the painted texture from the renderer's material and checks that
 * the source texture is left as it was.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Painting: the drawing test (job 53), and its rules for clearing and restoring through the game's callers.
public class PaintingTests
{
	static readonly Color Red = new Color(1f, 0f, 0f, 1f);

	static void Start ()
	{
		// Each run gets a fresh temp file for PlayerPrefs, so saved values don't carry over
		// between tests.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_PATH", Path.GetTempFileName());
		Engine.Reset();
		GameObject cam = new GameObject("camera");
		// The MainCamera tag lets Camera.main find this camera, which MouseAt uses to turn world
		// points into screen points.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>().orthographic = true;
	}

	/// <summary>
	/// Sets each texel to color(x, y), so the tests can describe textures as formulas.
	/// </summary>
	static Texture2D Filled (string name, int width, int height, Func<int, int, Color> color)
	{
		Texture2D tex = new Texture2D(width, height) { name = name };
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
				tex.SetPixel(x, y, color(x, y));
		return tex;
	}

	// A 4x4 world-unit quad at the origin showing a 40x40 texture: one texel is 0.1 wide, texel (0,0) at (-2,-2).
	static Painting Canvas (GameObject parent, Texture2D texture, Texture2D stamp)
	{
		GameObject go = new GameObject("canvas");
		if (parent != null)
			go.transform.parent = parent.transform;
		// Only the bounds are set: 4 x 4 with no depth, centred at the origin.
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(4f, 4f, 0f)) };
		Material material = new Material(Shader.Find("Unlit/Transparent"));
		material.mainTexture = texture;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		Painting painting = go.AddComponent<Painting>();
		painting.stamp = stamp;
		return painting;
	}

	static Texture2D Painted (Painting painting) { return (Texture2D)painting.renderer.material.mainTexture; }

	static void MouseAt (Vector3 world, bool pressed) { Engine.SetMouse(Camera.main.WorldToScreenPoint(world), pressed); }

	[Fact]
	public void DrawingTestPaintsWhereTheMouseGoes ()
	{
		Start();
		Texture2D white = Filled("white", 40, 40, (x, y) => Color.white);
		GameObject drawing = new GameObject("drawingtest");
		drawing.AddComponent<DrawingTest>();
		Painting painting = Canvas(drawing, white, Filled("red", 4, 4, (x, y) => Red));

		MouseAt(new Vector3(-1f, 0f, 0f), false);
		Engine.Frame();
		Texture2D tex = Painted(painting);
		// Painting works on a new texture, not on the one given to the material.
		Assert.NotSame(white, tex);
		// x -1 and y 0 map to texel (10, 20). Texel (20, 20) is not reached yet, and (10, 30) is 1
		// unit up.
		Assert.Equal(Red, tex.GetPixel(10, 20));
		Assert.Equal(Color.white, tex.GetPixel(20, 20));
		Assert.Equal(Color.white, tex.GetPixel(10, 30));

		// the stroke follows the mouse and fills the way between
		MouseAt(new Vector3(1f, 0f, 0f), false);
		Engine.Frame();
		// The stroke from x -1 to 1 fills texels 10 to 30 along row 20; x 1.5 (texel 35) lies
		// beyond it.
		Assert.Equal(Red, tex.GetPixel(20, 20));
		Assert.Equal(Red, tex.GetPixel(30, 20));
		Assert.Equal(Color.white, tex.GetPixel(20, 30));
		Assert.Equal(Color.white, tex.GetPixel(35, 20));
		Assert.Equal(Color.white, white.GetPixel(20, 20));
		// 4 units over 40 texels gives 0.1.
		Assert.Equal(0.1f, painting.GetPixelSize(), 4);

		// a disabled painting leaves its texture alone
		painting.enabled = false;
		MouseAt(new Vector3(1f, 1.5f, 0f), false);
		Engine.Frame();
		Assert.Equal(Color.white, tex.GetPixel(30, 35));
	}

	[Fact]
	public void ErasingIsCountedByTheCutOutCounter ()
	{
		Start();
		// opaque left half, transparent right half
		Texture2D mask = Filled("mask", 40, 40, (x, y) => new Color(1f, 1f, 1f, x < 20 ? 1f : 0f));
		// a brush with a soft rim: the rim only halves the alpha
		Texture2D brush = Filled("brush", 4, 4, (x, y) => new Color(0f, 0f, 0f, x % 3 == 0 || y % 3 == 0 ? 0.5f : 1f));
		GameObject drawing = new GameObject("drawingtest");
		drawing.AddComponent<DrawingTest>();
		Painting painting = Canvas(drawing, mask, brush);
		painting.modifyAlpha = true;
		PaintingCutOutCounter counter = painting.gameObject.AddComponent<PaintingCutOutCounter>();

		// The stroke runs from x -1.5 to 1.5, that is texels 5 to 35 on row 20, crossing the
		// opaque half and going into the transparent one.
		MouseAt(new Vector3(-1.5f, 0f, 0f), false);
		Engine.Frame();
		MouseAt(new Vector3(1.5f, 0f, 0f), false);
		Engine.Frame();
		drawing.GetComponent<DrawingTest>().enabled = false;
		Engine.Frame();

		Texture2D tex = Painted(painting);
		int opaque = CountOpaque(tex);
		// Erasing removes between 10 and 100 of the 800 opaque texels.
		Assert.InRange(opaque, 700, 790);
		Assert.Equal(opaque, counter.GetRemainingPixels());
		// The percentage is the remaining count over the 800 texels that were opaque at the start.
		Assert.Equal(opaque / 800f, counter.GetRemainingPercentage(), 4);
		Assert.Equal(0f, tex.GetPixel(5, 20).a);
		Assert.Equal(1f, tex.GetPixel(5, 30).a);
		// The transparent half is unchanged by erasing.
		Assert.Equal(new Color(1f, 1f, 1f, 0f), tex.GetPixel(30, 20));
	}

	static int CountOpaque (Texture2D tex)
	{
		int n = 0;
		foreach (Color c in tex.GetPixels())
			if (c.a > 0f)
				n++;
		return n;
	}

	[Fact]
	public void EnamelCleanModeRestoresTheOriginalPixels ()
	{
		Start();
		// Colour changes with x and y, so every texel differs; from x 30 on the alpha is 0.
		Texture2D nails = Filled("nails", 40, 40, (x, y) => new Color(x / 40f, y / 40f, 0.5f, x < 30 ? 1f : 0f));
		Color[] original = nails.GetPixels();
		Painting painting = Canvas(null, nails, null);

		GameObject enamelGo = new GameObject("enamel");
		EnamelBehaviour enamel = enamelGo.AddComponent<EnamelBehaviour>();
		new GameObject("WipeColorSound").transform.parent = enamelGo.transform;
		enamelGo.transform.Find("WipeColorSound").gameObject.AddComponent<AudioSource>();
		GameObject clean = new GameObject("Clean");
		clean.transform.parent = enamelGo.transform;
		GameObject brush = new GameObject("brush");
		brush.transform.parent = clean.transform;
		GameObject top = new GameObject("TopPoint");
		top.transform.parent = brush.transform;
		top.AddComponent<TopPointTrigger>();
		GameObject tip = new GameObject("tip");
		Engine.Frame();

		// what Game11OkButton and NailsBottleSelect do when the polish is chosen
		enamel.SetPaint(painting);
		enamel.enabled = true;
		enamelGo.SendMessage("SetPaintPoint", tip.transform);
		enamelGo.SendMessage("ActiveCleanMode", false);
		enamelGo.SendMessage("NailsBottomSelected", Filled("pink", 3, 3, (x, y) => new Color(1f, 0.4f, 0.7f, 1f)));

		// The tip moves in 0.36 steps from (-1.8, -1.8) to (1.8, 1.8), which is texels (2, 2) to
		// (38, 38) along the diagonal.
		tip.transform.position = new Vector3(-1.8f, -1.8f, 0f);
		MouseAt(Vector3.zero, true);
		Engine.Frame();
		for (int i = 1; i <= 10; i++) {
			tip.transform.position = new Vector3(-1.8f + i * 0.36f, -1.8f + i * 0.36f, 0f);
			Engine.Frame();
		}
		Texture2D tex = Painted(painting);
		Assert.Equal(new Color(1f, 0.4f, 0.7f, 1f), tex.GetPixel(20, 20));
		// Polish also covers (35, 35), where the source is transparent.
		Assert.Equal(new Color(1f, 0.4f, 0.7f, 1f), tex.GetPixel(35, 35));
		// (5, 20) is off the diagonal and keeps its source colour.
		Assert.Equal(original[20 * 40 + 5], tex.GetPixel(5, 20));

		// the clear bottle wipes back along the same way
		enamelGo.SendMessage("ActiveCleanMode", true);
		for (int i = 10; i >= 0; i--) {
			tip.transform.position = new Vector3(-1.8f + i * 0.36f, -1.8f + i * 0.36f, 0f);
			Engine.Frame();
		}
		// Wiping back along the same path restores every texel, and the source texture never
		// changed.
		Assert.Equal(original, tex.GetPixels());
		Assert.Equal(original, nails.GetPixels());
	}

	[Fact]
	public void StickerControlStampsTheStickerCentredOnThePoint ()
	{
		Start();
		Painting painting = Canvas(null, Filled("white", 40, 40, (x, y) => Color.white), null);
		GameObject controlGo = new GameObject("stickercontrol");
		StickerControl control = controlGo.AddComponent<StickerControl>();
		new GameObject("stickSound").transform.parent = controlGo.transform;
		controlGo.transform.Find("stickSound").gameObject.AddComponent<AudioSource>();
		Engine.Frame();

		Color blue = new Color(0f, 0f, 1f, 1f);
		// a 4x4 sticker whose lower left pixel is transparent
		control.setSticker(new System.Collections.Generic.List<Texture2D> { Filled("star", 4, 4, (x, y) => x + y == 0 ? Color.clear : blue) });
		// The centred 4 x 4 sticker at texel 20 covers texels 18 to 21 in both directions.
		control.paintImage(Vector3.zero);
		Texture2D tex = Painted(painting);
		Assert.Equal(blue, tex.GetPixel(20, 20));
		Assert.Equal(blue, tex.GetPixel(21, 21));
		// (18, 18) gets the sticker's clear corner and stays white; its neighbour (19, 18) is
		// blue.
		Assert.Equal(Color.white, tex.GetPixel(18, 18));
		Assert.Equal(blue, tex.GetPixel(19, 18));
		// Texels 17 and 22 fall just outside the sticker.
		Assert.Equal(Color.white, tex.GetPixel(17, 20));
		Assert.Equal(Color.white, tex.GetPixel(22, 20));
	}
}
