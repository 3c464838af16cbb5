/*
 * Runs a click-to-answer quiz over 3D scene objects in one of two modes. In Info mode a click
 * fills and shows an info window for the clicked object; in Game mode a click is graded against
 * the current question's right objects. GetClickObjects pairs each XML child node with same-named
 * colliders, and Update builds that list lazily once language data is loaded. Each active frame
 * Update raycasts from the mouse, picks one hit, optionally highlights it, sends clicks to
 * SwitchContent or DoRight/DoWrong, and animates flashing objects. The clickable flag gates input:
 * enter and continue set it, while exit and every answer clear it.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

#pragma warning disable 109

[System.Serializable]
public class LogicQuizClickOrszagJelkepek : LogicQuizClick
{	
	public string cameraAttributeName;
	public string cameraNamePrefix;
	public LogicQuizClickOrszagJelkepekGameType type;
	/// <summary>
	/// Alpha given to the hovered click collider's material; zero or less turns hover highlighting
	/// off and leaves the colliders' alpha untouched.
	/// </summary>
	public float highlightColliderAlpha;
	public WindowInfo windowInfo;
	/// <summary>
	/// Per-item flags passed to windowInfo when content is rebuilt; SetDebugMode clears them and
	/// later restores them from originalWindowInfoClosed.
	/// </summary>
	public Boolean[] windowInfoClosed;
	/// <summary>
	/// When non-empty, handed to windowInfo.SetItemOrder for item 0 on each rebuild.
	/// </summary>
	public int[] windowInfoItemOrder;
	public XMLDataConverter xmlDataConverter;
	/// <summary>
	/// Attribute on allNodes whose value is appended to the info window as an extra text item;
	/// empty means no extra item unless SwitchContent fills in its fallback.
	/// </summary>
	public string extraInfoAttribute;
	/// <summary>
	/// When true, SetSolutionCamera moves solutionTarget to the right object (renderer bounds
	/// center or transform position, per the next flag); when false, it only copies that object's
	/// rotation.
	/// </summary>
	public Boolean setSolutionCameraPosition;
	public Boolean setSolutionCameraRotationByPosition;
	public Transform center;
	public Transform solutionTarget;
	public kCameraControl solutionCamera;
	public int difficulty;
	/// <summary>
	/// Flash options used at the end of Update: hidden fades the flash color toward transparent,
	/// and scalable pulses localScale between flashingObjectsScale and 1 times the stored original
	/// scale.
	/// </summary>
	public Boolean hiddenFlashingObjects;
	public Boolean scalableFlashingObjects;
	public float flashingObjectsScale;
	private Boolean clickable;
	private Vector3 originalSolutionCameraPosition;
	private Quaternion originalSolutionCameraRotation;
	/// <summary>
	/// True means no pending move; DoShowQuestion clears it so that SetSolutionCamera repositions
	/// exactly once and then sets it again.
	/// </summary>
	private Boolean solutionCameraHasBeenSet;
	/// <summary>
	/// Parallel to objectsOriginalScales: a flashing renderer is scaled only if it appears here,
	/// and only relative to the scale at the same index.
	/// </summary>
	private GameObject[] objects;
	private Vector3[] objectsOriginalScales;
	private Boolean[] originalWindowInfoClosed;
	/// <summary>
	/// Index into allNodes.children stepped by the debug buttons in OnGUI.
	/// </summary>
	private int debugNodeIndex;
	/// <summary>
	/// Set when a different infoId arrives while the window is open: the window is hidden first,
	/// and Update rebuilds and reshows it once windowInfo is disabled.
	/// </summary>
	protected Boolean hideAndShow;
	/// <summary>
	/// Content index handed to xmlDataConverter; -1 means nothing is selected and makes
	/// SwitchContent do nothing.
	/// </summary>
	public int infoId;
	
	/// <summary>
	/// Empty arrays let the loops in Awake, Update and SwitchContent run without null checks, and
	/// the solution-camera flag starts true so nothing moves before the first question.
	/// </summary>
	public LogicQuizClickOrszagJelkepek()
	{

		cameraAttributeName = String.Empty;
		cameraNamePrefix = String.Empty;
		windowInfoClosed = new Boolean[0];
		windowInfoItemOrder = new int[0];
		extraInfoAttribute = String.Empty;
		// With 1.5, scalable flashing pulses between 150% and 100% of the original scale.
		flashingObjectsScale = 1.5f;
		solutionCameraHasBeenSet = true;
		objects = new GameObject[0];
		objectsOriginalScales = new Vector3[0];
		originalWindowInfoClosed = new Boolean[0];
		infoId = -1;
	}

	public override void DoEnterLogic(Boolean needReset) 
	{
		base.DoEnterLogic(needReset); 
		clickable = true;
	}

	public override void DoExitLogic(Boolean needReset) 
	{
		base.DoExitLogic(needReset); 
		clickable = false;
	}

	public override void DoContinueLogic() 
	{
		base.DoContinueLogic(); 
		clickable = true;
	}

	public override void DoGetCurrentQuestion() 
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion() 
	{
		base.DoStartCurrentQuestion();
	}

	public override void Awake()
	{
		int i;

		// Element-wise copy of the inspector flags, so SetDebugMode can restore them after
		// overwriting windowInfoClosed.
		for (i = 0; i < windowInfoClosed.Length; i++)
			originalWindowInfoClosed = (Boolean[])RuntimeServices.AddArrays(typeof(Boolean), originalWindowInfoClosed, new Boolean[] { windowInfoClosed[i] });
		
		// The local pose is kept so that SetSolutionCamera can restore it relative to a moved
		// target before each question.
		if (solutionCamera)
		{
			originalSolutionCameraPosition = solutionCamera.transform.localPosition;
			originalSolutionCameraRotation = solutionCamera.transform.localRotation;
		}
		
		cameraLinkManager = (CameraLinkManager)FindObjectOfType(typeof(CameraLinkManager));
		
		// At play time the colliders start disabled and the click meshes hidden; in the editor
		// only the references are refreshed.
		if (Application.isPlaying)
		{
			commonClickHandler = new CommonClickHandler(10, 0.025f);
			SetCollidersEnabled(false);
			HideClickMeshes();
		}
		else UpdateReferences();
	}

	/// <summary>
	/// Rebuilds clickObjects from scratch. For every child node, each collider under
	/// edit.clickParent whose name equals the node's click attribute becomes one entry, so the
	/// entry order follows node order. Each entry then records every renderer beneath it together
	/// with its original colors, which the flashing code lerps back toward.
	/// </summary>
	public override void GetClickObjects()
	{
		Component[] colliders = edit.clickParent.GetComponentsInChildren(typeof(Collider)) as Component[];
		
		clickObjects = new LogicQuizClickObjectData[0];
		
		int i = 0;
		int j = 0;
		
		for (i = 0; i < allNodes.children.Length; i++)
		{
			string clickName = allNodes.children[i].attributes[clickAttributeName] as string;
			int tmpClickObjectCount = 0;
			
			for (int k = 0; k < colliders.Length; k++)
			{
				if (((Collider)colliders[k]).name == clickName)
				{
					LogicQuizClickObjectData data = new LogicQuizClickObjectData();
					
					data.@object = ((Collider)colliders[k]).gameObject;
					data.click = (Collider)colliders[k];
					clickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), clickObjects, new LogicQuizClickObjectData[] { data });
					
					tmpClickObjectCount++;
				}
			}
			
			// A node matching zero or several colliders only logs a message; several matches still
			// each add an entry and shift every later index.
			if (tmpClickObjectCount != 1) Debug.Log(RuntimeServices.op_Addition("baj: ", clickName));
		}
		
		for (i = 0; i < clickObjects.Length; i++)
		{
			// Each entry's index equals its position, which GetInfoId(Collider) and
			// flashingIndexes rely on.
			clickObjects[i].index = i;
			
			if (clickObjects[i] != null && clickObjects[i].@object)
			{
				clickObjects[i].objects = new GameObject[0];
				clickObjects[i].originalObjectColors = new LogicQuizClickObjectColorData[0];
				
				Component[] renderers = clickObjects[i].@object.GetComponentsInChildren(typeof(Renderer));
				
				for (j = 0; j < renderers.Length; j++)
				{						
					clickObjects[i].objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), clickObjects[i].objects, new GameObject[] { ((Renderer)renderers[j]).gameObject });
					clickObjects[i].originalObjectColors = (LogicQuizClickObjectColorData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), clickObjects[i].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData((Renderer)renderers[j]) });
				}
			}
		}
	}

	public override System.Collections.IEnumerator DoShowQuestion(int shuffle)
	{
		// Base question display runs as its own coroutine; this one does not wait for it.
		StartCoroutine_Auto(base.DoShowQuestion(shuffle));
		
		if (rightClickObjects.Length > 0)
		{
			// Info is resolved from the current node, and the content is built without showing the
			// window.
			infoId = GetInfoId(currentNode);
			
			SwitchContent(false);
			
			// After one second the solution camera is armed, and SetSolutionCamera applies the
			// move on a later Update once the camera stops flying.
			yield return new WaitForSeconds(1);
			
			solutionCameraHasBeenSet = false;
		}
	}

	/// <summary>
	/// Called every active frame, but it acts once per question: it needs the flag cleared by
	/// DoShowQuestion, a camera that isn't flying, a solutionTarget and a first right object with a
	/// GameObject.
	/// </summary>
	public override void SetSolutionCamera()
	{
		if (rightClickObjects.Length > 0 && !solutionCameraHasBeenSet && !k.cameraManager.GetCurrentCamera().IsFlying() && solutionTarget && rightClickObjects[0] != null && rightClickObjects[0].@object)
		{
			if (setSolutionCameraPosition)
			{
				if (setSolutionCameraRotationByPosition)
				{
					// The target sits at the object's bounds center and is rotated to face from
					// there toward center.
					solutionTarget.position = rightClickObjects[0].@object.GetComponent<Renderer>().bounds.center;
					solutionTarget.rotation = Quaternion.LookRotation(center.position - solutionTarget.position);
				}
				else solutionTarget.position = rightClickObjects[0].@object.transform.position;
			}
			else solutionTarget.rotation = rightClickObjects[0].@object.transform.rotation;
			
			// The camera's local pose is reset under the moved target, then the camera refreshes
			// its stored originals from this new pose.
			solutionCamera.transform.localPosition = originalSolutionCameraPosition;
			solutionCamera.transform.localRotation = originalSolutionCameraRotation;
			solutionCamera.UpdateCameraOriginals();
			solutionCamera.UpdateTargetOriginals();
			
			solutionCameraHasBeenSet = true;
		}
	}

	public override void Start() 
	{
		base.Start();
	}

	public override void Update ()
	{
		if (isActive) windowInfo.UpdateImages();

		// dataLoaded turns true on the first frame the language XML exists and never goes back.
		if (!dataLoaded && kData.language.dataXML != null) dataLoaded = true;
		
		// While feedback is off, any rating other than Pending triggers DoWhatNext on every such
		// frame.
		if (!feedback && answerRating != QuizRating.Pending) DoWhatNext();
		
		if (Application.isPlaying && commonClickHandler != null)
		{
			if (isActive)
			{
				kCameraControl camera = k.cameraManager.GetCurrentCamera();
				RaycastHit[] hits = null;
			
				// Every collider along the mouse ray that the camera's culling mask allows is
				// collected, not just the first one.
				hits = Physics.RaycastAll(camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, camera.GetComponent<Camera>().cullingMask);
			
				float closestDistanceToCamera = float.PositiveInfinity;
				int hitIndex = - 1;
				int i = 0;
				int j = 0;
				
				for (i = 0; i < hits.Length; i++)
				{
					RaycastHit hit = (RaycastHit)hits[i];
					
					if (hit.collider)
					{
						Vector3 clickColliderCenter = hit.collider.transform.parent.position;
						// The chosen hit is the one whose point lies closest to its collider's
						// parent position, not to the camera; for example, hits 0.2 and 0.5 units
						// from their parents pick the first.
						float distanceToCamera = Vector3.Distance(clickColliderCenter, hit.point);
						
						if (distanceToCamera < closestDistanceToCamera)
						{
							closestDistanceToCamera = distanceToCamera;
							hitIndex = i;
						}
					}
				}
				
				// Only the hovered collider gets highlightColliderAlpha; all others are set back
				// to alpha 0 each frame, so the highlight follows the mouse.
				if (highlightColliderAlpha > 0)
				{
					for (j = 0; j < clickObjects.Length; j++)
					{
						if (hitIndex > -1 && hits[hitIndex].collider && hits[hitIndex].collider && hits[hitIndex].collider == clickObjects[j].click)
						{
							float alpha;
							Color cc;
							
							cc = clickObjects[j].click.gameObject.GetComponent<Renderer>().material.color;
							cc.a = alpha = highlightColliderAlpha;
							clickObjects[j].click.gameObject.GetComponent<Renderer>().material.color = cc;
						}
						else
						{
							float alpha2;
							Color cc2;
							
							cc2 = clickObjects[j].click.gameObject.GetComponent<Renderer>().material.color;
							cc2.a = alpha2 = 0;
							clickObjects[j].click.gameObject.GetComponent<Renderer>().material.color = cc2;
						}
					}
				}

				commonClickHandler.Update();
				
				// A left click counts only while clickable is set and the current camera exists
				// and isn't flying.
				if (commonClickHandler.leftButton.click && camera && !camera.IsFlying() && clickable)
				{
					if (type == LogicQuizClickOrszagJelkepekGameType.Info)
					{
						// Clicking empty space sets infoId to -1, so the SwitchContent call below
						// does nothing.
						if (hitIndex > -1) infoId = GetInfoId(hits[hitIndex].collider);
						else infoId = -1;
						
						SwitchContent();
					}
					else if (type == LogicQuizClickOrszagJelkepekGameType.Game && hitIndex > - 1 && rightClickObjects.Length > 0)
					{
						int tmpClickObjectIndex = GetClickObjectIndexByCollider(hits[hitIndex].collider);
						
						if (tmpClickObjectIndex > -1)
						{
							LogicQuizClickObjectData clickObject = clickObjects[tmpClickObjectIndex];
							
							// A click on any right object is correct; a wrong click also switches
							// to the first right object's camera after cameraSwitchDelay.
							if (IsClickObjectInArray(clickObject, rightClickObjects)) DoRight(rightClickObjects);
							else
							{
								DoWrong(rightClickObjects, clickObject);
								
								if (rightClickObjects[0] != null && rightClickObjects[0].camera)
									StartCoroutine_Auto(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
							}

							// The question is redrawn with newline padding when verticalSpace is
							// set, and colliders are disabled so that no second answer is taken.
							windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition(!verticalSpace ? string.Empty : "\n", GetQuestion(allNodes, currentNode, true)), !verticalSpace ? string.Empty : "\n"));
							SetCollidersEnabled(false);
						}
					}
				}
				
				// Click state is cleared every active frame after it has been read.
				commonClickHandler.Reset();
				
				// Second half of the hide-then-show swap from SwitchContent: once the window
				// reports disabled, content is rebuilt for the new infoId and shown only in Info
				// mode.
				if (windowInfo && hideAndShow && infoId > -1 && !windowInfo.enabled)
				{
					SwitchContent(type == LogicQuizClickOrszagJelkepekGameType.Info);
					
					hideAndShow = false;
				}

				SetSolutionCamera();
			}
			
			// Flashing also runs while inactive. PingPong over 0.8 keeps interpolation between 0.1
			// and 0.9; at Time.time 1.0 PingPong is 0.6, so interpolation is 0.7 and, with scale
			// 1.5, scale is 1.125.
			for (int i = 0; i < flashingIndexes.Length; i++)
			{
				float interpolation = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
				float scale = flashingObjectsScale - Mathf.PingPong(Time.time, 0.8f) * ((flashingObjectsScale - 1) / 0.8f);
				
				for (int j = 0; j < clickObjects[flashingIndexes[i]].objects.Length; j++)
				{
					for (int k = 0; k < clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length; k++)
					{
						// Colors are written only when the saved color count matches the
						// renderer's current material count, so every material k has an original
						// to lerp toward.
						if (clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length == clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length)
						{	
							for (int l = 0; l < objects.Length; l++)
							{
								if (scalableFlashingObjects && objects[l] == clickObjects[flashingIndexes[i]].objects[j]) clickObjects[flashingIndexes[i]].objects[j].transform.localScale = new Vector3(scale * objectsOriginalScales[l].x, scale * objectsOriginalScales[l].y, scale * objectsOriginalScales[l].z);
							}
							
							// Hidden mode lerps from the flash color toward the same color at
							// alpha 0, ignoring the originals.
							if (hiddenFlashingObjects)
							{
								Color fromColor = clickObjects[flashingIndexes[i]].flashObjectColor;
								Color toColor = fromColor;
								
								toColor.a = 0;
								
								clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[k].color = Color.Lerp(fromColor, toColor, interpolation);
							}
							else clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[k].color = Color.Lerp(clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[k], interpolation);
						}
					}
				}
			}
		}
		else if (edit.createReferences)
		{
			// Reached in edit mode or before the click handler exists; the request flag is cleared
			// so references are created once per request.
			CreateReferences();
			
			edit.createReferences = false;
		}
		
		// Click objects are built on the first frame the language XML is available, and again on
		// any frame where the list is still empty.
		if (kData.language.dataXML != null && kData.language.dataXML.children[xmlChildIndex] != null && clickObjects.Length == 0 && Application.isPlaying)
		{
			allNodes = kData.language.dataXML.children[xmlChildIndex];
			
			GetClickObjects();
		}
	}

	public override void SwitchContent()
	{
		SwitchContent(true);
	}

	/// <summary>
	/// Needs a converter, a window and infoId above -1. Content is rebuilt when the window is
	/// disabled or in Game mode; otherwise a different contentIndex hides the window and lets
	/// Update reshow it, while the same id leaves content as it is.
	/// </summary>
	public override void SwitchContent(Boolean showInfoWindow)
	{
		int i;

		if (xmlDataConverter && windowInfo && infoId > -1)
		{
			if (!windowInfo.enabled || type == LogicQuizClickOrszagJelkepekGameType.Game)
			{
				// The converter is pointed at this data set and infoId, and its Update runs at
				// once rather than on its own frame.
				xmlDataConverter.xmlChildIndex = xmlChildIndex;
				xmlDataConverter.contentIndex = infoId;
				xmlDataConverter.create = true;
				xmlDataConverter.Update();
				
				for (i = 0; i < windowInfoClosed.Length; i++)
					windowInfo.SetItemClosable(0, i, windowInfoClosed[i], windowInfoClosed[i]);
					
				if (windowInfoItemOrder.Length > 0) windowInfo.SetItemOrder(0, windowInfoItemOrder);
				
				XMLNode extraInfoNode = null;
				String extraInfoString = null;
				
				// A build without showing the window and with no attribute set falls back to a
				// fixed attribute name, and that value stays for later calls.
				if (!showInfoWindow && extraInfoAttribute == String.Empty) extraInfoAttribute = "feladat";
				if (extraInfoAttribute != String.Empty)
				{
					extraInfoNode = new XMLNode();
					extraInfoString = String.Empty;
					
					// A missing attribute still adds an item, with empty text.
					if (allNodes.HasAttribute(extraInfoAttribute))
						extraInfoString = RuntimeServices.op_Addition(extraInfoString, allNodes.attributes[extraInfoAttribute]);
						
					extraInfoNode.attributes.Add("text", extraInfoString);
					extraInfoNode.attributeNames = (String[])RuntimeServices.AddArrays(typeof(String), extraInfoNode.attributeNames, new String[] { "text" });
					
					windowInfo.AddItem(extraInfoNode, 0);
				}
				
				if (showInfoWindow) windowInfo.Show();
			}
			else if (xmlDataConverter.contentIndex != infoId)
			{
				if (showInfoWindow)
				{
					windowInfo.Hide();
					
					hideAndShow = true;
				}
			}

			windowInfo.UpdateImages();
		}
	}

	/// <summary>
	/// Returns the first child index whose node has the click attribute, compares equal to _node
	/// and differs from the current infoId, otherwise -1, so a node that is already shown yields
	/// -1.
	/// </summary>
	public override int GetInfoId(XMLNode _node)
	{
		int i;

		int[] clickableNodeIndexes = new int[0];
		String attribValue = String.Empty;
		
		if (_node.HasAttribute(clickAttributeName)) attribValue = _node.attributes[clickAttributeName];
		
		for (i = 0; i < allNodes.children.Length; i++)
			if (allNodes.children[i].HasAttribute(clickAttributeName)
				&& RuntimeServices.EqualityOperator(allNodes.children[i], _node)
				&& i != infoId)
				clickableNodeIndexes = (int[])RuntimeServices.AddArrays(typeof(int), clickableNodeIndexes, new int[] { i });
		
		return clickableNodeIndexes.Length > 0 ? clickableNodeIndexes[0] : -1;
	}

	/// <summary>
	/// Picks a random click-object index whose collider name matches c, skipping the current
	/// infoId; for example, matches 3 and 7 with infoId 3 leave only 7, and no match gives -1.
	/// </summary>
	public override int GetInfoId(Collider c)
	{
		int i;

		int[] clickableNodeIndexes = new int[0];
		
		for (i = 0; i < clickObjects.Length; i++)
			if (clickObjects[i].click.name == c.name && i != infoId)
				clickableNodeIndexes = (int[])RuntimeServices.AddArrays(typeof(int), clickableNodeIndexes, new int[] { i });
			
		return clickableNodeIndexes.Length > 0 ? clickableNodeIndexes[UnityEngine.Random.Range(0, clickableNodeIndexes.Length)] : -1;
	}

	/// <summary>
	/// Shared tail of all four DoRight/DoWrong overrides: it blocks clicks until enter or continue,
	/// and re-applies windowInfoClosed with the last argument forced to false.
	/// </summary>
	public override void AtAnswerClick()
	{
		int i;

		if (solutionCamera) DoSwitchCamera(solutionCamera.name);
		
		clickable = false;
		
		for (i = 0; i < windowInfoClosed.Length; i++)
			windowInfo.SetItemClosable(0, i, windowInfoClosed[i], false);
	}

	public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		base.DoRight(rightClickObjects);
		AtAnswerClick();
	}

	public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
	{
		base.DoWrong(rightClickObjects, wrongClickObject);
		AtAnswerClick();
	}

	public override void DoRight(int clickObjectRight)
	{
		base.DoRight(clickObjectRight);
		AtAnswerClick();
	}

	public override void DoWrong(int clickObjectRight, int clickObjectWrong)
	{
		base.DoWrong(clickObjectRight, clickObjectWrong);
		AtAnswerClick();
	}

	public override void SetDifficulty(object[] @params)
	{
		// Only the first parameter is read, unboxed as an int; the rest are ignored.
		difficulty = RuntimeServices.UnboxInt32(@params[0]);
	}

	public override void SetDebugMode(Boolean _active)
	{
		int i;

		// Debug on clears every flag and shows the window from node 0; debug off restores the
		// Awake snapshot and hides the window.
		for (i = 0; i < windowInfoClosed.Length; i++)
		{
			if (_active) windowInfoClosed[i] = false;
			else windowInfoClosed[i] = originalWindowInfoClosed[i];
		}
		
		if (_active)
		{
			debugNodeIndex = 0;
			windowInfo.Show();
		}
		else windowInfo.Hide();
	}

	public override void DebugLogicWindow()
	{
		DebugLogicWindow(true);
	}

	public override void DebugLogicWindow(Boolean debug)
	{
		base.DebugLogicWindow(debug);
		SetDebugMode(debug);
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}

	public override void ResetData()
	{
		base.ResetData();
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
	}
	
	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}

	public override void OnReady()
	{
		int i;
		int j;
		int n;

		// Assigns each click object listed in a node's click attribute the camera named
		// cameraNamePrefix plus that node's camera attribute. The attribute is split on the first
		// delimiter character, and the first matching name wins.
		if (!kUtils.StringEmpty(cameraAttributeName))
		{
			XMLNode node = kData.language.dataXML.children[xmlChildIndex];
				
			if (node != null)
			{
				try
				{
					for (i = 0; i < node.children.Length; i++)
					{
						String camName = String.Empty;
						
						if (node.children[i].HasAttribute(cameraAttributeName) &&
							node.children[i].HasAttribute(clickAttributeName))
						{
							camName = RuntimeServices.op_Addition(cameraNamePrefix, node.children[i].attributes[cameraAttributeName]);
							
							String[] clickObjectNames = node.children[i].attributes[clickAttributeName].Split(clickAttributeNameDelimiter[0]);
							
							for (j = 0; j < clickObjects.Length; j++)
							{
								for (n = 0; n < clickObjectNames.Length; n++)
								{
									if (clickObjects[j].click.name == clickObjectNames[n])
									{
										clickObjects[j].camera = k.cameraManager.GetCamera(camName);
										break;
									}
								}
								
								// An entry without child renderers gets its own object and its
								// Renderer as its only flash target; once filled, later nodes skip
								// it.
								if (clickObjects[j].objects.Length == 0)
								{
									clickObjects[j].objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), clickObjects[j].objects, new GameObject[] { clickObjects[j].@object });
									clickObjects[j].originalObjectColors = (LogicQuizClickObjectColorData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), clickObjects[j].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData((Renderer)clickObjects[j].@object.GetComponent(typeof(Renderer))) });
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}

	public override void OnGUI()
	{
		if (debugLogicWindow)
		{
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			
			Rect rect = windowQuiz.GetWindowRect();
			
			float height = 25;
			// With height 25, the buttons sit 31.25 above the screen bottom, unless the quiz
			// window ends within 50 of it, in which case they move to 6.25 below the top.
			float positionY = kScreen.rect.top + kScreen.rect.height - height * 1.25f;
			
			if (rect.y + rect.height > kScreen.rect.height - height * 2)
				positionY = kScreen.rect.top + height * 0.25f;

			Rect leftButtonRect = new Rect(rect.x, positionY, rect.width * 0.3f, height);
			Rect rightButtonRect = new Rect(rect.x + rect.width - rect.width * 0.3f, positionY, rect.width * 0.3f, height);
			Boolean makeChanges = false;
			
			// >> works while a next child exists and << while the index is above 0; each moves
			// currentNode along with debugNodeIndex.
			if (allNodes.children.Length > debugNodeIndex + 1 && GUI.Button(rightButtonRect, ">>", GUI.skin.button))
			{
				currentNode = allNodes.children[debugNodeIndex += 1];
				
				makeChanges = true;
			}

			if (debugNodeIndex > 0 && GUI.Button(leftButtonRect, "<<", GUI.skin.button))
			{
				currentNode = allNodes.children[debugNodeIndex -= 1];
				
				makeChanges = true;
			}
			
			// With no ids given yet, node 0 is selected and id "0" is marked as given, which
			// forces a refresh.
			if (hasGivenIds.Length == 0)
			{
				currentNode = allNodes.children[hasGivenIds.Length];
				
				SetObjectIdToGiven(RuntimeServices.op_Addition(hasGivenIds.Length, string.Empty));
				
				makeChanges = true;
			}

			// The refresh points the score at the debug index, redisplays the question, resets
			// objects, flashes the right objects and recomputes infoId from the node.
			if (makeChanges)
			{
				logicControl.scores.current = debugNodeIndex;
				
				StartCoroutine_Auto(DoShowQuestion(0));
				ResetObjects();
				FlashRight(rightClickObjects);
				
				infoId = GetInfoId(currentNode);
				windowInfo.UpdateImages();
			}
		}
	}
}
