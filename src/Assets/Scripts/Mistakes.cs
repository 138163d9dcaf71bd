/*
 * Counts wrong moves against the current targets. Every third wrong shoe pick shakes the correct
 * shoe, and every third wrong placement shakes the correct shoe place. Setting a new target
 * restarts its count, and resetMistakes clears both counts and both targets.
 */
using UnityEngine;

public class Mistakes {

	static Shoe correctShoe;
	static ShoePlace correctShoePlace;

	static float shoemistakes_count = 0;
	static float shoeplacemistakes_count = 0;
	static float MAX_MISTAKES = 3;

	public static void setCorrectShoe( Shoe newcorrectshoe)
	{
		shoemistakes_count = 0;
		correctShoe = newcorrectshoe;
	}

	public static void setCorrectShoePlace( ShoePlace newcorrectshoeplace)
	{
		shoeplacemistakes_count = 0;
		correctShoePlace = newcorrectshoeplace;
	}



	public static void addShoeMistake( )
	{
		shoemistakes_count++;
		// The count resets after the shake, so with MAX_MISTAKES 3 the shake fires on the 3rd, 6th
		// and 9th mistake.
		if( shoemistakes_count >= MAX_MISTAKES )
		{
				correctShoe.shakeShoeBecauseMistake();
				shoemistakes_count = 0;
		}
	}

	public static void addShoePlaceMistake( )
	{
		shoeplacemistakes_count++;
		if( shoeplacemistakes_count >= MAX_MISTAKES )
		{
				correctShoePlace.shakeShoePlace();
				shoeplacemistakes_count = 0;
		}
	}

	public static void resetMistakes()
	{
		shoemistakes_count = 0;
		shoeplacemistakes_count = 0;
		correctShoePlace = null;
		correctShoe = null;
	}
}
