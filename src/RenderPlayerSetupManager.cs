/*
 * Inspector-edited configuration with no logic of its own. Each RenderPlayerSetupStruct is a named
 * preset for one RenderPlayerMode. It covers product identity, service start and quit behaviour,
 * bundle caching, build output settings, camera colour, and subscription and store flags.
 * RenderPlayerSetupManager holds the array of presets together with the selected mode, the scenes
 * in the build, paths to validate, and references to the player and its external communication
 * component.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerSetupStruct {
	public string setupName = string.Empty;
	public RenderPlayerMode renderPlayerMode = RenderPlayerMode.Unset;
	public string productName = "???";
	public string bundleIdentifier = "com.quanovex.???";
	/// <summary>
	/// Space attributes only add gaps between groups in the inspector.
	/// </summary>
	[Space(10)]
	public bool useGUIServerLoader = false;
	public bool ignoreStartupHelp = false;
	public bool debugMessages = false;
	public ServiceStartAction startAction = ServiceStartAction.Wait;
	public ServiceQuitAction quitAction = ServiceQuitAction.ExternalApplicationQuitEvent;
	public TelriLiaCommunicationMode telriLiaCommunicationMode = TelriLiaCommunicationMode.InternalService;
	/// <summary>
	/// Array defaults are empty rather than null, so code reading a fresh preset can iterate
	/// without null checks.
	/// </summary>
	public RuntimePlatform[] externalDataAccessModes = new RuntimePlatform[0];
	public string galvoDexOpenUrl = "http://www.lexicon.example/lexikon.php?cmd=getlist&let=7";
	public bool useLanguageTemplate = true;
	public bool useBundleCaching = true;
	public int bundleCacheSizeInMB = 150;
	public TextAsset[] dbInitOverrides = new TextAsset[0];
	public GameObject[] keepTheseObjects = new GameObject[0];
	[Space(10)]
	public bool forceSingleInstance = false;
	public bool runInBackground = false;
	public RenderPlayerCustomSetupOptions[] customSetupOptions = new RenderPlayerCustomSetupOptions[] { RenderPlayerCustomSetupOptions.OnlyFlatSkinResources }; // just load flat part of the template
	[Space(10)]
	public string buildIconFolder = "Assets/RENDERPLAYER/images/Icon";
	public string[] buildIconNames = new string[0];
	public RuntimePlatform buildTargetGroupSelector;
	public string editorBuildTarget = string.Empty;
	public string editorBuildOption = string.Empty;
	public string buildFolderPrefix = string.Empty;
	public string buildFolderPostfix = string.Empty;
	public string buildFile = string.Empty;
	/// <summary>
	/// Default camera background colour, fully opaque with alpha 255.
	/// </summary>
	public Color32 cameraBackgroundColor = new Color32(87, 110, 156, 255);
	[Space(10)]
	public bool isSubscriptionAllowed = true;
	public string appServerLockID = string.Empty;
	public bool isPlayStoreAllowed = true;
}

public class RenderPlayerSetupManager : MonoBehaviour {

	/// <summary>
	/// Each preset carries its own renderPlayerMode, so one array can hold a separate preset for
	/// every mode.
	/// </summary>
	public RenderPlayerMode setupMode = RenderPlayerMode.Unset;
	public RenderPlayerSetupStruct[] setupModeSettings = new RenderPlayerSetupStruct[0];
	public string[] scenesInBuild = new string[0];
	/// <summary>
	/// The tooltip warns that the External/Scripts files listed here must be kept in release
	/// builds.
	/// </summary>
	[Tooltip("Fontos hogy External/Scripts ne legyen törölve release esetén!!")]
	public string[] validateExternalNotEmpty = new string[] {
		"Assets/External/Scripts/TemplateEventManager/TemplateEventManager.js"
		};
	public RenderPlayer player;
	public RenderPlayerExternalCommunication valdatroCommunication;
}
