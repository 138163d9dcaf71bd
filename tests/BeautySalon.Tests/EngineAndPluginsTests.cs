using UnityEngine;
using Xunit;
using static TestKit;

// Issues 3 and 4 through the game's scripts, where no other test covers them: mouse presses reaching
// OnTouch and external listeners (NextButton), DispatchingMonoBehaviour messages, Drag/PhysicDrag onto
// ColliderEventListener triggers, animation events (PandaHand's OnHandIn) and iTween's oncomplete (a visitor
// at its waiting spot) run in the minigame and salon tests. Here: Invoke timers and the end of a 2D Toolkit
// clip reaching the game's animationCompleteDelegate, in the salon's squirrel (BeautySalonBottom).
public class EngineAndPluginsTests
{
	[Fact]
	public void TheSquirrelsTimersAndTheEndOfItsPutOnHeadClipDriveItsSequence ()
	{
		Begin();
		GameObject bottom = Child(null, "bottom", new Vector3(0f, 0f, 1f));
		Animation run = Anim(bottom, Clip("squirrelrun", 1f));
		tk2dAnimatedSprite squirrel = AnimatedSprite(Child(bottom, "squirrel"), "eating", "startle", "putonhead", "running");
		foreach (tk2dSpriteAnimationClip c in squirrel.anim.clips)
			if (c.name != "putonhead")
				c.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		tk2dSpriteAnimationFrame frame = squirrel.anim.clips[2].frames[0];
		squirrel.anim.clips[2].frames = new[] { frame, frame, frame };
		BeautySalonBottom script = bottom.AddComponent<BeautySalonBottom>();
		script.squirrelEatingSound = Sound(Child(bottom, "eatingsound"), 0.5f);
		script.squirrelRunningSound = Sound(Child(bottom, "runningsound"), 0.5f);
		Set(script, "squirrel", squirrel);
		Set(script, "triggerPoint", Child(bottom, "triggerpoint").transform);
		System.Func<string> clip = () => squirrel.anim.clips[squirrel.clipId].name;

		Engine.Frame();
		Assert.Equal("eating", clip());
		Assert.True(squirrel.renderer.enabled);
		At(1.45f);
		Assert.Equal("eating", clip());
		Assert.True(script.squirrelEatingSound.isPlaying);
		At(1.6f);
		Assert.Equal("startle", clip());
		At(2.5f);
		Assert.Equal("startle", clip());
		At(2.6f);
		Assert.Equal("putonhead", clip());
		At(2.8f);
		Assert.Equal("putonhead", clip());
		Assert.False(run.isPlaying);
		At(2.95f);
		Assert.Equal("running", clip());
		Assert.True(run.isPlaying);
		Assert.True(script.squirrelRunningSound.isPlaying);
		At(4f);
		Assert.False(squirrel.renderer.enabled);
	}

	static void At (float time) { Engine.Seconds(time - Time.time); }
}
