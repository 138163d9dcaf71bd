/*
 * Stores tween settings as typed fields and turns them into the Hashtable form of arguments that
 * iTween calls take, through ToHash.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTweenParams
{
	public float delay;
	public float time = 1f;
	
	public iTween.EaseType easeType = iTween.EaseType.linear;
	
	public bool isLocal;
	public String onComplete;
	public GameObject onCompleteTarget;
	
	public String onUpdate;
	public GameObject onUpdateTarget;

	public Vector3 amount;
	public Vector3 position;
	public Vector3 scale;
	public Vector3 rotation;
	
	public object from;
	public object to;
	public String name;

	public iTweenParams()
	{
		
	}
	
	public  Hashtable ToHash()
	{

		Hashtable args = new Hashtable();
		
		args.Add("delay", delay);
		args.Add("time", time);
		args.Add("easetype", easeType);
		
		// The callback target is added with its name even when the target is null.
		if(onUpdate != null)
		{
			args.Add("onUpdate", onUpdate);
			args.Add("onUpdateTarget", onUpdateTarget);
		}
		if(onComplete != null)
		{
			args.Add("onComplete", onComplete);
			args.Add("onCompleteTarget", onCompleteTarget);
		}		
		// The from and to values are added only as a pair, so neither is passed alone.
		if(from != null && to != null)
		{
			args.Add("from", from);
			args.Add("to", to);
		}		
		
		if(name != null)
		{
			args.Add("name", name);	
		}

		
		// These keys are always added, even when the vectors are still zero.
		args.Add("islocal", isLocal);
		args.Add("amount", amount);
		args.Add("position", position);
		args.Add("scale", scale);		
		args.Add("rotation", rotation);

		return args;
	}	
}
