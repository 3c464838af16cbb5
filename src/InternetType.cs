using System;


	/// <summary>
	/// A <see cref="RenderPlayerCore.OnlineService.Value"/> lehetséges speciális
	/// értékei, amiket preset nevekként alkalmazhatunk.
	/// </summary>
[Serializable]

public enum InternetType {
	/// <summary>
	/// The InternetType value names are lower case because they serve as preset names for
	/// OnlineService values.
	/// </summary>
	none,
	mobile,
	wifi
}
