/*
 * Keeps a list of bundles marked for offline use, saves it in PlayerPrefs as one JSON object per
 * line, and keeps Unity's asset bundle cache and a folder of JPG icons in step with it.
 * AddToOfflineSet and RemoveFromOfflineSet edit the offlineList array and save it straight away.
 * LoadOfflineBundleList rebuilds the array from PlayerPrefs, keeps only entries whose version is
 * still cached, saves the shorter list back and deletes icon files that no main bundle entry uses.
 * Clearing happens at once, or is held behind a flag until DoClearOfflineBundlesOnNextAction runs.
 * Awake registers the instance as RenderPlayer.offlineBundleManager.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Text;
using UnityEngine;
using UnityScript.Lang;
using RenderSharp;
using LitJson;
using System.IO;
using Debug = RenderSharp.Debug;

[System.Serializable]
[ExecuteInEditMode]
public class RenderPlayerOfflineBundleManager : MonoBehaviour
{
	/// <summary>
	/// Array of entries that is replaced on every change. AddToOfflineSet overwrites an entry with
	/// the same bundleID instead of adding a second one.
	/// </summary>
	public RenderPlayerOfflineBundleStruct[] offlineList = new RenderPlayerOfflineBundleStruct[0];
	[Space(10)]
	public string testJsonParse = string.Empty;
	public bool logOfflineList = false;
	/// <summary>
	/// PlayerPrefs key that holds the saved list.
	/// </summary>
	private string OFFLINE_BUNDLE_LIST = "RENDERPLAYER_OFFLINE_BUNDLE_LIST";
	/// <summary>
	/// Added to GetLocalDriveModePath() to build the icon folder path.
	/// </summary>
	private string BUNDLE_IMAGE_DIRECTORY = "/3DIcons";
	/// <summary>
	/// Set by ClearOfflineBundlesOnNextAction and cleared by DoClearOfflineBundlesOnNextAction.
	/// </summary>
	private bool clearOfflineBundlesOnNextAction = false;
	
	public virtual void Awake()
	{
		RenderPlayer.offlineBundleManager = this;
	}
	
	/// <summary>
	/// Overwrites the first entry with the same bundleID, or appends a new one. In both cases it
	/// rewrites the whole list to PlayerPrefs and refreshes the cache use of the menu3D bundles.
	/// </summary>
	public virtual void AddToOfflineSet( string mainCategory, string subCategory, string bundleID, RenderPlayerBundleVersionData bundleInfo, bool mainBundle )
	{
		var i = 0;
		var updateExisting = false;
		for ( i = 0; i < offlineList.Length; i++ )
		{
			if( offlineList[i].bundleID == bundleID )
			{
				offlineList[i] = new RenderPlayerOfflineBundleStruct(
					mainCategory, 
					subCategory,
					bundleID,
					bundleInfo,
					mainBundle 
				);
				updateExisting = true;
				break;
			}
		}
		
		if( !updateExisting )
			offlineList = RuntimeServices.AddArrays (
				typeof(RenderPlayerOfflineBundleStruct),
				offlineList,
				new RenderPlayerOfflineBundleStruct[]{
					new RenderPlayerOfflineBundleStruct(
						mainCategory, 
						subCategory,
						bundleID,
						bundleInfo,
						mainBundle 
					)
			}) as RenderPlayerOfflineBundleStruct[];
		
		SaveOfflineBundleList();
		MarkAsUsedMenu3DKeepInCache();
	}
	
	/// <summary>
	/// Copies every entry that should stay into a new array. Without clearRelated, only an exact
	/// bundleID match is dropped. With it, entries equal to bundle + BUNDLE_LANGTEXT, or starting
	/// with bundle + BUNDLE_LANGNARRS, are dropped too. Cache and icon files are left alone.
	/// </summary>
	public virtual void RemoveFromOfflineSet( string bundle, bool clearRelated )
	{
		var offlineListTmp = new RenderPlayerOfflineBundleStruct[0];
		for( var i = 0; i < offlineList.Length; i++ )
		{
			if( offlineList[i].bundleID != bundle
				&& 
				( !clearRelated || ( offlineList[i].bundleID != bundle + kConstants.BUNDLE_LANGTEXT ) )
				&& 
				( !clearRelated || ( !offlineList[i].bundleID.StartsWith( bundle + kConstants.BUNDLE_LANGNARRS ) ) )
			)
			{
				offlineListTmp = RuntimeServices.AddArrays (
						typeof(RenderPlayerOfflineBundleStruct),
						offlineListTmp,
						new RenderPlayerOfflineBundleStruct[]{offlineList[i]}
					) as RenderPlayerOfflineBundleStruct[];
			}
		}
		offlineList = offlineListTmp;
		SaveOfflineBundleList();
	}
	
	/// <summary>
	/// Writes the texture as &lt;name&gt;.jpg into the icon folder and creates the folder first if
	/// needed. A file that already exists is not overwritten. A null or destroyed texture returns
	/// at once through Unity's bool conversion.
	/// </summary>
	public virtual void Save3DIconImageJPG( Texture2D texture )
	{
		if( !texture )
			return;
		
		var dir = RenderPlayer.renderPlayer.GetLocalDriveModePath() + BUNDLE_IMAGE_DIRECTORY;
		var fileName = dir + "/" + texture.name + ".jpg";
		
		if( !Directory.Exists( dir ) ) 
			Directory.CreateDirectory(dir) ;
			
		if( texture && !File.Exists( fileName ) ) 
			File.WriteAllBytes( fileName, texture.EncodeToJPG() );
	}
	
	public virtual void SaveOfflineBundleList()
	{
		// An empty list deletes the key rather than saving an empty string, so
		// LoadOfflineBundleList's HasKey check then skips loading.
		if( offlineList.Length > 0 )
		{
			var sb = new StringBuilder();
			for( var i = 0; i < offlineList.Length; i++ )
				sb.AppendLine( JsonMapper.ToJson( offlineList[i] ) );
			
			PlayerPrefs.SetString( OFFLINE_BUNDLE_LIST, Convert.ToString( sb ) );
		}
		else
		{
			PlayerPrefs.DeleteKey( OFFLINE_BUNDLE_LIST );
		}
	}
	
	/// <summary>
	/// Deletes each icon JPG whose name, once ".jpg", "_220" and "_110" are removed, matches no
	/// mainBundle entry's bundleID. For example, "abc_220.jpg" becomes "abc" and is kept only if a
	/// main bundle "abc" is listed. offlineList must already be loaded, or every icon is deleted.
	/// </summary>
	private void RemoveUnCached3DIcons()
	{
		var directory3DIcons = RenderPlayer.renderPlayer.GetLocalDriveModePath() + BUNDLE_IMAGE_DIRECTORY;
		string[] files3DIconsArray = null;
		string fileToCheck = null;
		var toDelete = false;
		
		if( Directory.Exists( directory3DIcons) )
		{
			files3DIconsArray = Directory.GetFiles( directory3DIcons + "/", "*.jpg" );
			for( var i = 0; i < files3DIconsArray.Length; i++ )
			{
				toDelete = true;
				fileToCheck = ( files3DIconsArray[i].Substring( files3DIconsArray[i].LastIndexOf( "/"[0] ) + 1 )).Replace(".jpg", string.Empty).Replace("_220", string.Empty).Replace("_110", string.Empty);
				for( var j = 0; j < offlineList.Length; j++ )
				{
					if( offlineList[j].mainBundle && offlineList[j].bundleID == fileToCheck )
					{
						toDelete = false;
						break;
					}
				}
				if( toDelete ) //Le kell törölni a felesleges képeket, amelyekre nincsen szükség.
					File.Delete( files3DIconsArray[i] );
			}
		}
	}
	
	public virtual void LoadOfflineBundleList()
	{
		//https://github.com/LitJSON/litjson/wiki/Reading-from-a-JSON-File
		
		if( PlayerPrefs.HasKey( OFFLINE_BUNDLE_LIST ) )
		{
			if( logOfflineList )
				Debug.Log( PlayerPrefs.GetString( OFFLINE_BUNDLE_LIST ) );
			
			// '\r' is removed before splitting on '\n' because AppendLine writes
			// Environment.NewLine. The trailing newline leaves an empty last element, which the
			// empty check skips.
			var arrayLines = PlayerPrefs.GetString( OFFLINE_BUNDLE_LIST ).Replace("\r", string.Empty).Split( "\n"[0] );
			if( arrayLines.Length > 0 )
			{
				offlineList = new RenderPlayerOfflineBundleStruct[0];
				for( var i = 0; i < arrayLines.Length; i++ )
				{
					if( arrayLines[i] != string.Empty && RenderPlayerOfflineBundleStruct.IsParseable( arrayLines[i] ) )
					{
						try
						{
							var offlineBundleStruct = JsonMapper.ToObject<RenderPlayerOfflineBundleStruct>(arrayLines[i]);
							
							// An entry is kept only if its ID plus the platform extension is still
							// cached at the stored version. Evicted bundles drop out here.
							if( Caching.IsVersionCached( offlineBundleStruct.bundleID + RenderPlayer.renderPlayer.GetPlatformExt(), offlineBundleStruct.bundleInfo.version ) )
								offlineList = RuntimeServices.AddArrays ( typeof(RenderPlayerOfflineBundleStruct), offlineList, new RenderPlayerOfflineBundleStruct[] { offlineBundleStruct } ) as RenderPlayerOfflineBundleStruct[];
						}
						catch( Exception ex )
						{
							// A parse failure clears the whole cache and list and stops reading,
							// instead of keeping a partial list.
							ClearOfflineBundles();
							break;
						}
					}
					else if( !kUtils.StringEmpty( arrayLines[i] ) )
					{
						// A non-empty line that IsParseable rejects also clears everything.
						ClearOfflineBundles();
						break;
					}
				}
			}
			// Saves the pruned list back, so entries that dropped out are gone from PlayerPrefs.
			SaveOfflineBundleList();
			this.RemoveUnCached3DIcons();
			
			//EZ az eljárás RenderPlayerOfflineBundleStruct listát generál a JSON tartalomból.
		}
	}
	
	/// <summary>
	/// Returns the first entry with that bundleID, or null if there is none.
	/// </summary>
	public virtual RenderPlayerOfflineBundleStruct GetOfflineBundleStruct( string bundle )
	{
		for( var i = 0; i < offlineList.Length; i++ )
		{
			if( offlineList[i].bundleID == bundle )
				return offlineList[i];
		}
		return null;
	}
	
	public virtual void ClearOfflineBundles()
	{
		Debug.Log("ClearOfflineBundles");
		// CleanCache empties Unity's whole bundle cache, not only the listed bundles.
		// SaveOfflineBundleList then deletes the key because the list is empty.
		if( Caching.CleanCache() )
			RenderPlayer.renderPlayer.WriteLog("Sikerült üríteni a cache-t.");
		else
			RenderPlayer.renderPlayer.WriteLog("Nem sikerült üríteni a cache-t, vagy már üres volt!!");
		offlineList = new RenderPlayerOfflineBundleStruct[0];
		SaveOfflineBundleList();
	}
	
	public virtual void ClearOfflineBundlesOnNextAction()
	{
		clearOfflineBundlesOnNextAction = true;
	}
	
	public virtual void DoClearOfflineBundlesOnNextAction()
	{
		if( clearOfflineBundlesOnNextAction )
		{
			// The flag is reset first, so a repeated call does not clear twice.
			clearOfflineBundlesOnNextAction = false;
			this.ClearOfflineBundles();
		}
	}
	
	public virtual void MarkAsUsedMenu3DKeepInCache()
	{
		//Ez azert kell, hogy van egy main projektunk, amit a 3D Nezegetobolb akarsz hivogatni, mikozben offLine dolgokat is nezel.
		//Ha nem lenne ez a beallitas akkor minden offLineBe tolt projekt torolve lenne ha batol valamit, majd ujrolta akarnal alltetni.
		for( var i = 0; i < offlineList.Length; i++ )
		{
			// Caching.MarkAsUsed refreshes the last-used time of cached bundles whose ID starts
			// with menu3DProjectID.
			if( offlineList[i].bundleID.StartsWith( RenderPlayer.renderPlayer.menu3DProjectID ) )
				Caching.MarkAsUsed( offlineList[i].bundleID + RenderPlayer.renderPlayer.GetPlatformExt(), offlineList[i].bundleInfo.version );
		}
	}
	
	public virtual void Main() {}
}
