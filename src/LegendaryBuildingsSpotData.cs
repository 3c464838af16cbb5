/*
 * Builds the per-spot record for a legendary-buildings view when constructed from a spot
 * transform. The constructor climbs the hierarchy to find the spot's root and name, reuses or
 * creates a matching anchor under the given parent, locates the spot's book object inside the
 * animation hierarchy, and registers a click callback on the spot's collider that sends "DoClick"
 * to the manager's GameObject. The camera orbit state can later be captured through
 * SetCameraOrbitControlStateData.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LegendaryBuildingsSpotData
{
    /// <summary>
    /// Filled by the constructor with the name of the parent of the highest "sugar" node found
    /// while climbing.
    /// </summary>
    [HideInInspector]
    public string name;

    public Transform anchor;

    public Transform root;

    public GameObject bookObject;

    public float distance;

    public float scale;

    public float lerpedScale;

    public Collider collider;

    public ColliderClickHandler colliderClickHandler;

    public Material materialA;

    public Material materialB;

    public CameraOrbitControlStateData cameraOrbitControlStateData;

    public bool setCameraOrbitControlStateData;

    public bool useCameraOrbitControlStateData;

    public kText2D text;

    private GameObject anchorObj;

    private Component[] allChildren;

    private ColliderClickHandlerMessageData colliderClickHandlerMessageData;

    public LegendaryBuildingsSpotData(Transform _transform, Transform spotParent, Animation bookObjectAnimation, LegendaryBuildingsSpotManager manager)
    {
        // Climbing starts at the parent, passes over "arnyek_plane" nodes and stops at the first
        // node named anything other than those or "sugar"; each "sugar" node overwrites root, so
        // with sugar, arnyek_plane, sugar above the spot, root ends at the upper one.
        Transform transform = _transform.parent;
        while (transform != null)
        {
            if (transform.name != "arnyek_plane")
            {
                if (transform.name != "sugar")
                {
                    break;
                }
                root = transform;
                name = transform.parent.name;
            }
            transform = transform.parent;
        }
        anchorObj = GameObject.Find(RuntimeServices.op_Addition(name, "_anchor"));
        Transform childTransform;
        // An existing anchor is reused only when it already sits under spotParent; a same-named
        // object elsewhere leads to a new anchor instead.
        if (anchorObj != null && anchorObj.transform.parent == spotParent)
        {
            anchor = anchorObj.transform;
        }
        else
        {
            anchor = new GameObject(RuntimeServices.op_Addition(name, "_anchor")).transform;
        }
        anchor.transform.position = _transform.position;
        anchor.transform.rotation = _transform.rotation;
        // The pose is copied before reparenting, and SetParent keeps world position by default, so
        // the anchor stays on the spot.
        anchor.transform.SetParent(spotParent);
        if (bookObject == null)
        {
            // Inactive children are included, and if several transforms match, the last one in the
            // returned order wins.
            allChildren = bookObjectAnimation.gameObject.GetComponentsInChildren(typeof(Transform), true);
            int i = 0;
            for (int childCount = allChildren.Length; i < childCount; i++)
            {
                childTransform = (Transform)allChildren[i];
                if (childTransform.name == root.parent.name && childTransform.parent.name == "pivot_rotate")
                {
                    bookObject = childTransform.gameObject;
                }
            }
        }
        collider = (Collider)root.gameObject.GetComponentInChildren(typeof(Collider));
        // Registration is skipped when there is no collider or a handler is already assigned,
        // which keeps a second DoClick entry off an already wired handler.
        if (!(collider != null) || !(colliderClickHandler == null))
        {
            return;
        }
        colliderClickHandler = (ColliderClickHandler)collider.gameObject.GetComponent(typeof(ColliderClickHandler));
        if (colliderClickHandler == null)
        {
            colliderClickHandler = (ColliderClickHandler)collider.gameObject.AddComponent(typeof(ColliderClickHandler));
        }
        colliderClickHandlerMessageData = new ColliderClickHandlerMessageData();
        colliderClickHandlerMessageData.@object = manager.gameObject;
        colliderClickHandlerMessageData.functionName = "DoClick";
        colliderClickHandlerMessageData.gameObjectParameters = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), colliderClickHandlerMessageData.gameObjectParameters, new GameObject[1] { collider.gameObject });
        // The new entry is appended, so click events already on a shared handler are kept.
        colliderClickHandler.onClickEvents = (ColliderClickHandlerMessageData[])RuntimeServices.AddArrays(typeof(ColliderClickHandlerMessageData), colliderClickHandler.onClickEvents, new ColliderClickHandlerMessageData[1] { colliderClickHandlerMessageData });
    }

    public virtual void SetCameraOrbitControlStateData(kCameraOrbit cameraOrbit)
    {
        cameraOrbitControlStateData.Set(cameraOrbit);
    }
}
