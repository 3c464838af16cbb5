/*
 * Keeps two snapshots of the browsing mode, a saved one and a current one, each holding category,
 * search text and view type. Start looks up the controller, search, view and category components
 * and seeds both snapshots. RefreshCurrentState re-reads those live components into the current
 * snapshot, and SaveState with arguments replaces the saved one.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Debug = RenderSharp.Debug;

/*************
 * Class to hold app mode state
 * **************/

[Serializable]
public class State {
    public bool isCategorySelected;
    public string activeCategory;
    public bool isSearchActive;
    public string activeSearch;
    public ViewType activeView;

    private bool initState = false;


    /// <summary>
    /// Snapshot of category, search and view; the second constructor copies each field from another
    /// State.
    /// </summary>
    public State ( bool iCS, string aC, bool iSA, string aS, ViewType aV){
        if(initState){
            return;
        } else {
            activeCategory = "ALL";
            activeSearch = string.Empty;
            initState = true;
        }

        isCategorySelected  = iCS;
        activeCategory      = aC;
        isSearchActive      = iSA;
        activeSearch        = aS;
        activeView          = aV;
    }

    public State ( State otherState){
        if(initState){
            return;
        } else {
            activeCategory = "ALL";
            activeSearch = string.Empty;
            initState = true;
        }

        isCategorySelected      = otherState.isCategorySelected;
        activeCategory          = otherState.activeCategory;
        isSearchActive          = otherState.isSearchActive;
        activeSearch            = otherState.activeSearch;
        activeView              = otherState.activeView;
    }

}

[Serializable]
public class GalvoDexAppState : MonoBehaviour {

    private State savedState;
    private State currentState;

    private GalvoDexAppController appController;
    private GalvoDexAppSearch search;
    private GalvoDexAppViews views;
    private GalvoDexAppCategory category;

    public bool shouldUpdateState = true;

    public virtual void Start ()
    {
        appController   = (GalvoDexAppController) FindObjectOfType(typeof(GalvoDexAppController));
        search          = (GalvoDexAppSearch) FindObjectOfType(typeof(GalvoDexAppSearch));
        views           = (GalvoDexAppViews) FindObjectOfType(typeof(GalvoDexAppViews));
        category        = FindObjectOfType<GalvoDexAppCategory>();

        // The saved snapshot starts with the current category, no search and the big view, and
        // currentState is a separate copy, so later edits to one leave the other untouched.
        savedState      = new State(false, category.currentCategory.ToString(), false, string.Empty, ViewType.big);
        currentState    = new State (savedState);
    }

    public virtual void RefreshCurrentState()
    {
            currentState.activeCategory     = category.currentCategory.ToString();
            // The literal "ALL" category means no category is selected; search counts as active
            // whenever its text is not the empty string.
            if(currentState.activeCategory != "ALL"){
                currentState.isCategorySelected = true;
            } else {
                currentState.isCategorySelected = false;
            }

            currentState.activeView         = views.activeView.type;
            currentState.activeSearch       = search.mSearchText;
            if(search.mSearchText != string.Empty){
                currentState.isSearchActive = true;
            } else {
                currentState.isSearchActive = false;
            }
    }

    public virtual void SaveState(bool iCS, string aC, bool iSA, string aS, ViewType aV)
    {
        Debug.Log("Current State elmentése");
        // Replaces savedState with a new object; currentState is left as it is.
        savedState = new State(iCS, aC, iSA, aS, aV);
    }

    public virtual void SaveState()
    {
    }

    public virtual void SetState()
    {
    }
}
