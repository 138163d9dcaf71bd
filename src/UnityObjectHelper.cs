using System.Collections.Generic;
using UnityEngine;

public class UnityObjectHelper
{
	public static T FindObjectByType<T>() where T : Object {
		System.Type type = typeof(T);
		
		return Object.FindObjectOfType(type) as T;
	}
	
	public static T[] FindObjectsByType<T>() where T : Object {
		System.Type type = typeof(T);
		
		return Object.FindObjectsOfType(type) as T[];
	}
	
	public static List<T> FindObjectsByTypeAsList<T>() where T : Object{
		
		return new List<T>(FindObjectsByType<T>());
		
	}
}
