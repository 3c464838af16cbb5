/*
 * Moves this object through waypoints in order, turning toward the current one and stepping at up
 * to speed units per second. Arriving sends OnWaypointReached and advances; after the last
 * waypoint it wraps to the first when looping. Movement stops while any block object is within its
 * distance, and OnBlocked is sent once per blocked stretch. In edit mode, ticking addWaypoint
 * duplicates the last waypoint and renames them all, and gizmos draw the path.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[ExecuteInEditMode]
public class SeekSteer : MonoBehaviour
{
    public float angleThreshold = 130;
    public float angleRotationSpeed = 2.5f;
    public AnimationClip animationStand;
    public AnimationClip animationMove;
    public BlockObjectSpec[] blockObjects = new BlockObjectSpec[0];
    public float delayAtStart = 0;
    public bool faceHeading = true;
    public bool loop = true;
    public float rotationSpeed = 1.5f;
    public float speed = 20;
    public bool addWaypoint = false;
    public Transform[] waypoints = new Transform[0];
    public float waypointMagnitude = 1;

    /// <summary>
    /// Index of the target waypoint. Once it equals the array length, the object either wraps to 0
    /// or stops.
    /// </summary>
    private int currentWaypoint = 0;
    private bool isMoving = true;

    /// <summary>
    /// Index of the blocker IsBlocked found last; -1 until one is found.
    /// </summary>
    private int currentBlockObjectNum = -1;
    /// <summary>
    /// blockedMessage is set when OnBlocked is sent. nextMessageTime adds up moving time and clears
    /// the flag after more than 0.5 s, so a later block sends OnBlocked again.
    /// </summary>
    private bool blockedMessage;
    private float nextMessageTime;

    /// <summary>
    /// Returns a new array one longer with the item appended; callers must reassign it.
    /// </summary>
    private static T[] AddItem<T>(T[] array, T item)
    {
        T[] result = new T[array.Length + 1];
        System.Array.Copy(array, result, array.Length);
        result[array.Length] = item;
        return result;
    }

    public virtual void Start()
    {
        if (Application.isPlaying)
        {
            StartCoroutine(StartPlayMode());
        }
        else
        {
            StartEditMode();
        }
    }

    public virtual void Update()
    {
        if (Application.isPlaying)
            UpdatePlayMode();
        else
            UpdateEditMode();
    }

    public virtual void StartEditMode()
    {
    }

    /// <summary>
    /// Disabling the component stops Update for delayAtStart seconds; with no delay the coroutine
    /// ends at once.
    /// </summary>
    public virtual IEnumerator StartPlayMode()
    {
        if (delayAtStart > 0)
        {
            isMoving = false;
            enabled = false;

            yield return new WaitForSeconds(delayAtStart);

            enabled = true;
            isMoving = true;
        }
    }

    /// <summary>
    /// Only indices below 10 get a leading zero: index 3 becomes wp_03 and index 12 becomes wp_12.
    /// </summary>
    public virtual void SetupWaypoints()
    {
        for (var i = 0; i < waypoints.Length; i++)
        {
            var leadZero = "" + i;

            if (i < 10) leadZero = "0" + leadZero;

            waypoints[i].gameObject.name = "wp_" + leadZero;
        }
    }

    /// <summary>
    /// Clones the last waypoint under the same parent. With at least two, the clone is pushed along
    /// the last segment's direction by twice its local X scale; example: a scale of 0.5 places it 1
    /// unit beyond the last. With none, it only logs.
    /// </summary>
    public virtual void AddWaypoint()
    {
        if (waypoints.Length > 0)
        {
            GameObject newObj = (GameObject) Instantiate(waypoints[waypoints.Length - 1].gameObject);
            newObj.transform.parent = waypoints[waypoints.Length - 1].parent;

            if (waypoints.Length > 1)
                newObj.transform.position = newObj.transform.position + (waypoints[waypoints.Length - 1].position - waypoints[waypoints.Length - 2].position).normalized * newObj.transform.localScale.x * 2;

            waypoints = AddItem(waypoints, newObj.transform);
        }
        else
            Debug.Log("waypoints: minimum 1 pont kell");
    }

    public virtual void UpdateEditMode()
    {
        // Acts as a one-shot inspector button and clears itself after adding.
        if (addWaypoint)
        {
            AddWaypoint();
            SetupWaypoints();
            addWaypoint = false;
        }
    }

    /// <summary>
    /// Waypoints without a renderer and material are skipped. Spheres use the material color at
    /// half alpha and lines at full alpha; when looping, the last waypoint links back to the first.
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        for (var w = 0; w < waypoints.Length; w++)
        {
            if (waypoints[w])
            {
                if (waypoints[w].GetComponent<Renderer>())
                {
                    if (waypoints[w].GetComponent<Renderer>().sharedMaterial)
                    {
                        Gizmos.color = waypoints[w].GetComponent<Renderer>().sharedMaterial.color;
                        Color gizmoColor = Gizmos.color;
                        gizmoColor.a = 0.5f;
                        Gizmos.color = gizmoColor;
                        Gizmos.DrawWireSphere(waypoints[w].position, waypointMagnitude);

                        gizmoColor = Gizmos.color;
                        gizmoColor.a = 1;
                        Gizmos.color = gizmoColor;

                        if (((w + 1) < waypoints.Length) && waypoints[(w + 1)])
                            Gizmos.DrawLine(waypoints[w].position, waypoints[(w + 1)].position);
                        else if (loop)
                            Gizmos.DrawLine(waypoints[w].position, waypoints[0].position);
                    }
                }
            }
        }
    }

    public virtual void UpdatePlayMode()
    {
        // Without block objects, the object is always free to move.
        if (blockObjects.Length > 0)
        {
            isMoving = !IsBlocked();

            if (isMoving == false)
            {
                if (blockedMessage == false)
                {
                    // Uses the index IsBlocked just stored, which points at the blocker.
                    SendMessage("OnBlocked", blockObjects[currentBlockObjectNum].@object, SendMessageOptions.DontRequireReceiver);
                    blockedMessage = true;
                    nextMessageTime = 0;
                }
            }
        }
        else
            isMoving = true;

        if (isMoving == true)
        {
            if (blockedMessage == true && nextMessageTime > 0.5f)
            {
                blockedMessage = false;
                nextMessageTime = 0;
            }
            else
            {
                nextMessageTime += Time.deltaTime;
            }

            Vector3 delta = Vector3.zero;

            if (currentWaypoint < waypoints.Length)
            {
                Vector3 heading = waypoints[currentWaypoint].position;

                Vector3 dir = heading - transform.position;

                if (faceHeading)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(dir, Vector3.up);

                    // Compares against the waypoint's own rotation, not the direction to it. Above
                    // the threshold the turn rate is multiplied: 1.5 × 2.5 gives 3.75.
                    if (Quaternion.Angle(transform.rotation, waypoints[currentWaypoint].rotation) > angleThreshold)
                        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * angleRotationSpeed * rotationSpeed);
                    else
                        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
                }

                // Arriving needs the distance to be within waypointMagnitude. Any speed whose step
                // per frame goes past it can still arrive over later frames, because the step
                // points at the target and never exceeds the distance left.
                if (dir.magnitude < waypointMagnitude)
                {
                    SendMessage("OnWaypointReached", waypoints[currentWaypoint], SendMessageOptions.DontRequireReceiver);
                    currentWaypoint++;
                }
                else
                    delta = dir.normalized * Mathf.Min(Time.deltaTime * speed, dir.magnitude);
            }
            else
            {
                if (loop)
                    currentWaypoint = 0;
                else
                    delta = Vector3.zero;
            }

            if (animationMove)
            {
                if (!object.Equals(GetComponent<Animation>(), GetComponent<Animation>()[animationMove.name]))
                    GetComponent<Animation>().CrossFade(animationMove.name);
            }

            transform.position = transform.position + delta;
        }
        else
        {
            // Each blocked frame resets the timer, so the flag clears only after 0.5 s of
            // continuous movement.
            nextMessageTime = 0;

            if (animationStand)
            {
                if (!object.Equals(GetComponent<Animation>(), GetComponent<Animation>()[animationStand.name]))
                    GetComponent<Animation>().CrossFade(animationStand.name);
            }
        }
    }

    /// <summary>
    /// The first live block object within its distance wins, and a disabled Camera on it does not
    /// block. Example: distance 3 with height ignored and an object at (2, 10, 2) from here gives
    /// about 2.83, so it blocks.
    /// </summary>
    private bool IsBlocked()
    {
        bool v = false;

        for (var b = 0; b < blockObjects.Length; b++)
        {
            if (blockObjects[b].@object)
            {
                Vector3 objectPos = blockObjects[b].@object.position;
                Vector3 myPos = transform.position;

                if (blockObjects[b].ignoreYDistance)
                {
                    objectPos.y = 0;
                    myPos.y = 0;
                }

                // Being exactly at the distance counts as blocked.
                v = !(Vector3.Distance(myPos, objectPos) > blockObjects[b].distance);

                if (blockObjects[b].@object.GetComponent<Camera>() && !blockObjects[b].@object.GetComponent<Camera>().enabled)
                    v = false;

                if (v == true)
                {
                    currentBlockObjectNum = b;
                    break;
                }
            }
        }

        return v;
    }
}
