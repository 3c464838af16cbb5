/*
 * Serializable record pairing a name with Vector2 connections and a width.
 */
using System;
using UnityEngine;

//DATA STRUCTURES

[Serializable]
public class CharData
{
	public string name;
	public Vector2[] connections = new Vector2[0];
	public int characterWidth;
	
	public CharData(string _name, Vector2[] _connections)
	{		
		name = _name;
		connections = _connections;
	}
}
