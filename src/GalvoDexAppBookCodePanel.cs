/*
 * Redeems a code typed across several input fields. SerialInputFieldController runs on edits: it
 * uppercases each field, trims it to its length and, when forceInputFieldOrder is set, keeps the
 * user filling the fields in order through fieldArrayPosition. ConnectCode checks that every field
 * is complete, then joins them with hyphens. It sends the login token and the key to the
 * redeem_book_code endpoint and maps the returned status to a success toast or a localized error.
 * A user who is still authenticating is sent to the Login panel first. activations counts
 * successful redemptions until ClearPanel resets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
public class GalvoDexAppBookCodePanel : MonoBehaviour {



/// <summary>
/// When true, text typed into a field that lies past fieldArrayPosition is erased, so the fields
/// must be completed from first to last.
/// </summary>
public bool forceInputFieldOrder;

/// <summary>
/// The array order is the order of the key segments that GetKey joins, and each entry's fieldLength
/// is both the required and the maximum length.
/// </summary>
public BookCodeFieldStruct[] fields;

public Text errorText;

/// <summary>
/// Index of the first field not yet completed in order. It only advances when the field at exactly
/// this index reaches its full length, and ClearPanel sets it back to 0.
/// </summary>
int fieldArrayPosition = 0;

/// <summary>
/// Set by the string overload of BookCodePanel and handed to the panel transition once, then
/// emptied so later plain opens do not repeat it.
/// </summary>
string waitingReason;

/// <summary>
/// Number of successful redemptions since the last ClearPanel.
/// </summary>
int activations = 0;



public virtual void CloseBookCode () {
    // The pending app.qr.waitingUrl is dropped only when nothing was redeemed since the last
    // clear. ClearPanel then resets the counter either way.
    if ( activations < 1 )
        app.qr.waitingUrl = "";
    ClearPanel();
}



public virtual void ClearPanel () {
    foreach ( BookCodeFieldStruct thisField in fields ) {
        thisField.field.text = "";
        fieldArrayPosition = 0;
    }
    errorText.gameObject.SetActive( false );

    activations = 0;
}



public virtual void BookCodePanel ( string reason ) {
    waitingReason = reason;
    BookCodePanel();
}



public virtual void BookCodePanel () {
    // While the login state is still authenticating, the code panel is not opened. The Login panel
    // is shown instead and app.qr.callbackAfterLogin is set.
    if ( app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating ) {
        app.panels.PanelTransitionByName( "Login", "book_code_login_needed" );
        app.qr.callbackAfterLogin = true;
    }
    else {
        if ( waitingReason != "" ) {
            app.panels.PanelTransitionByName( "BookCode", true, waitingReason );
            waitingReason = "";
        }
        else
            app.panels.PanelTransitionByName( "BookCode", true );
    }
}



/// <summary>
/// If a URL is pending, it goes to app.qr.ScanQR and is emptied right away so it is not scanned
/// twice. Otherwise the code panel is opened again.
/// </summary>
public virtual void AfterLoginFromBookCode () {
    if ( !string.IsNullOrEmpty( app.qr.waitingUrl ) ) {
        
        StartCoroutine( app.qr.ScanQR( app.qr.waitingUrl ) );
        app.qr.waitingUrl = "";
    }
    else {
        BookCodePanel();
    }
}





public virtual void CallConnectCode () {
    StartCoroutine( ConnectCode() );
}





/// <summary>
/// Does nothing while authenticating. Validation failures show their own error. A download error or
/// an empty body ends the coroutine without any message.
/// </summary>
IEnumerator ConnectCode () {
    if ( app.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating ) {
        if ( ValidateBookCode() ) {
            // Example: fields "ab12" and "cd34" give "AB12-CD34".
            string bookcode = GetKey().ToUpper();

            ParameterObject[] parameters = new ParameterObject[ 0 ];
            parameters = parameters.Concat( new ParameterObject[] { new ParameterObject( "login_token", app.manager.galvodexLoginInfo.loginToken ) } ).ToArray();
            parameters = parameters.Concat( new ParameterObject[] { new ParameterObject( "licence_key", bookcode ) } ).ToArray();

            string url = GalvoDexAppUtils.EscapeURL( app.server.CreateUrl() + "/Mobile/api/redeem_book_code", parameters );
            DownloadStruct response = RenderPlayer.downloadManager.CreateDownload( url );
            yield return StartCoroutine( response.WaitForDownload() );
        
            if ( string.IsNullOrEmpty( response.error ) && !kUtils.StringEmpty( response.text ) ) {
                JsonData responseJSON = JsonMapper.ToObject<JsonData>( kJson.CleanJsonDataString( response.text ) );
                if ( kJson.JsonContainsKey( responseJSON, "status" ) ) {
                    string status = kJson.JsonToString( responseJSON[ "status" ] );
                    Debug.Log( status );
                    // Both success statuses count as a redemption, show a toast for 5 and return
                    // to the previous panel through PanelHistory.
                    if ( status == "succeeded" || status == "succeeded-premium" ) {
                        activations++;
                        Debug.Log( "Siker" );

                        app.utilities.PopToast( "book_code_success", 5 );
                        app.panels.PanelHistory();
                    }
                    else
                        if ( IsGeneralError( status ) ) {
                        Debug.Log( "General" );
                        ShowError( "book_code_error_general" );
                    }
                    else {
                        Debug.Log( "Not General " + "book_code_error_" + status );
                        ShowError( "book_code_error_" + status );
                    }
                }
                else
                    ShowError( "book_code_error_general" );
            }
        }
    }
}



public virtual void ShowError ( string id ) {
    Debug.Log( id );
    // The id is a localization key that app.language resolves for errorText.
    errorText.text = app.language.GetLanguageItem( id, errorText );
    errorText.gameObject.SetActive( true );
}



bool IsGeneralError ( string status ) {
    var statuses = new string[] { "invalid_login", "wrong", "notexistsuser", "databaseerror" };
    return m3DStatic.ArrayContains( statuses, status );
}



/// <summary>
/// Completeness is the only check made here. On failure the error is shown before false is
/// returned.
/// </summary>
bool ValidateBookCode () {
    string error = "";

    if ( CheckForEmptyField() )
        error = "book_code_error_empty";

    if ( error != "" ) {
        ShowError( error );
        return false;
    }
    else {
        return true;
    }
}



/// <summary>
/// Returns true if any field is shorter than its fieldLength. An empty fields array yields false.
/// </summary>
bool CheckForEmptyField () {
    bool noFields = false;
    foreach ( BookCodeFieldStruct thisField in fields ) {
        if ( thisField.field.text == "" || thisField.field.text.Length < thisField.fieldLength )
            noFields = true;
    }
    return noFields;
}



/// <summary>
/// Expects at least one field, because the last segment is read at fields.Length - 1 and is added
/// without a trailing hyphen.
/// </summary>
string GetKey () {
    string returnString = "";

    for ( int i = 0 ; i < fields.Length - 1 ; i++ )
        returnString += fields[ i ].field.text + "-";

    returnString += fields[ fields.Length - 1 ].field.text;
    return returnString;
}


public virtual void SerialInputFieldController ( InputField thisField ) {
    BookCodeFieldStruct thisStructField = GetFieldContainer( thisField );

    if ( thisStructField.field.text.ToUpper() != thisStructField.field.text )
        thisStructField.field.text = thisStructField.field.text.ToUpper();

    // Removes only the final character, so one extra keystroke is undone. For example, with
    // fieldLength 4, "ABCDE" becomes "ABCD".
    if ( thisStructField.field.text.Length > thisStructField.fieldLength )
        thisStructField.field.text = thisStructField.field.text.Substring( 0, thisStructField.field.text.Length - 1 );

    int fieldPosition = GetPositionInArray( thisStructField.field );
    if ( fieldPosition != -1 ) {
        // With order forced, a field after the current position is emptied as soon as it receives
        // text.
        if ( (fieldPosition > fieldArrayPosition) && (thisStructField.field.text.Length > 0) && (forceInputFieldOrder) )
            thisStructField.field.text = "";


        // A field that fills up only advances the position when it is the current one. Refilling
        // an earlier field leaves the position unchanged.
        if ( thisStructField.field.text.Length == thisStructField.fieldLength ) {
            if ( fieldArrayPosition < fields.Length ) {
                if ( GetPositionInArray( thisStructField.field ) == fieldArrayPosition )
                    fieldArrayPosition++;
            }
        }
    }
    else {
        Debug.Log( "A field nincs a tömbben" );
    }
}



/// <summary>
/// Linear search by reference; -1 when the field is not in the array.
/// </summary>
int GetPositionInArray ( InputField thisField ) {
    int thisFieldPositionInArray = -1;

    for ( int i = 0 ; i < fields.Length ; i++ ) {
        if ( thisField == fields[ i ].field ) {
            thisFieldPositionInArray = i;
            break;
        }
    }
    return thisFieldPositionInArray;
}



/// <summary>
/// Same search as GetPositionInArray, returning the struct or null when absent.
/// </summary>
BookCodeFieldStruct GetFieldContainer ( InputField thisField ) {
    BookCodeFieldStruct thisFieldContainer = null;

    for ( int i = 0 ; i < fields.Length ; i++ ) {
        if ( thisField == fields[ i ].field ) {
            thisFieldContainer = fields[ i ];
            break;
        }
    }
    return thisFieldContainer;
}




} // GalvoDexAppBookCodePanel
