/*
 * A scene singleton set in Awake that returns a flag sprite by name.
 */
using UnityEngine;
using System;

public class Flags : MonoBehaviour {	
	public Sprite[] flags;	
	private static Flags instance;

	public static Flags Instance
	{
		get {return instance;}
		set { instance = value;}			
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Matches are case-insensitive and the first one wins. Returns null when no sprite name
	/// matches.
	/// </summary>
	public Sprite  getFlag(string country){
		
		foreach (Sprite flag in flags) {
			if (flag.name.ToLower()==country.ToLower()) {
				return flag;
			}
		}
		return null;
	}

}
