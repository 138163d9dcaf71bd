/*
 * A draggable shoe. Start applies a random offset, then records that position as the spawn point
 * and caches its child parts. On touch, the pair manager decides whether this shoe may move; if
 * not, the drag is disabled and a shoe mistake is counted. Drag start marks the shoe Dragged, and
 * release sets it OnGround, which lets ShoePlace's trigger test it. A wrong match tweens the shoe
 * back to spawn, and RestoreCollision re-enables it. A right match tweens it onto the place.
 * movelocked blocks both tweens from starting twice.
 */
using UnityEngine;

public class Shoe : MonoBehaviour {

	public enum shoeState {OnGround, Dragged};

	public ShoeTypes shoeType;
	public ShoeSide shoeSide;
	public PhysicDrag drag;
	public bool canBeControlled;
	public bool movelocked;


	Vector3 startPosition;
	bool hasGuidedPlayer;
	public CapsuleCollider shoeCollider;
	tk2dSprite shoeSprite;

	Transform pickupPosition;
	Transform shoePlacedPosition;

	AudioSource wrongMatchSound;
	public AudioSource shoePickupSound;

	public Shoe connectedShoe;
	public shoeState state;
	bool hasRandomSprite;
	SmallSparkle smallSparkle;

	// Use this for initialization
	void Start () {
		drag = GetComponent<PhysicDrag>();
		enableShoe();
		randomizeOffset();
		startPosition = transform.position;
		shoeCollider = transform.Find("ShoeCollider").GetComponent<CapsuleCollider>();
		wrongMatchSound = transform.FindChild("WrongShoeSound").audio;
		pickupPosition = transform.FindChild("PickupPosition").transform;
		shoePlacedPosition = transform.FindChild("ShoePlacedPosition").transform;
		shoeSprite = GetComponentInChildren<tk2dSprite>();
		smallSparkle = transform.GetComponentInChildren<SmallSparkle>();
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		if(!movelocked){
			// While held, the sprite's z moves to the pickup marker's z; release resets it to 0.
			shoeSprite.transform.position = new Vector3(shoeSprite.transform.position.x,shoeSprite.transform.position.y,pickupPosition.position.z);

			if (!ShoePlacePairManager.getInstance ().CanMoveThisShoe (this)) {
					drag.enabled = false;
					Mistakes.addShoeMistake ();
			} else {
					if (!shoePickupSound.isPlaying) {
							shoePickupSound.Play ();
					}
			}

			// After shakeShoeToGuide, the first touch of this shoe also shakes the free places of
			// its type, once.
			if (hasGuidedPlayer) {
					ShoePlacePairManager.getInstance ().shakeConnectedShoePlace (this.shoeType);
					hasGuidedPlayer = false;
			}
		}
	}
	
	void OnTouchReleaseAnywhere( UnityInputDetectorTouch touch){
		ShoeManager.getInstance().shoeDragged = null;
		if( state == shoeState.Dragged && !movelocked )
		{
			shoeSprite.transform.position = new Vector3(shoeSprite.transform.position.x,shoeSprite.transform.position.y, 0f);
		}
		drag.StopDragging();
		state = shoeState.OnGround;
	}
	
	void OnDragStart(){
		ShoeManager.getInstance().shoeDragged = this;
		state = shoeState.Dragged;
		transform.rigidbody.isKinematic = false;
	}

	public void enableShoe(){
		drag.enabled = true;
	}

	public void disableShoe(){
		drag.enabled = false;
		canBeControlled = false;
	}

	public void shakeShoeToGuide()
	{
		hasGuidedPlayer = true;
		animation.Play("ShakeAnimation");
	}

	public void shakeShoeBecauseMistake()
	{
		animation.Play("ShakeAnimation");
	}

