/*
 * Drives the face-painting and shoe-ordering minigames with simulated touches and timed frame
 * advances, building each scene's objects by hand before the minigame loads it. For face painting,
 * FaceScene builds the step object with the children and fields the step reads. StartFacePainting
 * loads that scene with a bear head and returns the head's mask Painting. The tests then read mask
 * texels through At, which maps a world point onto the texture by the renderer's bounds. For shoe
 * ordering, ShoeScene builds two pairs of places and four shoes linked to their partners, which
 * DropShoe and DragShoe move by press, move and release.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestKit;

// Minigame 9 (face painting, jobs 40-44) and minigame 10 (shoe ordering, job 45), started as the salon starts them.
public class Minigame9And10Tests
{
	// ---- Minigame 9: face painting ----

	static readonly Color Red = new Color(1f, 0f, 0f, 1f), Blue = new Color(0f, 0f, 1f, 1f), Yellow = new Color(1f, 1f, 0f, 1f);

	/// <summary>
	/// Fills every texel of a Brush(size) texture with one colour, which gives a solid size-by-size
	/// square; the swatches use 4, the sticker uses 6 and 4.
	/// </summary>
	static Texture2D Stamp (Color color, int size)
	{
		Texture2D tex = Brush(size);
		for (int y = 0; y < size; y++)
			for (int x = 0; x < size; x++)
				tex.SetPixel(x, y, color);
		return tex;
	}

	// A swatch in the console (z 1): detector, box, sprite; its handle and paint point both at its tip.
	static void Swatch (GameObject console, string name, float x, Texture2D stamp, bool eraser)
	{
		GameObject go = Child(console, name, new Vector3(x, 0f, 0f));
		go.AddComponent<UnityInputDetectorBehaviour>();
		Box(go, new Vector3(0.12f, 0.3f, 0.2f));
		Sprite(Child(go, "Sprite"), name);
		Child(go, "handleposition", new Vector3(0f, 0.12f, 0f));
		Child(go, "paintpoint", new Vector3(0f, 0.12f, 0f));
		ColorSwatch swatch = go.AddComponent<ColorSwatch>();
		swatch.stamp = stamp;
		swatch.isEraser = eraser;
	}

	/// <summary>
	/// Gives the object a detector, a 0.15 box and a sprite on itself, and returns it so the caller
	/// can add the button's own component.
	/// </summary>
	static GameObject Button (GameObject parent, string name, float x)
	{
		GameObject go = Child(parent, name, new Vector3(x, 0f, 0f));
		go.AddComponent<UnityInputDetectorBehaviour>();
		Box(go, new Vector3(0.15f, 0.15f, 0.2f));
		Sprite(go, name);
		return go;
	}

	// "step0" with what FacePaintingStep1 looks up; the head goes to animalcontainer (its mask: 1 x 1 around (0, 0.1)).
	static void FaceScene ()
	{
		FacePaintingStep1 step = Step<FacePaintingStep1>(0, 0f);
		GameObject go = step.gameObject;
		foreach (string s in new[] { "selectPaintSound", "selectStickerSound", "dragBarSound", "doneSound", "lampShowSound", "lampSound" })
			Set(step, s, Sound(Child(go, "sounds/" + s)));
		Set(step, "unlitSprites", new List<tk2dSprite>());
		Child(go, "discolight/left").AddComponent<ParticleEmitter>();
		Child(go, "discolight/right").AddComponent<ParticleEmitter>();
		GameObject lamp = Child(go, "lamp", new Vector3(1f, 0.6f, 1f));
		Anim(lamp, Clip("lampin", 1f, mode: WrapMode.ClampForever));
		Sprite(Child(lamp, "lightOffSprite"), "lampoff");
		Sprite(Child(lamp, "lightOnSprite"), "lampon");
		Anim(Button(lamp, "lightbutton", 0f), Clip("lightswitchpull", 0.5f));
		GameObject ball = Child(go, "discoball", new Vector3(0f, 0.9f, 1f));
		Anim(ball, Clip("discoballin", 1f, "OnIn", 0.9f));
		AnimatedSprite(Child(ball, "sprite"), "spin");
		ball.AddComponent<DiscoBall>();
		Anim(Child(go, "animalcontainer", new Vector3(0f, -0.7f, 2f)), Clip("dance", 1f, mode: WrapMode.Loop));
		// The names are set here because the tests look these objects up as "nextbutton" and
		// "endparticles/stars".
		NextButton(go, new Vector3(1.1f, -0.6f, 1f)).gameObject.name = "nextbutton";
		EndParticles(go, new Vector3(0f, 0f, 1f)).gameObject.name = "endparticles";
		// The swatches sit 0.25 apart from x -1.1 on the left and the two buttons at 0.6 and 0.85
		// on the right, so each one has its own box to tap.
		GameObject console = Child(go, "console", new Vector3(0f, -0.85f, 1f));
		Anim(console, Clip("consolein", 1f));
		Swatch(console, "red", -1.1f, Stamp(Red, 4), false);
		Swatch(console, "blue", -0.85f, Stamp(Blue, 4), false);
		Swatch(console, "eraser", -0.6f, Stamp(Color.white, 4), true);
		// The eraser button's brush is 8 texels wide, twice the swatches' 4, and the eraser test
		// depends on that width.
		Button(console, "eraserbutton", 0.6f).AddComponent<FacePaintingEraserButton>().stamp = Brush(8);
		GameObject sticker = Button(console, "sticker", 0.85f);
		// A gravity-free Rigidbody plus Drag lets the sticker be pulled onto the face without
		// falling; it has two stamps, sizes 6 and 4.
		sticker.AddComponent<Rigidbody>().useGravity = false;
		sticker.AddComponent<FacePaintingStickerButton>().stamps = new List<Texture2D> { Stamp(Yellow, 6), Stamp(Yellow, 4) };
		sticker.AddComponent<Drag>();
		console.AddComponent<FacePaintingConsole>();
		GameObject side = Child(go, "sideconsole", new Vector3(1f, 0f, 1f));
		Anim(side, Clip("sideconsolein", 1f));
		side.AddComponent<FacePaintingConsole>();
	}

	// The game as the salon's face-paint button starts it, with the music the loader chooses.
	static Painting StartFacePainting ()
	{
		Begin();
		// The supplier is registered before the minigame loads, so GetLastSuppliedClipname reports
		// the clip chosen for this scene.
		MusicManager.SetClipNameSupplier(BeautySalonMusicSupplier.SupplyMusicClipForScene);
		Head(AnimalType.Bear);
		Minigame(MinigameType.MiniGame9FacePainting, AnimalType.Bear, Gender.Female, FaceScene);
		// The mask comes from the current head, not from step0, because Head creates the head
		// outside the built scene.
		return AnimalHead.GetCurrentHead().GetFacePaintingObjects().mask.GetComponent<Painting>();
	}

	static GameObject Part (string path) { return GameObject.Find("step0/" + path); }

	static Texture2D Pixels (Painting mask) { return (Texture2D)mask.renderer.material.mainTexture; }

	/// <summary>
	/// Takes the fraction of the bounds at the point and scales it by the texture size, floored.
	/// Example: on the 1 x 1 mask around (0, 0.1), the point (0, 0.1) is at fraction 0.5, 0.5,
	/// which gives the centre texel.
	/// </summary>
	static Color At (Painting mask, float x, float y)
	{
		Bounds b = mask.renderer.bounds;
		Texture2D tex = Pixels(mask);
		return tex.GetPixel(Mathf.FloorToInt((x - b.min.x) / b.size.x * tex.width), Mathf.FloorToInt((y - b.min.y) / b.size.y * tex.height));
	}

	// Pulls the swatch up out of the console, paints from one point to the other and lets it go back.
	static void PaintWith (string swatch, Vector3 from, Vector3 to)
	{
		// Lifts the swatch 0.3 above its slot, moves to the start, then goes to the end in 10
		// moves so the stroke covers the way between; the last second gives it time to go back.
		Vector3 at = Part("console/" + swatch).transform.position;
		Press(at);
		MoveTo(at + new Vector3(0f, 0.3f, 0f), 2);
		MoveTo(from, 5);
		MoveTo(to, 10);
		Release();
		Engine.Seconds(1f);
	}

	[Fact]
	public void SwatchesPulledUpPaintTheirColoursOnTheMaskAndTheLampComesIn ()
	{
		Painting mask = StartFacePainting();
		Assert.True(mask.enabled);
		// Before any paint, the centre of the mask is white with alpha 0.
		Assert.Equal(new Color(1f, 1f, 1f, 0f), At(mask, 0f, 0.1f));

		PaintWith("red", new Vector3(-0.4f, 0.1f, 1f), new Vector3(0.4f, 0.1f, 1f));
		PaintWith("blue", new Vector3(-0.4f, -0.2f, 1f), new Vector3(0.4f, -0.2f, 1f));
		foreach (float x in new[] { -0.3f, 0f, 0.3f }) {
			Assert.Equal(Red, At(mask, x, 0.1f));
			Assert.Equal(Blue, At(mask, x, -0.2f));
		}
		// y 0.45 lies above both strokes, so its alpha must still be 0; this checks that the
		// stroke width is bounded.
		Assert.Equal(0f, At(mask, 0f, 0.45f).a);
		Assert.True(Part("lamp").animation.isPlaying);
	}

	[Fact]
	public void AStickerDraggedOntoTheFaceIsStampedThereAndAgainWhereverTheFingerLifts ()
	{
		Painting mask = StartFacePainting();
		GameObject sticker = Part("console/sticker");
		Vector3 home = sticker.transform.position;
		Press(home);
		MoveTo(new Vector3(-0.25f, 0.1f, 1f), 5);
		// While dragged over the face the sticker is shrunk to 0.3; after release it is back home
		// at scale 1.
		Assert.Equal(new Vector3(0.3f, 0.3f, 0.3f), sticker.transform.localScale);
		Release();
		Assert.Equal(Yellow, At(mask, -0.25f, 0.1f));
		Near(home, sticker.transform.position);
		Assert.Equal(Vector3.one, sticker.transform.localScale);
		Assert.True(Part("sounds/selectStickerSound").audio.isPlaying);

		// still selected: a tap on the face stamps there (the stamp's corner at the finger)
		Assert.Equal(0f, At(mask, 0.27f, 0.12f).a);
		Tap(new Vector3(0.25f, 0.1f, 1f));
		// (0.27, 0.12) is 0.02 right of and above the tap, inside the stamp whose corner is at the
		// finger.
		Assert.Equal(Yellow, At(mask, 0.27f, 0.12f));
	}

	[Fact]
	public void TheEraserButtonsBrushRestoresWhatWasPainted ()
	{
		Painting mask = StartFacePainting();
		// A copy of the unpainted texels, compared in full after erasing.
		Color[] original = Pixels(mask).GetPixels();
		// a tapped swatch stays popped out and paints where the finger goes
		Tap(Part("console/red"));
		// The diagonal from (-0.3, 0.2) to (0.3, 0) crosses y 0.1 at x 0, where red is then
		// expected.
		Drag(new Vector3(-0.3f, 0.2f, 1f), new Vector3(0.3f, 0f, 1f), 8);
		Assert.Equal(Red, At(mask, 0f, 0.1f));

		Tap(Part("console/eraser"));
		Tap(Part("console/eraserbutton"));
		// Tapping the button replaces the mask's stamp with the button's own 8-texel brush.
		Assert.Same(Part("console/eraserbutton").GetComponent<FacePaintingEraserButton>().stamp, mask.stamp);
		// two texels off the painted line: only the button's wide brush covers all of it
		Drag(new Vector3(-0.3f, 0.26f, 1f), new Vector3(0.3f, 0.06f, 1f), 8);
		Assert.Equal(original, Pixels(mask).GetPixels());
	}

	static bool Emitting (string path) { return Part(path).GetComponent<ParticleEmitter>().emit; }

	/// <summary>
	/// The red swatch sprite's red channel shows the console light: 1 when lit, 0.4 during the
	/// disco.
	/// </summary>
	static float Light () { return Part("console/red/Sprite").GetComponent<tk2dSprite>().color.r; }

	[Fact]
	public void TheLightSwitchStartsTheDiscoAndTheLightComesBackAfterEightSeconds ()
	{
		Painting mask = StartFacePainting();
		// The clip name is kept so the test can check the game music is still there after the
		// disco.
		string gameMusic = BeautySalonMusicSupplier.GetLastSuppliedClipname();
		Assert.NotNull(GameObject.Find(gameMusic));
		Assert.False(Part("nextbutton").GetComponent<NextButton>().IsShown());

		Tap(Part("lamp/lightbutton"));
		Assert.True(Part("sounds/lampSound").audio.isPlaying);
		Assert.True(Part("lamp/lightbutton").animation.IsPlaying("lightswitchpull"));
		Engine.Seconds(1f);
		Assert.Equal(0.4f, Light(), 3);
		Assert.True(Part("lamp/lightOnSprite").renderer.enabled);
		Assert.False(Part("lamp/lightOffSprite").renderer.enabled);
		Assert.True(Emitting("discolight/left") && Emitting("discolight/right"));
		Assert.True(Part("discoball").animation.isPlaying);
		Assert.True(Part("animalcontainer").animation.IsPlaying("dance"));
		// The mask is fully opaque during the disco and drops back to alpha 0.5 when it ends.
		Assert.Equal(1f, mask.renderer.material.color.a, 3);
		Assert.NotNull(GameObject.Find("dancing music 1"));
		// the console is away: a swatch can't be picked up
		Tap(Part("console/red"));
		Assert.False(Part("sounds/selectPaintSound").audio.isPlaying);

		// With the earlier second the disco still runs at 7.5 s and has stopped by 8.1 s after the
		// tap.
		Engine.Seconds(6.5f);
		Assert.True(Emitting("discolight/left"));
		Assert.False(Part("nextbutton").GetComponent<NextButton>().IsShown());
		Engine.Seconds(0.6f);
		Assert.False(Emitting("discolight/left") || Emitting("discolight/right"));
		Assert.False(Part("animalcontainer").animation.isPlaying);
		Assert.NotNull(GameObject.Find(gameMusic));
		Assert.True(Part("nextbutton").animation.IsPlaying("nextbuttonanimation"));
		Engine.Seconds(1f);
		Assert.Equal(1f, Light(), 3);
		Assert.Equal(0.5f, mask.renderer.material.color.a, 3);
	}

	[Fact]
	public void NextAfterTheFirstDiscoEndsTheGameWithParticlesThenTheSalon ()
	{
		StartFacePainting();
		// pulled twice: the light comes back at once, and stays; the animal blinks again
		Tap(Part("lamp/lightbutton"));
		Engine.Seconds(1f);
		Tap(Part("lamp/lightbutton"));
		Transform closed = AnimalHead.GetCurrentHead().transform.Find("head/eyes/left/closed");
		bool blinked = false;
		// 330 frames give the animal time to blink at least once after the second pull.
		for (int i = 0; i < 330; i++, Engine.Frame())
			blinked |= closed.lossyScale.x > 0f;
		Assert.True(blinked);
		// No log line may report a method that couldn't be called.
		Assert.DoesNotContain(Engine.Log, l => l.Contains("couldn't be called"));
		Assert.Equal(1f, Light(), 3);
		Assert.False(Emitting("discolight/left"));
		Assert.True(Part("nextbutton").GetComponent<NextButton>().IsShown());

		// The tap goes to the next button's Sprite1 child.
		Tap(Part("nextbutton/Sprite1"));
		Assert.True(Emitting("endparticles/stars"));
		Assert.True(Part("sounds/doneSound").audio.isPlaying);
		Assert.True(Emitting("discolight/left"));
		Assert.False(Part("lamp/lightbutton").collider.enabled);
		// The salon is loaded between 3.9 and 4.1 s after the next tap.
		Engine.Seconds(3.9f);
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		Engine.Seconds(0.2f);
		Assert.Contains("salon", Engine.LoadedScenes);
	}

	// Picking a sticker puts a popped-out swatch back; picking a swatch deselects the sticker.
	[Fact]
	public void StickerAndSwatchTakeTurns ()
	{
		Painting mask = StartFacePainting();
		Tap(Part("console/red"));
		// Dragging the sticker to (-0.3, 0.3) stamps there, and the sticker stays selected while
		// red goes back to the console.
		Drag(Part("console/sticker").transform.position, new Vector3(-0.3f, 0.3f, 1f));
		// With the sticker selected, the line paints nothing at (0, 0); only the stamp at the lift
		// point (0.3, 0) shows, with its corner at the finger.
		Drag(new Vector3(-0.3f, 0f, 1f), new Vector3(0.3f, 0f, 1f));
		Assert.Equal(0f, At(mask, 0f, 0f).a);
		Assert.Equal(Yellow, At(mask, 0.32f, 0.02f));

		// Tapping red again deselects the sticker: the whole line is red, up to its end and 0.02
		// beside it, with no yellow stamp.
		Tap(Part("console/red"));
		Drag(new Vector3(-0.3f, -0.2f, 1f), new Vector3(0.3f, -0.2f, 1f));
		Assert.Equal(Red, At(mask, 0f, -0.2f));
		Assert.Equal(Red, At(mask, 0.3f, -0.2f));
		Assert.Equal(Red, At(mask, 0.32f, -0.18f));
	}

	// ---- Minigame 10: shoe ordering ----

	// A shoe at z 1: detector, box, rigidbody without gravity, PhysicDrag, its shake clip and the children Shoe looks up.
	static Shoe NewShoe (string name, ShoeTypes type, ShoeSide side, Vector3 position)
	{
		// Passing null as the parent makes the shoe a root object, found by its bare name.
		GameObject go = Child(null, name, position);
		go.AddComponent<UnityInputDetectorBehaviour>();
		Box(go, new Vector3(0.15f, 0.15f, 0.2f));
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<PhysicDrag>();
		Anim(go, Clip("ShakeAnimation", 1f));
		Shoe shoe = go.AddComponent<Shoe>();
		shoe.shoeType = type;
		shoe.shoeSide = side;
		shoe.canBeControlled = true;
		shoe.shoePickupSound = Sound(Child(go, "PickupSound"));
		// The small capsule 0.05 in front of the shoe, with ShoeCollider on it, is a second
		// collider separate from the box.
		CapsuleCollider inner = Child(go, "ShoeCollider", new Vector3(0f, 0f, 0.05f)).AddComponent<CapsuleCollider>();
		inner.radius = 0.03f;
		inner.height = 0.06f;
		inner.gameObject.AddComponent<ShoeCollider>();
		Sound(Child(go, "WrongShoeSound"));
		Child(go, "PickupPosition", new Vector3(0f, 0f, -0.1f));
		Child(go, "ShoePlacedPosition");
		Sprite(Child(go, "sprite"), type.ToString());
		Child(go, "sparkle").AddComponent<ParticleEmitter>().gameObject.AddComponent<SmallSparkle>();
		return shoe;
	}

	// A pair of trigger places at (x +- 0.2, 0.5, 1) with CorrectShoeSound; the two places are connected.
	static void NewPair (string name, float x)
	{
		GameObject go = Child(null, name, new Vector3(x, 0.5f, 1f));
		go.AddComponent<ShoePlacePair>();
		Sound(Child(go, "CorrectShoeSound"));
		// The two places are linked both ways, so either one can reach its partner.
		ShoePlace left = NewPlace(go, ShoeSide.Left, -0.2f), right = NewPlace(go, ShoeSide.Right, 0.2f);
		left.connectedShoePlace = right;
		right.connectedShoePlace = left;
	}

	static ShoePlace NewPlace (GameObject pair, ShoeSide side, float x)
	{
		GameObject go = Child(pair, side.ToString(), new Vector3(x, 0f, 0f));
		Box(go, new Vector3(0.2f, 0.2f, 0.2f), true);
		Anim(go, Clip("ShakeAnimation", 0.5f));
		ShoePlace place = go.AddComponent<ShoePlace>();
		place.shoeSide = side;
		return place;
	}

	// Two pairs of places above, four shoes below; each shoe knows its partner.
	static void ShoeScene ()
	{
		Step<ShoeOrderingStep1>(0, 0f);
		Sound(Child(null, "AnimalCheerSound"));
		EndParticles(null, new Vector3(0f, 0f, 1f));
		NewPair("pairA", -0.7f);
		NewPair("pairB", 0.7f);
		Shoe[] shoes = {
			NewShoe("sneakerL", ShoeTypes.Sneaker, ShoeSide.Left, new Vector3(-0.9f, -0.6f, 1f)),
			NewShoe("sneakerR", ShoeTypes.Sneaker, ShoeSide.Right, new Vector3(0.3f, -0.6f, 1f)),
			NewShoe("bootL", ShoeTypes.Boot, ShoeSide.Left, new Vector3(-0.3f, -0.6f, 1f)),
			NewShoe("bootR", ShoeTypes.Boot, ShoeSide.Right, new Vector3(0.9f, -0.6f, 1f)) };
		// i ^ 1 pairs index 0 with 1 and 2 with 3, so sneakerL and sneakerR, and bootL and bootR,
		// are partners; the array must keep partners next to each other.
		for (int i = 0; i < 4; i++)
			shoes[i].connectedShoe = shoes[i ^ 1];
	}

	/// <summary>
	/// The tolerance is 1e-4, tighter than SalonTests' 0.01, because the shoes are expected to
	/// settle exactly on their places.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " != " + actual); }

	static T Find<T> (string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	// Drags the shoe by its middle onto the point and lets go; the place sees it in the next frame.
	static void DropShoe (Shoe shoe, Vector3 to)
	{
		Press(shoe.transform.position);
		MoveTo(to, 20);
		Release();
		Engine.Frames(2);
	}

	// ... and waits until it has tweened in or back.
	static void DragShoe (Shoe shoe, Vector3 to)
	{
		DropShoe(shoe, to);
		// The 0.7 s covers the tween to the place or back home.
		Engine.Seconds(0.7f);
	}

	static Vector3 PlaceOf (string path) { return GameObject.Find(path).transform.position; }

	[Fact]
	public void ShoesFromTheShoePileArePairedOnTheirPlacesThenTheSalonLoads ()
	{
		Begin();
		Scenes.Register();
		Engine.RegisterScene("minigame10shoeordering", ShoeScene);
		// The private static showShoesNextTime is set by reflection, so the shoe pile appears when
		// the salon starts.
		typeof(BeautySalon).GetField("showShoesNextTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		BeautySalonLoader.LoadSalon();
		Engine.Frames(5);
		Tap(GameObject.Find("shoepile"));
		Engine.Frames(5);
		// The backbutton scene is loaded after each of the salon and the minigame.
		Assert.Equal(new[] { "loader", "salon", "backbutton", "minigame10shoeordering", "backbutton" }, Engine.LoadedScenes);
		Shoe sneakerL = Find<Shoe>("sneakerL"), sneakerR = Find<Shoe>("sneakerR"), bootL = Find<Shoe>("bootL");
		ShoePlace aRight = Find<ShoePlace>("pairA/Right");

		// a shoe dropped on an empty place stays there; the place takes its type, the partner shoe shakes
		DragShoe(sneakerL, PlaceOf("pairA/Right"));
		// Dropped on the right place of pairA, the left sneaker ends up on pairA/Left.
		Near(PlaceOf("pairA/Left"), sneakerL.transform.position);
		Assert.True(Find<ShoePlace>("pairA/Left").occupied);
		Assert.Equal(ShoeTypes.Sneaker, aRight.shoeType);
		Assert.True(sneakerR.animation.IsPlaying("ShakeAnimation"));

		// while the sneakers are half paired a boot can't be moved
		Vector3 bootAt = bootL.transform.position;
		DragShoe(bootL, PlaceOf("pairB/Left"));
		Near(bootAt, bootL.transform.position);

		// the other sneaker on a wrong place goes back; the third time the right place shakes
		Vector3 home = sneakerR.transform.position;
		// Three drops on the wrong place: only the third one shakes the right place, and each
		// sends the shoe home with the wrong-shoe sound.
		for (int i = 1; i <= 3; i++) {
			Assert.False(aRight.animation.IsPlaying("ShakeAnimation"));
			DropShoe(sneakerR, PlaceOf("pairB/Left"));
			Assert.Equal(i == 3, aRight.animation.IsPlaying("ShakeAnimation"));
			Engine.Seconds(0.7f);
			Near(home, sneakerR.transform.position);
			Assert.True(sneakerR.transform.Find("WrongShoeSound").audio.isPlaying);
		}
		// A rejected drop leaves the wrong place without a type.
		Assert.Equal(ShoeTypes.None, Find<ShoePlace>("pairB/Left").shoeType);

		DragShoe(sneakerR, PlaceOf("pairA/Right"));
		Near(PlaceOf("pairA/Right"), sneakerR.transform.position);
		Assert.True(GameObject.Find("pairA/CorrectShoeSound").audio.isPlaying);

		DragShoe(bootL, PlaceOf("pairB/Left"));
		DragShoe(Find<Shoe>("bootR"), PlaceOf("pairB/Right"));
		Assert.True(GameObject.Find("pairB/CorrectShoeSound").audio.isPlaying);
		Assert.True(GameObject.Find("AnimalCheerSound").audio.isPlaying);
		Assert.True(GameObject.Find("EndParticles/stars").GetComponent<ParticleEmitter>().emit);
		// Five scenes are loaded when the pair is done; 3 s later the salon is the sixth, at index
		// 5.
		Assert.Equal(5, Engine.LoadedScenes.Count);
		Engine.Seconds(3f);
		Assert.Equal("salon", Engine.LoadedScenes[5]);
	}

	// Touching a shoe of another type while a pair is half done counts a mistake; the third shakes the shoe that belongs.
	[Fact]
	public void ThreeTouchesOfALockedOutShoeShakeTheShoeThatCompletesThePair ()
	{
		Begin();
		Minigame(MinigameType.MiniGame10ShoeOrdering, AnimalType.Bear, Gender.Female, ShoeScene);
		Shoe sneakerR = Find<Shoe>("sneakerR");
		DragShoe(Find<Shoe>("sneakerL"), PlaceOf("pairA/Left"));
		Engine.Seconds(0.5f);
		for (int i = 1; i <= 3; i++) {
			Assert.False(sneakerR.animation.isPlaying);
			Tap(Find<Shoe>("bootR").gameObject);
		}
		Assert.True(sneakerR.animation.IsPlaying("ShakeAnimation"));
		// After the three taps bootR can no longer be dragged.
		Assert.False(Find<Shoe>("bootR").drag.enabled);
	}
}
