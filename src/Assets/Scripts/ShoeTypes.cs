/// <summary>
/// None stands for no shoe and is listed last.
/// </summary>
public enum ShoeTypes {
	Sneaker,
	Boot,
	Sandal,
	Slipper,
	HighHeel,
	None
}
