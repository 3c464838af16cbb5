/*
 * Clicking the object shows the weight for weightTime seconds, then hides it and returns it to the
 * position recorded in Awake. A new click is ignored until weightTime has passed since the last
 * start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PerpetuumMobileHandlerLeonardo : MonoBehaviour
{
	public GameObject weight;
	public float weightTime = 1.0f;
	
	private float startTime = 0;
	private Vector3 weightPosition;
	
	public virtual void Awake()
	{
		if(weight) weightPosition = weight.transform.position;
	}
	
	public virtual void OnMouseDown()
	{
		if(!(Time.time <= startTime + weightTime))
		StartCoroutine(EnableWeight());
	}
	
	public virtual IEnumerator EnableWeight()
	{
		startTime = Time.time;
		
		if(weight) weight.SetActive(true);
		
		yield return new WaitForSeconds(weightTime);
		
		weight.SetActive(false);
		weight.transform.position = weightPosition;
	}
}
