/// <summary>
/// Lists the seven animal kinds; LoadClaw lowercases one into a prefab path.
/// </summary>
public enum AnimalType {
	Bear,
	Cow,
	Dog,
	Hippo,
	Pig,
	Sheep,
	Walrus
}
