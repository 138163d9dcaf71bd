using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestKit;

// The salon's jobs (JOBS.md B, 4-18), played from the salon's start in the host's salon scene (examples/Host Scenes):
// floor 1 holds the door, three waiting spots, the panda and the buttons; floor 2 (camera y 10) three chairs.
public class SalonTests
{
	// ---- a run of the game ----

	// A new run: fresh engine and PlayerPrefs, the game's statics as at app start, the host's scenes (each minigame
	// an empty scene, which sends the step manager straight back to the salon), and the salon loaded as Play loads it.
	static BeautySalon Open (Action extra = null)
	{
		Begin();
		Restart();
		// Registered after Restart, so its Scenes.Register call cannot set the plain salon scene
		// over this one.
		if (extra != null)
			Engine.RegisterScene("salon", () => { Scenes.SalonScene(); extra(); });
		BeautySalonLoader.LoadSalon();
		return NextSalon();
	}

	// The game started again: its statics as at app start (PlayerPrefs stay), the host's scenes.
	static void Restart ()
	{
		// Every private static of BeautySalon is reset. Value types get their default, and
		// reference types get a new instance, so each such field's type needs a parameterless
		// constructor. isFirstTime is forced true, as at app start.
		foreach (FieldInfo f in typeof(BeautySalon).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			f.SetValue(null, f.Name == "isFirstTime" ? true : Activator.CreateInstance(f.FieldType));
		foreach (string f in new[] { "gameList", "animalList" })
			typeof(MiniGameSelector).GetField(f, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		// With the PersistentData instance dropped, no object from an earlier run is reached
		// through it.
		typeof(PersistentData).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Scenes.Register();
		// Scene names are the lower-cased enum names, the same form Lower(game) gives in the
		// assertions below.
		foreach (MinigameType game in Enum.GetValues(typeof(MinigameType)))
			Engine.RegisterScene(game.ToString().ToLower(), () => new GameObject("minigame"));
	}

	static BeautySalon salon;

	// Frames until a new salon has started, with its back button.
	static BeautySalon NextSalon ()
	{
		BeautySalon old = salon;
		// ReferenceEquals, not Unity's ==, compares identity, so only a salon other than the
		// previous one ends the wait.
		Until(() => (salon = UnityObjectHelper.FindObjectByType<BeautySalon>()) != null && !ReferenceEquals(salon, old), 3f);
		Engine.Frames(3);
		return salon;
	}

	// The scene requested by what the last frame did (the loader issues it in its next Update).
	static string Requested ()
	{
		Engine.Frame();
		// The back button scene is loaded along with each scene, so it is skipped to get the scene
		// asked for.
		return Engine.LoadedScenes.Last(s => s != "backbutton");
	}

	static void Until (Func<bool> done, float seconds)
	{
		// The condition is checked once more after the loop, so a condition first met on the last
		// frame still passes.
		for (float end = Time.time + seconds; !done() && Time.time < end; )
			Engine.Frame();
		Assert.True(done());
	}

	static List<BeautySalonAnimal> Visitors () { return UnityObjectHelper.FindObjectsByTypeAsList<BeautySalonAnimal>(); }
	static BeautySalonCamera Cam () { return UnityObjectHelper.FindObjectByType<BeautySalonCamera>(); }
	static T Find<T> (string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static string Shown (tk2dBaseSprite s) { return s.collection.spriteDefinitions[s.spriteId].name; }
	static string Shown (BeautySalonAnimal a, string child) { return Shown(a.transform.Find(child).GetComponent<tk2dSprite>()); }
	static string Lower (object o) { return o.ToString().ToLower(); }

	static BeautySalonAnimalSerializeData Data (BeautySalonAnimal a)
	{
		BeautySalonAnimalSerializeData d = new BeautySalonAnimalSerializeData();
		a.SerializeToData(ref d);
		return d;
	}

	// What PlayerPrefs hold for the i-th saved visitor.
	static string Saved (int i)
	{
		// Records are numbered from 0, in the keys "animaltype", "animalstate" and "targetid"
		// followed by the index.
		return PlayerPrefs.GetString("animaltype" + i) + " " + PlayerPrefs.GetString("animalstate" + i) + " " + PlayerPrefs.GetInt("targetid" + i);
	}

	static string Saving (BeautySalonAnimal a) { return a.GetAnimalType() + " " + a.GetState() + " " + a.GetTargetId(); }

	// The visitor that comes next (within 4 s), not among those already known.
	static BeautySalonAnimal Newcomer (params BeautySalonAnimal[] known)
	{
		Until(() => Visitors().Count > known.Length, 4f);
		// Single fails if two newcomers came at once.
		return Visitors().Single(v => !known.Contains(v));
	}

	static void Ring (BeautySalonAnimal a) { Until(() => a.GetState() == BeautySalonAnimalState.WaitingAtDoor, 3f); }

	// Opens the door (floor 1 in view) and waits for the visitor to reach its waiting spot.
	static void LetIn (BeautySalonAnimal a)
	{
		Ring(a);
		Tap(GameObject.Find("door"));
		Until(() => a.GetState() == BeautySalonAnimalState.WaitingInside, 3f);
	}

	static BeautySalonChair Seat (BeautySalonAnimal a)
	{
		Tap(a.gameObject);
		Until(() => a.GetState() == BeautySalonAnimalState.WaitingAtChair, 3f);
		// A seated visitor hangs under its chair's animal marker, so the chair is two parents up.
		return a.transform.parent.parent.GetComponent<BeautySalonChair>();
	}

	static void Near (Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }
	static Vector3 Bottom (BeautySalonAnimal a) { return a.transform.Find("bottommarker").position; }
	static BeautySalonWaitingSpot Spot (int id) { return Find<BeautySalonWaitingSpot>("waitingspot" + id); }

	// ---- 4-9: visitors ----

	[Fact]
	public void AVisitorComesAtStartAndThreeSecondsAfterEachArrivalUntilTheWaitingSpotsAreFull ()
	{
		Open();
		List<BeautySalonAnimal> known = new List<BeautySalonAnimal>();
		for (int n = 1; n <= 3; n++)
		{
			BeautySalonAnimal a = Newcomer(known.ToArray());
			known.Add(a);
			BeautySalonAnimalSerializeData d = Data(a);
			Assert.Equal(BeautySalonAnimalState.WalkingToDoor, a.GetState());
			Assert.Equal("salon" + Lower(d.animalType) + "(Clone)", a.name);
			Assert.Equal(Lower(d.animalType) + "-" + Lower(d.gender) + "-suit", Shown(a, "body"));
			Assert.Equal(d.gameType == MinigameType.MiniGame4ShaveBeard, a.transform.Find("beard").renderer.enabled);
			Assert.DoesNotContain(d.animalType, MiniGameSelector.GetDisallowedAnimalsForGame(d.gameType));
			// Every visitor so far has a different animal and a different game.
			Assert.Equal(n, known.Select(v => v.GetAnimalType()).Distinct().Count());
			Assert.Equal(n, known.Select(v => v.assignedGame).Distinct().Count());
			Ring(a);
			// While a visitor waits at the door, no new one comes.
			Engine.Seconds(3f);
			Assert.Equal(n, Visitors().Count);
			LetIn(a);
			// The next visitor comes 3 s after this one is inside: none at 2.9 s, and the next
			// loop pass finds it after the extra 0.2 s.
			Engine.Seconds(2.9f);
			Assert.Equal(n, Visitors().Count);
			Engine.Seconds(0.2f);
		}
		// the third one took the last waiting spot: the salon is full
		Engine.Seconds(6f);
		Assert.Equal(3, Visitors().Count);
	}

	[Fact]
	public void AVisitorRingsTheDoorbellWhenItsWalkEndsAndTheSalonIsSaved ()
	{
		AudioSource bell = Open().doorbellSound;
		BeautySalonAnimal a = Visitors().Single();
		// The walk to the door ends between 1.8 and 2.1 s after the start, and the salon is saved
		// only then.
		Engine.Seconds(1.8f);
		Assert.Equal(BeautySalonAnimalState.WalkingToDoor, a.GetState());
		Assert.False(bell.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("animalamount"));
		Engine.Seconds(0.3f);
		Assert.Equal(BeautySalonAnimalState.WaitingAtDoor, a.GetState());
		Assert.True(bell.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("animalamount"));
		Assert.Equal(Saving(a), Saved(0));
	}

	[Fact]
	public void OpeningTheDoorWalksTheVisitorToTheFirstFreeWaitingSpot ()
	{
		Open();
		BeautySalonAnimal a = Visitors().Single();
		Ring(a);
		BeautySalonDoor door = Find<BeautySalonDoor>("door");
		Tap(door.gameObject);
		Engine.Seconds(0.5f);
		Assert.True(door.doorOpenCloseSound.isPlaying);
		Assert.Equal("armsopen", Playing(Find<tk2dAnimatedSprite>("panda/Body/Arms")));
		Assert.Equal(BeautySalonAnimalState.WalkingIn, a.GetState());
		// The spot is claimed on the tap, before the visitor reaches it.
		Assert.True(Spot(1).claimed);
		Engine.Seconds(1f);
		Assert.Equal(BeautySalonAnimalState.WaitingInside, a.GetState());
		Near(Spot(1).GetAnimalPosition(), Bottom(a));
		Assert.Equal(Saving(a), Saved(0));

		BeautySalonAnimal b = Newcomer(a);
		LetIn(b);
		Near(Spot(2).GetAnimalPosition(), Bottom(b));
		BeautySalonAnimal c = Newcomer(a, b);
		Seat(a);
		Assert.False(Spot(1).claimed);
		// Seating moves the camera to floor 2, and the door is tapped on floor 1.
		Cam().MoveToFloor(1, true);
		LetIn(c);
		Near(Spot(1).GetAnimalPosition(), Bottom(c));
		// The free spot with the lowest id is taken first, so the third visitor gets spot 1, left
		// free by the seated one.
		Assert.True(Spot(1).claimed && Spot(2).claimed && !Spot(3).claimed);
	}

	static BeautySalonChair Chair (int id) { return Find<BeautySalonChair>("floor2/chair" + id); }

	static string Icon (BeautySalonAnimal a) { return Shown(Balloon(a).transform.Find("Sprite/iconsprite").GetComponent<tk2dSprite>()); }

	// The balloon over a seated visitor.
	static GameObject Balloon (BeautySalonAnimal a)
	{
		return UnityObjectHelper.FindObjectsByTypeAsList<UnityInputDetectorBehaviour>().Select(d => d.gameObject)
			.Single(g => g.name == "balloon(Clone)" && g.transform.position == a.transform.Find("balloonmarker").position);
	}

	[Fact]
	public void TappingAWaitingVisitorSeatsItInAFreeChairAndTheCameraFollowsToThatFloor ()
	{
		Open();
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		// a touch that moved more than 0.05 before its release is no tap
		Press(a.transform.position);
		MoveTo(a.transform.position + new Vector3(0.1f, 0f, 0f));
		Release();
		Engine.Seconds(1f);
		Assert.Equal(BeautySalonAnimalState.WaitingInside, a.GetState());

		Tap(a.gameObject);
		// The state and the freed spot change on the tap itself, in the same frame.
		Assert.Equal(BeautySalonAnimalState.MovingToChair, a.GetState());
		Assert.False(Spot(1).claimed);
		BeautySalonChair chair = UnityObjectHelper.FindObjectsByType<BeautySalonChair>().Single(c => c.GetOccupant() == a);
		// The camera is locked while the visitor walks to the chair and unlocked on arrival.
		Assert.True(Cam().IsLocked());
		Assert.Equal(2, Cam().GetCurrentFloor());
		Until(() => a.GetState() == BeautySalonAnimalState.WaitingAtChair, 1.1f);
		BeautySalonAnimalSerializeData d = Data(a);
		Assert.Same(chair.GetAnimalMarker(), a.transform.parent);
		Near(chair.GetAnimalMarker().position, Bottom(a));
		Assert.True(a.transform.Find("comfortablesound").audio.isPlaying);
		Assert.Equal(Lower(d.animalType) + "-" + Lower(d.gender) + "-" + Lower(d.style), Shown(a, "body"));
		// Particles show only for a style other than Suit.
		Assert.Equal(d.style != AnimalStyle.Suit, a.GetComponentInChildren<ParticleEmitter>().particleCount > 0);
		Assert.Equal(Lower(d.gameType), Icon(a));
		Assert.False(Cam().IsLocked());
		Assert.Equal(Saving(a), Saved(0));
		Assert.Equal(2, PlayerPrefs.GetInt("currentfloor"));
		Engine.Seconds(1f);
		// Floor 2 is at camera y 10.
		Assert.Equal(10f, Cam().transform.position.y, 2);

		// the next visitors get the other chairs
		BeautySalonAnimal b = Newcomer(a);
		Cam().MoveToFloor(1, true);
		LetIn(b);
		BeautySalonChair second = Seat(b);
		BeautySalonAnimal c = Newcomer(a, b);
		Cam().MoveToFloor(1, true);
		LetIn(c);
		Assert.Equal(3, new[] { chair, second, Seat(c) }.Distinct().Count());
	}

	// In a salon with fewer chairs than waiting spots, a visitor tapped while every chair is taken stays at its spot.
	[Fact]
	public void AWaitingVisitorTappedWhileEveryChairIsTakenStaysAtItsSpot ()
	{
		// Only chair 1 is left, so the second visitor finds every chair taken.
		Open(() => { foreach (string c in new[] { "floor2/chair2", "floor2/chair3" }) UnityEngine.Object.DestroyImmediate(GameObject.Find(c)); });
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		Seat(a);
		BeautySalonAnimal b = Newcomer(a);
		Cam().MoveToFloor(1, true);
		LetIn(b);
		Tap(b.gameObject);
		Assert.Equal(BeautySalonAnimalState.WaitingInside, b.GetState());
		Assert.True(Spot(b.GetTargetId()).claimed);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void TappingASeatedVisitorsBalloonOrBodyStartsItsMinigameAndTheServedVisitorLeaves ()
	{
		Open();
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		BeautySalonAnimal b = Newcomer(a);
		Seat(a);
		Cam().MoveToFloor(1, true);
		LetIn(b);
		Seat(b);
		AnimalType aType = a.GetAnimalType(), bType = b.GetAnimalType();
		string scene = Lower(a.assignedGame), saved = Saving(b);
		Salon(bType, a.GetGender() == Gender.Male ? Gender.Female : Gender.Male);

		Tap(Balloon(a));
		Assert.Equal(scene, Requested());
		Assert.Equal(aType, BeautySalon.GetLastChosenAnimalType());
		Assert.Equal(a.GetGender(), BeautySalon.GetLastChosenAnimalGender());
		// The chosen visitor leaves the save at once; the other seated one becomes record 0.
		Assert.Equal(1, PlayerPrefs.GetInt("animalamount"));
		Assert.Equal(saved, Saved(0));
		// the minigame comes with its back button and a step manager, whose end (no steps here) brings the salon
		// back, without the served visitor
		NextSalon();
		// After the minigame's scene: its back button, then the salon again with its back button.
		Assert.Equal(new[] { scene, "backbutton", "salon", "backbutton" }, Engine.LoadedScenes.Skip(Engine.LoadedScenes.LastIndexOf(scene)));
		BeautySalonAnimal b2 = Visitors().Single(v => v.GetState() == BeautySalonAnimalState.WaitingAtChair);
		Assert.Equal(bType, b2.GetAnimalType());

		Tap(b2.gameObject);
		Assert.Equal(Lower(b2.assignedGame), Requested());
		Assert.Equal(bType, BeautySalon.GetLastChosenAnimalType());
	}

	[Fact]
	public void TheSalonIsSavedToPlayerPrefsAndEachVisitorResumesItsStateOnTheNextStart ()
	{
		Open();
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		BeautySalonAnimal b = Newcomer(a);
		LetIn(b);
		Seat(a);
		BeautySalonAnimal c = Newcomer(a, b);
		Ring(c);
		// Records are saved in the order the visitors came.
		List<string> visitors = new[] { a, b, c }.Select(Saving).ToList();
		Assert.Equal(3, PlayerPrefs.GetInt("animalamount"));
		Assert.Equal(visitors, Enumerable.Range(0, 3).Select(Saved));
		// Seating the first visitor moved the camera to floor 2.
		Assert.Equal(2, PlayerPrefs.GetInt("currentfloor"));

		// back in the salon in the same run: the camera is on the saved floor at once
		BeautySalonLoader.LoadSalon();
		NextSalon();
		// Within the same run the saved floor is taken without a camera move.
		Assert.Equal(10f, Cam().transform.position.y);
		Assert.Equal(visitors, Visitors().Select(Saving));

		// the next start of the game, from the PlayerPrefs file: floor 1 first, each visitor where it was
		Engine.Reset();
		Restart();
		BeautySalonLoader.LoadSalon();
		NextSalon();
		// On a new start the camera is on floor 1, although floor 2 was saved.
		Assert.Equal(0f, Cam().transform.position.y);
		Assert.Equal(visitors, Visitors().Select(Saving));
		a = Visitors()[0]; b = Visitors()[1]; c = Visitors()[2];
		BeautySalonChair chair = Chair(a.GetTargetId());
		Assert.Same(a, chair.GetOccupant());
		Assert.Same(chair.GetAnimalMarker(), a.transform.parent);
		Assert.Equal(Lower(a.assignedGame), Icon(a));
		Near(Spot(2).GetAnimalPosition(), Bottom(b));
		// The seated visitor keeps no spot, so spot 1 is free for the one at the door.
		Assert.True(Spot(2).claimed && !Spot(1).claimed);
		LetIn(c);
		Near(Spot(1).GetAnimalPosition(), Bottom(c));

		// bad saved data is dropped: the salon starts empty
		Engine.Reset();
		Restart();
		// One unknown state drops the whole save, not just that record, and the amount key goes
		// with it.
		PlayerPrefs.SetString("animalstate1", "Asleep");
		BeautySalonLoader.LoadSalon();
		NextSalon();
		Assert.Equal(BeautySalonAnimalState.WalkingToDoor, Visitors().Single().GetState());
		Assert.False(PlayerPrefs.HasKey("animalamount"));
	}

	// ---- 10-13: shoes, buttons, floors ----

	[Fact]
	public void TheShoePileComesAfterTheFirstGameAndWhenOneGameIsLeftInTheRoundAndStartsTheShoeGame ()
	{
		Open();
		// No shoe pile before the first game.
		Assert.True(GameObject.Find("shoepile") == null);
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		BeautySalonAnimal b = Newcomer(a);
		Seat(a);
		Cam().MoveToFloor(1, true);
		LetIn(b);
		Seat(b);
		Tap(a.gameObject);
		NextSalon();
		// after the first game
		Cam().MoveToFloor(1, true);
		Tap(GameObject.Find("shoepile"));
		Assert.Equal("minigame10shoeordering", Requested());
		NextSalon();
		Assert.True(GameObject.Find("shoepile") == null);

		// the visitor served when one game is left in the round
		MinigameType game; AnimalType type; Gender gender; AnimalStyle style;
		// Drawing from the selector uses up the round's games until one is left. Serving the next
		// visitor then brings the pile.
		while (MiniGameSelector.GetAmountRemainingForRound() != 1)
			MiniGameSelector.GetNext(out game, out type, out gender, out style);
		Cam().MoveToFloor(2, true);
		Tap(Visitors().Single(v => v.GetState() == BeautySalonAnimalState.WaitingAtChair).gameObject);
		NextSalon();
		Assert.NotNull(GameObject.Find("shoepile"));
	}

	[Fact]
	public void TheNailPolishAndFacePaintButtonsStartTheirGamesWithAnAllowedAnimalAndKeepTheGender ()
	{
		Open();
		BeautySalon.OverrideLastChosenAnimalGender(Gender.Male);
		HashSet<string> nailGames = new HashSet<string>();
		// Up to 30 tries to see both nail games; the button picks between them.
		for (int i = 0; i < 30 && nailGames.Count < 2; i++)
		{
			Tap(GameObject.Find("nailpolishbutton"));
			nailGames.Add(Requested());
			NextSalon();
		}
		Assert.Equal(new[] { "minigame10nailpolishwrapper", "minigame1feetwrapping" }, nailGames.OrderBy(g => g));
		HashSet<AnimalType> painted = new HashSet<AnimalType>();
		for (int i = 0; i < 20; i++)
		{
			Tap(GameObject.Find("facepaintbutton"));
			Assert.Equal("minigame9facepainting", Requested());
			painted.Add(BeautySalon.GetLastChosenAnimalType());
			NextSalon();
		}
		// Face painting never gets Hippo or Pig, and over 20 tries more than one animal comes.
		Assert.True(painted.Count > 1);
		Assert.DoesNotContain(AnimalType.Hippo, painted);
		Assert.DoesNotContain(AnimalType.Pig, painted);
		Assert.Equal(Gender.Male, BeautySalon.GetLastChosenAnimalGender());
	}

	// The debug buttons: a GameSelectButton per game (its box sized to its text mesh) and an AnimalButton per animal.
	static void DebugButtons ()
	{
		foreach (MinigameType game in Enum.GetValues(typeof(MinigameType)))
		{
			// Buttons are 1.2 apart in enum order, starting at x -6. A game button's collider size
			// comes from its mesh bounds.
			GameObject button = Scenes.Tappable(new GameObject("game " + game), new Vector3(-6f + 1.2f * (int)game, -4.5f, 0f), Vector3.one);
			button.AddComponent<tk2dTextMesh>();
			button.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(1f, 0.4f, 0.1f)) };
			button.AddComponent<GameSelectButton>().gameType = game;
		}
		foreach (AnimalType type in Enum.GetValues(typeof(AnimalType)))
		{
			GameObject button = Scenes.Tappable(new GameObject("animal " + type), new Vector3(-6f + 1.2f * (int)type, -3.5f, 0f), new Vector3(1f, 0.4f, 1f));
			button.AddComponent<tk2dTextMesh>();
			button.AddComponent<AnimalButton>().animalType = type;
		}
	}

	[Fact]
	public void DebugButtonsStartTheChosenGameWithTheChosenAnimalAndAThreeSecondHoldHidesThem ()
	{
		Open(DebugButtons);
		Tap(GameObject.Find("animal Cow"));
		Assert.Equal(AnimalType.Cow, BeautySalon.GetLastChosenAnimalType());
		Tap(GameObject.Find("game MiniGame8PullOutNoseHair"));
		Assert.Equal("minigame8pulloutnosehair", Requested());
		NextSalon();

		Press(GameObject.Find("game MiniGame2FingerNails").transform.position);
		// At 2.9 s of holding the buttons are still there; past 3 s the release reloads the salon
		// without them.
		Engine.Seconds(2.9f);
		Assert.NotNull(GameObject.Find("animal Cow"));
		Engine.Seconds(0.2f);
		Release();
		Assert.Equal("salon", Requested());
		Assert.Empty(UnityObjectHelper.FindObjectsByType<GameSelectButton>());
		Assert.Empty(UnityObjectHelper.FindObjectsByType<AnimalButton>());
		// They stay hidden when the salon is loaded again.
		BeautySalonLoader.LoadSalon();
		NextSalon();
		Assert.Empty(UnityObjectHelper.FindObjectsByType<GameSelectButton>());
		Assert.Empty(UnityObjectHelper.FindObjectsByType<AnimalButton>());
	}

	[Fact]
	public void DraggingTheCameraPastHalfWaySnapsToTheNextFloorUnlessItIsLocked ()
	{
		Open();
		BeautySalonCamera cam = Cam();
		float h = Screen.height;
		// Negative pixels drag up a floor. 0.4 h snaps back and 0.6 h passes half way. A second
		// 0.6 h stays on floor 2, as there is no higher floor, and 0.3 h down snaps back.
		foreach (var (pixels, floor) in new[] { (-0.4f * h, 1), (-0.6f * h, 2), (-0.6f * h, 2), (0.3f * h, 2), (0.6f * h, 1) })
		{
			Scenes.Swipe(pixels);
			Engine.Seconds(1f);
			Assert.Equal(floor, cam.GetCurrentFloor());
			Assert.Equal(10f * (floor - 1), cam.transform.position.y, 2);
		}
		// A locked camera ignores the swipe and stays on floor 1.
		cam.Lock(false);
		Scenes.Swipe(-0.6f * h);
		Engine.Seconds(1f);
		Assert.Equal(0f, cam.transform.position.y, 2);
		cam.Unlock();
		Scenes.Swipe(-0.6f * h);
		Engine.Seconds(1f);
		Assert.Equal(10f, cam.transform.position.y, 2);
	}

	// ---- 14: toys ----

	static void Kinematic (GameObject go)
	{
		// A kinematic rigidbody without gravity lets the toys' trigger colliders report contacts
		// while physics never moves them.
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
	}

	// What the host's salon lacks (asked for in /tmp/team/host-requests.txt): on floor 1 a book and a cup; on
	// floor 2 per chair a massage switch and a bath-tub button, a candle light, curtains lighting the modern floor,
	// flowers and the squirrel; a cloud and a tilting background.
	static void Toys ()
	{
		GameObject book = Scenes.Tappable(new GameObject("book"), new Vector3(-5.5f, -4f, 0f), new Vector3(0.8f, 0.6f, 1f));
		book.GetComponent<BoxCollider>().isTrigger = true;
		Kinematic(book);
		Sprite(Child(book, "Sprite"), "book", "bookopen");
		book.AddComponent<Drag>();
		book.AddComponent<BeautySalonItemForAnimal>();
		book.AddComponent<BeautySalonBook>().pickupMagazineSound = Sound(book);

		GameObject cup = Scenes.Tappable(new GameObject("cup"), new Vector3(-4f, -4f, 0f), new Vector3(0.6f, 0.6f, 1f));
		CapsuleCollider dragCollider = cup.AddComponent<CapsuleCollider>();
		dragCollider.isTrigger = true;
		dragCollider.radius = 0.3f;
		Kinematic(cup);
		Sprite(Child(cup, "sprite"), "cup-2", "cup");
		Child(cup, "drops").AddComponent<ParticleEmitter>();
		cup.AddComponent<Drag>();
		cup.AddComponent<BeautySalonItemForAnimal>();
		cup.AddComponent<BeautySalonCup>().animalDrinkingSound = Sound(cup);

		GameObject floor2 = GameObject.Find("floor2");
		for (int i = 1; i <= 3; i++)
		{
			GameObject chair = GameObject.Find("floor2/chair" + i);
			// Chair 1 is on the left and chairs 2 and 3 on the right, chair 3 2.5 higher. Bath
			// buttons follow the same places.
			float side = i == 1 ? -5.5f : 5.5f, up = i == 3 ? 2.5f : 0f;
			if (i < 3)   // the salon's two massage chairs (their switches are looked up by name)
			{
				Anim(chair, Clip("massage", 1f, mode: WrapMode.Loop));
				GameObject switchObj = Scenes.Tappable(new GameObject("chairbutton" + i), new Vector3(side, 12f, 0f), Vector3.one);
				AnimationClip flip = Clip("switch", 1f, "OnSwitchOn", 0.4f, WrapMode.ClampForever);
				// The clip clamps at its end, and OnSwitchOff fires at 0.9 s, after OnSwitchOn at
				// 0.4 s.
				flip.AddEvent(new AnimationEvent { functionName = "OnSwitchOff", time = 0.9f });
				Anim(switchObj, flip);
				BeautySalonChairButton button = switchObj.AddComponent<BeautySalonChairButton>();
				button.massageChairSound = Sound(switchObj);
				Set(chair.AddComponent<BeautySalonMassageChair>(), "button", button);
			}
			Child(chair, "chair");
			Child(chair, "tub/steam").AddComponent<ParticleEmitter>();
			AnimatedSprite(Child(chair, "poof"), "poof");
			Child(chair, "poof/particles").AddComponent<ParticleEmitter>();
			BeautySalonChinaChair china = chair.AddComponent<BeautySalonChinaChair>();
			china.changeSeat = Sound(Child(chair, "changeseat"));
			Set(china, "button", Scenes.Tappable(new GameObject("bathbutton" + i), new Vector3(side, 10.5f + up, 0f), Vector3.one).GetComponent<UnityInputDetectorBehaviour>());
		}
		BeautySalonLight light = Scenes.Tappable(new GameObject("candlelight"), new Vector3(0f, 12f, 0f), Vector3.one).AddComponent<BeautySalonLight>();
		light.candleSound = Sound(light.gameObject);
		Set(light, "floor", floor2.GetComponent<BeautySalonFloor>());
		Set(light, "spritesToToggle", new List<tk2dSprite> { Sprite(Child(light.gameObject, "flame")) });

		foreach (float x in new[] { -2f, 2f })
		{
			GameObject curtain = Scenes.Tappable(new GameObject(x < 0f ? "curtainleft" : "curtainright"), new Vector3(x, 14f, 0f), Vector3.one);
			Child(curtain, "curtain");
			Child(curtain, "endpoint", new Vector3(x, 0f, 0f));
			Sound(Child(curtain, "curtainSound"));
			curtain.AddComponent<BeautySalonCurtain>().isRightCurtain = x > 0f;
		}
		Sprite(Child(floor2, "wall"));
		BeautySalonModernFloor modern = floor2.AddComponent<BeautySalonModernFloor>();
		Set(modern, "lightShine", Sprite(Child(floor2, "lightshine")));
		Set(modern, "nonLitSprites", new List<tk2dSprite>());

		GameObject flowers = Scenes.Tappable(new GameObject("flowers"), new Vector3(4.5f, 6.5f, 0f), Vector3.one);
		Anim(flowers, Clip("grow", 1f));
		Sound(Child(flowers, "flowerSound"));
		flowers.AddComponent<BeautySalonFlowers>();

		GameObject squirrel = new GameObject("squirrel");
		squirrel.transform.position = new Vector3(-1f, 6f, 0f);
		Anim(squirrel, Clip("run", 1f));
		BeautySalonBottom bottom = squirrel.AddComponent<BeautySalonBottom>();
		bottom.squirrelEatingSound = Sound(Child(squirrel, "eatingsound"));
		bottom.squirrelRunningSound = Sound(Child(squirrel, "runningsound"));
		tk2dAnimatedSprite sprite = AnimatedSprite(Child(squirrel, "sprite"), "eating", "startle", "putonhead", "running");
		// Clip 3 is "running", in the order given above; it loops while the squirrel runs off.
		sprite.anim.clips[3].wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		Set(bottom, "squirrel", sprite);
		Set(bottom, "triggerPoint", Child(squirrel, "trigger").transform);

		GameObject cloud = new GameObject("cloud");
		cloud.transform.position = new Vector3(0f, 3f, 5f);
		// Min and max are 1 below and above the cloud's y 3, so it drifts between y 2 and 4.
		Child(cloud, "min", new Vector3(0f, -1f, 0f));
		Child(cloud, "max", new Vector3(0f, 1f, 0f));
		Anim(cloud, Clip("drift", 2f));
		cloud.AddComponent<BeautySalonCloud>();
		new GameObject("background").AddComponent<TiltBackground>().transform.position = new Vector3(0f, 0f, 10f);
	}

	/// <summary>
	/// The last dash-separated part of the eye and mouth sprite names, as "normal normal" or
	/// "squeeze smile".
	/// </summary>
	static string Face (BeautySalonAnimal a) { return Shown(a, "eyes").Split('-').Last() + " " + Shown(a, "mouth").Split('-').Last(); }
	static string Playing (tk2dAnimatedSprite s) { return s.anim.clips[s.clipId].name; }

	[Fact]
	public void BookCupMassageBathCandleAndFlowersPleaseTheVisitors ()
	{
		Open(Toys);
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		a.CancelInvoke();   // no blinking over the smiles looked at here
		// the book, dragged sideways (the camera stays) onto the visitor, opens there; dragged off it goes back
		GameObject book = GameObject.Find("book");
		Vector3 bookHome = book.transform.position;
		Press(bookHome);
		// Moved sideways first, so the drag is taken by the book and the camera stays.
		MoveTo(bookHome + new Vector3(1f, 0f, 0f), 3);
		Assert.True(Cam().IsLocked());
		MoveTo(a.transform.position, 5);
		Release();
		Assert.False(Cam().IsLocked());
		Assert.True(book.GetComponent<BeautySalonBook>().pickupMagazineSound.isPlaying);
		Engine.Seconds(1f);
		Assert.Same(a.GetBookPoint(), book.transform.parent);
		Assert.Equal("bookopen", Shown(book.transform.Find("Sprite").GetComponent<tk2dSprite>()));
		Drag(book.transform.position, bookHome + new Vector3(1f, 1f, 0f));
		Engine.Seconds(1f);
		Assert.Null(a.GetOwnedBook());
		Assert.Equal("book", Shown(book.transform.Find("Sprite").GetComponent<tk2dSprite>()));
		Near(bookHome, book.transform.position);
		// a second book put on the visitor stays its own when the first is picked up again
		GameObject book2 = (GameObject)UnityEngine.Object.Instantiate(book, bookHome + new Vector3(0f, 1f, 0f), Quaternion.identity);
		Engine.Frame();
		Press(book2.transform.position);
		MoveTo(book2.transform.position + new Vector3(1f, 0f, 0f), 3);
		MoveTo(a.transform.position, 5);
		Release();
		Engine.Seconds(1f);
		// This picks up the first book, which lies at its home again; the visitor keeps the
		// second.
		Drag(bookHome, bookHome + new Vector3(1f, 1f, 0f));
		Engine.Seconds(1f);
		Assert.Same(book2.GetComponent<BeautySalonBook>(), a.GetOwnedBook());
		Assert.Same(a.GetBookPoint(), book2.transform.parent);

		// the cup: the visitor drinks, smiles, and the cup comes back
		BeautySalonCup cup = Find<BeautySalonCup>("cup");
		Vector3 cupHome = cup.transform.position;
		Press(cupHome);
		MoveTo(cupHome + new Vector3(1f, 0f, 0f), 3);
		MoveTo(a.transform.position, 5);
		Release();
		Assert.True(cup.animalDrinkingSound.isPlaying);
		// The visitor drinks for about a second, then smiles for a second, and the cup goes home
		// and shows "cup-2" again.
		Engine.Seconds(0.9f);
		Near(a.GetDrinkPoint().position, cup.transform.position);
		Assert.Equal("cup", Shown(cup.GetComponentInChildren<tk2dSprite>()));
		Assert.True(cup.GetComponentInChildren<ParticleEmitter>().particleCount > 0);
		Assert.Equal("normal normal", Face(a));
		Engine.Seconds(1f);
		Assert.Equal("squeeze smile", Face(a));
		Assert.True(a.transform.Find("comfortablesound").audio.isPlaying);
		Engine.Seconds(1f);
		Near(cupHome, cup.transform.position);
		Assert.Equal("cup-2", Shown(cup.GetComponentInChildren<tk2dSprite>()));

		// in the chairs: the bath tubs of the free chairs are ready before the second one comes, so it sits in a bath
		BeautySalonAnimal b = Newcomer(a);
		int chair = Seat(a).GetId();
		foreach (BeautySalonChair free in UnityObjectHelper.FindObjectsByType<BeautySalonChair>().Where(c => c.GetId() != chair))
		{
			Tap(GameObject.Find("bathbutton" + free.GetId()));
			// A ready bath hides the chair's seat (scale zero) and steams.
			Assert.True(free.transform.Find("tub/steam").particleEmitter.emit);
			Assert.Equal(Vector3.zero, free.transform.Find("chair").localScale);
		}
		Cam().MoveToFloor(1, true);
		LetIn(b);
		int other = Seat(b).GetId();
		Assert.NotEqual(chair, other);
		b.CancelInvoke();
		BeautySalonAnimalSerializeData d = Data(b);
		// Sitting in a bath, the visitor shows no clothes ("none") until the bath button is tapped
		// again.
		Assert.Equal(Lower(d.animalType) + "-" + Lower(d.gender) + "-none", Shown(b, "body"));
		Tap(GameObject.Find("bathbutton" + other));
		Assert.Equal(Lower(d.animalType) + "-" + Lower(d.gender) + "-" + Lower(d.style), Shown(b, "body"));
		Assert.True(Chair(other).GetComponent<BeautySalonChinaChair>().changeSeat.isPlaying);
		Engine.Seconds(2.1f);

		// the massage switch of a massage chair's visitor: on, the chair shakes and it smiles with a hum; off again
		BeautySalonAnimal m = chair < 3 ? a : b;
		int mc = chair < 3 ? chair : other;
		BeautySalonChairButton massage = Find<BeautySalonChairButton>("chairbutton" + mc);
		Tap(massage.gameObject);
		Engine.Seconds(0.5f);
		Assert.True(Chair(mc).animation.isPlaying);
		Assert.True(massage.massageChairSound.isPlaying);
		Assert.True(m.transform.Find("comfortablevibratingsound").audio.isPlaying);
		Assert.Equal("squeeze smile", Face(m));
		Tap(massage.gameObject);
		// 0.6 s after the second tap the chair has stopped and the hum is off.
		Engine.Seconds(0.6f);
		Assert.False(Chair(mc).animation.isPlaying);
		Assert.False(massage.massageChairSound.isPlaying);
		Engine.Seconds(2f);

		// the candle light: on, both seated visitors smile; the flowers grow once and everyone smiles
		BeautySalonLight light = Find<BeautySalonLight>("candlelight");
		Tap(light.gameObject);
		Assert.True(light.transform.Find("flame").renderer.enabled);
		Assert.True(light.candleSound.isPlaying);
		Assert.Equal(new[] { "squeeze smile", "squeeze smile" }, new[] { Face(a), Face(b) });
		// Smiles from the candle are gone after about 2 s.
		Engine.Seconds(2.1f);
		Assert.Equal(new[] { "normal normal", "normal normal" }, new[] { Face(a), Face(b) });
		GameObject flowers = GameObject.Find("flowers");
		Tap(flowers);
		Assert.True(flowers.animation.isPlaying);
		Assert.True(flowers.transform.Find("flowerSound").audio.isPlaying);
		Assert.Equal(new[] { "squeeze smile", "squeeze smile" }, new[] { Face(a), Face(b) });
	}

	[Fact]
	public void ThePandaEyesBackgroundCloudsCurtainsAndSquirrelAnswerTheFingerOrPlayOnTheirOwn ()
	{
		Open(Toys);
		// the panda: a tap folds its arms, the next lets them hang, each time with its mouth open
		tk2dAnimatedSprite arms = Find<tk2dAnimatedSprite>("panda/Body/Arms"), mouth = Find<tk2dAnimatedSprite>("panda/Head/Mouth");
		Assert.Equal("idle2 idle", Playing(arms) + " " + Playing(mouth));
		Tap(GameObject.Find("panda"));
		Assert.Equal("idle armsopen", Playing(arms) + " " + Playing(mouth));
		Tap(GameObject.Find("panda"));
		Assert.Equal("idle2 armsopen", Playing(arms) + " " + Playing(mouth));

		// a visitor's eyes follow the finger, back a second after it lifts; it blinks every 6 to 10 s
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		Transform eyes = a.transform.Find("followingeyes");
		Vector3 idle = eyes.localPosition;
		// The finger is held 3 units to the right, so the eyes move right.
		Press(a.transform.position + new Vector3(3f, 0f, 0f));
		Engine.Seconds(1f);
		Assert.True(eyes.localPosition.x > idle.x + 0.05f);
		Release();
		Engine.Seconds(2f);
		Near(idle, eyes.localPosition);
		// Blinks come every 6 to 10 s, so 10.5 s sees at least one.
		Until(() => Shown(a, "eyes").EndsWith("closed"), 10.5f);

		// the background tilts towards the mouse; the cloud drifts at a random height between its min and max
		Engine.SetMouse(new Vector3(Screen.width, Screen.height, 0f), false);
		Engine.Frame();
		// The mouse in the top right corner tilts the background by 0.1 on x and y from its place.
		Near(new Vector3(0.1f, 0.1f, 10f), GameObject.Find("background").transform.position);
		GameObject cloud = GameObject.Find("cloud");
		for (int i = 0; i < 2; i++, Engine.Seconds(2.1f))
		{
			// The drift clip lasts 2 s, so each pass waits for the next start and checks the
			// random height.
			Until(() => cloud.animation.isPlaying, 0.1f);
			Assert.InRange(cloud.transform.position.y, 2f, 4f);
		}

		// floor 2: the squirrel in view eats, startles, puts on its hat and runs off; out of view it is reset
		tk2dAnimatedSprite squirrel = Find<tk2dAnimatedSprite>("squirrel/sprite");
		BeautySalonBottom bottom = Find<BeautySalonBottom>("squirrel");
		Cam().MoveToFloor(2, true);
		List<string> seen = new List<string>();
		Until(() => {
			// Only clip changes seen while the squirrel is visible are recorded, until it is
			// hidden after running off.
			if (squirrel.renderer.enabled && (seen.Count == 0 || seen.Last() != Playing(squirrel)))
				seen.Add(Playing(squirrel));
			return seen.Count > 0 && !squirrel.renderer.enabled;
		}, 5f);
		Assert.Equal(new[] { "eating", "startle", "putonhead", "running" }, seen);
		Cam().MoveToFloor(1, true);
		Engine.Frame();
		// One frame out of view resets the squirrel; it is back eating on return.
		Cam().MoveToFloor(2, true);
		Engine.Frames(2);
		Assert.True(squirrel.renderer.enabled);
		Assert.Equal("eating", Playing(squirrel));
		Assert.True(bottom.squirrelEatingSound.isPlaying);

		// a curtain dragged sideways, away from its end point (the camera held), narrows: the floor brightens and the
		// light shine fades
		BeautySalonCurtain left = Find<BeautySalonCurtain>("curtainleft");
		Press(left.transform.position);
		// Moved sideways so the curtain, not the camera, takes the drag.
		MoveTo(left.transform.position + new Vector3(1f, 0f, 0f), 4);
		Assert.True(Cam().IsLocked());
		Release();
		Assert.False(Cam().IsLocked());
		Assert.Equal(0.59f, left.transform.Find("curtain").localScale.x, 2);
		Assert.True(left.transform.Find("curtainSound").audio.isPlaying);
		Assert.Equal(0.475f, Find<tk2dSprite>("floor2/wall").color.r, 3);
		Assert.Equal(0.75f, Find<tk2dSprite>("floor2/lightshine").color.a, 2);
	}

	// ---- 15, 17, 18: back button, end sequence, music ----

	// A minigame step the player is still playing.
	public class PlayingStep : MonoBehaviour
	{
		/// <summary>
		/// Empty PrepareStep and StartStep methods let the step manager start the step, which never
		/// ends by itself.
		/// </summary>
		void PrepareStep () { }
		void StartStep () { }
	}

	// The game's scene as a minigame that lasts: one step (built further by extra).
	static void LastingMinigame (MinigameType game, Action<GameObject> extra = null)
	{
		Engine.RegisterScene(Lower(game), () => {
			GameObject step = Step<PlayingStep>(1, 50f).gameObject;
			if (extra != null)
				extra(step);
		});
	}

	static void PlayMinigame (GameObject tapped)
	{
		Tap(tapped);
		Until(() => GameObject.Find("stepmanager") != null, 1f);
		// Two frames for the minigame's step and back button to start.
		Engine.Frames(2);
	}

	static void Escape ()
	{
		// Escape is held for one frame only.
		Engine.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Engine.SetKey(KeyCode.Escape, false);
	}

	[Fact]
	public void TheBackButtonAndEscapeLeaveTheSalonForTheIntroAndAMinigameForTheSalon ()
	{
		Open();
		LastingMinigame(MinigameType.MiniGame1FeetWrapping);
		LastingMinigame(MinigameType.MiniGame10NailPolishWrapper);
		GameObject back = GameObject.Find("backbutton");
		// hidden in the salon for 1.2 s: a tap then does nothing
		Assert.False(back.transform.Find("Sprite").renderer.enabled);
		int requests = Engine.LoadedScenes.Count;
		// The back button is seen through its own camera, so the tap goes through that camera.
		Scenes.Tap(back, Find<Camera>("backbuttoncamera"));
		Engine.Frame();
		// While the button is hidden, a tap requests no scene.
		Assert.Equal(requests, Engine.LoadedScenes.Count);
		Engine.Seconds(1.2f);
		Assert.True(back.animation.isPlaying);
		Assert.True(back.collider.enabled);

		PlayMinigame(GameObject.Find("nailpolishbutton"));
		Scenes.Tap(GameObject.Find("backbutton"), Find<Camera>("backbuttoncamera"));
		Assert.Equal("salon", Requested());
		NextSalon();
		Escape();
		Assert.Equal("intro", Requested());
	}

	// The end sequence of minigames 1, 2 and 11 ("EndSequence2" in their last step), with a collection per animal.
	static endsequence2 EndSequence (GameObject step)
	{
		GameObject go = Child(step, "EndSequence2");
		Anim(go, Clip("endsequence", 2f));
		go.AddComponent<tk2dTextureLoader>();
		EndParticles(go, Vector3.zero);
		endsequence2 end = go.AddComponent<endsequence2>();
		Set(end, "camera", go.AddComponent<Camera>());
		Set(end, "animalSprite", Sprite(Child(go, "animal")));
		Set(end, "animalCollections", Enum.GetValues(typeof(AnimalType)).Cast<AnimalType>()
			.Select(t => Sprite(Child(go, Lower(t) + "endsequence"), "background", "animal").collection).ToList());
		return end;
	}

	[Fact]
	public void TheEndSequenceShowsTheServedVisitorsAnimal ()
	{
		Open();
		BeautySalonAnimal a = Visitors().Single();
		LetIn(a);
		Seat(a);
		endsequence2 end = null;
		LastingMinigame(a.assignedGame, step => end = EndSequence(step));
		AnimalType type = a.GetAnimalType();
		PlayMinigame(a.gameObject);
		// The end sequence's camera is off until Show.
		Assert.False(end.camera.enabled);
		// as the last step does
		end.Prepare(BeautySalon.GetLastChosenAnimalType());
		end.Show();
		tk2dSprite sprite = Get<tk2dSprite>(end, "animalSprite");
		Assert.Equal(Lower(type) + "endsequence", sprite.collection.spriteCollectionName);
		Assert.Equal("animal", Shown(sprite));
		Assert.True(end.camera.enabled);
		Assert.True(end.animation.isPlaying);
		EndParticles particles = end.GetComponentInChildren<EndParticles>();
		Assert.True(particles.endSound.isPlaying && particles.cheerSound.isPlaying);
		Assert.All(particles.GetComponentsInChildren<ParticleEmitter>(), e => Assert.True(e.emit));
	}

	// The clip the music object plays (it is named after it).
	static string Music ()
	{
		string clip = BeautySalonMusicSupplier.GetLastSuppliedClipname();
		AudioSource music = GameObject.Find(clip).GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		return music.clip.name;
	}

	// An intro whose obbdownloader child has no downloader still plays, and Play leads to the salon.
	[Fact]
	public void TheIntroWithoutADownloaderPlaysAndLeadsToTheSalon ()
	{
		Begin();
		Restart();
		// The downloader is removed after the intro scene is built, so the intro has to play on
		// without it.
		Engine.RegisterScene("intro", () => { Scenes.IntroScene(); UnityEngine.Object.DestroyImmediate(GameObject.Find("intro/obbdownloader").GetComponent<OBBDownloader>()); });
		Application.LoadLevel("intro");
		Engine.Frames(2);
		Animation intro = GameObject.Find("intro").animation;
		Assert.True(intro.isPlaying);
		Until(() => !intro.isPlaying && !CsMainScreenOverlay.IsScreenCovering(), 10f);
		Tap(GameObject.Find("intro/playbutton"));
		NextSalon();
	}

	[Fact]
	public void TheMusicFollowsTheSceneFromTheIntroIntoTheSalonAMinigameAndBack ()
	{
		Begin();
		Restart();
		LastingMinigame(MinigameType.MiniGame9FacePainting);
		// Minigames play one of these two clips, which the resources supply.
		foreach (string clip in new[] { "game background music 1", "game background music 2" })
			Engine.RegisterResource("music/" + clip, new AudioClip { name = clip, length = 60f });
		Application.LoadLevel("intro");
		Engine.Frames(2);
		Assert.Equal("splash screen music", Music());
		Animation intro = GameObject.Find("intro").animation;
		Until(() => !intro.isPlaying && !CsMainScreenOverlay.IsScreenCovering(), 10f);
		Tap(GameObject.Find("intro/playbutton"));
		NextSalon();
		Assert.Equal("main background music", Music());
		PlayMinigame(GameObject.Find("facepaintbutton"));
		Assert.StartsWith("game background music ", Music());
		Escape();
		NextSalon();
		Assert.Equal("main background music", Music());
	}
}
