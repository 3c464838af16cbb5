// Stand-in for the engine: the asset bundle format is the engine's own, so a bundle here keeps its name and holds no assets; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A downloaded bundle of assets. This stand-in cannot read the engine's bundle format: a bundle keeps its
	/// name and holds no assets (Load and LoadAsync give null, mainAsset is null) and Unload does nothing.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		internal AssetBundle(string bundleName)
		{
			name = bundleName ?? "";
		}

		/// <summary>The bundle's main asset (none here).</summary>
		public Object mainAsset
		{
			get { return null; }
		}

		/// <summary>Starts building a bundle from bytes; done by the next frame.</summary>
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			request.bundle = binary != null && binary.Length > 0 ? new AssetBundle("") : null;
			request.Complete();
			return request;
		}

		/// <summary>The asset of that name (none here).</summary>
		public Object Load(string name)
		{
			return null;
		}

		/// <summary>The asset of that name and type (none here).</summary>
		public Object Load(string name, Type type)
		{
			return null;
		}

		/// <summary>Starts loading the asset of that name and type; done at once, with no asset.</summary>
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.Complete();
			return request;
		}

		/// <summary>Frees the bundle (nothing to free here).</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	/// <summary>
	/// The loading of an asset from a bundle.
	/// </summary>
	public sealed class AssetBundleRequest : AsyncOperation
	{
		/// <summary>The asset (none: bundles here hold no assets).</summary>
		public Object asset
		{
			get { return null; }
		}
	}

	/// <summary>
	/// The building of a bundle from bytes.
	/// </summary>
	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle bundle;

		/// <summary>The bundle (null for empty data).</summary>
		public AssetBundle assetBundle
		{
			get { return bundle; }
		}
	}
}
