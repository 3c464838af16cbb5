// Stand-in for the EasyAR SDK 2.x (the licence key, the builder and the targets): there is no native AR engine, so no key is accepted and no target is ever found.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyAR
{
	/// <summary>
	/// Holds the app's EasyAR licence key and starts the SDK.
	/// </summary>
	public class EasyARBehaviour : MonoBehaviour
	{
		public string Key;

		/// <summary>
		/// Starts the SDK with Key and gathers the AR behaviours of the scene. The key is checked by
		/// EasyAR's native engine, which is not here: no key passes, so the engine stays off and no
		/// target or text message ever arrives.
		/// </summary>
		public void Initialize()
		{
			Debug.LogError("EasyAR: the licence key cannot be validated (no native AR engine); AR stays off.");
			ARBuilder.Instance.EasyBuild();
		}
	}

	/// <summary>
	/// Gathers the AR cameras and image trackers of the scene.
	/// </summary>
	public class ARBuilder
	{
		private static readonly ARBuilder instance = new ARBuilder();

		public static ARBuilder Instance
		{
			get { return instance; }
		}

		public List<ARCameraBaseBehaviour> ARCameraBehaviours { get; private set; } = new List<ARCameraBaseBehaviour>();

		public List<ImageTrackerBaseBehaviour> ImageTrackerBehaviours { get; private set; } = new List<ImageTrackerBaseBehaviour>();

		/// <summary>
		/// Collects the AR cameras and image trackers present in the scene.
		/// </summary>
		public void EasyBuild()
		{
			ARCameraBehaviours = new List<ARCameraBaseBehaviour>();
			foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(ARCameraBaseBehaviour)))
			{
				ARCameraBehaviours.Add((ARCameraBaseBehaviour)found);
			}
			ImageTrackerBehaviours = new List<ImageTrackerBaseBehaviour>();
			foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(ImageTrackerBaseBehaviour)))
			{
				ImageTrackerBehaviours.Add((ImageTrackerBaseBehaviour)found);
			}
		}
	}

	/// <summary>
	/// A target the SDK tracks (an image or an object).
	/// </summary>
	public class Target
	{
		public int Id { get; set; }

		public string Name { get; set; }
	}

	/// <summary>
	/// Base of the behaviours that stand for a target in the scene.
	/// </summary>
	public class TargetAbstractBehaviour : MonoBehaviour
	{
	}
}
