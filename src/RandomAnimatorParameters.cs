/*
 * Each frame, pushes an integer parameter to the Animator. A coroutine repeatedly picks a new
 * random value in the inclusive min–max range, then waits a random time before the next pick.
 */
using System;
using System.Collections;

using UnityEngine;

using LitJson;

[Serializable]
public class RandomAnimatorParameters : MonoBehaviour
{
    public Animator animator;

    public string parameterName = string.Empty;
    public int parameterValue;

    [Space(10)]
    public int minParameterValue = 0;
    public int maxParameterValue = 1;    
    public float minWaitTime;
    public float maxWaitTime = 1f;

    private bool isWaiting = false;
    
    public virtual IEnumerator GenerateRandomParameter()
    {
        isWaiting = true;
        // Max plus one is needed because integer Random.Range excludes its upper bound; for
        // example, 0 and 1 yield 0 or 1.
        parameterValue = UnityEngine.Random.Range(minParameterValue, maxParameterValue + 1);
        yield return new WaitForSeconds(UnityEngine.Random.Range(minWaitTime, maxWaitTime));
        isWaiting = false;
    }

    public virtual void Update()
    {
        if (animator != null)
            animator.SetInteger(parameterName, parameterValue);

        if (!isWaiting)
            StartCoroutine(GenerateRandomParameter());
    }

    public virtual void OnDisable()
    {
        // Deactivation stops the coroutine, so let the next Update start a new one.
        isWaiting = false;
    }

}
