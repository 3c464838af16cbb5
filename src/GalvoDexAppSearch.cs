/*
 * Runs the search bar: it mirrors the input field, starts searches and resets the search state.
 * Search, KeywordSearch and SearchWithoutTransition share a "Search" loading flag on app.manager,
 * so only one can start at a time. Each one sets the flag, resets the category state, switches to
 * list view if needed, tints the search icon and starts app.manager.DoSearch. They clear the flag
 * themselves only when they reject the query text. The reset and cancel methods undo parts of this
 * in different amounts: icon colour, text, the isSearchActive flag, the Finder panel and the
 * category filter.
 */
using NativeEdit;
using RenderSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = RenderSharp.Debug;

[Serializable]
public class GalvoDexAppSearch : MonoBehaviour
{

    public InputField searchInputField;

    public GameObject searchButton;

    public GameObject cancelSearchButton;

    public bool doneWithSearching;

    public string mSearchText;

    private GameObject finderFader;

    /// <summary>
    /// finderFader is assigned only here, so the two transition callbacks need InitFinder to have
    /// run first.
    /// </summary>
    public void InitFinder()
    {
        if (finderFader == null)
        {
            finderFader = m3DStatic.FindObject(gameObject, "FinderFader");
        }

        finderFader.SetActive(true);
    }

    public void TransitionInFinishedFinder()
    {
        var inputField = m3DStatic.FindObject(gameObject, "SearchInputField");
        finderFader.SetActive(true);
    }

    public void TransitionOutFinishedFinder()
    {
        finderFader.SetActive(false);
    }

    public void Start()
    {
        cancelSearchButton.SetActive(false);
    }

    public void Update()
    {
        // mSearchText keeps the last non-empty text; only the reset and cancel methods clear it.
        if (searchInputField.text != string.Empty)
        {
            mSearchText = searchInputField.text;
            cancelSearchButton.SetActive(true);
        }
        else
        {
            cancelSearchButton.SetActive(false);
        }
    }

