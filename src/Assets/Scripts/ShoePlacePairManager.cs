/*
 * A lazily created singleton holding the registered pairs, the completed pairs, and the locked
 * shoe types. A type is locked when a place is occupied with it and unlocked when its pair
 * completes. While any type is locked, only shoes of locked types may be picked up. When the
 * completed count equals the registered count, it calls OnStepComplete on the ShoeOrderingStep1
 * found at construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShoePlacePairManager {

	static ShoePlacePairManager sppMangerInstance = null;

	ShoeTypes lockedShoeType;
	List<ShoeTypes> lockedShoeTypes;
	List<ShoePlacePair> shoePlacePairs;
	List<ShoePlacePair> completedShoePlacePairs;

	ShoeOrderingStep1 shoeStep1;

	private ShoePlacePairManager()
	{
		lockedShoeTypes = new List<ShoeTypes>();
		completedShoePlacePairs = new List<ShoePlacePair>();
		shoePlacePairs = new List<ShoePlacePair>();
		// The step is looked up once, when the instance is created after destroyManager.
		shoeStep1 = UnityObjectHelper.FindObjectByType<ShoeOrderingStep1>();
	}

	/// <summary>
	/// True until the first pair completes; ShoePlace uses this to shake the partner shoe only
	/// during the first pair.
	/// </summary>
	public bool isFirstCompletedShoePlace()
	{
		if( completedShoePlacePairs.Count == 0 )
		{
			return true;
		}
		return false;
	}

	public void UnlockShoeType( ShoeTypes shoetype )
	{
		// The first remaining locked type becomes the target for shoe mistakes, through the first
		// movable shoe of that type.
		lockedShoeTypes.Remove( shoetype );
		if( lockedShoeTypes.Count > 0 )
		{
			Debug.Log("next locked shoetype : "+ lockedShoeTypes[0]);
			Shoe correctshoe = ShoeManager.getInstance().getMovableShoe(lockedShoeTypes[0]);
			Mistakes.setCorrectShoe( correctshoe );
		}
		Debug.Log("Unlocked shoetype");
	}

	public void LockShoeType( ShoeTypes shoetype )
	{
		if( !lockedShoeTypes.Contains(shoetype))
		{
			lockedShoeTypes.Add(shoetype);
		}else{
			Debug.Log("shoetype already locked : "+shoetype);
		}
	}

	public bool CanMoveThisShoe( Shoe shoe )
	{
		// For example, with A locked, shoes of type A may move and shoes of type B may not; with
		// nothing locked, every shoe may move.
		if( lockedShoeTypes.Count == 0 )
		{
			return true;
		}

		if( lockedShoeTypes.Contains(shoe.shoeType))
		{
			return true;
		}

		return false;
	}

	public void ShoePlacePairCompleted( ShoePlacePair shoeplacepair)
	{
		completedShoePlacePairs.Add( shoeplacepair );
		if( shoePlacePairs.Count == completedShoePlacePairs.Count )
		{
			shoeStep1.OnStepComplete();
		}
	}

	public void AddShoePlacePair( ShoePlacePair shoeplacepair)
	{
		shoePlacePairs.Add(shoeplacepair);
	}

	public void shakeConnectedShoePlace( ShoeTypes shoetype )
	{
		foreach( ShoePlacePair shoeplacepair in shoePlacePairs )
		{
			foreach( ShoePlace shoeplace in shoeplacepair.getShoePlaces() )
			{
				if( shoeplace.shoeType == shoetype && !shoeplace.occupied ){
					shoeplace.shakeShoePlace();
				}
			}
		}
	}

	/// <summary>
	/// Checks the places themselves instead of lockedShoeTypes. It is true when any place of the
	/// type, in any pair, is already occupied.
	/// </summary>
	public bool hasLockedPair( ShoeTypes shoetype)
	{
		foreach( ShoePlacePair shoeplacepair in shoePlacePairs )
		{
			foreach( ShoePlace shoeplace in shoeplacepair.getShoePlaces() )
			{
				if( shoeplace.shoeType == shoetype && shoeplace.occupied ){
					return true;
				}
			}
		}
		return false;
	}
	

	public static void destroyManager()
	{
		sppMangerInstance = null;
	}

	public static ShoePlacePairManager getInstance()
	{
		if( sppMangerInstance == null )
		{
			sppMangerInstance = new ShoePlacePairManager();
		}
		return sppMangerInstance;
	}
}
