/*
 * Creates, shows and handles the buttons of the application's window dialogs, such as quit, load
 * failure, related-scene and premium-access prompts. Each dialog is built lazily as a
 * kWindowDialog component on this GameObject the first time its Show method runs. It is then
 * registered with k.windowManager, given localized texts by SetupMessages and appended to
 * windowDialogs. Button clicks come back through ProcessButtonPress, which matches the dialog by
 * reference and starts the follow-up action: quitting, opening a scene, opening a URL or calling
 * back into the host app. Show methods store request state in fields that ProcessButtonPress,
 * ExecuteQueuedSceneStartRequest and OnWindowDialogClosed read later, so a Show call must come
 * before the button handling it prepares.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Boo.Lang.Runtime;
using UnityEngine;
using RenderSharp;

/// <summary>
/// Update, OnControlButtonClick and OnLanguageChanged do nothing until Initialize has set the
/// inherited initialized flag.
/// </summary>
[Serializable]
public class kWindowDialogManager: kAsset {
	
	/// <summary>
	/// Each dialog field stays null until its Show method creates it, so every other method checks
	/// the field before touching the dialog.
	/// </summary>
	private kWindowDialog quitDialog;
	private kWindowDialog loadFailedDialog;
	private kWindowDialog openRelatedDialog;
	private kWindowDialog backToMenu3DDialog;
	private kWindowDialog accessForbiddenDialog;
	private kWindowDialog navigateToMenu3DDialog;
	private kWindowDialog narrationLoadingDialog;
	private kWindowDialog unknownErrorContactDialog;
	
	private kWindowDialog bigScreenDialog;
	private kWindowDialog bigScreenStudentDialog;
	private kWindowDialog bigScreenFreeUserDialog;
	private kWindowDialog bigScreenBookLicenceDialog;
	
	private kWindowDialog galvodexFreeLimitReachedDialog;
	private kWindowDialog galvodexOpenPremiumContentDialog;
	private kWindowDialog galvodexRegisterNewAccountDialog;
	
	/// <summary>
	/// Holds each dialog created so far, in creation order; GetWindowDialog searches it and
	/// HideAllDialogs walks it, so a dialog that was never shown is invisible to both.
	/// </summary>
	private kWindowDialog[] windowDialogs = new kWindowDialog[0];
	
	/// <summary>
	/// Set by ShowNarrationLoadingDialog and used when the narration dialog's Yes button asks to
	/// play without narration.
	/// </summary>
	private kAnimationPlayer narrAnimPlayer;
	
	/// <summary>
	/// Shared by the free-limit and open-premium dialogs; whichever was shown last decides which
	/// URL the Yes button opens on non-mobile player modes.
	/// </summary>
	private string galvodexPremiumAccountUrl = string.Empty;
	
	/// <summary>
	/// Stored by the open-premium and register dialogs and read by ProcessButtonPress and
	/// ExecuteQueuedSceneStartRequest to resume the scene request that prompted the dialog.
	/// </summary>
	private SceneOpenMode premiumOpenMode = SceneOpenMode.Default;
	
	/// <summary>
	/// The original request arguments for the scene open, passed on unchanged when the request is
	/// resumed; for the Related mode element 0 is the RelatedStruct.
	/// </summary>
	private object[] premiumOpenParams;
	
	/// <summary>
	/// Set by ShowOpenRelatedDialog or by an open-premium request whose first parameter is a
	/// RelatedStruct, and cleared after the open-premium dialog is answered.
	/// </summary>
	private RelatedStruct related = null;
	
	private string relatedStartButton = string.Empty;
	
	private object[] menu3dParams = new object[0];
	
	/// <summary>
	/// Set to true when the register dialog opens and to false only when that dialog is closed;
	/// while true, each regain of application focus replays the queued scene request.
	/// </summary>
	private bool waitForFocusRegisterDialog = false;
	
	/// <summary>
	/// Substituted into the open-premium message by SetupMessages; it must be assigned before
	/// SetupMessages runs.
	/// </summary>
	private int galvodexApiRemainingSceneNumber;
	
	/// <summary>
	/// Substituted into the free-limit message by SetupMessages, so it too must be assigned first.
	/// </summary>
	private string galvodexApiRemainingResetDate = string.Empty;
	
	
	public override void Initialize() {
		initialized = true;
	}
	
	/// <summary>
	/// Polls once per frame; after initialization, each Escape press starts a new quit-request
	/// coroutine on the service, so repeated presses start repeated requests.
	/// </summary>
	public override void Update() {
		
		if (initialized) {
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				
				StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.EscapeKeyCode));
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Linear search by window id that returns the first match, or null when no created dialog has
	/// that id, including dialogs whose Show method has not run yet.
	/// </summary>
	public override kWindowDialog GetWindowDialog(string _windowId) {
		
		for (int i = 0; i < windowDialogs.Length; i++) {
			
			if (kUtils.StringsEqual(_windowId, windowDialogs[i].windowId)) {
				
				return windowDialogs[i];
				
			}
			
		}
		
		return null;
		
	}
	
	/// <summary>
	/// Convenience overload that passes an empty lexikon id.
	/// </summary>
	public override void ShowGalvodexFreeLimitReachedDialog(string _limitResetDate, string _premiumUrl) {
		
		ShowGalvodexFreeLimitReachedDialog(_limitResetDate, _premiumUrl, string.Empty);
		
	}
	
	/// <summary>
	/// The lexikon id is applied only when the dialog is first created; later calls update the URL
	/// and reset date but keep the first id.
	/// </summary>
	public override void ShowGalvodexFreeLimitReachedDialog(string _limitResetDate, string _premiumUrl, string lexikonId) {
		
		// Unity's bool conversion of an Object is false when the reference is null or the
		// component has been destroyed, so a destroyed dialog is rebuilt here.
		if (!galvodexFreeLimitReachedDialog) {
			
			galvodexFreeLimitReachedDialog = gameObject.AddComponent <kWindowDialog>();
			galvodexFreeLimitReachedDialog.windowId = kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED;
			galvodexFreeLimitReachedDialog.SetMinWidth(350);
			galvodexFreeLimitReachedDialog.SetClosable(true);
			galvodexFreeLimitReachedDialog.SetLexikonId(lexikonId);
			k.windowManager.AddWindow(galvodexFreeLimitReachedDialog);
			
			// The URL and date are stored before SetupMessages because it replaces the reset-date
			// placeholder using the field's current value.
			galvodexPremiumAccountUrl = _premiumUrl;
			galvodexApiRemainingResetDate = _limitResetDate;
			SetupMessages(kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED, galvodexFreeLimitReachedDialog);
			
			// AddArrays returns a new array holding the old entries plus the new dialog, so the
			// field is reassigned rather than modified in place.
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { galvodexFreeLimitReachedDialog });
			
		} else {
			
			// An existing dialog gets its message rebuilt so that the new reset date replaces the
			// placeholder in freshly loaded text.
			galvodexPremiumAccountUrl = _premiumUrl;
			galvodexApiRemainingResetDate = _limitResetDate;
			SetupMessages(kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED, galvodexFreeLimitReachedDialog);
			
		}
		
		// ShowDialog is skipped while the component is enabled, so a second call only refreshes
		// texts and state on an already open dialog.
		if (!galvodexFreeLimitReachedDialog.enabled) {
			
			galvodexFreeLimitReachedDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowGalvodexOpenPremiumContentDialog(object[] _params, int _remaining, string _premiumUrl, SceneOpenMode _openMode) {
		
		ShowGalvodexOpenPremiumContentDialog(_params, _remaining, _premiumUrl, _openMode, string.Empty);
		
	}
	
	/// <summary>
	/// As with the free-limit dialog, the lexikon id is set only at creation, while URL and
	/// remaining count are refreshed on every call before SetupMessages substitutes the count.
	/// </summary>
	public override void ShowGalvodexOpenPremiumContentDialog(object[] _params, int _remaining, string _premiumUrl, SceneOpenMode _openMode, string lexikonId) {
		
		if (!galvodexOpenPremiumContentDialog) {
			
			galvodexOpenPremiumContentDialog = gameObject.AddComponent <kWindowDialog>();
			galvodexOpenPremiumContentDialog.windowId = kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM;
			galvodexOpenPremiumContentDialog.SetMinWidth(350);
			galvodexOpenPremiumContentDialog.SetClosable(true);
			galvodexOpenPremiumContentDialog.SetLexikonId(lexikonId);
			k.windowManager.AddWindow(galvodexOpenPremiumContentDialog);
			
			galvodexPremiumAccountUrl = _premiumUrl;
			galvodexApiRemainingSceneNumber = _remaining;
			SetupMessages(kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM, galvodexOpenPremiumContentDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { galvodexOpenPremiumContentDialog });
			
		} else {
			
			galvodexPremiumAccountUrl = _premiumUrl;
			galvodexApiRemainingSceneNumber = _remaining;
			SetupMessages(kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM, galvodexOpenPremiumContentDialog);
			
		}
		
		// Stored so that the No button in ProcessButtonPress can continue opening the scene in the
		// same mode without premium access.
		premiumOpenMode = _openMode;
		premiumOpenParams = _params;
		
		// _params must have at least one element; when element 0 is a RelatedStruct the request
		// came from a related-scene link, otherwise the parameters are kept as menu parameters and
		// any old start button is cleared.
		if (!RuntimeServices.EqualityOperator(_params[0] as RelatedStruct, null)) {
			
			related = (_params[0] as RelatedStruct);
			menu3dParams = new object[0];
			
		} else {
			
			related = null;
			menu3dParams = _params;
			relatedStartButton = string.Empty;
			
		}
		
		if (!galvodexOpenPremiumContentDialog.enabled) {
			
			galvodexOpenPremiumContentDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowGalvodexRegisterNewAccountDialog(object[] _params, SceneOpenMode _openMode) {
		
		ShowGalvodexRegisterNewAccountDialog(_params, _openMode, string.Empty);
		
	}
	
	/// <summary>
	/// Unlike the other premium dialogs, an existing register dialog's texts are not rebuilt here,
	/// only the open mode and parameters are replaced.
	/// </summary>
	public override void ShowGalvodexRegisterNewAccountDialog(object[] _params, SceneOpenMode _openMode, string lexikonId) {
		
		if (!galvodexRegisterNewAccountDialog) {
			
			galvodexRegisterNewAccountDialog = gameObject.AddComponent <kWindowDialog>();
			galvodexRegisterNewAccountDialog.windowId = kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT;
			galvodexRegisterNewAccountDialog.SetMinWidth(350);
			galvodexRegisterNewAccountDialog.SetClosable(true);
			galvodexRegisterNewAccountDialog.SetLexikonId(lexikonId);
			k.windowManager.AddWindow(galvodexRegisterNewAccountDialog);
			
			SetupMessages(kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT, galvodexRegisterNewAccountDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { galvodexRegisterNewAccountDialog });
			
		}
		
		premiumOpenMode = _openMode;
		premiumOpenParams = _params;
		
		// Arming the focus flag only on the transition to shown means the queued request is
		// replayed on focus regain, for example after the user returns from the login page opened
		// in a browser.
		if (!galvodexRegisterNewAccountDialog.enabled) {
			
			waitForFocusRegisterDialog = true;
			galvodexRegisterNewAccountDialog.ShowDialog();
			
		}
		
	}
	
	/// <summary>
	/// The animation player is stored on every call, even when the dialog is already open, so the
	/// latest caller receives the play-without-narration request.
	/// </summary>
	public override void ShowNarrationLoadingDialog(kAnimationPlayer _narrAnimPlayer) {
		
		narrAnimPlayer = _narrAnimPlayer;
		
		if (!narrationLoadingDialog) {
			
			narrationLoadingDialog = gameObject.AddComponent <kWindowDialog>();
			narrationLoadingDialog.windowId = kConstants.WDIALOG_NARRATION_LOADING_WINDOW;
			narrationLoadingDialog.SetMinWidth(350);
			k.windowManager.AddWindow(narrationLoadingDialog);
			
			SetupMessages(kConstants.WDIALOG_NARRATION_LOADING_WINDOW, narrationLoadingDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { narrationLoadingDialog });
			
		}
		
		// The narration dialog is not made closable here, so it is dismissed through its buttons,
		// a control-button click or a language change.
		if (!narrationLoadingDialog.enabled) {
			
			narrationLoadingDialog.ShowDialog();
			
		}
		
	}
	
	/// <summary>
	/// The quit dialog keeps its first texts until OnLanguageChanged rebuilds them; repeated calls
	/// only show it again if it is not enabled.
	/// </summary>
	public override void ShowQuitWindowDialog() {
		
		if (!quitDialog) {
			
			quitDialog = gameObject.AddComponent <kWindowDialog>();
			quitDialog.windowId = kConstants.WDIALOG_QUITWINDOW;
			k.windowManager.AddWindow(quitDialog);
			
			SetupMessages(kConstants.WDIALOG_QUITWINDOW, quitDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { quitDialog });
			
		}
		
		if (!quitDialog.enabled) {
			
			quitDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowBackToMenu3DWindowDialog() {
		
		if (!backToMenu3DDialog) {
			
			backToMenu3DDialog = gameObject.AddComponent <kWindowDialog>();
			backToMenu3DDialog.windowId = kConstants.WDIALOG_BACK_TO_MENU3D_WINDOW;
			k.windowManager.AddWindow(backToMenu3DDialog);
			
			SetupMessages(kConstants.WDIALOG_BACK_TO_MENU3D_WINDOW, backToMenu3DDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { backToMenu3DDialog });
			
		}
		
		if (!backToMenu3DDialog.enabled) {
			
			backToMenu3DDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowNavigateToMenu3DDialog() {
		
		if (!navigateToMenu3DDialog) {
			
			navigateToMenu3DDialog = gameObject.AddComponent <kWindowDialog>();
			navigateToMenu3DDialog.windowId = kConstants.WDIALOG_NAVIGATE_TO_MENU3D_WINDOW;
			k.windowManager.AddWindow(navigateToMenu3DDialog);
			
			SetupMessages(kConstants.WDIALOG_NAVIGATE_TO_MENU3D_WINDOW, navigateToMenu3DDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { navigateToMenu3DDialog });
			
		}
		
		if (!navigateToMenu3DDialog.enabled) {
			
			navigateToMenu3DDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowOpenRelatedDialog(RelatedStruct _related) {
		
		ShowOpenRelatedDialog(_related, string.Empty);
		
	}
	
	/// <summary>
	/// The related scene and start button are stored before the dialog is shown, since the Yes
	/// button and OnWindowDialogClosed read them later.
	/// </summary>
	public override void ShowOpenRelatedDialog(RelatedStruct _related, string _startButton) {
		
		related = _related;
		relatedStartButton = _startButton;
		
		if (!openRelatedDialog) {
			
			openRelatedDialog = gameObject.AddComponent <kWindowDialog>();
			openRelatedDialog.windowId = kConstants.WDIALOG_OPEN_RELATED;
			k.windowManager.AddWindow(openRelatedDialog);
			
			SetupMessages(kConstants.WDIALOG_OPEN_RELATED, openRelatedDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { openRelatedDialog });
			
		}
		
		if (!openRelatedDialog.enabled) {
			
			openRelatedDialog.ShowDialog();
			
		}
		
	}
	
	/// <summary>
	/// Only dialogs recorded in windowDialogs are hidden; it is empty until the first Show call.
	/// </summary>
	public override void HideAllDialogs() {
		
		for (int i = 0; i < windowDialogs.Length; i++) {
			
			windowDialogs[i].Hide();
			
		}
		
	}
	
	public override void HideOpenRelatedDialog() {
		
		if (openRelatedDialog != null) {
			
			openRelatedDialog.Hide();
			
		}
		
	}
	
	/// <summary>
	/// Unlike most dialogs, the load-failed texts are rebuilt on every call, and its size is
	/// recalculated after the texts change.
	/// </summary>
	public override void ShowLoadFailedDialog() {
		
		if (loadFailedDialog == null) {
			
			loadFailedDialog = gameObject.AddComponent <kWindowDialog>();
			loadFailedDialog.windowId = kConstants.WDIALOG_LOAD_FAILED_WINDOW;
			k.windowManager.AddWindow(loadFailedDialog);
			
			SetupMessages(kConstants.WDIALOG_LOAD_FAILED_WINDOW, loadFailedDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { loadFailedDialog });
			
		} else {
			
			SetupMessages(kConstants.WDIALOG_LOAD_FAILED_WINDOW, loadFailedDialog);
			
		}
		
		loadFailedDialog.UpdateDialogSize();
		
		if (!loadFailedDialog.enabled) {
			
			loadFailedDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowAccessForbiddenDialog() {
		
		if (!accessForbiddenDialog) {
			
			accessForbiddenDialog = gameObject.AddComponent <kWindowDialog>();
			accessForbiddenDialog.windowId = kConstants.WDIALOG_ACCESS_FORBIDDEN;
			k.windowManager.AddWindow(accessForbiddenDialog);
			
			SetupMessages(kConstants.WDIALOG_ACCESS_FORBIDDEN, accessForbiddenDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { accessForbiddenDialog });
			
		}
		
		if (!accessForbiddenDialog.enabled) {
			
			accessForbiddenDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowUnknownErrorContactDialog() {
		
		if (!unknownErrorContactDialog) {
			
			unknownErrorContactDialog = gameObject.AddComponent <kWindowDialog>();
			unknownErrorContactDialog.windowId = kConstants.WDIALOG_UNKNOWN_ERROR_CONTACT;
			k.windowManager.AddWindow(unknownErrorContactDialog);
			
			SetupMessages(kConstants.WDIALOG_UNKNOWN_ERROR_CONTACT, unknownErrorContactDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { unknownErrorContactDialog });
			
		}
		
		if (!unknownErrorContactDialog.enabled) {
			
			unknownErrorContactDialog.ShowDialog();
			
		}
		
	}
	
	/// <summary>
	/// The four big-screen dialogs differ only in window id and in how ProcessButtonPress reacts to
	/// their buttons.
	/// </summary>
	public override void ShowBigScreenDialog() {
		
		if (!bigScreenDialog) {
			
			bigScreenDialog = gameObject.AddComponent <kWindowDialog>();
			bigScreenDialog.windowId = kConstants.WDIALOG_BIG_SCREEN;
			k.windowManager.AddWindow(bigScreenDialog);
			bigScreenDialog.SetMinWidth(350);
			
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN, bigScreenDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { bigScreenDialog });
			
		}
		
		if (!bigScreenDialog.enabled) {
			
			bigScreenDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowBigScreenBookLicenceDialog() {
		
		if (!bigScreenBookLicenceDialog) {
			
			bigScreenBookLicenceDialog = gameObject.AddComponent <kWindowDialog>();
			bigScreenBookLicenceDialog.windowId = kConstants.WDIALOG_BIG_SCREEN_BOOK_LICENCE;
			k.windowManager.AddWindow(bigScreenBookLicenceDialog);
			bigScreenBookLicenceDialog.SetMinWidth(350);
			
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN_BOOK_LICENCE, bigScreenBookLicenceDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { bigScreenBookLicenceDialog });
			
		}
		
		if (!bigScreenBookLicenceDialog.enabled) {
			
			bigScreenBookLicenceDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowBigScreenStudentDialog() {
		
		if (!bigScreenStudentDialog) {
			
			bigScreenStudentDialog = gameObject.AddComponent <kWindowDialog>();
			bigScreenStudentDialog.windowId = kConstants.WDIALOG_BIG_SCREEN_STUDENT;
			k.windowManager.AddWindow(bigScreenStudentDialog);
			bigScreenStudentDialog.SetMinWidth(350);
			
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN_STUDENT, bigScreenStudentDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { bigScreenStudentDialog });
			
		}
		
		if (!bigScreenStudentDialog.enabled) {
			
			bigScreenStudentDialog.ShowDialog();
			
		}
		
	}
	
	public override void ShowBigScreenFreeUserDialog() {
		
		if (!bigScreenFreeUserDialog) {
			
			bigScreenFreeUserDialog = gameObject.AddComponent <kWindowDialog>();
			bigScreenFreeUserDialog.windowId = kConstants.WDIALOG_BIG_SCREEN_FREE_USER;
			k.windowManager.AddWindow(bigScreenFreeUserDialog);
			bigScreenFreeUserDialog.SetMinWidth(350);
			
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN_FREE_USER, bigScreenFreeUserDialog);
			
			windowDialogs = (kWindowDialog[])RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, new kWindowDialog[] { bigScreenFreeUserDialog });
			
		}
		
		if (!bigScreenFreeUserDialog.enabled) {
			
			bigScreenFreeUserDialog.ShowDialog();
			
		}
		
	}
	
	/// <summary>
	/// Dialogs are matched by reference against the stored fields, so only the first matching
	/// branch runs and a dialog unknown to this manager is ignored; each branch decides itself
	/// whether the dialog is hidden.
	/// </summary>
	public override void ProcessButtonPress(kWindowDialog dialog, string button) {
		
		if (dialog == quitDialog) {
			
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				// application quit
				GameObject quitScreen = GameObject.Find(kConstants.QUIT_SCREEN_OBJECT);
				
				// When the quit-screen object exists, it runs its own quit sequence through a
				// message; otherwise the service handles the quit request directly.
				if (quitScreen) {
					
					quitScreen.SetActive(true);
					
					quitScreen.SendMessage(kConstants.QUIT_SCREEN_DOQUITSCREEN);
					
				} else {
				
					StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
					
				}
				
			}
			
			// The quit dialog is hidden whatever the button, so No simply dismisses it.
			quitDialog.Hide();
			
		} else if (dialog == backToMenu3DDialog) {
			
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				// back to menu3D
				k.events.DoExecuteMenu3D();
				// The flag is cleared only on the back-to-menu path; navigating to the menu below
				// leaves it unchanged.
				kService.fromMenu3D = false;
				
			}
			
			backToMenu3DDialog.Hide();
			
		} else if (dialog == navigateToMenu3DDialog) {
			
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				// navigate to menu3D
				k.events.DoExecuteMenu3D();
				
			}
			
			navigateToMenu3DDialog.Hide();
			
		} else if (dialog == openRelatedDialog) {
			
			// Related buttons are deactivated for any button press on this dialog, before the
			// button is examined.
			k.controlButtons.DeactivateRelatedButtons();
			
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				// open related
				
				if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi()) {
					
					object[] _params = new object[0];
					_params = (object[])RuntimeServices.AddArrays(typeof(object), _params, new object[] { related as object });
					_params = (object[])RuntimeServices.AddArrays(typeof(object), _params, new object[] { relatedStartButton as object });
					
					StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenRelated(_params));
					
				} else {
				
					k.events.DoExecuteRelated(related, relatedStartButton);
					
				}
				
				openRelatedDialog.Hide();
				
			} else {
				
				if (button == kConstants.WDIALOG_NOBUTTON) {
					
					// Only Yes and No hide the open-related dialog; any other button leaves it
					// open.
					openRelatedDialog.Hide(true, true);
					
				}
				
			}
			
		} else if (dialog == loadFailedDialog) {
			
			// Yes only toggles the failure details and keeps the dialog open; No hides it and
			// returns to the 3D app.
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				// load failed - show details
				RenderPlayer.renderPlayer.bundleLoadFailedDisplay.ToggleDetails();
				
			} else {
				
				if (button == kConstants.WDIALOG_NOBUTTON) {
					
					loadFailedDialog.Hide();
					RenderPlayer.renderPlayer.ShowElnono3DApp();
					
				}
				
			}
			
		} else if (dialog == accessForbiddenDialog) {
			
			// Every button on the access-forbidden dialog ends the application immediately.
			k.service.quitAction = ServiceQuitAction.QuitImmediatelly;
			StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
			
		} else if (dialog == unknownErrorContactDialog) {
			
			// Yes builds a mail from the service's configured address and a subject of the
			// localized title plus a fixed error code; the dialog stays open afterwards.
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				// send email
				k.utils.SendMail(kJson.JsonToString(kData.service["links"]["email"]), "3D: " + kJson.JsonToString(kData.language.dbinit["title"]) + " - Error code: #001130");
				
			}
			
		} else if (dialog == bigScreenDialog) {
			
			if (button == kConstants.WDIALOG_CANCELBUTTON) {
				
				bigScreenDialog.Hide();
				
			}
			
		} else if (dialog == bigScreenBookLicenceDialog) {
			
			if (button == kConstants.WDIALOG_CANCELBUTTON) {
				
				bigScreenBookLicenceDialog.Hide();
				
			}
			
		} else if (dialog == bigScreenStudentDialog) {
			
			// For the student big-screen dialog, Cancel quits the application rather than just
			// closing the dialog.
			if (button == kConstants.WDIALOG_CANCELBUTTON) {
				
				k.service.quitAction = ServiceQuitAction.QuitImmediatelly;
				StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
				
			}
			
		} else if (dialog == bigScreenFreeUserDialog) {
			
			// For the free-user big-screen dialog, No quits immediately; other buttons leave it
			// open.
			if (button == kConstants.WDIALOG_NOBUTTON) {
				
				k.service.quitAction = ServiceQuitAction.QuitImmediatelly;
				StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
				
			}
			
		} else if (dialog == narrationLoadingDialog) {
			
			// The narration dialog is hidden for any button, but only Yes switches playback to run
			// without narration.
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				narrAnimPlayer.PlayWithoutNarration();
				
			}
			
			narrationLoadingDialog.Hide();
			
		} else if (dialog == galvodexFreeLimitReachedDialog) {
			
			// On the iOS and Android GalvoDex player modes, any button hands a PURCHASE action to
			// the host app and the dialog stays visible; elsewhere Yes opens the stored premium
			// URL and the dialog is hidden.
			if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios || RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android) {
				
				AppCallback("PURCHASE", galvodexFreeLimitReachedDialog.GetLexikonId());
				
			} else {
				
				if (button == kConstants.WDIALOG_YESBUTTON) {
					
					Application.OpenURL(galvodexPremiumAccountUrl);
					
				}
				
				galvodexFreeLimitReachedDialog.Hide();
				
			}
			
		} else if (dialog == galvodexOpenPremiumContentDialog) {
			
			if (button == kConstants.WDIALOG_YESBUTTON) {
				
				
				if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios || RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android) {
					
					AppCallback("PURCHASE", galvodexOpenPremiumContentDialog.GetLexikonId());
					
				} else {
					
					Application.OpenURL(galvodexPremiumAccountUrl);
					
				}
				
				
			} else {
				
				// No continues the scene without premium: Default loads the bundle directly,
				// Related opens premiumOpenParams[0] as a RelatedStruct, Menu3D asks again through
				// the navigate dialog and FromMenu3D raises the access event.
				if (button == kConstants.WDIALOG_NOBUTTON) {
					
					switch (premiumOpenMode) {
						
						case SceneOpenMode.Default:
							
							k.service.SendMessageToRenderPlayer("LoadBundle", premiumOpenParams);
							
							break;
							
						case SceneOpenMode.Related:
							
							k.events.DoExecuteRelated((RelatedStruct)(premiumOpenParams[0]));
							
							break;
							
						case SceneOpenMode.Menu3D:
							
							k.windowDialogManager.ShowNavigateToMenu3DDialog();
							
							break;
						
						case SceneOpenMode.FromMenu3D:
						
							k.events.DoCustomEvent("OnHasAccessToScene", premiumOpenParams);
							
							break;
						
					}
					
				}
				
			}
			
			// Hiding and clearing the related state happen for every button, so the stored request
			// cannot be reused by a later answer.
			galvodexOpenPremiumContentDialog.Hide();
			
			related = null;
			menu3dParams = new object[0];
			
		} else if (dialog == galvodexRegisterNewAccountDialog) {
			
			// On mobile GalvoDex modes Yes and No become LOGIN and REGISTRATION callbacks to the
			// host app without hiding the dialog; elsewhere they hide it at once and open the
			// login or registration page under the data source's base URL.
			if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios || RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android) {
				
				if (button == kConstants.WDIALOG_YESBUTTON) {
					
					AppCallback("LOGIN", galvodexRegisterNewAccountDialog.GetLexikonId());
					
				} else {
					
					if (button == kConstants.WDIALOG_NOBUTTON) {
						
						AppCallback("REGISTRATION", galvodexRegisterNewAccountDialog.GetLexikonId());
						
					}
					
				}
				
			} else {
				
				if (button == kConstants.WDIALOG_YESBUTTON) {
					
					galvodexRegisterNewAccountDialog.HideImmediate();
					Application.OpenURL(k.dataSource.GetBaseUrl() + kConstants.GALVODEX_USER_LOGIN_URL);
					
				} else {
					
					if (button == kConstants.WDIALOG_NOBUTTON) {
						
						galvodexRegisterNewAccountDialog.HideImmediate();
						Application.OpenURL(k.dataSource.GetBaseUrl() + kConstants.GALVODEX_USER_REGISTRATION_URL);
						
					} else {
						
						// Any other button on the non-mobile path hides the register dialog
						// through the normal Hide call.
						galvodexRegisterNewAccountDialog.Hide();
						
					}
					
				}
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Returns control to the host app by starting the player's quit-to-app coroutine with a
	/// four-element array: the quit event, null, an action pair keyed "action" and the lexikon id.
	/// </summary>
	private void AppCallback(string action, string lexikonId) {
		
		UnityEngine.Debug.Log("AppCallback " + action + " és " + lexikonId);
		
		KeyValuePair<string, string> kv = new KeyValuePair<string, string>("action", action);
		object[] _params = new object[] { ApplicationQuitEvent.ToolBarExitButton, null, kv, lexikonId };
		StartCoroutine(RenderPlayer.renderPlayer.OnQuitToApp(_params));
		
	}
	
	/// <summary>
	/// Any control-button click hides an open narration-loading dialog, so the user is not left
	/// with a stale prompt.
	/// </summary>
	public override void OnControlButtonClick(object[] _params) {
		
		if (initialized) {
			
			if (narrationLoadingDialog != null) {
				
				narrationLoadingDialog.Hide();
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Rebuilds the texts of each created dialog listed below for the new language; the narration
	/// dialog is also hidden, and the load-failed dialog is not listed because ShowLoadFailedDialog
	/// rebuilds its texts on every call.
	/// </summary>
	public override void OnLanguageChanged(object[] _params) {
		
		if (initialized) {
			
			if (quitDialog != null) {

				SetupMessages(kConstants.WDIALOG_QUITWINDOW, quitDialog);
			
			}
			
			if (backToMenu3DDialog != null) {
			
				SetupMessages(kConstants.WDIALOG_BACK_TO_MENU3D_WINDOW, backToMenu3DDialog);
			
			}
			
			if (openRelatedDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_OPEN_RELATED, openRelatedDialog);
				
			}
			
			if (navigateToMenu3DDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_NAVIGATE_TO_MENU3D_WINDOW, navigateToMenu3DDialog);
				
			}
			
			if (narrationLoadingDialog != null) {
				
				narrationLoadingDialog.Hide();
				SetupMessages(kConstants.WDIALOG_NARRATION_LOADING_WINDOW, narrationLoadingDialog);
				
			}
			
			if (galvodexFreeLimitReachedDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED, galvodexFreeLimitReachedDialog);
				
			}
			
			if (galvodexOpenPremiumContentDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM, galvodexOpenPremiumContentDialog);
				
			}
			
			if (galvodexRegisterNewAccountDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT, galvodexRegisterNewAccountDialog);
				
			}
			
			if (accessForbiddenDialog != null) {
			
				SetupMessages(kConstants.WDIALOG_ACCESS_FORBIDDEN, accessForbiddenDialog);
			
			}
			
			if (unknownErrorContactDialog != null) {
			
				SetupMessages(kConstants.WDIALOG_UNKNOWN_ERROR_CONTACT, unknownErrorContactDialog);
			
			}
			
			if (bigScreenDialog != null) {
			
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN, bigScreenDialog);

			}
			
			if (bigScreenBookLicenceDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN_BOOK_LICENCE, bigScreenBookLicenceDialog);
				
			}

			if (bigScreenStudentDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN_STUDENT, bigScreenStudentDialog);
				
			}
			
			if (bigScreenFreeUserDialog != null) {
				
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN_FREE_USER, bigScreenFreeUserDialog);
				
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Fills a dialog's title, message and three button labels from the language data under
	/// windows/dialogName and then substitutes the Galvodex placeholders.
	/// </summary>
	private void SetupMessages(string dialogName, kWindowDialog dialog) {
		
		// Every text starts as the triple-dots string so that a failed lookup still shows visible
		// placeholder text instead of nothing.
		string title = kConstants.STRING_TRIPLE_DOTS;
		string message = kConstants.STRING_TRIPLE_DOTS;
		string button1 = kConstants.STRING_TRIPLE_DOTS;
		string button2 = kConstants.STRING_TRIPLE_DOTS;
		string button3 = kConstants.STRING_TRIPLE_DOTS;
		
		
		try {
			
			// A missing windows node or dialog entry throws here and is caught below, leaving all
			// five texts at the triple-dots value.
			JsonData data = kData.language.service["windows"][dialogName];
			
			// A key that is absent from an existing entry yields an empty string, which differs
			// from the triple-dots value used when the whole entry is missing.
			if (kJson.JsonContainsKey(data, kConstants.WDIALOG_TITLEMSG)) {
				
				title = kJson.JsonToString(data[kConstants.WDIALOG_TITLEMSG]);
			
			} else {
				
				title = string.Empty;
				
			}
			
			if (kJson.JsonContainsKey(data, kConstants.WDIALOG_DIALOGMSG)) {
				
				message = kJson.JsonToString(data[kConstants.WDIALOG_DIALOGMSG]);
			
			} else {
				
				message = string.Empty;
				
			}
			
			if (kJson.JsonContainsKey(data, kConstants.WDIALOG_YESBUTTON)) {
				
				button1 = kJson.JsonToString(data[kConstants.WDIALOG_YESBUTTON]);
			
			} else {
				
				button1 = string.Empty;
				
			}
			
			if (kJson.JsonContainsKey(data, kConstants.WDIALOG_NOBUTTON)) {
				
				button2 = kJson.JsonToString(data[kConstants.WDIALOG_NOBUTTON]);
			
			} else {
				
				button2 = string.Empty;
				
			}
			
			if (kJson.JsonContainsKey(data, kConstants.WDIALOG_CANCELBUTTON)) {
				
				button3 = kJson.JsonToString(data[kConstants.WDIALOG_CANCELBUTTON]);
			
			} else {
				
				button3 = string.Empty;
				
			}
			
		} catch (Exception) {
			
			// After the error is logged execution continues, so texts read before the exception
			// keep their values and the rest stay as triple dots.
			RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG + " - windows/" + dialogName);
			
		}
		
		dialog.UpdateText(title, message, button1, button2, button3);
		
		// Placeholders are replaced after UpdateText, on the text already set. For example, with
		// galvodexApiRemainingSceneNumber = 3, the remaining-number token becomes "3".
		if (dialog == galvodexOpenPremiumContentDialog) {
			
			dialog.SetDialogMsg(dialog.GetDialogMsg().Replace(kConstants.GALVODEX_REMAINING_SCENE_NUMBER, string.Empty + galvodexApiRemainingSceneNumber));
			
		} else if (dialog == galvodexFreeLimitReachedDialog) {
			
			dialog.SetDialogMsg(dialog.GetDialogMsg().Replace(kConstants.GALVODEX_LIMIT_RESET_DATE, galvodexApiRemainingResetDate));
			
		}
		
	}
	
	/// <summary>
	/// Replays the scene request stored by the last open-premium or register dialog: Default asks
	/// the player to check access and load, while the other modes go through the scene access
	/// manager, Menu3D with a one-element array holding null.
	/// </summary>
	public override void ExecuteQueuedSceneStartRequest() {
		
		switch (premiumOpenMode) {
		
			case SceneOpenMode.Default:
			
				k.service.SendMessageToRenderPlayer("CheckAccessAndLoadBundle", premiumOpenParams);
				
				break;
				
			case SceneOpenMode.Related:
				
				StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenRelated(premiumOpenParams));
				
				break;
				
			case SceneOpenMode.Menu3D:
				
				StartCoroutine(k.galvoDexSceneAccessManager.RequestOpen3DMenu(new object[1]));
				
				break;
			
			case SceneOpenMode.FromMenu3D:
			
				StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenFrom3DMenu(premiumOpenParams));
				
				break;
			
		}
		
	}
	
	/// <summary>
	/// Unity calls this when the application gains or loses focus; only a regained focus while the
	/// register dialog is pending triggers the replay.
	/// </summary>
	public virtual void OnApplicationFocus(bool hasFocus) {
		
		if (hasFocus && waitForFocusRegisterDialog) {
			
			ExecuteQueuedSceneStartRequest();
			
		}
		
	}
	
	public override void OnWindowDialogClosed(object[] _params) {
		
		// Element 0 carries the closed window's id and is coerced to a string before comparison.
		string windowId = (string)(RuntimeServices.Coerce(_params[0], typeof(string)));
		
		// ha 'register' ablak volt -->
		if (kUtils.StringsEqual(windowId, kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT)) {
			
			waitForFocusRegisterDialog = false;
			
		}
		
		// Closing the open-related dialog reports the stored related scene's id and deactivates
		// the related buttons again.
		if (kUtils.StringsEqual(windowId, kConstants.WDIALOG_OPEN_RELATED)) {
			
			k.events.DoOpenRelatedDialogClosed(related.id);
			k.controlButtons.DeactivateRelatedButtons();
			
		}
		
	}
	
}
