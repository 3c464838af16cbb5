/*
 * Keeps the anaglyph stereo focus of each depth-masked camera on the nearest scene geometry by
 * sampling precomputed depth images. Start gives every camera with a target a focal-point object,
 * then runs one unsmoothed pass per camera. Each Update looks up the CameraDepthMaskManager entry
 * for the active camera and turns the target-to-camera direction into depth-image pixel
 * coordinates. It reads the stored depth (alpha times the camera's maximum pixel depth) and eases
 * the focal point toward the resulting position. UpdateDepthImageView then sets the global minimum
 * interaxial scale from the spread of depth values inside the field of view. The scan methods read
 * the shared currentCameraData, which must be set before they run.
 */
using System;

using UnityEngine;
using UnityScript.Lang;

[RequireComponent(typeof(CameraDepthMaskManager))]
[Serializable]
public class AnaglyphFocusManager : MonoBehaviour
{
	[NonSerialized]
	public static string version = "1.0.3";

	public bool debugScan = true;

	public bool debugInsideOutScan = true;

	/// <summary>
	/// Bounds for the global minimum interaxial scale set by UpdateDepthImageView. A depth spread
	/// of 0 gives the minimum and a spread of 1 gives the maximum.
	/// </summary>
	public float interaxialScaleMinimum = 30f;

	public float interaxialScaleMaximum = 120f;

	public Vector2 depthImagePosition = new Vector2(-1f, -1f);

	private Texture2D depthImageView;

	private kCameraManager cameraManager;

	private CameraDepthMaskManager cameraDepthMaskManager;

	private CameraDepthMaskData currentCameraData;

	private Vector3 lastCameraPosition;

	private Vector3 lastCameraTargetPosition;

	/// <summary>
	/// Written by every valid scan pass, including an inside-out camera's outward pass, which does
	/// not move the focal point.
	/// </summary>
	public Vector3 desiredFocalPointPosition;

	private float closestColliderDistance;

	private float desiredminimumInteraxialScale;

	private float focusingSpeed = 1f;

	/// <summary>
	/// Tolerance in degrees used when GetCenterFocalPointPosition compares a collider's angle with
	/// the sight line; it is zero by default.
	/// </summary>
	private float viewAngleOffset;

	/// <summary>
	/// Recomputed from the view angle on each GetCenterFocalPointPosition call before it is used.
	/// </summary>
	private int centerTargetSegmentCount = 24;

	private float vectorMinimumDistance = 0.001f;

	/// <summary>
	/// Start pixel of the last scanned depth window. UpdateDepthImageView skips its scan while this
	/// pixel stays the same.
	/// </summary>
	private int lastPointX;

	private int lastPointY;

	public virtual void Awake()
	{
		cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		// RequireComponent makes sure this component exists on the same object.
		cameraDepthMaskManager = (CameraDepthMaskManager)gameObject.GetComponent(typeof(CameraDepthMaskManager));
	}

	public virtual void Start()
	{
		CreateFocalPointTransforms();
	}

	public virtual void Update()
	{
		kCameraControl currentCamera = cameraManager.GetCurrentCamera();
		// Re-resolves only when the active camera changes. If the new camera has no target, the
		// previous entry stays current.
		if (currentCameraData == null || currentCamera != currentCameraData.camera)
		{
			GetCurrentCameraData(currentCamera);
		}
		if (currentCameraData != null)
		{
			// Inside-out cameras run both scans, but only the inside-out pass moves the focal
			// point. The outward pass still resets other cameras' focal points and draws its debug
			// lines.
			if (currentCameraData.insideOutScan)
			{
				UpdateAnaglyphFocus(insideOutScan: true);
				UpdateAnaglyphFocus(insideOutScan: false);
			}
			else
			{
				UpdateAnaglyphFocus();
			}
			UpdateDepthImageView();
		}
	}

