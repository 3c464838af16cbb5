/*
 * Drives a set of PathCurveTransformManagerData children in the editor, each describing a camera
 * move from one camera to another. Each edit-mode Update pushes the ruler size into every entry
 * and updates it. It also handles each entry's one-shot initialize and setup flags by calling
 * Initialize, which builds any missing virtual camera transforms and PathCurve objects and pins
 * their end points to the real cameras and targets. When CameraMovementManager reports a field
 * match, AlignTransform places virtual cameras and four curves are used; otherwise one camera
 * curve and one target curve join the cameras directly.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class PathCurveTransformManager : MonoBehaviour
{
    /// <summary>
    /// Entries managed here; AddCurveData replaces the array with a copy one longer, and each
    /// entry's index is written into its name every edit-mode Update.
    /// </summary>
    public PathCurveTransformManagerData[] curveData;
    /// <summary>
    /// Inspector toggle read in Update: when set, one entry is added and the flag cleared, so it
    /// acts as a one-shot button.
    /// </summary>
    public bool addCurveData;

    /// <summary>
    /// Pushed into every entry through SetRulerUnitSize on each edit-mode Update.
    /// </summary>
    public float rulerUnitSize;

    /// <summary>
    /// Supplies field matching and camera alignment; if empty, UpdateReferences looks one up in the
    /// scene before Initialize queries it.
    /// </summary>
    public CameraMovementManager cameraMovementManager;

    /// <summary>
    /// Prefixes for names of objects Initialize creates, e.g. "virtual_camera" + "_" + camera name
    /// + "_" + "target" for a target transform.
    /// </summary>
    string VIRTUAL_CAMERA_NAME;
    string VIRTUAL_CAMERA_TARGET_NAME;

    public PathCurveTransformManager()
    {
        curveData = new PathCurveTransformManagerData[0];

        rulerUnitSize = 1.0f;

        VIRTUAL_CAMERA_NAME = "virtual_camera";
        VIRTUAL_CAMERA_TARGET_NAME = "target";
    }

    public virtual void Start()
    {
        if (Application.isPlaying) return;
    }

    public virtual void Update()
    {
        // All work runs only while not playing, so nothing here changes the curves during play.
        if (Application.isPlaying) return;

        // Entries are refreshed with the current ruler size before their flags are handled below.
        for (int i = 0; i < curveData.Length; i++)
        {
            curveData[i].SetRulerUnitSize(rulerUnitSize);
            curveData[i].Update();
        }

        int iBoo;
        for (iBoo=0; iBoo<curveData.Length; iBoo++) 
        {
            // initialize calls Initialize with reset, which also spreads interior points evenly
            // and rebuilds the point-pair list; clearing the flag makes it happen once per toggle.
            if (curveData[iBoo].initialize) 
            {
                Initialize(curveData[iBoo], true);
                curveData[iBoo].initialize = false;
            }
    
            // setup only creates missing objects and re-pins curve end points, keeping interior
            // points as they are.
            if (curveData[iBoo].setup) 
            {
                Initialize(curveData[iBoo], false);
                curveData[iBoo].setup = false;
            }

            var curveSpeedStat = curveData[iBoo].GetCurveSpeedStat();

            // The name shows index and speed stat, e.g. entry 2 becomes "2_curveData " followed by
            // the stat; this is rewritten every Update.
            curveData[iBoo].name = ((((iBoo + "_curveData ")) + curveSpeedStat));
        }
        // Handled after the loop, so the new entry is first processed on the next Update.
        if (addCurveData) 
        {
            AddCurveData();
            addCurveData = false;
        }
    }

    public virtual void AddCurveData()
    {
        // Named by the current length, which is the index the new entry takes after the append
        // below.
        GameObject newGameObject = new GameObject(""+curveData.Length+"_curveData");
        // Parented under this manager at local zero, so it starts at the manager's position.
        newGameObject.transform.parent = transform;
        newGameObject.transform.localPosition = Vector3.zero;

        PathCurveTransformManagerData newPathCurveTransformManagerData = (PathCurveTransformManagerData) newGameObject.AddComponent(typeof(PathCurveTransformManagerData));

        // AddArrays returns a new array with the component appended, so curveData is replaced
        // rather than grown in place.
        curveData = (PathCurveTransformManagerData[]) RuntimeServices.AddArrays(typeof(PathCurveTransformManagerData), curveData, new[] { newPathCurveTransformManagerData });
    }

    /// <summary>
    /// Places alignTransform and alignTargetTransform from the field regions matched between the
    /// entry's two cameras. Direction 1 asks for the from-to match and -1 for the to-from match;
    /// any other value leaves fieldMatch at zero. The x and y components are region indices into
    /// fieldCameraData. Each index is bounds-checked, and alignment is skipped unless both regions
    /// yield a transform.
    /// </summary>
    public virtual void AlignTransform(int fieldMatchDirection, PathCurveTransformManagerData curveData, Transform referenceTransform, Transform referenceTargetTransform, Transform alignTransform, Transform alignTargetTransform)
    {
        Vector2 fieldMatch=new Vector2();
        if (fieldMatchDirection == 1) fieldMatch = cameraMovementManager.GetFieldMatch(curveData.fromCamera.name, curveData.toCamera.name);
        if (fieldMatchDirection == -1) fieldMatch = cameraMovementManager.GetFieldMatch(curveData.toCamera.name, curveData.fromCamera.name);

        int fromRegionIndex0 = (int)fieldMatch.x;
        int toRegionIndex0   = (int)fieldMatch.y;

        Transform firstOriginalRegionTransform = null;
        Transform secondOriginalRegionTransform = null;

        if (fromRegionIndex0 > -1 && 
            fromRegionIndex0 < cameraMovementManager.fieldCameraData.Length ) firstOriginalRegionTransform = cameraMovementManager.fieldCameraData[fromRegionIndex0].fieldTransform;
        if (toRegionIndex0 > -1 && 
            toRegionIndex0 < cameraMovementManager.fieldCameraData.Length )  secondOriginalRegionTransform = cameraMovementManager.fieldCameraData[toRegionIndex0].fieldTransform;

        // Unity's implicit bool on a Transform is false for null and for destroyed objects alike.
        if (firstOriginalRegionTransform && secondOriginalRegionTransform)
        {
            cameraMovementManager.AlignCamera(secondOriginalRegionTransform, firstOriginalRegionTransform, referenceTransform, referenceTargetTransform, alignTransform, alignTargetTransform);
        }
    }

    /// <summary>
    /// Builds or refreshes the curves of one entry, and does nothing unless both cameras are set.
    /// Existing virtual transforms and curves are reused, so a repeat call only re-pins end points
    /// unless reset is true. With reset, interior points are interpolated, and in the matched case
    /// the point-pair list is rebuilt.
    /// </summary>
    public virtual void Initialize(PathCurveTransformManagerData curveData, bool reset)
    {
        int i;
        // Point count for newly created curves; the index values set here are overwritten once the
        // curves exist.
        int numberOfPoints = 3;
        int index0 = 0; 
        int index1 = numberOfPoints-1;  
        int index2 = numberOfPoints-1;
        
        
        float p;

        if (curveData.fromCamera && curveData.toCamera) 
        {
            // Ensures cameraMovementManager is found before it is queried below.
            UpdateReferences();

            Vector2 fieldMatch = cameraMovementManager.GetFieldMatch(curveData.fromCamera.name, curveData.toCamera.name);
            // Region indices arrive as float vector components and are truncated to int.
            int fromRegionIndex0 = (int)fieldMatch.x;
            int toRegionIndex0   = (int)fieldMatch.y;

            // Chooses paired virtual curves when the regions match and single curves otherwise;
            // curves from the other branch are left in place.
            if ( cameraMovementManager.FieldMatch(fromRegionIndex0, toRegionIndex0) )
            {
                // Each virtual transform is created only if missing, so repeat calls keep the same
                // objects.
                if (!curveData.fromVirtualCameraTransform)
                {
                    GameObject newcam = new GameObject(VIRTUAL_CAMERA_NAME + "_" + curveData.fromCamera.name);
                    newcam.transform.parent = curveData.transform;
                    curveData.fromVirtualCameraTransform = newcam.transform;
                }
                
                if (!curveData.fromVirtualCameraTargetTransform)
                {
                    GameObject newcam = new GameObject(VIRTUAL_CAMERA_NAME + "_" + curveData.fromCamera.name + "_" + VIRTUAL_CAMERA_TARGET_NAME);
                    newcam.transform.parent = curveData.transform;
                    curveData.fromVirtualCameraTargetTransform = newcam.transform;
                }

                if (!curveData.toVirtualCameraTransform)
                {
                    GameObject newcam = new GameObject(VIRTUAL_CAMERA_NAME + "_" + curveData.toCamera.name);
                    newcam.transform.parent = curveData.transform;
                    curveData.toVirtualCameraTransform = newcam.transform;
                }

                if (!curveData.toVirtualCameraTargetTransform)
                {
                    GameObject newcam = new GameObject(VIRTUAL_CAMERA_NAME + "_" + curveData.toCamera.name + "_" + VIRTUAL_CAMERA_TARGET_NAME);
                    newcam.transform.parent = curveData.transform;
                    curveData.toVirtualCameraTargetTransform = newcam.transform;
                }

                Transform firstOriginalRegionTransform = cameraMovementManager.fieldCameraData[fromRegionIndex0].fieldTransform;
                Transform secondOriginalRegionTransform = cameraMovementManager.fieldCameraData[toRegionIndex0].fieldTransform;
                // The from virtual camera is aligned from the real to camera and its target, and
                // the to virtual camera from the real from camera, so each virtual copy is posed
                // from the opposite side.
                AlignTransform(+1, curveData, curveData.ToCameraTransform(), curveData.ToCameraTarget(), curveData.fromVirtualCameraTransform, curveData.fromVirtualCameraTargetTransform);
                AlignTransform(-1, curveData, curveData.FromCameraTransform(), curveData.FromCameraTarget(), curveData.toVirtualCameraTransform, curveData.toVirtualCameraTargetTransform);

                // New curves are placed at the camera or target they start from; existing curves
                // keep their position.
                if (!curveData.fromCameraPathCurve)
                {
                    curveData.fromCameraPathCurve = GetCameraPathCurve(curveData, "fromCameraCurve", numberOfPoints);
                    curveData.fromCameraPathCurve.transform.position = curveData.FromCameraTransform().position;
                }
               
                if (!curveData.toCameraPathCurve)
                {
                    curveData.toCameraPathCurve = GetCameraPathCurve(curveData, "toCameraCurve", numberOfPoints);
                    curveData.toCameraPathCurve.transform.position = curveData.ToCameraTransform().position;
                }

                if (!curveData.fromTargetPathCurve)
                {
                    curveData.fromTargetPathCurve = GetCameraPathCurve(curveData, "fromTargetCurve", numberOfPoints);
                    curveData.fromTargetPathCurve.transform.position = curveData.FromCameraTarget().position;
                }

                if (!curveData.toTargetPathCurve)
                {
                    curveData.toTargetPathCurve = GetCameraPathCurve(curveData, "toTargetCurve", numberOfPoints);
                    curveData.toTargetPathCurve.transform.position = curveData.ToCameraTarget().position;
                }

                // index1 and index2 come from the from curves and are reused on the to curves, so
                // all four curves need the same number of points.
                index0 = 0;
                index1 = curveData.fromCameraPathCurve.points.Length - 1;
                index2 = curveData.fromTargetPathCurve.points.Length - 1;

                // End points are overwritten on every call. On the from curves, index0 is the real
                // from camera and the last index its virtual copy. On the to curves, index0 is the
                // virtual copy and the last index the real to camera. Target curves get positions
                // only.
                curveData.fromCameraPathCurve.points[index0].transform.position = curveData.FromCameraTransform().position;
                curveData.fromCameraPathCurve.points[index0].transform.rotation = curveData.FromCameraTransform().rotation;
                curveData.fromCameraPathCurve.points[index1].transform.position = curveData.fromVirtualCameraTransform.position;
                curveData.fromCameraPathCurve.points[index1].transform.rotation = curveData.fromVirtualCameraTransform.rotation;

                curveData.toCameraPathCurve.points[index1].transform.position = curveData.ToCameraTransform().position;
                curveData.toCameraPathCurve.points[index1].transform.rotation = curveData.ToCameraTransform().rotation;
                curveData.toCameraPathCurve.points[index0].transform.position = curveData.toVirtualCameraTransform.position;
                curveData.toCameraPathCurve.points[index0].transform.rotation = curveData.toVirtualCameraTransform.rotation;

                curveData.fromTargetPathCurve.points[index0].transform.position = curveData.FromCameraTarget().position;
                curveData.fromTargetPathCurve.points[index2].transform.position = curveData.fromVirtualCameraTargetTransform.position;

                curveData.toTargetPathCurve.points[index2].transform.position = curveData.ToCameraTarget().position;
                curveData.toTargetPathCurve.points[index0].transform.position = curveData.toVirtualCameraTargetTransform.position;

                // Interior points are spread linearly between the two ends. With three points only
                // i = 1 runs and p = 1 / 2 = 0.5, so the middle point lands halfway, with a
                // rotation halfway between the end rotations.
                if (reset)
                {
                    // The loop length comes from the to target curve, and the same index i is used
                    // on all four curves.
                    if (curveData.toTargetPathCurve.points.Length > 2)
                    for (i = 1+0; i < curveData.toTargetPathCurve.points.Length-1; i++)
                    {
                        p = ((i + 0) / (curveData.toTargetPathCurve.points.Length - 1.0f));

                        curveData.fromCameraPathCurve.points[i].transform.position = Vector3.Lerp(curveData.fromCameraPathCurve.points[index0].transform.position, curveData.fromCameraPathCurve.points[index1].transform.position, p);
                        curveData.fromCameraPathCurve.points[i].transform.rotation = Quaternion.Lerp(curveData.fromCameraPathCurve.points[index0].transform.rotation, curveData.fromCameraPathCurve.points[index1].transform.rotation, p);
                        curveData.toCameraPathCurve.points[i].transform.position = Vector3.Lerp(curveData.toCameraPathCurve.points[index0].transform.position, curveData.toCameraPathCurve.points[index1].transform.position, p);
                        curveData.toCameraPathCurve.points[i].transform.rotation = Quaternion.Lerp(curveData.toCameraPathCurve.points[index0].transform.rotation, curveData.toCameraPathCurve.points[index1].transform.rotation, p);

                        curveData.fromTargetPathCurve.points[i].transform.position = Vector3.Lerp(curveData.fromTargetPathCurve.points[index0].transform.position, curveData.fromTargetPathCurve.points[index2].transform.position, p);
                        curveData.toTargetPathCurve.points[i].transform.position = Vector3.Lerp(curveData.toTargetPathCurve.points[index0].transform.position, curveData.toTargetPathCurve.points[index2].transform.position, p);
                    }

                    // Rebuilt from scratch with one pair per point index, linking the four curves'
                    // points at that index with reference None.
                    curveData.pathCurvePointPairs = new PathCurveTransformManagerPointPairData[0];
                    for (i = 0; i < curveData.toTargetPathCurve.points.Length; i++) curveData.pathCurvePointPairs = (PathCurveTransformManagerPointPairData[])RuntimeServices.AddArrays(typeof(PathCurveTransformManagerPointPairData), curveData.pathCurvePointPairs, new[] { new PathCurveTransformManagerPointPairData(PathCurveTransformManagerPointPairReference.None, curveData.fromCameraPathCurve.points[i], curveData.fromTargetPathCurve.points[i], curveData.toCameraPathCurve.points[i], curveData.toTargetPathCurve.points[i]) });
                }
            }
            else
            {
                // Single curves start at the from camera and its target; their last points are
                // pinned to the to camera and target below.
                if (!curveData.singleCameraPathCurve)
                {
                    curveData.singleCameraPathCurve = GetCameraPathCurve(curveData, "singleCameraCurve", numberOfPoints);
                    curveData.singleCameraPathCurve.transform.position = curveData.FromCameraTransform().position;
                }

                if (!curveData.singleTargetPathCurve)
                {
                    curveData.singleTargetPathCurve = GetCameraPathCurve(curveData, "singleTargetCurve", numberOfPoints);
                    curveData.singleTargetPathCurve.transform.position = curveData.FromCameraTarget().position;
                }

                index0 = 0;
                index1 = curveData.singleCameraPathCurve.points.Length - 1;
                index2 = curveData.singleTargetPathCurve.points.Length - 1;

                curveData.singleCameraPathCurve.points[index0].transform.position = curveData.FromCameraTransform().position;
                curveData.singleCameraPathCurve.points[index0].transform.rotation = curveData.FromCameraTransform().rotation;
                curveData.singleTargetPathCurve.points[index0].transform.position = curveData.FromCameraTarget().position;

                curveData.singleCameraPathCurve.points[index1].transform.position = curveData.ToCameraTransform().position;
                curveData.singleCameraPathCurve.points[index1].transform.rotation = curveData.ToCameraTransform().rotation;
                curveData.singleTargetPathCurve.points[index2].transform.position = curveData.ToCameraTarget().position;

                // Only interior points move, e.g. with four points i runs 1 to 2 with p = 1/3 and
                // 2/3; this branch builds no point-pair list.
                if (reset)
                if (curveData.singleCameraPathCurve.points.Length > 2)
                    for (i = 1+0 ; i < curveData.singleCameraPathCurve.points.Length-1; i++)
                    {
                        p = ((i + 0) / (curveData.singleCameraPathCurve.points.Length - 1.0f));

                        curveData.singleCameraPathCurve.points[i].transform.position = Vector3.Lerp(curveData.singleCameraPathCurve.points[index0].transform.position, curveData.singleCameraPathCurve.points[index1].transform.position, p);
                        curveData.singleCameraPathCurve.points[i].transform.rotation = Quaternion.Lerp(curveData.singleCameraPathCurve.points[index0].transform.rotation, curveData.singleCameraPathCurve.points[index1].transform.rotation, p);
                        curveData.singleTargetPathCurve.points[i].transform.position = Vector3.Lerp(curveData.singleTargetPathCurve.points[index0].transform.position, curveData.singleTargetPathCurve.points[index2].transform.position, p);

                    }
            }
        }
    }


    /// <summary>
    /// Adds a child of the entry carrying a new PathCurve with segmentCount 4 and pointCount
    /// AddPoint calls. It starts at this manager's position, and callers move it afterwards.
    /// </summary>
    public virtual PathCurve GetCameraPathCurve(PathCurveTransformManagerData curveData, string name, int pointCount)
    {
        int i;
        GameObject newpath = new GameObject(name);
        newpath.transform.parent = curveData.transform;
        newpath.transform.position = transform.position;
        PathCurve pathCurve = (PathCurve )newpath.AddComponent(typeof(PathCurve));
        pathCurve.segmentCount = 4;
        for (i = 0; i < pointCount; i++) pathCurve.AddPoint();
        return pathCurve;
    }

    public virtual void UpdateReferences()
    {
        // Searches the scene only while the field is empty or destroyed, so a value set in the
        // inspector is kept.
        if (!cameraMovementManager) cameraMovementManager = (CameraMovementManager)FindObjectOfType(typeof(CameraMovementManager));
    }
}
