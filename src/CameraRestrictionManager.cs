/*
 * Restricts an orbit camera's zoom distance and pitch range according to where it stands around
 * its target, using child CameraRestrictionPoint markers. UpdatePoints collects the markers, sorts
 * them by their yaw around cam.target and keeps matching angles in pointsAngles. Update then finds
 * the two neighbouring markers whose angles bracket the camera's own yaw, blends their limits by
 * betweenScale and, in play mode, pushes the result into cam with optional smoothing. Awake must
 * run first, because it resolves cam and builds the sorted arrays that Update indexes. DrawHull
 * and DrawGizmoLine render debug geometry through one shared, lazily created GL material.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class CameraRestrictionManager : MonoBehaviour
{
    public kCameraOrbit cam;
    /// <summary>
    /// Selects the hull DrawHull renders: the absolute remainder modulo MAXHULLCOUNT picks mode 1
    /// to 4, and 0 draws nothing. Awake resets it to 0 in play mode.
    /// </summary>
    public int drawHull;
    /// <summary>
    /// Per-axis factor that scales panOffsetVector before it shifts every hull vertex. DrawHull
    /// clamps each axis to the range -1 to 1.
    /// </summary>
    public Vector3 panControl;
    /// <summary>
    /// Update clamps this to the range 2 to 64 every frame.
    /// </summary>
    public int detail = 36;
    public Color camColor = new Color(1, 1, 1, 0.2f);
    /// <summary>
    /// Smoothing rate for limit changes in play mode. A value of 0 or less applies the blended
    /// limits at once.
    /// </summary>
    public float dampening = 10f;
    /// <summary>
    /// Set to true to rebuild the marker list on the next Update; it is cleared straight after.
    /// </summary>
    public bool update;
    /// <summary>
    /// Markers sorted by ascending yaw around cam.target once UpdatePoints has run.
    /// </summary>
    public CameraRestrictionPoint[] points = new CameraRestrictionPoint[0];
    public bool testMode;
    /// <summary>
    /// Fraction from 0 to 1 of the way from points[i] to points[nextIndex] for the camera's current
    /// yaw. It is kept between frames, so a frame that finds no bracketing pair reuses the last
    /// value.
    /// </summary>
    float betweenScale;
    /// <summary>
    /// Indices into the gathered component array in ascending yaw order, appended one at a time by
    /// UpdatePoints.
    /// </summary>
    int[] pointsOrder;
    /// <summary>
    /// Yaw in degrees (0 to 360) of each marker as seen from cam.target. After UpdatePoints it runs
    /// parallel to points.
    /// </summary>
    float[] pointsAngles;
    /// <summary>
    /// Per-segment rows of vertices for the lower and upper interpolated surfaces. DrawHull reads
    /// row nextIndex and row j together, so neighbouring rows must be at least as long as each
    /// other.
    /// </summary>
    Vector3Array[] lerpMinSegmentPoints = new Vector3Array[0];
    Vector3Array[] lerpMaxSegmentPoints = new Vector3Array[0];
    /// <summary>
    /// Corner rings used by DrawHull; the drawn ring length is the shorter of the two arrays each
    /// mode pairs.
    /// </summary>
    Vector3[] lowSegmentPointMins = new Vector3[0];
    Vector3[] lowSegmentPointMaxs = new Vector3[0];
    Vector3[] highSegmentPointMins = new Vector3[0];
    Vector3[] highSegmentPointMaxs = new Vector3[0];
    Vector3 panOffsetVector;
    /// <summary>
    /// Camera rotation captured in Awake during play. Its x (pitch) converts the absolute pitch
    /// limits on the markers into the limits relative to the starting pitch that cam stores.
    /// </summary>
    Vector3 origEulerAngles;
    bool inSelection;
    /// <summary>
    /// Apex of the triangle Update uses to rescale distance limits. While it is not found, the
    /// play-mode limit branch does not run.
    /// </summary>
    GameObject originalTarget;
    [NonSerialized]
    public static string version = "1.0.2";
    [NonSerialized]
    public static Material lineMaterial;

    /// <summary>
    /// Builds the line material only when none exists yet, so repeated draw calls reuse one
    /// instance. The inline shader blends by source alpha and turns off depth writes and culling,
    /// so translucent geometry shows from both sides. HideAndDontSave keeps the material and its
    /// shader out of the hierarchy and out of saved scenes.
    /// </summary>
    public static void CreateLineMaterial()
    {
        if (!lineMaterial)
        {
            lineMaterial = new Material("" + "Shader \"Lines/Colored Blended\" {" + "SubShader { Pass { " + "    Blend SrcAlpha OneMinusSrcAlpha " + "    ZWrite Off Cull Off Fog { Mode Off } " + "    BindChannels {" + "      Bind \"vertex\", vertex Bind \"color\", color }" + "} } }");
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    /// <summary>
    /// Number of hull modes, including off; drawHull is reduced modulo this value.
    /// </summary>
    int MAXHULLCOUNT = 5;

    /// <summary>
    /// Emits translucent triangles for one restriction surface in immediate mode. Each ring is
    /// closed by joining its last entry to index 0, and every quad between neighbouring entries is
    /// split into two triangles. The mode comes from the absolute value of drawHull % 5; C# keeps
    /// the sign of the remainder, so drawHull -7 gives -2, and Mathf.Abs turns that into mode 2.
    /// </summary>
    public virtual void DrawHull()
    {
        // Keep each pan factor within -1 to 1 so the offset never exceeds panOffsetVector on any
        // axis.
        if (panControl.x < -1)
            panControl.x = -1;
        if (panControl.x > 1)
            panControl.x = 1;
        if (panControl.y < -1)
            panControl.y = -1;
        if (panControl.y > 1)
            panControl.y = 1;
        if (panControl.z < -1)
            panControl.z = -1;
        if (panControl.z > 1)
            panControl.z = 1;
        Vector3 panOffsetVector1 = new Vector3(panOffsetVector.x * panControl.x, panOffsetVector.y * panControl.y, panOffsetVector.z * panControl.z);
        // The material must exist before SetPass is called below.
        CreateLineMaterial();
        GL.Color(camColor);
        GL.PushMatrix();
        lineMaterial.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        Vector3 v;
        Vector3 v2;
        Vector3 v3;
        int i;
        int j;
        int nextIndex;
        int k;
        // Mode 1: the lower interpolated surface, built from strips between neighbouring rows of
        // lerpMinSegmentPoints.
        if (Mathf.Abs(drawHull % MAXHULLCOUNT) == 1)
        {
            for (i = 0; i < lowSegmentPointMins.Length && i < highSegmentPointMins.Length; i++)
            {
                nextIndex = i;
                j = i + 1;
                // Wrap the last entry back to 0 so the ring closes; with 4 entries, i = 3 pairs
                // with j = 0.
                if (j >= lowSegmentPointMins.Length || j >= highSegmentPointMins.Length)
                    j = 0;
                // Each step k covers one quad between rows nextIndex and j. It is sent as two
                // triangles that share the edge from row j at k to row nextIndex at k + 1.
                for (k = 0; k < lerpMinSegmentPoints[nextIndex].vectors.Length - 1; k++)
                {
                    v = lerpMinSegmentPoints[nextIndex].vectors[k] + panOffsetVector1;
                    v2 = lerpMinSegmentPoints[j].vectors[k] + panOffsetVector1;
                    v3 = lerpMinSegmentPoints[nextIndex].vectors[k + 1] + panOffsetVector1;
                    GL.Vertex3(v.x, v.y, v.z);
                    GL.Vertex3(v2.x, v2.y, v2.z);
                    GL.Vertex3(v3.x, v3.y, v3.z);
                    v = lerpMinSegmentPoints[j].vectors[k] + panOffsetVector1;
                    v2 = lerpMinSegmentPoints[j].vectors[k + 1] + panOffsetVector1;
                    v3 = lerpMinSegmentPoints[nextIndex].vectors[k + 1] + panOffsetVector1;
                    GL.Vertex3(v.x, v.y, v.z);
                    GL.Vertex3(v2.x, v2.y, v2.z);
                    GL.Vertex3(v3.x, v3.y, v3.z);
                }
            }
        }
        else
        if (Mathf.Abs(drawHull % MAXHULLCOUNT) == 2)
        {
            for (i = 0; i < lowSegmentPointMins.Length && i < lowSegmentPointMaxs.Length; i++)
            {
                nextIndex = i;
                j = i + 1;
                if (j >= lowSegmentPointMins.Length || j >= lowSegmentPointMaxs.Length)
                    j = 0;
                v = lowSegmentPointMins[nextIndex] + panOffsetVector1;
                v2 = lowSegmentPointMins[j] + panOffsetVector1;
                v3 = lowSegmentPointMaxs[nextIndex] + panOffsetVector1;
                GL.Vertex3(v.x, v.y, v.z);
                GL.Vertex3(v2.x, v2.y, v2.z);
                GL.Vertex3(v3.x, v3.y, v3.z);
                v = lowSegmentPointMins[j] + panOffsetVector1;
                v2 = lowSegmentPointMaxs[j] + panOffsetVector1;
                v3 = lowSegmentPointMaxs[nextIndex] + panOffsetVector1;
                GL.Vertex3(v.x, v.y, v.z);
                GL.Vertex3(v2.x, v2.y, v2.z);
                GL.Vertex3(v3.x, v3.y, v3.z);
            }
        }
        else
        if (Mathf.Abs(drawHull % MAXHULLCOUNT) == 3)
        {
            for (i = 0; i < highSegmentPointMins.Length && i < highSegmentPointMaxs.Length; i++)
            {
                nextIndex = i;
                j = i + 1;
                if (j >= highSegmentPointMins.Length || j >= highSegmentPointMaxs.Length)
                    j = 0;
                v = highSegmentPointMins[nextIndex] + panOffsetVector1;
                v2 = highSegmentPointMins[j] + panOffsetVector1;
                v3 = highSegmentPointMaxs[nextIndex] + panOffsetVector1;
                GL.Vertex3(v.x, v.y, v.z);
                GL.Vertex3(v2.x, v2.y, v2.z);
                GL.Vertex3(v3.x, v3.y, v3.z);
                v = highSegmentPointMins[j] + panOffsetVector1;
                v2 = highSegmentPointMaxs[j] + panOffsetVector1;
                v3 = highSegmentPointMaxs[nextIndex] + panOffsetVector1;
                GL.Vertex3(v.x, v.y, v.z);
                GL.Vertex3(v2.x, v2.y, v2.z);
                GL.Vertex3(v3.x, v3.y, v3.z);
            }
        }
        else
        if (Mathf.Abs(drawHull % MAXHULLCOUNT) == 4)
        {
            for (i = 0; i < lowSegmentPointMaxs.Length && i < highSegmentPointMaxs.Length; i++)
            {
                nextIndex = i;
                j = i + 1;
                if (j >= lowSegmentPointMaxs.Length || j >= highSegmentPointMaxs.Length)
                    j = 0;
                for (k = 0; k < lerpMaxSegmentPoints[nextIndex].vectors.Length - 1; k++)
                {
                    v = lerpMaxSegmentPoints[nextIndex].vectors[k] + panOffsetVector1;
                    v2 = lerpMaxSegmentPoints[j].vectors[k] + panOffsetVector1;
                    v3 = lerpMaxSegmentPoints[nextIndex].vectors[k + 1] + panOffsetVector1;
                    GL.Vertex3(v.x, v.y, v.z);
                    GL.Vertex3(v2.x, v2.y, v2.z);
                    GL.Vertex3(v3.x, v3.y, v3.z);
                    v = lerpMaxSegmentPoints[j].vectors[k] + panOffsetVector1;
                    v2 = lerpMaxSegmentPoints[j].vectors[k + 1] + panOffsetVector1;
                    v3 = lerpMaxSegmentPoints[nextIndex].vectors[k + 1] + panOffsetVector1;
                    GL.Vertex3(v.x, v.y, v.z);
                    GL.Vertex3(v2.x, v2.y, v2.z);
                    GL.Vertex3(v3.x, v3.y, v3.z);
                }
            }
        }
        // Any other remainder, including 0, reaches here with no vertices, so nothing is drawn.
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws one segment in the current Gizmos.color through the shared material in immediate mode.
    /// </summary>
    public virtual void DrawGizmoLine(Vector3 from, Vector3 to)
    {
        CreateLineMaterial();
        GL.Color(Gizmos.color);
        GL.PushMatrix();
        lineMaterial.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Vertex3(from.x, from.y, from.z);
        GL.Vertex3(to.x, to.y, to.z);
        GL.End();
        GL.PopMatrix();
    }

    public virtual void Awake()
    {
        // Only when cam is not assigned: take kCameraOrbit from this object if it has a Camera,
        // otherwise from the parent if the parent has a Camera.
        if (!cam)
            if (GetComponent<Camera>())
                cam = ((kCameraOrbit)GetComponent<Camera>().gameObject.GetComponent(typeof(kCameraOrbit)));
            else
            if (transform.parent && transform.parent.gameObject.GetComponent<Camera>())
                cam = ((kCameraOrbit)transform.parent.gameObject.GetComponent(typeof(kCameraOrbit)));
        // Widens the camera limits, then sorts the markers. Both calls read cam, so it must be
        // resolved first.
        MaximizeDefaultRestrictions();
        UpdatePoints();
        MAXHULLCOUNT = 5;
        panControl = Vector3.zero;
        // Only in play mode: hide the hull and record the starting rotation that Update uses to
        // offset pitch limits.
        if (Application.isPlaying)
        {
            drawHull = 0;
            origEulerAngles = cam.transform.eulerAngles;
        }
    }

    /// <summary>
    /// For position zoom only, sets the camera's zoom range to the largest marker minimum and the
    /// smallest marker maximum. It then widens that range to include the camera's current distance.
    /// Example: minimums 2 and 3, maximums 10 and 8, and a distance of 12 give a range of 3 to 12.
    /// With no markers, the range starts at 0 to infinity and is left that way.
    /// </summary>
    public virtual void MaximizeDefaultRestrictions()
    {
        int i;
        float minDist = 0;
        float maxDist = float.PositiveInfinity;
        if (cam.zoomMethod == ZoomMethod.Position)
        {
            for (i = 0; i < points.Length; i++)
            {
                if (points[i].minDistance > minDist)
                    minDist = points[i].minDistance;
                if (points[i].maxDistance < maxDist)
                    maxDist = points[i].maxDistance;
            }
            float dist = Vector3.Distance(cam.transform.position, cam.target.position);
            if (maxDist < dist)
                maxDist = dist;
            if (minDist > dist)
                minDist = dist;
            cam.zoomPositionMinimum = minDist;
            cam.zoomPositionMaximum = maxDist;
        }
    }

    /// <summary>
    /// In play mode, looks up the temporary target by a fixed scene path built from the camera's
    /// name. Update retries a shorter path each frame while it is still missing.
    /// </summary>
    public virtual void Start()
    {
        if (Application.isPlaying)
            originalTarget = GameObject.Find("" + "Main Service/Temporary/" + cam.name + "/Temporary Target");
    }

    /// <summary>
    /// Scratch fields reused by GetSegmentMaxDistance and GetSegmentMinDistance. Each call
    /// overwrites them, so they carry no meaning between calls.
    /// </summary>
    CameraRestrictionPointAltitudeExtension cameraRestrictionPointAltitudeExtension;
    CameraRestrictionPointAltitudeExtension nextCameraRestrictionPointAltitudeExtension;
    float thisMaxDistanceHigh;
    float thisMaxDistanceLow;
    float thisMaxDistance;
    float thisMinDistance;
    float nextMaxDistance;
    float nextMinDistance;

    /// <summary>
    /// Blends the maximum distance in two steps. First it blends by lerpYSegmentIteration between
    /// each marker's lower and upper extension values, when both markers have an extension;
    /// otherwise it uses their flat maxDistance. Then it blends by j / segmentCount from points[i]
    /// toward points[nextIndex]. Example: values 10 and 20 with j = 1 and segmentCount = 4 give
    /// 12.5.
    /// </summary>
    public virtual float GetSegmentMaxDistance(float lerpYSegmentIteration, int i, int nextIndex, int j, int segmentCount)
    {
        float maxdist = 0;
        cameraRestrictionPointAltitudeExtension = points[i].GetCameraRestrictionPointAltitudeExtension();
        nextCameraRestrictionPointAltitudeExtension = points[nextIndex].GetCameraRestrictionPointAltitudeExtension();
        if (cameraRestrictionPointAltitudeExtension != null && nextCameraRestrictionPointAltitudeExtension != null)
        {
            thisMaxDistance = Mathf.Lerp(cameraRestrictionPointAltitudeExtension.lowerMaxDistance, cameraRestrictionPointAltitudeExtension.upperMaxDistance, lerpYSegmentIteration);
            nextMaxDistance = Mathf.Lerp(nextCameraRestrictionPointAltitudeExtension.lowerMaxDistance, nextCameraRestrictionPointAltitudeExtension.upperMaxDistance, lerpYSegmentIteration);
        }
        else
        {
            thisMaxDistance = points[i].maxDistance;
            nextMaxDistance = points[nextIndex].maxDistance;
        }
        // (j + 0f) forces float division; integer division would give 0 for every j below
        // segmentCount.
        maxdist = Mathf.Lerp(thisMaxDistance, nextMaxDistance, (j + 0f) / segmentCount);
        return maxdist;
    }

    /// <summary>
    /// Same two-step blend as GetSegmentMaxDistance, using the minimum-distance fields.
    /// </summary>
    public virtual float GetSegmentMinDistance(float lerpYSegmentIteration, int i, int nextIndex, int j, int segmentCount)
    {
        float mindist = 0;
        cameraRestrictionPointAltitudeExtension = points[i].GetCameraRestrictionPointAltitudeExtension();
        nextCameraRestrictionPointAltitudeExtension = points[nextIndex].GetCameraRestrictionPointAltitudeExtension();
        if (cameraRestrictionPointAltitudeExtension != null && nextCameraRestrictionPointAltitudeExtension != null)
        {
            thisMinDistance = Mathf.Lerp(cameraRestrictionPointAltitudeExtension.lowerMinDistance, cameraRestrictionPointAltitudeExtension.upperMinDistance, lerpYSegmentIteration);
            nextMinDistance = Mathf.Lerp(nextCameraRestrictionPointAltitudeExtension.lowerMinDistance, nextCameraRestrictionPointAltitudeExtension.upperMinDistance, lerpYSegmentIteration);
        }
        else
        {
            thisMinDistance = points[i].minDistance;
            nextMinDistance = points[nextIndex].minDistance;
        }
        mindist = Mathf.Lerp(thisMinDistance, nextMinDistance, (j + 0f) / segmentCount);
        return mindist;
    }

    /// <summary>
    /// Rebuilds points from every CameraRestrictionPoint under this object, sorted by ascending yaw
    /// about cam.target. It then hands each marker the camera and this manager, and renames each
    /// marker by its sorted index. It needs cam and cam.target to be set.
    /// </summary>
    public virtual void UpdatePoints()
    {
        Component[] pointObjects = gameObject.GetComponentsInChildren(typeof(CameraRestrictionPoint));
        pointsOrder = new int[0];
        if (pointObjects == null)
            print("" + "no points :(");
        else
        {
            pointsAngles = new float[pointObjects.Length];
            int i;
            for (i = 0; i < pointObjects.Length; i++)
                pointsAngles[i] = Quaternion.LookRotation(pointObjects[i].transform.position - cam.target.position).eulerAngles.y;
            int index = 0;
            int j;
            float minValue;
            // Selection sort: each pass takes the smallest remaining angle and marks it as used by
            // setting it to infinity. Ties go to the lower index because the test is strict.
            // Example: angles 200, 30 and 100 give the order 1, 2, 0.
            for (j = 0; j < pointObjects.Length; j++)
            {
                minValue = float.PositiveInfinity;
                for (i = 0; i < pointObjects.Length; i++)
                {
                    if (pointsAngles[i] < minValue)
                    {
                        minValue = pointsAngles[i];
                        index = i;
                    }
                }
                pointsOrder = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), pointsOrder, new int[] { index });
                pointsAngles[index] = float.PositiveInfinity;
            }
            CameraRestrictionPoint[] sortedPoints = new CameraRestrictionPoint[pointObjects.Length];
            for (i = 0; i < pointObjects.Length; i++)
            {
                sortedPoints[i] = ((CameraRestrictionPoint)pointObjects[pointsOrder[i]]);
                sortedPoints[i].SetCamera(cam);
                // Names follow the sorted position, so reordering the markers renames them.
                sortedPoints[i].gameObject.name = "" + name + "_p" + i;
            }
            points = sortedPoints;
            // Recompute the angles, which the sort overwrote with infinity, so that pointsAngles
            // lines up with the sorted points.
            for (i = 0; i < points.Length; i++)
            {
                pointsAngles[i] = Quaternion.LookRotation(points[i].transform.position - cam.target.position).eulerAngles.y;
                points[i].SetManager(this);
            }
        }
    }

    /// <summary>
    /// Each frame: resolve the temporary target, honour the update flag and clamp detail. Then find
    /// the marker pair bracketing the camera's yaw, and either drive cam's limits (in play mode
    /// with a target) or draw a selection check line.
    /// </summary>
    public virtual void Update()
    {
        Vector3 thisDesiredPosition = Vector3.zero;
        // Retries with a shorter path than Start uses while originalTarget is missing.
        if (!originalTarget && cam)
            originalTarget = GameObject.Find("" + cam.name + "/Temporary Target");
        if (update)
        {
            UpdatePoints();
            update = false;
        }
        if (detail < 2)
            detail = 2;
        if (detail > 64)
            detail = 64;
        if (cam && cam.target && points.Length > 0)
        {
            int i = 0;
            int nextIndex = 0;
            int index = 0;
            int buttId;
            int nextButtId;
            float dist;
            // Searches consecutive marker pairs for the one whose angles bracket the camera's yaw.
            // The last marker pairs with index 0 across the 360-degree wrap.
            for (buttId = 0; buttId < points.Length; buttId++)
            {
                // The camera faces its target, so its yaw minus 180, wrapped into 0 to 360, is the
                // direction from target to camera, on the same scale as pointsAngles. Example: a
                // yaw of 250 gives 70.
                dist = cam.transform.eulerAngles.y - 180;
                if (dist < 0)
                    dist += 360;
                nextButtId = buttId + 1;
                if (nextButtId >= points.Length)
                    nextButtId = 0;
                if (nextButtId > 0)
                {
                    // Inner pair: a strict test, then linear position. Example: angles 30 and 100
                    // with dist 70 give betweenScale 40 / 70, about 0.57. If dist equals an inner
                    // marker's angle, no pair matches, and i and nextIndex stay 0.
                    if (pointsAngles[buttId] < dist && pointsAngles[nextButtId] > dist)
                    {
                        betweenScale = (dist - pointsAngles[buttId]) / (pointsAngles[nextButtId] - pointsAngles[buttId]);
                        i = buttId;
                        nextIndex = nextButtId;
                        break;
                    }
                }
                else
                {
                    // Wrap pair (last to first): dist lies past the last angle or before the
                    // first, and the span adds 360 to the first angle. Example: angles 200 and 30
                    // with dist 250 give 50 / 190, about 0.26; with dist 10, angleFromFirst is 10
                    // - 200 + 360 = 170.
                    if (pointsAngles[buttId] < dist || pointsAngles[nextButtId] > dist)
                    {
                        float angleFromFirst = dist - pointsAngles[buttId];
                        if (angleFromFirst < 0) angleFromFirst += 360;
                        betweenScale = (angleFromFirst) / (pointsAngles[nextButtId] + 360 - pointsAngles[buttId]);
                        i = buttId;
                        nextIndex = nextButtId;
                        break;
                    }
                }
            }
            if (Application.isPlaying && originalTarget)
            {
                thisDesiredPosition = cam.GetDesiredPosition();
                // Blend the four limits of the bracketing markers by betweenScale.
                float desiredMaximumDistance = Mathf.Lerp(points[i].maxDistance, points[nextIndex].maxDistance, betweenScale);
                float desiredMinimumDistance = Mathf.Lerp(points[i].minDistance, points[nextIndex].minDistance, betweenScale);
                float desiredMinimumOrbit = Mathf.Lerp(points[i].yMinLimit, points[nextIndex].yMinLimit, betweenScale);
                float desiredMaximumOrbit = Mathf.Lerp(points[i].yMaxLimit, points[nextIndex].yMaxLimit, betweenScale);
                // Triangle originalTarget (O), cam.target (T), desired position (D): angleA is at
                // O and angleB is at T. By the law of sines, TD / OD = sin A / sin B, so each
                // distance limit is multiplied by that ratio.
                float angleA = GetAngleInPoint(originalTarget.transform.position, cam.target.position, thisDesiredPosition);
                float angleB = GetAngleInPoint(cam.target.position, thisDesiredPosition, originalTarget.transform.position);
                float DistanceA = desiredMaximumDistance / Mathf.Sin(angleB * Mathf.Deg2Rad) * Mathf.Sin(angleA * Mathf.Deg2Rad);
                float DistanceB = desiredMinimumDistance / Mathf.Sin(angleB * Mathf.Deg2Rad) * Mathf.Sin(angleA * Mathf.Deg2Rad);
                // A NaN result (for example, when both sines are 0) keeps the unscaled limits.
                // Otherwise the minimum is held at 0.01 or more, and the maximum at least 0.01
                // above the minimum.
                if (!float.IsNaN(DistanceA) && !float.IsNaN(DistanceB))
                {
                    desiredMaximumDistance = DistanceA;
                    desiredMinimumDistance = DistanceB;
                    desiredMinimumDistance = Mathf.Max(desiredMinimumDistance, 0.01f);
                    desiredMaximumDistance = Mathf.Max(desiredMaximumDistance, desiredMinimumDistance + 0.01f);
                }
                // Exponential smoothing: each frame moves deltaTime * dampening of the remaining
                // gap, and Mathf.Lerp clamps that factor to 1. Example: dampening 10 at 0.016 s
                // per frame closes 16% of the gap. Pitch limits are compared in absolute degrees
                // by adding origEulerAngles.x, then stored back relative to it.
                if (dampening > 0)
                {
                    cam.zoomPositionMaximum = Mathf.Lerp(cam.zoomPositionMaximum, desiredMaximumDistance, Time.deltaTime * dampening);
                    cam.zoomPositionMinimum = Mathf.Lerp(cam.zoomPositionMinimum, desiredMinimumDistance, Time.deltaTime * dampening);
                    cam.orbitMinimumY = Mathf.Lerp(cam.orbitMinimumY + origEulerAngles.x, desiredMinimumOrbit, Time.deltaTime * dampening) - origEulerAngles.x;
                    cam.orbitMaximumY = Mathf.Lerp(cam.orbitMaximumY + origEulerAngles.x, desiredMaximumOrbit, Time.deltaTime * dampening) - origEulerAngles.x;
                }
                else
                {
                    cam.zoomPositionMaximum = desiredMaximumDistance;
                    cam.zoomPositionMinimum = desiredMinimumDistance;
                    // Example: a blended limit of 10 with a starting pitch of 20 stores -10.
                    cam.orbitMinimumY = desiredMinimumOrbit - origEulerAngles.x;
                    cam.orbitMaximumY = desiredMaximumOrbit - origEulerAngles.x;
                }
                // Ask cam to recompute its desired values when it is flying or disabled.
                if (cam.IsFlying() || !cam.enabled)
                {
                    cam.UpdateDesiredVariables();
                }
                // Green debug line from the current minimum to the current maximum zoom, along the
                // direction from the target to the desired position.
                Debug.DrawLine(cam.target.transform.position + ((thisDesiredPosition - cam.target.transform.position).normalized * cam.zoomPositionMinimum), cam.target.transform.position + ((thisDesiredPosition - cam.target.transform.position).normalized * cam.zoomPositionMaximum), Color.green);
            }
            else
        if (inSelection)
            {
                // When this branch runs, the camera-to-target line is green only when the camera
                // pitch lies strictly inside the blended pitch limits and targetDist lies strictly
                // inside the blended distance limits; otherwise it is red.
                Color lineColor = Color.red;
                float targetDist = Vector3.Distance(thisDesiredPosition, cam.target.position);
                if (cam.transform.eulerAngles.x > Mathf.Lerp(points[i].yMinLimit, points[nextIndex].yMinLimit, betweenScale)
                    && cam.transform.eulerAngles.x < Mathf.Lerp(points[i].yMaxLimit, points[nextIndex].yMaxLimit, betweenScale)
                    && !(targetDist <= Mathf.Lerp(points[i].minDistance, points[nextIndex].minDistance, betweenScale)) && !(targetDist >= Mathf.Lerp(points[i].maxDistance, points[nextIndex].maxDistance, betweenScale)))
                    lineColor = Color.green;
                Debug.DrawLine(cam.transform.position, cam.target.position, lineColor);
            }
        }
        else
        if (!Application.isPlaying && points.Length == 0)
            UpdatePoints();
    }

    public virtual bool InSelection()
    {
        return inSelection;
    }

    /// <summary>
    /// Unsigned angle in degrees, from 0 to 180, at origo between the directions to point1 and
    /// point2.
    /// </summary>
    public virtual float GetAngleInPoint(Vector3 origo, Vector3 point1, Vector3 point2)
    {
        return Vector3.Angle(point1 - origo, point2 - origo);
    }

    public virtual void Main()
    {
    }
}
