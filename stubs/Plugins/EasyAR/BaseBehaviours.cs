// Stand-in for the EasyAR SDK 2.x base behaviours: scene components with no native engine behind them; none renders, captures or tracks anything.
using System;
using UnityEngine;

namespace EasyAR
{
	/// <summary>
	/// The AR camera. Its events would report targets found and lost and scanned text; without the native
	/// engine they are never raised.
	/// </summary>
	public class ARCameraBaseBehaviour : MonoBehaviour
	{
		public event Action<ARCameraBaseBehaviour, TargetAbstractBehaviour, Target> TargetFound;

		public event Action<ARCameraBaseBehaviour, TargetAbstractBehaviour, Target> TargetLost;

		public event Action<ARCameraBaseBehaviour, string> TextMessage;
	}

	/// <summary>
	/// The image tracker. Its events would report targets loaded and unloaded; without the native engine
	/// they are never raised.
	/// </summary>
	public class ImageTrackerBaseBehaviour : MonoBehaviour
	{
		public event Action<ImageTrackerBaseBehaviour, ImageTargetBaseBehaviour, Target, bool> TargetLoad;

		public event Action<ImageTrackerBaseBehaviour, ImageTargetBaseBehaviour, Target, bool> TargetUnload;
	}

	/// <summary>
	/// The camera device; CameraSize is the capture size asked for.
	/// </summary>
	public class CameraDeviceBaseBehaviour : MonoBehaviour
	{
		public Vector2 CameraSize = new Vector2(1280, 720);
	}

	/// <summary>
	/// An AR scene.
	/// </summary>
	public class ARSceneBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// An AR scene tracker.
	/// </summary>
	public class ARSceneTrackerBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// The cloud recogniser.
	/// </summary>
	public class CloudRecognizerBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// An image target.
	/// </summary>
	public class ImageTargetBaseBehaviour : TargetAbstractBehaviour
	{
	}

	/// <summary>
	/// A 3D object target.
	/// </summary>
	public class ObjectTargetBaseBehaviour : TargetAbstractBehaviour
	{
	}

	/// <summary>
	/// The 3D object tracker.
	/// </summary>
	public class ObjectTrackerBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// The QR code scanner.
	/// </summary>
	public class QRCodeScannerBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// A reality plane.
	/// </summary>
	public class RealityPlaneBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// The screen recorder.
	/// </summary>
	public class RecorderBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// The camera that draws the camera image.
	/// </summary>
	public class RenderCameraBaseBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// A video player on a target.
	/// </summary>
	public class VideoPlayerBaseBehaviour : MonoBehaviour
	{
	}
}
