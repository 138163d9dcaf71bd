using UnityEngine;
using Xunit;
using static TestKit;

// Issues 3 and 4 through the game's scripts, where no other test covers them. Covered elsewhere: mouse presses
// reaching OnTouch and external listeners (NextButton), DispatchingMonoBehaviour messages, Drag/PhysicDrag onto
// ColliderEventListener triggers, animation events (PandaHand's OnHandIn), Invoke timers, iTween's oncomplete
// (a visitor at its waiting spot) and scene builders run in the framework, minigame and salon tests.
// Here: the end of a 2D Toolkit clip reaching the game's animationCompleteDelegate, timed by its frames and fps.
public class EngineAndPluginsTests
{
	[Fact]
	public void TheBathPoofHidesWhenItsClipEnds ()
	{
		Begin();
		GameObject chair = Child(null, "chair", new Vector3(0f, 0f, 1f));
		chair.AddComponent<BeautySalonChair>();
		Child(chair, "chair");
		Child(chair, "tub/steam").AddComponent<ParticleEmitter>();
		tk2dAnimatedSprite poof = AnimatedSprite(Child(chair, "poof"), "poof");
		tk2dSpriteAnimationFrame frame = poof.anim.clips[0].frames[0];
		// Three copies of the one frame make the clip long enough to still be showing at 0.2 s and
		// over by 0.35 s. The two checks below rest on that length.
		poof.anim.clips[0].frames = new[] { frame, frame, frame };
		Child(chair, "poof/particles").AddComponent<ParticleEmitter>();
		GameObject button = Child(null, "bathbutton", new Vector3(0.5f, 0f, 1f));
		Box(button, new Vector3(0.2f, 0.2f, 0.2f));
		BeautySalonChinaChair china = chair.AddComponent<BeautySalonChinaChair>();
		china.changeSeat = Sound(Child(chair, "changeseat"));
		Set(china, "button", button.AddComponent<UnityInputDetectorBehaviour>());
		// One frame lets the chair start, so the poof begins hidden.
		Engine.Frame();
		Assert.False(poof.renderer.enabled);

		Tap(button);
		Assert.True(poof.renderer.enabled);
		Assert.Equal(Vector3.one, chair.transform.Find("tub").localScale);
		Engine.Seconds(0.2f);
		Assert.True(poof.renderer.enabled);
		Engine.Seconds(0.15f);
		Assert.False(poof.renderer.enabled);
	}

	// A listener destroyed without being removed is passed over: the release still ends the drag.
	[Fact]
	public void ATouchPassesOverAListenerDestroyedWithoutBeingRemoved ()
	{
		Begin();
		GameObject pad = Child(null, "pad", new Vector3(0f, 0f, 1f));
		Box(pad, new Vector3(0.2f, 0.2f, 0.2f));
		GameObject gone = new GameObject("gone");
		pad.AddComponent<UnityInputDetectorBehaviour>().addExternalListener(gone);
		pad.AddComponent<Drag>();
		// The listener is destroyed while the detector still holds it, because it is never
		// removed.
		Object.Destroy(gone);
		Engine.Frame();
		Drag(pad.transform.position, new Vector3(0.5f, 0f, 1f));
		// The release comes away from where the drag ended. The pad must stay at x 0.5, where the
		// drag left it.
		Engine.SetMouse(ScreenOf(new Vector3(-0.5f, 0f, 1f)), false);
		Engine.Frame();
		Assert.Equal(0.5f, pad.transform.position.x, 3);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
	}
}
