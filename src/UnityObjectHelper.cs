/*
 * Typed wrappers over Unity's Object.FindObjectOfType and FindObjectsOfType that cast results to
 * T, optionally copying the array into a List.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnityObjectHelper
{
	public static T FindObjectByType<T>() where T : Object {
		return Object.FindObjectOfType(typeof(T)) as T;
	}
	
	public static T[] FindObjectsByType<T>() where T : Object {
		return Object.FindObjectsOfType(typeof(T)) as T[];
	}
	
	public static List<T> FindObjectsByTypeAsList<T>() where T : Object{
		
		return new List<T>(FindObjectsByType<T>());
		
	}
}
