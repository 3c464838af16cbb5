/*
 * Moves the object at constant speed from its starting position toward the position endTarget had
 * at Awake and jumps back to the start on arrival, looping. A negative speed runs the loop from
 * end to start, and zero holds still.
 */
using System;
using UnityEngine;

[Serializable]
public class BirdsEyeView : MonoBehaviour
{
    public BirdsEyeView()
    {
        speed = 1.0f;
    }

    public virtual void Awake()
    {
        startPosition = transform.position;
        endPosition = endTarget.position;
        direction = (endPosition - startPosition);
    }

    public virtual void Update()
    {
        if (speed > 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, endPosition, speed * Time.deltaTime);
            // MoveTowards returns the target itself once it is within one step, so this comparison
            // triggers on arrival.
            if (transform.position == endPosition)
                transform.position = startPosition;
        }
        else if (speed < 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, startPosition, -speed * Time.deltaTime);
            if (transform.position == startPosition)
                transform.position = endPosition;
        }
    }

    public Transform endTarget;
    public float speed;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private Vector3 direction;
}
