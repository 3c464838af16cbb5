/*
 * Makes a set of renderer objects turn to face a camera each frame. Awake gathers the objects
 * once, either from the whole scene or from this object's children, by name prefix, by tag or by
 * layer mask, and records the distinct layers they sit on. Update or LateUpdate, chosen by
 * updateIn, then calls DoFacing. DoFacing picks a camera whose culling mask shows those layers and
 * rotates each gathered object toward it. Objects created after Awake are never added.
 */
using System;
using Boo.Lang.Runtime;
using RenderSharp;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Accessories/Misc/FacingGlobal")]
public class FacingGlobal : MonoBehaviour
{
    public bool isFacing;

    public bool reverseOrientation;

    public UpdateIn updateIn;

    public bool YAxisOnly;

    public FacingScope scope;

    public FacingCollectBy collectBy;

    public string[] prefixes;

    public string[] tags;

    public LayerMask layers;

    /// <summary>
    /// Filled only in Awake. The same GameObject can appear more than once, for example when its
    /// name matches two prefixes.
    /// </summary>
    private GameObject[] objects;

    private kCameraControl currentCamera;

    /// <summary>
    /// The camera used for facing. It keeps its value between frames, so an earlier choice stays in
    /// use until the current camera shows the gathered layers.
    /// </summary>
    private kCameraControl cam;

    /// <summary>
    /// The distinct layers of the gathered objects, used to test which cameras can see them.
    /// </summary>
    private int[] allLayers;

    public FacingGlobal()
    {
        this.isFacing = true;
        this.updateIn = UpdateIn.Update;
        this.scope = FacingScope.Global;
        this.collectBy = FacingCollectBy.Prefixes;
        this.prefixes = new string[0];
        this.tags = new string[0];
        this.objects = new GameObject[0];
        this.allLayers = new int[0];
    }

    public virtual void Awake()
    {
        int index = 0;
        int rendererIndex = 0;
        Component[] renderers = default(Component[]);
        if (this.scope == FacingScope.Global)
        {
            // Global scope searches every Renderer in the scene; any other scope searches only
            // this object and its children.
            renderers = (Renderer[])UnityEngine.Object.FindObjectsOfType(typeof(Renderer));
        }
        else
        {
            renderers = GetComponentsInChildren(typeof(Renderer));
        }
        rendererIndex = 0;
        int length = renderers.Length;
        while (rendererIndex < length)
        {
            if (this.collectBy == FacingCollectBy.Prefixes)
            {
                index = 0;
                while (index < this.prefixes.Length)
                {
                    // Blank or whitespace-only prefixes are skipped; an empty prefix would
                    // otherwise match every name, because IndexOf returns 0 for it.
                    if (this.prefixes[index].Trim() != String.Empty)
                    {
                        // IndexOf equal to 0 means the name starts with the prefix. "Tree" matches
                        // "Tree_01" but not "BigTree".
                        if (((Renderer)renderers[rendererIndex]).gameObject.name.IndexOf(this.prefixes[index]) == 0)
                        {
                            this.objects =
                                (GameObject[])
                                RuntimeServices.AddArrays(
                                    typeof (GameObject), this.objects,
                                    new GameObject[1] {((Renderer) renderers[rendererIndex]).gameObject});
                        }
                    }
                    index = index + 1;
                }
            }
            else if (this.collectBy == FacingCollectBy.Tags)
            {
                index = 0;
                while (index < this.tags.Length)
                {
                    if (this.tags[index].Trim() != String.Empty)
                    {
                        if (((Renderer)renderers[rendererIndex]).gameObject.CompareTag(this.tags[index]))
                        {
                            this.objects =
                                (GameObject[])
                                RuntimeServices.AddArrays(
                                    typeof (GameObject), this.objects,
                                    new GameObject[1] {((Renderer) renderers[rendererIndex]).gameObject});
                        }
                    }
                    index = index + 1;
                }
            }
            else if (this.collectBy == FacingCollectBy.Layers)
            {
                // Tests the object's layer bit in the mask; the & 31 keeps the shift within 0 to
                // 31. For example, layer 8 gives 1 << 8 = 256, so the object is added only when
                // bit 8 of the mask is set.
                if ((this.layers.value & (1 << (((Renderer)renderers[rendererIndex]).gameObject.layer & 31))) != 0)
                {
                    this.objects =
                        (GameObject[])RuntimeServices.AddArrays(typeof (GameObject), this.objects,
                                                                new GameObject[1] {((Renderer) renderers[rendererIndex]).gameObject});
                }
            }
            rendererIndex = rendererIndex + 1;
        }
        // Builds allLayers without duplicates. Null entries are skipped.
        index = 0;
        while (index < this.objects.Length)
        {
            if (this.objects[index] != null &&
                !k.cameraManager.IsIntInArray(this.objects[index].layer, this.allLayers))
            {
                this.allLayers =
                    (int[])
                    RuntimeServices.AddArrays(typeof (int), this.allLayers,
                                              new int[1] {this.objects[index].layer});
            }
            index = index + 1;
        }
    }

