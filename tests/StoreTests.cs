using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The user store (DataManager) and the offline scene store (OfflineDataManager), on a private
/// persistentDataPath.
/// </summary>
[Collection("DataFolder")]
public class StoreTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "StoreTests-" + Guid.NewGuid().ToString("N"));
	readonly string oldPath;

	public StoreTests()
	{
		Directory.CreateDirectory(dir);
		oldPath = Application.DataFolder;
		Application.DataFolder = dir;
	}

	public void Dispose()
	{
		Application.DataFolder = oldPath;
		Directory.Delete(dir, true);
	}

	static void Run(IEnumerator routine)
	{
		while (routine.MoveNext())
		{
		}
	}

	[Fact]
	public void UserStoreRoundTripsAndComparesNamesLowerCased()
	{
		Assert.Empty(DataManager.Load().dataSet);
		UserData anna = new UserData("Anna", "secret", true, "eu", "HU");
		anna.favorites = "12#3";
		anna.cacheSize = 200;
		anna.rateStatus = RateStatus.rateLater;
		UserDataSet set = new UserDataSet();
		set.dataSet.Add(anna);
		set.dataSet.Add(new UserData("guest", null, false, "eu", String.Empty));
		DataManager.Save(set);

		UserDataSet loaded = DataManager.Load();
		Assert.Equal(2, loaded.dataSet.Count);
		UserData back = loaded.dataSet[0];
		Assert.Equal(("Anna", "anna", "secret", true, "12#3", 200, RateStatus.rateLater), (back.username, back.GetUsername(), back.password, back.stayLoggedIn, back.favorites, back.cacheSize, back.rateStatus));
		Assert.Equal((501, RateStatus.noRate, String.Empty), (loaded.dataSet[1].cacheSize, loaded.dataSet[1].rateStatus, loaded.dataSet[1].password));
		Assert.True(new UserData(String.Empty, "x", true, "eu", "").IsNull());

		DataManager.Delete();
		Assert.Empty(DataManager.Load().dataSet);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "userdata.json"), "{ not json");
		Assert.Empty(DataManager.Load().dataSet);
	}

	static OfflineContainer Scene(string sceneID, DateTime until, params OfflineFileInfo[] files)
	{
		Texture2D image = new Texture2D(4, 2);
		image.SetPixel(1, 1, Color.red);
		OfflineBundle bundle = new OfflineBundle();
		bundle.files.AddRange(files);
		return new OfflineContainer(image, new TextsStruct("Title " + sceneID, "Desc", "lex" + sceneID, sceneID, "hu", until), bundle);
	}

	static OfflineContainer Lookup(string sceneID)
	{
		return new OfflineContainer(null, new TextsStruct("", "", "", sceneID, DateTime.MinValue));
	}

	[Fact]
	public void OfflineStoreSavesListsAndDeletesScenes()
	{
		Assert.False(OfflineDataManager.HasOfflineContainers());
		DateTime until = new DateTime(2031, 5, 6, 7, 8, 9, 123);
		byte[] bundleBytes = { 1, 2, 3 };
		Run(OfflineDataManager.Save(Scene("s1", until, new OfflineFileInfo("elnono3D/cat/s1/bundle/main.d3d", bundleBytes), new OfflineFileInfo("../../escape.txt", bundleBytes)), null));
		Run(OfflineDataManager.Save(Scene("s2", DateTime.MinValue), null));

		Assert.True(OfflineDataManager.HasOfflineContainers());
		Assert.True(OfflineDataManager.HasOfflineContainer(Lookup("s1")));
		OfflineContainer[] stored = OfflineDataManager.LoadContainers(null).ToArray();
		Assert.Equal(new[] { "s1", "s2" }, stored.Select(c => c.texts.sceneID).ToArray());
		Assert.Equal((until, "hu", "lexs1", "Title s1"), (stored[0].texts.dateUntilValid, stored[0].texts.languageID, stored[0].texts.lexikonID, stored[0].texts.title));
		// A free user's MinValue must come back as MinValue, so the expiry check keeps refusing it.
		Assert.Equal(DateTime.MinValue, stored[1].texts.dateUntilValid);
		Assert.Equal((4, 2), (stored[0].image.width, stored[0].image.height));
		Assert.Equal(Color.red, stored[0].image.GetPixel(1, 1));

		// The bundle path stands for the scene's folder on the server; nothing is written outside it.
		string bundlePath = OfflineDataManager.GetPathOfOfflineBundle(Lookup("s1"));
		Assert.EndsWith("s1", bundlePath);
		Assert.Equal(bundleBytes, File.ReadAllBytes(Path.Combine(bundlePath, "bundle", "main.d3d")));
		Assert.Empty(Directory.GetFiles(dir, "escape.txt", SearchOption.AllDirectories));

		Run(OfflineDataManager.DeleteContainer(Lookup("s1"), null));
		Assert.False(OfflineDataManager.HasOfflineContainer(Lookup("s1")));
		Assert.Equal(new[] { "s2" }, OfflineDataManager.LoadContainers(null).Select(c => c.texts.sceneID).ToArray());
	}

	[Fact]
	public void OfflineSceneIsListedOnlyWhenFullyWrittenAndADeleteStopsItsSave()
	{
		OfflineFileInfo a = new OfflineFileInfo("s3/a.bin", new byte[] { 1 });
		OfflineFileInfo b = new OfflineFileInfo("s3/b.bin", new byte[] { 2 });
		IEnumerator save = OfflineDataManager.Save(Scene("s3", DateTime.MaxValue, a, b), null);
		Assert.True(save.MoveNext());
		Assert.False(OfflineDataManager.HasOfflineContainer(Lookup("s3")));
		Run(OfflineDataManager.DeleteContainer(Lookup("s3"), null));
		Run(save);
		Assert.False(OfflineDataManager.HasOfflineContainer(Lookup("s3")));
		Assert.Empty(OfflineDataManager.LoadContainers(null));
	}
}
