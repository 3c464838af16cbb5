// Stand-in for the EasyAR SDK 2.x base behaviours: scene components with no native engine behind them; none renders or tracks anything, and the camera device's one frame is a picture file named by a setting.
using System;
using System.IO;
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
	/// The camera device; CameraSize is the capture size asked for. There is no device camera: as it is enabled, it opens
	/// the picture that the setting file camera.txt of the data folder names (a PNG or JPG file, its path under that
	/// folder) as its frame, and gives no frame when none is named.
	/// </summary>
	public class CameraDeviceBaseBehaviour : MonoBehaviour
	{
		public Vector2 CameraSize = new Vector2(1280, 720);

		/// <summary>The camera's frame: the named picture, or null.</summary>
		public Texture2D Frame { get; private set; }

		protected virtual void OnEnable()
		{
			string setting = Path.Combine(Application.dataPath, "camera.txt");
			string picture = File.Exists(setting) ? File.ReadAllText(setting).Trim() : string.Empty;
			Frame = null;
			if (picture.Length > 0)
			{
				Frame = new Texture2D(2, 2);
				Frame.LoadImage(File.ReadAllBytes(Path.Combine(Application.dataPath, picture)));
			}
		}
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
	/// The camera that draws the camera image: as its camera renders, the frame of the scene's camera device is drawn into
	/// the camera's target texture (nothing else is drawn).
	/// </summary>
	public class RenderCameraBaseBehaviour : MonoBehaviour
	{
		protected virtual void OnPreRender()
		{
			CameraDeviceBaseBehaviour device = FindObjectOfType<CameraDeviceBaseBehaviour>();
			if (device != null && device.Frame != null)
			{
				Graphics.Blit(device.Frame, GetComponent<Camera>().targetTexture);
			}
		}
	}

	/// <summary>
	/// A video player on a target.
	/// </summary>
	public class VideoPlayerBaseBehaviour : MonoBehaviour
	{
	}
}
