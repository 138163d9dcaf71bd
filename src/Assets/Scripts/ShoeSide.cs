/// <summary>
/// Which foot a shoe belongs to.
/// </summary>
public enum ShoeSide {
	Left,
	Right
}
