/*
 * Forwards pointer clicks on this button to the nearest Puzzle3DGameSelect on itself or an
 * ancestor. Enter, exit and down events are accepted but do nothing. The lookup runs in Awake, in
 * edit mode as well.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
[ExecuteInEditMode]
public class Puzzle3DGameButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerClickHandler
{
	private Puzzle3DGameSelect puzzle3DGameSelect;

	public virtual void Awake()
	{
		if(!puzzle3DGameSelect) UpdatePuzzle3DGameSelect();
	}

	/// <summary>
	/// Walks up the parent chain and stops at the first transform that carries a
	/// Puzzle3DGameSelect; if none is found the field stays null and clicks are ignored.
	/// </summary>
	public virtual void UpdatePuzzle3DGameSelect()
	{
		for(Transform t = transform; t != null && !puzzle3DGameSelect; t = t.parent)
		{
			puzzle3DGameSelect = (Puzzle3DGameSelect) t.gameObject.GetComponent(typeof(Puzzle3DGameSelect));
			
			if(puzzle3DGameSelect) return;
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if(puzzle3DGameSelect != null) puzzle3DGameSelect.ButtonClick(this);
	}

    public virtual void OnPointerDown(PointerEventData eventData)
    {

	}

    public virtual void OnPointerEnter(PointerEventData eventData)
    {

    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {

    }
}
