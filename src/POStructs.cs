/*
 * Loads the service data and the data XML as Unity assets, and holds the plain data classes that
 * narration phase configs and language entries are parsed into. ServiceData and XMLData each start
 * a coroutine from Initialize. The coroutine records its loading state, reads text from an
 * internal file or downloads it, and hands the text to a parser. On success it calls
 * EndInitialization; on failure it sets the Error state and raises a data load error event. The
 * narration config is built top-down from an XML tree: config, narrations, languages, then phases,
 * each level wrapping the children of its node.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using LitJson;

[Serializable]
public class ServiceData : kAsset
{
	private String wwwText;
	private String wwwUrl;

	public ServiceData()
	{
		wwwText = String.Empty;
		wwwUrl = String.Empty;
	}

	public override void Start()
	{
	}

	public override void Initialize()
	{
		base.Initialize();
		StartCoroutine_Auto(LoadService());
	}

	/// <summary>
	/// In Internal mode, or when kGlobals.renderPlayer is set, the embedded service file is parsed
	/// directly. In External mode the file is downloaded, and any other access mode does nothing
	/// after setting the loading state. Every failing branch sets the Error state and raises
	/// DoDataLoadError, so listeners learn of the failure as well as the log.
	/// </summary>
	public override IEnumerator LoadService()
	{
		k.dataSource.SetLoadingState(DataLoadingState.Service);

		if (k.dataSource.accessMode == DataAccessMode.Internal || kGlobals.renderPlayer)
		{
			if (k.dataSource.internalFiles.service != null)
			{
				if (k.data.ParseService(k.dataSource.internalFiles.service.text))
				{
					EndInitialization();

					BralaVel.Debug.Log("Service (internal) betöltése sikeres.", this);
				}
				else
				{
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					k.events.DoDataLoadError(string.Empty);
					BralaVel.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_SERVICE, this);
				}
			}
			else
			{
				k.dataSource.SetLoadingState(DataLoadingState.Error);
				k.events.DoDataLoadError(string.Empty);
				BralaVel.Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_SERVICE, this);
			}
		}
		else if (k.dataSource.accessMode == DataAccessMode.External)
		{
			// The relative service directory is used when a bundle path is set, otherwise the
			// modified one; the JS subdirectory and file name are added to either.
			String url=k.dataSource.GetFileUrl(((!kUtils.StringEmpty(k.dataSource.GetBundlePath()))?kConstants.DIRECTORY_SERVICE_RELATIVE:kConstants.DIRECTORY_SERVICE_MODIFIED)+"/"+kConstants.DIRECTORY_SERVICE_JS+"/"+kConstants.FILENAME_SERVICE);

			DownloadStruct www=k.downloadManager.CreateDownload(url);
			yield return StartCoroutine(www.WaitForDownload());
			if (String.IsNullOrEmpty(www.error))
			{
				if (k.data.ParseService(www.text))
				{
					EndInitialization();

					BralaVel.Debug.Log("Service (external) betöltése sikeres. ("+url+")", this);
				}
				else
				{
					// A failed parse of the first download gets a second try from the service
					// directory one level above Application.dataPath; only a failure of this
					// second try is reported as an error.
					url=k.dataSource.PrepareFileUrl(kConverter.ApplyParentsInUrl(Application.dataPath+"/../"+kConstants.DIRECTORY_SERVICE+"/"+kConstants.DIRECTORY_SERVICE_JS+"/"+kConstants.FILENAME_SERVICE));
					
					yield return StartCoroutine((www=k.downloadManager.CreateDownload(url)).WaitForDownload());
					if (String.IsNullOrEmpty(www.error))
						if (k.data.ParseService(www.text))
						{
							BralaVel.Debug.Log("Service (external) betöltése sikeres. ("+url+")", this);

							EndInitialization();
						}
						else
						{
							k.dataSource.SetLoadingState(DataLoadingState.Error);
							k.events.DoDataLoadError(url);
							BralaVel.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_SERVICE+" ("+url+")", this);
						}
					else
					{
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						k.events.DoDataLoadError(url, www.error);
						BralaVel.Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_SERVICE+" ("+url+")", this);
					}
				}
			}
			else
			{
				// Same fallback as for a bad parse, taken here when the first download returns an
				// error.
				url=k.dataSource.PrepareFileUrl(kConverter.ApplyParentsInUrl(Application.dataPath+"/../"+kConstants.DIRECTORY_SERVICE+"/"+kConstants.DIRECTORY_SERVICE_JS+"/"+kConstants.FILENAME_SERVICE));
				
				yield return StartCoroutine((www=k.downloadManager.CreateDownload(url)).WaitForDownload());
				if (String.IsNullOrEmpty(www.error))
					if (k.data.ParseService(www.text))
					{
						BralaVel.Debug.Log("Service (external) betöltése sikeres. ("+url+")", this);
						EndInitialization();
					}
					else
					{
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						k.events.DoDataLoadError(url);
						BralaVel.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_SERVICE+" ("+url+")", this);
					}
				else
				{
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					k.events.DoDataLoadError(url, www.error);
					BralaVel.Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_SERVICE+" ("+url+")", this);
				}
			}
		}
	}

	/// <summary>
	/// Supported languages are set up from the parsed service data before the base step runs, so
	/// they are ready by the time it completes.
	/// </summary>
	protected override void EndInitialization()
	{
		kService.data.SetupSupportedLanguages();

		base.EndInitialization();
	}
}

[Serializable]
public class XMLData : kAsset
{
	public XMLData()
	{
	}

	public override void Start()
	{
	}

	public override void Initialize()
	{
		base.Initialize();
		StartCoroutine_Auto(LoadDataXML());
	}

	public override void Update()
	{
	}

	/// <summary>
	/// Only External and Internal modes are handled; in any other mode the coroutine just sets the
	/// DataXML loading state.
	/// </summary>
	public override IEnumerator LoadDataXML()
	{
		k.dataSource.SetLoadingState(DataLoadingState.DataXML);

		String wwwText = String.Empty;
				
		switch (k.dataSource.accessMode)
		{
			case DataAccessMode.External:
				String url=k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.FILENAME_DATA_XML));
				DownloadStruct www=k.downloadManager.CreateDownload(url);
				yield return StartCoroutine(www.WaitForDownload());
				// On a download error wwwText stays empty, and that empty text still goes to
				// ParseDataXML, which decides whether it counts as a format error.
				if (String.IsNullOrEmpty(www.error))
					wwwText = www.text;

				if (!kService.data.ParseDataXML(wwwText))
				{
					k.dataSource.SetLoadingState(DataLoadingState.Error);
					kService.events.DoDataLoadError(url);
					BralaVel.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DATA_XML+" ("+url+")", this);
					
					yield break;
				}
				EndInitialization();
				break;

			case DataAccessMode.Internal:
				// With no embedded data XML, parsing is skipped and initialization still ends
				// normally.
				if (k.dataSource.internalFiles.dataXML != null)
				{
					wwwText = k.dataSource.internalFiles.dataXML.text;
					if (!kService.data.ParseDataXML(wwwText))
					{
						k.dataSource.SetLoadingState(DataLoadingState.Error);
						kService.events.DoDataLoadError(string.Empty);
						BralaVel.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DATA_XML, this);
						
						yield break;
					}
				}
				EndInitialization();
				break;
		}
	}

}

[Serializable]
public class ConfigStruct
{
	public NarrationPhaseManagerConfigStruct narrationPhaseManager;

	public ConfigStruct()
	{
	}

	/// <summary>
	/// Only the NarrationPhaseManager type is handled, and other types are ignored. A second call
	/// with the same type replaces the earlier config.
	/// </summary>
	public virtual void AddConfig(ConfigType configType, String textData)
	{
		switch (configType)
		{
		case ConfigType.NarrationPhaseManager: narrationPhaseManager=new NarrationPhaseManagerConfigStruct(textData); break;
		}
	}
}

[Serializable]
public class NarrationPhaseManagerConfigStruct
{
	public String textData;
	public XMLNode xmlData;

	public NarrationPhaseManagerConfigNarrationStruct[] narrations;

	public NarrationPhaseManagerConfigStruct(String _textData)
	{
		textData=_textData;
		xmlData=kXML.Parse(textData);
		
		narrations=new NarrationPhaseManagerConfigNarrationStruct[0];
		// Each child node of the root becomes one narration, kept in document order; the array is
		// rebuilt with Concat for every child.
		foreach (XMLNode node in xmlData.children)
		{
			NarrationPhaseManagerConfigNarrationStruct narration=new NarrationPhaseManagerConfigNarrationStruct(node);
			narrations=narrations.Concat(new NarrationPhaseManagerConfigNarrationStruct[] { narration }).ToArray();
		}
	}
}

[Serializable]
public class NarrationPhaseManagerConfigNarrationStruct
{
	public NarrationPhaseManagerConfigLanguageStruct[] languages;

	public NarrationPhaseManagerConfigNarrationStruct(XMLNode xmlData)
	{
		// With a null node, languages stays null rather than empty.
		if (xmlData!=null)
		{
			languages=new NarrationPhaseManagerConfigLanguageStruct[0];
				
			foreach (XMLNode node in xmlData.children)
			{
				NarrationPhaseManagerConfigLanguageStruct language=new NarrationPhaseManagerConfigLanguageStruct(node);
				languages=languages.Concat(new NarrationPhaseManagerConfigLanguageStruct[] { language }).ToArray();
			}
		}	
	}
}

[Serializable]
public class NarrationPhaseManagerConfigLanguageStruct
{
	public String id;
	public float length;
	public NarrationPhaseManagerConfigLanguagePhaseStruct[] phases;

	public NarrationPhaseManagerConfigLanguageStruct(XMLNode xmlData)
	{
		if (xmlData!=null)
		{
			phases=new NarrationPhaseManagerConfigLanguagePhaseStruct[0];
			foreach (XMLNode node in xmlData.children)
			{
				NarrationPhaseManagerConfigLanguagePhaseStruct phase=new NarrationPhaseManagerConfigLanguagePhaseStruct(node);
				phases=phases.Concat(new NarrationPhaseManagerConfigLanguagePhaseStruct[] { phase }).ToArray();
			}

			// The id and length are read only when the node has at least one phase child. The
			// length is parsed through the first phase's StringToFloat, which needs a phase
			// instance to exist.
			if (phases.Length>0)
			{
				if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_LANGUAGE_ID_ATTRIBUTE))
					id=xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_LANGUAGE_ID_ATTRIBUTE];

				if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_NARRATION_LENGTH_ATTRIBUTE))
					length=phases[0].StringToFloat(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_NARRATION_LENGTH_ATTRIBUTE]);
			}
		}
	}
}

[Serializable]
public class NarrationPhaseManagerConfigLanguagePhaseStruct
{
	[HideInInspector]
	public String name;
	public float from;
	public bool skip;
	public NarrationPhaseManagerPhaseType type;

	public NarrationPhaseManagerConfigLanguagePhaseStruct(XMLNode xmlData)
	{
		if (xmlData!=null)
		{
			// Missing attributes leave the defaults: from 0, skip false and the enum's default
			// type.
			if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_FROM_ATTRIBUTE))
				from=StringToFloat(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_FROM_ATTRIBUTE]);

			if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_SKIP_ATTRIBUTE))
				skip=StringToBoolean(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_SKIP_ATTRIBUTE]);

			if (xmlData.HasAttribute(kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_ATTRIBUTE))
				type=StringToNarrationPhaseManagerPhaseType(xmlData.attributes[kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_ATTRIBUTE]);

			// Builds a display label; for example from 2, skip false and type End give "2 End",
			// while skip true gives "2 SKIP End".
			name=from+((skip)?" SKIP":String.Empty)+" "+type;
		}
	}

	public virtual float StringToFloat(String s)
	{
		// Null, empty or unparsable text yields 0; TryParse uses the invariant culture, so the
		// decimal separator is always a point.
		if (!String.IsNullOrEmpty(s))
		{
			float retVal;
			// AllowThousands lets "1,234.5" parse to 1234.5.
			if (float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out retVal))
				return retVal;
		}
		return 0;
	}

	public virtual bool StringToBoolean(String s)
	{
		// Only the exact text "1" counts as true, so "true", "0", an empty string and null all
		// give false.
		return s=="1";
	}

	public virtual NarrationPhaseManagerPhaseType StringToNarrationPhaseManagerPhaseType(String s)
	{
		// Text matching none of the three constants falls back to the enum's default (zero) value.
		NarrationPhaseManagerPhaseType retVal=default(NarrationPhaseManagerPhaseType);

		if (s==kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_STRETCH) retVal=NarrationPhaseManagerPhaseType.Stretch;
		else if (s==kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_BEGIN) retVal=NarrationPhaseManagerPhaseType.Begin;
		else if (s==kConstants.CONFIG_NARRATION_PHASE_MANAGER_TYPE_END) retVal=NarrationPhaseManagerPhaseType.End;

		return retVal;
	}
}

[Serializable()]
public class FlagStruct
{
	public Texture2D large;
	public Texture2D small;
	public Texture2D icon;
}

[Serializable()]
public class LanguageStruct
{
	public string id;
	public string caption;
	public string captionHu;
	public JsonData dbinit;
	public JsonData service;
	public XMLNode dataXML;
	public bool isLatin;
	public bool arabNum;
	public int order;
	public TextDirection textDirection;

	public FlagStruct flags;

	public bool visible;

	/// <summary>
	/// The data fields dbinit, service and dataXML start null, order starts at 0 and arabNum false;
	/// entries are visible and left-to-right by default.
	/// </summary>
	public LanguageStruct()
	{
		id = String.Empty;
		caption = String.Empty;
		captionHu = String.Empty;
		isLatin = true;
		textDirection = TextDirection.LeftToRight;
		flags = new FlagStruct();
		visible = true;
	}
}

[Serializable()]
public class SupportedLanguageStruct
{
	public string id;
	public string caption;
	public string captionHu;
	public bool isLatin;
	public bool arabNum;
	public int order;
	public TextDirection textDirection;

	/// <summary>
	/// Holds the same descriptive fields as LanguageStruct, without the parsed data, flags or
	/// visibility.
	/// </summary>
	public SupportedLanguageStruct()
	{
		id = String.Empty;
		caption = String.Empty;
		captionHu = String.Empty;
		isLatin = true;
		textDirection = TextDirection.LeftToRight;
	}
}
