/*
 * Shows a spinning, bobbing marker object loaded from a prefab, moves it to requested positions,
 * and hides it either at once or by fading its alpha. Create instantiates the object under the
 * temporary holder and records its original layer, position, scale and alpha; later hides go back
 * to that position, and detaching from a camera goes back to that layer. SetActive only records a
 * request; Update applies it through DoSetActive when it changes. Each frame Update also animates
 * the object, advances any fade and pushes scale and color to the material.
 */
using UnityEngine;
/* Duplicate the Fps Click Arrow from Fps Control Kit
 */

[System.Serializable]
public class FpsClickArrowOriginalsStruct
{
    /// <summary>
    /// Filled by StoreOriginals right after creation; alpha is the color alpha that is restored
    /// each time the arrow is shown.
    /// </summary>
    public float alpha;
    public int layer;
    public Vector3 position;
    public Vector3 scale;
    public FpsClickArrowOriginalsStruct()
    {
        alpha = 1;
        position = Vector3.zero;
        scale = Vector3.zero;
    }
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Objects/FpsClickArrow")]
public class kFpsClickArrow : kAsset
{
    [HideInInspector]
    public bool hasCreated;

    /// <summary>
    /// When true, Update spins the object around world up and bobs it vertically around
    /// currentPosition.
    /// </summary>
    public bool animating;

    public Color color;

    public float fadingSpeed;

    /// <summary>
    /// Written to the material's render queue each time DoSetActive runs.
    /// </summary>
    public int renderQueue;

    /// <summary>
    /// Multiplied by 100 to give degrees per second, so the default 4 turns the arrow 400 degrees
    /// per second.
    /// </summary>
    public float rotationSpeed;

    /// <summary>
    /// Multiplied component-wise with the prefab's original scale on every frame.
    /// </summary>
    public Vector3 scale;

    /// <summary>
    /// Amplitude of the sine bob in world units; verticalSpeed is its angular rate, so at 5 one
    /// full cycle takes about 1.26 seconds (2π/5).
    /// </summary>
    public float verticalDistance;

    public float verticalSpeed;

    private FpsClickArrowOriginalsStruct originals;

    private kCameraControl cameraToAttach;

    private GameObject obj;

    /// <summary>
    /// Base position set by SetPosition; the bob changes only its y.
    /// </summary>
    private Vector3 currentPosition;

    private float fromAlpha;

    private float toAlpha;

    private float smoothTime;

    private float verticalTime;

    private bool isFading;

    private bool setActive;

    /// <summary>
    /// lastSetActive starts true, so a requested false counts as a change on the first Update.
    /// </summary>
    private bool lastSetActive;

    public kFpsClickArrow()
    {
        animating = true;
        // The alpha of this color is the arrow's visible alpha and is recorded as originals.alpha
        // on creation.
        color = new Color(1f, 0.91764706f, 0f, 0.8156863f);
        fadingSpeed = 1f;
        renderQueue = 3005;
        rotationSpeed = 4f;
        scale = new Vector3(10f, 10f, 10f);
        verticalDistance = 1f;
        verticalSpeed = 5f;
        originals = new FpsClickArrowOriginalsStruct();
        currentPosition = Vector3.zero;
        lastSetActive = true;
    }

    public override void Update()
    {
        if ((bool)obj)
        {
            if (animating)
            {
                verticalTime = verticalTime + Time.deltaTime;
                obj.transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed * 100f, Space.World);
                float verticalOffset = currentPosition.y + Mathf.Sin(verticalTime * verticalSpeed) * verticalDistance;
                Vector3 arrowPosition = obj.transform.position;
                arrowPosition.y = verticalOffset;
                obj.transform.position = arrowPosition;
            }
            if (isFading)
            {
                // smoothTime rises from 0 to 1 over 1/fadingSpeed seconds, and SmoothStep eases
                // it; at smoothTime 0.5 the alpha is halfway between fromAlpha and toAlpha.
                smoothTime = smoothTime + Time.deltaTime * fadingSpeed;
                color.a = Mathf.Lerp(fromAlpha, toAlpha, Mathf.SmoothStep(0f, 1f, smoothTime));
                // Once the alpha is within 0.001 of the target, the fade snaps to it, requests
                // hiding and sends the object back to its original position.
                if (!(Mathf.Abs(color.a - toAlpha) >= 0.001f))
                {
                    color.a = toAlpha;
                    isFading = false;
                    SetActive(false);
                    SetPosition(originals.position);
                }
            }
            // Scale and color are reapplied on every frame, so changes made in the inspector take
            // effect while running.
            obj.transform.localScale = Vector3.Scale(originals.scale, scale);
            obj.GetComponent<Renderer>().material.color = color;
        }
        // Visibility is applied here rather than in SetActive, so several requests within one
        // frame collapse into a single DoSetActive call.
        if (setActive != lastSetActive)
        {
            DoSetActive(setActive);
            lastSetActive = setActive;
        }
    }

