/*
 * Records where a target object has moved as a bounded ring of sampled positions and draws that
 * path with gizmos. Update stores a point whenever the target is more than sampleDistance from the
 * last sample, and OnDrawGizmos links consecutive points.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]

public class MotionDebug : MonoBehaviour
{
    public GameObject @object;
    public Color pathColor = Color.green;
    public float sampleDistance = 0.1f;
    public int maxSegmentCount = 100;
    public bool reset = false;
    
    private Vector3[] positions = new Vector3[0];
    private Vector3 lastPosition;
    private int segmentCount = 0;

    public virtual void Awake()
    {
        Reset();
    }

    public virtual void Reset()
    {
        positions = new Vector3[0];
        segmentCount = 0;
    }

    public virtual void Update()
    {
        if (reset)
        {
            Reset();
            reset = false;
        }
        if (@object && Vector3.Distance(lastPosition, @object.transform.position) > sampleDistance)
        {
            if (positions.Length < maxSegmentCount)
                positions = positions.Concat(new Vector3[] { @object.transform.position }).ToArray();
            else
                positions[segmentCount % maxSegmentCount] = @object.transform.position;
            lastPosition = @object.transform.position;
            segmentCount++;
        }
    }

    public virtual void OnDrawGizmos()
    {
        if (enabled)
        {
            Gizmos.color = pathColor;
            var prevPoint = Vector3.zero;
            // When full, starting from the last element links the array end back to index 0, and
            // the check below drops the link into the oldest point at segmentCount %
            // maxSegmentCount, so newest and oldest are not joined.
            if (positions.Length == maxSegmentCount)
                prevPoint = positions[positions.Length - 1];
            if (positions != null && positions.Length > 0)
            {
                for (int n = 0; n < positions.Length; ++n)
                {
                    // A previous point at exactly the origin counts as no point, so the first
                    // sample draws no incoming line.
                    if (prevPoint != Vector3.zero && segmentCount % maxSegmentCount != n)
                        Gizmos.DrawLine(prevPoint, positions[n]);
                    prevPoint = positions[n];
                }
            }
        }
    }
}
