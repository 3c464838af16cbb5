/*
 * Switches render groups in step with the phases of an AnimationLayerChange.
 * GroupRenderPhaseStruct holds a time window and the cameras whose names select render groups. In
 * edit mode, the component copies the reference's phase windows once while its own phases are
 * empty, and afterwards only refreshes each phase's label. In play mode, while the reference's
 * animated camera is enabled, the reference maps the clip time to an index into this component's
 * phases. Both arrays must therefore keep the same order and count.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GroupRenderPhaseStruct
{
    [HideInInspector]
    public string name;
    public float startTime;
    public float endTime;
    public kCameraControl[] cameras;

    public GroupRenderPhaseStruct()
    {
        name = string.Empty;
        cameras = new kCameraControl[0];
    }
}

[Serializable]
[ExecuteInEditMode]
public class AnimationGroupRenderChange : MonoBehaviour
{
    public AnimationLayerChange reference;
    public GroupRenderSwitcher groupRenderSwitcher;
    public GroupRenderPhaseStruct[] phases;
    /// <summary>
    /// Starts at -1 so that the first valid phase always triggers a switch.
    /// </summary>
    private int currentPhase;
    [NonSerialized]
    public static string version = "1.0.1";
    private bool cameraEnabled;

    public AnimationGroupRenderChange()
    {
        phases = new GroupRenderPhaseStruct[0];
        currentPhase = -1;
    }

    /// <summary>
    /// For example, 125.7 seconds gives secs 5, padded to "05", and Mathf.Floor(125.7 / 60) = 2, so
    /// the result is "2:05".
    /// </summary>
    public virtual string ConvertToMinutes(float seconds)
    {
        var secs = (int)(seconds % 60);
        string secondString = null;
        if (secs < 10)
            secondString = "0" + secs;
        else
            secondString = secs + string.Empty;
        return Mathf.Floor(seconds / 60) + ":" + secondString;
    }

    /// <summary>
    /// Collects the names of the phase's cameras and hands them to the switcher. The index must be
    /// valid for phases, and with no switcher assigned nothing happens.
    /// </summary>
    public virtual void GroupRenderSwitch(int index)
    {
        string[] renderGroupIndexes;
        kCameraControl[] cameras;
        if (groupRenderSwitcher)
        {
            renderGroupIndexes = new string[0];
            int k;
            k = 0;
            cameras = phases[index].cameras;
            for (k = 0; k < cameras.Length; k++)
            {
                renderGroupIndexes = (string[])RuntimeServices.AddArrays(typeof(string), renderGroupIndexes, new string[] { cameras[k].name });
            }
            groupRenderSwitcher.SwitchRenderer(renderGroupIndexes, true, true);
        }
    }

    public virtual void Update()
    {
        int i, j;
        i = 0;
        j = 0;
        if (Application.isPlaying)
        {
            if (reference && reference.animatedCamera != null && reference.animatedCamera.enabled)
            {
                float currentTime = reference.animations[reference.animations.clip.name].time;
                int phaseIndex = reference.GetPhaseIndex(currentTime);
                // A switch also happens when the camera comes back on in the same phase, because
                // cameraEnabled was cleared while it was off.
                if (phaseIndex > -1 && (phaseIndex != currentPhase || !cameraEnabled))
                {
                    GroupRenderSwitch(phaseIndex);
                    currentPhase = phaseIndex;
                    cameraEnabled = true;
                }
            }
            else
            {
                cameraEnabled = false;
            }
        }
        else
        {
            if (reference)
            {
                // Copies only the time windows and leaves cameras empty for the inspector to fill.
                // Later changes to the reference are not picked up while phases is non-empty.
                if (phases.Length == 0)
                {
                    phases = new GroupRenderPhaseStruct[0];
                    for (i = 0; i < reference.phases.Length; i++)
                    {
                        GroupRenderPhaseStruct groupRenderPhaseStruct = new GroupRenderPhaseStruct();
                        groupRenderPhaseStruct.startTime = reference.phases[i].startTime;
                        groupRenderPhaseStruct.endTime = reference.phases[i].endTime;
                        phases = (GroupRenderPhaseStruct[])RuntimeServices.AddArrays(typeof(GroupRenderPhaseStruct), phases, new GroupRenderPhaseStruct[] { groupRenderPhaseStruct });
                    }
                }
                else
                {
                    for (i = 0; i < phases.Length; i++)
                    {
                        string cameraName = string.Empty;
                        for (j = 0; j < phases[i].cameras.Length; j++)
                        {
                            cameraName = cameraName + " " + phases[i].cameras[j].name;
                        }
                        phases[i].name = ConvertToMinutes(phases[i].startTime) + " - " + ConvertToMinutes(phases[i].endTime) + cameraName;
                    }
                }
            }
        }
    }
}
