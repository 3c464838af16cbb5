using UnityEngine;
using System;

/**
 * PendingLanguageData is a class one runs though to get all LanguageData
 */
[System.Serializable]
public class PendingLanguageDataLoad {

	public string 					name;											// Name if the LanguageData Object, same as langId.
	public string					langId;											// Identifier for the language, RFC 3066.
	public PendingLanguageDataLoadStage stage;
	public PendingLanguageData		dbinitData;										// Data for the init.db file.
	public PendingLanguageData		xmlData;										// Data for the language.xml.
	public PendingLanguageData		serviceData;									// Data for the rest, what not in the xml.
	public PendingLanguageData 		flagLargeData;
	public PendingLanguageData 		flagSmallData;
	public PendingLanguageData 		flagIconData;

	/// <summary>
	/// The id is trimmed and lower-cased, so " EN-us" and "en-us" give the same langId and name.
	/// </summary>
	public PendingLanguageDataLoad(string _langId) {
		
		langId		= string.Empty;
		stage		= PendingLanguageDataLoadStage.None;
		// A null id throws here before any field past stage is set.
		langId 		= _langId.Trim().ToLower();
		name		= langId;
		stage 		= PendingLanguageDataLoadStage.None;
		
		dbinitData 	= new PendingLanguageData();
		xmlData		= new PendingLanguageData();
		serviceData	= new PendingLanguageData();
		flagLargeData = new PendingLanguageData();
		flagSmallData = new PendingLanguageData();
		flagIconData = new PendingLanguageData();
	}
}


/**
 * PendingLanguageData is a class one runs though to get all LanguageData
 */
[System.Serializable]
public class PendingLanguageData {
	public bool			loaded;														// Tells if the file has been downloaded or not.
	public float		progress;													// The download progress.
	public WWW			www;														// WWW class which does the actual download.
	
	/// <summary>
	/// Private, so Unity does not serialize it with the public fields.
	/// </summary>
	private DownloadStruct	download;

	public PendingLanguageData() {
		
	}
	
	public virtual DownloadStruct GetDownload() {
		return download;
	}
	
	public virtual void SetDownload(DownloadStruct _download) {
		download	= _download;
	}
}
