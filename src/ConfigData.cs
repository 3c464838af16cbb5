/*
 * Loads the narration phase manager config text and registers it under
 * ConfigType.NarrationPhaseManager. Initialize starts the LoadConfig coroutine after base
 * initialization. The access mode picks the source: a downloaded external file, or an internal
 * TextAsset. In both branches EndInitialization runs even when nothing was loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class ConfigData : kAsset
{
	public ConfigData()
	{
	}
	public override void Start()
	{
	}
	public override void Initialize()
	{
		base.Initialize();
		StartCoroutine(LoadConfig());
	}
	public override void Update()
	{
	}
	private IEnumerator LoadConfig()
	{
		DataAccessMode accessMode = k.dataSource.accessMode;
		if (accessMode == DataAccessMode.External)
		{
			string fileUrl = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.DIRECTORY_EXTERNAL_CONFIG + "/" + kConstants.FILENAME_CONFIG_NARRATION_PHASE_MANAGER));
			DownloadStruct download = k.downloadManager.CreateDownload(fileUrl);
			// The coroutine waits here until the download finishes, so error and text are final
			// before they are checked.
			yield return StartCoroutine(download.WaitForDownload());
			// On a download error the config is not added, but initialization still ends.
			if (string.IsNullOrEmpty(download.error))
			{
				kData.config.AddConfig(ConfigType.NarrationPhaseManager, download.text);
			}
			EndInitialization();
		}
		else if (accessMode == DataAccessMode.Internal)
		{
			TextAsset config = k.dataSource.internalFiles.GetConfig(kConstants.FILENAME_CONFIG_NARRATION_PHASE_MANAGER);
			if (config && !string.IsNullOrEmpty(config.text))
			{
				kData.config.AddConfig(ConfigType.NarrationPhaseManager, config.text);
			}
			EndInitialization();
		}
	}
}
