using UnityEngine;

public class ShoePlace : DispatchingMonoBehaviour {

	public ShoeTypes shoeType;
	public ShoeSide shoeSide;
	public bool occupied = false;
	public ShoePlace connectedShoePlace;


	// Use this for initialization
	void Start () {
		changeShoeType(ShoeTypes.None);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void changeShoeType( ShoeTypes newShoeType )
	{
		shoeType = newShoeType;
	}

	void OnTriggerStay(Collider coll)
	{
		Shoe collidedShoe = coll.gameObject.GetComponent<Shoe>();
	if( collidedShoe && !occupied && collidedShoe.state == Shoe.shoeState.OnGround
		&& !collidedShoe.movelocked ){
			if( !HandleShoeCollision( collidedShoe ) )
			{
				// wrong shoe, add mistake
				Mistakes.addShoePlaceMistake();
				return;
			}

			OnCorrectShoePlaced( collidedShoe );

			// if it's the first shoe matched, let the other shoe shake
			if( ShoePlacePairManager.getInstance().isFirstCompletedShoePlace() )
			{
				ShakeOtherShoe( collidedShoe );
			}

			if( collidedShoe.connectedShoe.canBeControlled )
			{
				Mistakes.setCorrectShoe( collidedShoe.connectedShoe );
			}

		}
	}

	// changes shoeType of both place and placepair or restores shoe to original position
	// return true if shoe is correct / false if shoe is incorrect
	bool HandleShoeCollision( Shoe collidedshoe)
	{
		if( shoeType != ShoeTypes.None ){
			if( shoeType != collidedshoe.shoeType )
			{
				collidedshoe.moveToSpawnPosition();
				return false;
			}
		}else{
			if( !ShoePlacePairManager.getInstance().hasLockedPair(collidedshoe.shoeType) ){
				// change types
				changeShoeType(collidedshoe.shoeType);
				connectedShoePlace.changeShoeType(collidedshoe.shoeType);
			}else{
				collidedshoe.moveToSpawnPosition();
				return false;
			}
		}

		return true;
	}

	void OnCorrectShoePlaced( Shoe collidedshoe)
	{
		collidedshoe.rigidbody.collider.enabled = false;
		collidedshoe.moveShoeIn( this );
		collidedshoe.disableShoe();
		collidedshoe.shoeCollider.collider.enabled = false;
		// enable the drag of the pair
		collidedshoe.connectedShoe.drag.enabled = true;
	}

	// make the shoe shake so the kid finds the other side
	void ShakeOtherShoe( Shoe collidedshoe )
	{
		Shoe connectedShoe = collidedshoe.connectedShoe;
		
		connectedShoe.shakeShoeToGuide();
		
	}

	// after everything works
	public void OnShoeCollision( Shoe collidedShoe)
	{
		lockShoePlace();
		DisableShoePlace();

		DispatchMessage ("ShoePlaceOccupied", this);
	}

	void lockShoePlace()
	{
		ShoePlacePairManager.getInstance().LockShoeType(shoeType);
	}

	void DisableShoePlace()
	{
		occupied = true;
		this.collider.enabled = false;
	}



	public void shakeShoePlace()
	{
		this.animation.Play("ShakeAnimation");
	}

}
