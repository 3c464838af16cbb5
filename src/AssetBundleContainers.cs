using UnityEngine;

[System.Serializable]
public class AssetBundleTypeSubNames
{
	public AssetBundleType	type = AssetBundleType.None;
	public string			subDirectory = "Unset";
	/// <summary>
	/// This may be empty, as it is for ProjectBundleMain, so callers must treat an empty postfix as
	/// a valid value and not as a lookup miss.
	/// </summary>
	public string			filePostFix = "Unset";

	private	AssetBundleTypeSubNames( AssetBundleType _type,  string _subDir, string _postfix)
	{
		type = _type;
		subDirectory = _subDir;
		filePostFix = _postfix;
	}

	[System.NonSerialized]
	private static AssetBundleTypeSubNames[] matchList = {
		new AssetBundleTypeSubNames( AssetBundleType.None, "Unset", "Unset"),
		new AssetBundleTypeSubNames( AssetBundleType.ProjectBundleMain, kConstants.BUNDLE_MAINBUNDE_DIR, string.Empty),
		new AssetBundleTypeSubNames( AssetBundleType.ProjectBundleText, kConstants.BUNDLE_LANGTEXT_DIR, kConstants.BUNDLE_LANGTEXT),
		new AssetBundleTypeSubNames( AssetBundleType.ProjectBundleNarr, kConstants.BUNDLE_LANGNARRS_DIR, kConstants.BUNDLE_LANGNARRS),
		new AssetBundleTypeSubNames( AssetBundleType.ProjectAsset, kConstants.BUNDLE_PROJECTASSETS_DIR, kConstants.BUNDLE_PROJECTASSET),
	};
	
	public static string GetSubDir(AssetBundleType type)
	{
		string result = string.Empty;
		// There is no break, so if a type appears more than once the last entry wins. A type with
		// no entry returns an empty string.
		for (int i=0;i<matchList.Length;i++)
		{
			if (matchList[i].type == type)
				result = matchList[i].subDirectory;
		}
		return result;
	}

	public static string GetFilePostFix(AssetBundleType type)
	{
		string result = string.Empty;
		// This has the same last-match-wins rule as GetSubDir.
		for (int i=0;i<matchList.Length;i++)
		{
			if (matchList[i].type == type)
				result = matchList[i].filePostFix;
		}
		return result;
	}
}

[System.Serializable]
public class AssetBundleContainer
{
	public string			bundleId; // name of bundle in assetbundle folder, only used for assetbundles
	[Space(10)]
	public string			id; // id in asset dictionary
	public AssetBundleType		type; // type in device: website, streamingFolder, preLoadedas various bundle side.
	public bool ignoreCaching;
	public bool	createInstance; // should an instance be created upon load success?
	public bool	unloadAfterInstantiate;
	public bool	keepContainer = false; // should this remain in the resources dictionary / internal list even when unloaded? good for website urls and always present data
	[Space(10)]
	public string bundleUrl;
	public string urlPostFix;
	/// <summary>
	/// The JSON of the load request that brought this bundle, set by the player before loading.
	/// </summary>
	public string jsonSettings = string.Empty;
	[Space(10)]
	public	bool setupDone;
	public	bool loadFailed;
	public	bool cacheLoadFailed = false;
	public	bool	foundVersionTxT = false;
	public 	WWW		www;
	public 	AssetBundle assetBundle;
	public	GameObject	bundleInstance;
	public	RenderPlayerBundleVersionData bundleInfo;
	public	bool	isDone;
	DownloadStruct download; // class used in coroutine
	[Space(10)]
	public float versionloadingTime; // timecheck of version file
	public float loadingTime;
	public float instantiateTime;
	public float fullLoadingTime;
	private bool dww;

	// default constructor
	public AssetBundleContainer()
	{
		// dww is false on every new instance, so this block always runs. Every container starts
		// with loadFailed set to true and createInstance set to true until a load succeeds.
		if (!dww)
		{
			type = AssetBundleType.None;
			createInstance = true;
			loadFailed = true;
			dww = true;
		}
	}

	// constructor for website and streamingAssets url
	public AssetBundleContainer(string bundleId, AssetBundleType type, bool ignoreCaching, bool createInstance, bool unloadAfterInstantiate, string bundleUrl, bool keepContainer)
	{
		// These are the same defaults as the parameterless constructor. The assignments below then
		// overwrite type and createInstance.
		if (!dww)
		{
			this.type = AssetBundleType.None;
			this.createInstance = true;
			loadFailed = true;
			dww = true;
		}
		
		// This sets bundleId and leaves id null, so the caller must assign the dictionary id
		// separately.
		this.bundleId	=	bundleId;
		this.type	=	type;
		this.ignoreCaching	=	ignoreCaching;
		this.createInstance	=	createInstance;
		this.unloadAfterInstantiate	=	unloadAfterInstantiate;
		this.keepContainer = keepContainer;

		this.bundleUrl = bundleUrl;
	}
	
	// constructor for preloaded assetbundles
	public AssetBundleContainer(string id, AssetBundleType type, bool ignoreCaching, bool createInstance, bool unloadAfterInstantiate)
	{
		if (!dww)
		{
			this.type = AssetBundleType.None;
			this.createInstance = true;
			loadFailed = true;
			dww = true;
		}
		
		// This sets id only. bundleId and bundleUrl stay null, and keepContainer stays false.
		this.id	=	id;
		this.type	=	type;
		this.ignoreCaching	=	ignoreCaching;
		this.createInstance	=	createInstance;
		this.unloadAfterInstantiate	=	unloadAfterInstantiate;
	}

	public virtual DownloadStruct GetDownload()
	{
		return download;
	}
	public virtual void SetDownload(DownloadStruct _download)
	{
		download = _download;
	}
}
