using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws items at random without repeats; when all are drawn it starts over.
/// </summary>
public class RandomList<T> {
	
	private List<T> all;
	private List<T> remaining;
	
	public RandomList(List<T> list){
		all = new List<T>(list);
		remaining = new List<T>(list);
	}
	
	public T GetAny(){
		if (remaining.Count == 0)
			Reset();
		var item = remaining[Mathf2.BetterRandomInt(0, remaining.Count - 1)];
		remaining.Remove(item);
		return item;
	}
	
	public List<T> GetRemaining(){
		return remaining;
	}
	
	public void RemoveFromRemaining(T item){
		remaining.Remove(item);
	}
	
	public void AddToRemaining(T item){
		if (!remaining.Contains(item))
			remaining.Add(item);
	}
	
	public void Reset(){
		remaining = new List<T>(all);
	}
}
