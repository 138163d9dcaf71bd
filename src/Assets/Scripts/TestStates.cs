/// <summary>
/// Members take implicit int values 0 to 11 in declaration order; inserting or reordering shifts
/// them.
/// </summary>
public enum TestStates {
	Normal,
	Happy,
	Blink,
	Wink,
	Sniff,
	Sneeze,
	Curious,
	HoldFace,
	HurtLeft,
	HurtRight,
	SetLookAt,
	ClearLookAt
}
