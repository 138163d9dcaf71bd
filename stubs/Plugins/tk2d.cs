// Replaces 2D Toolkit (Unikron Software), its 1.x API: sprites, sprite collections, animated sprites and text meshes.
// Own code written from the game's callers. The art is a blank placeholder: sprites keep their collection, sprite id
// and colour, animations step through their frames on game time, and nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string spriteCollectionName;
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	// As in 2D Toolkit, a name that isn't in the collection gives the first sprite.
	public int GetSpriteIdByName (string name) {
		for (int i = 0; i < spriteDefinitions.Length; i++) {
			if (spriteDefinitions[i].name == name) {
				return i;
			}
		}
		return 0;
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] Color _color = Color.white;

	public int spriteId {
		get { return _spriteId; }
		set { _spriteId = collection != null ? Mathf.Clamp (value, 0, collection.spriteDefinitions.Length - 1) : value; }
	}

	// The colour also tints the renderer's material, when there is one.
	public Color color {
		get { return _color; }
		set {
			_color = value;
			if (renderer != null && renderer.material != null) {
				renderer.material.color = value;
			}
		}
	}

	public int GetSpriteIdByName (string name) {
		return collection.GetSpriteIdByName (name);
	}

	public void SwitchCollectionAndSprite (tk2dSpriteCollectionData newCollection, int newSpriteId) {
		collection = newCollection;
		spriteId = newSpriteId;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once, Single }

	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public int GetClipIdByName (string name) {
		for (int i = 0; i < clips.Length; i++) {
			if (clips[i].name == name) {
				return i;
			}
		}
		return -1;
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate (tk2dAnimatedSprite sprite, int clipId);

	public tk2dSpriteAnimation anim;
	public int clipId;
	public AnimationCompleteDelegate animationCompleteDelegate;

	tk2dSpriteAnimationClip currentClip;
	float clipTime;
	bool playing;

	public void Play () {
		Play (clipId);
	}

	public void Play (string name) {
		PlayClip (anim != null ? anim.GetClipIdByName (name) : -1, 0, name);
	}

	public void Play (int id) {
		PlayClip (id, 0, id.ToString ());
	}

	public void PlayFromFrame (int frame) {
		PlayClip (clipId, frame, clipId.ToString ());
	}

	public void Stop () {
		playing = false;
	}

	// A clip that isn't there plays nothing.
	void PlayClip (int id, int frame, string clipName) {
		if (anim == null || id < 0 || id >= anim.clips.Length) {
			Debug.LogWarning ("tk2dAnimatedSprite " + gameObject.name + ": no clip " + clipName);
			playing = false;
			return;
		}
		clipId = id;
		currentClip = anim.clips[id];
		clipTime = frame;
		playing = currentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
		ShowFrame (frame % currentClip.frames.Length);
	}

	void ShowFrame (int frame) {
		tk2dSpriteAnimationFrame f = currentClip.frames[frame];
		SwitchCollectionAndSprite (f.spriteCollection ?? collection, f.spriteId);
	}

	// Frames advance by the clip's fps; a clip that plays once stops on its last frame and calls the delegate.
	void Update () {
		if (!playing) {
			return;
		}
		clipTime += Time.deltaTime * currentClip.fps;
		int frame = (int)clipTime;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop) {
			ShowFrame (frame % currentClip.frames.Length);
		} else if (frame < currentClip.frames.Length) {
			ShowFrame (frame);
		} else {
			ShowFrame (currentClip.frames.Length - 1);
			playing = false;
			if (animationCompleteDelegate != null) {
				animationCompleteDelegate (this, clipId);
			}
		}
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public int maxChars = 16;

	// What the mesh shows after Commit: the text cut to maxChars.
	public string FormattedText { get; private set; }

	public void Commit () {
		FormattedText = text.Length > maxChars ? text.Substring (0, maxChars) : text;
	}
}