    public virtual void Update()
    {
        if (this.isFacing && this.updateIn == UpdateIn.Update)
        {
            DoFacing();
        }
    }

    public virtual void LateUpdate()
    {
        if (this.isFacing && this.updateIn == UpdateIn.LateUpdate)
        {
            DoFacing();
        }
    }

    private void DoFacing()
    {
        int index = default(int);
        // The current camera is taken when its culling mask shows the gathered layers. Otherwise
        // the earlier cam is kept, or the first matching camera in the list is found.
        currentCamera = kService.cameraManager.GetCurrentCamera();
        if (k.cameraManager.IsLayerOnLayerMask(this.allLayers, currentCamera.GetComponent<Camera>().cullingMask))
        {
            cam = currentCamera;
        }
        if (cam == null)
        {
            index = 0;
            while (index < k.cameraManager.cameras.Length)
            {
                if (
                    k.cameraManager.IsLayerOnLayerMask(this.allLayers,
                                                       k.cameraManager.cameras[index].GetComponent<Camera>().
                                                           cullingMask))
                {
                    cam = k.cameraManager.cameras[index];
                    break;
                }
                index = index + 1;
            }
        }
        if (cam)
        {
            // Only the orthographic branch uses this: Vector3.back, turned by the camera's
            // rotation, points back toward the camera.
            Vector3 lookDirection = (this.reverseOrientation == false) ? Vector3.back : Vector3.forward;
            index = 0;
            while (index < this.objects.Length)
            {
                if (this.YAxisOnly)
                {
                    // The target takes the object's own height, so the object turns only about the
                    // vertical axis.
                    Vector3 target = new Vector3(cam.transform.position.x,
                                                 this.objects[index].transform.position.y,
                                                 cam.transform.position.z);
                    // Reversing mirrors the target through the object (2p - t), so the object
                    // faces away. With the object at (0,0,0) and a target at (0,0,10), it looks at
                    // (0,0,-10).
                    this.objects[index].transform.LookAt(this.reverseOrientation ? 2f * this.objects[index].transform.position - target : target);
                }
                else if (cam.GetComponent<Camera>().orthographic)
                {
                    // With an orthographic camera, each object faces opposite the camera's forward
                    // direction rather than toward its position. This keeps all faces parallel to
                    // the view plane, with up taken from the camera.
                    this.objects[index].transform.LookAt(
                        this.objects[index].transform.position + cam.transform.rotation*lookDirection,
                        cam.transform.rotation*Vector3.up);
                }
                else
                {
                    // A perspective camera makes each object look straight at the camera position,
                    // or at its mirror when reversed. The camera's up vector is used so the
                    // objects do not roll.
                    this.objects[index].transform.LookAt(this.reverseOrientation ? 2f * this.objects[index].transform.position - cam.transform.position : cam.transform.position,
                                                         cam.transform.rotation*Vector3.up);
                }
                index = index + 1;
            }
        }
    }

    public virtual void Main()
    {
    }
}
