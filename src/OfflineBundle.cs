using System;
using System.Collections.Generic;

/// <summary>
/// The files of a saved scene's bundle, filled by AppOffline.GetOfflineBundle.
/// </summary>
[Serializable]
public class OfflineBundle
{
	public List<OfflineFileInfo> files = new List<OfflineFileInfo>();
}
