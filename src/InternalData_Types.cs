/*
 * Serializable containers group Unity assets for the program as a whole and for each language and
 * skin. InternalFileStruct holds the shared assets plus arrays of language and skin entries, and
 * InternalFileLanguageStruct repeats the single, optional and multiple asset slots under one
 * language id. Every Get method scans its array in order and returns the first element whose name
 * passes the kUtils comparison, or null when none does. InternalDataHolderStruct pairs an
 * InternalData with a load flag.
 */
using System;
using UnityEngine;

[Serializable]
public class InternalFileLanguageStruct
{
	public string					id;
	// single files
	public TextAsset				service;
	public TextAsset				dbinit;
	public TextAsset				dataXML;
	// optional files
	public Texture2D				iconFlag;
	public Texture2D				largeFlag;
	public Texture2D				smallFlag;
	// multiple files
	public AudioClip[]				audio;
	public AudioClip[]				music;
	public Texture2D[]				images;
	public TextAsset[]				texts;

	/// <summary>
	/// Empty arrays rather than null let each Get method loop zero times and return null on a
	/// freshly constructed instance instead of throwing.
	/// </summary>
	public InternalFileLanguageStruct()
	{
		id			= string.Empty;
		audio		= new AudioClip[0];
		music		= new AudioClip[0];
		images		= new Texture2D[0];
		texts		= new TextAsset[0];
	}

	/// <summary>
	/// Linear scan in array order: with duplicate names the earliest entry wins, and each element
	/// must be non-null because its name is read.
	/// </summary>
	virtual public Texture2D GetImage(string name)
	{
		Texture2D found = null;

		for(int n1=0; n1 < images.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, images[n1].name, true))
			{
				found = images[n1];
				break;
			}
		}

		return found;
	}

	virtual public AudioClip GetAudio(string name)
	{
		AudioClip found = null;

		for(int n1=0; n1 < audio.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, audio[n1].name, true))
			{
				found = audio[n1];
				break;
			}
		}

		return found;
	}

	virtual public AudioClip GetMusic(string name)
	{
		AudioClip found = null;

		for(int n1=0; n1 < music.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, music[n1].name, true))
			{
				found = music[n1];
				break;
			}
		}

		return found;
	}

	virtual public TextAsset GetText(string name)
	{
		TextAsset found = null;

		for(int n1=0; n1 < texts.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, texts[n1].name, true))
			{
				found = texts[n1];
				break;
			}
		}

		return found;
	}
}

[Serializable]
public class InternalFileSkinStruct
{
	public string	id;
	
	public TextAsset	assetBundleText;
	
	/// <summary>
	/// A new skin entry starts with an empty id and no bundle text assigned.
	/// </summary>
	public InternalFileSkinStruct()
	{
		id = string.Empty;
	}
}

[Serializable]
public class InternalDataHolderStruct
{
	public InternalData		internalData;
	public bool				isLoaded;

	/// <summary>
	/// A new holder always starts with isLoaded false, whatever state the given InternalData is in.
	/// </summary>
	public InternalDataHolderStruct(InternalData _internalData)
	{
		internalData	= _internalData;
		isLoaded		= false;
	}
}

[Serializable]
public class InternalFileStruct
{
	// single files
	public TextAsset				service;
	public TextAsset				dbinit;
	public TextAsset				dataXML;
	// languages files
	public InternalFileLanguageStruct[]		languages;
	// skins files
	public InternalFileSkinStruct[]		skins;
	// multiple files
	public AudioClip[]				audio;
	public AudioClip[]				music;
	public Texture2D[]				images;
	public TextAsset[]				texts;
	public TextAsset[]				config;

	/// <summary>
	/// Same empty-array defaults as the language entry, extended to the languages, skins and config
	/// arrays.
	/// </summary>
	public InternalFileStruct()
	{
		languages	= new InternalFileLanguageStruct[0];
		skins		= new InternalFileSkinStruct[0];
		audio		= new AudioClip[0];
		music		= new AudioClip[0];
		images		= new Texture2D[0];
		texts		= new TextAsset[0];
		config		= new TextAsset[0];
	}

	virtual public Texture2D GetImage(string name)
	{
		Texture2D found = null;

		for(int n1=0; n1 < images.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, images[n1].name, true))
			{
				found = images[n1];
				break;
			}
		}

		return found;
	}

	virtual public AudioClip GetAudio(string name)
	{
		AudioClip found = null;

		for(int n1=0; n1 < audio.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, audio[n1].name, true))
			{
				found = audio[n1];
				break;
			}
		}

		return found;
	}

	virtual public AudioClip GetMusic(string name)
	{
		AudioClip found = null;

		for(int n1=0; n1 < music.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, music[n1].name, true))
			{
				found = music[n1];
				break;
			}
		}

		return found;
	}

	virtual public TextAsset GetText(string name)
	{
		TextAsset found = null;

		for(int n1=0; n1 < texts.Length; ++n1)
		{
			if(kUtils.StringsEqual(name, texts[n1].name, true))
			{
				found = texts[n1];
				break;
			}
		}

		return found;
	}
	
	/// <summary>
	/// Unlike the other lookups, this one tests with kUtils.StringContains instead of StringsEqual,
	/// so when several config names pass that test, the result depends on array order.
	/// </summary>
	virtual public TextAsset GetConfig(string name)
	{
		TextAsset found = null;
		
		for(int n1=0; n1 < config.Length; ++n1)
		{
			if(kUtils.StringContains(name, config[n1].name, true))
			{
				found = config[n1];
				break;
			}
		}
		
		return found;
	}
}
