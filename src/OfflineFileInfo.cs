using System;

/// <summary>
/// One downloaded file of a saved scene: its path on the server (relative to the server root)
/// and its raw bytes.
/// </summary>
[Serializable]
public class OfflineFileInfo
{
	public string pathPostfix;
	public byte[] data;

	public OfflineFileInfo(string _pathPostfix, byte[] _data)
	{
		pathPostfix = _pathPostfix;
		data = _data;
	}
}
