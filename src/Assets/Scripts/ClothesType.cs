/// <summary>
/// Names the three kinds of clothes: trousers, formal wear or a bathrobe.
/// </summary>
public enum ClothesType {
	Trousers,
	Formal,
	Bathrobe
}
