/*
 * Holds a chair's id, its floor, its current occupant and its child animalmarker transform. Occupy
 * stores the animal and dispatches OnChairOccupied to listeners, such as BeautySalonChinaChair.
 */
using UnityEngine;

public class BeautySalonChair : DispatchingMonoBehaviour
{
    [SerializeField]
    private int id;
    [SerializeField]
    private BeautySalonFloor floor;
    
    private BeautySalonAnimal occupant;
    private Transform animalMarker;

    private void Awake()
    {
        // Looked up in Awake so it is available before any Start calls GetAnimalMarker. It is null
        // when no child named animalmarker exists.
        animalMarker = transform.Find("animalmarker");
    }

    private void Start()
    {
    }

    public void Occupy(BeautySalonAnimal _occupant)
    {
        occupant = _occupant;

        DispatchMessage("OnChairOccupied", this);
    }

    public BeautySalonAnimal GetOccupant()
    {
        return occupant;
    }

    private void Update()
    {
        
    }

    public Transform GetAnimalMarker()
    {
        return animalMarker;
    }

    public int GetId()
    {
        return id;
    }

    public BeautySalonFloor GetFloor()
    {
        return floor;
    }
}
