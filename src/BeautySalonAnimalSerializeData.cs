/// <summary>
/// Plain data holder for one salon animal's type, minigame, state, target and style.
/// </summary>
public class BeautySalonAnimalSerializeData
{
    public AnimalType animalType;
    public MinigameType gameType;
    public BeautySalonAnimalState state;
    public int targetId;
    public Gender gender;
    public AnimalStyle style;
}
