/*
 * Holds an ordered list of JewelryLocation slots assigned from outside, links each slot to the one
 * after it, and tracks attached JeweleryItem objects. Detaching an item can trigger a rearrange
 * that calls SetToNext on each placed item, in descending location index order.
 */
using UnityEngine;
using System.Collections.Generic;

public class JewelryItemList : MonoBehaviour
{
    public List<JewelryLocation> items;

    private List<JeweleryItem> attachedJewels;

	// Use this for initialization
	void Start () 
    {
        attachedJewels = new List<JeweleryItem>();

        Debug.Log(gameObject.name + " have " + items.Count + " places.");
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}



    public void InitJewelLocations()
    {
        Debug.Log("InitJewelLocations() - " + gameObject.name);
        Debug.Log("has items " + items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            JewelryLocation nextItem = null;
            // The last slot gets null as its next. With 3 slots: 0 links to 1, 1 to 2, and 2 to
            // null.
            if (i + 1 < items.Count)
            {
                nextItem = items[i + 1];
            }

            items[i].Initialize(i, nextItem);
        }
    }

    public List<JewelryLocation> GetList()
    {
        return items;
    }


    public void AttachJewel(JeweleryItem item)
    {
        // Compares by reference, so an item is added at most once.
        if (attachedJewels.Find(delegate(JeweleryItem i) { return i == item; }) == null)
        {
            attachedJewels.Add(item);
        }
    }

    public void DetachJewel(JeweleryItem item, bool doArrange)
    {
        // Removing an item that is not in the list changes nothing, but the rearrange still runs
        // if requested.
        attachedJewels.Remove(item);
        if (doArrange)
            RearrangeJewels();
    }



    private void RearrangeJewels()
    {
        Debug.Log("Rearrange all jewels, count = " + attachedJewels.Count);
        if (attachedJewels.Count == 0)
            return;
        // Replaces the list with a sorted copy.
        attachedJewels = SortList();

        foreach (JeweleryItem jewel in attachedJewels)
        {
            Debug.Log("- rearrange " + jewel.gameObject.name);
            if (jewel.IsPlacedToJewelery())
                jewel.SetToNext();
        }
    }



    private List<JeweleryItem> SortList()
    {
        List<JeweleryItem> sorted = new List<JeweleryItem>();
        JeweleryItem prevJewel = null;

        foreach (JeweleryItem jewel in attachedJewels)
        {
            if (prevJewel != null )
            {
                if (jewel.CurrentLocationIndex() > prevJewel.CurrentLocationIndex())
                {
                    sorted.Insert(0, jewel);
                }
                else
                {
                    sorted.Add(jewel);
                }
            }
            else
            {
                sorted.Add(jewel);
            }

            prevJewel = jewel;
        }
        // Orders by CurrentLocationIndex descending, for example 0, 2, 1 become 2, 1, 0, so the
        // item furthest along moves first; items that are not placed report 0 and end up last.
        // List.Sort is not stable, so equal indices may come out in any order.
        sorted.Sort((a, b) => b.CurrentLocationIndex().CompareTo(a.CurrentLocationIndex()));
        return sorted;
    }
}
