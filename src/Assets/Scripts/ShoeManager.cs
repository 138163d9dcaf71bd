/*
 * A lazily created singleton that holds the scene's shoes and the one being dragged.
 * destroyManager drops it, so the next getInstance starts with an empty list, which PrepareStep
 * refills.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShoeManager {

	// holds all the shoes in the scene for ease of use

	static ShoeManager shoeManagerInstance = null;
	List<Shoe> shoes;

	public Shoe shoeDragged;

	private ShoeManager()
	{
		shoes = new List<Shoe>();
	}

	public void AddShoe( Shoe shoe)
	{
		shoes.Add (shoe);
	}

	public static ShoeManager getInstance()
	{
		if( shoeManagerInstance == null ){
			shoeManagerInstance = new ShoeManager();
		}
		return shoeManagerInstance;
	}

	public void ResetRemainingShoes()
	{
		foreach( Shoe shoe in shoes )
		{
			if( shoe.canBeControlled )
			{
				shoe.enableShoe();
			}
		}
	}

	/// <summary>
	/// Returns the first shoe in insertion order that has the given type and is still controllable,
	/// or null.
	/// </summary>
	public Shoe getMovableShoe( ShoeTypes shoetype)
	{
		foreach( Shoe shoe in shoes )
		{
			if( shoe.shoeType == shoetype 
			   && shoe.canBeControlled)
			{
				return shoe;
			}
		}
		return null;
	}


	public static void destroyManager()
	{
		shoeManagerInstance = null;
	}
}
