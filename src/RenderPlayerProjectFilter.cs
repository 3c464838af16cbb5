/*
 * Draws a sort and filter bar for the project menu at dev GUI menu level 2 and applies it to
 * RenderPlayer.devGUI.menuList. The sort button cycles ASC, DSC and NewLast and rebuilds menuList
 * from menuListOrig. The match button switches between prefix and substring matching. Both choices
 * are saved to PlayerPrefs and restored in Start. Typing, or pressing a character button, changes
 * projectFilter. UpdateFilter then notices the change, rebuilds the offered characters and sets
 * isFiltered on every menu item.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;
using RenderSharp;

[System.Serializable]
public class RenderPlayerProjectFilter : MonoBehaviour
{
	
	private string PROJECT_ORDER_STATE = "RENDERPLAYER_PROJECT_ORDER_STATE";
	/// <summary>
	/// The number of enum values sets where NextProjectOrderState wraps. The message array is
	/// indexed by the enum's int, so its three strings follow the order ASC, DSC, NewLast.
	/// </summary>
	private int projectOrderStateCount = System.Enum.GetValues(typeof(ProjectOrderState)).Length;
	private string[] projectOrderStateMessages = new string[3]{"Rendezés:\nABC", "Rendezés:\nCBA", "Rendezés:\nIdőrendi"};
	private ProjectOrderState projectOrderState = ProjectOrderState.NewLast;
	private string PROJECT_ORDER_FILTER_STARTWITH = "RENDERPLAYER_PROJECT_ORDER_FILTER_STARTWITH";
	/// <summary>
	/// Wrap count for NextProjectFilterMatchMode. The two messages follow the order StartWith,
	/// Contains.
	/// </summary>
	private int projectFilterMatchModeCount = System.Enum.GetValues(typeof(ProjectFilterMatchMode)).Length;
	private string[] projectFilterMatchModeMessages = new string[2]{"Szűrés:\nkezdődik vele:", "Szűrés:\ntartalmazza:"};
	private ProjectFilterMatchMode projectFilterMatchMode = ProjectFilterMatchMode.StartWith;
	private string projectFilter = string.Empty;
	/// <summary>
	/// Filter text that UpdateFilter last handled. A mismatch with projectFilter shows the text has
	/// changed since.
	/// </summary>
	private string projectFilterLast = string.Empty;
	/// <summary>
	/// Characters offered as quick-entry buttons. GetFilterChars rebuilds them.
	/// </summary>
	private string[] projectFilterChars = new string[0];
	
	private int topOffset = 0;
	
	public virtual void Awake()
	{
		RenderPlayer.projectFilter = this;
	}
	
	public virtual void Start()
	{
		LoadProjectOrderAndFilterState();
	}
	
	/// <summary>
	/// Sizes are fractions of leftW: halfW is 0.4 for the three main controls, filterW is 0.1 for a
	/// character button's width, and halfH is 0.13 for the step between character buttons.
	/// </summary>
	public virtual void ProjectFilterGUI( float leftW, float rowH )
	{
		if( RenderPlayer.devGUI.GetMenuLevel() == 2 )
		{
			var halfW = leftW * 0.4f;
			var filterW = leftW * 0.1f;
			var halfH = leftW * 0.13f;
			var filterX = leftW * 0.03f;
			var i = 0;
			var j = 0;
			
			//Rendezési mód.
			if( GUI.Button( new Rect( 0, rowH + topOffset, halfW, rowH ), projectOrderStateMessages[ (int) projectOrderState ] ) )
			{
				// SortProjectList replaces menuList with a fresh copy, so UpdateFilter(false) must
				// come after it to set isFiltered again on the new array.
				NextProjectOrderState();
				SortProjectList();
				StoreProjectOrderAndFilterState();
				UpdateFilter(false);
			}
			
			//Szűrés módja.
			if( GUI.Button( new Rect( halfW, rowH + topOffset, halfW, rowH ), projectFilterMatchModeMessages[ (int) projectFilterMatchMode ] ) )
			{
				NextProjectFilterMatchMode();
				StoreProjectOrderAndFilterState();
				UpdateFilter(false);
			}
			
			//Szűrési mező.
			projectFilter = GUI.TextField( new Rect( halfW * 2, rowH + topOffset, halfW, rowH ), projectFilter );
			
			//Szűrőmező visszatörlése.
			if( projectFilter.Length > 0 )
				if( GUI.Button( new Rect( halfW * 3 + filterX, 0, filterW, rowH ), "<" ) )
					projectFilter = projectFilter.Substring( 0, projectFilter.Length - 1 );
			
			//Szűrőmező törlése.
			if( projectFilter.Length > 0 )
				if( GUI.Button( new Rect( halfW * 3 + halfH + filterX , 0, filterW, rowH ), "X" ) )
					projectFilter = string.Empty;
			
			if( projectFilterChars.Length > 0 )
			{
				j = 0;
				for( i = 0; i < projectFilterChars.Length; i+=1 )
				{
					// A character button that would pass Screen.width is moved to the row below. j
					// is taken from that index, so later buttons sit at slot i - j and start again
					// from the left.
					if( halfW*3 + halfH * 2 + halfH * i + filterX + filterW >= Screen.width ) //Elértük a szélét a kijelzőnek?
					{
						if( j == 0 )
							j = i;
						
						if( GUI.Button( new Rect( halfW*3 + halfH * 2 + halfH * ( i - j ) + filterX, rowH + topOffset, filterW, rowH ), projectFilterChars[i] ) )
							projectFilter = projectFilter + projectFilterChars[i];
					}            
					else
					{
						if( GUI.Button( new Rect( halfW*3 + halfH * 2 + halfH * i + filterX, topOffset, filterW, rowH ), projectFilterChars[i] ) )
							projectFilter = projectFilter + projectFilterChars[i];
					}
				}
			}
			// Called on every GUI pass with true, so work is done only when the filter text has
			// changed.
			UpdateFilter( true );
		}
	}

	public virtual void UpdateFilter( bool onlyFilterChange )
	{
		// Runs at menu level 2 when a full refresh is asked for (onlyFilterChange false), or
		// whenever the text differs from projectFilterLast.
		if( RenderPlayer.devGUI.GetMenuLevel() == 2 && !onlyFilterChange || projectFilterLast != projectFilter )
		{
			projectFilterLast = projectFilter;
			GetFilterChars();
			SetFilterEnabledProjects();
			// A non-empty filter scrolls the project list back to the top.
			if( projectFilter != string.Empty )
				RenderPlayer.devGUI.SetProjectScrollPosition( Vector2.zero );
		}
	}
	
	public virtual void SetProjectFilter(string filter)
	{
		projectFilter = filter;
	}
	
	private void NextProjectOrderState()
	{
		// Steps to the next value and wraps. For example, NewLast (2) + 1 = 3, which reaches the
		// count of 3 and goes back to ASC.
		projectOrderState = (ProjectOrderState) projectOrderState + 1;
		if( (int) projectOrderState >= projectOrderStateCount )
			projectOrderState = ProjectOrderState.ASC;
	}
	
	private void NextProjectFilterMatchMode()
	{
		projectFilterMatchMode = (ProjectFilterMatchMode) projectFilterMatchMode + 1;
		if( (int) projectFilterMatchMode >= projectFilterMatchModeCount )
			projectFilterMatchMode = ProjectFilterMatchMode.StartWith;
	}
	
	private void StoreProjectOrderAndFilterState()
	{
		PlayerPrefs.SetInt( PROJECT_ORDER_STATE, (int) projectOrderState );
		PlayerPrefs.SetInt( PROJECT_ORDER_FILTER_STARTWITH, (int) projectFilterMatchMode );
	}
	
	private void LoadProjectOrderAndFilterState()
	{
		// Both values are saved together, so they are read back only when both keys exist.
		// Otherwise the field defaults stay.
		if( PlayerPrefs.HasKey( PROJECT_ORDER_STATE ) && PlayerPrefs.HasKey( PROJECT_ORDER_FILTER_STARTWITH ) )
		{
			projectOrderState = (ProjectOrderState) PlayerPrefs.GetInt( PROJECT_ORDER_STATE );
			projectFilterMatchMode = (ProjectFilterMatchMode) PlayerPrefs.GetInt( PROJECT_ORDER_FILTER_STARTWITH );
		}
	}
	
	/// <summary>
	/// An empty filter shows every item. Otherwise an item is hidden when its menuText doesn't
	/// start with, or doesn't contain, the filter, depending on the mode.
	/// </summary>
	private void SetFilterEnabledProjects()
	{
		var i = 0;
		for( i = 0; i < RenderPlayer.devGUI.menuList.Length; i++ )
		{
			if( projectFilter == string.Empty )
			{
				RenderPlayer.devGUI.menuList[i].isFiltered = false;
			}
			else 
			{
				if( projectFilterMatchMode == ProjectFilterMatchMode.StartWith )
				{
					RenderPlayer.devGUI.menuList[i].isFiltered = !RenderPlayer.devGUI.menuList[i].menuText.StartsWith( projectFilter );
				}
				else
				{
					RenderPlayer.devGUI.menuList[i].isFiltered = !RenderPlayer.devGUI.menuList[i].menuText.Contains( projectFilter );
				}
			}
		}
	}
	
	private void GetFilterChars()
	{
		var i = 0;
		projectFilterChars = new string[0];
		
		// In StartWith mode, collects the distinct characters that come right after the filter in
		// matching texts. For example, filter "ab" with "abc", "abd" and "ab" gives "c" and "d";
		// "ab" gives nothing because it is not longer than the filter. An empty filter gives the
		// first characters instead.
		if( projectFilterMatchMode == ProjectFilterMatchMode.StartWith )
		{
			for( i = 0; i < RenderPlayer.devGUI.menuList.Length; i++ )
			{
				if( projectFilter != string.Empty && RenderPlayer.devGUI.menuList[i].menuText != string.Empty && RenderPlayer.devGUI.menuList[i].menuText.StartsWith( projectFilter ) && RenderPlayer.devGUI.menuList[i].menuText.Length > projectFilter.Length )
				{
					if( !IsStringInArray( projectFilterChars, RenderPlayer.devGUI.menuList[i].menuText[projectFilter.Length].ToString() ) )
						projectFilterChars = RuntimeServices.AddArrays (
							typeof(string),
							projectFilterChars,
							new string[]{ RenderPlayer.devGUI.menuList[i].menuText[projectFilter.Length].ToString() }
						) as string[];
				}
				else if( projectFilter == string.Empty && RenderPlayer.devGUI.menuList[i].menuText != string.Empty )
				{
					if( !IsStringInArray( projectFilterChars, RenderPlayer.devGUI.menuList[i].menuText[0].ToString() ) )
						projectFilterChars = RuntimeServices.AddArrays (
							typeof(string),
							projectFilterChars,
							new string[]{ RenderPlayer.devGUI.menuList[i].menuText[0].ToString() }
						) as string[];
				}
			}
			
			if( projectFilterChars.Length > 1 )
				Array.Sort( projectFilterChars );
		}
		else if( projectFilterMatchMode == ProjectFilterMatchMode.Contains )
		{
			// In Contains mode, offers each character of kConstants.QUIZ_ABC_LETTERS in lower
			// case.
			for( i = 0; i < kConstants.QUIZ_ABC_LETTERS.get_length(); i++ )
			{
				projectFilterChars = RuntimeServices.AddArrays (
					typeof(string),
					projectFilterChars,
					new string[]{ kConstants.QUIZ_ABC_LETTERS[i].ToString().ToLower() }
				) as string[];
			}
		}
	}
	
	/// <summary>
	/// Linear search with ordinal string equality, used to keep projectFilterChars free of repeats.
	/// </summary>
	private bool IsStringInArray( string[] array, string str )
	{
		var i = 0;
		for( i = 0; i < array.Length; i++ )
			if( array[i] == str )
				return true;
		return false;
	}
	
	public virtual void SortProjectList()
	{
		// Always starts from a copy of menuListOrig. NewLast has no case below, so it keeps that
		// original order.
		RenderPlayer.devGUI.menuList = RenderPlayer.devGUI.menuListOrig.Clone() as LoaderMenuItem[];
		switch( projectOrderState )
		{
			case ProjectOrderState.ASC :
			{
				// Array.Sort without a comparer needs LoaderMenuItem to implement IComparable.
				Array.Sort( RenderPlayer.devGUI.menuList );
			}
			break;
			case ProjectOrderState.DSC :
			{
				Array.Sort( RenderPlayer.devGUI.menuList );
				Array.Reverse( RenderPlayer.devGUI.menuList );
			}
			break;
		}
	}
	
	[System.Serializable]
	private enum ProjectOrderState
	{
		ASC, DSC, NewLast
	}
	
	[System.Serializable]
	private enum ProjectFilterMatchMode
	{
		StartWith, Contains
	}
	
}
