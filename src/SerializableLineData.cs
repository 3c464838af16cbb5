/*
 * Snapshots a kLine component's two end settings, tint, render queue and visibility flags, and
 * writes them back over the inherited layer. The GameObject overloads take the kLine path when
 * that component exists and otherwise pass the object to the inherited layer.
 */
using UnityEngine;





[System.Serializable]

public class SerializableLineData : SerializableTransformData{

	public LineEndStruct @base;

	public LineEndStruct peak;

	public Color tintColor;

	public int renderQueue;

	public bool visible;

	public bool ignoreGlobalSettings;



	//New

	public SerializableLineData(){

		@base = new LineEndStruct();

		peak = new LineEndStruct();

		// Color(r, g, b) sets alpha to 1, so the default tint is opaque mid grey.
		// ignoreGlobalSettings is left at false.
		tintColor = new Color(.5f, .5f, .5f);

		renderQueue = 3005;

		visible = true;

	}



	//Setup

	public override void Setup(GameObject lineObject){

		if(lineObject.GetComponent(typeof(kLine))) Setup((kLine)lineObject.GetComponent(typeof(kLine)));

		else base.Setup(lineObject);

	}



	//Apply

	public override void Apply(GameObject lineObject){

		if(lineObject.GetComponent(typeof(kLine))) Apply((kLine)lineObject.GetComponent(typeof(kLine)));

		else base.Apply(lineObject);

	}



	//Setup

	public virtual void Setup(kLine line){

		base.Setup(line.gameObject);

		

		#region Variables

		@base = line.@base;

		peak = line.peak;

		tintColor = line.tintColor;

		renderQueue = line.renderQueue;

		visible = line.visible;

		ignoreGlobalSettings = line.ignoreGlobalSettings;

		#endregion

	}



	//Apply

	public virtual void Apply(kLine line){

		base.Apply(line.gameObject);



		#region Variables

		line.@base = @base;

		line.peak = peak;

		line.tintColor = tintColor;

		line.renderQueue = renderQueue;

		line.visible = visible;

		line.ignoreGlobalSettings = ignoreGlobalSettings;

		#endregion

	}

}
