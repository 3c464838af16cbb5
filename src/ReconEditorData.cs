/*
 * Serializable editor settings: enable and disable flags, a gizmo drawing toggle, gizmo colour,
 * and gizmo sizes.
 */
using System;
using LitJson;

using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class ReconEditorData{
    public bool enable;
    public bool disable;

    public bool drawGizmos;
    public Color gizmoColor = Color.black;

    public float photoGizmoSize = 0.1f;
    public float objectGizmoSize = 1;
}
