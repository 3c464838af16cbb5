/*
 * Builds and previews a detour path between two camera transforms, steering around colliders on
 * one chosen layer. Setting the debug findPath flag makes Update call FindPath once. FindPath
 * clears earlier generated points and stores from, any detour point, and to in pathData, which
 * drawPath then draws each frame. GetPathPoints linecasts between the endpoints and, if the line
 * is blocked, creates one point at the hit, which PositionPathPoint moves by sweeping rays around
 * the blocked direction. The raycasts test only the colliderFreeLayer mask, which
 * UseColliderFreeLayer also assigns to every collider the groups gathered, so GetCameraColliders
 * must run first.
 */
using UnityEngine;

/// <summary>
/// A colored segment between two world points, the element type of the manager's debugLines array.
/// </summary>
[System.Serializable]
public class CameraPathManagerDebugLine
{
    public Vector3 from;
    public Vector3 to;
    public Color color;
    
    public CameraPathManagerDebugLine(Vector3 from, Vector3 to, Color color)
    {
        this.from = from;
        this.to = to;
        this.color = color;
    }
}

/// <summary>
/// Ordered path: index 0 is the start transform, the last is the end, and generated detour points
/// sit between; it starts empty, so DestroyPoints and DrawPath loop zero times.
/// </summary>
[System.Serializable]
public class CameraPathData
{
    public Transform[] points;

    public CameraPathData()
    {
        points = new Transform[0];
    }
}

[System.Serializable]
public class CameraPathManagerSettings
{
    /// <summary>
    /// Tick length per unit of segment length in DrawPath; a 10-unit segment at 0.01 gets a
    /// 0.1-unit tick.
    /// </summary>
    public float pathPointOffsetScale;
    public int circleSegmentCount;
    /// <summary>
    /// Sideways steps per roll step; with both counts at 8, each PositionPathPoint casts 64 rays.
    /// </summary>
    public int sectionSegmentCount;

    public CameraPathManagerSettings()
    {
        pathPointOffsetScale = 0.01f;
        circleSegmentCount = 8;
        sectionSegmentCount = 8;
    }
}

[System.Serializable]
public class CameraPathManagerDebug
{
    public bool drawPath;
    public Color pathColor;
    public kCameraControl fromCamera;
    public kCameraControl toCamera;
    /// <summary>
    /// One-shot trigger: Update runs FindPath from fromCamera to toCamera and clears it, so both
    /// cameras must be assigned first.
    /// </summary>
    public bool findPath;

    public CameraPathManagerDebug()
    {
        pathColor = Color.white;
    }
}

[System.Serializable]
public class CameraPathManagerCameraColliderStruct
{
    [HideInInspector]
    public string name;
    public kCameraControl[] cameras;
    public Transform[] fieldColliderParents;
    /// <summary>
    /// Cache filled by GetCameraColliders; the other methods see only what the last call gathered,
    /// and it is empty until then.
    /// </summary>
    Collider[] colliders;

    public CameraPathManagerCameraColliderStruct()
    {
        cameras = new kCameraControl[0];
        fieldColliderParents = new Transform[0];
        colliders = new Collider[0];
    }

    public virtual void GetCameraColliders()
    {
        // Starting from an empty array makes repeated calls rebuild the cache rather than
        // accumulate.
        colliders = new Collider[0];
        for (int i = 0; i < fieldColliderParents.Length; i++)
        {
            // GetComponentsInChildren includes the parent's own colliders and, with the default
            // argument, skips inactive objects.
            Component[] tempColliders = fieldColliderParents[i].GetComponentsInChildren(typeof(Collider));
            for (int z = 0; z < tempColliders.Length; z++)
                colliders = (Collider[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Collider), colliders, new Collider[] { (Collider)tempColliders[z] });
        }
    }

    public virtual void SetCollidersActive(bool active)
    {
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].enabled = active;
    }

    public virtual bool IsCameraCollider(Collider collider)
    {
        for (int i = 0; i < colliders.Length; i++)
            if(colliders[i] == collider)
                return true;

        return false;
    }

    /// <summary>
    /// Moving the colliders onto this layer puts them in reach of the manager's raycasts, which
    /// mask to that one layer.
    /// </summary>
    public virtual void UseColliderFreeLayer(int colliderFreeLayer)
    {
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].gameObject.layer = colliderFreeLayer;
    }
}