    public override void Create()
    {
        // hasCreated is set only when instantiation succeeds, so a failed load is tried again on
        // the next call.
        if (!hasCreated)
        {
            obj = (GameObject)Object.Instantiate(Resources.Load(kConstants.FPS_CLICK_ARROW_PREFAB, typeof(GameObject)));
            if ((bool)obj)
            {
                obj.name = kConstants.FPS_CLICK_ARROW_OBJECT + " (" + gameObject.name + ")";
                kService.temporary.Attach(obj);
                StoreOriginals();
                SetActive(false);
                hasCreated = true;
            }
            else
            {
                RenderSharp.Debug.LogError(kLogMessages.ERR_ARROW_CREATE_FAILED, this);
            }
        }
    }

    public override void AttachToCamera(kCameraControl cam)
    {
        // Detaching first puts a previous camera's layer back before the new one is applied.
        DetachFromCamera();
        cameraToAttach = cam;
        if ((bool)cameraToAttach)
        {
            int firstCullingLayer = cameraToAttach.GetFirstCullingLayer();
            // When GetFirstCullingLayer returns -1 or less, the layer of the camera's own object
            // is used instead.
            SetLayer((firstCullingLayer <= -1) ?
                cameraToAttach.gameObject.layer :
				firstCullingLayer);
        }
    }

    public override void DetachFromCamera()
    {
        if ((bool)cameraToAttach)
        {
            SetActive(false);
            SetLayer(originals.layer);
            cameraToAttach = null;
        }
    }

    public override bool IsAttached()
    {
        return cameraToAttach != null;
    }

    public override void SetActive(bool _active)
    {
        setActive = _active;
    }

    /// <summary>
    /// Showing restores originals.alpha and hiding sets alpha to 0; in both cases any running fade
    /// is cancelled.
    /// </summary>
    public override void DoSetActive(bool _active)
    {
        if ((bool)obj)
        {
            obj.SetActive(_active);
            isFading = false;
            smoothTime = 0;
            color.a = (!_active ? 0 : originals.alpha);
            obj.GetComponent<Renderer>().material.renderQueue = renderQueue;
            obj.GetComponent<Renderer>().material.color = color;
        }
    }

    public override void SetLayer(int layer)
    {
        if ((bool)obj)
        {
            obj.layer = layer;
        }
    }

    public override void MoveTo(Vector3 position)
    {
        SetPosition(position);
        // During a fade the visibility request is already true, so SetActive(true) alone would
        // change nothing; calling DoSetActive directly cancels the fade and restores full alpha.
        if (isFading)
        {
            DoSetActive(true);
        }
        SetActive(true);
    }

    public override void Hide(bool withFading)
    {
        // A fade needs the object; without it, or when no fade is asked for, the arrow is hidden
        // at the next Update and returned to its original position.
        if (withFading && (bool)obj)
        {
            // The fade starts from the current alpha, so hiding partway through still eases
            // smoothly.
            fromAlpha = color.a;
            toAlpha = 0;
            smoothTime = 0;
            isFading = true;
        }
        else
        {
            SetActive(false);
            SetPosition(originals.position);
        }
    }

    public override void Hide()
    {
        Hide(false);
    }

    public override bool IsFading()
    {
        return isFading;
    }

    public override GameObject GetObject()
    {
        return obj;
    }

    private void StoreOriginals()
    {
        if ((bool)obj)
        {
            originals.layer = obj.layer;
            originals.position = obj.transform.position;
            originals.scale = obj.transform.localScale;
            originals.alpha = color.a;
        }
    }

    private void SetPosition(Vector3 position)
    {
        // Without the arrow object there is nothing to move.
        if (!(bool)obj)
        {
            return;
        }
        bool oldAnimating = animating;
        animating = false;
        obj.transform.position = position;
        // Reading the position back after assigning it captures the world position that the bob
        // oscillates around.
        currentPosition = obj.transform.position;
        animating = oldAnimating;
        // Resetting the bob phase puts the arrow at its base height, since sin 0 is 0.
        verticalTime = 0;
    }

    public override void Main()
    {
    }
}
