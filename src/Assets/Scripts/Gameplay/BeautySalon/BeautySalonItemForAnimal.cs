/*
 * Decides whether a touch on an item becomes an item drag or a camera scroll, then reports where
 * the item was dropped. On touch, the item moves 0.5 toward negative z and its start positions are
 * recorded. Update then locks the salon camera once the pointer moves 0.2 world units sideways. If
 * instead the camera scrolls 0.2 vertically first, Update stops the drag and puts the item back.
 * On drag end, the camera is unlocked and a message is sent to the same object:
 * OnReleaseOverAnimal with the overlapped animal of smallest z, or OnReleaseOutsideAnimal.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BeautySalonItemForAnimal : MonoBehaviour
{
    private Vector3 dragStartWorldPosition;
    private Vector3 dragStartCameraWorldPosition;
    private Vector3 ownDragStartWorldPosition;
    
    private BeautySalonCamera salonCamera;
    
    private bool dragging;

    private Drag drag;
    private Vector3 origWorldPosition;

    /// <summary>
    /// Animals whose triggers the item is touching. Entries are added only while dragging, and an
    /// animal is never added twice.
    /// </summary>
    private List<BeautySalonAnimal> overAnimals;

    private void Start()
    {
        overAnimals = new List<BeautySalonAnimal>();
        origWorldPosition = transform.position;

        drag = GetComponent<Drag>();

        salonCamera = UnityObjectHelper.FindObjectByType<BeautySalonCamera>();
    }

    private void Update()
    {
        if (dragging)
        {
            Vector3 mouseWorldPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 currentCameraWorldPosition = Camera.mainCamera.transform.position;

            // go left/right - drag tool
            if (Mathf.Abs(dragStartWorldPosition.x - mouseWorldPosition.x) >= 0.2f)
            {
                if (!salonCamera.IsLocked())
                {
                    salonCamera.Lock(true);
                }
            }
            // go up/down - camera
            else if (Mathf.Abs(dragStartCameraWorldPosition.y - currentCameraWorldPosition.y) >= 0.2f)
            {
                if (!salonCamera.IsLocked())
                {
                    drag.StopDragging();
                    transform.position = ownDragStartWorldPosition;
                }
            }
        }
    }
    
    private void OnTouch(UnityInputDetectorTouch touch)
    {
        // When the camera is locked the touch is ignored. dragging stays false, so OnDragEnd
        // returns early and no trigger entries are collected.
        if (!salonCamera.IsLocked())
        {
            iTween.Stop(gameObject);
            dragging = true;

            transform.Translate(0, 0, -0.5f);
            ownDragStartWorldPosition = transform.position;

            dragStartCameraWorldPosition = Camera.mainCamera.transform.position;
            dragStartWorldPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
        }
    }


    private void OnDrag()
    {
    }

    private void OnDragEnd()
    {
        if (!dragging)
        {
            return;
        }

        if (salonCamera.IsLocked())
        {
            salonCamera.Unlock();
        }

        if (overAnimals.Count > 0)
        {
            BeautySalonAnimal frontAnimal = null;

            float closestZ = float.MaxValue;
            foreach (BeautySalonAnimal animal in overAnimals)
            {
                // Keeps the smallest z, which is the direction the item moved to come forward. For
                // example, animals at z 2 and 1.5 give the one at 1.5.
                if (animal.transform.position.z < closestZ)
                {
                    frontAnimal = animal;
                    closestZ = animal.transform.position.z;
                }
            }

            SendMessage("OnReleaseOverAnimal", frontAnimal);
        }
        else
        {
            SendMessage("OnReleaseOutsideAnimal");
        }

        dragging = false;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (!dragging)
        {
            return;
        }

        BeautySalonAnimal animal = c.GetComponent<BeautySalonAnimal>();
        if (animal != null && !overAnimals.Contains(animal))
        {
            overAnimals.Add(animal);
            SendMessage("OnOverAnimal", animal);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        BeautySalonAnimal animal = c.GetComponent<BeautySalonAnimal>();
        // Exit is not gated on dragging. A collider without a BeautySalonAnimal gives null, which
        // Contains rejects because null is never added.
        if (overAnimals.Contains(animal))
        {
            overAnimals.Remove(animal);
            SendMessage("OnLeaveAnimal", animal);
        }
    }
}