	public void moveToSpawnPosition()
	{
		if( !movelocked )
		{
			// Locking before the tween starts stops repeated trigger contacts from starting a
			// second tween. RestoreCollision clears the lock.
			movelocked = true;
			rigidbody.collider.enabled = false;
			shoeCollider.collider.enabled = false;

			iTweenParams itp = new iTweenParams();
			itp.position = startPosition;
			itp.onCompleteTarget = this.gameObject;
			// iTween calls RestoreCollision by name on this object when the 0.5 s move ends.
			itp.onComplete = "RestoreCollision";
			itp.time = 0.5f;
			iTween.MoveTo( this.gameObject, itp.ToHash() );
			Debug.Log("moving to spawn pos");
			wrongMatchSound.Play();
		}
	}

	void RestoreCollision()
	{
		rigidbody.collider.enabled = true;
		movelocked = false;
		drag.enabled = true;
		shoeCollider.collider.enabled = true;

		shoeSprite.transform.position = shoePlacedPosition.position;

		canBeControlled = true;
		Debug.Log("restoring collision");
	}

	public void moveShoeIn( ShoePlace shoeplace )
	{
		if( !movelocked )
		{
			movelocked = true;
			ShoePlace collidedShoePlace = shoeplace;
			
			// normally just collidedshoeplace, but connected shoes case
			if (shoeSide != shoeplace.shoeSide)
			{
				collidedShoePlace = shoeplace.connectedShoePlace;
			}

			// The partner of the receiving place becomes the target that gets shaken after wrong
			// placements.
			Mistakes.setCorrectShoePlace(collidedShoePlace.connectedShoePlace);
			
			iTweenParams itp = new iTweenParams();
			itp.position = collidedShoePlace.transform.position;
			itp.time = 0.5f;
			itp.onCompleteTarget = this.gameObject;
			itp.onComplete = "MoveSpriteAndSparkle";
			iTween.MoveTo(this.gameObject,itp.ToHash());
			
			// add rotation and only set shoe position back to spawn position after animation
			iTweenParams irotation = new iTweenParams();
			irotation.rotation = new Vector3(0f,0f,0f);
			irotation.time = 0.3f;
			iTween.RotateTo(shoeSprite.gameObject, irotation.ToHash());
			
			collidedShoePlace.OnShoeCollision(this);
		}
	}

	void MoveSpriteAndSparkle()
	{
		smallSparkle.Sparkle();
		shoeSprite.transform.position = shoePlacedPosition.position;
	}

	void randomizeOffset(){
		// The parity of offset picks the direction, and each axis moves by a multiple of 0.02. For
		// example, offset 4, x 3 and y 5 move the shoe by +0.06 and +0.10; an odd offset subtracts
		// the same amounts.
		float offset = Mathf2.BetterRandomInt(0,10);
		float xOffset = Mathf2.BetterRandomInt(0,10) * 0.02F;
		float yOffset = Mathf2.BetterRandomInt(0,10) * 0.02F;

		if( offset % 2 == 0 )
		{
			this.transform.position = new Vector3( transform.position.x + xOffset, transform.position.y + yOffset, transform.position.z );
		}else{
			this.transform.position = new Vector3( transform.position.x - xOffset, transform.position.y - yOffset, transform.position.z ); 
		}
	}
	
	void ChooseRandomShoeSprite()
	{
		if( !hasRandomSprite ){
			// The random int is cast to ShoeTypes, and the sprite is looked up by that enum name.
			// Both shoes of the pair get the same type and sprite and are flagged, so the choice
			// happens once per pair.
			int random = Mathf2.BetterRandomInt(0,4);
			
			shoeType = (ShoeTypes)random;
			
			shoeSprite.spriteId = shoeSprite.GetSpriteIdByName(shoeType.ToString());
			
			connectedShoe.shoeType = shoeType;
			connectedShoe.shoeSprite.spriteId = shoeSprite.spriteId;
			
			hasRandomSprite = true;
			connectedShoe.hasRandomSprite = true;
		}
		
	}
}
