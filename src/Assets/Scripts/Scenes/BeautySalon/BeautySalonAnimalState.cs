/// <summary>
/// Values are listed in the order an animal passes through them.
/// </summary>
public enum BeautySalonAnimalState {
	UnInitialized,
	WalkingToDoor,
	WaitingAtDoor,
	WalkingIn,
	WaitingInside,
	MovingToChair,
	WaitingAtChair
}
