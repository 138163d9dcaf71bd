/*
 * Checks MiniGameSelector after a reset. Each GetNext call gives one minigame with an animal,
 * gender and style. For ten rounds, each round must give every minigame except shoe ordering
 * exactly once, along with the per-game animal, gender and clothing rules.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests
{
	[Fact]
	public void GetNextGivesEachGameOncePerRoundWithAnAllowedAnimalGenderAndStyle()
	{
		Engine.Reset();
		MinigameType game; AnimalType animal; Gender gender; AnimalStyle style;
		MiniGameSelector.GetNext(out game, out animal, out gender, out style);
		// The first call and the drain loop use up the round the reset began, so the checked
		// rounds start full.
		while (MiniGameSelector.GetAmountRemainingForRound() > 0)
			MiniGameSelector.GetNext(out game, out animal, out gender, out style);

		var all = System.Enum.GetValues(typeof(MinigameType)).Cast<MinigameType>().Where(g => g != MinigameType.MiniGame10ShoeOrdering).ToList();
		var suits = new[] { MinigameType.MiniGame1Lipstick, MinigameType.MiniGame2FingerNails, MinigameType.MiniGame5PartyLook, MinigameType.MiniGame6Jewelry, MinigameType.MiniGame9FacePainting, MinigameType.MiniGame11FootNails };
		for (int round = 0; round < 10; round++) {
			var seen = new List<MinigameType>();
			for (int i = 0; i < all.Count; i++) {
				MiniGameSelector.GetNext(out game, out animal, out gender, out style);
				seen.Add(game);
				// After the i-th pick, count minus i minus one games remain: with 12 games, the
				// first pick leaves 11 and the last leaves 0.
				Assert.Equal(all.Count - i - 1, MiniGameSelector.GetAmountRemainingForRound());
				Assert.DoesNotContain(animal, MiniGameSelector.GetDisallowedAnimalsForGame(game));
				if (game == MinigameType.MiniGame4ShaveBeard) Assert.Equal(Gender.Male, gender);
				if (game == MinigameType.MiniGame1Lipstick || game == MinigameType.MiniGame11FootNails) Assert.Equal(Gender.Female, gender);
				Assert.Equal(suits.Contains(game) ? AnimalStyle.Suit : AnimalStyle.Bathrobe, style);
			}
			// Sorting both sides ignores the shuffled order but still fails on a duplicate or a
			// missing game.
			Assert.Equal(all.OrderBy(g => g), seen.OrderBy(g => g));
			Assert.Equal(12, seen.Count);
			Assert.Contains(MinigameType.MiniGame3FaceWashing, seen);
			Assert.Contains(MinigameType.MiniGame7FacialMask, seen);
		}
	}
}
