/// <summary>
/// Lists the thirteen minigames; the numbers 1 and 10 each name two different tasks.
/// </summary>
public enum MinigameType {
	MiniGame1Lipstick,
	MiniGame1FeetWrapping,
	MiniGame2FingerNails,
	MiniGame3FaceWashing,
	MiniGame4ShaveBeard,
	MiniGame5PartyLook,
	MiniGame6Jewelry,
	MiniGame7FacialMask,
	MiniGame8PullOutNoseHair,
	MiniGame9FacePainting,
	MiniGame10NailPolishWrapper,
	MiniGame10ShoeOrdering,
	MiniGame11FootNails
}
