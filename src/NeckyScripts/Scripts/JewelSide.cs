/// <summary>
/// LEFT is 0 and RIGHT is 1; reordering changes stored or cast values.
/// </summary>
public enum JewelSide {
    LEFT,
    RIGHT
}
