/*
 * Opens, closes and toggles UI panels in a Unity scene with fade or float animations, tracks which
 * panels are shown in activePanels and keeps a short back-navigation history in historyStack.
 * Panels are found by GameObject name, first in storedPanels (configured ahead and prepared in
 * Awake) and then in tempPanels (registered at runtime by AddPanelTransition). A request by name
 * passes through the PanelTransitionByName overloads, which refuse it while isTransitioning is set
 * or while loading, into the PanelTransition coroutine. That coroutine closes conflicting panels
 * according to panelBehaviour and then calls DoPanelTransition, which animates the panel and
 * updates activePanels and the history. isTransitioning is raised when a transition starts and
 * cleared by TransitionFinishedCallback, or by LateUpdate polling IsTransitioning, once no
 * animation is running. PanelHistory steps back through the history, and SetPanel resizes a menu
 * panel to fit its visible buttons.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppPanels : MonoBehaviour
{
	/// <summary>
	/// When set, SetPanel logs the original and new visible button counts and the resulting panel
	/// height.
	/// </summary>
	public bool logMenuSetResults;

	/// <summary>
	/// Guard checked by every transition entry point; set at the start of PanelTransition and
	/// cleared only when no animator reports fading or floating.
	/// </summary>
	[Space(10f)]
	public bool isTransitioning;

	/// <summary>
	/// Panels configured ahead; Awake fills their id and startingPosition before any lookup by
	/// name.
	/// </summary>
	public _Panel[] storedPanels;

	/// <summary>
	/// Panels registered at runtime by AddPanelTransition; a name match here wins over storedPanels
	/// because it is searched second.
	/// </summary>
	public _Panel[] tempPanels;

	/// <summary>
	/// Panels currently shown, in opening order; DoPanelTransition appends to it and RemovePanel
	/// takes entries out.
	/// </summary>
	public _Panel[] activePanels;

	/// <summary>
	/// True while OnlyOne/None mode is closing other panels before opening the new one, so
	/// IsPanelActive() still reports a panel during that gap.
	/// </summary>
	public bool panelPromise;

	/// <summary>
	/// Default animation duration, used whenever a panel's animationTimeOverride is zero.
	/// </summary>
	public float globalAnimTime;

	/// <summary>
	/// When set, panels closed to make room get fastChange and the wait after each drops to 0.05 s.
	/// </summary>
	public bool fastChangingTime;

	public PanelBehaviourType panelBehaviour;

	private GalvoDexAppAnimation anim;

	/// <summary>
	/// Back-navigation history with the newest panel last; Push caps it at four entries.
	/// </summary>
	[Space(10f)]
	public _Panel[] historyStack;

	/// <summary>
	/// Interval in seconds between LateUpdate's fallback checks of animation state; the constructor
	/// sets it to 1.
	/// </summary>
	private float _delay;

	/// <summary>
	/// Time accumulated toward the next check; only advances while isTransitioning is set.
	/// </summary>
	private float _timer;

	/// <summary>
	/// Arrays start empty rather than null so the Length checks throughout work before the
	/// inspector fills them.
	/// </summary>
	public GalvoDexAppPanels()
	{
		storedPanels = new _Panel[0];
		tempPanels = new _Panel[0];
		activePanels = new _Panel[0];
		historyStack = new _Panel[0];
		_delay = 1f;
	}

	/// <summary>
	/// Appends p unless it is already the newest entry, so reopening the same panel does not stack.
	/// Example: [B,C,D] plus D stays [B,C,D]; [A,B,C,D] plus E drops A first and gives [B,C,D,E].
	/// </summary>
	public virtual void Push(_Panel p)
	{
		GalvoDexAppPanels galvoDexAppPanels = this;
		if (historyStack.Length < 4)
		{
			if (historyStack.Length == 0 || !RuntimeServices.EqualityOperator(historyStack[historyStack.Length - 1], p))
			{
				historyStack = (_Panel[]) RuntimeServices.AddArrays(typeof(_Panel), historyStack, new _Panel[1] { p });
			}
		}
		else
		{
			// Nulling slot 0 and compacting shifts the rest down; CleanArray also drops any entry
			// whose object is gone.
			historyStack[0] = null;
			historyStack = galvoDexAppPanels.CleanArray(historyStack);
			if (historyStack.Length == 0 || !RuntimeServices.EqualityOperator(historyStack[historyStack.Length - 1], p))
			{
				historyStack = (_Panel[]) RuntimeServices.AddArrays(typeof(_Panel), historyStack, new _Panel[1] { p });
			}
		}
	}

	/// <summary>
	/// Returns the entry below the top and removes both, because opening the returned panel pushes
	/// it again in DoPanelTransition. Example: [A,B,C] returns B and leaves [A]; opening B makes it
	/// [A,B]. Needs at least two entries, which PanelHistory checks first.
	/// </summary>
	public virtual _Panel Pop()
	{
		GalvoDexAppPanels galvoDexAppPanels = this;
		_Panel result = historyStack[historyStack.Length - 2];
		historyStack[historyStack.Length - 1] = null;
		historyStack[historyStack.Length - 2] = null;
		historyStack = galvoDexAppPanels.CleanArray(historyStack);
		return result;
	}

	public virtual void AddToHistoryStack(string name)
	{
		Push(GetPanelByName(name));
	}

	/// <summary>
	/// Puts the named panel at the bottom of the history so Back eventually reaches it, unless it
	/// is already at the bottom. Example: [B,C] with A gives [A,B,C]. No four-entry cap is applied
	/// here.
	/// </summary>
	public virtual void AddToHistoryStackAsParent(string name)
	{
		_Panel[] array = new _Panel[0];
		array = (_Panel[]) RuntimeServices.AddArrays(typeof(_Panel), array, new _Panel[1] { GetPanelByName(name) });
		if (array.Length > 0 && (historyStack.Length == 0 || !RuntimeServices.EqualityOperator(historyStack[0], array[0])))
		{
			for (int i = 0; i < historyStack.Length; i++)
			{
				array = (_Panel[]) RuntimeServices.AddArrays(typeof(_Panel), array, new _Panel[1] { historyStack[i] });
			}
			historyStack = array;
		}
	}

	/// <summary>
	/// Scans from the newest entry down and removes only the first match found.
	/// </summary>
	private void RemovePanelFromHistroy(_Panel panel)
	{
		GalvoDexAppPanels galvoDexAppPanels = this;
		for (int num = historyStack.Length - 1; num >= 0; num--)
		{
			if (RuntimeServices.EqualityOperator(historyStack[num], panel))
			{
				historyStack[num] = null;
				break;
			}
		}
		historyStack = galvoDexAppPanels.CleanArray(historyStack);
	}

	/// <summary>
	/// Sets each stored panel's id from its object name; id is later joined to the Init, Close and
	/// TransitionIn/OutFinished message names. A panel without an object only gets a log entry.
	/// </summary>
	public virtual void Awake()
	{
		_Panel[] array = storedPanels;
		int i = 0;
		int length = array.Length;
		for (; i < length; i++)
		{
			if ((bool)array[i].@object)
			{
				// A zero vector counts as unset, so the object's current local position becomes
				// the panel's resting position.
				if (array[i].startingPosition == new Vector3(0f, 0f, 0f))
				{
					array[i].startingPosition = array[i].@object.transform.localPosition;
				}
				array[i].id = array[i].@object.name;
			}
			else
			{
				RenderSharp.Debug.Log("Hiányzik a panel objectje");
			}
		}
	}

	/// <summary>
	/// Fallback for clearing isTransitioning if no finish callback arrives. Subtracting _delay
	/// instead of resetting keeps the rhythm steady: with _delay 1, a timer of 1.02 triggers a
	/// check and carries 0.02 forward.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (isTransitioning)
		{
			_timer += Time.deltaTime;
			if (!(_timer <= _delay))
			{
				IsTransitioning();
				_timer -= _delay;
			}
		}
	}

	/// <summary>
	/// Returns null when nothing matches. The tempPanels loop runs even after a storedPanels hit,
	/// so a temp panel of the same name takes precedence.
	/// </summary>
	public virtual _Panel GetPanelByName(string _s)
	{
		_Panel result = null;
		_Panel[] array = storedPanels;
		int i = 0;
		int length = array.Length;
		for (; i < length; i++)
		{
			if (array[i].@object.name == _s)
			{
				result = array[i];
				break;
			}
		}
		_Panel[] array2 = tempPanels;
		int j = 0;
		int length2 = array2.Length;
		for (; j < length2; j++)
		{
			if (array2[j].@object.name == _s)
			{
				result = array2[j];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Convenience overload that always uses ActionType.Toggle.
	/// </summary>
	public virtual void AddPanelTransition(GameObject _object, AnimType _animType, AnimDirection _direction, float _animationTimeOverride, bool _ignorePanelBehaviour, bool _hasItsOwnAnim, int _priority)
	{
		AddPanelTransition(ActionType.Toggle, _object, _animType, _direction, _animationTimeOverride, _ignorePanelBehaviour, _hasItsOwnAnim, _priority);
	}

	/// <summary>
	/// Registers _object as a temp panel if neither list already holds it, then starts a transition
	/// by its name. An object already registered keeps its original settings; the new arguments are
	/// ignored for it.
	/// </summary>
	public virtual void AddPanelTransition(ActionType _action, GameObject _object, AnimType _animType, AnimDirection _direction, float _animationTimeOverride, bool _ignorePanelBehaviour, bool _hasItsOwnAnim, int _priority)
	{
		bool flag = true;
		_Panel[] array = tempPanels;
		int i = array.Length;
		for (; i > 0; i--)
		{
			if (array[i - 1].@object == (UnityEngine.Object)_object)
			{
				flag = false;
			}
		}
		_Panel[] array2 = storedPanels;
		int j = array2.Length;
		for (; j > 0; j--)
		{
			if (array2[j - 1].@object == (UnityEngine.Object)_object)
			{
				flag = false;
			}
		}
		if (flag)
		{
			GalvoDexAppPanels galvoDexAppPanels = this;
			Type elementType = typeof(_Panel);
			_Panel[] sourceArray = tempPanels;
			_Panel[] newPanels = new _Panel[1];
			newPanels[0] = new _Panel(_object, _animType, _direction, _animationTimeOverride, _ignorePanelBehaviour, _hasItsOwnAnim, _priority);
			galvoDexAppPanels.tempPanels = (_Panel[])RuntimeServices.AddArrays(elementType, sourceArray, newPanels);
		}
		// _action is used only to decide whether the request counts as from code: any value other
		// than zero bypasses the loading check. The transition itself always runs as Toggle.
		PanelTransitionByName(_object.name, _action != 0);
	}

	public virtual void PanelTransitionByName(string _name)
	{
		PanelTransitionByName(_name, false);
	}

	/// <summary>
	/// Refuses while loading, then forwards as from code so the reason is carried along.
	/// </summary>
	public virtual void PanelTransitionByName(string _name, string reason)
	{
		if (!isTransitioning && !app.manager.IsLoading())
		{
			PanelTransitionByName(_name, true, reason);
		}
	}

	/// <summary>
	/// _isCalledFromCode lets requests made by code proceed during loading, while user-triggered
	/// ones are ignored.
	/// </summary>
	public virtual void PanelTransitionByName(string _name, bool _isCalledFromCode)
	{
		if (!isTransitioning && (!app.manager.IsLoading() || _isCalledFromCode))
		{
			PanelTransitionByName(_name, _isCalledFromCode, string.Empty);
		}
	}

	/// <summary>
	/// The guard is repeated because each overload is public and callable directly.
	/// </summary>
	public virtual void PanelTransitionByName(string _name, bool _isCalledFromCode, string reason)
	{
		if (!isTransitioning && (!app.manager.IsLoading() || _isCalledFromCode))
		{
			StartCoroutine_Auto(PanelTransitionByName(_name, ActionType.Toggle, reason));
		}
	}

	/// <summary>
	/// When offline, panels not allowed offline show the offline dialog instead. After resolving
	/// the name as GetPanelByName does, a Toggle on a panel already shown goes through
	/// PanelHistory, so closing the top panel returns to the previous one instead of just hiding
	/// it.
	/// </summary>
	public virtual IEnumerator PanelTransitionByName(string _name, ActionType _action, string reason)
	{
		if (!app.server.internet.online && !app.offline.IsPanelAllowed(_name))
		{
			app.offline.ShowOfflineDialog();
			yield break;
		}
		if (!isTransitioning)
		{
			_Panel result = null;
			if (!RuntimeServices.EqualityOperator(storedPanels, null) || !RuntimeServices.EqualityOperator(tempPanels, null))
			{
				if (!RuntimeServices.EqualityOperator(storedPanels, null))
				{
					_Panel[] array = storedPanels;
					int i = 0;
					int length = array.Length;
					for (; i < length; i++)
					{
						if (array[i].@object.name == _name)
						{
							result = array[i];
							break;
						}
					}
				}
				if (!RuntimeServices.EqualityOperator(tempPanels, null))
				{
					_Panel[] array2 = tempPanels;
					int j = 0;
					int length2 = array2.Length;
					for (; j < length2; j++)
					{
						if (array2[j].@object.name == _name)
						{
							result = array2[j];
							break;
						}
					}
				}
			}
			if (IsPanelActive(result) && _action == ActionType.Toggle)
			{
				PanelHistory();
			}
			else
			{
				yield return StartCoroutine_Auto(PanelTransition(result, _action, reason));
			}
		}
	}

	/// <summary>
	/// Closes every active panel one after another, waiting each panel's animation time between
	/// them, then clears the history. The loop keeps the array it started with, because RemovePanel
	/// assigns a new compacted array to activePanels.
	/// </summary>
	public virtual IEnumerator PanelTransitionAllOut()
	{
		if (!isTransitioning && activePanels.Length > 0)
		{
			_Panel[] array = activePanels;
			int i = 0;
			int length = array.Length;
			while (i < length)
			{
				_Panel p = array[i];
				float waitTime = 0f;
				if (p != null)
				{
					if (p.animationTimeOverride == 0)
					{
						waitTime = globalAnimTime;
					}
					else
					{
						waitTime = p.animationTimeOverride;
					}
				}
				yield return StartCoroutine_Auto(DoPanelTransition(p, ActionType.Out));
				CallPanelClose(p);
				yield return new WaitForSeconds(waitTime);
				i++;
			}
			historyStack = new _Panel[0];
		}
		yield return null;
	}

	/// <summary>
	/// An In request on a panel already shown, or an Out request on one not shown, is skipped
	/// unless the panel has ignorePanelBehaviour.
	/// </summary>
	public virtual IEnumerator PanelTransition(_Panel _panel, ActionType _action, string reason)
	{
		bool allowed = true;
		if (_action == ActionType.In && IsPanelActive(_panel) && !_panel.ignorePanelBehaviour)
		{
			allowed = false;
		}
		if (_action == ActionType.Out && !IsPanelActive(_panel) && !_panel.ignorePanelBehaviour)
		{
			allowed = false;
		}
		if (_panel != null && !isTransitioning && allowed != false)
		{
			isTransitioning = true;
			// InitializePanel sets init, so this runs once per panel.
			if (!_panel.init)
			{
				InitializePanel(_panel);
			}
			if (_panel.setPanel)
			{
				SetPanel(_panel);
			}
			// When nothing is shown, the history starts afresh, so Back from this first panel
			// closes everything.
			if (activePanels.Length == 0)
			{
				historyStack = new _Panel[0];
			}
			if (!_panel.hasItsOwnAnim)
			{
				yield return StartCoroutine_Auto(PrePanelTransition(_panel));
			}
			if ((UnityEngine.Object)_panel.anim != (UnityEngine.Object)null)
			{
				// Free mode or ignorePanelBehaviour: the panel animates on its own and other
				// panels are untouched.
				if (_panel.ignorePanelBehaviour || panelBehaviour == PanelBehaviourType.Free)
				{
					yield return StartCoroutine_Auto(DoPanelTransition(_panel, _action));
				}
				else
				{
					float waitTime = 0f;
					// OnlyOne and None close every other active panel one at a time, sending each
					// a Close message, and only then send Init to the new panel and animate it.
					if (panelBehaviour == PanelBehaviourType.OnlyOne || panelBehaviour == PanelBehaviourType.None)
					{
						if (activePanels.Length > 0)
						{
							_Panel[] array = activePanels;
							int i = 0;
							int length = array.Length;
							while (i < length)
							{
								_Panel tempPanel = array[i];
								if (!RuntimeServices.EqualityOperator(tempPanel, _panel))
								{
									panelPromise = true;
									waitTime = 0f;
									// Wait selection: fastChangingTime gives 0.05 s; otherwise a
									// zero override uses globalAnimTime and a nonzero one is used
									// as is. Example: override 0.3 with fastChangingTime off waits
									// 0.3 s.
									if (tempPanel.animationTimeOverride == 0 && !fastChangingTime)
									{
										waitTime = globalAnimTime;
									}
									else if (fastChangingTime)
									{
										tempPanel.fastChange = true;
										waitTime = 0.05f;
									}
									else
									{
										waitTime = tempPanel.animationTimeOverride;
									}
									yield return StartCoroutine_Auto(DoPanelTransition(tempPanel, ActionType.Out));
									CallPanelClose(tempPanel);
									yield return new WaitForSeconds(waitTime);
									tempPanel.fastChange = false;
								}
								i++;
							}
						}
						CallPanelInit(_panel);
						yield return StartCoroutine_Auto(DoPanelTransition(_panel, _action));
						panelPromise = false;
					}
					else if (panelBehaviour == PanelBehaviourType.Priority)
					{
						_Panel[] array2 = activePanels;
						int j = 0;
						int length2 = array2.Length;
						for (; j < length2; j++)
						{
							_Panel tempPanel2 = array2[j];
							if (RuntimeServices.EqualityOperator(tempPanel2, _panel) || tempPanel2.priority != _panel.priority)
							{
								continue;
							}
							float priorityWaitTime = 0f;
							if (tempPanel2.animationTimeOverride == 0 && !fastChangingTime)
							{
								priorityWaitTime = globalAnimTime;
							}
							else if (fastChangingTime)
							{
								tempPanel2.fastChange = true;
								priorityWaitTime = 0.05f;
							}
							else
							{
								priorityWaitTime = tempPanel2.animationTimeOverride;
							}
							yield return StartCoroutine_Auto(DoPanelTransition(tempPanel2, ActionType.Out));
							yield return new WaitForSeconds(priorityWaitTime);
						}
						yield return StartCoroutine_Auto(DoPanelTransition(_panel, _action));
					}
				}
			}
			// A non-empty reason is logged together with its language lookup and shown as a toast.
			if (!string.IsNullOrEmpty(reason))
			{
				RenderSharp.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Reason: ", reason), " Trans "), app.language.GetLanguageItem(reason)));
				app.utilities.PopToast(reason, 5);
			}
		}
	}

	/// <summary>
	/// Gives a panel without an animator a new scene GameObject carrying a GalvoDexAppAnimation,
	/// then yields one frame.
	/// </summary>
	private IEnumerator PrePanelTransition(_Panel _panel)
	{
		if (_panel != null && (bool)_panel.@object && !_panel.anim)
		{
			GameObject animObject = new GameObject();
			animObject.name = "galvoDexAnim";
			_panel.anim = animObject.AddComponent(typeof(GalvoDexAppAnimation)) as GalvoDexAppAnimation;
		}
		yield return null;
	}

	/// <summary>
	/// Sends "Init" joined with id, e.g. id "Settings" gives "InitSettings", to callbackObject, or
	/// else broadcasts it down this object's hierarchy; DontRequireReceiver means no error when
	/// nobody handles it.
	/// </summary>
	private void CallPanelInit(_Panel panel)
	{
		if (panel.hasInit)
		{
			if ((UnityEngine.Object)panel.callbackObject != (UnityEngine.Object)null)
			{
				panel.callbackObject.SendMessage(RuntimeServices.op_Addition("Init", panel.id), SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.BroadcastMessage(RuntimeServices.op_Addition("Init", panel.id), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Same routing as CallPanelInit, but with the "Close" prefix.
	/// </summary>
	private void CallPanelClose(_Panel panel)
	{
		if (panel.hasClose)
		{
			if ((UnityEngine.Object)panel.callbackObject != (UnityEngine.Object)null)
			{
				panel.callbackObject.SendMessage(RuntimeServices.op_Addition("Close", panel.id), SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.BroadcastMessage(RuntimeServices.op_Addition("Close", panel.id), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// On hiding (Out, or Toggle of a shown panel) it first clears inputs and resets scrolling if
	/// the panel asks for it. It then picks a duration, makes sure an animator exists, animates,
	/// and updates activePanels and the history before the animation ends.
	/// </summary>
	private IEnumerator DoPanelTransition(_Panel _panel, ActionType _action)
	{
		if (_action == ActionType.Out || (_action == ActionType.Toggle && IsPanelActive(_panel)))
		{
			NativeEdit.NativeEditBox[] nativeEdits = _panel.@object.GetComponentsInChildren<NativeEdit.NativeEditBox>(true);
			if (_panel.inputFieldClearOnHide)
			{
				InputField[] fields = _panel.@object.GetComponentsInChildren<InputField>(true);
				InputField[] array = fields;
				int i = 0;
				int length = array.Length;
				for (; i < length; i++)
				{
					array[i].text = string.Empty;
				}
				if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android)
				{
					NativeEdit.NativeEditBox[] array2 = nativeEdits;
					int j = 0;
					int length2 = array2.Length;
					// The loop increment calls SetInputTextFromNative after each native box is
					// cleared, so both sides end up empty.
					for (; j < length2; array2[j].SetInputTextFromNative(), j++)
					{
						array2[j].SetTextNative(string.Empty);
					}
				}
			}
			if (_panel.scrollResetOnHide)
			{
				ScrollRect[] scrolls = _panel.@object.GetComponentsInChildren<ScrollRect>(true);
				ScrollRect[] array3 = scrolls;
				int k = 0;
				int length3 = array3.Length;
				while (k < length3)
				{
					// Horizontal-only scrolls go back to their start edge, the right (1) for
					// right-to-left languages and the left (0) otherwise. Vertical-only scrolls go
					// to the top (1), and two-way scrolls are left alone.
					if (array3[k].horizontal && !array3[k].vertical)
					{
						if (app.language.isRTL)
						{
							array3[k].horizontalNormalizedPosition = 1f;
						}
						else
						{
							array3[k].horizontalNormalizedPosition = 0f;
						}
					}
					else if (array3[k].vertical && !array3[k].horizontal)
					{
						array3[k].verticalNormalizedPosition = 1f;
					}
					k++;
				}
			}
		}
		// A nonzero override is used, but drops to 0.1 s under fastChange; a zero override always
		// means globalAnimTime. Example: override 0.4 with fastChange gives 0.1.
		float animTime = globalAnimTime;
		if (_panel.animationTimeOverride != 0 && !_panel.fastChange)
		{
			animTime = _panel.animationTimeOverride;
		}
		else if (_panel.animationTimeOverride != 0 && _panel.fastChange)
		{
			animTime = 0.1f;
		}
		if (!_panel.anim)
		{
			yield return StartCoroutine_Auto(PrePanelTransition(_panel));
		}
		if (_panel != null && (bool)_panel.@object && (bool)_panel.anim)
		{
			if (_panel.animType == AnimType.Fade)
			{
				if (_action == ActionType.In)
				{
					Push(_panel);
					_panel.anim.Fade(_panel.@object, animTime, 1f, true);
					activePanels = (_Panel[])RuntimeServices.AddArrays(typeof(_Panel), activePanels, new _Panel[1] { _panel });
				}
				else if (_action == ActionType.Out)
				{
					_panel.anim.Fade(_panel.@object, animTime, 0f, true);
					RemovePanel(_panel);
				}
				else if (_action == ActionType.Toggle)
				{
					// Target alpha is the distance of the current alpha from 1, so 1 becomes 0
					// (hide) and 0 becomes 1 (show); 0.3 gives 0.7 and counts as showing. Requires
					// a CanvasGroup on the panel object.
					float end = Mathf.Abs(_panel.@object.GetComponent<CanvasGroup>().alpha - 1f);
					_panel.anim.Fade(_panel.@object, animTime, end, true);
					if (end == 0f)
					{
						RemovePanel(_panel);
					}
					else
					{
						Push(_panel);
						activePanels = (_Panel[])RuntimeServices.AddArrays(typeof(_Panel), activePanels, new _Panel[1] { _panel });
					}
				}
			}
			else if (_panel.animType == AnimType.Float)
			{
				if (_action == ActionType.In)
				{
					Push(_panel);
					// In and Out pass startingPosition.x and 0 in swapped positions; Toggle below
					// treats a local x of 0 as shown.
					_panel.anim.Float(_panel.@object, animTime, _panel.direction.ToString(), 0f, _panel.startingPosition.x, 0f, true);
					activePanels = (_Panel[])RuntimeServices.AddArrays(typeof(_Panel), activePanels, new _Panel[1] { _panel });
				}
				else if (_action == ActionType.Out)
				{
					_panel.anim.Float(_panel.@object, animTime, _panel.direction.ToString(), 0f, 0f, _panel.startingPosition.x, true);
					RemovePanel(_panel);
				}
				else if (_action == ActionType.Toggle)
				{
					// x is rounded to one decimal, so 0.04 counts as 0 and the panel is hidden,
					// while 0.06 rounds to 0.1 and the panel is shown.
					if (Mathf.Round(_panel.@object.transform.localPosition.x * 10f) / 10f == 0f)
					{
						RemovePanel(_panel);
						_panel.anim.Float(_panel.@object, animTime, _panel.direction.ToString(), 0f, 0f, _panel.startingPosition.x, true);
					}
					else if (Mathf.Round(_panel.@object.transform.localPosition.x * 10f) / 10f != 0f)
					{
						Push(_panel);
						activePanels = (_Panel[])RuntimeServices.AddArrays(typeof(_Panel), activePanels, new _Panel[1] { _panel });
						_panel.anim.Float(_panel.@object, animTime, _panel.direction.ToString(), 0f, _panel.startingPosition.x, 0f, true);
					}
				}
			}
		}
		AfterPanelTransition();
	}

	private void AfterPanelTransition()
	{
	}

	/// <summary>
	/// Nulls the matching entry in the array it started with and assigns the compacted copy to
	/// activePanels.
	/// </summary>
	private void RemovePanel(_Panel _panel)
	{
		GalvoDexAppPanels galvoDexAppPanels = this;
		_Panel[] array = activePanels;
		int i = 0;
		int length = array.Length;
		for (; i < length; i++)
		{
			if (RuntimeServices.EqualityOperator(array[i], _panel))
			{
				array[i] = null;
				activePanels = galvoDexAppPanels.CleanArray(activePanels);
			}
		}
	}

	/// <summary>
	/// Returns a new array in the same order, without null entries or panels whose object is
	/// unassigned or destroyed, since Unity's == null covers both.
	/// </summary>
	private _Panel[] CleanArray(_Panel[] panels)
	{
		_Panel[] array = new _Panel[0];
		_Panel[] array2 = panels;
		int i = 0;
		int length = array2.Length;
		for (; i < length; i++)
		{
			if (!RuntimeServices.EqualityOperator(array2[i], null) && !(array2[i].@object == (UnityEngine.Object)null))
			{
				array = (_Panel[])RuntimeServices.AddArrays(typeof(_Panel), array, new _Panel[1] { array2[i] });
			}
		}
		return array;
	}

	/// <summary>
	/// Checks animators of stored panels only, writes the result into isTransitioning and returns
	/// it.
	/// </summary>
	public virtual bool IsTransitioning()
	{
		bool result = false;
		_Panel[] array = storedPanels;
		int i = 0;
		int length = array.Length;
		for (; i < length; i++)
		{
			if ((bool)array[i].anim && (array[i].anim.GetIsFading() || array[i].anim.GetIsFloating()))
			{
				result = true;
				break;
			}
		}
		isTransitioning = result;
		return result;
	}

	/// <summary>
	/// Looks up the panel by the finished object's name and ignores unknown names. isTransitioning
	/// is cleared only when no GalvoDexAppAnimation in the scene is still fading or floating. The
	/// In/Out message is chosen from activePanels, which DoPanelTransition already updated when the
	/// animation started.
	/// </summary>
	public virtual void TransitionFinishedCallback(GameObject _g)
	{
		GalvoDexAppPanels galvoDexAppPanels = this;
		_Panel panel = null;
		if ((bool)_g)
		{
			panel = GetPanelByName(_g.name);
		}
		if (!RuntimeServices.EqualityOperator(panel, null))
		{
			tempPanels = galvoDexAppPanels.CleanArray(tempPanels);
			UnityEngine.Object[] array = UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppAnimation));
			bool allFinished = true;
			int i = 0;
			int length = array.Length;
			for (; i < length; i++)
			{
				GalvoDexAppAnimation animation = (GalvoDexAppAnimation)array[i];
				if (animation.GetIsFading() || animation.GetIsFloating())
				{
					allFinished = false;
					break;
				}
			}
			if (allFinished)
			{
				isTransitioning = false;
			}
			if (panel.hasTransitionFinishedCallback)
			{
				string text = string.Empty;
				if (IsPanelActive(panel))
				{
					text = RuntimeServices.op_Addition("TransitionInFinished", panel.id);
				}
				else
				{
					text = RuntimeServices.op_Addition("TransitionOutFinished", panel.id);
				}
				if ((UnityEngine.Object)panel.callbackObject != (UnityEngine.Object)null)
				{
					panel.callbackObject.SendMessage(text, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					gameObject.BroadcastMessage(text, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// <summary>
	/// True if any panel is shown or an OnlyOne/None switch is under way.
	/// </summary>
	public virtual bool IsPanelActive()
	{
		bool result = false;
		if (activePanels.Length > 0 || panelPromise)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Matches by name, so a different object with the same name also counts as active.
	/// </summary>
	public virtual bool IsPanelActive(_Panel _p)
	{
		return (bool)_p.@object && IsPanelActive(_p.@object.name);
	}

	public virtual bool IsPanelActive(string name)
	{
		bool result = false;
		_Panel[] array = activePanels;
		int i = 0;
		int length = array.Length;
		for (; i < length; i++)
		{
			if (array[i].@object.name == name)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Matches by object identity rather than by name.
	/// </summary>
	public virtual bool IsPanelActive(GameObject _g)
	{
		bool result = false;
		_Panel[] array = activePanels;
		int i = 0;
		int length = array.Length;
		for (; i < length; i++)
		{
			if (array[i].@object == (UnityEngine.Object)_g)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// User Back entry; ignored while loading.
	/// </summary>
	public virtual void PanelHistory()
	{
		if (!app.manager.IsLoading())
		{
			PanelHistory(false);
		}
	}

	/// <summary>
	/// Empty history closes everything. A top panel with overrideDefaultBehaviour only gets its
	/// Close message. With two or more entries the previous panel is reopened if the user may
	/// access it. Example: [A,B] pops A and reopens it, giving [A].
	/// </summary>
	public virtual void PanelHistory(bool fromCode)
	{
		GalvoDexAppPanels galvoDexAppPanels = this;
		if (historyStack.Length > 0)
		{
			if (!isTransitioning)
			{
				if (historyStack[historyStack.Length - 1].overrideDefaultBehaviour)
				{
					galvoDexAppPanels.CallPanelClose(historyStack[historyStack.Length - 1]);
				}
				else if (historyStack.Length > 1)
				{
					if (galvoDexAppPanels.IsPanelAccesLevelEligible(historyStack[historyStack.Length - 2]))
					{
						StartCoroutine_Auto(PanelTransition(Pop(), ActionType.In, string.Empty));
					}
					else
					{
						// An ineligible previous panel is dropped and the step retried; each retry
						// shortens the history by one, so the recursion ends.
						galvoDexAppPanels.RemovePanelFromHistroy(historyStack[historyStack.Length - 2]);
						PanelHistory(true);
					}
				}
				else
				{
					if (historyStack.Length == 1)
					{
						galvoDexAppPanels.CallPanelClose(historyStack[historyStack.Length - 1]);
					}
					StartCoroutine_Auto(PanelTransitionAllOut());
					historyStack = new _Panel[0];
				}
			}
		}
		else
		{
			StartCoroutine_Auto(PanelTransitionAllOut());
		}
	}

	/// <summary>
	/// Runs only when activePanels is empty: adopts every stored panel whose object is active in
	/// the hierarchy, which picks up panels shown without this class, and reports whether any were
	/// found.
	/// </summary>
	public virtual bool CheckForPanels()
	{
		bool result = false;
		if (activePanels.Length == 0)
		{
			_Panel[] array = storedPanels;
			int i = 0;
			int length = array.Length;
			while (i < length)
			{
				if (array[i].@object.activeInHierarchy)
				{
					activePanels = (_Panel[])RuntimeServices.AddArrays(typeof(_Panel), activePanels, new _Panel[1] { array[i] });
					result = true;
				}
				i++;
			}
		}
		return result;
	}

	/// <summary>
	/// FreeUser panels need any state but authenticating, PremiumUser ones need premiumUser, and
	/// Authenticating ones need authenticating; All and any other level pass.
	/// </summary>
	private bool IsPanelAccesLevelEligible(_Panel panel)
	{
		bool result = true;
		if (panel.accessLevel == PanelAccessLevel.FreeUser)
		{
			if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating)
			{
				result = false;
			}
		}
		else if (panel.accessLevel == PanelAccessLevel.PremiumUser)
		{
			if (app.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.premiumUser)
			{
				result = false;
			}
		}
		else if (panel.accessLevel == PanelAccessLevel.Authenticating)
		{
			if (app.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating)
			{
				result = false;
			}
		}
		else if (panel.accessLevel == PanelAccessLevel.All)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Polls every 0.1 s until isTransitioning clears, so callers can yield on it.
	/// </summary>
	public virtual IEnumerator WaitForPanelTransitions()
	{
		while (isTransitioning)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return null;
	}

	/// <summary>
	/// Sizes the child "Bottom" to the visible buttons. Example: Bottom is 600 tall with 6 buttons
	/// active, so buttonSize is 100; if 4 stay visible the height becomes 400. First call: divider
	/// 1, lastSetPanelSize 400. Next call with 5 visible: 500 differs, divider becomes 1 − 400/500
	/// = 0.2 and lastSetPanelSize becomes 100.
	/// </summary>
	public virtual void SetPanel(_Panel panel)
	{
		if (panel != null && (bool)panel.@object)
		{
			GameObject gameObject = m3DStatic.FindObject(panel.@object, "Bottom");
			GalvoDexAppSandwichMenuButton[] componentsInChildren = panel.@object.GetComponentsInChildren<GalvoDexAppSandwichMenuButton>(true);
			if (gameObject != (UnityEngine.Object)null)
			{
				RectTransform component = gameObject.GetComponent<RectTransform>();
				int num = 0;
				int num2 = 0;
				GalvoDexAppSandwichMenuButton[] array = componentsInChildren;
				GalvoDexAppSandwichMenuButton[] array2 = array;
				int i = 0;
				int length = array2.Length;
				for (; i < length; i++)
				{
					if (array2[i].gameObject.activeSelf)
					{
						num2++;
					}
					num += SetButton(array2[i]);
				}
				// buttonSize is kept after the first call, so later calls use the original
				// per-button height even after Bottom was resized.
				if (panel.buttonSize == 0f)
				{
					panel.buttonSize = component.rect.height / (float)num2;
				}
				if (logMenuSetResults)
				{
					RenderSharp.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(panel.@object.name, " beállítva. Eredeti aktív gomb: "), num2), ". Új aktív gomb : "), num), ". Panel új mérete: "), panel.buttonSize * (float)num));
				}
				if (panel.divider == 0f)
				{
					panel.divider = 1f;
				}
				if (panel.buttonSize * (float)num != panel.lastSetPanelSize)
				{
					if (panel.lastSetPanelSize != 0f)
					{
						panel.divider = 1f - panel.lastSetPanelSize / (panel.buttonSize * (float)num);
					}
					// A top pivot makes the resize move only the bottom edge, keeping the top in
					// place.
					component.pivot = new Vector2(0.5f, 1f);
					component.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panel.buttonSize * (float)num);
					m3DStatic.AnchorsToCorners(component);
				}
				panel.lastSetPanelSize = panel.buttonSize * (float)num * panel.divider;
				return;
			}
			// Without a Bottom child, button visibility is still applied but nothing is resized.
			GalvoDexAppSandwichMenuButton[] array3 = componentsInChildren;
			GalvoDexAppSandwichMenuButton[] array4 = array3;
			int j = 0;
			int length2 = array4.Length;
			while (j < length2)
			{
				SetButton(array4[j]);
				j++;
			}
		}
		else
		{
			RenderSharp.Debug.LogError("Nincs panel object");
		}
	}

	/// <summary>
	/// Any failing condition hides the button; a statusSetFromCode of True or False overrides all
	/// of them. Returns 1 if the button ends up active, otherwise 0, which SetPanel sums. Example:
	/// a premium user and premium=false hide it unless statusSetFromCode is True.
	/// </summary>
	public virtual int SetButton(GalvoDexAppSandwichMenuButton b)
	{
		bool result = true;
		if (!b.buttonConditions.free && app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.authenticating)
		{
			result = false;
		}
		if (!b.buttonConditions.user && app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.freeUser)
		{
			result = false;
		}
		if (!b.buttonConditions.premium && app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser)
		{
			result = false;
		}
		if (!b.buttonConditions.ios && RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios)
		{
			result = false;
		}
		if (!b.buttonConditions.android && RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android)
		{
			result = false;
		}
		if (b.buttonConditions.hidden)
		{
			result = false;
		}
		if (b.buttonConditions.needAllowedSubscription && !app.manager.isSubscriptionAllowed)
		{
			result = false;
		}
		if (b.buttonConditions.needAllowedPlayStore && !app.manager.isPlayStoreAllowed)
		{
			result = false;
		}
		if (b.statusSetFromCode != TriBool.None)
		{
			if (b.statusSetFromCode == TriBool.True)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		b.gameObject.SetActive(result);
		return (!b.gameObject.activeSelf) ? 0 : 1;
	}

	private void InitializePanel(_Panel panel)
	{
		panel.init = true;
	}
}
