/*
 * Plays minigame 1 (lipstick) and minigame 2 (finger nails) through the game's step scripts. Each
 * test registers an animal resource (lips or claw), then starts the minigame with a scene builder
 * and drives the simulated pointer. Steps are placed at x = 0, 10 and 20 with orthographic cameras
 * of half-height 1. Results are read from painted texels, sounds, object positions, the end
 * sequence's camera and the scenes loaded. The last two tests cover the idle curious sound and
 * DragRotate on their own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestKit;

// Minigame 1 (lipstick, jobs 20-21) and minigame 2 (finger nails, jobs 22-24), started as the salon starts them.
public class Minigame1And2Tests
{
	static readonly Color Red = new Color(1f, 0f, 0f, 1f), Pink = new Color(1f, 0.5f, 0.7f, 1f);
	static readonly Color Blue = new Color(0f, 0f, 1f, 1f), Yellow = new Color(1f, 1f, 0f, 1f);

	/// <summary>
	/// Every texel is replaced with c, so the stamp is a solid square of the given size.
	/// </summary>
	static Texture2D Fill (int size, Color c)
	{
		Texture2D tex = Brush(size);
		tex.SetPixels(Array.ConvertAll(tex.GetPixels(), p => c));
		return tex;
	}

	/// <summary>
	/// The message shows both vectors when the positions differ.
	/// </summary>
	static void At (Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

	static T StepAt<T> (int id, float x, float z = 0f) where T : Component
	{
		T step = Step<T>(id, x);
		// The step is moved to (x, 0, z), so the lipstick step can sit at z = -10 while its
		// children sit at other depths.
		step.transform.position = new Vector3(x, 0f, z);
		// An orthographic size of 1 makes each step's view 2 units tall.
		step.camera.orthographicSize = 1f;
		return step;
	}

	// endsequence2 on "EndSequence2": its camera, the animal sprite, the "<type>endsequence" collection, end particles.
	static void EndSequence (GameObject step, AnimalType type)
	{
		GameObject go = Child(step, "EndSequence2");
		tk2dSpriteCollectionData animals = Child(go, "collection").AddComponent<tk2dSpriteCollectionData>();
		animals.spriteCollectionName = type.ToString().ToLower() + "endsequence";
		// "animal" is the second definition, after "other".
		animals.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "other" }, new tk2dSpriteDefinition { name = "animal" } };
		go.AddComponent<tk2dTextureLoader>();
		Anim(go, Clip("endsequence", 1f));
		EndParticles(go, Vector3.zero);
		endsequence2 end = go.AddComponent<endsequence2>();
		Set(end, "camera", Child(go, "camera").AddComponent<Camera>());
		Set(end, "animalSprite", Sprite(Child(go, "animal"), "blank"));
		Set(end, "animalCollections", new List<tk2dSpriteCollectionData> { animals });
	}

	static void NoErrors () { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error")); }

	static bool Ended (string step)
	{
		// This reads endsequence2's private "camera" and reports whether it is enabled, which the
		// tests take as the end sequence having started.
		return Get<Camera>(GameObject.Find(step).transform.Find("EndSequence2").GetComponent<endsequence2>(), "camera").enabled;
	}

	// ---- Minigame 1: lipstick ----

	// Lips prefab: lips at the origin over a 0.8 x 0.4 uncoloured mask (32 x 16 texels) that the stick erases.
	static void Lips (AnimalType type)
	{
		Asset("prefabs/lips/" + type.ToString().ToLower(), go => {
			AnimalLips lips = go.AddComponent<AnimalLips>();
			lips.animalType = type;
			lips.curiousSound = new[] { Sound(Child(go, "curious1")), Sound(Child(go, "curious2")) };
			lips.satisfiedSounds = new[] { Sound(Child(go, "satisfied1"), 3f), Sound(Child(go, "satisfied2"), 3f) };
			Child(go, "bottommarker", new Vector3(0f, -0.3f, 0f));
			Sprite(Child(go, "Sprite"), "lips");
			GameObject plain = Child(go, "uncoloredlips");
			// 32 x 16 texels over 0.8 x 0.4 units gives 40 texels per unit.
			TexturedPlane(plain, 32, 16, Color.white, new Vector2(0.8f, 0.4f));
			Painting painting = plain.AddComponent<Painting>();
			painting.stamp = Brush(8);
			// With modifyAlpha, the 8-texel stamp (0.2 units) erases the mask's alpha.
			// PaintingCutOutCounter reports the fraction still covered.
			painting.modifyAlpha = true;
			plain.AddComponent<PaintingCutOutCounter>();
			plain.AddComponent<TexturePlane>();
			// The collider is 3 deep around the lips at z = 0, spanning -1.5 to 1.5, which reaches
			// the console's sticks at world z = -1.
			Box(Child(go, "lipscollider"), new Vector3(0.8f, 0.4f, 3f), true);
		});
	}

	// The lipstick step seen from z=-10 (the console comes in at z=-1): console with three sticks, the colorlips,
	// the markers and the end sequence; with step2 also the placeholder step.
	static GameObject LipstickScene (AnimalType type, bool step2)
	{
		GameObject step = StepAt<step1Lipstick>(0, 0f, -10f).gameObject;
		// With the step at z = -10, a local z of 10 puts the marker at world (0, -0.3, 0). With
		// the lips' bottommarker 0.3 below their root, that places the lips at the origin.
		Child(step, "animalmarker", new Vector3(0f, -0.3f, 10f));
		Child(step, "consoleInPosition", new Vector3(0.8f, 0f, 9f));
		Child(step, "lipstickoutposition", new Vector3(1.2f, -0.9f, 9f));
		GameObject console = Child(step, "console", new Vector3(2f, 0f, 9f));
		foreach (LipStick.LipColor c in Enum.GetValues(typeof(LipStick.LipColor)))
		{
			// Sticks stack by enum value: 0 at y 0.5, 1 at y 0, 2 at y -0.5.
			GameObject stick = Child(console, c.ToString(), new Vector3(0f, 0.5f - 0.5f * (int)c, 0f));
			Box(stick, new Vector3(0.2f, 0.4f, 0.2f));
			Rigidbody body = stick.AddComponent<Rigidbody>();
			body.isKinematic = true;
			stick.AddComponent<Drag>();
			Child(stick, "paintpoint", new Vector3(0f, 0.15f, 0f));
			// The cap has a kinematic body. Tapping the stick is expected to unparent it and give
			// it an upward velocity.
			Child(stick, "cap", new Vector3(0f, 0.2f, 0f)).AddComponent<Rigidbody>().isKinematic = true;
			Sound(Child(stick, "selectSound"));
			Sound(Child(stick, "stickColorSound"));
			Anim(stick, Clip("stickholderanim", 0.5f, "stickoutAnimation"), Clip("stickout", 0.5f, "sentOutContainer"));
			stick.AddComponent<LipStick>().lipColor = c;
			stick.AddComponent<StickTriggerBehaviour>();
		}
		console.AddComponent<Console>();
		foreach (colorlip.LipColor c in Enum.GetValues(typeof(colorlip.LipColor)))
		{
			GameObject lip = Child(step, "colorlips/" + c, new Vector3(0f, 0f, 10f));
			// Both sprites start hidden. After a tap, only the chosen colour's Sprite is expected
			// to show.
			Sprite(Child(lip, "Sprite"), "lip" + c).renderer.enabled = false;
			AnimatedSprite(Child(lip, "AnimatedSprite"), "smile").renderer.enabled = false;
			lip.AddComponent<colorlip>().lipColor = c;
		}
		EndSequence(step, type);
		if (step2)
			Child(StepAt<step2Lipstick>(1, 10f).gameObject, "animalmarker", new Vector3(0.2f, -0.2f, 0f));
		return step;
	}

	[Fact]
	public void Job20_ColourTheLipsWithTheVioletLipstick ()
	{
		Begin();
		Lips(AnimalType.Cow);
		Minigame(MinigameType.MiniGame1Lipstick, AnimalType.Cow, Gender.Female, () => LipstickScene(AnimalType.Cow, false));
		AnimalLips lips = AnimalLips.GetCurrentLips();
		At(Vector3.zero, lips.transform.position);
		Assert.Contains(lips.curiousSound, s => s.isPlaying);
		Engine.Seconds(1.2f);

		GameObject violet = GameObject.Find("Violet"), red = GameObject.Find("Red");
		bool smiled = false;
		// The delegate is replaced so the test learns when the smile clip finishes.
		GameObject.Find("step0/colorlips/Violet/AnimatedSprite").GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = (s, id) => smiled = true;
		Transform cap = violet.transform.Find("cap");
		Tap(violet);
		Assert.Null(cap.parent);
		Assert.True(cap.rigidbody.velocity.y > 0f);
		Assert.True(violet.transform.Find("selectSound").audio.isPlaying);
		foreach (colorlip lip in UnityObjectHelper.FindObjectsByType<colorlip>())
			Assert.Equal(lip.lipColor == colorlip.LipColor.Violet, lip.transform.Find("Sprite").renderer.enabled);
		// a second lipstick can't be chosen any more
		Tap(red);
		Assert.NotNull(red.transform.Find("cap").parent);
		Engine.Seconds(1.2f);
		Assert.Null(violet.transform.parent);

		// grab it at its tip and colour the lips row by row
		Transform tip = violet.transform.Find("paintpoint");
		PaintingCutOutCounter counter = UnityObjectHelper.FindObjectByType<PaintingCutOutCounter>();
		Press(tip.position);
		// The first stroke runs from the tip to the lips' top-left corner.
		MoveTo(new Vector3(-0.45f, 0.15f, 0f), 10);
		Assert.True(violet.transform.Find("stickColorSound").audio.isPlaying);
		// After one stroke, the lips are expected to be partly coloured: between 10% and 95% of
		// the mask remains.
		Assert.InRange(counter.GetRemainingPercentage(), 0.1f, 0.95f);
		// moved on outside the lips, the colour sound ends and doesn't start again
		MoveTo(new Vector3(-0.45f, 0.7f, 0f), 45);
		MoveTo(new Vector3(0.45f, 0.7f, 0f), 35);
		Assert.False(violet.transform.Find("stickColorSound").audio.isPlaying);
		MoveTo(new Vector3(-0.45f, 0.15f, 0f), 5);
		// Rows from 0.15 down to -0.15 cover the 0.4-high lips (y -0.2 to 0.2) with a 0.2-wide
		// stamp.
		float[] rows = { 0.15f, 0.05f, -0.05f, -0.15f };
		for (int i = 0; i < rows.Length; i++)
		{
			// Even rows end on the right and odd rows on the left; between rows, the pointer steps
			// down to the next row.
			MoveTo(new Vector3(i % 2 == 0 ? 0.45f : -0.45f, rows[i], 0f), 8);
			if (i < 3)
				MoveTo(new Vector3(i % 2 == 0 ? 0.45f : -0.45f, rows[i + 1], 0f), 2);
		}
		Release();
		// At most 2% of the mask may stay uncoloured.
		Assert.True(counter.GetRemainingPercentage() <= 0.02f);
		Engine.Seconds(1.2f);
		At(GameObject.Find("lipstickoutposition").transform.position, violet.transform.position);
		Assert.Equal(0f, lips.transform.Find("uncoloredlips").GetComponent<TexturePlane>().color.a);
		Assert.True(smiled);
		Assert.True(GameObject.Find("step0/colorlips/Violet/AnimatedSprite").renderer.enabled);
		Assert.Contains(lips.satisfiedSounds, s => s.isPlaying);
		Assert.True(Ended("step0"));
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		Engine.Seconds(2.5f);
		Assert.Contains("salon", Engine.LoadedScenes);
		NoErrors();
	}

	[Fact]
	public void Job21_Step2LipstickOnlyRealignsTheLipsAndStalls ()
	{
		Begin();
		Lips(AnimalType.Sheep);
		GameStepManager manager = Minigame(MinigameType.MiniGame1Lipstick, AnimalType.Sheep, Gender.Female, () => LipstickScene(AnimalType.Sheep, true));
		AnimalLips lips = AnimalLips.GetCurrentLips();
		At(Vector3.zero, lips.transform.position);
		manager.StepComplete();
		Engine.Frame();
		At(new Vector3(10.2f, 0.1f, 0f), lips.transform.position);
		Assert.True(manager.IsAtLastStep());
		// After five seconds, step2Lipstick is expected to have loaded nothing.
		Engine.Seconds(5f);
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		NoErrors();
	}

	// ---- Minigame 2: finger nails ----

	// Claw prefab: bottommarker 0.4 below the root, three tappable nails (in front, each with cutPosition and a
	// NailFragment) and the nail texture (1 x 0.5, 40 x 20 white texels) with its "nailscollider" reaching the tools.
	static void Claw (AnimalType type)
	{
		Asset("prefabs/claw/" + type.ToString().ToLower(), go => {
			AnimalClaw claw = go.AddComponent<AnimalClaw>();
			claw.animalType = type;
			foreach (string f in new[] { "amazedSounds", "curiousSound", "happySounds", "satisfiedSounds", "gotSounds" })
				typeof(AnimalClaw).GetField(f).SetValue(claw, new[] { Sound(Child(go, f)) });
			// The Hippo test expects the claw at y -0.1 (hippomarker -0.5 plus 0.4), and the Pig
			// at y 0 (animalmarker -0.4 plus 0.4).
			Child(go, "bottommarker", new Vector3(0f, -0.4f, 0f));
			GameObject paint = Child(go, "nailpaint");
			// 40 x 20 texels over 1 x 0.5 units gives 40 texels per unit.
			TexturedPlane(paint, 40, 20, Color.white, new Vector2(1f, 0.5f));
			paint.AddComponent<Painting>();
			// The centre at -0.5 and a depth of 1.2 span local z -1.1 to 0.1. With the claw at z =
			// 2, that is world z 0.9 to 2.1, covering tools at z = 1.
			Box(Child(paint, "nailscollider"), new Vector3(1f, 0.5f, 1.2f), true).center = new Vector3(0f, 0f, -0.5f);
			for (int i = 0; i < 3; i++)
			{
				// Nails sit at x -0.3, 0 and 0.3 and at z -1.3, in front of the claw, where taps
				// reach them first.
				GameObject nail = Child(go, "nail" + i, new Vector3(0.3f * i - 0.3f, 0.1f, -1.3f));
				Box(nail, new Vector3(0.15f, 0.15f, 0.1f));
				nail.AddComponent<UnityInputDetectorBehaviour>();
				nail.AddComponent<Nail>().ID = i;
				Child(nail, "cutPosition", new Vector3(0f, 0.25f, -0.2f));
				GameObject piece = Child(nail, "NailFragment", new Vector3(0f, 0.05f, 0f));
				piece.AddComponent<Rigidbody>().isKinematic = true;
				piece.AddComponent<NailFragment>();
			}
		});
	}

	static void Markers (GameObject step)
	{
		Child(step, "animalmarker", new Vector3(0f, -0.4f, 2f));
		Child(step, "hippomarker", new Vector3(0f, -0.5f, 2f));
		Sound(Child(step, "sparkSound"));
		Child(step, "ScreenSparkle").AddComponent<ParticleEmitter>().gameObject.AddComponent<ScreenSparkle>();
	}

	static GameObject Dragged (GameObject parent, string name, Vector3 pos, Vector3 size)
	{
		GameObject go = Child(parent, name, pos);
		Box(go, size);
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<Drag>();
		return go;
	}

	// Steps at x = 0, 10, 20: the cutter in the panda hand; bottles red, pink and clear on the left (stick head
	// 0.15 below each); stickers star (blue) and heart (yellow) on the left.
	static void NailsScene (AnimalType type)
	{
		GameObject s1 = StepAt<Game2Step1>(0, 0f).gameObject;
		Markers(s1);
		PandaHand(s1, new Vector3(0.9f, -0.7f, 1f));
		Child(s1, "NailCutterOutPosition", new Vector3(1.1f, 0.8f, 1f));
		GameObject cutter = Child(s1, "cutter", new Vector3(0.9f, -0.7f, 1f));
		Box(cutter, new Vector3(0.15f, 0.15f, 0.1f));
		cutter.AddComponent<UnityInputDetectorBehaviour>();
		// the cut clip cuts, then sends the cutter on to the next nail (which enables the colliders again)
		AnimationClip cut = Clip("cut", 0.4f, "CutNail", 0.2f);
		// MoveToNext fires at 0.4 s, the clip's end.
		cut.AddEvent(new AnimationEvent { functionName = "MoveToNext", time = 0.4f });
		Anim(cutter, cut);
		Sound(Child(cutter, "cutNailSound"));
		Sound(Child(cutter, "takeHandSound"));
		cutter.AddComponent<NailCutter>();

		GameObject s2 = StepAt<Game2Step2>(1, 10f).gameObject;
		Markers(s2);
		NextButton(s2, new Vector3(-1f, -0.8f, 1f));
		Sound(Child(s2, "colorcontrol/cleanSound"));
		Child(s2, "colorcontrol").AddComponent<ColorControl>();
		GameObject bottles = Child(s2, "bottles");
		string[] names = { "red", "pink", "clear" };
		Texture2D[] stamps = { Fill(6, Red), Fill(6, Pink), Brush(10) };
		for (int i = 0; i < 3; i++)
		{
			// Bottles sit at x -1.1 and y 0.7, 0.35 and 0, each over a larger trigger slot of its
			// own name.
			Vector3 at = new Vector3(-1.1f, 0.7f - 0.35f * i, 1f);
			Box(Child(bottles, names[i] + "bottle", at), new Vector3(0.3f, 0.3f, 0.1f), true);
			GameObject bottle = Dragged(bottles, names[i], at, new Vector3(0.15f, 0.3f, 0.2f));
			Sound(Child(bottle, "selectBottleSound"));
			// The stick head is 0.15 below the bottle, which is why PullOut aims the bottle 0.15
			// above each point.
			Box(Child(bottle, "stickhead", new Vector3(0f, -0.15f, 0f)), new Vector3(0.05f, 0.05f, 0.05f), true).gameObject.AddComponent<stickhead>();
			bottle.AddComponent<polishbottle>().Stamp = stamps[i];
		}
		Anim(bottles, Clip("bottlesin", 0.5f, "consolein"));
		bottles.AddComponent<bottlecontainercontrol>();

		GameObject s3 = StepAt<Game2Step3>(2, 20f).gameObject;
		Markers(s3);
		NextButton(s3, new Vector3(-1f, -0.8f, 1f));
		Sound(Child(s3, "panelBarSound"));
		EndSequence(s3, type);
		Sound(Child(s3, "stickercontrol/stickSound"));
		Child(s3, "stickercontrol").AddComponent<StickerControl>();
		GameObject panel = Child(s3, "stickercontainer");
		Anim(panel, Clip("stickersin", 0.5f, "consolein"));
		panel.AddComponent<stickercontainercontrol>();
		Dragged(panel, "star", new Vector3(-1.1f, 0.5f, 1f), new Vector3(0.2f, 0.2f, 0.1f)).AddComponent<Sticker>().stamps = new List<Texture2D> { Fill(4, Blue) };
		Dragged(panel, "heart", new Vector3(-1.1f, 0.1f, 1f), new Vector3(0.2f, 0.2f, 0.1f)).AddComponent<Sticker>().stamps = new List<Texture2D> { Fill(4, Yellow) };
	}

	static GameStepManager Nails (AnimalType type)
	{
		Begin();
		Claw(type);
		return Minigame(MinigameType.MiniGame2FingerNails, type, Gender.Female, () => NailsScene(type));
	}

	static Texture2D NailTexture () { return (Texture2D)GameObject.Find("nailpaint").renderer.material.mainTexture; }

	[Fact]
	public void Job22_CutEveryClaw ()
	{
		Nails(AnimalType.Hippo);
		AnimalClaw claw = UnityObjectHelper.FindObjectByType<AnimalClaw>();
		At(new Vector3(0f, -0.1f, 2f), claw.transform.position);
		GameObject cutter = GameObject.Find("cutter");
		Assert.Equal("anchor", cutter.transform.parent.name);
		Engine.Seconds(1f);
		Transform[] nails = { claw.transform.Find("nail0"), claw.transform.Find("nail1"), claw.transform.Find("nail2") };

		// a nail tapped before the cutter is taken does nothing
		Tap(nails[1].gameObject);
		Assert.Equal("anchor", cutter.transform.parent.name);
		Tap(cutter);
		Assert.Null(cutter.transform.parent);
		Assert.True(cutter.transform.Find("takeHandSound").audio.isPlaying);
		Engine.Seconds(0.3f);
		// Once taken, the cutter is expected at nail 0's cut position within 0.3 s.
		At(nails[0].Find("cutPosition").position, cutter.transform.position);

		// tapping another nail moves the cutter there, the second tap cuts it
		Tap(nails[2].gameObject);
		Engine.Seconds(0.3f);
		At(nails[2].Find("cutPosition").position, cutter.transform.position);
		Tap(nails[2].gameObject);
		Assert.True(cutter.transform.Find("cutNailSound").audio.isPlaying);
		Engine.Seconds(0.7f);
		Assert.True(nails[2].GetComponent<Nail>().GetIsCutted());
		Assert.Null(nails[2].Find("NailFragment"));
		// After a cut, the cutter goes back to the first uncut nail, nail 0.
		At(nails[0].Find("cutPosition").position, cutter.transform.position);

		// Tapping the cutter is expected to cut the nail it is on (nail 0) and move on to nail 1.
		Tap(cutter);
		Engine.Seconds(0.7f);
		At(nails[1].Find("cutPosition").position, cutter.transform.position);
		Tap(cutter);
		Engine.Seconds(0.5f);
		Assert.All(nails, n => Assert.True(n.GetComponent<Nail>().GetIsCutted()));
		Assert.All(claw.gotSounds, s => Assert.True(s.isPlaying));
		Engine.Seconds(0.7f);
		At(GameObject.Find("NailCutterOutPosition").transform.position, cutter.transform.position);
		Assert.True(GameObject.Find("step0/sparkSound").audio.isPlaying);
		Assert.True(GameObject.Find("step0/ScreenSparkle").particleEmitter.emit);
		// After 3 more seconds, step 2 has begun and the three fragments have fallen below y = -2.
		Engine.Seconds(3f);
		// the fragments flew off and fell; step 2 re-aligned the claw
		NailFragment[] pieces = UnityObjectHelper.FindObjectsByType<NailFragment>();
		Assert.Equal(3, pieces.Length);
		Assert.All(pieces, f => Assert.True(f.transform.parent == null && f.transform.position.y < -2f));
		At(new Vector3(10f, -0.1f, 2f), claw.transform.position);
		NoErrors();
	}

	// Pulls the bottle out (sideways), moves its stick head along the points and holds it there a frame.
	static void PullOut (string bottle, params Vector2[] heads)
	{
		Vector3 at = GameObject.Find(bottle).transform.position;
		Press(at);
		// A pull of 0.3 sideways takes the bottle out; the 0.1 pull in the next test is not
		// enough.
		MoveTo(at + new Vector3(0.3f, 0f, 0f), 3);
		foreach (Vector2 h in heads)
			MoveTo(new Vector3(h.x, h.y + 0.15f, 1f), 5);
		Engine.Frame();
	}

	[Fact]
	public void Job23_PolishTheClawsInTwoColoursAndWipeOneOff ()
	{
		GameStepManager manager = Nails(AnimalType.Pig);
		manager.StepComplete();
		Engine.Frame();
		At(new Vector3(10f, 0f, 2f), UnityObjectHelper.FindObjectByType<AnimalClaw>().transform.position);
		Texture2D tex = NailTexture();
		Color[] original = tex.GetPixels();

		// not pulled far enough: the bottle slides back and nothing is painted
		GameObject red = GameObject.Find("step1/bottles/red");
		Drag(red.transform.position, red.transform.position + new Vector3(0.1f, 0f, 0f), 3);
		At(new Vector3(-1.1f, 0.7f, 1f), red.transform.localPosition);
		Assert.Equal(original, tex.GetPixels());

		PullOut("step1/bottles/red", new Vector2(9.7f, 0.6f), new Vector2(9.7f, 0f), new Vector2(9.7f, -0.1f));
		Assert.True(red.transform.Find("selectBottleSound").audio.isPlaying);
		Release();
		NextButton next = GameObject.Find("step1/NextButton").GetComponent<NextButton>();
		Assert.True(next.IsShown());
		PullOut("step1/bottles/pink", new Vector2(10.3f, 0.6f), new Vector2(10.3f, 0f), new Vector2(10.3f, -0.1f));
		Release();
		At(new Vector3(-1.1f, 0.7f, 1f), red.transform.localPosition);
		// Across the claw at x 9.5 to 10.5, x 9.7 maps to texel 8 and x 10.3 to texel 32. On the y
		// range -0.25 to 0.25, y -0.1 maps to row 6.
		Assert.Equal(Red, tex.GetPixel(8, 6));
		Assert.Equal(Pink, tex.GetPixel(32, 6));
		// The middle texel, between the two painted nails, keeps its original colour.
		Assert.Equal(original[6 * 40 + 20], tex.GetPixel(20, 6));

		// the clear bottle wipes the red polish off
		PullOut("step1/bottles/clear", new Vector2(9.2f, 0.6f), new Vector2(9.7f, 0.6f), new Vector2(9.7f, -0.1f));
		Assert.True(GameObject.Find("step1/colorcontrol/cleanSound").audio.isPlaying);
		Release();
		Assert.Equal(original[6 * 40 + 8], tex.GetPixel(8, 6));
		Assert.Equal(original[2 * 40 + 8], tex.GetPixel(8, 2));
		Assert.Equal(Pink, tex.GetPixel(32, 6));

		Tap(next.transform.Find("Sprite1").gameObject);
		Assert.True(UnityObjectHelper.FindObjectByType<AnimalClaw>().happySounds[0].isPlaying);
		Assert.True(GameObject.Find("step1/ScreenSparkle").particleEmitter.emit);
		// After OK, the clear bottle is expected back in its slot at y 0.
		At(new Vector3(-1.1f, 0f, 1f), GameObject.Find("step1/bottles/clear").transform.localPosition);
		Engine.Seconds(3.1f);
		At(new Vector3(20f, 0f, 2f), UnityObjectHelper.FindObjectByType<AnimalClaw>().transform.position);
		// Get reads StickerControl's private isStickerMode, which step 3 is expected to switch on.
		Assert.True(Get<bool>(UnityObjectHelper.FindObjectByType<StickerControl>(), "isStickerMode"));
		NoErrors();
	}

	[Fact]
	public void Job24_StampStickersOnTheClawsThenTheSalonLoads ()
	{
		GameStepManager manager = Nails(AnimalType.Dog);
		manager.StepComplete();
		// Two completions followed by one frame go straight to step 3.
		manager.StepComplete();
		Engine.Frame();
		Assert.True(GameObject.Find("step2/panelBarSound").audio.isPlaying);
		Texture2D tex = NailTexture();
		AudioSource stick = GameObject.Find("step2/stickercontrol/stickSound").audio;

		GameObject star = GameObject.Find("step2/stickercontainer/star");
		Press(star.transform.position);
		MoveTo(new Vector3(19.7f, 0f, 1f), 5);
		Engine.Seconds(0.6f);
		// While held over the nail for 0.6 s, the star is expected to shrink to a local scale of
		// 0.65 in x.
		Assert.Equal(0.65f, star.transform.localScale.x, 3);
		Release();
		// At x 19.7 and y 0, the stick maps to texel (8, 10).
		Assert.Equal(Blue, tex.GetPixel(8, 10));
		Assert.True(stick.isPlaying);
		At(new Vector3(-1.1f, 0.5f, 1f), star.transform.localPosition);
		NextButton next = GameObject.Find("step2/NextButton").GetComponent<NextButton>();
		Assert.True(next.IsShown());
		Drag(GameObject.Find("step2/stickercontainer/heart").transform.position, new Vector3(20.3f, 0f, 1f));
		Assert.Equal(Yellow, tex.GetPixel(32, 10));
		Assert.Equal(Blue, tex.GetPixel(8, 10));

		// a tap off the nails sticks nothing
		Engine.Seconds(1f);
		Color[] before = tex.GetPixels();
		Tap(new Vector3(20f, 0.8f, 1f));
		Assert.False(stick.isPlaying);
		// A tap above the nails leaves every texel unchanged and plays no stick sound.
		Assert.Equal(before, tex.GetPixels());

		Tap(next.transform.Find("Sprite1").gameObject);
		Assert.False(Get<bool>(UnityObjectHelper.FindObjectByType<StickerControl>(), "isStickerMode"));
		Assert.True(Ended("step2"));
		Engine.Seconds(3.1f);
		Assert.Contains("salon", Engine.LoadedScenes);
		NoErrors();
	}

	// Rules: after 10 quiet seconds in a nail step the claw plays its curious sound, once; a touch restarts the count.
	[Fact]
	public void IdleNailStepPlaysTheCuriousSoundOnce ()
	{
		Nails(AnimalType.Bear);
		AudioSource curious = UnityObjectHelper.FindObjectByType<AnimalClaw>().curiousSound[0];
		// A tap at 9 s restarts the count. Nine more seconds bring no sound, 10.5 s does, and 12 s
		// later it has not played again.
		Engine.Seconds(9f);
		Tap(new Vector3(0f, 0.8f, 1f));
		Engine.Seconds(9f);
		Assert.False(curious.isPlaying);
		Engine.Seconds(1.5f);
		Assert.True(curious.isPlaying);
		Engine.Seconds(12f);
		Assert.False(curious.isPlaying);
	}

	// DragRotate (in no scene yet): a finger swept a quarter turn about the object turns it a quarter turn.
	[Fact]
	public void DraggingAroundARotatableTurnsItByTheAngleSwept ()
	{
		Begin();
		GameObject knob = Child(null, "knob", new Vector3(0f, 0f, 1f));
		Box(knob, new Vector3(0.4f, 0.4f, 0.2f));
		knob.AddComponent<DragRotate>().maxAngle = 180f;
		Engine.Frame();
		Press(new Vector3(0.15f, 0f, 1f));
		// The finger stays 0.15 from the centre and moves from 0 to 30, 60 and 90 degrees.
		for (int a = 30; a <= 90; a += 30)
			MoveTo(new Vector3(0.15f * Mathf.Cos(a * Mathf.Deg2Rad), 0.15f * Mathf.Sin(a * Mathf.Deg2Rad), 1f));
		Engine.Frame();
		// A precision of 0 compares the angles rounded to whole degrees; maxAngle 180 leaves room
		// for 90.
		Assert.Equal(90f, knob.transform.rotation.eulerAngles.z, 0);
		Release();
	}
}
