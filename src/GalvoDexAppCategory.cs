/*
 * Applies category filters to the project listing. A button passes a category name that is parsed
 * into CatType. ChangeCategory refuses categories that would show nothing and explains why with a
 * toast. Otherwise it updates the manager's filter, switches the view when needed and recolours
 * the category buttons and the header icon. previousCategory and currentCategory carry the
 * selection between calls, and CategoryReset returns both to None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;


using RenderSharp;
using Debug = RenderSharp.Debug;

using m3D;
using m3DStatic = m3D.m3DStatic;
using ICSharpCode.SharpZipLib.Zip;



[Serializable]
public class GalvoDexAppCategory : MonoBehaviour {



/// <summary>
/// Last category applied, or None after CategoryReset. ChangeCategory compares against it to decide
/// which buttons to grey out and whether to switch views.
/// </summary>
public CatType previousCategory;
public CatType currentCategory = CatType.ALL;






public virtual void CallCategoryPicker ( string category ) {
    // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a CatType
    // member.
    CategoryPicker( (CatType)Enum.Parse( typeof(CatType), category ) );
}



public virtual void CategoryPicker ( CatType pickedCategory ) {
    // Ignored while the manager is loading. The category change and the all-panels-out transition
    // run as separate coroutines at the same time.
    if ( !app.manager.IsLoading() ) {
        StartCoroutine( ChangeCategory( pickedCategory ) );
        StartCoroutine( app.panels.PanelTransitionAllOut() );
    }
}



IEnumerator ChangeCategory ( CatType pickedCategory ) {
    UnityEngine.Debug.Log( "<color=#FF0000>" + previousCategory + " -> " + pickedCategory + "</color>" );

    // Picking the active category again does nothing. Picking ALL straight after a reset, while
    // previous is None, is skipped too.
    if ( pickedCategory != previousCategory ) {
        if ( !(pickedCategory == CatType.ALL && previousCategory == CatType.None) ) {
            // Whitespace-only favorites or played lists count as empty. The toast is shown and the
            // selection stays as it was.
            if ( pickedCategory == CatType.FAV && string.IsNullOrEmpty( app.controller.favorites.Trim() ) ) {
                app.utilities.PopToast( "favorites_empty", 5 );
            }
            else if ( pickedCategory == CatType.REC && string.IsNullOrEmpty( app.controller.played.Trim() ) ) {
                app.utilities.PopToast( "recent_empty", 5 );
            }
            else if ( pickedCategory == CatType.OFF && !app.offline.GetHasOfflineDownloads() ) {
                app.utilities.PopToast( "offline_download_category_empty", 5 );
            }
            else {
                if ( previousCategory != CatType.None ) {
                    currentCategory = pickedCategory;

                    // The view is toggled when leaving ALL, or when starting from None while the
                    // big view is active.
                    if ( previousCategory == CatType.ALL || (previousCategory == CatType.None && app.views.activeView.type == ViewType.big) )
                        yield return StartCoroutine( app.views.SetViewToggle() );

                    app.manager.SetCategoryFilter( pickedCategory );

                    if ( previousCategory != pickedCategory ) {
                        SetCategoryUI( true, pickedCategory, true );
                        SetCategoryUI( false, previousCategory );
                    }

                    previousCategory = pickedCategory;
                }
                else if ( previousCategory == CatType.None ) {
                    currentCategory = pickedCategory;

                    if ( previousCategory == CatType.ALL || (previousCategory == CatType.None && app.views.activeView.type == ViewType.big) )
                        yield return StartCoroutine( app.views.SetViewToggle() );

                    app.manager.SetCategoryFilter( pickedCategory );
                    SetCategoryUI( true, pickedCategory, true );
                    previousCategory = pickedCategory;
                }

                // Picking ALL or None undoes the highlight just applied, shows more items and
                // makes sure the big view is active.
                if ( pickedCategory == CatType.ALL || pickedCategory == CatType.None ) {
                    SetCategoryUI( false, pickedCategory, true );
                    app.controller.ShowMore( true );
                    if ( app.views.activeView.type != ViewType.big ) yield return StartCoroutine( app.views.SetViewToggle() );
                }
            }
        }
    }
}



/// <summary>
/// Scrolls to the top and greys both tracked categories. Then only the header icon is set to the
/// ALL sprite in white, and the state returns to None.
/// </summary>
public virtual void CategoryReset () {
    app.header.ScrollToTop();

    if ( previousCategory != CatType.None )
        SetCategoryUI( false, previousCategory, true );
    if ( currentCategory != CatType.None )
        SetCategoryUI( false, currentCategory, true );

    SetCategoryUI( false, CatType.ALL, true, true );

    currentCategory = CatType.None;
    previousCategory = CatType.None;
}



void SetCategoryUI ( bool enabled, CatType category ) {
    SetCategoryUI( enabled, category, false );
}



void SetCategoryUI ( bool enabled, CatType category, bool setMainCategoryIcon ) {
    SetCategoryUI( enabled, category, setMainCategoryIcon, false );
}



/// <summary>
/// Objects are found by name, so CatType.FAV needs children "FAVText" and "FAVImage". With reset
/// true, those are left untouched. The header icon always takes the category's sprite, green when
/// enabled and white otherwise.
/// </summary>
void SetCategoryUI ( bool enabled, CatType category, bool setMainCategoryIcon, bool reset ) {
    if ( !reset ) {
        if ( enabled ) {
            m3DStatic.FindObject( gameObject, category + "Text" ).GetComponent<Text>().color = app.categoryBlue;
            m3DStatic.FindObject( gameObject, category + "Image" ).GetComponent<Image>().color = app.categoryBlue;
        }
        else {
            m3DStatic.FindObject( gameObject, category + "Text" ).GetComponent<Text>().color = app.categoryGrey;
            m3DStatic.FindObject( gameObject, category + "Image" ).GetComponent<Image>().color = app.categoryGrey;
        }
    }

    if ( setMainCategoryIcon ) {
        GameObject categoryIconObject = m3DStatic.FindObject( gameObject, "CategoryIcon" );
        if ( enabled ) {
            categoryIconObject.GetComponent<Image>().sprite = m3DStatic.FindObject( gameObject, category + "Image" ).GetComponent<Image>().sprite;
            categoryIconObject.GetComponent<Image>().color = app.headerGreen;
        }
        else {
            categoryIconObject.GetComponent<Image>().sprite = m3DStatic.FindObject( gameObject, category + "Image" ).GetComponent<Image>().sprite;
            categoryIconObject.GetComponent<Image>().color = app.white;
        }
    }
}




} // GalvoDexAppCategory
