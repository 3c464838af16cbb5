/// <summary>
/// Where the development menu takes its bundles from: the released content or the development
/// (test) content on the server. In OnlineDevelopment a bundle that fails to load is requested
/// again from the host instead of showing the error.
/// </summary>
public enum RenderPlayerDevelopmentMode
{
	OnlineRelease,
	OnlineDevelopment
}
