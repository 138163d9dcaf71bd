/*
 * Reports how many waiting spots are assigned in the serialized list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeautySalonGroundFloor : MonoBehaviour
{
    [SerializeField]
    private List<BeautySalonWaitingSpot> waitingSpots;

    private void Start()
    {
    }

    private void Update()
    {
        
    }

    public int GetNumWaitingSpots()
    {
        return waitingSpots.Count;
    }
}
