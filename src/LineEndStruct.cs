using UnityEngine;

/// <summary>
/// Line end struct.
/// 
/// A struct of color and end styles.
/// </summary>
[System.Serializable]
public class LineEndStruct {
	
	public  Color color;
	public  float lineWidth;
	public  GameObject @object;	
	public  float offset;
	public	LineEndSymbol symbol;
	public 	Vector3 symbolScale;
		
	public LineEndStruct() {
		// Opaque black, since the three-argument Color constructor sets alpha to 1.
		color 						= new Color(0.0f, 0.0f, 0.0f);
		// Width in world units; offset and object keep their defaults of zero and null.
		lineWidth 					= 0.02f;
		symbol						= LineEndSymbol.None;
		symbolScale					= Vector3.one;
	}
}
