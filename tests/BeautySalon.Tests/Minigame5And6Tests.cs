/*
 * Builds the party-look and jewelry minigame scenes in code with TestKit helpers, starts each one
 * from the salon for a chosen animal, and then drives it with simulated presses, drags and taps
 * while engine time advances. Begin and Head set up the animal before Minigame runs a scene
 * builder such as PartyLookScene or JewelryScene. The Facts then look objects up by name, so the
 * names given to children must match the ones the tests search for. Fixed waits in seconds between
 * actions let clips and step changes finish, so shortening them makes the assertions run
 * mid-transition.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestKit;

// Minigame 5 (party look: blush, perfume, accessories) and minigame 6 (jewelry: beads, necklace), started
// from the salon's BeautySalonLoader.LoadGameForAnimal with the chosen animal.
public class Minigame5And6Tests
{
	/// <summary>
	/// The head is expected to sit here during minigame 5; each step's AnimalFace child is placed
	/// at this point, and two tests assert that the head's position equals it.
	/// </summary>
	static readonly Vector3 Face = new Vector3(0f, 0f, 2f);

	/// <summary>
	/// A kinematic body with gravity off: physics never moves it, so only drags and game code do.
	/// </summary>
	static void Kinematic (GameObject go)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
	}

	static void Sparkle (GameObject parent)
	{
		// The child named ScreenSparkle carries both the emitter and the ScreenSparkle component,
		// and the tests find it by that name to check emit.
		Child(parent, "ScreenSparkle").AddComponent<ParticleEmitter>().gameObject.AddComponent<ScreenSparkle>();
	}

	static void Near (Vector3 expected, Vector3 actual)
	{
		// Positions reached by motion over time are rarely exact, so vectors count as equal within
		// one thousandth of a unit, and both are printed when they differ.
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
	}

	/// <summary>
	/// When no object has that name, GameObject.Find returns null and this call throws.
	/// </summary>
	static T Find<T> (string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	// ---- Minigame 5: three steps at one place, sharing the panda hand ----

	static void PartyLookHead (GameObject head)
	{
		// The cheeks sit 0.3 to either side of centre and start with a fully transparent blush
		// sprite; the test rubs each cheek's collider until its alpha reaches 1.
		foreach (string side in new[] { "LeftCheek", "RightCheek" }) {
			GameObject cheek = Child(head, "gameobjects/blush/" + side, new Vector3(side == "LeftCheek" ? -0.3f : 0.3f, -0.05f, 0f));
			Sprite(cheek, "blush").color = new Color(1f, 1f, 1f, 0f);
			Box(cheek, new Vector3(0.3f, 0.3f, 0.2f), true);
		}
		// The hat place is scaled 0.8 on x and y, and a worn hat is expected to take that scale.
		Child(head, "gameobjects/partylook/hatPosition", new Vector3(0f, 0.65f, 0f)).transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		// The earring places lie 0.55 to either side of a parent set 0.1 up; a worn pair is
		// expected to have its LPoint and RPoint on them.
		GameObject ears = Child(head, "gameobjects/partylook/earringsPosition", new Vector3(0f, 0.1f, 0f));
		Child(ears, "LEarringPosition", new Vector3(-0.55f, 0f, 0f));
		Child(ears, "REarringPosition", new Vector3(0.55f, 0f, 0f));
	}

	// An item in the drawer (z 1.4; its box reaches back through the drawer, which it still overlaps when lifted 1.2).
	static GameObject Item (GameObject content, string name, float y, bool earrings)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = content.transform;
		// A local z of -0.1 inside the drawer, which sits at z 1.5, gives the z 1.4 named above.
		go.transform.localPosition = new Vector3(0f, y, -0.1f);
		Kinematic(go);
		go.AddComponent<Drag>();
		if (!earrings) {
			// The box is 1.6 deep and its centre is pushed back 0.6, so from z 1.4 it spans world
			// z 1.2 to 2.8. That covers both the drawer (1.3 to 1.7) and the head at z 2.
			Box(go, new Vector3(0.2f, 0.2f, 1.6f)).center = new Vector3(0f, 0f, 0.6f);
			go.AddComponent<newaccessory>();
			return go;
		}
		// Each earring is a point 0.08 to one side with a ball child that holds the collider. The
		// pair itself has no collider, so Wear grabs it through its first ball.
		foreach (string point in new[] { "LPoint", "RPoint" }) {
			Child(go, point, new Vector3(point == "LPoint" ? -0.08f : 0.08f, 0f, 0f));
			GameObject ball = Child(go, point + "/ball");
			Box(ball, new Vector3(0.08f, 0.08f, 1.6f)).center = new Vector3(0f, 0f, 0.6f);
			ball.AddComponent<UnityInputDetectorBehaviour>();
			ball.AddComponent<Earings>();
		}
		go.AddComponent<newearringscontrol>();
		return go;
	}

	static void PartyLookScene ()
	{
		// Step 1 is the blush step.
		GameObject s1 = Step<Game5Step1>(0, 0f).gameObject;
		PandaHand(s1, new Vector3(-0.6f, 0.3f, 1f));
		Child(s1, "AnimalFace", Face);
		// The brush is expected to end up here one second after both cheeks are done.
		Child(s1, "brushoutposition", new Vector3(-1f, -0.8f, 1f));
		Sound(Child(s1, "ScreenSparkleSound"));
		Sparkle(s1);
		Sound(Child(s1, "brushsound")).gameObject.AddComponent<PlayBrushSound>();
		GameObject brush = Child(s1, "brush", new Vector3(-1.2f, -0.8f, 1f));
		// The brush sits at z 1, and its box centred 0.5 further back spans z 0.75 to 2.25, so it
		// reaches the cheeks at z 2.
		Box(brush, new Vector3(0.15f, 0.15f, 1.5f)).center = new Vector3(0f, 0f, 0.5f);
		Kinematic(brush);
		Anim(brush, Clip("brushing", 0.5f));
		Sound(Child(brush, "TakeHandSound"));
		brush.AddComponent<Drag>();
		brush.AddComponent<DragBrush>();

		GameObject s2 = Step<Game5Step2>(1, 0f).gameObject;
		Child(s2, "AnimalFace", Face);
		Sparkle(s2);
		GameObject perfume = Child(s2, "Perfume", new Vector3(0.8f, 0.3f, 1f));
		Box(perfume, new Vector3(0.2f, 0.3f, 0.2f));
		perfume.AddComponent<UnityInputDetectorBehaviour>();
		// The spray clip is given CheckIfFinished as an event, plus DisableParticleEmitter at 0.3
		// s. The test expects the particles on right after a tap and off 0.6 s later.
		AnimationClip spray = Clip("spray", 0.5f, "CheckIfFinished");
		spray.AddEvent(new AnimationEvent { functionName = "DisableParticleEmitter", time = 0.3f });
		Anim(perfume, spray);
		Sound(Child(perfume, "perfumeSound"));
		Sound(Child(perfume, "screenSparkleSound"));
		Child(perfume, "particles").AddComponent<ParticleEmitter>().gameObject.AddComponent<PerfumeParticle>();
		perfume.AddComponent<Perfume>();

		GameObject s3 = Step<Game5Step3>(2, 0f).gameObject;
		Child(s3, "AnimalFace", Face);
		// After Next is pressed, the drawer is expected to move to this point.
		Child(s3, "containerOutPosition", new Vector3(2f, 0f, 1.5f));
		EndParticles(s3, Vector3.zero).gameObject.name = "endparticles";
		NextButton(s3, new Vector3(-1f, -0.8f, 1f));
		// The drawer holds two items both named hat and two earring pairs, so the test can check
		// that only one of each is worn.
		GameObject swipe = Child(s3, "swipecontainer", new Vector3(1f, 0f, 1.5f));
		Box(swipe, new Vector3(0.5f, 1.6f, 0.2f));
		foreach (string s in new[] { "selectItemSound", "fallBackSound", "scroolSound" })
			Sound(Child(swipe, s));
		swipe.AddComponent<SwipeContainer>();
		swipe.AddComponent<SelectJewelrySound>();
		GameObject content = Child(swipe, "contentcontainer");
		Box(content, new Vector3(0.5f, 2f, 0.4f), true);
		Item(content, "hat", 0.6f, false);
		Item(content, "hat", 0.25f, false);
		Item(content, "earrings", -0.2f, true);
		Item(content, "earrings", -0.55f, true);
	}

	static void PartyLook (Gender gender)
	{
		// The visitor is a sheep, and the gender decides whether the blush step runs (female) or
		// is skipped (male), as the first two tests show.
		Begin();
		Head(AnimalType.Sheep, PartyLookHead);
		Minigame(MinigameType.MiniGame5PartyLook, AnimalType.Sheep, gender, PartyLookScene);
		Engine.Seconds(1f);
	}

	static void Spray (int taps)
	{
		// Each tap is followed by 0.6 s, which is longer than the 0.5 s spray clip, so the next
		// tap is not lost as a tap made mid-spray.
		for (int i = 0; i < taps; i++) {
			Tap(GameObject.Find("Perfume"));
			Engine.Seconds(0.6f);
		}
	}

	// A male visitor: blush skipped, perfume sprayed, the drawer in and the head moved aside.
	static void Accessories ()
	{
		PartyLook(Gender.Male);
		Spray(3);
		// The drawer appears about 3 s after the third spray, and the head moves aside 2.1 s after
		// that, so 5.1 s covers both.
		Engine.Seconds(5.1f);
	}

	static void Wear (GameObject item, Vector3 at)
	{
		// The drag starts at the first collider found rather than at the pivot, so an earring pair
		// is grabbed by one of its balls. The 0.6 s wait lets any return or snap finish.
		Drag(item.GetComponentInChildren<Collider>().transform.position, at);
		Engine.Seconds(0.6f);
	}

	static Transform Place (string name) { return AnimalHead.GetCurrentHead().transform.Find("gameobjects/partylook/" + name); }

	/// <summary>
	/// Holding the brush still does nothing. Rubbing raises each cheek to full alpha, then the
	/// brush leaves and the perfume moves from its step to the hand's anchor.
	/// </summary>
	[Fact]
	public void BothCheeksOfAFemaleVisitorAreBrushedFullThenThePerfumeIsOffered ()
	{
		PartyLook(Gender.Female);
		AnimalHead head = AnimalHead.GetCurrentHead();
		Assert.Equal(Face, head.transform.position);
		GameObject brush = GameObject.Find("brush");
		tk2dSprite[] cheeks = head.transform.Find("gameobjects/blush").GetComponentsInChildren<tk2dSprite>();
		Press(brush.transform.position);
		MoveTo(cheeks[0].transform.position);
		Engine.Frames(10); // a brush held still colours nothing
		Assert.True(cheeks[0].color.a < 0.05f);
		foreach (tk2dSprite cheek in cheeks) {
			// Moving ±0.03 sideways in turn makes the brush travel on every move; each cheek gets
			// at most 80 moves.
			for (int i = 0; i < 80 && cheek.color.a < 1f; i++)
				MoveTo(cheek.transform.position + new Vector3(i % 2 == 0 ? 0.03f : -0.03f, 0f, 0f));
			Assert.True(cheek.color.a >= 1f);
		}
		Assert.True(Find<AudioSource>("ScreenSparkleSound").isPlaying);
		Release();
		Assert.True(Find<ParticleEmitter>("ScreenSparkle").emit);
		Engine.Seconds(1f);
		Near(GameObject.Find("brushoutposition").transform.position, brush.transform.position);
		Assert.Equal("step1", GameObject.Find("Perfume").transform.parent.name);
		// The perfume needs 2.1 s more to reach the hand's anchor.
		Engine.Seconds(2.1f);
		Assert.Equal("anchor", GameObject.Find("Perfume").transform.parent.name);
	}

	[Fact]
	public void AMaleVisitorSkipsTheBlushAndThreeSpraysOfPerfumeCompleteTheStep ()
	{
		PartyLook(Gender.Male);
		GameObject perfume = GameObject.Find("Perfume");
		Assert.Equal("anchor", perfume.transform.parent.name);
		Assert.Equal("step0", GameObject.Find("brush").transform.parent.name);
		Assert.Equal(Face, AnimalHead.GetCurrentHead().transform.position);
		Assert.Null(GameObject.Find("swipecontainer"));
		Tap(perfume);
		Tap(perfume); // a tap while it sprays doesn't count
		Assert.True(perfume.transform.Find("perfumeSound").audio.isPlaying);
		Assert.True(Find<ParticleEmitter>("particles").emit);
		Engine.Seconds(0.6f);
		Assert.False(Find<ParticleEmitter>("particles").emit);
		// Only three sprays that are not made mid-spray count: after two the drawer is still
		// missing, and after the third the sparkle sound plays and the drawer appears within 3 s.
		Spray(1);
		Engine.Seconds(3f);
		Assert.Null(GameObject.Find("swipecontainer"));
		Spray(1);
		Assert.True(perfume.transform.Find("screenSparkleSound").audio.isPlaying);
		Engine.Seconds(3f);
		Assert.NotNull(GameObject.Find("swipecontainer"));
		Engine.Seconds(2.1f);
		// The head ends 0.25 to the left of Face, leaving room for the drawer.
		Near(Face - new Vector3(0.25f, 0f, 0f), AnimalHead.GetCurrentHead().transform.position);
	}

	[Fact]
	public void ItemsDraggedFromTheDrawerSnapOntoTheHeadAndNextEndsTheGame ()
	{
		Accessories();
		Transform head = AnimalHead.GetCurrentHead().transform;
		GameObject hat = UnityObjectHelper.FindObjectByType<newaccessory>().gameObject;
		GameObject earrings = UnityObjectHelper.FindObjectByType<newearringscontrol>().gameObject;
		NextButton next = UnityObjectHelper.FindObjectByType<NextButton>();
		Vector3 start = hat.transform.localPosition;
		Wear(hat, hat.transform.position + new Vector3(0.1f, 0f, 0f)); // let go on the drawer: it goes back
		Near(start, hat.transform.localPosition);
		Near(Vector3.one, hat.transform.localScale);
		Assert.False(next.IsShown());

		// Dropped on the hat place, the hat becomes a child of the head and takes that place's
		// position and its 0.8 scale, and Next becomes visible.
		Wear(hat, Place("hatPosition").position);
		Assert.Same(head, hat.transform.parent);
		Near(Place("hatPosition").position, hat.transform.position);
		Near(new Vector3(0.8f, 0.8f, 1f), hat.transform.localScale);
		Assert.True(next.IsShown());
		// The pair is let go at the world origin rather than on the ear places, yet the test
		// expects both points to land on their places.
		Wear(earrings, Vector3.zero);
		Assert.Same(head, earrings.transform.parent);
		Near(Place("earringsPosition/LEarringPosition").position, earrings.transform.Find("LPoint").position);
		Near(Place("earringsPosition/REarringPosition").position, earrings.transform.Find("RPoint").position);

		// Next is pressed through its Sprite1 child. The end particles fire, the drawer moves out
		// within 2.5 s, and the salon is loaded 0.6 s later.
		Tap(next.transform.Find("Sprite1").gameObject);
		Assert.True(Find<EndParticles>("endparticles").GetComponentInChildren<ParticleEmitter>().emit);
		Engine.Seconds(2.5f);
		Near(GameObject.Find("containerOutPosition").transform.position, GameObject.Find("swipecontainer").transform.position);
		Engine.Seconds(0.6f);
		Assert.Contains("salon", Engine.LoadedScenes);
	}

	/// <summary>
	/// A second hat replaces the first, which goes back to the drawer at its old local position and
	/// scale. A second earring pair likewise sends the first pair back.
	/// </summary>
	[Fact]
	public void TheHeadWearsOneItemOfANameAndOnePairOfEarrings ()
	{
		Accessories();
		Transform head = AnimalHead.GetCurrentHead().transform;
		newaccessory[] hats = UnityObjectHelper.FindObjectsByType<newaccessory>();
		newearringscontrol[] pairs = UnityObjectHelper.FindObjectsByType<newearringscontrol>();
		Vector3 start = hats[0].transform.localPosition, point = pairs[0].transform.Find("LPoint").localPosition;
		Wear(hats[0].gameObject, Place("hatPosition").position);
		Wear(hats[1].gameObject, Place("hatPosition").position);
		Assert.Same(head, hats[1].transform.parent);
		Assert.Equal("contentcontainer", hats[0].transform.parent.name);
		Near(start, hats[0].transform.localPosition);
		Near(Vector3.one, hats[0].transform.localScale);

		Wear(pairs[0].gameObject, Vector3.zero);
		Wear(pairs[1].gameObject, Vector3.zero);
		Assert.Same(head, pairs[1].transform.parent);
		Assert.Equal("contentcontainer", pairs[0].transform.parent.name);
		Near(point, pairs[0].transform.Find("LPoint").localPosition);
	}

	// ---- Minigame 6: beads in step 1 ("Step1", destroyed by step 2), the necklace put on in step 2 ----

	static void Bead (GameObject go)
	{
		// This builds the bead prefab. DestroySelf is the event on the disappear clip, and the
		// bead in drawer place i is expected to show the look named Bead-i.
		Box(go, new Vector3(0.12f, 0.12f, 0.3f));
		Kinematic(go);
		go.AddComponent<Drag>();
		go.AddComponent<SwipeObjectReturner>();
		Anim(go, Clip("jewelappear", 0.2f), Clip("jeweldisappear", 0.3f, "DestroySelf"));
		Sprite(Child(go, "sprite"), "Bead-1", "Bead-2", "Bead-3", "Bead-4");
		go.AddComponent<Jewel2>();
	}

	// Seven places L3 L2 L1 B R1 R2 R3 in a U; B is the bottom and counts as left; beads fall towards B.
	static void Necklace (GameObject parent)
	{
		GameObject list = Child(parent, "necklace", new Vector3(0f, 0.3f, 1f));
		JewelLocation2[] at = new JewelLocation2[7];
		for (int i = 0; i < 7; i++) {
			// Places are 0.25 apart in x with B at the centre. The y value comes from the distance
			// to the nearer end, Math.Min(i, 6 - i): 0 gives 0.5, 1 gives 0.3, 2 gives 0.1 and 3
			// gives 0. For example, R2 (i 5) gives min 1, so y is 0.3.
			GameObject go = Child(list, "L3 L2 L1 B R1 R2 R3".Split(' ')[i], new Vector3(0.25f * (i - 3), new[] { 0.5f, 0.3f, 0.1f, 0f }[Math.Min(i, 6 - i)], 0f));
			Box(go, new Vector3(0.2f, 0.2f, 0.2f), true).center = new Vector3(0f, 0f, 0.1f);
			at[i] = go.AddComponent<JewelLocation2>();
			// Indices 0 to 3 (L3 to B) are LEFT and 4 to 6 are RIGHT.
			at[i].side = i <= 3 ? JewelSide.LEFT : JewelSide.RIGHT;
			at[i].index = i;
		}
		for (int i = 0; i < 7; i++) {
			// ln points one index to the right and rn one to the left. down points towards B (i +
			// 1 on the left arm, i - 1 on the right) and is null only at B. up goes the other way:
			// B's up is L1, and the two ends have none.
			at[i].ln = i < 6 ? at[i + 1] : null;
			at[i].rn = i > 0 ? at[i - 1] : null;
			at[i].down = i < 3 ? at[i + 1] : i > 3 ? at[i - 1] : null;
			at[i].up = i == 3 ? at[2] : i == 0 || i == 6 ? null : i < 3 ? at[i - 1] : at[i + 1];
		}
		at[3].isBottom = true;
		at[3].id = "left";
		at[4].id = "right";
		list.AddComponent<JewelList2>();
	}

	static void JewelryScene ()
	{
		Minigame6Step1 s1 = Step<Minigame6Step1>(0, 0f);
		GameObject g1 = s1.gameObject;
		// This object is renamed Step1, which sets it apart from the second step's object; the
		// last test finds that one as step1.
		g1.name = "Step1";
		s1.jewelPrefab = Asset("test/jewel", Bead);
		Child(g1, "accessories");
		NextButton(g1, new Vector3(1.1f, 0f, 1f));
		EndParticles(g1, Vector3.zero);
		foreach (string s in new[] { "JewelPickupSound", "SlidingSound", "DropSound" })
			Sound(Child(g1, s));
		Child(g1, "jewelryHolder", new Vector3(0f, -0.6f, 1f));
		for (int i = 1; i <= 4; i++) {
			// There are four drawer places at x -0.6, -0.2, 0.2 and 0.6 (0.4 * i - 1); BeadAt
			// finds the bead under place i.
			GameObject place = Child(g1, "jewelryHolder/SwipeContainer/contentcontainer/jewelPlaces/place" + i, new Vector3(0.4f * i - 1f, 0f, 0f));
			place.AddComponent<MeshRenderer>();
			place.AddComponent<Position>();
		}
		Necklace(g1);

		// Step 2 sits 10 units along x, and the test later expects the head at x 10.
		GameObject g2 = Step<Minigame6Step2>(1, 10f).gameObject;
		Child(g2, "animalPosition", new Vector3(0f, -0.6f, 2f));
		Child(g2, "necklessTarget", new Vector3(0f, 0.1f, 1f));
		PandaHand(g2, new Vector3(-0.7f, 0.3f, 1f));
		EndParticles(g2, Vector3.zero);
		foreach (string s in new[] { "CompleteSound", "NecklaceArrivedSound", "GrabSound", "PlaceNecklaceSound" })
			Sound(Child(g2, s));
	}

	// The jewelry game up to the drawer slid in; returns the necklace places L3 L2 L1 B R1 R2 R3.
	static JewelLocation2[] Jewelry (AnimalType type)
	{
		Begin();
		// The head gets a jewelry collider centred 0.75 below it and 0.1 in front.
		Head(type, h => Box(Child(h, "gameobjects/jewelry"), new Vector3(0.8f, 0.3f, 0.2f)).center = new Vector3(0f, -0.75f, -0.1f));
		Minigame(MinigameType.MiniGame6Jewelry, type, Gender.Female, JewelryScene);
		Engine.Seconds(1.2f);
		// The places come back in hierarchy order, which is their creation order L3 to R3, so each
		// index matches the one used in Necklace.
		return GameObject.Find("necklace").GetComponentsInChildren<JewelLocation2>();
	}

	/// <summary>
	/// This finds the bead currently in drawer place i; after a bead leaves, the test expects a new
	/// bead there.
	/// </summary>
	static Jewel2 BeadAt (int place) { return GameObject.Find("place" + place).GetComponentInChildren<Jewel2>(); }

	// Drags the bead to the point, holds it there two frames, lets go and waits for it to settle.
	static void Put (Jewel2 bead, Vector3 at)
	{
		Press(bead.transform.position);
		MoveTo(at);
		Engine.Frames(2);
		Release();
		Engine.Seconds(1.5f);
	}

	static void PressNext ()
	{
		Tap(UnityObjectHelper.FindObjectByType<NextButton>().transform.Find("Sprite1").gameObject);
	}

	[Fact]
	public void BeadsThreadedOnTheNecklaceSettleAndBalanceAndTheDrawerRefills ()
	{
		JewelLocation2[] at = Jewelry(AnimalType.Pig);
		NextButton next = UnityObjectHelper.FindObjectByType<NextButton>();
		Jewel2 first = BeadAt(1), second = BeadAt(2), third = BeadAt(3);
		Assert.False(next.IsShown());
		// Dropped on L2, the first bead falls down to B.
		Put(first, at[1].transform.position);
		Assert.Same(first, at[3].CurrentJewel());
		Near(at[3].transform.position, first.transform.position);
		Assert.True(next.IsShown());
		// Dropped on L3, the second bead falls only as far as L1, above the first.
		Put(second, at[0].transform.position);
		Assert.Same(second, at[2].CurrentJewel());
		// A third bead on L3 makes the strand balance: first shifts to R1, leaving third, second
		// and first across L1, B and R1.
		Put(third, at[0].transform.position);
		Assert.Equal(new[] { null, null, third, second, first, null, null }, at.Select(l => l.CurrentJewel()));
		Near(at[4].transform.position, first.transform.position);
		Near(at[2].transform.position, third.transform.position);
		// Every drawer place is refilled with its own Bead-i look, and place 1 now holds a new
		// bead rather than the first one.
		for (int i = 1; i <= 4; i++) {
			Jewel2 bead = BeadAt(i);
			Assert.NotNull(bead);
			Assert.Equal("Bead-" + i, bead.GetComponentInChildren<tk2dSprite>().collection.spriteDefinitions[bead.GetComponentInChildren<tk2dSprite>().spriteId].name);
		}
		Assert.NotSame(first, BeadAt(1));

		// Next makes Step1's particles emit, and after 2.5 s the necklace object exists.
		PressNext();
		Assert.True(GameObject.Find("Step1").GetComponentInChildren<ParticleEmitter>().emit);
		Engine.Seconds(2.5f);
		Assert.NotNull(UnityObjectHelper.FindObjectByType<Neckless>());
	}

	[Fact]
	public void BeadsReturnTakeTheClosestPlaceSwapAndDisappearByWhereTheyAreLetGo ()
	{
		JewelLocation2[] at = Jewelry(AnimalType.Cow);
		Jewel2 a = BeadAt(1);
		Press(a.transform.position); // moved a hair and let go: back to its place in the drawer
		MoveTo(a.transform.position + new Vector3(0.05f, 0.05f, 0f));
		Release();
		Engine.Seconds(2.1f);
		Near(Vector3.zero, a.transform.localPosition);
		Assert.Null(a.GetCurrentLocation());

		Put(a, at[3].transform.position);
		Jewel2 b = BeadAt(2);
		Put(b, new Vector3(0.75f, 0.2f, 1f)); // let go in the open: to the closest free place (R2), then down to R1
		Assert.Same(b, at[4].CurrentJewel());
		Jewel2 c = BeadAt(3);
		Put(c, at[4].transform.position); // dropped on a bead: takes its place, the other is gone
		Assert.True(b == null);
		Assert.Same(c, at[4].CurrentJewel());
		Jewel2 d = BeadAt(4);
		Put(d, at[5].transform.position);
		Assert.Same(d, at[5].CurrentJewel());
		Put(c, new Vector3(0f, -0.2f, 1f)); // dragged off the necklace: gone, and the bead above falls
		Assert.True(c == null);
		Assert.Same(d, at[4].CurrentJewel());
		Near(at[4].transform.position, d.transform.position);
		Assert.Same(a, at[3].CurrentJewel());
	}

	[Fact]
	public void TheNecklaceDraggedWithinReachOfItsTargetIsPutOnTheAnimal ()
	{
		JewelLocation2[] at = Jewelry(AnimalType.Hippo);
		Jewel2 a = BeadAt(1), b = BeadAt(2);
		Put(a, at[3].transform.position);
		Put(b, at[5].transform.position);
		PressNext();
		Engine.Seconds(2.6f);
		Neckless necklace = UnityObjectHelper.FindObjectByType<Neckless>();
		AnimalHead head = AnimalHead.GetCurrentHead();
		Assert.Same(necklace.transform, a.transform.parent);
		Assert.Same(necklace.transform, b.transform.parent);
		// Once the necklace is made, its beads become its children at scale 0.6 and can no longer
		// be dragged.
		Assert.Equal(new Vector3(0.6f, 0.6f, 1f), a.transform.localScale);
		Assert.False(a.GetComponent<Drag>().enabled);
		Engine.Seconds(0.5f);
		// Half a second later step 1 is destroyed, the necklace hangs on the hand's anchor, and
		// the head is at step 2's x of 10.
		Assert.Null(GameObject.Find("Step1"));
		Assert.Equal("anchor", necklace.transform.parent.name);
		Near(new Vector3(10f, 0.1f, 2f), head.transform.position);

		Vector3 target = GameObject.Find("necklessTarget").transform.position;
		// The press is made at the collider's centre so it lands on the necklace; each move then
		// shifts it by the offset from its position to the target.
		Vector3 grab = necklace.collider.bounds.center;
		Press(grab);
		// An extra 0.9 sideways puts it out of reach of its target.
		MoveTo(grab + target - necklace.transform.position + new Vector3(0.9f, 0f, 0f));
		Release(); // too far from its place: it stays where it was let go
		Engine.Seconds(1f);
		Assert.Null(necklace.transform.parent);
		Assert.False(Find<AudioSource>("CompleteSound").isPlaying);

		grab = necklace.collider.bounds.center;
		Press(grab);
		// The same offset without the extra places it on its target, and it is held there one
		// frame before release.
		MoveTo(grab + target - necklace.transform.position);
		Engine.Frame();
		Release();
		// The necklace becomes a child of the head's gameobjects at once. After a second it sits
		// on the head at scale 1, the completion sound and particles start, and the salon loads
		// 3.9 s later.
		Assert.Same(head.transform.Find("gameobjects"), necklace.transform.parent);
		Engine.Seconds(1f);
		Near(head.transform.position, necklace.transform.position);
		Near(Vector3.one, necklace.transform.localScale);
		Assert.True(Find<AudioSource>("CompleteSound").isPlaying);
		Assert.True(GameObject.Find("step1").GetComponentInChildren<ParticleEmitter>().emit);
		Engine.Seconds(3.9f);
		Assert.Contains("salon", Engine.LoadedScenes);
	}
}