    /// <summary>
    /// Only the GalvoDex_Ios player mode searches from the Unity input field. Other modes ignore
    /// this event.
    /// </summary>
    public void SearchFromUnityInputField()
    {
        if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios)
        {
            Search();
        }
    }

    public void Search()
    {
        // The text is read once here, so edits made while the coroutine waits do not change the
        // query.
        string searchText = searchInputField.text;
        StartCoroutine_Auto(Search(searchText));
    }

    public IEnumerator Search(string thisSearch)
    {
        if (!app.manager.IsLoading("Search"))
        {
            app.manager.SetLoading("Search");
            // Queries need at least two characters. A one-letter query only releases the loading
            // flag, though searchActive below is still set.
            if (thisSearch != string.Empty && (thisSearch.Length > 1))
            {
                // Free-text searches clear keywordSearchActive; KeywordSearch leaves it as it is.
                app.details.keywordSearchActive = false;
                app.panels.PanelHistory(true);

                // The 0.1 second wait falls between the panel history step and the category reset.
                yield return new WaitForSeconds(0.1f);
                app.category.CategoryReset();
                app.category.currentCategory = CatType.None;
                app.category.previousCategory = CatType.None;

                Debug.Log("Keresés indítása a " + thisSearch + " kulcsszóra.");
                app.controller.isSearchActive = true;

                //Set the list view toggle on view change...
                if (app.views.activeView.type != ViewType.list)
                {
                    // Waiting for the toggle means DoSearch starts only after the list view is in
                    // place.
                    yield return StartCoroutine_Auto(app.views.SetViewToggle());
                }

                //Change the color of the search icon...
                var imageSearch = GameObject.Find("HSearchImage").GetComponent<Image>();
                // The icon is tinted green while a search is active; ResetSearch and
                // HardResetSearch set it back to white.
                imageSearch.color = new Color(0.11765f, 0.83922f, 0.37647f, 1.0f);
                doneWithSearching = true;
                cancelSearchButton.gameObject.SetActive(true);
                // DoSearch is started but not awaited, so this coroutine ends straight after.
                StartCoroutine_Auto(app.manager.DoSearch(thisSearch));
            }
            else
            {
                app.manager.SetLoading(false, "Search");
            }
            app.controller.searchActive = true;
        }
    }

    public IEnumerator KeywordSearch(string searchKeyword)
    {
        if (!app.manager.IsLoading("Search"))
        {
            app.manager.SetLoading("Search");
            // Unlike Search, any non-empty keyword is accepted, including a single character.
            if (!string.IsNullOrEmpty(searchKeyword))
            {
                app.panels.PanelHistory(true);

                yield return new WaitForSeconds(0.1f);
                app.category.CategoryReset();
                app.category.currentCategory = CatType.None;
                app.category.previousCategory = CatType.None;

                app.controller.isSearchActive = true;

                //Set the list view toggle on view change...
                if (app.views.activeView.type != ViewType.list)
                {
                    yield return StartCoroutine_Auto(app.views.SetViewToggle());
                }

                //Change the color of the search icon...
                var imageSearch = GameObject.Find("HSearchImage").GetComponent<Image>();
                imageSearch.color = new Color(0.11765f, 0.83922f, 0.37647f, 1.0f);
                doneWithSearching = true;
                cancelSearchButton.gameObject.SetActive(true);
                StartCoroutine_Auto(app.manager.DoSearch(searchKeyword));
            }
            else
            {
                app.manager.SetLoading(false, "Search");
            }
            app.controller.searchActive = true;
        }
    }

    /// <summary>
    /// Skips the panel history step and the delay, and tints the icon before the view toggle. It
    /// reads the field again for DoSearch after the toggle, so the query is whatever the field
    /// holds at that point. It does not set searchActive.
    /// </summary>
    public IEnumerator SearchWithoutTransition()
    {
        string thisSearch = searchInputField.text;

        if (!app.manager.IsLoading("Search"))
        {
            app.manager.SetLoading("Search");
            if (thisSearch != string.Empty)
            {
                app.details.keywordSearchActive = false;
                app.category.CategoryReset();
                app.category.currentCategory = CatType.None;
                app.category.previousCategory = CatType.None;

                Debug.Log("Keresés indítása a " + thisSearch + " kulcsszóra.");
                app.controller.isSearchActive = true;

                //Change the color of the search icon...
                var imageSearch = GameObject.Find("HSearchImage").GetComponent<Image>();
                imageSearch.color = new Color(0.11765f, 0.83922f, 0.37647f, 1.0f);
                doneWithSearching = true;
                cancelSearchButton.gameObject.SetActive(true);

                //Set the list view toggle on view change...
                if (app.views.activeView.type != ViewType.list)
                {
                    yield return StartCoroutine_Auto(app.views.SetViewToggle());
                }

                StartCoroutine_Auto(app.manager.DoSearch(searchInputField.text));
            }
            else
            {
                app.manager.SetLoading(false, "Search");
            }
        }
    }

    /// <summary>
    /// Leaves the text, icon and cancel button as they are; it only ends the search state and shows
    /// all categories.
    /// </summary>
    public void PageCancelSearch()
    {
        app.controller.isSearchActive = false;
        app.manager.SetCategoryFilter(CatType.ALL);
    }

    public void ResetSearch()
    {
        var imageSearch = GameObject.Find("HSearchImage").GetComponent<Image>();
        imageSearch.color = new Color(1, 1, 1, 1);

        searchInputField.text = string.Empty;
        mSearchText = string.Empty;

        app.controller.isSearchActive = false;
        cancelSearchButton.SetActive(false);
    }

    /// <summary>
    /// Does what ResetSearch does, plus closing an open Finder panel, resetting the category filter
    /// and showing the search button again.
    /// </summary>
    public void HardResetSearch()
    {
        var imageSearch = GameObject.Find("HSearchImage").GetComponent<Image>();
        imageSearch.color = new Color(1, 1, 1, 1);

        app.controller.isSearchActive = false;
        searchInputField.text = string.Empty;
        mSearchText = string.Empty;

        if (app.panels.IsPanelActive("Finder"))
        {
            app.panels.PanelHistory(true);
        }

        app.manager.SetCategoryFilter(CatType.ALL);

        EnableSearch();
    }

    public void EnableSearch()
    {
        searchButton.gameObject.SetActive(true);
        cancelSearchButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The text goes into the field first because SearchWithoutTransition reads its query from
    /// there.
    /// </summary>
    public void LoadFromStateSearch(string searchText)
    {
        searchInputField.text = searchText;
        StartCoroutine_Auto(SearchWithoutTransition());
    }

    public void NoSearchResults()
    {
        app.utilities.PopToast("no_search_results", 1);
    }

    /// <summary>
    /// Clears the field but leaves isSearchActive and the icon colour unchanged.
    /// </summary>
    public void CancelSearch()
    {
        searchInputField.text = string.Empty;
        cancelSearchButton.SetActive(false);
        mSearchText = string.Empty;

        if (app.panels.IsPanelActive("Finder"))
        {
            app.panels.PanelHistory(true);
        }
    }

    public void CancelSearchButton()
    {
        searchInputField.text = string.Empty;
        cancelSearchButton.SetActive(false);
        mSearchText = string.Empty;

        // Also empties the native edit box so it matches the cleared Unity field.
        searchInputField.gameObject.GetComponent<NativeEditBox>().SetTextNative(string.Empty);
    }

}
