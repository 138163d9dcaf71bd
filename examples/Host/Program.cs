// The start: does Unity's part (the scenes in Scenes.cs, frames, the player's touches) and plays the game's start:
// the intro, Play, the salon, a visitor at the door, to a waiting spot, to a chair, and its minigame requested.
// The salon is saved to PlayerPrefs by the game, so the next start goes on from where this one left it.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	static readonly Dictionary<BeautySalonAnimal, KeyValuePair<BeautySalonAnimalState, float>> visitors =
		new Dictionary<BeautySalonAnimal, KeyValuePair<BeautySalonAnimalState, float>>();
	static int scenesSeen;

	static int Main ()
	{
		Scenes.Register();
		Application.LoadLevel("intro");
		Wait("scene intro loaded", 1f, () => Application.loadedLevelName == "intro");
		Say("scene loaded: intro");
		Animation intro = GameObject.Find("intro").animation;
		Wait("intro animation ends and the overlay shows", 10f, () => !intro.isPlaying && !CsMainScreenOverlay.IsScreenCovering());
		Say("tap: play button");
		TapOnScreen(GameObject.Find("intro/playbutton"));
		Wait("scene salon loaded after Play", 3f, () => Application.loadedLevelName == "salon");
		Say("scene loaded: salon");

		List<BeautySalonAnimalSerializeData> saved = PersistentData.Get().GetAnimalStates();
		Say("saved salon found in PlayerPrefs: floor " + PersistentData.Get().currentFloor + ", " + saved.Count + " visitor(s)");
		foreach (BeautySalonAnimalSerializeData data in saved)
			Say("  saved visitor " + data.animalType + " for " + data.gameType + ": " + data.state + " (target " + data.targetId + ")");
		Frame();
		Say("salon camera on floor " + UnityObjectHelper.FindObjectByType<BeautySalonCamera>().GetCurrentFloor());

		float end = Time.time + 60f;
		while (true)
		{
			if (Time.time > end)
				Fail("a visitor's minigame requested within 60 s");
			BeautySalonAnimal atChair = Find(BeautySalonAnimalState.WaitingAtChair);
			BeautySalonAnimal inside = Find(BeautySalonAnimalState.WaitingInside);
			BeautySalonAnimal atDoor = Find(BeautySalonAnimalState.WaitingAtDoor);
			// A seated visitor is served once the next one rings (or after 8 s), so the salon has someone to save.
			if (atChair != null)
			{
				if (atDoor == null && Time.time - visitors[atChair].Value < 8f)
				{
					Frame();
					continue;
				}
				string scene = atChair.assignedGame.ToString().ToLower();
				Say("tap: " + Name(atChair) + " in its chair");
				TapOnScreen(atChair.gameObject);
				Wait("scene " + scene + " requested", 2f, () => Engine.LoadedScenes.Contains(scene));
				Say("done: the minigame of " + Name(atChair) + " was requested");
				return 0;
			}
			if (inside != null)
			{
				Say("tap: " + Name(inside) + " at its waiting spot");
				TapOnScreen(inside.gameObject);
				Wait(Name(inside) + " goes from its waiting spot to a chair", 3f, () => inside.GetState() != BeautySalonAnimalState.WaitingInside);
			}
			else if (atDoor != null)
			{
				Say("tap: door");
				TapOnScreen(GameObject.Find("door"));
				Wait(Name(atDoor) + " walks in when the door opens", 3f, () => atDoor.GetState() != BeautySalonAnimalState.WaitingAtDoor);
			}
			else
				Frame();
		}
	}

	// Taps the object, first swiping the salon camera a floor up or down while the object is off the screen.
	static void TapOnScreen (GameObject go)
	{
		for (int i = 0; i < 3; i++)
		{
			float y = Camera.main.WorldToScreenPoint(go.transform.position).y;
			if (y >= 0f && y <= Screen.height)
				break;
			Say("swipe: a floor " + (y > Screen.height ? "up" : "down"));
			Scenes.Swipe((y > Screen.height ? -0.6f : 0.6f) * Screen.height);
			Engine.Seconds(1.5f);
		}
		Scenes.Tap(go);
		Report();
	}

	static BeautySalonAnimal Find (BeautySalonAnimalState state)
	{
		foreach (BeautySalonAnimal animal in UnityObjectHelper.FindObjectsByType<BeautySalonAnimal>())
			if (animal.GetState() == state)
				return animal;
		return null;
	}

	// One line whenever a scene is requested, or a visitor appears or changes its state.
	static void Report ()
	{
		for (; scenesSeen < Engine.LoadedScenes.Count; scenesSeen++)
			Say("scene requested: " + Engine.LoadedScenes[scenesSeen]);
		foreach (BeautySalonAnimal animal in UnityObjectHelper.FindObjectsByType<BeautySalonAnimal>())
		{
			KeyValuePair<BeautySalonAnimalState, float> known;
			if (visitors.TryGetValue(animal, out known) && known.Key == animal.GetState())
				continue;
			visitors[animal] = new KeyValuePair<BeautySalonAnimalState, float>(animal.GetState(), Time.time);
			Say("visitor " + Name(animal) + ": " + animal.GetState());
		}
	}

	static string Name (BeautySalonAnimal animal) { return animal.GetAnimalType() + " (" + animal.assignedGame + ")"; }

	static void Frame ()
	{
		Engine.Frame();
		Report();
	}

	static void Wait (string step, float seconds, Func<bool> done)
	{
		float end = Time.time + seconds;
		while (!done())
		{
			if (Time.time >= end)
				Fail(step);
			Frame();
		}
	}

	static void Say (string line) { System.Console.WriteLine("[host " + Time.time.ToString("0.00") + "s] " + line); }

	static void Fail (string step)
	{
		Say("FAILED: " + step + " did not happen");
		Environment.Exit(1);
	}
}
