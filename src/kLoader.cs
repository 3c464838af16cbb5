/*
 * Builds the loader object and registers its camera with the camera manager. It prefers a
 * LoaderObjectManager, found in the scene or added here in Awake, and falls back to instantiating
 * a prefab. Awake must run before Create for the manager path to be taken. DestroyObjects undoes
 * Create by detaching the camera, destroying the object and resetting the created flag and the
 * camera index.
 */
using UnityEngine;
/* Creates the loader object and its camera.
 */

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Objects/Loader")]
public class kLoader : kAsset
{
    [HideInInspector]
    public bool hasCreated;

    private GameObject obj;

    private kCameraControl loaderCamera;

    private int cameraIndex;

    private LoaderObjectManager loaderObjectManager;

    private LoaderObject loaderObject;

    public kLoader()
    {
        // -1 marks that no camera has been registered.
        cameraIndex = -1;
    }

    public override void Awake()
    {
        loaderObjectManager = (LoaderObjectManager)Object.FindObjectOfType(typeof(LoaderObjectManager));
        if (!(bool)loaderObjectManager)
            loaderObjectManager =
                (LoaderObjectManager)gameObject.AddComponent(typeof(LoaderObjectManager));
    }

    public override bool HasCreated()
    {
        return hasCreated;
    }

    public override void Create()
    {
        Transform transform = null;
        if ((bool)loaderObjectManager)
        {
            // The base id of the current skin selects the loader type before the manager builds
            // it.
            if ((bool)k.skinManager)
                loaderObjectManager.SetType(k.skinManager.GetCurrentSkinBaseId());
            loaderObjectManager.Create();
            obj = loaderObjectManager.loaderGameObject;
        }
        else
            obj = (GameObject)Object.Instantiate(Resources.Load(kConstants.LOADER_PREFAB,
                typeof(GameObject)));

        loaderObject = (bool)loaderObjectManager ? loaderObjectManager.loaderObject : null;
        // The camera comes from the manager's LoaderObject when there is one; otherwise it is
        // looked up as a named child of the loader object.
        if ((bool)loaderObject)
        {
            loaderCamera = loaderObject.cameraControl;
        }
        else
        {
            transform = obj.transform.Find(kConstants.LOADER_CAMERA_OBJECT);
            if ((bool)transform)
                loaderCamera = (kCameraControl)transform.gameObject.GetComponent(typeof(kCameraControl));
        }
        if ((bool)obj)
        {
            obj.name = kConstants.LOADER_OBJECT + " (" + gameObject.name + ")";
            kService.temporary.Attach(obj);
        }
        if ((bool)loaderCamera)
            cameraIndex = kService.cameraManager.AttachCamera(loaderCamera);
        // hasCreated becomes true even when no object or camera was found; Exists reports whether
        // both are actually present.
        hasCreated = true;
    }

    public override LoaderObject GetLoaderObject()
    {
        return loaderObject;
    }

    public override void DestroyObjects()
    {
        if ((bool)loaderCamera)
            kService.cameraManager.DetachCamera(loaderCamera);
        if ((bool)obj)
            Object.Destroy(obj);
        obj = null;
        loaderCamera = null;
        hasCreated = false;
        cameraIndex = -1;
    }

    public override bool Exists()
    {
        return (bool)obj && (bool)loaderCamera;
    }

    public override GameObject GetObject()
    {
        return obj;
    }

    public override kCameraControl GetCamera()
    {
        kCameraControl result;
        if ((bool)loaderCamera)
            result = loaderCamera; 
        else
        {
            // When the camera is missing, Create runs again, and the result can still be null if
            // that run finds no camera.
            Create();
            result = loaderCamera;
        }
        return result;
    }

    public override int GetCameraIndex()
    {
        return cameraIndex;
    }

    public override void Main()
    {
    }
}
