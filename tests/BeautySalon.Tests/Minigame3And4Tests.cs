/*
 * Tests for two salon minigames run in the test engine: face washing (sponge, shower, towel) and
 * beard shaving (foam bottle, razor). Each test calls Begin and Head, then Minigame with a build
 * callback that lays out the steps, tools and props and stores the tools in static fields. The
 * test then drives the tools with Press, MoveTo and Release and advances time with Engine.Seconds
 * or Engine.Frame. It checks results through the head's children, clone names, tool positions, the
 * camera and the list of loaded scenes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

// Minigame 3 (wash with the sponge, rinse with the shower, dry with the towel) and minigame 4 (shaving foam, then
// the razor), each started from the salon through BeautySalonLoader.
public class Minigame3And4Tests
{
	// A tool as the steps' scripts find it: a touch box with its input detector and Drag, the script, and sound fields.
	static T Tool<T> (GameObject step, string name) where T : Component
	{
		// Every tool starts at (0.9, -0.7, 1) relative to its step. The tests rely on this when
		// they check that a finished tool has gone back, for example to (20.9, -0.7, 1) in the
		// towel step at x 20.
		GameObject go = Child(step, name, new Vector3(0.9f, -0.7f, 1f));
		go.AddComponent<UnityInputDetectorBehaviour>();
		go.AddComponent<Drag>();
		Box(go, new Vector3(0.3f, 0.3f, 0.2f));
		T tool = go.AddComponent<T>();
		// Reflection picks only the sound names that T declares as public fields, so one list
		// serves every tool type. Names that T lacks are skipped and get no sound child.
		foreach (string field in new[] { "spongeSound", "washSound", "wipeSound", "pickupSound", "foamSound", "shaveSound" })
			if (typeof(T).GetField(field) != null)
				Set(tool, field, Sound(Child(go, field)));
		return tool;
	}

	static void Props (GameObject step, float placeY = 0f)
	{
		PandaHand(step, new Vector3(0.8f, -0.6f, 1f));
		// The five-second clip keeps endSound playing long enough for the tests to see it with
		// isPlaying.
		EndParticles(step, new Vector3(0f, 0.5f, 1f)).endSound.clip.length = 5f;
		// The shaving steps pass -0.7 here, so the head there is placed lower than in the washing
		// steps, which use 0.
		Child(step, "animalPlace", new Vector3(0f, placeY, 2f));
	}

	/// <summary>
	/// These fields are set again each time a build callback runs, so every test reads the tools
	/// built by its own start.
	/// </summary>
	static GameObject washpad, shower, border, towel;

	// The washing scene: the sponge step, the shower step and the towel step, 10 units apart.
	static void BuildWashing ()
	{
		GameObject s1 = Step<Minigame3Step1>(0, 0f).gameObject;
		Child(s1, "endbubbles").AddComponent<ParticleEmitter>();
		Props(s1);
		GameObject bubble = Child(s1, "bubble", new Vector3(0f, 1.6f, 1.95f));
		AnimatedSprite(bubble, "bubbleappear", "bubbledisappear");
		bubble.AddComponent<SphereCollider>().radius = 0.03f;
		bubble.AddComponent<Bubble>();
		WashPad pad = Tool<WashPad>(s1, "washpad");
		washpad = pad.gameObject;
		// Each small bubble plays a 0.3 s clip whose DestroySelf event removes it once the clip
		// ends.
		pad.smallBubble = Asset("tests/smallbubble", go => {
			Anim(go, Clip("smallbubble", 0.3f, "DestroySelf"));
			go.AddComponent<SmallWashBubble>();
		});
		washpad.AddComponent<WashPadAnimation>();
		Child(washpad, "smallBubbleEmiter").AddComponent<ParticleEmitter>();
		Trigger(washpad, "collider", Vector3.zero, new Vector3(0.06f, 0.06f, 2.4f));
		Sprite(Child(washpad, "spriteNormal"), "sponge");
		Sprite(Child(washpad, "spriteRumple"), "spongerumpled");

		GameObject s2 = Step<Minigame3Step2>(1, 10f).gameObject;
		Props(s2);
		Child(s2, "bubblePlace", new Vector3(0f, 0f, 1.95f));
		ShowerHead head = Tool<ShowerHead>(s2, "showerhead");
		shower = head.gameObject;
		border = Child(s2, "showerborder", new Vector3(-0.9f, 0f, 1f));
		head.showerBorder = border;
		Trigger(shower, "water", Vector3.zero, new Vector3(0.2f, 0.2f, 2.4f)).AddComponent<ParticleEmitter>();

		GameObject s3 = Step<Minigame3Step3>(2, 20f).gameObject;
		Props(s3);
		GameObject drip = Child(s3, "waterDrip", new Vector3(0f, 1.6f, 1.95f));
		Anim(drip, Clip("waterdripfall", 1.5f, "OnDropAnimationFinished", -1f, WrapMode.Loop), Clip("waterdripdisappear", 0.5f));
		drip.AddComponent<WaterDrip>();
		GameObject dripSprite = Child(drip, "sprite");
		Sprite(dripSprite, "waterdrip");
		dripSprite.AddComponent<SphereCollider>().radius = 0.04f;
		towel = Tool<DryingTowel>(s3, "towel").gameObject;
		Trigger(towel, "dryCollider", Vector3.zero, new Vector3(0.15f, 0.15f, 2.4f));
		// Child creates spriteNormal with its animation, and Find then fetches that same object to
		// give it the towel sprite.
		Anim(Child(towel, "spriteNormal"), Clip("spritedisappear", 0.3f));
		Sprite(towel.transform.Find("spriteNormal").gameObject, "towel");
		Sprite(Child(towel, "spriteRumple"), "towelrumpled");
	}

	static void StartWashing ()
	{
		Begin();
		Head(AnimalType.Bear);
		Minigame(MinigameType.MiniGame3FaceWashing, AnimalType.Bear, Gender.Male, BuildWashing);
	}

	/// <summary>
	/// Passes when the two points lie within 0.001 of each other. On failure it prints both
	/// vectors.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

	/// <summary>
	/// Tests only x and y, with inclusive edges, so a drip counts as inside a face collider at any
	/// depth.
	/// </summary>
	static bool In (Bounds b, Vector3 p) { return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }

	static List<Bubble> Bubbles () { return AnimalHead.GetCurrentHead().GetComponentsInChildren<Bubble>().ToList(); }

	// Takes the sponge from the panda hand and rubs it over both cheeks until the step has its bubbles.
	static void Soap ()
	{
		Press(washpad.transform.position);
		// Each pass sweeps 4 rows (y = -0.2, -0.1, 0, 0.1) and 9 columns (x = -0.48 up to 0.48 in
		// steps of 0.12). Each later pass moves the grid 0.02 right and 0.015 down so it touches
		// new points. The sweep stops as soon as 45 bubbles exist, or after 12 passes.
		for (int pass = 0; pass < 12 && Bubbles().Count < 45; pass++)
			for (float y = -0.2f; y <= 0.11f; y += 0.1f)
				for (float x = -0.48f; x <= 0.49f && Bubbles().Count < 45; x += 0.12f)
					MoveTo(new Vector3(x + pass * 0.02f, y - pass * 0.015f, 1f));
		Release();
		// The two seconds let the pad go back and the next step start before any assertions run.
		Engine.Seconds(2f);
	}

	[Fact]
	public void SpongeRubbedOverTheCheeksMakes45BubblesThenTheShowerStepBegins ()
	{
		StartWashing();
		AnimalHead head = AnimalHead.GetCurrentHead();
		Near(new Vector3(0f, 0f, 2f), head.transform.position);
		Assert.Single(head.GetComponentsInChildren<tk2dSprite>(), s => s.name.StartsWith("dirt"));
		Assert.Equal("anchor", washpad.transform.parent.name);

		// Rubbing above the face makes no bubbles.
		Press(washpad.transform.position);
		// At y 0.7 the pad stays above the face, so the empty bubble list shows that rubbing there
		// makes no bubbles. A parent of null shows the pad has left its anchor.
		MoveTo(new Vector3(0.9f, 0.7f, 1f), 3);
		MoveTo(new Vector3(-0.9f, 0.75f, 1f), 12);
		Assert.Empty(Bubbles());
		Assert.Null(washpad.transform.parent);
		Release();

		Soap();
		List<Bubble> bubbles = Bubbles();
		Assert.Equal(45, bubbles.Count);
		Assert.Contains(bubbles, b => b.transform.localPosition.x < -0.05f);
		Assert.Contains(bubbles, b => b.transform.localPosition.x > 0.05f);
		Assert.All(bubbles, b => Assert.Equal(2, b.gameObject.layer));
		// The pad went back, and the shower step was prepared and started.
		Near(new Vector3(0.9f, -0.7f, 1f), washpad.transform.position);
		// The shower step is 10 units to the right, so the head moves to x 10 and the camera
		// follows it.
		Near(new Vector3(10f, 0f, 2f), head.transform.position);
		Near(new Vector3(10f, 0f, 0f), Camera.main.transform.position);
		Assert.Equal("anchor", shower.transform.parent.name);
	}

	[Fact]
	public void ShowerWashesEveryBubbleAwayAndFadesTheDirtThenTheTowelStepBegins ()
	{
		StartWashing();
		Soap();
		tk2dSprite dirt = AnimalHead.GetCurrentHead().GetComponentsInChildren<tk2dSprite>().Single(s => s.name.StartsWith("dirt"));
		EndParticles end = GameObject.Find("step1").GetComponentInChildren<EndParticles>();
		AnimalHead head = AnimalHead.GetCurrentHead();
		// Setting both satisfied clips to five seconds keeps whichever one plays still running at
		// the check 1.2 s later.
		head.satisfiedSound.clip.length = head.satisfiedSound2.clip.length = 5f;

		// Dragged too far left, the shower stops at its border.
		Press(shower.transform.position);
		// The target x of 8.7 lies left of the border at 9.1 (10 - 0.9). The shower's x must equal
		// the border's to three decimal places.
		MoveTo(new Vector3(8.7f, 0.7f, 1f), 4);
		Assert.Equal(border.transform.position.x, shower.transform.position.x, 3);
		foreach (Bubble b in Bubbles())
			MoveTo(b.transform.position, 2);
		Release();
		// After 0.5 s the dirt alpha must already be 0. By 1.2 s every bubble must have shrunk to
		// zero scale.
		Engine.Seconds(0.5f);
		Assert.Equal(0f, dirt.color.a, 3);
		Engine.Seconds(0.7f);
		Assert.All(Bubbles(), b => Assert.Equal(Vector3.zero, b.transform.localScale));
		Assert.True(end.endSound.isPlaying);
		Assert.True(head.satisfiedSound.isPlaying || head.satisfiedSound2.isPlaying);
		Engine.Seconds(2.2f);
		// The towel step: ten drips on the forehead and the chin, the towel in the hand.
		Near(new Vector3(20f, 0f, 2f), AnimalHead.GetCurrentHead().transform.position);
		// Only the clones count, because a name ending in (Clone) marks a spawned drip. The
		// template drip built by the scene keeps its plain name.
		Assert.Equal(10, UnityObjectHelper.FindObjectsByType<WaterDrip>().Count(d => d.name.EndsWith("(Clone)")));
		Assert.Equal("anchor", towel.transform.parent.name);
	}

	[Fact]
	public void TowelWipesTheTenDripsAwayAndTheStepsComplete ()
	{
		StartWashing();
		Soap();
		Press(shower.transform.position);
		foreach (Bubble b in Bubbles())
			MoveTo(b.transform.position, 2);
		Release();
		Engine.Seconds(4f);
		List<WaterDrip> drips = UnityObjectHelper.FindObjectsByType<WaterDrip>().Where(d => d.name.EndsWith("(Clone)")).ToList();
		Bounds forehead = GameObject.Find("forehead").collider.bounds, chin = GameObject.Find("chin").collider.bounds;
		Assert.All(drips, d => Assert.True(In(forehead, d.transform.position) || In(chin, d.transform.position)));

		Press(towel.transform.position);
		// Each round wipes every drip whose sprite collider is still enabled. The loop ends when
		// none is left, or after 40 rounds.
		for (int i = 0; i < 40 && drips.Any(d => d.transform.Find("sprite").collider.enabled); i++)
			foreach (WaterDrip d in drips.Where(d => d.transform.Find("sprite").collider.enabled))
				MoveTo(d.transform.Find("sprite").position, 2);
		Release();
		// Right after release, each drip is either playing its disappear clip or has no clip
		// playing.
		Assert.All(drips, d => Assert.True(d.animation.IsPlaying("waterdripdisappear") || !d.animation.isPlaying));
		Engine.Seconds(2f);
		Near(new Vector3(20.9f, -0.7f, 1f), towel.transform.position);
		Assert.True(GameObject.Find("step2").GetComponentInChildren<EndParticles>().endSound.isPlaying);
		// The salon is not yet loaded when the end sound starts. It appears only after two more
		// seconds.
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		Engine.Seconds(2f);
		Assert.Contains("salon", Engine.LoadedScenes);
	}

	static GameObject bottle, razor;

	// The shaving scene: the foam step (with the scene's "shaveGel") and the razor step; the head is aligned at its bottom.
	static void BuildShaving ()
	{
		Minigame4Step1 s1 = Step<Minigame4Step1>(0, 0f);
		Props(s1.gameObject, -0.7f);
		bottle = Tool<FoamBottle>(s1.gameObject, "foambottle").gameObject;
		Trigger(bottle, "dropPosition", new Vector3(0f, -0.15f, 0f), new Vector3(0.04f, 0.04f, 2.4f));
		Child(bottle, "castpoints/point");
		Child(bottle, "foam").AddComponent<ParticleEmitter>();
		// A null parent places shaveGel at the root of the scene, where the foam step finds it.
		// The test helpers count only its clones.
		GameObject gel = Child(null, "shaveGel", new Vector3(0f, 1.6f, 1.95f));
		Anim(gel, Clip("geldisappear", 0.5f, "DestroySelf"));
		gel.AddComponent<GelBehaviour>();

		s1.step2 = Step<Minigame4Step2>(1, 10f);
		Props(s1.step2.gameObject, -0.7f);
		razor = Tool<Razor>(s1.step2.gameObject, "razor").gameObject;
		// Pointing the razor at animalPlace turns it toward the head while it is dragged.
		razor.AddComponent<RotateToTarget>().target = s1.step2.transform.Find("animalPlace");
		Trigger(razor, "cutCollider", Vector3.zero, new Vector3(0.05f, 0.05f, 2.4f));
		Child(razor, "paintPoint");
	}

	/// <summary>
	/// Only clones count, as with the drips, so the root shaveGel template is left out.
	/// </summary>
	static List<GelBehaviour> Gels () { return UnityObjectHelper.FindObjectsByType<GelBehaviour>().Where(g => g.name.EndsWith("(Clone)")).ToList(); }

	// Sprays the foam (the bottle's drop point is 0.15 below it) over the beard areas at these head-local x,
	// coming down to each from above the beard.
	static void Spray (params float[] xs)
	{
		foreach (float x in xs)
		{
			// The drop point sits 0.15 below the bottle, so the bottle at y -0.3 drops foam at y
			// -0.45. That is the gel height checked in the foam test. The small 0.03 sway to each
			// side spreads the foam around x.
			MoveTo(new Vector3(x, -0.05f, 1f), 3);
			MoveTo(new Vector3(x - 0.03f, -0.3f, 1f), 3);
			MoveTo(new Vector3(x + 0.03f, -0.3f, 1f), 4);
			MoveTo(new Vector3(x, -0.05f, 1f), 3);
		}
	}

	static AnimalHead StartShaving ()
	{
		Begin();
		Head(AnimalType.Bear);
		Minigame(MinigameType.MiniGame4ShaveBeard, AnimalType.Bear, Gender.Male, BuildShaving);
		return AnimalHead.GetCurrentHead();
	}

	[Fact]
	public void FoamSprayedOverThreeOfTheFiveBeardAreasCompletesTheFoamStep ()
	{
		AnimalHead head = StartShaving();
		Near(new Vector3(0f, 0f, 2f), head.transform.position);
		Assert.True(head.transform.Find("gameobjects/beard/beard").renderer.enabled);
		Assert.Equal("anchor", bottle.transform.parent.name);

		// Sprayed over the forehead, the foam makes no gel.
		Press(bottle.transform.position);
		Assert.True(bottle.GetComponent<FoamBottle>().pickupSound.isPlaying);
		// At y 0.6 the bottle is over the forehead, so no gel clone may appear there.
		MoveTo(new Vector3(0f, 0.6f, 1f), 4);
		MoveTo(new Vector3(0.1f, 0.6f, 1f), 4);
		Assert.Empty(Gels());
		Spray(-0.3f, 0f);
		// Two beard areas are not enough: after 1.5 s the bottle is still held and the camera has
		// not moved. The third area, sprayed next, completes the step.
		Engine.Seconds(1.5f);
		Assert.Null(bottle.transform.parent);
		Near(new Vector3(0f, 0f, 0f), Camera.main.transform.position);
		Spray(0.3f);
		Assert.True(bottle.GetComponent<FoamBottle>().foamSound.isPlaying);
		Release();
		List<GelBehaviour> gels = Gels();
		Assert.All(gels, g => Assert.Same(head.transform, g.transform.parent));
		foreach (float x in new[] { -0.3f, 0f, 0.3f })
			Assert.Contains(gels, g => Mathf.Abs(g.transform.localPosition.x - x) <= 0.05f && Mathf.Abs(g.transform.localPosition.y + 0.45f) <= 0.05f);
		// No gel may appear between the sprayed areas, meaning within 0.06 of x = ±0.15.
		Assert.DoesNotContain(gels, g => Mathf.Abs(Mathf.Abs(g.transform.localPosition.x) - 0.15f) < 0.06f);

		Engine.Seconds(2.1f);
		Near(new Vector3(0.9f, -0.7f, 1f), bottle.transform.position);
		Near(new Vector3(10f, 0f, 0f), Camera.main.transform.position);
		Near(new Vector3(10f, 0f, 2f), head.transform.position);
		Assert.Equal("anchor", razor.transform.parent.name);
	}

	[Fact]
	public void RazorShavesTheFoamFlinchingAtMostTwiceThenTheSalonLoads ()
	{
		AnimalHead head = StartShaving();
		Press(bottle.transform.position);
		Spray(-0.3f, 0f, 0.3f);
		Release();
		// After 3.5 s the foam layer shows, the beard is hidden and every gel clone has gone.
		Engine.Seconds(3.5f);
		Transform foam = head.transform.Find("gameobjects/beard/foam");
		Assert.True(foam.renderer.enabled);
		Assert.False(head.transform.Find("gameobjects/beard/beard").renderer.enabled);
		Assert.Empty(Gels());

		// Held on the left cheek for 15 s, the animal flinches twice, no more.
		Press(razor.transform.position);
		Assert.True(head.curiousSound.isPlaying);
		// The head is at x 10, so x 9.65 puts the razor on the left cheek at head-local x -0.35.
		MoveTo(new Vector3(9.65f, 0.05f, 1f), 5);
		Transform hurtMouth = head.transform.Find("head/mouth/sneeze-open");
		int flinches = 0;
		bool hurt = false;
		// The loop counts each frame where the sneeze-open mouth turns full scale after a frame
		// when it was not. A flinch that lasts several frames is therefore counted once.
		for (int i = 0; i < 450; i++)
		{
			Engine.Frame();
			if (hurtMouth.localScale == Vector3.one && !hurt)
				flinches++;
			hurt = hurtMouth.localScale == Vector3.one;
		}
		Assert.Equal(2, flinches);

		PaintingCutOutCounter counter = foam.GetComponent<PaintingCutOutCounter>();
		Assert.True(counter.GetRemainingPercentage() > 0.5f);
		// The razor makes three full sweeps from x 9.5 to 10.5, at y -0.55, -0.45 and -0.35.
		for (float y = -0.55f; y < -0.3f; y += 0.1f)
		{
			MoveTo(new Vector3(9.5f, y, 1f), 3);
			MoveTo(new Vector3(10.5f, y, 1f), 8);
		}
		Release();
		Assert.True(counter.GetRemainingPercentage() < 0.05f);
		Texture2D tex = (Texture2D)foam.renderer.material.mainTexture;
		// The cut-out counter and the texture must agree: fewer than 5% of the foam texture's
		// pixels may still have any alpha.
		Assert.True(tex.GetPixels().Count(c => c.a > 0f) < 0.05f * tex.width * tex.height);
		Assert.True(GameObject.Find("step1").GetComponentInChildren<EndParticles>().endSound.isPlaying);
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		Engine.Seconds(3.2f);
		Near(new Vector3(10.9f, -0.7f, 1f), razor.transform.position);
		// The list must match this order exactly: loader, the shaving minigame, backbutton, then
		// salon with its own backbutton.
		Assert.Equal(new[] { "loader", "minigame4shavebeard", "backbutton", "salon", "backbutton" }, Engine.LoadedScenes);
	}
}
