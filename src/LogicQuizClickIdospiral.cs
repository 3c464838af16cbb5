/*
 * Runs a click-the-object quiz round in a Unity scene. On play, Awake collects each clickObjects
 * entry's renderers and original colors. Update casts a ray from the current camera on a left
 * click and maps the nearest hit collider back to an entry. DoShowQuestion reads the current XML
 * node into rightClickObjects: either a plain set of accepted objects, or a single queue entry
 * holding ordered steps. Clicks are scored against that set, and FlashObject records indices in
 * flashingIndexes, which Update animates until ResetObjects restores the saved colors. In the
 * editor, CreateReferences pairs mesh children with click children by prefixed name, and OnReady
 * assigns cameras to entries from one XML child list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ExecuteInEditMode makes Awake and Update run in the editor too, which is why both branch on
/// Application.isPlaying.
/// </summary>
[Serializable()]
[ExecuteInEditMode()]
public class LogicQuizClickIdospiral : LogicQuizClick
{
	/// <summary>
	/// Attribute that OnReady reads from each XML question node to get a camera name; an empty
	/// value skips camera assignment entirely.
	/// </summary>
	public	string	 	cameraAttributeName;
	/// <summary>
	/// Index into the language data XML's children, picking the node whose children OnReady scans
	/// for camera assignments.
	/// </summary>
	public	int	 	cameraXmlChildIndex;
	/// <summary>
	/// Second window that receives the event and year texts, separate from windowQuiz, which shows
	/// the question.
	/// </summary>
	public	WindowQuizIdospiral 	windowQuizIdospiral;

	public LogicQuizClickIdospiral()
	{
		this.cameraAttributeName = "nolang_kamera";
	}

	/// <summary>
	/// In play mode, builds the renderer and color tables used for flashing; in the editor, only
	/// refreshes entry labels.
	/// </summary>
	public override void Awake()
	{
		if ((Application.isPlaying == true))
		{
			base.Awake();
			int	a = 0;
			int	b = 0;
			// Update calls this handler's Update and Reset on every active frame and reads its
			// left-button click.
			this.commonClickHandler = new CommonClickHandler(Convert.ToSingle(10), (float)(0.025));
			a = 0;
			while (a < this.clickObjects.Length)
			{
				this.clickObjects[a].index = a;
				if (((this.clickObjects[a] != null) && (this.clickObjects[a].@object)))
				{
					// Both arrays are emptied first so a repeated Awake does not append to old
					// contents.
					this.clickObjects[a].objects = new GameObject[0];
					this.clickObjects[a].originalObjectColors = new LogicQuizClickObjectColorData[0];
					// Collects every Renderer under the object, the object included. objects and
					// originalObjectColors are appended in lockstep, so index i pairs a renderer's
					// GameObject with its saved colors; ResetObjects and the flashing loop depend
					// on that pairing.
					Component[] componentsInChildren = this.clickObjects[a].@object.GetComponentsInChildren(typeof(Renderer));
					int i = 0;
					Component[] componentsInChildrentemp5 = componentsInChildren;
					for (i=0; i<componentsInChildrentemp5.Length; i++)
					{
						Component r = componentsInChildren[i];
						this.clickObjects[a].objects = ((GameObject[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), this.clickObjects[a].objects, new GameObject[] {((Renderer)r).gameObject})));
						this.clickObjects[a].originalObjectColors = ((LogicQuizClickObjectColorData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[a].originalObjectColors, new LogicQuizClickObjectColorData[] {new LogicQuizClickObjectColorData(((Renderer)r))})));
					}
				}
				a = a + 1;
			}
			// Colliders start disabled and click meshes hidden; ResetObjects turns colliders back
			// on when a question is entered.
			this.SetCollidersEnabled(false);
			this.HideClickMeshes();
		}
		else
		{
			this.UpdateReferences();
		}
	}

	/// <summary>
	/// Hides a click collider's renderer only when it sits on a different GameObject than the
	/// visible mesh, so a mesh that is its own click target stays visible.
	/// </summary>
	public override void HideClickMeshes()
	{
		int	a = 0;
		a = 0;
		while (a < this.clickObjects.Length)
		{
			if (((this.clickObjects[a] != null) && (this.clickObjects[a].@object)) && ((this.clickObjects[a].click) && ((this.clickObjects[a].@object != this.clickObjects[a].click.gameObject) && this.clickObjects[a].click.GetComponent<Renderer>())))
			{
				this.clickObjects[a].click.GetComponent<Renderer>().enabled = false;
			}
			a = a + 1;
		}
	}

	/// <summary>
	/// Rebuilds clickObjects from scratch. For example, with clickPrefix "c_", mesh child "Tower"
	/// pairs with click child "c_Tower" only if that child has a Collider. Only the first match is
	/// used, and mesh children with no match are left out. Nothing is paired unless both parents
	/// are set.
	/// </summary>
	public override void CreateReferences()
	{
		this.clickObjects = new LogicQuizClickObjectData[0];
		int	a = 0;
		int	b = 0;
		GameObject[] meshChildren = new GameObject[0];
		GameObject[] clickChildren = new GameObject[0];
		if ((this.edit.meshParent))
		{
			Component[] componentsInChildren = this.edit.meshParent.GetComponentsInChildren(typeof(Transform));
			int i = 0;
			Component[] componentsInChildrentemp6 = componentsInChildren;
			for (i=0; i<componentsInChildrentemp6.Length; i++)
			{
				Component r = componentsInChildren[i];
				// GetComponentsInChildren returns the whole hierarchy, parent included, so these
				// two tests keep only direct children.
				if (((this.edit.meshParent.transform != (Transform)r) && (((Transform)r).parent == this.edit.meshParent.transform)))
				{
					meshChildren = ((GameObject[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), meshChildren, new GameObject[] {((Transform)r).gameObject})));
				}
			}
		}
		if ((this.edit.clickParent))
		{
			Component[] componentsInChildren2 = this.edit.clickParent.GetComponentsInChildren(typeof(Transform));
			int i = 0;
			Component[] componentsInChildrentemp7 = componentsInChildren2;
			for (i=0; i<componentsInChildrentemp7.Length; i++)
			{
				Component r2 = componentsInChildren2[i];
				if (((this.edit.clickParent.transform != (Transform)r2) && (((Transform)r2).parent == this.edit.clickParent.transform)))
				{
					clickChildren = ((GameObject[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), clickChildren, new GameObject[] {((Transform)r2).gameObject})));
				}
			}
		}
		if (((this.edit.meshParent) && (this.edit.clickParent)))
		{
			a = 0;
			while (a < meshChildren.Length)
			{
				b = 0;
				while (b < clickChildren.Length)
				{
					if (((this.edit.clickPrefix + meshChildren[a].name) == clickChildren[b].name) && (clickChildren[b].GetComponent<Collider>()))
					{
						LogicQuizClickObjectData logicQuizClickObjectData = new LogicQuizClickObjectData();
						logicQuizClickObjectData.@object = meshChildren[a];
						logicQuizClickObjectData.click = clickChildren[b].GetComponent<Collider>();
						if ((logicQuizClickObjectData.click))
						{
							logicQuizClickObjectData.name = logicQuizClickObjectData.click.name;
						}
						this.clickObjects = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.clickObjects, new LogicQuizClickObjectData[] {logicQuizClickObjectData})));
						// Stops at the first matching click child, so each mesh child yields at
						// most one entry.
						break;
					}
					b = b + 1;
				}
				a = a + 1;
			}
		}
	}

	/// <summary>
	/// Labels each entry with its index, e.g. "0# " followed by the collider name; entries without
	/// a collider keep their old name.
	/// </summary>
	public override void UpdateReferences()
	{
		int	a = 0;
		a = 0;
		while (a < this.clickObjects.Length)
		{
			if (((bool)(this.clickObjects[a].click)))
			{
				this.clickObjects[a].name = Convert.ToString(a + "# " + this.clickObjects[a].click.name);
			}
			a = a + 1;
		}
	}

	/// <summary>
	/// Entering, exiting and continuing all call ResetObjects after the base step: colors are
	/// restored, colliders re-enabled and flashing cleared on each state change.
	/// </summary>
	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		this.ResetObjects();
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		this.ResetObjects();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		this.ResetObjects();
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}

	public override void ResetCamera()
	{
		base.ResetMainCamera();
	}

	/// <summary>
	/// Entries without a collider are skipped rather than failing.
	/// </summary>
	public override void SetCollidersEnabled(bool _enabled)
	{
		int	a = 0;
		a = 0;
		while (a < this.clickObjects.Length)
		{
			if (((bool)(this.clickObjects[a].click)))
			{
				this.clickObjects[a].click.enabled = _enabled;
			}
			a = a + 1;
		}
	}

	public override void Update()
	{
		if ((Application.isPlaying == true))
		{
			if (((!this.dataLoaded) && (kData.language.dataXML != null)))
			{
				this.dataLoaded = true;
			}
			// With no feedback component, a rated answer moves on at once through DoWhatNext.
			if (((!this.feedback) && (this.answerRating != QuizRating.Pending)))
			{
				this.DoWhatNext();
			}
			int	a = 0;
			int	b = 0;
			int	c = 0;
			if ((this.isActive == true))
			{
				this.commonClickHandler.Update();
				if ((this.commonClickHandler.leftButton.click == true))
				{
					kCameraControl kCameraControl = k.cameraManager.GetCurrentCamera();
					RaycastHit[] hits = null;
					// RaycastAll returns hits in no set order and only on layers in the camera's
					// culling mask, so the loop below picks the nearest one itself.
					hits = Physics.RaycastAll(kCameraControl.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, kCameraControl.GetComponent<Camera>().cullingMask);
					float	f = float.PositiveInfinity;
					int	e = -1;
					a = 0;
					while (a < hits.Length)
					{
						RaycastHit raycastHit = hits[a];
						// The negated test is a strict less-than, so on equal distances the
						// earlier hit is kept.
						if (((raycastHit.collider) && (!(raycastHit.distance >= f))))
						{
							f = raycastHit.distance;
							e = a;
						}
						a = a + 1;
					}
					// An empty rightClickObjects means no question is set up, so clicks are
					// ignored; clicks on colliders outside clickObjects give -1 and are ignored
					// too.
					if (((e > -1) && (rightClickObjects.Length > 0)))
					{
						int	clickObjectIndexByCollider = this.GetClickObjectIndexByCollider(hits[e].collider);
						if ((clickObjectIndexByCollider > -1))
						{
							LogicQuizClickObjectData clickObject = this.clickObjects[clickObjectIndexByCollider];
							// Queue mode: one entry flagged queue holds ordered steps in
							// queueIndexes. Each step lists indices into clickObjects, and a
							// finished step has its list emptied, not removed.
							if (((rightClickObjects.Length == 1) && (rightClickObjects[0].queue == true)))
							{
								LogicQuizClickObjectData logicQuizClickObjectData = rightClickObjects[0];
								int	d = 0;
								a = 0;
								// The first non-empty step found is the current step d.
								while (a < logicQuizClickObjectData.queueIndexes.Length)
								{
									if ((logicQuizClickObjectData.queueIndexes[a].list.Length > 0))
									{
										d = a;
										LogicQuizClickObjectData[] stepObjects = new LogicQuizClickObjectData[0];
										b = 0;
										while (b < logicQuizClickObjectData.queueIndexes[d].list.Length)
										{
											stepObjects = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), stepObjects, new LogicQuizClickObjectData[] {this.clickObjects[logicQuizClickObjectData.queueIndexes[d].list[b]]})));
											b = b + 1;
										}
										// Clicking any object of the current step completes the
										// whole step.
										if ((this.IsClickObjectInArray(clickObject, stepObjects) == true))
										{
											// Example: with three steps, a correct click in step 0
											// flashes that step, disables its colliders and
											// empties its list. The next click is tested against
											// step 1. A correct click in step 2 (a == 3 - 1)
											// scores the question right.
											if ((a == (logicQuizClickObjectData.queueIndexes.Length - 1)))
											{
												b = 0;
												while (b < stepObjects.Length)
												{
													this.FlashObject(stepObjects[b], this.rightColor, this.GetClickObjectIndexByCollider(stepObjects[b].click));
													b = b + 1;
												}
												base.DoRight();
												this.SetCollidersEnabled(false);
											}
											else
											{
												b = 0;
												while (b < stepObjects.Length)
												{
													this.FlashObject(stepObjects[b], this.rightColor, this.GetClickObjectIndexByCollider(stepObjects[b].click));
													stepObjects[b].click.enabled = false;
													b = b + 1;
												}
												logicQuizClickObjectData.queueIndexes[d].list = new int[0];
											}
										}
										else
										{
											// A wrong click shows the current step's right
											// objects, flashes the clicked one in wrongColor,
											// scores wrong and locks all colliders.
											b = 0;
											while (b < stepObjects.Length)
											{
												this.FlashObject(stepObjects[b], this.rightColor, this.GetClickObjectIndexByCollider(stepObjects[b].click));
												b = b + 1;
											}
											this.FlashObject(clickObject, this.wrongColor, clickObjectIndexByCollider);
											base.DoWrong();
											this.SetCollidersEnabled(false);
										}
										break;
									}
									a = a + 1;
								}
								// Builds 1-based step numbers up to the current step, e.g. d = 1
								// gives {1, 2}, so GetQuestion appends the titles of both steps.
								int[] stepNumbers = new int[0];
								a = 0;
								while (a <= d)
								{
									stepNumbers = ((int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), stepNumbers, new int[] {a + 1})));
									a = a + 1;
								}
								this.windowQuiz.SetQuestion(Convert.ToString(((!(this.verticalSpace)) ? "" : "\n") + this.GetQuestion(this.allNodes, this.currentNode, true, stepNumbers) + ((!(this.verticalSpace)) ? "" : "\n")));
							}
							else
							{
								// Plain mode: clicking any accepted object scores right; either
								// way every accepted object is flashed.
								if ((this.IsClickObjectInArray(clickObject, rightClickObjects) == true))
								{
									this.DoRight(rightClickObjects);
								}
								else
								{
									this.DoWrong(rightClickObjects, clickObject);
									// On a wrong answer, switches to the camera assigned to the
									// first right object after cameraSwitchDelay.
									if (((rightClickObjects[0] != null) && (bool)(rightClickObjects[0].camera)))
									{
										this.StartCoroutine_Auto(this.DoSwitchCamera(rightClickObjects[0].camera.name, this.cameraSwitchDelay));
									}
								}
								// Shows the year from the node's ev attribute after an answer in
								// plain mode; the queue branch does not update it.
								this.windowQuizIdospiral.SetQuestionYear(this.allNodes.attributes["header2"], this.currentNode.attributes["ev"]);
								this.SetCollidersEnabled(false);
							}
						}
					}
				}
				// Reset runs every active frame, whether or not a click happened.
				this.commonClickHandler.Reset();
				a = 0;
				while (a < this.flashingIndexes.Length)
				{
					// PingPong(t, 0.8) moves 0 → 0.8 → 0 over 1.6 s, so f swings between 0.1 and
					// 0.9. Each material then pulses between mostly the flash color and mostly its
					// original color.
					float	f = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
					b = 0;
					while (b < this.clickObjects[this.flashingIndexes[a]].objects.Length)
					{
						c = 0;
						while (c < this.clickObjects[this.flashingIndexes[a]].objects[b].GetComponent<Renderer>().materials.Length)
						{
							// A material is animated only when the saved color count matches the
							// renderer's current material count.
							if ((this.clickObjects[this.flashingIndexes[a]].originalObjectColors[b].materialColor.Length == this.clickObjects[this.flashingIndexes[a]].objects[b].GetComponent<Renderer>().materials.Length))
							{
								this.clickObjects[this.flashingIndexes[a]].objects[b].GetComponent<Renderer>().materials[c].color = Color.Lerp(this.clickObjects[this.flashingIndexes[a]].flashObjectColor, this.clickObjects[this.flashingIndexes[a]].originalObjectColors[b].materialColor[c], f);
							}
							c = c + 1;
						}
						b = b + 1;
					}
					a = a + 1;
				}
			}
		}
		else if (this.edit.createReferences)
		{
			// createReferences works as a one-shot editor switch: it is cleared once the pairing
			// has run.
			this.CreateReferences();
			this.edit.createReferences = false;
		}
	}

	/// <summary>
	/// Linear scan; returns false for an empty array.
	/// </summary>
	public override bool IsClickObjectInArray(LogicQuizClickObjectData clickObject, LogicQuizClickObjectData[] array)
	{
		int	a = 0;
		while (a < array.Length)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(array[a], clickObject))
			{
				return true;
			}
			a = a + 1;
		}
		return false;
	}

	/// <summary>
	/// Returns the first entry whose collider equals the given one, or -1 if none does.
	/// </summary>
	public override int GetClickObjectIndexByCollider(Collider collider)
	{
		int	a = 0;
		a = 0;
		while (a < this.clickObjects.Length)
		{
			if ((this.clickObjects[a].click == collider))
			{
				return a;
			}
			a = a + 1;
		}
		return -1;
	}

	/// <summary>
	/// Exact, case-sensitive match; false for an empty array.
	/// </summary>
	public override bool IsStringInArray(string s, string[] array)
	{
		int	a = 0;
		while (a < array.Length)
		{
			if ((array[a] == s))
			{
				return true;
			}
			a = a + 1;
		}
		return false;
	}

	public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		base.DoRight();
		this.FlashRight(rightClickObjects);
	}

	/// <summary>
	/// Entries without a collider are skipped, since FlashObject's index is found through the
	/// collider.
	/// </summary>
	public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		int	a = 0;
		a = 0;
		while (a < rightClickObjects.Length)
		{
			if (((bool)(rightClickObjects[a].click)))
			{
				this.FlashObject(rightClickObjects[a], this.rightColor, this.GetClickObjectIndexByCollider(rightClickObjects[a].click));
			}
			a = a + 1;
		}
	}

	/// <summary>
	/// Shows every right object as well as the wrong one, so the player sees the answer.
	/// </summary>
	public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
	{
		base.DoWrong();
		this.FlashRight(rightClickObjects);
		if (((bool)(wrongClickObject.click)))
		{
			this.FlashObject(wrongClickObject, this.wrongColor, this.GetClickObjectIndexByCollider(wrongClickObject.click));
		}
	}

	/// <summary>
	/// Index-based variants use the index both to pick the entry and as the flashing index.
	/// </summary>
	public override void DoRight(int clickObjectRight)
	{
		base.DoRight();
		this.FlashObject(this.clickObjects[clickObjectRight], this.rightColor, clickObjectRight);
	}

	public override void DoWrong(int clickObjectRight, int clickObjectWrong)
	{
		base.DoWrong();
		this.FlashObject(this.clickObjects[clickObjectRight], this.rightColor, clickObjectRight);
		this.FlashObject(this.clickObjects[clickObjectWrong], this.wrongColor, clickObjectWrong);
	}

	/// <summary>
	/// Restores each renderer's saved colors by matching index, re-enables colliders and empties
	/// flashingIndexes, which stops the pulse in Update.
	/// </summary>
	public override void ResetObjects()
	{
		int	a = 0;
		int	b = 0;
		a = 0;
		while (a < this.clickObjects.Length)
		{
			if (((this.clickObjects[a] != null) && (this.clickObjects[a].@object)))
			{
				b = 0;
				while (b < this.clickObjects[a].objects.Length)
				{
					this.SetMaterialColor(this.clickObjects[a].objects[b].GetComponent<Renderer>(), ((LogicQuizClickObjectColorData)(this.clickObjects[a].originalObjectColors[b])));
					b = b + 1;
				}
			}
			a = a + 1;
		}
		this.SetCollidersEnabled(true);
		this.flashingIndexes = new int[0];
	}

	public override void SetMaterialColor(Renderer renderer, LogicQuizClickObjectColorData colorData)
	{
		int	a = 0;
		// Stops at the shorter of the material count and the saved color count, so a mismatch
		// leaves extra materials unchanged.
		while ((a < renderer.materials.Length) && (a < colorData.materialColor.Length))
		{
			renderer.materials[a].color = colorData.materialColor[a];
			a = a + 1;
		}
	}

	/// <summary>
	/// Sets only each renderer's material color at once, then stores the flash color and index so
	/// Update pulses every material of the entry.
	/// </summary>
	public override void FlashObject(LogicQuizClickObjectData clickObject, Color color, int clickObjectIndex)
	{
		int	a = 0;
		a = 0;
		while (a < clickObject.objects.Length)
		{
			clickObject.objects[a].GetComponent<Renderer>().material.color = color;
			a = a + 1;
		}
		clickObject.flashObjectColor = color;
		this.flashingIndexes = ((int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), this.flashingIndexes, new int[] {clickObjectIndex})));
	}

	/// <summary>
	/// Both shorter overloads chain to the four-argument version: no click title, then no step
	/// numbers.
	/// </summary>
	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode)
	{
		return this.GetQuestion(allNodes, currentNode, false);
	}

	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle)
	{
		return this.GetQuestion(allNodes, currentNode, includeClickTitle, new int[0]);
	}

	/// <summary>
	/// Joins the question attribute of allNodes and then of currentNode. Example: with title
	/// attribute "t" and step numbers {1, 2}, where t1 is "A" and t2 is "B", it appends "\n\nA\nB".
	/// The title block is added only if at least one title exists. The separator is added even when
	/// a step's title is missing.
	/// </summary>
	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle, int[] queueIndexes)
	{
		int	a = 0;
		string	s = string.Empty;
		if ((allNodes.HasAttribute(this.questionAttributeName) == true))
		{
			s = Convert.ToString(s + allNodes.attributes[this.questionAttributeName]);
		}
		if ((currentNode.HasAttribute(this.questionAttributeName) == true))
		{
			s = Convert.ToString(s + currentNode.attributes[this.questionAttributeName]);
		}
		if ((includeClickTitle == true))
		{
			bool	hasTitle = false;
			string	titleText = "\n\n";
			if ((queueIndexes.Length > 0))
			{
				a = 0;
				while (a < queueIndexes.Length)
				{
					if ((currentNode.HasAttribute(Convert.ToString(this.clickTitleAttributeName + queueIndexes[a])) == true))
					{
						hasTitle = true;
						titleText = Convert.ToString(titleText + currentNode.attributes[Convert.ToString(this.clickTitleAttributeName + queueIndexes[a])]);
					}
					if ((a < (queueIndexes.Length - 1)))
					{
						titleText = Convert.ToString(titleText + "\n");
					}
					a = a + 1;
				}
			}
			else
			{
				if ((currentNode.HasAttribute(this.clickTitleAttributeName) == true))
				{
					hasTitle = true;
					titleText = Convert.ToString(titleText + currentNode.attributes[this.clickTitleAttributeName]);
				}
			}
			if ((hasTitle == true))
			{
				s = Convert.ToString(s + titleText);
			}
		}
		return s;
	}

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		int	i = 0;
		int	j = 0;
		// Polls every 0.5 s until currentNode is set, logging each wait.
		while (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.currentNode, null))
		{
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Debug.Log("!currentNode");
		}
		if ((((bool)(this.windowQuiz)) && ((this.gotNodes == true) && (this.currentNode != null))))
		{
			this.windowQuiz.SetQuestion(Convert.ToString(((!(this.verticalSpace)) ? "" : "\n") + this.GetQuestion(this.allNodes, this.currentNode) + ((!(this.verticalSpace)) ? "" : "\n")));
			if ((this.currentNode.HasAttribute("esemeny") == true) && (this.allNodes.HasAttribute("header1") == true))
			{
				this.windowQuizIdospiral.SetQuestionEvent(this.allNodes.attributes["header1"], this.currentNode.attributes["esemeny"]);
				// The year shows "?" until an answer reveals it in Update.
				this.windowQuizIdospiral.SetQuestionYear(this.allNodes.attributes["header2"], "?");
			}
			this.rightClickObjects = new LogicQuizClickObjectData[0];
			if ((this.currentNode.HasAttribute(this.clickAttributeName) == true))
			{
				string	s = this.currentNode.attributes[this.clickAttributeName];
				// Splits only on the first character of clickAttributeNameDelimiter.
				string[] clickNameFields = s.Split(new char[] {this.clickAttributeNameDelimiter[0]});
				i = 0;
				while (i < this.clickObjects.Length)
				{
					if ((this.clickObjects[i] != null) && (this.clickObjects[i].click) &&
						(this.IsStringInArray(this.clickObjects[i].click.name, clickNameFields) == true))
					{
						this.rightClickObjects = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.rightClickObjects, new LogicQuizClickObjectData[] {this.clickObjects[i]})));
					}
					i = i + 1;
				}
			}
			else
			{
				// Queue mode reads numbered attributes, the click attribute name followed by 1, 2
				// and so on up to 99. It stops at the first missing number, and each present
				// number becomes one step.
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				i = 1;
				while (i < 100)
				{
					if ((this.currentNode.HasAttribute(Convert.ToString(this.clickAttributeName + i)) == true))
					{
						string	s = this.currentNode.attributes[Convert.ToString(this.clickAttributeName + i)];
						string[] clickNames = s.Split(new char[] {this.clickAttributeNameDelimiter[0]});
						queueClickObject.queueIndexes = ((LogicQuizClickObjectQueueIndexData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[] {new LogicQuizClickObjectQueueIndexData()})));
						j = 0;
						while (j < this.clickObjects.Length)
						{
							if (((bool)(this.clickObjects[j].click)) && (this.IsStringInArray(this.clickObjects[j].click.name, clickNames) == true))
							{
								queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = ((int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list, new int[] {j})));
							}
							j = j + 1;
						}
					}
					else
					{
						break;
					}
					i = i + 1;
				}
				this.rightClickObjects = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.rightClickObjects, new LogicQuizClickObjectData[] {queueClickObject})));
			}
			base.DoShowScore();
			// Shows the window only if it is disabled or fading out, so a visible window is not
			// shown twice.
			if ((this.windowQuiz.enabled == false) || (this.windowQuiz.GetFadingState() == GUIFadingState.FadingOut))
			{
				this.windowQuiz.Show();
			}
		}
		if ((bool)(this.feedback))
		{
			this.feedback.PrepareFeedback();
		}
	}

	/// <summary>
	/// Coerces the first parameter to a GameObject and forwards it.
	/// </summary>
	public override void ObjectClick(object[] @params)
	{
		object p0 = @params[0];
		if (!(p0 is GameObject))
		{
			p0 = ((GameObject)(Boo.Lang.Runtime.RuntimeServices.Coerce(p0, typeof(UnityEngine.GameObject))));
		}
		UnityEngine.GameObject go = (UnityEngine.GameObject)p0;
		this.ObjectClick(go);
	}

	/// <summary>
	/// Only logs; answers are scored by the raycast in Update.
	/// </summary>
	public override void ObjectClick(GameObject @object)
	{
		if ((this.isActive == true))
		{
			MonoBehaviour.print("click: " + @object.name);
		}
		else
		{
			UnityEngine.Debug.LogWarning("ObjectClick() called on inactive logic");
		}
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
		this.ResetObjects();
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

	/// <summary>
	/// For each child node that has both the camera attribute and the click attribute, assigns the
	/// named camera to every entry whose collider name is listed. An exception stops the scan
	/// silently, so later nodes are not processed.
	/// </summary>
	public override void OnReady()
	{
		int	a = 0;
		int	b = 0;
		if ((!kUtils.StringEmpty(this.cameraAttributeName)))
		{
			XMLNode xMLNode = kData.language.dataXML.children[this.cameraXmlChildIndex];
			if ((xMLNode != null))
			{
				try
				{
					a = 0;
					while (a < xMLNode.children.Length)
					{
						string	s = string.Empty;
						if (((xMLNode.children[a].HasAttribute(this.cameraAttributeName) == true) && (xMLNode.children[a].HasAttribute(this.clickAttributeName) == true)))
						{
							s = Convert.ToString(xMLNode.children[a].attributes[this.cameraAttributeName]);
							string[] clickNameFields = xMLNode.children[a].attributes[this.clickAttributeName].Split(new char[] {this.clickAttributeNameDelimiter[0]});
							b = 0;
							while (b < this.clickObjects.Length)
							{
								if ((this.IsStringInArray(this.clickObjects[b].click.name, clickNameFields) == true))
								{
									this.clickObjects[b].camera = k.cameraManager.GetCamera(s);
								}
								b = b + 1;
							}
						}
						a = a + 1;
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}

	public override void Main()
	{
	}
}