/// <summary>
/// ExecuteInEditMode makes Update run in the editor too, so the findPath and drawPath switches work
/// outside Play mode.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class CameraPathManager : MonoBehaviour
{
    public CameraPathManagerDebug debug;
    public CameraPathManagerSettings settings;
    public CameraPathManagerCameraColliderStruct[] cameraColliderData;
    public CameraPathData pathData;
    /// <summary>
    /// Layer index for every path raycast; C# keeps only the low five bits of a shift count, so the
    /// default -1 yields the mask for layer 31.
    /// </summary>
    public int colliderFreeLayer;

    CameraPathManagerDebugLine[] debugLines;
    /// <summary>
    /// Name prefix marking generated points; DestroyPoints deletes only transforms whose names
    /// contain it.
    /// </summary>
    string POINT_NAME;
    string POINT_PARENT_NAME;

    public CameraPathManager()
    {
        debug = new CameraPathManagerDebug();
        settings = new CameraPathManagerSettings();
        cameraColliderData = new CameraPathManagerCameraColliderStruct[0];
        pathData = new CameraPathData();
        colliderFreeLayer = -1;

        debugLines = new CameraPathManagerDebugLine[0];
        POINT_NAME = "pathPoint";
        POINT_PARENT_NAME = "path";
    }

    public virtual void Awake()
    {
        if(Application.isPlaying)
        {
            
        }
    }

    public virtual void Start()
    {
        if (Application.isPlaying)
        {
            
        }
    }

    public virtual void Update()
    {
        if(Application.isPlaying)
        {
            
        }

        if(debug.findPath)
        {
            FindPath(pathData, debug.fromCamera.transform, debug.toCamera.transform);
            debug.findPath = false;
        }

        // Debug.DrawLine lines last one frame, so drawing repeats every Update.
        if (debug.drawPath)
            DrawPath(pathData, debug.pathColor);

        UpdateDebugLines();
    }

    public virtual void FindPath(CameraPathData pathData, Transform from, Transform to)
    {
        // Endpoints survive this clearing unless their names contain the point prefix.
        DestroyPoints(pathData);
        // Result order is from, then the zero or one detour points from GetPathPoints, then to.
        pathData.points = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), pathData.points, new Transform[] { from });
        pathData.points = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), pathData.points, GetPathPoints(from, to));
        pathData.points = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), pathData.points, new Transform[] { to });
    }

    public virtual Transform[] GetPathPoints(Transform from, Transform to)
    {
        Transform[] tempPoints = new Transform[0];
        float distance = Vector3.Distance(from.position, to.position);
        // Infinity when the straight line is clear, so the detour branch below runs only when
        // something on the mask layer blocks it.
        float colliderDistance = GetColliderDistance(from, to);
        // Builds a name such as path_CamA_CamB and reuses an existing object of that name, so
        // searches between the same pair share one parent.
        string pointParentName = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(POINT_PARENT_NAME, "_"), from.name), "_"),  to.name);
        GameObject pointParent = GameObject.Find(pointParentName);
        if(!pointParent)
        {
            pointParent = new GameObject(pointParentName);
            pointParent.transform.parent = transform;
            pointParent.transform.localPosition = Vector3.zero;
        }

        if (colliderDistance < distance)
        {
            Vector3 pointPosition = new Vector3();
            // Places the point at the hit, e.g. 4 units along a 10-unit line blocked at 4.
            pointPosition = from.position + ((to.position - from.position).normalized) * colliderDistance;
            Transform pathPoint = CreatePathPoint(pointPosition, tempPoints.Length, pointParent.transform);
            // tempPoints is still empty here, so the previous point is always from and the index
            // passed above is 0.
            Transform prevPoint = from;
            if (tempPoints.Length > 0)
                prevPoint = tempPoints[tempPoints.Length - 1];
            PositionPathPoint(pathPoint, prevPoint, to);
            tempPoints = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), tempPoints, new Transform[]{ pathPoint });
        }
        
        return tempPoints;
    }

    public virtual void PositionPathPoint(Transform pathPoint, Transform from, Transform to)
    {
        ResetDebugLines();
        float maxDistance = Mathf.Infinity;
        RaycastHit hit = new RaycastHit();
        // Original spot, kept to test whether the point has already moved; only the first accepted
        // candidate moves it.
        Vector3 pathPointPosition = pathPoint.position;
        Vector3 fromPosition = from.position;
        // Forward axis runs from from toward the blocked spot, so the sweep is centred on the
        // blocked direction.
        Quaternion rotationUp = Quaternion.LookRotation(pathPoint.position - from.position);
        float halfDistance = 0;

        for (int z = 0; z < settings.circleSegmentCount; z++)
        {
            // f runs from 0 to (n-1)/n; with 8 segments the roll goes 90, 45, 0 … -225 degrees
            // around the forward axis.
            float f = (z + 0) / (float)settings.circleSegmentCount;
            Quaternion rotationSide = Quaternion.Euler(0, 0, 90 - (360 * f));

            for (int i = 0; i < settings.sectionSegmentCount; i++)
            {
                float section = (i + 0) / (float)settings.sectionSegmentCount;
                // Yaw from 0 up to 90*(n-1)/n degrees, fanning rays from straight ahead toward
                // perpendicular; with 8 sections the last is 78.75.
                Quaternion rotationForward = Quaternion.Euler(0, 90 * section, 0);
                Quaternion usedRotation = rotationUp * rotationSide * rotationForward;
                Vector3 testPosition = (from.position + (usedRotation * Vector3.forward));

                bool tHit = Physics.Raycast(fromPosition, testPosition - fromPosition, out hit, Mathf.Infinity, 1 << (colliderFreeLayer & 31));
                Color color = Color.yellow;
                color.a = 0.33f;
                if (tHit)
                {
                    color = Color.red;
                    maxDistance = hit.distance;
                    // Depth the ray must clear: the full from-to-point distance plus half the
                    // rest, e.g. 4 + 6*0.5 = 7.
                    halfDistance = Vector3.Distance(from.position, pathPointPosition) + (Vector3.Distance(pathPointPosition, to.position) * 0.5f);

                    if(hit.distance >= halfDistance)
                    {
                        // Unity's Vector3 equality is approximate; once any candidate has moved
                        // the point, later candidates leave it alone.
                        if (pathPoint.position == pathPointPosition)
                            pathPoint.position = from.position + (usedRotation * Vector3.forward * halfDistance);
                    }

                    AddDebugLine(fromPosition, hit.point, color);
                }
                else
                {
                    color.a = 1;
                    AddDebugLine(fromPosition, testPosition, color);

                    // halfDistance still holds the value from the most recent hit and is 0 if no
                    // ray has hit yet, which puts every sample at from.
                    if (pathPoint.position == pathPointPosition)
                        FindPositionBetween(pathPoint, from, to, usedRotation, halfDistance, 10);
                }
            }
        }
    }

    public virtual void FindPositionBetween(Transform pathPoint, Transform from, Transform to, Quaternion usedRotation, float halfDistance, int segmentCount)
    {
        int i = 0;
        // Samples sit at i/segmentCount of the way here, so this end is never tested: with
        // halfDistance 7 and 10 segments, at 0, 0.7, … 6.3.
        Vector3 farPosition = from.position + (usedRotation * Vector3.forward * halfDistance);

        for (i = 0; i < segmentCount; i++)
        {
            Vector3 lerpPosition = Vector3.Lerp(from.position, farPosition, (i + 0) / (float)segmentCount);
            // A blocker counts only if it is closer than to; with no hit the distance is Infinity,
            // so the sample is clear.
            bool hit = (GetColliderDistance(lerpPosition, to.position) < Vector3.Distance(lerpPosition, to.position));

            // The first clear sample wins; if none is clear, the point keeps its position.
            if (!hit)
            {
                pathPoint.position = lerpPosition;
                break;
            }
        }
    }

    public virtual Transform CreatePathPoint(Vector3 pointPosition, int index, Transform pointsParent)
    {
        // Names like pathPoint_0; the prefix lets DestroyPoints recognise generated points later.
        GameObject point = new GameObject(POINT_NAME + "_" + index);
        point.transform.parent = pointsParent;
        // Set after parenting and in world space, so the parent's offset does not shift it.
        point.transform.position = pointPosition;
        return point.transform;
    }

    public virtual void DestroyPoints(CameraPathData pathData)
    {
        for (int i = 0; i < pathData.points.Length; i++)
            if (pathData.points[i] && pathData.points[i].name.IndexOf(POINT_NAME) > -1)//Any point that didnt's have point name in it, is not point
                DestroyImmediate(pathData.points[i].gameObject);
        
        // Cleared even when entries were kept, so kept endpoints are dropped from the path but not
        // destroyed.
        pathData.points = new Transform[0];
    }

    public virtual void DrawPath(CameraPathData pathData, Color color)
    {
        // Arrays with fewer than two points draw nothing, and a pair with a missing end is
        // skipped.
        for (int i = 0; i < pathData.points.Length - 1; i++)
        {
            if (pathData.points[i] && pathData.points[i + 1])
            {
                float distance = Vector3.Distance(pathData.points[i].transform.position, pathData.points[i + 1].transform.position);
                // Tick direction is the cross product of the two world positions; if both lie on
                // one line through the origin, it is zero and no tick shows.
                Vector3 offset = Vector3.Cross(pathData.points[i].transform.position, pathData.points[i + 1].transform.position).normalized * distance * settings.pathPointOffsetScale;
                Debug.DrawLine(pathData.points[i].transform.position, pathData.points[i].transform.position + offset, color);
                Debug.DrawLine(pathData.points[i].transform.position, pathData.points[i + 1].transform.position, color);
            }
        }
    }

    public virtual float GetColliderDistance(Transform from, Transform to) { return GetColliderDistance(from.position, to.position); }
    /// <summary>
    /// Distance from from to the first collider on the mask along the segment, or Infinity if
    /// nothing is hit.
    /// </summary>
    public virtual float GetColliderDistance(Vector3 from, Vector3 to)
    {
        float distance = Mathf.Infinity;
        RaycastHit hit = new RaycastHit();
        if (Physics.Linecast(from, to, out hit, 1 << colliderFreeLayer))
            distance = hit.distance;
        return distance;
    }

    /// <summary>
    /// Must run before SetCollidersActive, IsCameraCollider or UseColliderFreeLayer, which all use
    /// the colliders gathered here.
    /// </summary>
    public virtual void GetCameraColliders()
    {
        for (int i = 0; i < cameraColliderData.Length; i++)
            cameraColliderData[i].GetCameraColliders();
    }

    public virtual void SetCollidersActive(bool active)
    {
        for (int i = 0; i < cameraColliderData.Length; i++)
            cameraColliderData[i].SetCollidersActive(active);
    }

    public virtual bool IsCameraCollider(Collider collider)
    {
        for (int i = 0; i < cameraColliderData.Length; i++)
            if (cameraColliderData[i].IsCameraCollider(collider))
                return true;
        
        return false;
    }

    /// <summary>
    /// Keeps the raycast mask and the collider layers in step, so the path search hits the gathered
    /// colliders plus anything already on that layer.
    /// </summary>
    public virtual void UseColliderFreeLayer(int _colliderFreeLayer)
    {
        colliderFreeLayer = _colliderFreeLayer;
        for (int i = 0; i < cameraColliderData.Length; i++)
            cameraColliderData[i].UseColliderFreeLayer(_colliderFreeLayer);
    }

    /// <summary>
    /// Linear scan using Unity's object equality, true on the first match.
    /// </summary>
    public virtual bool IsCameraInArray(Camera camera, Camera[] array)
    {
        for (int i = 0; i < array.Length; i++)
            if (camera == array[i])
                return true;

        return false;
    }
    public virtual bool IsCameraInArray(kCameraControl camera, kCameraControl[] array)
    {
        for (int i = 0; i < array.Length; i++)
            if (camera == array[i])
                return true;

        return false;
    }

    public virtual void UpdateDebugLines()
    {
        
    }

    /// <summary>
    /// These hooks do nothing here, so the lines PositionPathPoint reports are discarded unless a
    /// subclass overrides them.
    /// </summary>
    public virtual void ResetDebugLines() { }
    public virtual void AddDebugLine(Vector3 from, Vector3 to, Color color) { }
    public virtual void Main() {}
}