	public virtual void CreateFocalPointTransforms()
	{
		for (int i = 0; i < cameraDepthMaskManager.cameraData.Length; i++)
		{
			// Skips entries without a camera or target, and cameras that already own a focal-point
			// transform, so running this again creates no duplicates.
			if (!(cameraDepthMaskManager.cameraData[i].camera) || !cameraDepthMaskManager.cameraData[i].camera.target || (bool)cameraDepthMaskManager.cameraData[i].camera.anaglyphSettings.focalPointTransform)
			{
				continue;
			}
			GameObject focalPointObject = new GameObject(cameraDepthMaskManager.cameraData[i].camera.name + "_focalpoint");
			focalPointObject.transform.parent = k.temporary.GetObject().transform;
			focalPointObject.transform.position = cameraDepthMaskManager.cameraData[i].camera.target.position;
			cameraDepthMaskManager.cameraData[i].camera.anaglyphSettings.focalPointTransform = focalPointObject.transform;
		}
		// For each camera: make it current, snap its focus without smoothing, and run an
		// unsmoothed interaxial update. That update re-selects the active camera's data. Then the
		// camera's focal distance is applied and stored as its original settings.
		for (int j = 0; j < cameraDepthMaskManager.cameraData.Length; j++)
		{
			if (!(cameraDepthMaskManager.cameraData[j].camera))
			{
				continue;
			}
			currentCameraData = cameraDepthMaskManager.cameraData[j];
			UpdateAnaglyphFocus(cameraDepthMaskManager.cameraData[j].insideOutScan, interpolateFocus: false);
			UpdateDepthImageView(interpolateInteraxialScale: false);
			k.anaglyph.SetFocalPointDistance(cameraDepthMaskManager.cameraData[j].camera);
			cameraDepthMaskManager.cameraData[j].camera.UpdateCameraOriginals();
		}
	}

	public virtual void GetCurrentCameraData(kCameraControl camera)
	{
		for (int i = 0; i < cameraDepthMaskManager.cameraData.Length; i++)
		{
			// Later matches overwrite earlier ones, so with duplicate cameras the last entry wins.
			if (cameraDepthMaskManager.cameraData[i].camera == camera && (bool)cameraDepthMaskManager.cameraData[i].camera.target)
			{
				currentCameraData = cameraDepthMaskManager.cameraData[i];
				lastCameraPosition = currentCameraData.camera.transform.position;
				lastCameraTargetPosition = currentCameraData.camera.target.position;
			}
		}
	}

	public virtual Vector3 GetAngle(Vector3 from, Vector3 to)
	{
		Vector3 angle = Vector3.zero;
		// Equal points would give a zero direction, so they return zero angles instead of calling
		// LookRotation.
		if (from != to)
		{
			angle = Quaternion.LookRotation(to - from).eulerAngles;
		}
		return angle;
	}

	public virtual Color GetDepthPixelAtAngle(Vector3 angle, bool insideOutScan)
	{
		Texture2D depthImage = ((!insideOutScan) ? currentCameraData.depthImage : currentCameraData.insideOutDepthImage);
		Color result;
		if ((bool)depthImage)
		{
			// Yaw spans the width over 360 degrees, and pitch plus 90 spans the height over 180
			// degrees. For a 1024x512 image, yaw 90 and pitch 0 give x = 256 and y = 256, read at
			// row 512 - 256.
			int x = (int)(angle.y * (float)depthImage.width / 360f);
			int y = (int)((angle.x + 90f) * (float)depthImage.height / 180f);
			Color pixel = depthImage.GetPixel(x, depthImage.height - y);
			result = pixel;
		}
		else
		{
			// Without a depth image the result is a clear color, whose zero alpha means a distance
			// of zero.
			result = Color.clear;
		}
		return result;
	}

	public virtual float GetClosestColliderDistance(Vector3 targetPosition, Vector3 cameraPosition, float maxTargetDistance, bool insideOutScan)
	{
		Vector3 angle = GetAngle(targetPosition, cameraPosition);
		// Alpha is the depth as a fraction of maxTargetDistance; for example, alpha 0.5 with a
		// maximum of 100 gives 50.
		return GetDepthPixelAtAngle(angle, insideOutScan).a * maxTargetDistance;
	}

