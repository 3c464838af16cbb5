using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MediaTests
{
	[Fact]
	public void PixelsRoundTripThroughPngAndBadDataIsRefused()
	{
		Texture2D source = new Texture2D(3, 2, TextureFormat.ARGB32, false);
		Color32[] pixels =
		{
			new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 128), new Color32(0, 0, 255, 0),
			new Color32(10, 20, 30, 40), new Color32(200, 100, 50, 255), new Color32(1, 2, 3, 4)
		};
		source.SetPixels32(pixels);
		byte[] png = source.EncodeToPNG();

		Texture2D loaded = new Texture2D(1, 1);
		Assert.True(loaded.LoadImage(png));
		Assert.Equal(3, loaded.width);
		Assert.Equal(2, loaded.height);
		Assert.Equal(pixels, loaded.GetPixels32());
		Assert.Equal(source.GetPixel(1, 1), loaded.GetPixel(1, 1));

		Assert.False(loaded.LoadImage(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }));
		Assert.Equal(3, loaded.width);
	}

	[Fact]
	public void FileWwwGivesTextAndAbsentFileGivesError()
	{
		string path = Path.Combine(Path.GetTempPath(), "media-test-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllText(path, "hello \u00e9");
		try
		{
			WWW found = Wait(new WWW("file://" + path));
			Assert.Null(found.error);
			Assert.Equal("hello \u00e9", found.text);

			WWW missing = Wait(new WWW("file://" + path + ".absent"));
			Assert.NotNull(missing.error);
			Assert.Empty(missing.bytes);
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Fact]
	public void AnimationThatDoesNotLoopStopsAtItsLength()
	{
		Time.timeScale = 1f;
		GameObject go = new GameObject("animated");
		try
		{
			Animation animation = go.AddComponent<Animation>();
			AnimationClip clip = new AnimationClip();
			clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 0.5f, 2f));
			animation.AddClip(clip, "once");
			AnimationClip looped = new AnimationClip();
			looped.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 0f, 0.5f, 1f));
			looped.wrapMode = WrapMode.Loop;
			animation.AddClip(looped, "loop");
			animation["loop"].layer = 1;

			Assert.True(animation.Play("once"));
			Assert.True(animation.Play("loop"));
			Frames(13);
			Assert.True(animation.IsPlaying("once"));
			Assert.InRange(go.transform.localPosition.x, 0.9f, 1.2f);
			Frames(15);
			Assert.False(animation.IsPlaying("once"));
			Assert.Equal(0f, animation["once"].time);
			Assert.True(animation.IsPlaying("loop"));
			Assert.True(animation["loop"].time > looped.length);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(go);
		}
	}

	[Fact]
	public void AudioSourceStopsAfterItsClipUnlessLooping()
	{
		Time.timeScale = 1f;
		GameObject go = new GameObject("speaker");
		try
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = AudioClip.Create("tone", 50, 1, 100, false, false);
			Assert.Equal(0.5f, source.clip.length);
			source.Play();
			Frames(20);
			Assert.True(source.isPlaying);
			Frames(10);
			Assert.False(source.isPlaying);

			source.loop = true;
			source.Play();
			Frames(40);
			Assert.True(source.isPlaying);
			Assert.InRange(source.time, 0f, 0.5f);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(go);
		}
	}

	static WWW Wait(WWW www)
	{
		DateTime limit = DateTime.UtcNow.AddSeconds(10);
		while (!www.isDone && DateTime.UtcNow < limit)
		{
			Thread.Sleep(5);
		}
		Assert.True(www.isDone);
		return www;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineLoop.RunFrame();
		}
	}
}
