/*
 * Marks one slot on a necklace that holds at most one jewel, tracked by isEmpty and currentJewel.
 * A jewel resting inside the slot's trigger, not touched and not yet placed, is claimed: the slot
 * marks itself taken, adds the jewel to the JewelryItemList found on placesesList, and tells the
 * jewel to place itself here. When a placed jewel whose current location is this slot leaves the
 * trigger, RemoveJewel undoes those steps. Slots link forward through nextItem, which Initialize
 * or SetNextItem sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class JewelryLocation : MonoBehaviour {

	public GameObject placesesList;

	private List<JewelryLocation> itemsList;

	private JewelryLocation nextItem;
	private int index;

	private JewelryItemList jewelList;

	public bool isEmpty = true;

	private bool isTriggered;

	private JeweleryItem currentJewel;

	// Use this for initialization
	void Start () {
		currentJewel = null;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// This must run before any trigger or AddJewel call, because jewelList is assigned only here.
	/// </summary>
	public void Initialize(int _index, JewelryLocation _nextItem) {

		index = _index;
		nextItem = _nextItem;

		jewelList = placesesList.GetComponent<JewelryItemList>();

		Debug.Log(gameObject.name + " with index " + index + " has next " + nextItem);
	}

	public void SetNextItem(JewelryLocation item) {
		nextItem = item;
	}

	private JewelryLocation FindNext() {

		JewelryLocation location = null;


		if (index + 1 < itemsList.Count) {
			int nextIndex = index+1;
			location = itemsList[nextIndex];
			Debug.Log(gameObject.name + " next = " + location.name);
		}
		return location;

	}

	private void OnTriggerStay(Collider other) {

		JeweleryItem jewel = other.GetComponent<JeweleryItem>();

		if (jewel != null) {
			if (isEmpty) {
				if (!(jewel.IsTouched() || jewel.IsPlacedToJewelery())) {
					isEmpty = false;
					jewelList.AttachJewel(jewel);
					jewel.PlaceJewelToNeckless(gameObject);
				}
			}
		}
	}

	void OnTriggerExit(Collider other){

		isTriggered = false;

		JeweleryItem jewel = other.GetComponent<JeweleryItem>();
		if (jewel != null) {
			if (jewel.IsPlacedToJewelery() && jewel.GetCurrentLocation() == this) {
				RemoveJewel(jewel);
			}
		}

	}



	public void AddJewel(JeweleryItem jewel) {
		if (isEmpty) {
			isEmpty = false;
			jewelList.AttachJewel(jewel);
			jewel.PlaceJewelToNeckless(gameObject);
		}
	}

	public void RemoveJewel(JeweleryItem jewel) {
		jewel.RemoveFromJewelery();
		SetFree(jewel.gameObject, true);
		jewelList.DetachJewel(jewel, true);
	}

	public void DetachJewelFromList(JeweleryItem jewel) {
		jewelList.DetachJewel(jewel, false);
	}



	/// <summary>
	/// Returns the linked slot only while it is free, so a taken or missing next slot gives null.
	/// </summary>
	public JewelryLocation Next() {
		if (nextItem != null && nextItem.isEmpty) {
			return nextItem;
		}
		return null;
	}

	public int GetIndex() {
		return index;
	}

	/// <summary>
	/// A true isFree clears currentJewel. A false one records the JeweleryItem on who, which is
	/// null if who has none.
	/// </summary>
	public void SetFree(GameObject who, bool isFree) {
		isEmpty = isFree;

		if (isEmpty) {
			Debug.Log(who.name + " freed place " + gameObject.name);
			currentJewel = null;
		} else {
			Debug.Log(who.name + " reserved place " + gameObject.name);
			currentJewel = who.GetComponent<JeweleryItem>();
		}
	}

	public JeweleryItem CurrentJewel() {
		return currentJewel;
	}

}
