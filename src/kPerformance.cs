/*
 * Scales rendering cost across three levels by rewriting scene-wide state: camera image effects,
 * water modes, light shadows, camera rendering paths, ocean surface layers, shader LOD and the
 * quality setting. Awake records each existing light's shadows, water's mode and camera's
 * rendering path so that Medium and High can restore them. Start forces a first level chosen from
 * shader support, and Update reapplies the level whenever the public level field changes. OnReady
 * applies per-processor limits read from service JSON, then, after a delay, samples average FPS
 * once and may drop High to Medium. Every applied change is reported to k.control and k.events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using RenderSharp;
using Debug = RenderSharp.Debug;

// --- HELPER STRUCTS ---

[Serializable]
public class WebPlayerSettingsStruct
{
}

[Serializable]
public class WindowsExecutableSettingsStruct
{
}

/// <summary>
/// Android tuning values, held by kPlatform.android; the iPhone class below carries the same two
/// fields with the same defaults.
/// </summary>
[Serializable]
public class AndroidSettingsStruct
{
    public float joystickScale = 1f;

    public float textClickDistance = 10f;
}

[Serializable]
public class IPhoneSettingsStruct
{
    public float joystickScale = 1f;

    public float textClickDistance = 10f;
}

// --- CLASSES ---

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Performance")]
public class kPerformance : kAsset
{
    /// <summary>
    /// Each affects flag gates one category in Low, Medium and High; with a flag off, that category
    /// is left as it is, while image effects, shader LOD and the quality level change regardless.
    /// </summary>
    public bool affectsCameras = true;

    public bool affectsFZOceans = true;

    public bool affectsLights = true;

    public bool affectsWaters = true;

    public PerformanceLevel level = PerformanceLevel.High;

    /// <summary>
    /// Frame rate below which the one-time FPS check drops High to Medium; FPSPerformance may use a
    /// lower threshold derived from kGlobals.frameRate instead.
    /// </summary>
    public float lowFPS = kConstants.FPS_LOW_DESKTOP;

    /// <summary>
    /// Seconds FPSPerformance averages over after resetting the counter; with waitBeforeFPSCheck at
    /// 3 and this at 4, the sample covers seconds 3 to 7 after OnReady.
    /// </summary>
    public float waitForAverageFPS = 4f;

    public float waitBeforeFPSCheck = 3f;

    public AndroidPerformanceSettings androidSettings = new AndroidPerformanceSettings();

    private bool fpsPerformanceDone = false;

    /// <summary>
    /// Snapshots are taken once in Awake and keyed by object; objects created later have no entry,
    /// so Medium and High leave them untouched, while Low still overrides them with nothing to
    /// restore.
    /// </summary>
    private Dictionary<Light, PerfomanceLightSettings> originalLightSettings = new Dictionary<Light, PerfomanceLightSettings>();

    private Dictionary<Water, PerfomanceWaterSettings> originalWaterSettings = new Dictionary<Water, PerfomanceWaterSettings>();

    private Dictionary<Camera, PerfomanceCameraSettings> originalCameraSettings = new Dictionary<Camera, PerfomanceCameraSettings>();

    /// <summary>
    /// Ocean roots found in Awake: the parent of each Transform named Surface that has a BaseLayer
    /// child.
    /// </summary>
    private Transform[] FZOceans = new Transform[0];

    /// <summary>
    /// Level last applied; comparing it with level lets Update notice when level is assigned
    /// directly rather than through SetLevel.
    /// </summary>
    private PerformanceLevel lastLevel = PerformanceLevel.High;

    /// <summary>
    /// Set by Preset so that SetLevel applies even when the requested level equals lastLevel;
    /// SetLevel clears it on every call.
    /// </summary>
    private bool forceSetLevel = false;
    private int origAA;

    public override void Awake()
    {
        this.origAA = QualitySettings.antiAliasing;

        this.DontSync();
        this.fpsPerformanceDone = false;
        // The snapshots must come before Preset in Start, or a snapshot taken after Low would
        // record no shadows and Simple water as the originals.
        this.GetOriginalLightSettings();
        this.GetOriginalWaterSettings();
        this.GetOriginalCameraSettings();
        this.GetFZOceans();
        // Matching lastLevel to level keeps Update from applying anything on the first frame; the
        // first application comes from Preset in Start, or none happens if kGlobals.projectStarted
        // is already set.
        this.lastLevel = this.level;
    }

    public override void Start()
    {
        if (!kGlobals.projectStarted)
            this.Preset();
    }

    public override void Update()
    {
        // Polled every frame, so a direct assignment to level takes effect on the next Update.
        if (this.lastLevel != this.level || this.forceSetLevel)
            this.SetLevel(this.level);
    }

    public override PerformanceLevel GetLevel()
    {
        return this.level;
    }

    public override void SetLevel(PerformanceLevel _level)
    {
        // Applies only on a real change or when forced; otherwise only the flag reset and the
        // antialiasing check below run.
        if (_level != this.lastLevel || this.forceSetLevel)
        {
            // Both fields are set before applying so that Update sees no difference and does not
            // reapply on the next frame.
            this.level = _level;
            this.lastLevel = _level;

            switch (_level)
            {
                case PerformanceLevel.Low:
                    this.Low();
                    break;
                case PerformanceLevel.Medium:
                    this.Medium();
                    break;
                case PerformanceLevel.High:
                    this.High();
                    break;
            }

            // Listeners are notified only when a level was actually applied.
            k.control.SetPerformanceLevel(_level, SenderType.Value);
            k.events.DoPerformanceLevelChanged(_level);
        }

        this.forceSetLevel = false;

        // Runs on every call, changed level or not: when the current resolution meets both minimum
        // sizes, antialiasing is turned off; smaller screens keep their current value.
        if  ((Screen.currentResolution.width >= kConstants.PERFORMANCE_AA_DISABLE_MIN_WIDTH)  && (Screen.currentResolution.height >= kConstants.PERFORMANCE_AA_DISABLE_MIN_HEIGHT)) {
            QualitySettings.antiAliasing = 0;
        }
    }

    public override IEnumerator FPSPerformance()
    {
        int maxFPS = kGlobals.frameRate;
        // The flag makes the check one-shot; it is set only after the wait and the decision.
        if (!this.fpsPerformanceDone)
        {
            k.fps.ResetAverageFPS();
            yield return new WaitForSeconds(this.waitForAverageFPS);
            // The threshold is the lower of lowFPS and maxFPS scaled down by FPS_LOW_PERCENT; for
            // example, a percent of 20 gives 0.8, so maxFPS 30 yields 24, which is used when
            // lowFPS is 25, and maxFPS -1 falls back to lowFPS.
            float percentMultiplier = (100f - kConstants.FPS_LOW_PERCENT) * 0.01f;
            if (maxFPS > -1 && (maxFPS * percentMultiplier < this.lowFPS))
            {
                // Only a High level is lowered, and only to Medium; Medium and Low are left alone
                // by this check.
                if ((k.fps.GetAverageFPS() < maxFPS * percentMultiplier) && this.level == PerformanceLevel.High) this.SetLevel(PerformanceLevel.Medium);
            }
            else
            {
                if ((k.fps.GetAverageFPS() < this.lowFPS) && this.level == PerformanceLevel.High) this.SetLevel(PerformanceLevel.Medium);
            }

            // Logs the active quality name only when it contains an underscore, the form of name
            // that Low, Medium and High search for.
            if (QualitySettings.names[QualitySettings.GetQualityLevel()].Contains("_"))
            Debug.Log("Quality settings beállítás: " + QualitySettings.names[QualitySettings.GetQualityLevel()]);

            this.fpsPerformanceDone = true;
        }
    }

    /// <summary>
    /// Only shadow mode is recorded, so restoring a light touches nothing else.
    /// </summary>
    private void GetOriginalLightSettings()
    {
        foreach (Light light in FindObjectsOfType(typeof(Light)))
        {
            PerfomanceLightSettings settings = new PerfomanceLightSettings();
            settings.shadows = light.shadows;

            this.originalLightSettings.Add(light, settings);
        }
    }

    private void GetOriginalWaterSettings()
    {
        foreach (Water water in FindObjectsOfType(typeof(Water)))
        {
            PerfomanceWaterSettings settings = new PerfomanceWaterSettings();
            settings.waterMode = water.m_WaterMode;

            this.originalWaterSettings.Add(water, settings);
        }
    }

    private void GetOriginalCameraSettings()
    {
        foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
        {
            PerfomanceCameraSettings settings = new PerfomanceCameraSettings();
            settings.renderingPath = camera.renderingPath;

            this.originalCameraSettings.Add(camera, settings);
        }
    }

    private void GetFZOceans()
    {
        foreach (Transform i in FindObjectsOfType(typeof(Transform)))
        {
            // Each match is appended by copying into a new array; the parent is stored, so
            // SetFZOceansDetail finds the layers by paths relative to it.
            if ((i.gameObject.name == "Surface") && i.Find("BaseLayer") != null)
                FZOceans = RuntimeServices.AddArrays(typeof(Transform), FZOceans, new Transform[] { i.parent }) as Transform[];

        }
    }

    /// <summary>
    /// Enabling is refused below shader level 20; disabling sets every listed effect found on any
    /// camera to off.
    /// </summary>
    private void SetImageEffectsEnabled(bool _enabled)
    {
        if(_enabled && SystemInfo.graphicsShaderLevel < 20)
        {
            _enabled = false;
        }

        foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
        {
            for (int i = 0; i < kConstants.PERFORMANCE_IMAGE_EFFECTS.Length; i++)
            {
                // PERFORMANCE_IMAGE_EFFECTS holds component type names, looked up by string on
                // each camera; cameras without a given component are skipped.
                MonoBehaviour t = (MonoBehaviour)camera.GetComponent(kConstants.PERFORMANCE_IMAGE_EFFECTS[i]);
                if (t)
                {
                    // SSAO needs shader level 30, so between 20 and 29 it is switched off while
                    // the other effects turn on.
                    if (_enabled && kConstants.PERFORMANCE_IMAGE_EFFECTS[i] == kConstants.PERFORMANCE_SSAO_EFFECT && SystemInfo.graphicsShaderLevel < 30)
                    {
                        t.enabled = false;
                    }
                    else
                    {
                        // PostEffectsBase effects are enabled only when GetOrigEnabled returns
                        // true, so such an effect can stay off even at High.
                        PostEffectsBase pt = t as PostEffectsBase;
                        if (pt == null)
                            t.enabled = _enabled;
                        else
                            t.enabled = _enabled && pt.GetOrigEnabled();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Low turns off ReflectionControl, sets the base material's _DoReflections to 0 and hides the
    /// distort layer; Medium and High apply identical opposite values. Each step first checks that
    /// its object, renderer, material or property exists and skips it otherwise.
    /// </summary>
    private void SetFZOceansDetail(PerformanceLevel _level)
    {
        for (int i = 0; i < FZOceans.Length; i++)
        {
            Transform baseLayer = FZOceans[i].Find("Surface/BaseLayer");
            Transform distortLayer = FZOceans[i].Find("Surface/DistortLayer");

            MonoBehaviour t = null;

            if (baseLayer) t = (MonoBehaviour)baseLayer.GetComponent("ReflectionControl");

            switch (_level)
            {
                case PerformanceLevel.Low:
                    if (t) t.enabled = false;
                    if (baseLayer && baseLayer.GetComponent<Renderer>() && baseLayer.GetComponent<Renderer>().material && baseLayer.GetComponent<Renderer>().material.HasProperty("_DoReflections"))
                        baseLayer.GetComponent<Renderer>().material.SetFloat("_DoReflections", 0);
                    if (distortLayer && distortLayer.GetComponent<Renderer>())
                        distortLayer.GetComponent<Renderer>().enabled = false;
                    break;
                case PerformanceLevel.Medium:
                    if (t) t.enabled = true;
                    if (baseLayer && baseLayer.GetComponent<Renderer>() && baseLayer.GetComponent<Renderer>().material && baseLayer.GetComponent<Renderer>().material.HasProperty("_DoReflections"))
                        baseLayer.GetComponent<Renderer>().material.SetFloat("_DoReflections", 1);
                    if (distortLayer && distortLayer.GetComponent<Renderer>())
                        distortLayer.GetComponent<Renderer>().enabled = true;
                    break;
                case PerformanceLevel.High:
                    if (t) t.enabled = true;
                    if (baseLayer && baseLayer.GetComponent<Renderer>() && baseLayer.GetComponent<Renderer>().material && baseLayer.GetComponent<Renderer>().material.HasProperty("_DoReflections"))
                        baseLayer.GetComponent<Renderer>().material.SetFloat("_DoReflections", 1);
                    if (distortLayer && distortLayer.GetComponent<Renderer>())
                        distortLayer.GetComponent<Renderer>().enabled = true;
                    break;
            }
        }
    }

    private void Low()
    {
        this.SetImageEffectsEnabled(false);

        if (this.affectsWaters)
        {
            foreach (Water water in FindObjectsOfType(typeof(Water)))
            {
                water.m_WaterMode = Water.WaterMode.Simple;
            }
        }

        if (this.affectsLights)
        {
            foreach (Light light in FindObjectsOfType(typeof(Light)))
            {
                light.shadows = LightShadows.None;
            }
        }

        if (this.affectsCameras)
        {
            foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
            {
                // actualRenderingPath is the path the camera really uses; paths ranked above
                // Forward in the enum are dropped to Forward, while VertexLit is kept.
                if (camera.actualRenderingPath > RenderingPath.Forward)
                    camera.renderingPath = RenderingPath.Forward;
            }
        }

        if (this.affectsFZOceans)
            this.SetFZOceansDetail(PerformanceLevel.Low);

        // Shaders with a LOD above 300 fall back to lower subshaders; Medium allows 400 and High
        // 1000.
        Shader.globalMaximumLOD = 300;

        string[] arr = QualitySettings.names;
        bool qualitySet = false;

        if (! string.IsNullOrEmpty(SystemInfo.graphicsDeviceVendor))
        {
            for (int i = 0; i < arr.Length; i++)
            {
                // A quality name matches when, lowercased, it is a prefix of Fast_ plus the GPU
                // vendor; for example, vendor Vendor Inc gives fast_vendor inc, which Fast_Vendor
                // matches. The first match in QualitySettings.names order wins.
                if (arr[i].Contains("_") && ("Fast_" + SystemInfo.graphicsDeviceVendor).ToLower().StartsWith(arr[i].ToLower()))
                {
                    QualitySettings.SetQualityLevel(i);
                    qualitySet = true;
                    break;
                }
            }
        }

        if (!qualitySet)
        {

            // With no vendor match, fixed index 1 is used; Medium falls back to 3 and High to 5,
            // all positions in the project's quality list.
            QualitySettings.SetQualityLevel(1);
        }
        this.DontSync();

    }

    private void Medium()
    {
        this.SetImageEffectsEnabled(false);

        if (this.affectsWaters)
        {
            foreach (Water water in FindObjectsOfType(typeof(Water)))
            {
                // Original modes above Reflective are capped at Reflective, lower ones are
                // restored as recorded, and water without a snapshot is left unchanged.
                if (this.originalWaterSettings.ContainsKey(water) && this.originalWaterSettings[water].waterMode > Water.WaterMode.Reflective)
                    water.m_WaterMode = Water.WaterMode.Reflective;
                else if (this.originalWaterSettings.ContainsKey(water))
                    water.m_WaterMode = this.originalWaterSettings[water].waterMode;
            }
        }

        if (this.affectsLights)
        {
            foreach (Light light in FindObjectsOfType(typeof(Light)))
            {
                // Medium restores original shadows just as High does; the two differ in image
                // effects, water, cameras, shader LOD and quality level.
                if (this.originalLightSettings.ContainsKey(light))
                    light.shadows = this.originalLightSettings[light].shadows;
            }
        }

        if (this.affectsCameras)
        {
            foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
            {
                if (camera.actualRenderingPath > RenderingPath.Forward)
                    camera.renderingPath = RenderingPath.Forward;
            }
        }

        if (this.affectsFZOceans)
            this.SetFZOceansDetail(PerformanceLevel.Medium);

        Shader.globalMaximumLOD = 400;

        string[] arr = QualitySettings.names;
        bool qualitySet = false;

        if (!string.IsNullOrEmpty(SystemInfo.graphicsDeviceVendor))
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].Contains("_") && ("Good_" + SystemInfo.graphicsDeviceVendor).ToLower().StartsWith(arr[i].ToLower()))
                {
                    QualitySettings.SetQualityLevel(i);
                    qualitySet = true;
                    break;
                }
            }
        }

        if (!qualitySet)
        {
            QualitySettings.SetQualityLevel(3);
        }
        this.DontSync();

    }

    private void High()
    {
        this.SetImageEffectsEnabled(true);

        if (this.affectsWaters)
        {
            foreach (Water water in FindObjectsOfType(typeof(Water)))
            {                
                if (this.originalWaterSettings.ContainsKey(water))
                    water.m_WaterMode = this.originalWaterSettings[water].waterMode;
            }
        }

        if (this.affectsLights)
        {
            foreach (Light light in FindObjectsOfType(typeof(Light)))
            {
                if (this.originalLightSettings.ContainsKey(light))
                    light.shadows = this.originalLightSettings[light].shadows;
            }
        }

        if (this.affectsCameras)
        {
            foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
            {
                // High is the only level that restores each camera's recorded rendering path.
                if (this.originalCameraSettings.ContainsKey(camera))
                    camera.renderingPath = this.originalCameraSettings[camera].renderingPath;
            }
        }

        if (this.affectsFZOceans)
            this.SetFZOceansDetail(PerformanceLevel.High);

        Shader.globalMaximumLOD = 1000;

        string[] arr = QualitySettings.names;
        bool qualitySet = false;

        if (!string.IsNullOrEmpty(SystemInfo.graphicsDeviceVendor))
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].Contains("_") && ("Fantastic_" + SystemInfo.graphicsDeviceVendor).ToLower().StartsWith(arr[i].ToLower()))
                {
                    QualitySettings.SetQualityLevel(i);
                    qualitySet = true;
                    break;
                }
            }
        }

        if (!qualitySet)
        {
            QualitySettings.SetQualityLevel(5);
        }
        this.DontSync();
    }

    /// <summary>
    /// Forces the highest level that both the shader level and the configured level allow, compared
    /// by enum value; for example, shader level 25 fails the High test, leaving Medium if level is
    /// at least Medium, otherwise Low.
    /// </summary>
    private void Preset()
    {
        this.forceSetLevel = true;

        if (SystemInfo.graphicsShaderLevel >= 30 && this.level >= PerformanceLevel.High)
        {
            this.SetLevel(PerformanceLevel.High);
        }
        else if (SystemInfo.graphicsShaderLevel >= 20 && this.level >= PerformanceLevel.Medium)
        {
            this.SetLevel(PerformanceLevel.Medium);
        }
        else
        {
            this.SetLevel(PerformanceLevel.Low);
        }
    }

    private void DontSync()
    {
    }

    /// <summary>
    /// Expects performanceLimitation as an object mapping level names to arrays of processor
    /// substrings; for example, Medium: ["X5"] matches processorType CPU X5 2.0GHz. Only Low and
    /// Medium keys act, matching is case-sensitive, and the first match ends the search.
    /// </summary>
    private void CheckHardwareLimitations()
    {
        string processorType = SystemInfo.processorType;
        bool levelDecided = false;

        if (kData.service != null && kJson.JsonContainsKey(kData.service, "performanceLimitation"))
        {
            foreach (KeyValuePair<string, LitJson.JsonData> kp in (IEnumerable)kData.service["performanceLimitation"])
            {
                // An entry that throws is skipped, and the search goes on with the next key.
                try
                {
                    string perfLevel = kp.Key;
                    LitJson.JsonData deviceNames = kp.Value;

                    for (int i = 0; i < deviceNames.Count; i++)
                    {
                        string deviceName = kJson.JsonToString(deviceNames[i]);

                        if (processorType.IndexOf(deviceName) > -1)
                        {
                            switch (perfLevel)
                            {
                                case "Low":
                                    // SetLevel is not forced here, so matching the current level
                                    // changes nothing.
                                    this.SetLevel(PerformanceLevel.Low);
                                    levelDecided = true;
                                    break;
                                case "Medium":
                                    this.SetLevel(PerformanceLevel.Medium);
                                    levelDecided = true;
                                    break;
                            }

                            if (levelDecided) break;
                        }
                    }

                    if (levelDecided) break;
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public virtual IEnumerator OnReady(object[] @params)
    {
        this.CheckHardwareLimitations();
        // The delay means a level set by the hardware check is already in place when FPS sampling
        // starts.
        yield return new WaitForSeconds(this.waitBeforeFPSCheck);
        this.StartCoroutine(this.FPSPerformance());
    }

    public override void Main()
    {
    }
}
