/*
 * Plays minigame 11 through the game's own three step scripts. Play registers the foot resource
 * for an animal, then starts the minigame with a scene builder that creates steps 0, 1 and 2 with
 * x arguments 0, 10 and 20. The tests drive a simulated pointer with TestKit's Press, MoveTo and
 * Release. Helpers steer a held tool's point onto a nail, rub, paint with a bottle's brush or drop
 * a decoration. Results are read from each nail's dirt alpha, texels of the nail canvas, playing
 * sounds, positions and the main camera. Filed shortcuts step 1 so later tests begin at step 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestKit;

// Minigame 11, foot nails (jobs 47-49): file the dirt off the toenails, polish them, stick decorations on them,
// played as the salon starts it (BeautySalonLoader.LoadGameForAnimal) through the game's three steps.
public class Minigame11Tests
{
	// Hears the end of a PhysicDrag (nothing in the game listens to it).
	class DragEnds : MonoBehaviour
	{
		/// <summary>
		/// Counts OnDragEnd messages; the filing test expects exactly one for its single release.
		/// </summary>
		public int count;
		void OnDragEnd () { count++; }
	}

	/// <summary>
	/// These are opaque pure colours, so texels stamped with them compare exactly with
	/// Assert.Equal.
	/// </summary>
	static readonly Color Red = new Color(1f, 0f, 0f, 1f), Blue = new Color(0f, 0f, 1f, 1f);
	static readonly Color Yellow = new Color(1f, 1f, 0f, 1f), Magenta = new Color(1f, 0f, 1f, 1f);

	// ---- the scene "minigame11footnails" and the foot prefab ----

	// The foot "prefabs/foot/<type>": two nails (FootTrigger with a dirt sprite, sparkle and sound) and the
	// nail polish canvas (Painting over 1.2 x 0.6, 48 x 24 white texels) above its bottommarker.
	static void Foot (AnimalType type)
	{
		Asset("prefabs/foot/" + type.ToString().ToLower(), go => {
			AnimalFoot foot = go.AddComponent<AnimalFoot>();
			foot.animalType = type;
			foreach (string f in new[] { "amazedSounds", "curiousSound", "happySounds", "satisfiedSounds", "gotSounds" })
				Set(foot, f, new[] { Sound(Child(go, "sounds/" + f + "1")), Sound(Child(go, "sounds/" + f + "2")) });
			Child(go, "bottommarker", new Vector3(0f, -0.5f, 0f));
			for (int i = 1; i <= 2; i++)
			{
				// Nails sit at local x -0.3 and 0.3, 0.2 up. The filing test expects the left nail
				// at (-0.3, 0.3, 2), so the foot's root lands at (0, 0.1, 2).
				GameObject nail = Child(go, "nail" + i, new Vector3(i == 1 ? -0.3f : 0.3f, 0.2f, 0f));
				// The box is 4.5 deep. Around a nail at z = 2 it spans z -0.25 to 4.25, which
				// covers tools held at z = 1.
				Box(nail, new Vector3(0.3f, 0.3f, 4.5f), true);
				Sprite(Child(nail, "dirt"), "dirt");
				Child(nail, "sparkle").AddComponent<ParticleEmitter>().gameObject.AddComponent<SmallSparkle>();
				Sound(Child(nail, "SparkleSound"));
				nail.AddComponent<FootTrigger>();
			}
			GameObject canvas = Child(go, "nails", new Vector3(0f, 0.2f, -0.1f));
			// 48 x 24 texels over 1.2 x 0.6 units gives 40 texels per unit, so a 4-texel stamp
			// covers 0.1 units.
			TexturedPlane(canvas, 48, 24, Color.white, new Vector2(1.2f, 0.6f));
			canvas.AddComponent<Painting>();
		});
	}

	static Texture2D Stamp (Color color)
	{
		Texture2D tex = Brush(4);
		// Every texel is overwritten, so the stamp is a solid square of one colour whatever Brush
		// drew.
		Color[] pixels = tex.GetPixels();
		for (int i = 0; i < pixels.Length; i++)
			pixels[i] = color;
		tex.SetPixels(pixels);
		return tex;
	}

	static void StepParts (GameObject step, bool sparkle)
	{
		Child(step, "animalmarker", new Vector3(0f, -0.4f, 2f));
		// Game11OkButton goes on the okbutton object, the parent of the NextButton that the tests
		// find with GetComponentInChildren.
		NextButton(Child(step, "okbutton", new Vector3(1f, 0.75f, 1f)), Vector3.zero).transform.parent.gameObject.AddComponent<Game11OkButton>();
		// Step 3 gets no ScreenSparkle or EndSound; it ends through its end sequence instead.
		if (!sparkle)
			return;
		Child(step, "ScreenSparkle").AddComponent<ParticleEmitter>().gameObject.AddComponent<ScreenSparkle>();
		Sound(Child(step, "EndSound"));
	}

	// A nail polish bottle: the bottle (trigger, behind) and its brush (Drag, then PhysicDrag once out) with its tip.
	static void Bottle (GameObject parent, string name, float x, Color color, bool clean)
	{
		GameObject bottle = Child(parent, name, new Vector3(x, -0.7f, 1f));
		BoxCollider inside = Box(bottle, new Vector3(0.2f, 0.4f, 0.2f), true);
		// With its centre moved back 0.3, the 0.2-deep bottle box spans local z 0.2 to 0.4. That
		// keeps it clear of the brush box at -0.1 to 0.1.
		inside.center = new Vector3(0f, 0f, 0.3f);
		GameObject brush = Child(bottle, "brush");
		Rigidbody body = brush.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		Box(brush, new Vector3(0.1f, 0.3f, 0.2f));
		brush.AddComponent<Drag>();
		brush.AddComponent<PhysicDrag>();
		GameObject top = Child(brush, "TopPoint", new Vector3(0f, 0.15f, 0f));
		Box(top, new Vector3(0.04f, 0.04f, 0.2f), true);
		// The clean flag is set on both the tip trigger and NailsBottleSelect. The Clean bottle's
		// brush is expected to wipe back to white.
		top.AddComponent<TopPointTrigger>().isClean = clean;
		Sound(Child(brush, "TopOutSound"));
		NailsBottleSelect select = brush.AddComponent<NailsBottleSelect>();
		select.tex = Stamp(color);
		select.isCleanMode = clean;
		select.bottleCollider = inside;
		// The "topout" point is 0.4 above the bottle. A short tap on the brush is expected to move
		// it exactly there.
		select.topOutPoint = Child(bottle, "topout", new Vector3(0f, 0.4f, 0f)).transform;
	}

	// A decoration in the panel: dragged by Drag; its trigger child (behind the touch box) feels the nails.
	static void Decoration (GameObject parent, string name, float x, Color color)
	{
		GameObject go = Child(parent, name, new Vector3(x, -0.7f, 1f));
		Box(go, new Vector3(0.2f, 0.2f, 0.2f));
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<Drag>();
		go.AddComponent<StickDecorationSelect>().texs = new List<Texture2D> { Stamp(color) };
		GameObject trigger = Child(go, "trigger");
		// The trigger spans local z 0.2 to 0.3, just behind the 0.2-deep touch box.
		Box(trigger, new Vector3(0.1f, 0.1f, 0.1f), true).center = new Vector3(0f, 0f, 0.25f);
		trigger.AddComponent<DecorationTrigger>();
	}

	static void Scene (AnimalType type)
	{
		GameObject step1 = Step<Game11Step1>(0, 0f).gameObject;
		StepParts(step1, true);
		PandaHand hand = PandaHand(step1, new Vector3(-0.9f, -0.6f, 1f));
		GameObject file = Child(step1, "file", new Vector3(0f, -0.8f, 1f));
		Rigidbody body = file.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		Box(file, new Vector3(0.3f, 0.1f, 0.2f));
		file.AddComponent<PhysicDrag>();
		Sound(Child(file, "TakeHandSound"));
		GameObject tip = Child(file, "tip", new Vector3(0.15f, 0f, 0f));
		Box(tip, new Vector3(0.05f, 0.05f, 0.2f), true);
		tip.AddComponent<ParticleEmitter>();
		tip.AddComponent<FileNailsTouch>();
		tip.AddComponent<NailsEmitterBehaviour>();
		// Linking the panda hand makes the file start under the hand's "anchor", as the filing
		// test checks.
		file.AddComponent<FileNailsBehaviour>().pandaHand = hand;
		// The file is expected to end at this point, within 0.001, 3.1 s after the last nail.
		Child(step1, "NailCutterOutPosition", new Vector3(1.6f, -0.8f, 1f));
		Sound(Child(step1, "NailFileSound"));

		GameObject step2 = Step<Game11Step2>(1, 10f).gameObject;
		StepParts(step2, true);
		GameObject bottles = Child(step2, "NailsBottles");
		Anim(bottles, Clip("nailsbottles", 1f));
		Bottle(bottles, "red", -0.8f, Red, false);
		Bottle(bottles, "blue", -0.4f, Blue, false);
		GameObject enamel = Child(step2, "enamel");
		Sound(Child(enamel, "WipeColorSound"));
		Bottle(enamel, "Clean", 0.8f, Color.white, true);
		enamel.AddComponent<EnamelBehaviour>();

		GameObject step3 = Step<Game11Step3>(2, 20f).gameObject;
		StepParts(step3, false);
		GameObject panel = Child(step3, "panel");
		Anim(panel, Clip("panelbar", 0.5f));
		Sound(Child(panel, "PanelBarSound"));
		Sound(Child(panel, "stickSound"));
		panel.AddComponent<StickDecorationBehaviour>();
		Decoration(step3, "star", -0.8f, Yellow);
		Decoration(step3, "heart", -0.4f, Magenta);
		GameObject end = Child(step3, "EndSequence2");
		Anim(end, Clip("endsequence", 2f));
		end.AddComponent<tk2dTextureLoader>();
		tk2dSpriteCollectionData art = Child(end, "art").AddComponent<tk2dSpriteCollectionData>();
		// The collection is named "<type>endsequence", for example "walrusendsequence", and holds
		// a definition named "animal".
		art.spriteCollectionName = type.ToString().ToLower() + "endsequence";
		art.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "animal" } };
		EndParticles(end, Vector3.zero);
		endsequence2 sequence = end.AddComponent<endsequence2>();
		Set(sequence, "camera", Child(end, "camera").AddComponent<Camera>());
		Set(sequence, "animalSprite", Sprite(Child(end, "animal"), "blank"));
		Set(sequence, "animalCollections", new List<tk2dSpriteCollectionData> { art });
	}

	// ---- playing ----

	static void Play (AnimalType type)
	{
		Begin();
		Foot(type);
		Minigame(MinigameType.MiniGame11FootNails, type, Gender.Female, () => Scene(type));
	}

	static T Find<T> () where T : Component { return UnityObjectHelper.FindObjectByType<T>(); }
	static GameObject Step (int id) { return GameObject.Find("step" + id); }
	static AudioSource Audio (GameObject parent, string path) { return parent.transform.Find(path).audio; }
	static Transform Part (int step, string path) { return Step(step).transform.Find(path); }

	static FootTrigger[] Nails ()
	{
		FootTrigger[] nails = UnityObjectHelper.FindObjectsByType<FootTrigger>();
		// Sorting by x makes nails[0] the left nail (x -0.3) whatever order the objects are found
		// in.
		Array.Sort(nails, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		return nails;
	}

	/// <summary>
	/// This reads the alpha of the first tk2dSprite below the nail, the dirt sprite. A value of 1
	/// means fully dirty.
	/// </summary>
	static float Dirt (FootTrigger nail) { return nail.GetComponentInChildren<tk2dSprite>().color.a; }

	/// <summary>
	/// The mouse position is converted through the current main camera, so the result follows the
	/// camera from step to step.
	/// </summary>
	static Vector3 Pointer () { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }

	// Moves the pressed pointer until the held tool's point is over the target.
	static void Steer (Transform point, Vector3 target)
	{
		// The loop makes at most 60 moves, each capped at 0.08 units: a target 1.2 units away
		// takes 15. Depth is ignored, and the loop stops within 0.01.
		for (int i = 0; i < 60; i++)
		{
			Vector3 d = target - point.position;
			d.z = 0f;
			if (d.magnitude < 0.01f)
				return;
			// For a gap of 0.05 the factor is min(1, 1.6) = 1, so the last move lands on the
			// target.
			MoveTo(Pointer() + d * Mathf.Min(1f, 0.08f / d.magnitude));
		}
	}

	// Rubs the pressed pointer to and fro, frames times.
	static int strokes;
	/// <summary>
	/// strokes is static, so its parity carries across calls and tests. Moves alternate between
	/// +0.08 and -0.08, and each pair returns to the starting x.
	/// </summary>
	static void Rub (int frames)
	{
		for (int i = 0; i < frames; i++)
			MoveTo(Pointer() + new Vector3(strokes++ % 2 == 0 ? 0.08f : -0.08f, 0f, 0f));
	}

	// Step 1 ended the quick way the nails themselves offer; then its 3 s.
	static void Filed ()
	{
		foreach (FootTrigger nail in Nails())
			nail.ChangeSpriteAlpha(1f);
		Engine.Seconds(3.1f);
	}

	// Presses the brush, pulls it out of its bottle, brings its tip onto the target and paints a moment there.
	static void PaintWith (string bottle, Vector3 target)
	{
		Transform brush = GameObject.Find(bottle).transform.Find("brush");
		Press(brush.position);
		// Moving 0.2 to the right over 4 frames pulls the brush out of its bottle before the tip
		// is steered.
		MoveTo(brush.position + new Vector3(0.2f, 0f, 0f), 4);
		Steer(brush.Find("TopPoint"), target);
		Engine.Frames(3);
	}

	static Texture2D Canvas (Painting p) { return (Texture2D)p.renderer.material.mainTexture; }

	static Color Pixel (Painting p, Vector3 world)
	{
		Bounds b = p.renderer.bounds;
		Texture2D t = Canvas(p);
		// The texel is the point's fraction across the renderer bounds times the texture size. The
		// centre of the bounds gives (24, 12) on 48 x 24.
		return t.GetPixel((int)((world.x - b.min.x) / b.size.x * t.width), (int)((world.y - b.min.y) / b.size.y * t.height));
	}

	static void Drop (string decoration, Vector3 target)
	{
		Press(GameObject.Find(decoration).transform.position);
		// Eight moves reach the target, and one more frame passes before the release.
		MoveTo(target, 8);
		Engine.Frame();
		Release();
	}

	// ---- job 47: file the dirty toenails ----

	[Fact]
	public void FilingEachDirtyNailCleansItAndTheLastOneEndsTheStep ()
	{
		Play(AnimalType.Sheep);
		FileNailsBehaviour file = Find<FileNailsBehaviour>();
		Transform tip = file.transform.Find("tip");
		FootTrigger[] nails = Nails();
		Assert.Equal(2, nails.Length);
		Assert.Equal(new Vector3(-0.3f, 0.3f, 2f), nails[0].transform.position);
		Assert.Equal("anchor", file.transform.parent.name);

		DragEnds ends = new GameObject("listener").AddComponent<DragEnds>();
		// The listener is added so the test can see OnDragEnd, because nothing in the game hears
		// it.
		file.GetComponent<PhysicDrag>().AddEventListener(ends.gameObject);
		Press(file.transform.position);
		Assert.Null(file.transform.parent);
		Assert.True(Audio(file.gameObject, "TakeHandSound").isPlaying);
		bool emitted = false;
		foreach (FootTrigger nail in nails)
		{
			Steer(tip, nail.transform.position);
			// The loop rubs up to 200 times until the nail reports disabled, and records whether
			// the tip emitted at any point.
			for (int i = 0; i < 200 && !nail.GetDisabled(); i++)
			{
				Rub(1);
				emitted |= tip.particleEmitter.emit;
			}
			Assert.True(nail.GetDisabled());
			Assert.False(nail.GetComponentInChildren<tk2dSprite>().renderer.enabled);
			Assert.True(Audio(nail.gameObject, "SparkleSound").isPlaying);
			// Nails are cleaned one at a time: after the left one, the right one is still fully
			// dirty.
			Assert.Equal(nail == nails[0], Dirt(nails[1]) == 1f);
			// EndSound is expected to play only after the last nail.
			Assert.Equal(nail == nails[1], Audio(Step(0), "EndSound").isPlaying);
		}
		Assert.True(emitted);
		Release();
		Assert.Equal(1, ends.count);
		Assert.False(file.collider.enabled);
		// Right after the release, the camera still shows step 0; it moves on only after the 3 s
		// wait.
		Assert.Equal(Vector3.zero, Camera.main.transform.position);

		Engine.Seconds(3.1f);
		Assert.InRange(Vector3.Distance(Part(0, "NailCutterOutPosition").position, file.transform.position), 0f, 0.001f);
		Assert.Equal(Step(1).transform.position, Camera.main.transform.position);
		Assert.True(Find<EnamelBehaviour>().enabled);
		Assert.True(Part(1, "NailsBottles").animation.isPlaying);
	}

	// ---- job 48: polish the toenails ----

	[Fact]
	public void BrushesPulledFromTwoBottlesPaintTheNailsTheirColoursAndOkMovesOn ()
	{
		Play(AnimalType.Bear);
		Filed();
		Painting paint = Find<Painting>();
		FootTrigger[] nails = Nails();
		NextButton next = Part(1, "okbutton").GetComponentInChildren<NextButton>();

		PaintWith("red", nails[0].transform.position);
		Assert.False(next.IsShown());
		// The OK button is expected to appear on release, not while painting.
		Release();
		Assert.True(next.IsShown());
		Assert.Equal(Red, Pixel(paint, nails[0].transform.position));
		// Texels outside the painted nail stay white.
		Assert.Equal(Color.white, Pixel(paint, nails[1].transform.position));

		PaintWith("blue", nails[1].transform.position);
		Release();
		Assert.Equal(Blue, Pixel(paint, nails[1].transform.position));
		Assert.Equal(Red, Pixel(paint, nails[0].transform.position));

		Tap(next.transform.Find("Sprite1").gameObject);
		Assert.True(Audio(Step(1), "EndSound").isPlaying);
		Assert.False(Find<EnamelBehaviour>().enabled);
		Engine.Seconds(3.1f);
		Assert.Equal(Step(2).transform.position, Camera.main.transform.position);
		Assert.True(Find<StickDecorationBehaviour>().enabled);
		Assert.True(Part(2, "panel").animation.isPlaying);
		Assert.True(Audio(Part(2, "panel").gameObject, "PanelBarSound").isPlaying);
	}

	// ---- job 49: decorate the toenails, end sequence, back to the salon ----

	[Fact]
	public void DecorationsDroppedOnTheNailsStickOneDroppedBesideDoesNotAndOkReturnsToTheSalon ()
	{
		Play(AnimalType.Walrus);
		Filed();
		Tap(Part(1, "okbutton").GetComponentInChildren<NextButton>().transform.Find("Sprite1").gameObject);
		Engine.Seconds(3.1f);
		Painting paint = Find<Painting>();
		FootTrigger[] nails = Nails();
		NextButton next = Part(2, "okbutton").GetComponentInChildren<NextButton>();
		AudioSource stick = Audio(Part(2, "panel").gameObject, "stickSound");
		Transform heart = Part(2, "heart");
		Vector3 home = heart.position;
		Color[] before = Canvas(paint).GetPixels();

		Drop("heart", new Vector3(20f, 0.05f, 1f));
		Assert.True(next.IsShown());
		// A decoration dropped off the nails is expected to leave the canvas unchanged, make no
		// sound and return to its start.
		Assert.Equal(before, Canvas(paint).GetPixels());
		Assert.False(stick.isPlaying);
		Assert.Equal(home, heart.position);

		Drop("star", nails[0].transform.position);
		Assert.True(stick.isPlaying);
		Assert.Equal(Yellow, Pixel(paint, nails[0].transform.position));
		Drop("heart", nails[1].transform.position);
		Assert.Equal(Magenta, Pixel(paint, nails[1].transform.position));
		// The heart returns to its start after sticking too.
		Assert.Equal(home, heart.position);

		Tap(next.transform.Find("Sprite1").gameObject);
		endsequence2 end = Find<endsequence2>();
		Assert.True(end.animation.isPlaying);
		Assert.True(end.transform.Find("camera").camera.enabled);
		Assert.True(end.GetComponentInChildren<EndParticles>().endSound.isPlaying);
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		Engine.Seconds(3.1f);
		Assert.Contains("salon", Engine.LoadedScenes);
		Assert.Equal("salon", Loader.GetCurrentScene());
	}

	// ---- rules the jobs rest on ----

	// The dirt fades only while the file's tip is on the nail and the finger moves; 10 s without a touch
	// (not counting time touched) makes the animal curious.
	[Fact]
	public void FilingNeedsTheTipOnTheNailAndAMovingFingerAndIdlingMakesTheAnimalCurious ()
	{
		Play(AnimalType.Cow);
		AnimalFoot foot = Find<AnimalFoot>();
		FileNailsBehaviour file = Find<FileNailsBehaviour>();
		FootTrigger nail = Nails()[0];
		// After 7 idle seconds, the rubbing below happens away from the nail, so the dirt must
		// stay at 1.
		Engine.Seconds(7f);
		Press(file.transform.position);
		Rub(30);
		Assert.Equal(1f, Dirt(nail));
		ParticleEmitter dust = file.transform.Find("tip").particleEmitter;
		Steer(dust.transform, nail.transform.position);
		float dirt = Dirt(nail);
		// Holding the pointer still for 60 frames keeps both the dirt and the emitter unchanged.
		MoveTo(Pointer(), 60);
		Assert.Equal(dirt, Dirt(nail));
		Assert.False(dust.emit);
		Rub(10);
		Assert.True(dust.emit);
		// Ten rubs are expected to fade the dirt by at least 0.05, but not below 0.3.
		Assert.InRange(Dirt(nail), 0.3f, dirt - 0.05f);

		Release();
		// 7 s before the press plus 9.5 s after the release brings no curious sound, yet 10.1 s
		// after the release does. The count therefore restarts from the touch.
		Engine.Seconds(9.5f);
		Assert.DoesNotContain(foot.curiousSound, s => s.isPlaying);
		Engine.Seconds(0.6f);
		Assert.Contains(foot.curiousSound, s => s.isPlaying);
	}

	// A short tap pops the brush out; touching another bottle puts the first back; the clean brush wipes the
	// polish back to the bare nail, with its sound only while on the nail.
	[Fact]
	public void ATapPopsTheBrushAnotherBottlePutsItBackAndTheCleanBrushWipesThePolishOff ()
	{
		Play(AnimalType.Pig);
		Filed();
		Painting paint = Find<Painting>();
		Vector3 nail = Nails()[0].transform.position;
		Transform red = GameObject.Find("red").transform.Find("brush");
		Vector3 start = red.position;

		Tap(red.gameObject);
		Assert.Equal(GameObject.Find("red").transform.Find("topout").position, red.position);
		Assert.True(Audio(red.gameObject, "TopOutSound").isPlaying);
		PaintWith("blue", nail);
		// Pressing the blue brush is expected to put the popped red brush back at its start.
		Assert.Equal(start, red.position);
		Release();
		Assert.Equal(Blue, Pixel(paint, nail));

		AudioSource wipe = Audio(Find<EnamelBehaviour>().gameObject, "WipeColorSound");
		PaintWith("Clean", nail);
		Assert.True(wipe.isPlaying);
		Release();
		Assert.False(wipe.isPlaying);
		// The clean brush wipes the blue texel back to white, and its sound stops on release.
		Assert.Equal(Color.white, Pixel(paint, nail));
	}
}
