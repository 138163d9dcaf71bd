/*
 * Keeps the jewels attached to a set of JewelLocation2 slots found on this object and its
 * children, and rebalances them between the left and right sides. PlaceJewelTo puts a jewel into
 * an empty slot, adds it to attachedJewels (registering this object as its listener) and
 * dispatches the new count. The rearrange methods drop jewels down; when JewelDropComplete runs,
 * MoveJewelsToDirection counts jewels per side and, if one side leads by two or more, schedules a
 * one-step shift of a chain of jewels 0.05 s later. Start must run first, because it creates the
 * list and collects the slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class JewelList2 : DispatchingMonoBehaviour 
{
    /// <summary>
    /// Collected once in Start; FindEmptyLocation and GetAllLocations read it.
    /// </summary>
    private JewelLocation2[] locations;

    /// <summary>
    /// Holds jewels in the order they were added, with no duplicates.
    /// </summary>
    private List<Jewel2> attachedJewels;
    private Jewel2 tempNewJewel;
    private JewelLocation2 tempLocation;
    /// <summary>
    /// JewelDropComplete rebalances only while this is false; RearrangeJewels and FreeRearrange set
    /// it to false.
    /// </summary>
    private bool isRearranging;
    private int arrangeIndex;


	// Use this for initialization
	void Start ()
    {
        tempNewJewel = null;
        tempLocation = null;
        attachedJewels = new List<Jewel2>();
        locations = GetComponentsInChildren<JewelLocation2>();
	}
	
	// Update is called once per frame
	void Update () 
    {

	}




    public void PlaceJewelTo(Jewel2 jewel, JewelLocation2 location)
    {
        // An occupied location leaves the jewel where it is, and no event is dispatched.
        if (location.CurrentJewel() == null)
        {
            jewel.PlaceToLocation(location);
            AddToJewelList(jewel);
            // If the jewel was already listed, the count stays the same but the event is still
            // sent.
            DispatchMessage("OnJewelCountChanged", attachedJewels.Count);
        }
    }


    public void AddToJewelList(Jewel2 jewel)
    {
        // Compares by reference, so adding the same jewel twice neither duplicates it nor
        // registers the listener again.
        if (attachedJewels.Find(delegate(Jewel2 i) {return i == jewel;}) == null)
        {
            attachedJewels.Add(jewel);
            jewel.AddEventListener(gameObject);
            Debug.Log("Added " + jewel.gameObject.name + " to list, count = " + attachedJewels.Count);
        }      
    }




    public void RemoveJewelFromList(Jewel2 jewel)
    {
        if (attachedJewels.Remove(jewel))
            Debug.Log("Removed " + jewel.gameObject.name + " from list");

    }

    private void InsetJewelTo(Jewel2 jewel, int location)
    {
        attachedJewels.Insert(location, jewel);
    }




    public void RearrangeJewels()
    {
        // With no jewels it returns at once and leaves isRearranging as it was.
        if (attachedJewels.Count == 0)
        {
            return;
        }

        isRearranging = false;

        foreach(Jewel2 jewel in attachedJewels)
        {
            Debug.Log(jewel.gameObject.name + "  has index: " + jewel.CurrentLocationIndex());

            // Only jewels that report they are placed are dropped; others stay in the list
            // untouched.
            if (jewel.IsPlacedToJewelery())
            {
                jewel.DropDown(catchComplete : false);
            }
        }



    }


    public void RearrangeJewelsFrom(JewelLocation2 location)
    {
        // Walks the column upward from the slot above the given location.
        if (location.up == null)
        {
            return;
        }


        Jewel2 jewel = location.up.CurrentJewel();

        if (jewel != null)
        {
            while (jewel)
            {



                // The slot is read before DropDown, and the walk continues from that slot's up
                // neighbour rather than from wherever the jewel ends up.
                JewelLocation2 bufLocation = jewel.GetCurrentLocation();

                jewel.DropDown(catchComplete: false);

                if (bufLocation.up == null)
                    return;

                jewel = bufLocation.up.CurrentJewel();
            }
        }
        else
        {
            // With nothing above the location, the rebalance runs straight away.
            MoveJewelsToDirection();
        }
    }




    private void RearrangeNext()
    {
        Debug.Log("RearrangeNext = " + attachedJewels[arrangeIndex].name);
        attachedJewels[arrangeIndex].DropDown(catchComplete: false);
        
    }

    private List<Jewel2> SortList()
    {
        List<Jewel2> sorted = new List<Jewel2>();
        Jewel2 prevJewel = null;

        Debug.Log("attached jewels " + attachedJewels.Count);
        // Collects jewels by location index 0 to 3 in turn, keeping list order within an index;
        // jewels with any other index are left out. For example, indices 2, 0, 1 give 0, 1, 2.
        for (int i = 0; i < 4; i++)
        {
            foreach (Jewel2 jewel in attachedJewels)
            {
                if (jewel.CurrentLocationIndex() == i)
                {
                    sorted.Add(jewel);
                }
            }
        }
        return sorted;
    }



    private void JewelDropComplete(Jewel2 jewel)
    {
        if (isRearranging == false)
        {
                MoveJewelsToDirection();
        }
    }





    private bool MoveJewelsToDirection()
    {
        Debug.Log("move all jewel to direction...");
        bool result = false;
        int numRight = 0, numLeft = 0;

        foreach (Jewel2 jewel in attachedJewels)
        {
            // Jewels without a location count on neither side, but still count toward
            // attachedJewels.Count below.
            if (jewel.GetCurrentLocation() == null)
                continue;

            if (jewel.GetCurrentLocation().side == JewelSide.LEFT)
                numLeft++;
            else
                numRight++;
        }

        // Example: 3 on the left and 1 on the right give 2, so MoveAllToRight is scheduled; 1 left
        // and 3 right give -2 and schedule MoveAllToLeft. The two branches cannot both run.
        int remainder = numLeft - numRight;

        // есть место дял смещения на 1
        if (remainder >= 2 && attachedJewels.Count > 2)
        {
            // Invoke finds the method by its name string, so renaming MoveAllToRight stops it from
            // being called.
            Invoke("MoveAllToRight", 0.05f);
            result = true;
        }
        
        if (remainder <= -2 && attachedJewels.Count > 2)
        {
            Invoke("MoveAllToLeft", 0.05f);
            result = true;
        }

        return result;
    }



    private void MoveAllToRight()
    {
        Debug.Log("Move all to right");
        foreach (Jewel2 jewel in attachedJewels)
        {
            // Takes the first listed jewel whose left slot is empty and moves it and each jewel
            // reached through rn one step right. The walk stops at an empty rn or when there is no
            // rn, and only this one chain moves per call.
            if (jewel.GetCurrentLocation().ln != null && jewel.GetCurrentLocation().ln.CurrentJewel() == null)
            {
                Jewel2 bufJewel = jewel;
                while (bufJewel)
                {
                    JewelLocation2 cur = bufJewel.GetCurrentLocation();
                    // The right neighbour is read before MoveRight, so the next jewel comes from
                    // beside the slot the current jewel has just left.
                    JewelLocation2 right = cur.rn;

                    bufJewel.MoveRight();

                    if (right != null)
                        bufJewel = right.CurrentJewel();
                    else
                        bufJewel = null;
                }

                break;
            }
        }
    }



    private void MoveAllToLeft()
    {
        Debug.Log("Move all to left");

        foreach (Jewel2 jewel in attachedJewels)
        {
            // Mirrors MoveAllToRight: starts from the first jewel whose right slot is empty and
            // follows ln.
            if (jewel.GetCurrentLocation().rn != null && jewel.GetCurrentLocation().rn.CurrentJewel() == null)
            {
                Jewel2 bufJewel = jewel;
                while (bufJewel)
                {
                    JewelLocation2 cur = bufJewel.GetCurrentLocation();
                    JewelLocation2 left = cur.ln;

                    bufJewel.MoveLeft();

                    if (left != null)
                        bufJewel = left.CurrentJewel();
                    else
                        bufJewel = null;
                }

                break;
            }
        }
    }



    public JewelLocation2 FindEmptyLocation()
    {
        JewelLocation2 found = null;

        // With no jewels, it returns the first slot marked isBottom in array order; if no slot is
        // marked, it returns null.
        if (attachedJewels.Count < 1)
        {
            foreach (JewelLocation2 location in locations)
            {
                if (location.isBottom)
                    return location;
            }
        }

        // Otherwise it checks each jewel in list order, its ln slot before its rn slot, and
        // returns the first empty one, or null if all are taken. Every listed jewel is expected to
        // have a current location.
        foreach (Jewel2 jewel in attachedJewels)
        {
            JewelLocation2 jnext = jewel.GetCurrentLocation().ln;
            JewelLocation2 prev = jewel.GetCurrentLocation().rn;

            if (jnext != null && jnext.CurrentJewel() == null)
            {
                found = jnext;
                break;
            }
            else if (prev != null && prev.CurrentJewel() == null)
            {
                found = prev;
                break;
            }
        }

        return found;
    }



    private void FreeRearrange()
    {
        isRearranging = false;
    }



    public List<JewelLocation2> GetAllLocations()
    {
        // Returns a new list, so adding to it or removing from it does not change locations.
        return new List<JewelLocation2>(locations);
    }
}
