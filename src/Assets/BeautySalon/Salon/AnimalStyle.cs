/// <summary>
/// Names an animal's outfit style: none, a suit or a bathrobe.
/// </summary>
public enum AnimalStyle {
	None,
	Suit,
	Bathrobe
}
