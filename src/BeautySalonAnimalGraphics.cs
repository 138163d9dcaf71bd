/*
 * Sets the face and body sprites of one salon animal, looking them up in child transforms that are
 * found by name. Awake caches those children. Configure must run before any expression, because
 * every sprite name is built from the stored animal type, and the body name also uses gender.
 * Smile and blink each show a fixed face, then schedule ShowNormalExpression with Invoke to put
 * the normal face back. Each expression calls CancelInvoke first, so an earlier pending reset
 * cannot cut a new expression short.
 */
using System;
using UnityEngine;

public class BeautySalonAnimalGraphics : MonoBehaviour
{
    private tk2dSprite eyes;
    private tk2dSprite mouth;
    private FingerFollowingEyeBalls followingEyes;

    private tk2dSprite body;

    private AnimalType animalType;
    private Gender gender;

    private Transform comfortableSound;
    private Transform comfortableVibratingSound;

    private Transform beard;
    private Transform smilingBeard;

    private bool showBeard;

    private void Awake()
    {
        // The children are found by exact name. Only smilingBeard is checked for null later, so
        // the others must exist.
        this.eyes = this.transform.Find("eyes").GetComponent<tk2dSprite>();
        this.mouth = this.transform.Find("mouth").GetComponent<tk2dSprite>();
        this.body = this.transform.Find("body").GetComponent<tk2dSprite>();
        this.comfortableSound = this.transform.Find("comfortablesound");
        this.comfortableVibratingSound = this.transform.Find("comfortablevibratingsound");
        this.followingEyes = this.transform.Find("followingeyes").GetComponent<FingerFollowingEyeBalls>();

        this.beard = this.transform.Find("beard");
        this.smilingBeard = this.transform.Find("smilingbeard");
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ShowNormalExpression()
    {
        this.CancelInvoke();
        this.SetFaceFrames("normal", "normal");
        this.ToggleEyes(following: true);
        this.ToggleSmilingBeard(on: false);
    }

    private void SetFaceFrames(string eyeSuffix, string mouthSuffix)
    {
        // The lowercased enum name is joined with a suffix, so a type named Cat with suffix
        // squeeze gives "cat-eyes-squeeze".
        string spriteName = this.animalType.ToString().ToLower() + "-eyes-" + eyeSuffix;
        this.eyes.spriteId = this.eyes.collection.GetSpriteIdByName(spriteName);

        spriteName = this.animalType.ToString().ToLower() + "-mouth-" + mouthSuffix;
        this.mouth.spriteId = this.mouth.collection.GetSpriteIdByName(spriteName);
    }

    private void ToggleEyes(bool following)
    {
        // A zero scale hides one eye set without disabling it, so exactly one of the two sets is
        // visible.
        this.followingEyes.transform.localScale = following ? Vector3.one : Vector3.zero;
        this.eyes.transform.localScale = following ? Vector3.zero : Vector3.one;
    }

    public void Configure(AnimalType _animalType, Gender _gender, AnimalStyle style, bool _showBeard)
    {
        this.animalType = _animalType;
        this.gender = _gender;
        this.ChangeStyle(style);
        this.ShowNormalExpression();
        this.showBeard = _showBeard;
        // This runs after ShowNormalExpression, so it decides the final beard visibility, and the
        // smiling beard starts hidden.
        this.beard.renderer.enabled = this.showBeard;

        if (this.smilingBeard != null)
        {
            this.smilingBeard.renderer.enabled = false;
        }
    }

    private void ToggleSmilingBeard(bool on)
    {
        // When the beard is off, nothing is changed, so a hidden beard is never shown again by an
        // expression.
        if (!this.showBeard)
        {
            return;
        }

        if (this.smilingBeard != null)
        {
            this.beard.renderer.enabled = !on;
            this.smilingBeard.renderer.enabled = on;
        }

        
    }

    public void ChangeStyle(AnimalStyle style)
    {        
        // The body sprite name has the form type-gender-style, all lowercased.
        string spriteName = this.animalType.ToString().ToLower() + "-" + this.gender.ToString().ToLower() + "-" + style.ToString().ToLower();
        this.body.spriteId = this.body.collection.GetSpriteIdByName(spriteName);
    }

    public void PlaySmileAnimation(bool playVibrateSound, bool playComfortSound)
    {
        if (playVibrateSound)
        {
            this.comfortableVibratingSound.audio.Play();
        }
        if (playComfortSound)
        {
            this.comfortableSound.audio.Play();
        }
        

        // Cancelling any pending reset lets the smile last the full two seconds.
        this.CancelInvoke();
        this.ToggleEyes(following: false);
        this.SetFaceFrames(eyeSuffix: "squeeze", mouthSuffix: "smile");
        this.ToggleSmilingBeard(on: true);
        // Invoke finds the method by its string name, so renaming ShowNormalExpression breaks this
        // reset silently.
        this.Invoke("ShowNormalExpression", 2.0f);
    }

    public void PlayBlinkAnimation()
    {
        this.CancelInvoke();
        this.ToggleEyes(following: false);
        this.SetFaceFrames(eyeSuffix: "closed", mouthSuffix: "normal");
        this.Invoke("ShowNormalExpression", 0.30f);
    }

    public tk2dSprite GetEyesSprite()
    {
        // The eyes child is looked up again on each call instead of using the cached field.
        return this.transform.Find("eyes").GetComponent<tk2dSprite>();
    }

    public void SetLookAtPosition(Vector3 position)
    {
        this.followingEyes.SetLookAtPosition(position);
    }

    public void ClearLookAtPosition()
    {
        this.followingEyes.ClearLookAtPosition();
        this.followingEyes.LookCenter(false);
    }
}
