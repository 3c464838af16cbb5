using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using LitJson;
using Xunit;

/// <summary>
/// Rules of the members mended into the first commit's classes.
/// </summary>
public class MendTests
{
	static T Bare<T>(params (string name, object value)[] fields)
	{
		T o = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
		foreach (var (name, value) in fields)
			typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
		return o;
	}

	[Fact]
	public void KeyPathsAndArrays()
	{
		Assert.Equal(new[] { "settings", "baseUrl" }, kJson.JsonSplitKeyString("settings/baseUrl"));
		Assert.Equal(new[] { "a", "b" }, kJson.JsonSplitKeyString("/a//b/"));
		JsonData data = JsonMapper.ToObject("{\"settings\":{\"startButton\":\"b1\"}}");
		Assert.True(kJson.JsonContainsKey(data, kConstants.JSON_SETTINGS_ID + "/" + kConstants.JSON_SETTINGS_START_BUTTON));
		Assert.False(kJson.JsonContainsKey(data, "settings/missing"));

		Assert.Equal(new[] { 1, 2, 3 }, kUtils.ArrayConcat(new[] { 1 }, new[] { 2, 3 }));
		Assert.Equal(new[] { "x" }, kUtils.ArrayConcat(null, new[] { "x" }));
		Assert.Equal("host/a?u=http://b", kUtils.RemoveProtocol("https://host/a?u=http://b"));
	}

	[Fact]
	public void DoubleMirrorSwapsOuterColumnsAndFlipsTriangles()
	{
		LogicTangram tangram = Bare<LogicTangram>();
		// Cells 0-2 swap with 6-8, the middle column stays; 1<->4, 2<->3, 5 stays, others become 0.
		Assert.Equal("345000123", tangram.DoubleMirror("432x00215"));
		Assert.Equal("123450000", tangram.DoubleMirror(tangram.DoubleMirror("123450000")));
	}

	[Fact]
	public void BaseUrlComesFromTheServiceSettings()
	{
		JsonData saved = kData.service;
		try
		{
			kDataSource source = Bare<kDataSource>(("baseUrl", ""), ("authBaseUrl", ""));
			kData.service = null;
			Assert.Equal(kConstants.DEFAULT_BASEURL, source.GetBaseUrl());
			kData.service = JsonMapper.ToObject("{\"settings\":{\"baseUrl\":\"127.0.0.1:8080/content/\"}}");
			Assert.Equal("http://127.0.0.1:8080/content", source.GetBaseUrl());
			Assert.Equal("http://127.0.0.1:8080/content", source.GetAuthBaseUrl());
			kData.service = JsonMapper.ToObject("{\"settings\":{\"baseUrl\":\"http://127.0.0.1\",\"authBaseUrl\":\"https://127.0.0.1:9/\"}}");
			Assert.Equal("https://127.0.0.1:9", source.GetAuthBaseUrl());
		}
		finally
		{
			kData.service = saved;
		}
	}

	[Fact]
	public void ProjectContainersPointAtTheBundleFolders()
	{
		RenderPlayer player = Bare<RenderPlayer>(("platformDir", "/desktop"), ("platformSpecificBundleExtension", ".d3d"), ("currentLang", "hu"));
		AssetBundleContainer[] containers = player.GetProjectAssetBundleContainers("http://127.0.0.1/cat/sub/proj/");
		Assert.Equal(new[]
		{
			"http://127.0.0.1/cat/sub/proj/bundle/desktop/MainBundle/proj.d3d",
			"http://127.0.0.1/cat/sub/proj/bundle/desktop/LanguageText/proj_LangText.d3d",
			"http://127.0.0.1/cat/sub/proj/bundle/desktop/LanguageNarrs/proj_LangNarr_hu.d3d",
			"http://127.0.0.1/cat/sub/proj/bundle/desktop/ProjectAssets/proj_ProjectAsset.d3d",
		}, containers.Select(c => c.bundleUrl));
		Assert.Equal(AssetBundleType.ProjectBundleMain, containers[0].type);
	}
}