	public virtual void UpdateAnaglyphFocus()
	{
		UpdateAnaglyphFocus(insideOutScan: false);
	}

	public virtual void UpdateAnaglyphFocus(bool insideOutScan)
	{
		UpdateAnaglyphFocus(insideOutScan, interpolateFocus: true);
	}

	public virtual void UpdateAnaglyphFocus(bool insideOutScan, bool interpolateFocus)
	{
		if (currentCameraData == null || !currentCameraData.camera)
		{
			return;
		}
		// The scan is centered on the camera's original target, not its current target.
		Vector3 targetPosition = currentCameraData.camera.GetOriginals().targetTransform.position;
		// Outward scans look from the camera. Inside-out scans look from the point where the
		// camera-to-target line leaves the sphere of radius maxDepth around the original target.
		Vector3 scanPosition = ((!insideOutScan) ? currentCameraData.camera.transform.position : (currentCameraData.camera.transform.position + (currentCameraData.camera.target.position - currentCameraData.camera.transform.position).normalized * GetCameraDistanceFromDepthLimit(insideOutScan)));
		float maxDepth = ((!insideOutScan) ? currentCameraData.maximumPixelDepth : currentCameraData.maximumInsideOutPixelDepth);
		// Free-view cameras swap roles: the lookup origin is the camera, and the direction points
		// toward the target.
		if ((bool)currentCameraData.cameraFreeview)
		{
			targetPosition = currentCameraData.camera.transform.position;
			scanPosition = currentCameraData.camera.target.position;
		}
		closestColliderDistance = GetClosestColliderDistance(targetPosition, scanPosition, maxDepth, insideOutScan);
		Vector3 direction = (scanPosition - targetPosition).normalized;
		Vector3 depthLimitPosition = targetPosition + direction * maxDepth;
		if ((bool)currentCameraData.camera.anaglyphSettings.focalPointTransform)
		{
			// The stored depth is measured inward from the depth limit, so the candidate lies
			// maxDepth - closestColliderDistance from the target along the scan direction.
			// GetCenterFocalPointPosition may replace it when the target has been moved.
			desiredFocalPointPosition = GetCenterFocalPointPosition(depthLimitPosition - direction * closestColliderDistance, insideOutScan);
			bool valid = true;
			// GetCenterFocalPointPosition can overwrite closestColliderDistance with its last
			// sample, so when it has scanned, this check sees that value.
			if (float.IsNaN(closestColliderDistance))
			{
				valid = false;
			}
			if (valid)
			{
				// Resets every other camera's focal point to its original target, leaving only the
				// active camera focused on geometry.
				for (int i = 0; i < cameraDepthMaskManager.cameraData.Length; i++)
				{
					if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(cameraDepthMaskManager.cameraData[i], currentCameraData) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(cameraDepthMaskManager.cameraData[i].camera.GetOriginals().targetTransform.position, null))
					{
						cameraDepthMaskManager.cameraData[i].camera.anaglyphSettings.focalPointTransform.position = cameraDepthMaskManager.cameraData[i].camera.GetOriginals().targetTransform.position;
					}
				}
				if ((insideOutScan && currentCameraData.insideOutScan) || (!insideOutScan && !currentCameraData.insideOutScan))
				{
					// Eases by deltaTime times focusingSpeed. It jumps straight to the desired
					// point when the focal point sits exactly on the camera target or when
					// smoothing is off.
					if (currentCameraData.camera.anaglyphSettings.focalPointTransform.position != currentCameraData.camera.target.position && interpolateFocus != false)
					{
						currentCameraData.camera.anaglyphSettings.focalPointTransform.position = Vector3.Lerp(currentCameraData.camera.anaglyphSettings.focalPointTransform.position, desiredFocalPointPosition, Time.deltaTime * focusingSpeed);
					}
					else
					{
						currentCameraData.camera.anaglyphSettings.focalPointTransform.position = desiredFocalPointPosition;
					}
				}
				Color color = default(Color);
				color = ((!insideOutScan) ? new Color(1f, 0.5f, 0.5f) : new Color(1f, 1f, 0.5f));
				if ((insideOutScan && debugInsideOutScan) || (!insideOutScan && debugScan))
				{
					Debug.DrawLine(depthLimitPosition, desiredFocalPointPosition, color);
					k.cameraManager.DrawDebugCross(depthLimitPosition, desiredFocalPointPosition, color);
				}
			}
		}
		else
		{
			// Without a focal-point transform, the per-camera minimum interaxial scale grows as
			// the collider gets closer. For example, maxDepth 100, distance 25 and a global
			// minimum of 30 give 120.
			desiredminimumInteraxialScale = maxDepth / closestColliderDistance * k.anaglyph.minimumInteraxialScale;
			// A value of zero or less counts as unset and is replaced directly instead of eased.
			if (!(currentCameraData.camera.anaglyphSettings.minimumInteraxialScale <= 0f))
			{
				currentCameraData.camera.anaglyphSettings.minimumInteraxialScale = Mathf.Lerp(currentCameraData.camera.anaglyphSettings.minimumInteraxialScale, desiredminimumInteraxialScale, Time.deltaTime);
			}
			else
			{
				currentCameraData.camera.anaglyphSettings.minimumInteraxialScale = desiredminimumInteraxialScale;
			}
		}
	}

	/// <summary>
	/// Returns the distance from the camera, along its line through the current target, to where
	/// that line meets the sphere of radius maxDepth around the original target. It solves the
	/// triangle of original target, current target and exit point with the law of sines.
	/// </summary>
	public virtual float GetCameraDistanceFromDepthLimit(bool insideOutScan)
	{
		float maxDepth = ((!insideOutScan) ? currentCameraData.maximumPixelDepth : currentCameraData.maximumInsideOutPixelDepth);
		float targetDistance = Vector3.Distance(currentCameraData.camera.transform.position, currentCameraData.camera.target.position);
		Vector3 cameraPosition = currentCameraData.camera.transform.position;
		Vector3 originalTargetPosition = currentCameraData.camera.GetOriginals().targetTransform.position;
		Vector3 targetPosition = currentCameraData.camera.target.position;
		float targetCornerAngle = GetAngle(cameraPosition, originalTargetPosition, targetPosition);
		// The supplement of the angle at the current target between camera and original target is
		// the triangle's interior angle at the current target.
		float outerAngle = 180f - targetCornerAngle;
		float targetOffset = Vector3.Distance(originalTargetPosition, targetPosition);
		// For example, offset 5, maxDepth 10 and outer angle 90 give sine 0.5, limit angle 30,
		// remaining angle 60 and an extra distance of about 8.66.
		float sine = targetOffset / maxDepth * Mathf.Sin(AngleToRadian(outerAngle));
		float limitAngle = RadianToAngle(Mathf.Asin(sine));
		float remainingAngle = 180f - limitAngle - outerAngle;
		float extraDistance = Mathf.Sin(AngleToRadian(remainingAngle)) * maxDepth / Mathf.Sin(AngleToRadian(outerAngle));
		return targetDistance + extraDistance;
	}

	public virtual float GetAngle(Vector3 pointA, Vector3 pointB, Vector3 origo)
	{
		// Angle in degrees at origo between the directions to pointA and pointB. Unlike the
		// two-argument GetAngle, it does not return Euler angles.
		return Vector3.Angle(pointA - origo, pointB - origo);
	}

	public virtual float AngleToRadian(float angle)
	{
		return angle * ((float)Math.PI / 180f);
	}

	public virtual float RadianToAngle(float rad)
	{
		return rad * 57.29578f;
	}

	public virtual bool Vector3Approximately(Vector3 vector1, Vector3 vector2)
	{
		// True when the points are at most vectorMinimumDistance apart.
		return !(Vector3.Distance(vector1, vector2) > vectorMinimumDistance);
	}

	public virtual Vector3 GetCenterFocalPointPosition(Vector3 focalPointPosition, bool insideOutScan)
	{
		Vector3 originalTargetPosition = currentCameraData.camera.GetOriginals().targetTransform.position;
		Vector3 cameraPosition = currentCameraData.camera.transform.position;
		Color color = default(Color);
		// Refinement runs only for non-free-view cameras that have a depth image and a target
		// moved more than vectorMinimumDistance from its original position. Otherwise the given
		// point is returned unchanged.
		if (currentCameraData != null && (bool)currentCameraData.depthImage && (bool)currentCameraData.camera.target && !Vector3Approximately(currentCameraData.camera.target.position, originalTargetPosition) && !currentCameraData.cameraFreeview)
		{
			float closestIntersectionDistance = float.PositiveInfinity;
			float closestLineDistance = float.PositiveInfinity;
			Vector3 closestIntersection = Vector3.zero;
			Vector3 closestPoint = Vector3.zero;
			float depthImageSize = Mathf.Max(currentCameraData.depthImage.height, currentCameraData.depthImage.width);
			float viewAngle = Vector3.Angle(currentCameraData.camera.target.position - originalTargetPosition, currentCameraData.camera.transform.position - originalTargetPosition);
			// Takes one sample per depth pixel across the angle between moved target and camera,
			// seen from the original target. For example, 45 degrees on a 1024-pixel image gives
			// 128 samples.
			centerTargetSegmentCount = (int)(viewAngle * depthImageSize / 360f);
			for (int i = 0; i < centerTargetSegmentCount; i++)
			{
				float progress = ((float)i + 0f) / (float)centerTargetSegmentCount;
				Vector3 outsideTargetPosition = currentCameraData.camera.transform.position + (currentCameraData.camera.target.position - currentCameraData.camera.transform.position).normalized * GetCameraDistanceFromDepthLimit(insideOutScan);
				float maxDepth;
				if (insideOutScan)
				{
					maxDepth = currentCameraData.maximumInsideOutPixelDepth;
				}
				else
				{
					maxDepth = currentCameraData.maximumPixelDepth;
				}
				// Sample positions run from the camera toward the exit point, then are pushed out
				// onto the depth sphere around the original target.
				Vector3 scanPosition = Vector3.Lerp(currentCameraData.camera.transform.position, outsideTargetPosition, progress);
				scanPosition = originalTargetPosition + (scanPosition - originalTargetPosition).normalized * maxDepth;
				// Writes the shared closestColliderDistance field on every sample.
				closestColliderDistance = GetClosestColliderDistance(originalTargetPosition, scanPosition, maxDepth, insideOutScan);
				// Because scanPosition lies maxDepth from the original target, the ratio equals
				// the sampled alpha, and colliderPoint sits that fraction of the way in from the
				// sphere.
				float ratio = closestColliderDistance / Vector3.Distance(scanPosition, originalTargetPosition);
				Vector3 colliderPoint = Vector3.Lerp(scanPosition, originalTargetPosition, ratio);
				float targetAngle = GetAngle(outsideTargetPosition, originalTargetPosition, currentCameraData.camera.transform.position);
				float colliderAngle = GetAngle(colliderPoint, originalTargetPosition, currentCameraData.camera.transform.position);
				// Compares angles seen from the camera. Outward scans keep colliders at or beyond
				// the sight line's angle, and inside-out scans keep those at or within it, each
				// widened by viewAngleOffset.
				bool inView = ((!insideOutScan) ? !(colliderAngle < targetAngle - viewAngleOffset) : !(colliderAngle > targetAngle + viewAngleOffset));
				if (insideOutScan)
				{
					if (debugInsideOutScan)
					{
						Debug.DrawLine(originalTargetPosition, scanPosition, new Color(0f, 1f, 0f, 0.2f));
						Debug.DrawLine(scanPosition, colliderPoint, Color.yellow);
						if (inView)
						{
							Debug.DrawLine(scanPosition, colliderPoint, Color.cyan);
						}
					}
				}
				else if (debugScan)
				{
					Debug.DrawLine(originalTargetPosition, scanPosition, new Color(0f, 1f, 0f, 0.2f));
					Debug.DrawLine(originalTargetPosition, colliderPoint, Color.red);
					if (inView)
					{
						Debug.DrawLine(originalTargetPosition, colliderPoint, Color.cyan);
					}
				}
				color = Color.green;
				Vector3 intersection = default(Vector3);
				if (inView)
				{
					bool outOfDepth = false;
					// A collider on the sight line within tolerance is used directly. Otherwise
					// GetIntersectionPoint projects it onto the line, and results beyond maxDepth
					// are rejected. A NaN intersection also fails that depth test, because the
					// comparison is false, before it is replaced by the collider point.
					if (!(Mathf.Abs(colliderAngle - targetAngle) > viewAngleOffset))
					{
						intersection = colliderPoint;
					}
					else
					{
						intersection = GetIntersectionPoint(cameraPosition, originalTargetPosition, colliderPoint, outsideTargetPosition, insideOutScan);
						if (!(Vector3.Distance(intersection, originalTargetPosition) <= maxDepth))
						{
							outOfDepth = true;
						}
						if (float.IsNaN(intersection.x) || float.IsNaN(intersection.y) || float.IsNaN(intersection.z))
						{
							intersection = colliderPoint;
						}
					}
					float intersectionDistance = Vector3.Distance(cameraPosition, intersection);
					// Keeps the in-view candidate nearest the camera.
					if (!(intersectionDistance >= closestIntersectionDistance) && !outOfDepth)
					{
						closestIntersectionDistance = intersectionDistance;
						closestIntersection = intersection;
					}
				}
				else
				{
					// Out-of-view points are ranked by their camera distance times the sine of the
					// same sight-line angle, so the point nearest the camera wins.
					float angle = GetAngle(outsideTargetPosition, originalTargetPosition, cameraPosition);
					float colliderDistance = Vector3.Distance(colliderPoint, cameraPosition);
					float lineDistance = Mathf.Sin(AngleToRadian(angle)) * colliderDistance;
					if (!(lineDistance >= closestLineDistance))
					{
						closestLineDistance = lineDistance;
						closestPoint = colliderPoint;
					}
				}
			}
			if ((insideOutScan && debugInsideOutScan) || (!insideOutScan && debugScan))
			{
				Debug.DrawLine(originalTargetPosition, closestPoint, color);
			}
			// Any accepted in-view intersection wins. Otherwise the best out-of-view point is
			// returned, which is Vector3.zero if no sample ran.
			if (closestIntersectionDistance != float.PositiveInfinity)
			{
				return closestIntersection;
			}
			return closestPoint;
		}
		return focalPointPosition;
	}

	/// <summary>
	/// Places a point on the camera's sight line toward outsideTargetPosition. It first finds the
	/// collider's foot on that line, then shifts it by the height times the tangent of offsetAngle,
	/// whose formula differs for inside-out scans.
	/// </summary>
	public virtual Vector3 GetIntersectionPoint(Vector3 cameraPosition, Vector3 targetPosition, Vector3 closestColliderPoint, Vector3 outsideTargetPosition, bool insideOutScan)
	{
		Color color = Color.red;
		float outsideAngle = GetAngle(closestColliderPoint, outsideTargetPosition, cameraPosition);
		float targetCornerAngle = GetAngle(closestColliderPoint, cameraPosition, targetPosition);
		float cameraCornerAngle = GetAngle(closestColliderPoint, targetPosition, cameraPosition);
		// The angles of a triangle sum to 180, which gives the angle at the collider in the
		// triangle camera, original target, collider.
		float colliderCornerAngle = 180f - cameraCornerAngle - targetCornerAngle;
		float colliderDistance = Vector3.Distance(cameraPosition, closestColliderPoint);
		float height = Mathf.Sin(AngleToRadian(outsideAngle)) * colliderDistance;
		// Height divided by the tangent equals colliderDistance times the cosine, which is the
		// distance from the camera to the collider's foot on the sight line.
		float projection = height / Mathf.Tan(AngleToRadian(outsideAngle));
		float offsetAngle = (insideOutScan ? (colliderCornerAngle - 90f - outsideAngle) : (90f - outsideAngle - colliderCornerAngle));
		float offset = height * Mathf.Tan(AngleToRadian(offsetAngle));
		float distance = projection - offset;
		Vector3 intersection = cameraPosition + (outsideTargetPosition - cameraPosition).normalized * distance;
		if ((insideOutScan && debugInsideOutScan) || (!insideOutScan && debugScan))
		{
			Debug.DrawLine(intersection, closestColliderPoint, color);
		}
		return intersection;
	}

	public virtual void UpdateDepthImageView()
	{
		UpdateDepthImageView(interpolateInteraxialScale: true);
	}

	public virtual void UpdateDepthImageView(bool interpolateInteraxialScale)
	{
		// Re-selects the active camera on every call, so currentCameraData can change here even
		// during CreateFocalPointTransforms.
		GetCurrentCameraData(k.cameraManager.GetCurrentCamera());
		if (currentCameraData == null || !currentCameraData.depthImage)
		{
			return;
		}
		// Window size in pixels covered by the field of view. For example, a 512-pixel-high image
		// and a 60 degree FOV give about 170 for the first component, and a 1024-pixel-wide image
		// gives about 170 for the second.
		Vector2 viewSize = new Vector2(((float)currentCameraData.depthImage.height + 0f) / 180f * currentCameraData.camera.GetComponent<Camera>().fieldOfView, ((float)currentCameraData.depthImage.width + 0f) / 360f * currentCameraData.camera.GetComponent<Camera>().fieldOfView);
		Vector3 cameraPosition = currentCameraData.camera.transform.position;
		Vector3 targetPosition = currentCameraData.camera.target.position;
		Texture2D depthImage = currentCameraData.depthImage;
		Vector3 angle = GetAngle(targetPosition, cameraPosition);
		// Inside-out scans look back toward the camera, so pitch is mirrored, yaw is turned by 180
		// degrees, and the inside-out image is read.
		if (currentCameraData.insideOutScan)
		{
			angle.x *= -1f;
			angle.y += 180f;
			depthImage = currentCameraData.insideOutDepthImage;
		}
		int startX = (int)((angle.y - currentCameraData.camera.GetComponent<Camera>().fieldOfView * 0.5f) * (float)depthImage.width / 360f);
		int startY = (int)((0f - angle.x - currentCameraData.camera.GetComponent<Camera>().fieldOfView * 0.5f - 90f) * (float)depthImage.height / 180f);
		// Rescans only when the window's start pixel changes, so the interaxial easing below only
		// advances on frames where the view moved by at least a pixel.
		if (startX == lastPointX && startY == lastPointY)
		{
			return;
		}
		lastPointX = startX;
		lastPointY = startY;
		float minAlpha = float.PositiveInfinity;
		float maxAlpha = 0f;
		int pixelIndex = 0;
		int y = startY;
		while (y < startY + viewSize.y)
		{
			int x = startX;
			while (x < startX + viewSize.x)
			{
				// Cached alpha for this window pixel from the mask data; a negative value makes it
				// read the texture pixel instead.
				float alpha = currentCameraData.GetAlpha(pixelIndex, currentCameraData.insideOutScan);
				if (!((double)alpha >= 0.0))
				{
					Color pixel = depthImage.GetPixel(x, y);
					alpha = pixel.a;
				}
				if (!(minAlpha <= alpha))
				{
					minAlpha = alpha;
				}
				if (!(maxAlpha >= alpha))
				{
					maxAlpha = alpha;
				}
				pixelIndex++;
				x++;
			}
			y++;
		}
		// The scale grows with the depth spread in view. For example, minimum 30, maximum 120 and
		// a spread of 0.4 give 30 + 0.4 * 90 = 66.
		if (interpolateInteraxialScale)
		{
			k.anaglyph.minimumInteraxialScale = Mathf.Lerp(k.anaglyph.minimumInteraxialScale, interaxialScaleMinimum + (maxAlpha - minAlpha) * (interaxialScaleMaximum - interaxialScaleMinimum), Time.deltaTime);
		}
		else
		{
			k.anaglyph.minimumInteraxialScale = interaxialScaleMinimum + (maxAlpha - minAlpha) * (interaxialScaleMaximum - interaxialScaleMinimum);
		}
	}
}
