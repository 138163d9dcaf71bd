/*
 * Describes one salon floor: its id, its chairs, and a child named camera. The Camera component on
 * that child is destroyed at Start, leaving only its transform, whose world position
 * GetCameraPosition returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeautySalonFloor : MonoBehaviour
{
    [SerializeField]
    private int id;

    public List<BeautySalonChair> chairs;

    private void Start()
    {
        Transform cameraTransform = transform.Find("camera");
        Destroy(cameraTransform.camera);
    }

    private void Update()
    {

    }

    public Vector3 GetCameraPosition()
    {
        Transform cameraTransform = transform.Find("camera");
        return cameraTransform.position;
    }

    public int GetId()
    {
        return id;
    }
}
