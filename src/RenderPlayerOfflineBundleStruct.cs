/*
 * Holds one offline-stored bundle's categories, ID, version data and main-bundle flag in
 * Serializable form, with an empty constructor and a quick text check to run before parsing.
 */
using System;
using UnityEngine;

//For serialization.
[Serializable]
public class RenderPlayerOfflineBundleStruct{
	public string 						bundleID;
	public string 						mainCategory;
	public string 						subCategory;
	public RenderPlayerBundleVersionData 	bundleInfo;
	public bool							mainBundle;

	
	public RenderPlayerOfflineBundleStruct(){}
	
	public RenderPlayerOfflineBundleStruct(string mainCategory, string subCategory, string bundleID, RenderPlayerBundleVersionData bundleInfo, bool mainBundle) {
		this.mainCategory 	=	mainCategory;
		this.subCategory 	=	subCategory;
		this.bundleID		=	bundleID;
		this.bundleInfo		=	bundleInfo;
		this.mainBundle	= 	mainBundle;
	}
	
	/// <summary>
	/// Only substring checks, with no real parsing: a string with both braces and every field name
	/// passes on to RenderPlayerBundleVersionData.IsParseable, and the first miss ends the chain.
	/// </summary>
	public static bool IsParseable(string json) {
		bool isParseable=json.Contains("{");
		if(isParseable){isParseable=json.Contains("}");}
		if(isParseable){isParseable=json.Contains("mainCategory");}
		if(isParseable){isParseable=json.Contains("subCategory");}
		if(isParseable){isParseable=json.Contains("bundleID");}
		if(isParseable){isParseable=json.Contains("bundleInfo");}
		if(isParseable){isParseable=json.Contains("mainBundle");}
		if(isParseable){isParseable=RenderPlayerBundleVersionData.IsParseable(json);}
		return isParseable;
		
	}
}
