/// <summary>
/// Members take implicit int values 0 to 4 in declaration order; inserting or reordering shifts
/// them.
/// </summary>
public enum PandaStates {
    Idle,
    Idle2,
    ArmsOpen,
    ArmsFolded,
    ArmsFoldedAndWink
}
