/*
 * Draws a full-screen GUITexture overlay whose alpha, capped at MAX_ALPHA, dims the view. In
 * Animated mode, changes to the color field, found by comparing it with lastColor, are applied in
 * LateUpdate through SetAlpha. In Scriptable mode, FadeOut or FadeIn sets a start and target alpha
 * that LateUpdate eases toward. LateUpdate also re-centres the overlay and turns it off when it is
 * transparent or its layer is hidden from the current camera. When viewFade is set, a screen
 * capture can become the overlay texture. Awake registers the GameObject with kService.events, and
 * the resize and camera-change handlers keep the overlay fitted to the screen.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using RenderSharp;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Accessories/Misc/FadeScreen")]
[RequireComponent(typeof(GUITexture))]
public class FadeScreen : MonoBehaviour
{
    public Color color;

    public int depth;

    public bool fadingEnabled;

    public bool viewFade;

    public ScreenFadingMethod method;

    public float speed;

    public Camera attachToCamera;

    private ScreenFadingType fadingType;

    private float fromAlpha;

    private float toAlpha;

    private bool isFading;

    private float smoothTime;

    private Color lastColor;

    private bool isViewFading;

    /// <summary>
    /// Upper limit for every alpha set through SetAlpha and the target of FadeOut. The default of
    /// 0.5 means the overlay never goes fully opaque.
    /// </summary>
    private float MAX_ALPHA;

    /// <summary>
    /// Keeps the last screen capture so it can be destroyed when a new one replaces it.
    /// </summary>
    private Texture2D capturedView;

    public FadeScreen()
    {
        this.color = new Color(0f, 0f, 0f, 0f);
        this.depth = 1000;
        this.fadingEnabled = true;
        this.method = ScreenFadingMethod.Animated;
        this.speed = 1f;
        this.fadingType = ScreenFadingType.None;
        this.lastColor = new Color(0f, 0f, 0f, 0f);
        this.MAX_ALPHA = 0.5f;
    }

    public virtual void Awake()
    {
        kService.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false);
        // Starts the GUITexture in the same enabled state as this component.
        GetComponent<GUITexture>().enabled = this.enabled;
        SetAlpha(this.color.a);
        SetTexturePosition();
        AlignToScreen();
    }

    public virtual void LateUpdate()
    {
        // An animated fade that is starting, or changing, with non-zero alpha triggers one screen
        // capture. isViewFading blocks further captures until the colour settles at alpha 0.
        if (this.viewFade && !isViewFading && this.method == ScreenFadingMethod.Animated &&
            this.fadingEnabled && !(this.color.a <= 0) && this.lastColor != this.color)
        {
            this.isViewFading = true;
            StartCoroutine(GetCameraView());
        }
        if (this.lastColor == this.color && this.color.a == 0)
        {
            this.isViewFading = false;
        }
        SetTexturePosition();
        if (this.method == ScreenFadingMethod.Animated && this.lastColor != this.color)
        {
            SetAlpha(this.color.a);
        }
        // Scriptable fade: with speed 1, smoothTime reaches 1 after one second. SmoothStep clamps
        // its input to the range 0 to 1 and eases the start and end.
        if (this.method == ScreenFadingMethod.Scriptable && GetComponent<GUITexture>() && this.isFading)
        {
            this.smoothTime += Time.deltaTime*this.speed;
            var alpha = Mathf.Lerp(this.fromAlpha, this.toAlpha, Mathf.SmoothStep(0f, 1f, this.smoothTime));
            var textureColor = GetComponent<GUITexture>().color;
            Color snappedColor;
            textureColor.a = alpha;
            GetComponent<GUITexture>().color = textureColor;
            // Once within 0.001 of the target, the alpha is snapped to the exact target and the
            // fade state is cleared.
            if (!(Mathf.Abs(GetComponent<GUITexture>().color.a - this.toAlpha) >= 0.001f))
            {
                snappedColor = GetComponent<GUITexture>().color;
                snappedColor.a = this.toAlpha;
                GetComponent<GUITexture>().color = snappedColor;
                this.isFading = false;
                this.fadingType = ScreenFadingType.None;
            }
        }
        var currentCamera = kService.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            var layerVisible = kUtils.IsLayerInLayerMask(gameObject.layer,
                                                 currentCamera.GetComponent<Camera>().cullingMask);
            // Case 0 means the overlay has visible alpha and its layer is shown by the current
            // camera; case 1 means it should be hidden.
            switch ((GetComponent<GUITexture>().color.a >= 0.001f && layerVisible ? 0 : 1))
            {
                case 0:
                    // Nothing needs to change when the overlay is already on and not tied to a
                    // camera.
                    if (GetComponent<GUITexture>().enabled && !attachToCamera)
                    {
                        break;
                    }
                    if (attachToCamera)
                    {
                        // With attachToCamera set, the overlay shows only while that camera is
                        // current.
                        GetComponent<GUITexture>().enabled = attachToCamera == currentCamera.GetComponent<Camera>();
                    }
                    else
                    {
                        GetComponent<GUITexture>().enabled = true;
                    }
                    break;
                case 1:
                    if (GetComponent<GUITexture>().color.a >= 0.001f && layerVisible)
                    {
                        break;
                    }
                    if (GetComponent<GUITexture>().enabled)
                    {
                        GetComponent<GUITexture>().enabled = false;
                    }
                    break;
            }
        }
    }

    public virtual void FadeOut()
    {
        fromAlpha = GetComponent<GUITexture>().color.a;
        // Fading out darkens the view toward MAX_ALPHA. Fading in clears it back to 0.
        toAlpha = MAX_ALPHA;
        smoothTime = 0;
        fadingType = ScreenFadingType.FadeOut;
        isFading = true;
    }

    public virtual void FadeIn()
    {
        fromAlpha = GetComponent<GUITexture>().color.a;
        toAlpha = 0;
        smoothTime = 0;
        fadingType = ScreenFadingType.FadeIn;
        isFading = true;
    }

    public virtual void ResetFading() => SetAlpha(0f);

    public virtual void SetAlpha(float alpha)
    {
        // Clamps to the range 0 to MAX_ALPHA, so 0.8 becomes 0.5. Storing lastColor stops
        // LateUpdate from applying the same colour again, and the reset fields cancel any fade in
        // progress.
        alpha = Mathf.Clamp(alpha, 0f, MAX_ALPHA);
        this.color.a = alpha;
        this.lastColor = color;
        GetComponent<GUITexture>().color = color;
        this.smoothTime = 0;
        this.fadingType = ScreenFadingType.None;
        this.isFading = false;
    }

    private void SetTexturePosition()
    {
        // Puts the texture at the viewport centre (0.5, 0.5). Each Vector3 is read, changed and
        // written back because Transform positions are copied structs. The depth setting goes into
        // the local z.
        const float centre = 0.5f;
        var position = GetComponent<GUITexture>().transform.position;
        Vector3 centredPosition;
        Vector3 localPosition;
        position.x = centre;
        GetComponent<GUITexture>().transform.position = position;
        centredPosition = GetComponent<GUITexture>().transform.position;
        centredPosition.y = 0.5f;
        GetComponent<GUITexture>().transform.position = centredPosition;
        localPosition = GetComponent<GUITexture>().transform.localPosition;
        localPosition.z = this.depth;
        GetComponent<GUITexture>().transform.localPosition = localPosition;
    }

    private void AlignToScreen()
    {
        // Centres a screen-sized pixel inset on that position. For example, a 1920x1080 screen
        // gives (-960, -540, 1920, 1080), which covers the whole screen.
        var insetX = -Screen.width/2f;
        var pixelInset = GetComponent<GUITexture>().pixelInset;
        Rect pixelInset2;
        Rect pixelInset3;
        Rect pixelInset4;
        pixelInset.x = insetX;
        GetComponent<GUITexture>().pixelInset = pixelInset;
        pixelInset2 = GetComponent<GUITexture>().pixelInset;
        pixelInset2.y = -Screen.height/2f;
        GetComponent<GUITexture>().pixelInset = pixelInset2;
        pixelInset3 = GetComponent<GUITexture>().pixelInset;
        pixelInset3.width = Screen.width;
        GetComponent<GUITexture>().pixelInset = pixelInset3;
        pixelInset4 = GetComponent<GUITexture>().pixelInset;
        pixelInset4.height = Screen.height;
        GetComponent<GUITexture>().pixelInset = pixelInset4;
    }

    public virtual void OnEnable()
    {
        GetComponent<GUITexture>().enabled = true;
        AlignToScreen();
    }

    public virtual void OnDisable() => GetComponent<GUITexture>().enabled = false;

    public virtual void OnScreenResize(object[] @params)
    {
        // Re-fits the overlay only when the fourth parameter unboxes to true.
        if (RuntimeServices.UnboxBoolean(@params[3]))
        {
            AlignToScreen();
        }
    }

    public virtual void OnBeforeCameraChange(object[] @params)
    {
        // The second parameter is the camera being switched to. The overlay is re-fitted only if
        // that camera shows the overlay's layer.
        var toCamera = @params[1] as kCameraControl;
        if (toCamera &&
            kUtils.IsLayerInLayerMask(gameObject.layer,
                                      toCamera.GetComponent<Camera>().cullingMask))
        {
            AlignToScreen();
        }
    }

    public virtual IEnumerator GetCameraView()
    {
        // Waits for rendering to finish so ReadPixels copies a complete frame.
        yield return new WaitForEndOfFrame();
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        var tex = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0f, 0f, screenWidth, screenHeight), 0, 0);
        tex.Apply();
        ((GUITexture) gameObject.GetComponent(typeof (GUITexture))).texture = tex;
        // The new texture is assigned before the old capture is destroyed, so the overlay never
        // points at a destroyed texture.
        if (capturedView)
        {
            Destroy(capturedView);
        }
        capturedView = tex;
    }

    public virtual void Main()
    {
    }
}
