using UnityEngine;

public class BeautySalonWaitingSpot : MonoBehaviour
{
    [SerializeField]
    private int id;

    public bool claimed;

    public int GetId()
    {
        return id;
    }

    // the animal stands with its bottom marker on the spot
    public Vector3 GetAnimalPosition()
    {
        return transform.position;
    }
}
