/*
 * Snaps curve segment points onto colliders by casting a ray through each point along direction.
 * The accepted colliders are collected from colliderParent's hierarchy in Awake and again whenever
 * colliderParent changes. With no colliderParent, every hit within colliderLayerMask counts. Each
 * probe is also drawn as a dashed debug line.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PathCurveProjector : MonoBehaviour
{
    public PathCurveProjector()
    {
        direction = new Vector3(0, -1, 0);
        scale = 1;
        debugColor = Color.red;
        // -1 sets every layer bit, so all layers are hit by default.
        colliderLayerMask = -1;
        colliders = new Collider[] {};
    }

    public virtual void Awake()
    {
        SetupColliders();
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // lastColliderParent starts null, so a parent assigned in the inspector makes the first
        // Update rebuild the list again.
        if (lastColliderParent != colliderParent)
        {
            SetupColliders();
            lastColliderParent = colliderParent;
        }
    }

    public virtual void SetupColliders()
    {
        colliders = new Collider[] {};
        if (colliderParent)
        {
            Component[] colliders = colliderParent.GetComponentsInChildren(typeof(Collider));
            foreach (Collider collider in colliders)
                this.colliders =
                    (Collider[])RuntimeServices.AddArrays(typeof(Collider), this.colliders, new Collider[] {collider});
        }
    }

    /// <summary>
    /// Draws a dashed line over 24 steps, using only the pieces from 2/24–3/24, 4/24–5/24 and so
    /// on, up to 22/24–23/24 of the way from projectFrom.
    /// </summary>
    public virtual void DrawRay(Vector3 projectFrom, Vector3 projectTo)
    {
        int steps = 24;
        Vector3 p1 = new Vector3();
        Vector3 p2 = new Vector3();
        float progress = 0;
        int i;

        for (i = 0; i < steps; i++)
        {
            if (p1 != Vector3.zero)
            {
                if (i % 2 != 0)
                    Debug.DrawLine(p1, p2, debugColor);
            }

            progress = (i + 1.0f) / (steps + 0);
            p1 = p2;
            p2 = Vector3.Lerp(projectFrom, projectTo, progress);
        }
    }

    public virtual Vector3[] ProjectPath(Vector3[] curveSegmentPoints)
    {
        RaycastHit[] hits = null;
        int i;
        int j;
        int k;
        for (i = 0; i < curveSegmentPoints.Length; i++)
        {
            // The probe is centered on the point and is scale long. With direction (0,-1,0), scale
            // 1 and point (0,5,0), it casts from (0,5.5,0) to (0,4.5,0).
            Vector3 from = curveSegmentPoints[i] - direction.normalized * scale * 0.5f;
            Vector3 to = curveSegmentPoints[i] + direction.normalized * scale * 0.5f;
            DrawRay(from, to);
            hits = Physics.RaycastAll(from, to - from, scale, colliderLayerMask.value);
            float distance = Mathf.Infinity;
            int index = -1;
            bool isValid = false;
            float newDistance = 0;
            // Keeps the accepted hit nearest the probe start; a point with no accepted hit is left
            // unchanged.
            for (j = 0; j < hits.Length; j++)
            {
                isValid = false;
                if (hits[j].collider)
                {
                    if (colliders.Length > 0)
                    {
                        for (k = 0; k < colliders.Length; k++)
                            if (colliders[k] == hits[j].collider)
                            {
                                isValid = true;
                                break;
                            }
                    }
                    else
                        isValid = true;

                    if (isValid)
                    {
                        newDistance = Vector3.Distance(hits[j].point, from);
                        if (newDistance < distance)
                        {
                            index = j;
                            distance = newDistance;
                        }
                    }
                }
            }

            if (index > -1)
                curveSegmentPoints[i] = hits[index].point;
        }

        // The input array is modified in place and also returned.
        return curveSegmentPoints;
    }

    public Vector3 direction;
    public float scale;
    public Color debugColor;
    public GameObject colliderParent;
    public LayerMask colliderLayerMask;
    private Collider[] colliders;
    private GameObject lastColliderParent;
}
