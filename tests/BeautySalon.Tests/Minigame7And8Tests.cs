/*
 * Builds the facial-mask and nose-hair minigame scenes in code and checks them through simulated
 * input and advancing engine time. The scene builders store the objects the tests need in static
 * fields. A test must therefore call FacialMask or StartNoseHair before it uses them, and each
 * later call overwrites them. FacialMask can start from any of the four mask steps, so a test
 * begins at the step it checks, and only the steps from that one on are built, 10 units apart in
 * x.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

// Minigame 7 (stir the yogurt, spread the mask, cucumber slices on the eyes, wipe it all off) and minigame 8 (pull
// out the nose hairs), each started from the salon through BeautySalonLoader.
public class Minigame7And8Tests
{
	static GameObject Touchable (GameObject parent, string name, Vector3 localPosition, float size)
	{
		GameObject go = Child(parent, name, localPosition);
		go.AddComponent<UnityInputDetectorBehaviour>();
		Box(go, new Vector3(size, size, 0.2f));
		return go;
	}

	/// <summary>
	/// These are eight points relative to the head. Indices 3 to 7 place the five colliders
	/// MaskHead adds, and Spread and the wipe test visit all eight.
	/// </summary>
	static Vector3[] maskAreas = {
		new Vector3(0f, 0.45f), new Vector3(-0.3f, 0f), new Vector3(0.3f, 0f), new Vector3(0f, 0.15f),
		new Vector3(0f, -0.2f), new Vector3(0f, -0.45f), new Vector3(-0.55f, 0.45f), new Vector3(0.55f, 0.45f) };

	// The kit's head with five more mask areas (eight in all) and black eyes that can fade.
	static void MaskHead (AnimalType type)
	{
		Head(type, go => {
			string[] names = { "nose", "mouth", "chin", "leftear", "rightear" };
			for (int i = 0; i < names.Length; i++)
				Box(Child(go, "gameobjects/facialmaskcolliders/mask/" + names[i], maskAreas[i + 3]), new Vector3(0.15f, 0.15f, 0.2f), true);
			// Both black eyes get a one-second blackeyefade clip, which the wipe test expects to
			// play once a slice falls.
			foreach (string eye in new[] { "blackeyeLeft", "blackeyeRight" })
				Anim(go.transform.Find("gameobjects/blackeyes/" + eye).gameObject, Clip("blackeyefade", 1f));
		});
	}

	/// <summary>
	/// These are set by the step builders; a step that FacialMask skips leaves its field holding an
	/// object from an earlier test.
	/// </summary>
	static GameObject mixer, bowl, handedPaste, tissue;
	static GameObject[] slices;

	static void StirStep (int id, float x)
	{
		GameObject s = Step<Minigame7Step1>(id, x).gameObject;
		bowl = Child(s, "yogurtBowl", new Vector3(0f, 0f, 2f));
		Anim(bowl, Clip("yogurtcolor", 2f));
		bowl.AddComponent<YogurtBowl>();
		foreach (string size in new[] { "Big", "Small", "XSmall" })
			for (int i = 0; i < 2; i++)
			{
				// There are two berries in each of berriesBig, berriesSmall and berriesXSmall. The
				// test expects the small groups to start at scale zero and each stirring stage to
				// reveal the next group.
				GameObject berry = Child(bowl, "yogurt/berries" + size + "/berry" + i, new Vector3(0.1f * i, 0f, 0f));
				Anim(berry, Clip("berryappear", 0.5f), Clip("berrydisappear", 0.5f));
				berry.AddComponent<Strawberry>();
			}
		Child(s, "mixerplace", new Vector3(0f, 0f, 1f));
		mixer = Touchable(s, "mixer", new Vector3(0.6f, -0.5f, 1f), 0.2f);
		YogurtMixer m = mixer.AddComponent<YogurtMixer>();
		// The mixer is wired to the yogurt under the bowl and to its own mixing sound.
		m.yogurt = bowl.transform.Find("yogurt").gameObject;
		m.mixingSound = Sound(Child(mixer, "mixingSound"));
		EndParticles(s, new Vector3(0f, 0.5f, 1f));
	}

	static void SpreadStep (int id, float x)
	{
		Minigame7Step2 step = Step<Minigame7Step2>(id, x);
		GameObject s = step.gameObject;
		s.AddComponent<UnityInputDetectorBehaviour>();
		step.applyPasteSound = Sound(Child(s, "applyPasteSound"));
		PandaHand(s, new Vector3(0.9f, -0.6f, 1f));
		Child(s, "animalplace", new Vector3(0f, 0f, 2f));
		handedPaste = Touchable(s, "handedpaste", new Vector3(-1.2f, -0.8f, 1f), 0.3f);
		handedPaste.AddComponent<HandedPaste>().touchedSound = Sound(Child(handedPaste, "touchedSound"));
		// The paste has appear and disappear clips, the latter ending in DestroySelf. Blobs on the
		// head are Paste components, and wiping should set each one playing pastedisappear.
		GameObject paste = Child(s, "paste", new Vector3(-1.2f, 0.8f, 1.9f));
		Anim(paste, Clip("pasteappear", 0.3f), Clip("pastedisappear", 0.3f, "DestroySelf"));
		Box(paste, new Vector3(0.1f, 0.1f, 0.1f));
		paste.AddComponent<Paste>();
		// The trigger at z 1.9 is 0.2 deep (1.8 to 2.0), so it overlaps the mask colliders at z 2
		// (1.9 to 2.1).
		GameObject touch = Child(s, "touchcollider", new Vector3(0f, 0f, 1.9f));
		Box(touch, new Vector3(0.1f, 0.1f, 0.2f), true);
		touch.AddComponent<Rigidbody>();
		touch.AddComponent<TouchCollider>();
	}

	// The slices wait beside the scene at z 1.9, deep enough to meet the eye colliders of the head at z 2.
	static void SliceStep (int id, float x)
	{
		GameObject s = Step<Minigame7Step3>(id, x).gameObject;
		PandaHand(s, new Vector3(0.9f, -0.6f, 1.9f));
		Child(s, "animalplace", new Vector3(0f, 0f, 2f));
		GameObject sparkle = Child(s, "smallsparkle", new Vector3(0f, 0f, 1f));
		sparkle.AddComponent<ParticleEmitter>();
		sparkle.AddComponent<SmallSparkle>();
		slices = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The two slices are stacked 0.3 apart at x -1.2, with kinematic bodies so that only
			// drags move them.
			GameObject go = Touchable(s, "cucumber" + i, new Vector3(-1.2f, -0.8f + 0.3f * i, 1.9f), 0.15f);
			go.AddComponent<Drag>();
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			Cucumber c = go.AddComponent<Cucumber>();
			c.grabSound = Sound(Child(go, "grabSound"));
			c.placeSound = Sound(Child(go, "placeSound"), 2f);
			slices[i] = go;
		}
	}

	static void WipeStep (int id, float x)
	{
		GameObject s = Step<Minigame7Step4>(id, x).gameObject;
		PandaHand(s, new Vector3(0.9f, -0.6f, 1f));
		Child(s, "animalplace", new Vector3(0f, 0f, 2f));
		EndParticles(s, new Vector3(0f, 0.5f, 1f));
		// The fall sound is created at the scene root rather than under the step.
		Sound(Child(null, "CucumberFallSound"));
		tissue = Touchable(s, "tissue", new Vector3(-1.2f, -0.8f, 1f), 0.3f);
		tissue.AddComponent<Drag>();
		Tissue t = tissue.AddComponent<Tissue>();
		t.takenSound = Sound(Child(tissue, "takenSound"));
		t.wipeMaskAwaySound = Sound(Child(tissue, "wipeMaskAwaySound"));
		// The 2.4 deep trigger spans z -0.2 to 2.2 around the tissue at z 1, so it reaches the
		// head at z 2 and the slices at z 1.9.
		Trigger(tissue, "tissuecollider", Vector3.zero, new Vector3(0.2f, 0.2f, 2.4f));
		GameObject normal = Child(tissue, "spriteNormal");
		Sprite(normal, "tissue");
		Anim(normal, Clip("toweldisappear", 0.3f));
		Sprite(Child(tissue, "spriteRumple"), "tissuerumpled");
	}

	// Minigame 7's scene from the given step on (ids 0-3, 10 units apart).
	static void FacialMask (AnimalType type, int first)
	{
		Begin();
		MaskHead(type);
		// steps[i] is called with id i and x = 10 i, so for example step 3 sits at x 30, which
		// matches the head position the slice test asserts.
		Action<int, float>[] steps = { StirStep, SpreadStep, SliceStep, WipeStep };
		Minigame(MinigameType.MiniGame7FacialMask, type, Gender.Female, () => {
			for (int i = first; i < 4; i++)
				steps[i](i, 10f * i);
		});
	}

	static void Near (Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " vs " + actual); }

	static AnimalHead CurrentHead { get { return AnimalHead.GetCurrentHead(); } }
	static Vector3 OnHead (Vector3 p) { return CurrentHead.transform.position + p; }
	static int Pastes () { return CurrentHead.GetComponentsInChildren<Paste>().Length; }
	/// <summary>
	/// Tools handed out by a step are expected to be parented to the hand's anchor here.
	/// </summary>
	static Transform Anchor (int step) { return GameObject.Find("step" + step).transform.Find("PandaHand/Sprite/anchor"); }

	// Takes the paste from the hand and dabs it on the mask areas in turn, one blob a frame, until the step ends.
	static void Spread ()
	{
		Press(handedPaste.transform.position);
		// Spread makes at most 60 moves and stops once more than 50 blobs are on the head; the
		// wipe test then expects 51.
		for (int i = 0; i < 60 && Pastes() <= 50; i++)
			MoveTo(OnHead(maskAreas[i % 8]));
		Release();
		Engine.Seconds(0.6f);
	}

	static void Place (GameObject slice, Vector3 eye)
	{
		TestKit.Drag(slice.transform.position, OnHead(eye));
		// The 1.1 s wait lets the slice settle or return.
		Engine.Seconds(1.1f);
	}

	static Vector3 leftEye = new Vector3(-0.2f, 0.3f), rightEye = new Vector3(0.2f, 0.3f);

	[Fact]
	public void MixerStirredInCirclesGoesThroughThreeStagesThenTheMaskStepBegins ()
	{
		FacialMask(AnimalType.Bear, 0);
		Transform small = bowl.transform.Find("yogurt/berriesSmall"), xsmall = bowl.transform.Find("yogurt/berriesXSmall");
		Assert.Equal(Vector3.zero, small.localScale);

		Press(mixer.transform.position);
		// When pressed, the mixer is expected on a 0.18 radius circle around mixerplace at (0, 0,
		// 1).
		Assert.Equal(0.18f, (mixer.transform.position - new Vector3(0f, 0f, 1f)).magnitude, 3);
		// Holding the mixer still for 60 frames reveals no berries.
		Engine.Frames(60);
		Assert.Equal(Vector3.zero, small.localScale);
		int turn = 0;
		// Each stir is 52 moves around a circle of radius 0.4, spaced 0.35 rad apart (18.2 rad in
		// all, nearly three turns). turn carries over, so each stir continues the same circle.
		Action stir = () => { for (int i = 0; i < 52; i++, turn++) MoveTo(new Vector3(0.4f * Mathf.Cos(turn * 0.35f), 0.4f * Mathf.Sin(turn * 0.35f), 2f)); };
		// The first stir reveals the small berries and starts hiding the big ones, the second
		// reveals the extra-small ones, and the third ends the step.
		stir();
		Assert.Equal(Vector3.one, small.localScale);
		Assert.Equal(Vector3.zero, xsmall.localScale);
		Assert.True(small.GetChild(0).animation.IsPlaying("berryappear"));
		Assert.True(bowl.transform.Find("yogurt/berriesBig").GetChild(0).animation.IsPlaying("berrydisappear"));
		Assert.Equal(0.18f, (mixer.transform.position - new Vector3(0f, 0f, 1f)).magnitude, 3);
		Assert.True(mixer.GetComponent<YogurtMixer>().mixingSound.isPlaying);
		stir();
		Assert.Equal(Vector3.one, xsmall.localScale);
		EndParticles stars = GameObject.Find("step0").GetComponentInChildren<EndParticles>();
		Assert.False(stars.endSound.isPlaying);
		stir();
		Release();
		Assert.True(stars.endSound.isPlaying);
		Assert.True(stars.GetComponentInChildren<ParticleEmitter>().emit);
		Assert.False(mixer.GetComponent<YogurtMixer>().enabled);
		Engine.Seconds(1f);
		Assert.False(stars.GetComponentInChildren<ParticleEmitter>().emit);
		// Between steps there is no head. After 1.1 s more a bear head appears and the paste waits
		// at step 1's anchor.
		Assert.Null(CurrentHead);
		Engine.Seconds(1.1f);
		Assert.Equal(AnimalType.Bear, CurrentHead.animalType);
		Assert.Same(Anchor(1), handedPaste.transform.parent);
	}

	[Fact]
	public void PasteTakenFromTheHandLeavesBlobsOnTheMaskAndEnoughCoverageEndsTheStep ()
	{
		FacialMask(AnimalType.Pig, 1);
		AnimalHead head = CurrentHead;
		Assert.Equal(new Vector3(10f, 0f, 2f), head.transform.position);
		Assert.True(head.transform.Find("gameobjects/blackeyes/blackeyeLeft").renderer.enabled);
		Assert.Same(Anchor(1), handedPaste.transform.parent);

		Press(handedPaste.transform.position);
		Assert.Null(handedPaste.transform.parent);
		Assert.True(handedPaste.GetComponent<HandedPaste>().touchedSound.isPlaying);
		// A point 0.8 above the head is off the mask, so no blob is made.
		MoveTo(OnHead(new Vector3(0f, 0.8f)));
		Assert.Equal(0, Pastes());
		// The first blob removes the handed paste, and a further move of only 0.05 adds no blob.
		MoveTo(OnHead(new Vector3(-0.2f, 0.45f)));
		Assert.Equal(1, Pastes());
		Assert.True(handedPaste == null);
		MoveTo(OnHead(new Vector3(-0.15f, 0.45f)));
		Assert.Equal(1, Pastes());
		// Moving ±0.2 in turn adds one blob per move, and a satisfied sound is expected exactly
		// when the count reaches 25.
		for (int i = 0; i < 60; i++)
		{
			MoveTo(OnHead(new Vector3(i % 2 == 0 ? 0.2f : -0.2f, 0.45f)));
			if (Pastes() <= 25)
				Assert.Equal(Pastes() == 25, head.satisfiedSound.isPlaying || head.satisfiedSound2.isPlaying);
		}
		Paste blob = head.GetComponentsInChildren<Paste>().Last();
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		Assert.Equal(2, blob.gameObject.layer);
		Assert.True(blob.animation.IsPlaying("pasteappear"));
		// After 61 blobs on the forehead the step is still open. One blob on the left area makes
		// 62, the right area adds none, and after release the slices are at the hand's anchor.
		Assert.Equal(61, Pastes());
		MoveTo(OnHead(maskAreas[1]));
		Assert.Equal(62, Pastes());
		MoveTo(OnHead(maskAreas[2]));
		Assert.Equal(62, Pastes());
		Release();
		Engine.Seconds(0.6f);
		Assert.Same(Anchor(2), slices[0].transform.parent);
	}

	[Fact]
	public void MaskWithManyUntouchedAreasEndsOnlyAfterMoreThanAHundredBlobs ()
	{
		FacialMask(AnimalType.Pig, 1);
		Press(handedPaste.transform.position);
		// When only the forehead is rubbed, 100 blobs do not end the step; two more moves bring a
		// 101st, and release then ends it.
		for (int i = 0; i < 100; i++)
			MoveTo(OnHead(new Vector3(i % 2 == 0 ? 0.2f : -0.2f, 0.45f)));
		Assert.Equal(100, Pastes());
		MoveTo(OnHead(new Vector3(0f, 0.45f)));
		MoveTo(OnHead(new Vector3(0.2f, 0.45f)));
		Assert.Equal(101, Pastes());
		Release();
		Engine.Seconds(0.6f);
		Assert.Same(Anchor(2), slices[0].transform.parent);
	}

	[Fact]
	public void EachSliceDraggedOntoAnEyeStaysThereAndBothPlacedEndTheStep ()
	{
		FacialMask(AnimalType.Sheep, 1);
		Spread();
		Assert.Same(Anchor(2), slices[0].transform.parent);
		// Dropped away from the eyes, the slice leaves the anchor and stays where it was let go.
		TestKit.Drag(slices[0].transform.position, OnHead(new Vector3(-0.9f, 0.6f)));
		Assert.Null(slices[0].transform.parent);
		Assert.True(slices[0].GetComponent<Cucumber>().grabSound.isPlaying);
		Engine.Seconds(1.1f);
		Assert.Null(slices[0].transform.parent);
		Assert.Equal(OnHead(new Vector3(-0.9f, 0.6f)).x, slices[0].transform.position.x, 3);

		Place(slices[0], leftEye);
		Assert.Same(CurrentHead.transform, slices[0].transform.parent);
		Assert.Equal(OnHead(leftEye).x, slices[0].transform.position.x, 3);
		Assert.Equal(OnHead(leftEye).y, slices[0].transform.position.y, 3);
		Assert.Equal(new Vector3(0.65f, 0.65f, 1f), slices[0].transform.localScale);
		Assert.True(slices[0].GetComponent<Cucumber>().placeSound.isPlaying);
		Assert.True(GameObject.Find("smallsparkle").particleEmitter.particleCount > 0);
		// After placing, the left eye's cucumber collider is expected to be disabled.
		Assert.False(CurrentHead.transform.Find("gameobjects/facialmaskcolliders/cucumber/lefteye").collider.enabled);
		Assert.Same(Anchor(2), slices[1].transform.parent);

		Place(slices[1], rightEye);
		Assert.Same(CurrentHead.transform, slices[1].transform.parent);
		Assert.Equal(OnHead(rightEye).x, slices[1].transform.position.x, 3);
		// CucumberDrop is added to the slices only a second after the second one is placed, when
		// the head has moved to step 3's x of 30 and the tissue has been handed over.
		Assert.Null(slices[0].GetComponent<CucumberDrop>());
		Engine.Seconds(1f);
		Assert.Equal(new Vector3(30f, 0f, 2f), CurrentHead.transform.position);
		Assert.NotNull(slices[0].GetComponent<CucumberDrop>());
		Assert.Same(Anchor(3), tissue.transform.parent);
	}

	[Fact]
	public void TissueWipesThePasteAndTappedSlicesFallThenNothingLeftEndsTheGame ()
	{
		FacialMask(AnimalType.Walrus, 1);
		Spread();
		Place(slices[0], rightEye);
		Place(slices[1], leftEye);
		Engine.Seconds(1f);
		Vector3 start = tissue.transform.position;
		Tissue t = tissue.GetComponent<Tissue>();

		Press(start);
		Assert.Null(tissue.transform.parent);
		Assert.True(t.takenSound.isPlaying);
		Assert.True(tissue.transform.Find("spriteNormal").animation.IsPlaying("toweldisappear"));
		Assert.True(tissue.transform.Find("spriteRumple").renderer.enabled);
		int before = CurrentHead.GetComponentsInChildren<Collider>().Count(c => c.enabled && c.GetComponent<Paste>() != null);
		// There are 51 blobs, because Spread stops at the first count above 50.
		Assert.Equal(51, before);
		// Passing the tissue over all eight areas disables every blob's collider and starts each
		// blob's disappear clip.
		foreach (Vector3 area in maskAreas)
			MoveTo(OnHead(area));
		MoveTo(OnHead(new Vector3(-1f, -0.8f)));
		Assert.True(t.wipeMaskAwaySound.isPlaying);
		Assert.Equal(0, CurrentHead.GetComponentsInChildren<Collider>().Count(c => c.enabled && c.GetComponent<Paste>() != null));
		Assert.True(CurrentHead.GetComponentsInChildren<Paste>().All(p => p.animation.IsPlaying("pastedisappear")));
		Release();
		Engine.Seconds(1f);
		// The step does not end while slices are still on the eyes.
		Assert.False(GameObject.Find("step3").GetComponentInChildren<EndParticles>().endSound.isPlaying);

		// A tapped slice falls and is destroyed within 1.3 s, and a black eye starts fading.
		Tap(slices[0]);
		Assert.Null(slices[0].transform.parent);
		Engine.Seconds(1.3f);
		Assert.True(slices[0] == null);
		Assert.True(CurrentHead.transform.Find("gameobjects/blackeyes/blackeyeLeft").animation.isPlaying);
		// The second slice is knocked off by dragging the tissue onto it.
		TestKit.Drag(tissue.transform.position, slices[1].transform.position, 1);
		Assert.True(GameObject.Find("CucumberFallSound").audio.isPlaying);
		Engine.Seconds(1.3f);
		Assert.True(slices[1] == null);
		Engine.Seconds(0.7f);
		Assert.True(GameObject.Find("step3").GetComponentInChildren<EndParticles>().endSound.isPlaying);
		Engine.Seconds(1f);
		// The tissue returns to where it started within step 3: x 30 - 1.2 = 28.8.
		Near(new Vector3(28.8f, -0.8f, 1f), tissue.transform.position);
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		Engine.Seconds(2f);
		Assert.Contains("salon", Engine.LoadedScenes);
		// No logged message may contain the text couldn't be called.
		Assert.DoesNotContain(Engine.Log, l => l.Contains("couldn't be called"));
	}

	// ---- Minigame 8 ----

	static GameObject[] hairs;

	// The nose prefab with two hairs on the left and one on the right.
	static void Nose (AnimalType type)
	{
		// The asset path comes from the lower-cased animal type, so Pig gives
		// prefabs/nose/pignose.
		Asset("prefabs/nose/" + type.ToString().ToLower() + "nose", go => {
			AnimalNose nose = go.AddComponent<AnimalNose>();
			nose.animalType = type;
			nose.embarassedSound = Sound(Child(go, "sounds/embarassed"));
			nose.getHurtFromNoseHair = Sound(Child(go, "sounds/hurtfromhair"));
			nose.getHurtSounds = new[] { Sound(Child(go, "sounds/hurt1")), Sound(Child(go, "sounds/hurt2")) };
			nose.happySounds = new[] { Sound(Child(go, "sounds/happy1")), Sound(Child(go, "sounds/happy2")) };
			// The tests read these clips by clipId: 1 is dragout while pulling, 2 is dragendnotout
			// after a short pull, and 3 is smile at the end.
			AnimatedSprite(Child(go, "face"), "drag", "dragout", "dragendnotout", "smile");
			Child(go, "bottommarker", new Vector3(0f, -0.3f, 0f));
			// Hairs sit at x -0.25 and -0.1 (left group) and 0.15 (right group), 0.1 in front of
			// the nose, and isLeft follows the sign of x.
			foreach (Vector3 p in new[] { new Vector3(-0.25f, 0f), new Vector3(-0.1f, 0f), new Vector3(0.15f, 0f) })
			{
				GameObject hair = Touchable(go, (p.x < 0f ? "LeftNoseHairs" : "RightNoseHairs") + "/hair" + p.x, p + new Vector3(0f, 0f, -0.1f), 0.08f);
				hair.AddComponent<Drag>();
				hair.AddComponent<Rigidbody>().useGravity = false;
				hair.AddComponent<NoseHair>().isLeft = p.x < 0f;
			}
		});
	}

	static void BuildNoseHair ()
	{
		GameObject s = Step<Game8Step1>(0, 0f).gameObject;
		Sound(Child(s, "ScreenSparkleSound"));
		Child(s, "AnimalNose", new Vector3(0f, 0f, 2f));
		GameObject sparkle = Child(s, "ScreenSparkle");
		sparkle.AddComponent<ParticleEmitter>();
		sparkle.AddComponent<ScreenSparkle>();
		GameObject face = Child(s, "twitch", new Vector3(0f, 0f, 2f));
		// The test expects twitchleft when a left hair is pressed, twitchright for the right one,
		// and endAnimation once all are out.
		Anim(face, Clip("twitchleft", 1f), Clip("twitchright", 1f), Clip("endAnimation", 1f));
		face.AddComponent<animationcontrol>();
		GameObject dragOut = Child(s, "dragoutsound");
		Sound(dragOut);
		dragOut.AddComponent<DragOutHairSound>();
		GameObject floor = Child(s, "floor", new Vector3(0f, -1.5f, 2f));
		// The floor is centred at y -1.5 and is 0.4 tall, spanning -1.7 to -1.3; hairs that fall
		// are expected below -1.3.
		Box(floor, new Vector3(4f, 0.4f, 1f), true);
		floor.AddComponent<DropFloor>();
	}

	static AnimalNose StartNoseHair (AnimalType type)
	{
		Begin();
		Nose(type);
		Minigame(MinigameType.MiniGame8PullOutNoseHair, type, Gender.Male, BuildNoseHair);
		AnimalNose nose = AnimalNose.GetCurrentNose();
		// In hierarchy order the left group comes first, so hairs[2] is the single right hair.
		hairs = nose.GetComponentsInChildren<NoseHair>().Select(h => h.gameObject).ToArray();
		return nose;
	}

	[Fact]
	public void EachHairPulledDownComesOutAndFallsToTheFloorThenAllOutLoadsTheSalon ()
	{
		AnimalNose nose = StartNoseHair(AnimalType.Pig);
		Assert.Equal(new Vector3(0f, 0.3f, 2f), nose.transform.position);
		Assert.True(nose.embarassedSound.isPlaying);
		Engine.Seconds(2.1f);
		tk2dAnimatedSprite face = nose.GetComponentInChildren<tk2dAnimatedSprite>();
		Animation twitch = GameObject.Find("twitch").animation;
		Assert.Equal(3, hairs.Length);

		Vector3 p = hairs[1].transform.position;
		Press(p);
		Assert.True(nose.getHurtFromNoseHair.isPlaying);
		// Pulled only 0.05 in 5 moves, the hair shows dragendnotout and stays in the nose, whose
		// grandchild it remains.
		MoveTo(p + new Vector3(0f, -0.05f), 5);
		Release();
		Assert.Equal(2, face.clipId);
		Engine.Seconds(1f);
		Assert.Same(nose.transform, hairs[1].transform.parent.parent);
		Assert.True(hairs[1].transform.position.y > p.y - 0.1f);

		foreach (GameObject hair in hairs)
		{
			p = hair.transform.position;
			Press(p);
			Assert.True(twitch.IsPlaying(hair == hairs[2] ? "twitchright" : "twitchleft"));
			// Pulled 0.4 down over 40 moves, the hair follows exactly; once released it falls
			// below the floor's top.
			MoveTo(p + new Vector3(0f, -0.4f), 40);
			Assert.Equal(1, face.clipId);
			Assert.True(GameObject.Find("dragoutsound").audio.isPlaying);
			Assert.Equal(p.y - 0.4f, hair.transform.position.y, 2);
			Release();
			Engine.Seconds(0.8f);
			Assert.True(hair.transform.position.y < -1.3f);
		}
		Assert.True(nose.happySounds[0].isPlaying || nose.happySounds[1].isPlaying);
		Assert.True(twitch.IsPlaying("endAnimation"));
		Assert.Equal(3, face.clipId);
		Assert.True(GameObject.Find("ScreenSparkleSound").audio.isPlaying);
		Assert.True(GameObject.Find("ScreenSparkle").particleEmitter.emit);
		Assert.DoesNotContain("salon", Engine.LoadedScenes);
		Engine.Seconds(3f);
		Assert.Contains("salon", Engine.LoadedScenes);
	}

	[Fact]
	public void HairsMoveOnlyDownwardsAndSlowlySoASidewaysOrUpwardPullNeverTearsThemOut ()
	{
		StartNoseHair(AnimalType.Sheep);
		Engine.Seconds(2.1f);
		GameObject hair = hairs[2];
		Vector3 p = hair.transform.position;
		Press(p);
		// A move up and to the side leaves the hair where it is.
		MoveTo(p + new Vector3(0.5f, 0.5f), 40);
		Assert.True((p - hair.transform.position).magnitude < 1e-4f);
		// A single 0.5 jump down advances the hair by only 0.1 / 30 (about 0.0033), and it stays
		// there after release instead of falling.
		MoveTo(p + new Vector3(0f, -0.5f), 1);
		Assert.Equal(p.y - 0.1f / 30f, hair.transform.position.y, 4);
		Release();
		Engine.Seconds(1f);
		Assert.Equal(p.y - 0.1f / 30f, hair.transform.position.y, 4);
		Assert.Equal(p.x, hair.transform.position.x, 4);
	}

	// Take gives the caller what the hand held, loose from the anchor.
	[Fact]
	public void ThePandaHandsTakeReturnsTheToolItHeld ()
	{
		Begin();
		// The hand is placed on a bare object named step3 so that Anchor(3) finds its anchor.
		PandaHand hand = PandaHand(Child(null, "step3"), new Vector3(0.9f, -0.6f, 1f));
		GameObject tool = Child(null, "tool");
		Engine.Frame();
		hand.Show(tool);
		// One second lets the tool reach the anchor before Take is called.
		Engine.Seconds(1f);
		Assert.Same(Anchor(3), tool.transform.parent);
		Assert.Same(tool, hand.Take());
		Assert.Null(tool.transform.parent);
	}
}
