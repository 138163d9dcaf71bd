/*
 * One slot in the jewel grid, linked to neighbours through down, up, ln and rn and holding at most
 * one Jewel2. Its trigger callbacks tell an overlapping jewel which slot lies under it.
 */
using UnityEngine;

public class JewelLocation2 : DispatchingMonoBehaviour 
{
    public JewelLocation2 down;
    public JewelLocation2 up;
    public JewelLocation2 ln;
    public JewelLocation2 rn;
    public string id = string.Empty;
    public JewelSide side;
    public bool isBottom;
    public int index;


    public Jewel2 currentJewel;

	// Use this for initialization
	void Start () 
    {
        currentJewel = null;
	}

	// Update is called once per frame
	void Update () 
    {
	    
	}


    public Jewel2 CurrentJewel()
    {
        return currentJewel;
    }

    public void SetCurrentJewel(Jewel2 jewel)
    {
        if (jewel != null)
            currentJewel = jewel;
        else
            currentJewel = null;
    }

    /// <summary>
    /// Runs on every physics step during overlap, so underLocation is set again even after another
    /// slot's exit cleared it.
    /// </summary>
    void OnTriggerStay(Collider other) 
    {
        Jewel2 jewel = other.GetComponent<Jewel2>();
        if (jewel != null)
            jewel.SetUnderLocation(this);
    }

    /// <summary>
    /// Only a dragged jewel matters: the slot is emptied if that jewel's current location is this
    /// slot, and the jewel's target is cleared.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        Jewel2 jewel = other.GetComponent<Jewel2>();
        if (jewel != null && jewel.IsDragged())
        {
            JewelLocation2 jewelLocation = jewel.GetCurrentLocation();

            if (jewelLocation == this)
                SetCurrentJewel(null);

            jewel.SetUnderLocation(null);
        }
    }

}
