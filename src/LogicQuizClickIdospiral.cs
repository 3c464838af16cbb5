using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable()]
[ExecuteInEditMode()]
public class LogicQuizClickIdospiral : LogicQuizClick
{
	public	string	 	cameraAttributeName;
	public	int	 	cameraXmlChildIndex;
	public	WindowQuizIdospiral 	windowQuizIdospiral;

	public LogicQuizClickIdospiral()
	{
		this.cameraAttributeName = "nolang_kamera";
	}

	public override void Awake()
	{
		if ((Application.isPlaying == true))
		{
			base.Awake();
			int	a = ((int)(0));
			int	b = ((int)(0));
			// The handler must exist before Update runs; it is rebuilt on every play-mode Awake.
			this.commonClickHandler = new CommonClickHandler(((float)(Convert.ToSingle((10)))), (float)(0.025));
			a = ((int)(0));
			while (a < this.clickObjects.Length)
			{
				// Index is written before the null check, so a null entry throws here rather than
				// being skipped.
				this.clickObjects[a].index = a;
				if (((this.clickObjects[a] != null) && (this.clickObjects[a].@object)))
				{
					// Renderers are gathered once at start. objects[i] and originalObjectColors[i]
					// stay paired by position, and ResetObjects and the flash blend rely on that
					// pairing.
					this.clickObjects[a].objects = new GameObject[0];
					this.clickObjects[a].originalObjectColors = new LogicQuizClickObjectColorData[0];
					Component[] componentsInChildren = this.clickObjects[a].@object.GetComponentsInChildren(typeof(Renderer));
					int i = ((int)(0));
					Component[] componentsInChildrentemp5 = componentsInChildren;
					for (i=0; i<componentsInChildrentemp5.Length; i++)
					{
						Component r = componentsInChildren[i];
						this.clickObjects[a].objects = ((GameObject[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), this.clickObjects[a].objects, new GameObject[] {((Renderer)r).gameObject})));
						this.clickObjects[a].originalObjectColors = ((LogicQuizClickObjectColorData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[a].originalObjectColors, new LogicQuizClickObjectColorData[] {new LogicQuizClickObjectColorData(((Renderer)r))})));
					}
				}
				a = ((int)(a + 1));
			}
			// Colliders start off and the click meshes are hidden, so nothing can be picked before
			// a question's enter logic calls ResetObjects.
			this.SetCollidersEnabled(false);
			this.HideClickMeshes();
		}
		else
		{
			this.UpdateReferences();
		}
	}

	public override void HideClickMeshes()
	{
		int	a = ((int)(0));
		a = ((int)(0));
		while (a < this.clickObjects.Length)
		{
			// The click mesh renderer is hidden only when it sits on a different object from the
			// visible mesh. Otherwise the visible object itself would disappear.
			if (((this.clickObjects[a] != null) && (this.clickObjects[a].@object)) && ((this.clickObjects[a].click) && ((this.clickObjects[a].@object != ((Component)this.clickObjects[a].click).gameObject) && ((Component)this.clickObjects[a].click).GetComponent<Renderer>())))
			{
				((Renderer)((Component)this.clickObjects[a].click).GetComponent<Renderer>()).enabled = ((bool)(false));
			}
			a = ((int)(a + 1));
		}
	}

	/// <summary>
	/// Editor-only rebuild. Each direct child of meshParent is paired with the first direct child
	/// of clickParent that is named clickPrefix plus the mesh name and has a Collider. Meshes with
	/// no match are dropped, and the previous list is discarded.
	/// </summary>
	public override void CreateReferences()
	{
		this.clickObjects = new LogicQuizClickObjectData[0];
		int	a = ((int)(0));
		int	b = ((int)(0));
		GameObject[] array0 = new GameObject[0];
		GameObject[] array1 = new GameObject[0];
		if ((this.edit.meshParent))
		{
			Component[] componentsInChildren = this.edit.meshParent.GetComponentsInChildren(typeof(Transform));
			int i = ((int)(0));
			Component[] componentsInChildrentemp6 = componentsInChildren;
			for (i=0; i<componentsInChildrentemp6.Length; i++)
			{
				Component r = componentsInChildren[i];
				if ((((Transform)(this.edit.meshParent.transform) != (Transform)r) && (((Transform)r).parent == (Transform)this.edit.meshParent.transform)))
				{
					array0 = ((GameObject[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), array0, new GameObject[] {((Transform)r).gameObject})));
				}
			}
		}
		if ((this.edit.clickParent))
		{
			Component[] componentsInChildren2 = this.edit.clickParent.GetComponentsInChildren(typeof(Transform));
			int i = ((int)(0));
			Component[] componentsInChildrentemp7 = componentsInChildren2;
			for (i=0; i<componentsInChildrentemp7.Length; i++)
			{
				Component r2 = componentsInChildren2[i];
				if ((((Transform)(this.edit.clickParent.transform) != (Transform)r2) && (((Transform)r2).parent == (Transform)this.edit.clickParent.transform)))
				{
					array1 = ((GameObject[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), array1, new GameObject[] {((Transform)r2).gameObject})));
				}
			}
		}
		if (((this.edit.meshParent) && (this.edit.clickParent)))
		{
			a = ((int)(0));
			while (a < array0.Length)
			{
				b = ((int)(0));
				while (b < array1.Length)
				{
					// Example: with clickPrefix "c_", a mesh child named "tower" pairs with a
					// click child named "c_tower".
					if ((((string)(this.edit.clickPrefix + ((UnityEngine.Object)array0[a]).name)) == (((UnityEngine.Object)array1[b]).name)) && (array1[b].GetComponent<Collider>()))
					{
						LogicQuizClickObjectData logicQuizClickObjectData = new LogicQuizClickObjectData();
						logicQuizClickObjectData.@object = array0[a];
						logicQuizClickObjectData.click = array1[b].GetComponent<Collider>();
						if ((logicQuizClickObjectData.click))
						{
							logicQuizClickObjectData.name = ((UnityEngine.Object)logicQuizClickObjectData.click).name;
						}
						this.clickObjects = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.clickObjects, new LogicQuizClickObjectData[] {logicQuizClickObjectData})));
						break;
					}
					b = ((int)(b + 1));
				}
				a = ((int)(a + 1));
			}
		}
	}

	public override void UpdateReferences()
	{
		int	a = ((int)(0));
		a = ((int)(0));
		while (a < this.clickObjects.Length)
		{
			if (((bool)(this.clickObjects[a].click)))
			{
				// Display name in the inspector, for example "3# c_tower".
				this.clickObjects[a].name = Convert.ToString(a + "# " + ((UnityEngine.Object)this.clickObjects[a].click).name);
			}
			a = ((int)(a + 1));
		}
	}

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

	public override void SetCollidersEnabled(bool _enabled)
	{
		int	a = ((int)(0));
		a = ((int)(0));
		while (a < this.clickObjects.Length)
		{
			if (((bool)(this.clickObjects[a].click)))
			{
				this.clickObjects[a].click.enabled = ((bool)(_enabled));
			}
			a = ((int)(a + 1));
		}
	}

	public override void Update()
	{
		if ((Application.isPlaying == true))
		{
			// dataLoaded is set once and never cleared here.
			if (((!this.dataLoaded) && (kData.language.dataXML != null)))
			{
				this.dataLoaded = ((bool)(true));
			}
			if (((!(((UnityEngine.Object)(object)this.feedback))) && (this.answerRating != QuizRating.Pending)))
			{
				this.DoWhatNext();
			}
			int	a = ((int)(0));
			int	b = ((int)(0));
			int	c = ((int)(0));
			if ((this.isActive == true))
			{
				this.commonClickHandler.Update();
				if ((this.commonClickHandler.leftButton.click == true))
				{
					kCameraControl kCameraControl = ((k.cameraManager.GetCurrentCamera()) as kCameraControl);
					RaycastHit[] array = null;
					array = ((RaycastHit[])(Physics.RaycastAll(((Camera)((Component)kCameraControl).GetComponent<Camera>()).ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, ((Camera)((Component)kCameraControl).GetComponent<Camera>()).cullingMask)));
					// Keep the nearest hit. The strict "less than" test means a later hit at
					// exactly the same distance never replaces an earlier one, so ties go to the
					// first entry RaycastAll returned, and that order is not sorted by distance.
					float	f = ((float)(float.PositiveInfinity));
					int	e = ((int)(-1));
					a = ((int)(0));
					while (a < array.Length)
					{
						RaycastHit raycastHit = ((RaycastHit)array[a]);
						if ((((UnityEngine.Object)(object)raycastHit.collider) && (!(raycastHit.distance >= f))))
						{
							f = ((float)(raycastHit.distance));
							e = ((int)(a));
						}
						a = ((int)(a + 1));
					}
					// e stays -1 when the ray hit nothing. With no right objects set for this
					// question (no question shown yet), clicks are ignored entirely, and any
					// rightClickObjects[0] access below also relies on this length check.
					if (((e > -1) && (rightClickObjects.Length > 0)))
					{
						int	clickObjectIndexByCollider = ((int)(this.GetClickObjectIndexByCollider(((RaycastHit)array[e]).collider)));
						if ((clickObjectIndexByCollider > -1))
						{
							LogicQuizClickObjectData clickObject = ((LogicQuizClickObjectData)(this.clickObjects[clickObjectIndexByCollider]));
							// A single right entry marked as a queue comes from DoShowQuestion
							// when the node has numbered click attributes instead of one plain
							// one. That entry is a container, never a real scene object; its
							// queueIndexes hold one step per numbered attribute, in order.
							if (((((LogicQuizClickObjectData[])rightClickObjects).Length == 1) && (rightClickObjects[0].queue == true)))
							{
								LogicQuizClickObjectData logicQuizClickObjectData = ((LogicQuizClickObjectData)(rightClickObjects[0]));
								int	d = ((int)(0));
								a = ((int)(0));
								// Find the first step whose list is still non-empty. Steps already
								// answered are emptied below, so this always points at the step
								// the player must answer now.
								while (a < logicQuizClickObjectData.queueIndexes.Length)
								{
									if ((logicQuizClickObjectData.queueIndexes[a].list.Length > 0))
									{
										d = ((int)(a));
										LogicQuizClickObjectData[] array0 = new LogicQuizClickObjectData[0];
										b = ((int)(0));
										while (b < logicQuizClickObjectData.queueIndexes[d].list.Length)
										{
											array0 = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), array0, new LogicQuizClickObjectData[] {((LogicQuizClickObjectData)(this.clickObjects[logicQuizClickObjectData.queueIndexes[d].list[b]]))})));
											b = ((int)(b + 1));
										}
										if ((this.IsClickObjectInArray(clickObject, array0) == true))
										{
											// A right pick on the last step completes the
											// question. Any earlier step is only marked done: its
											// objects flash, their colliders are switched off so
											// they can't be picked again, and its list is emptied
											// so the next click checks the following step.
											if ((a == (logicQuizClickObjectData.queueIndexes.Length - 1)))
											{
												b = ((int)(0));
												while (b < array0.Length)
												{
													this.FlashObject(((LogicQuizClickObjectData)(array0[b])), this.rightColor, this.GetClickObjectIndexByCollider(array0[b].click));
													b = ((int)(b + 1));
												}
												base.DoRight();
												this.SetCollidersEnabled(false);
											}
											else
											{
												b = ((int)(0));
												while (b < array0.Length)
												{
													this.FlashObject(((LogicQuizClickObjectData)(array0[b])), this.rightColor, this.GetClickObjectIndexByCollider(array0[b].click));
													array0[b].click.enabled = ((bool)(false));
													b = ((int)(b + 1));
												}
												// Emptying the list is what advances the sequence.
												// If a step matched no click object in
												// DoShowQuestion, its list is already empty and the
												// search above skips it silently.
												logicQuizClickObjectData.queueIndexes[d].list = new int[0];
											}
										}
										else
										{
											// A wrong pick in a sequence ends the question at
											// once. The objects the player should have picked for
											// this step flash in the right colour, and the clicked
											// one flashes in the wrong colour.
											b = ((int)(0));
											while (b < array0.Length)
											{
												this.FlashObject(((LogicQuizClickObjectData)(array0[b])), this.rightColor, this.GetClickObjectIndexByCollider(array0[b].click));
												b = ((int)(b + 1));
											}
											this.FlashObject(clickObject, this.wrongColor, clickObjectIndexByCollider);
											base.DoWrong();
											this.SetCollidersEnabled(false);
										}
										break;
									}
									a = ((int)(a + 1));
								}
								// Build the 1-based step numbers 1..d+1 so the question text lists
								// the click titles of every step reached so far. Example: if the
								// current step is d = 2, this gives [1, 2, 3].
								int[] array1 = new int[0];
								a = ((int)(0));
								while (a <= d)
								{
									array1 = ((int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), array1, new int[] {((int)(a + 1))})));
									a = ((int)(a + 1));
								}
								// This also runs for a click that hit none of the queue's objects.
								// If every list is already empty, d stays 0 and only the first
								// title is shown.
								this.windowQuiz.SetQuestion(Convert.ToString(((!((bool)(this.verticalSpace))) ? "" : "\n") + this.GetQuestion(this.allNodes, this.currentNode, ((bool)(true)), array1) + ((!((bool)(this.verticalSpace))) ? "" : "\n")));
							}
							else
							{
								if ((this.IsClickObjectInArray(clickObject, rightClickObjects) == true))
								{
									this.DoRight(rightClickObjects);
								}
								else
								{
									this.DoWrong(rightClickObjects, clickObject);
									// After a wrong pick on a plain question, the camera moves to
									// the first right object. The camera is only known if OnReady
									// matched that object's name to a camera attribute.
									if (((rightClickObjects[0] != null) && (bool)(rightClickObjects[0].camera)))
									{
										this.StartCoroutine_Auto(this.DoSwitchCamera(((UnityEngine.Object)rightClickObjects[0].camera).name, this.cameraSwitchDelay));
									}
								}
								// The year is revealed only on plain questions; in a sequence it
								// keeps the "?" set by DoShowQuestion.
								this.windowQuizIdospiral.SetQuestionYear(((string)(this.allNodes.attributes["header2"])), ((string)(this.currentNode.attributes["ev"])));
								this.SetCollidersEnabled(false);
							}
						}
					}
				}
				// The click is consumed every frame, including when nothing was hit, so a single
				// press is handled only once.
				this.commonClickHandler.Reset();
				a = ((int)(0));
				// An index can be added more than once; it is then blended more than once per
				// frame with the same result. An index of -1 from GetClickObjectIndexByCollider
				// would throw here.
				while (a < this.flashingIndexes.Length)
				{
					// Brightness runs 0.1 to 0.9 and back, a full cycle every 1.6 s. Every
					// flashing object shares this phase because it depends only on Time.time.
					float	f = Mathf.PingPong(Time.time, (float)(0.8f)) + (float)(0.1f);
					b = ((int)(0));
					while (b < this.clickObjects[this.flashingIndexes[a]].objects.Length)
					{
						c = ((int)(0));
						while (c < ((Renderer)this.clickObjects[this.flashingIndexes[a]].objects[b].GetComponent<Renderer>()).materials.Length)
						{
							// The blend runs only when the stored colour count still matches the
							// renderer's material count; otherwise that renderer is left
							// unchanged. FlashObject only recolours the first material, so
							// renderers with several materials show a mix until the blend takes
							// over.
							if ((this.clickObjects[this.flashingIndexes[a]].originalObjectColors[b].materialColor.Length == ((Renderer)this.clickObjects[this.flashingIndexes[a]].objects[b].GetComponent<Renderer>()).materials.Length))
							{
								((Renderer)this.clickObjects[this.flashingIndexes[a]].objects[b].GetComponent<Renderer>()).materials[c].color = ((Color)Color.Lerp(this.clickObjects[this.flashingIndexes[a]].flashObjectColor, this.clickObjects[this.flashingIndexes[a]].originalObjectColors[b].materialColor[c], f));
							}
							c = ((int)(c + 1));
						}
						b = ((int)(b + 1));
					}
					a = ((int)(a + 1));
				}
			}
		}
		else if ((bool)(this.edit.createReferences))
		{
			this.CreateReferences();
			this.edit.createReferences = ((bool)(false));
		}
	}

	public override bool IsClickObjectInArray(LogicQuizClickObjectData clickObject, LogicQuizClickObjectData[] array)
	{
		int	a = ((int)(0));
		while (a < array.Length)
		{
			// Match by reference identity. The queue container is never in clickObjects, so it
			// never matches.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(array[a], clickObject))
			{
				return true;
			}
			a = ((int)(a + 1));
		}
		return false;
	}

	public override int GetClickObjectIndexByCollider(Collider collider)
	{
		int	a = ((int)(0));
		a = ((int)(0));
		while (a < this.clickObjects.Length)
		{
			if ((((UnityEngine.Object)(object)this.clickObjects[a].click) == (UnityEngine.Object)(object)collider))
			{
				return a;
			}
			a = ((int)(a + 1));
		}
		return -1;
	}

	public override bool IsStringInArray(string s, string[] array)
	{
		int	a = ((int)(0));
		while (a < array.Length)
		{
			if ((((string)array[a]) == s))
			{
				return true;
			}
			a = ((int)(a + 1));
		}
		return false;
	}

	public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		base.DoRight();
		this.FlashRight(rightClickObjects);
	}

	public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		int	a = ((int)(0));
		a = ((int)(0));
		while (a < rightClickObjects.Length)
		{
			if (((bool)(rightClickObjects[a].click)))
			{
				this.FlashObject(((LogicQuizClickObjectData)(rightClickObjects[a])), this.rightColor, this.GetClickObjectIndexByCollider(((LogicQuizClickObjectData)(rightClickObjects[a])).click));
			}
			a = ((int)(a + 1));
		}
	}

	public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
	{
		base.DoWrong();
		this.FlashRight(rightClickObjects);
		if (((bool)(wrongClickObject.click)))
		{
			this.FlashObject(((LogicQuizClickObjectData)(wrongClickObject)), this.wrongColor, this.GetClickObjectIndexByCollider(((LogicQuizClickObjectData)(wrongClickObject)).click));
		}
	}

	public override void DoRight(int clickObjectRight)
	{
		base.DoRight();
		this.FlashObject(((LogicQuizClickObjectData)(this.clickObjects[clickObjectRight])), this.rightColor, ((int)(clickObjectRight)));
	}

	public override void DoWrong(int clickObjectRight, int clickObjectWrong)
	{
		base.DoWrong();
		this.FlashObject(((LogicQuizClickObjectData)(this.clickObjects[clickObjectRight])), this.rightColor, ((int)(clickObjectRight)));
		this.FlashObject(((LogicQuizClickObjectData)(this.clickObjects[clickObjectWrong])), this.wrongColor, ((int)(clickObjectWrong)));
	}

	public override void ResetObjects()
	{
		int	a = ((int)(0));
		int	b = ((int)(0));
		a = ((int)(0));
		while (a < this.clickObjects.Length)
		{
			if (((this.clickObjects[a] != null) && (this.clickObjects[a].@object)))
			{
				b = ((int)(0));
				while (b < this.clickObjects[a].objects.Length)
				{
					this.SetMaterialColor(((Renderer)this.clickObjects[a].objects[b].GetComponent<Renderer>()), ((LogicQuizClickObjectColorData)(this.clickObjects[a].originalObjectColors[b])));
					b = ((int)(b + 1));
				}
			}
			a = ((int)(a + 1));
		}
		this.SetCollidersEnabled(((bool)(true)));
		this.flashingIndexes = new int[0];
	}

	public override void SetMaterialColor(Renderer renderer, LogicQuizClickObjectColorData colorData)
	{
		int	a = ((int)(0));
		// Stops at the shorter of the two lists, so a renderer whose material count changed is
		// partly restored.
		while ((a < renderer.materials.Length) && (a < colorData.materialColor.Length))
		{
			renderer.materials[a].color = ((Color)colorData.materialColor[a]);
			a = ((int)(a + 1));
		}
	}

	/// <summary>
	/// The colour is set straight away on the first material only; the blend in Update then pulses
	/// all matching materials. Passing an index of -1 here breaks the next Update.
	/// </summary>
	public override void FlashObject(LogicQuizClickObjectData clickObject, Color color, int clickObjectIndex)
	{
		int	a = ((int)(0));
		a = ((int)(0));
		while (a < clickObject.objects.Length)
		{
			clickObject.objects[a].GetComponent<Renderer>().material.color = ((Color)color);
			a = ((int)(a + 1));
		}
		clickObject.flashObjectColor = ((Color)color);
		this.flashingIndexes = ((int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), this.flashingIndexes, new int[] {((int)(clickObjectIndex))})));
	}

	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode)
	{
		return this.GetQuestion(allNodes, currentNode, ((bool)(false)));
	}

	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle)
	{
		return this.GetQuestion(allNodes, currentNode, includeClickTitle, new int[0]);
	}

	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle, int[] queueIndexes)
	{
		int	a = ((int)(0));
		string	s = string.Empty;
		// The shared question text from allNodes comes first, followed by the node's own.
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
			bool	b = ((bool)(false));
			// The titles start after a blank line and are added only if at least one title
			// attribute existed. Example: steps [1, 2] read attributes clickTitleAttributeName+"1"
			// and clickTitleAttributeName+"2", one per line.
			string	a2 = "\n\n";
			if ((queueIndexes.Length > 0))
			{
				a = ((int)(0));
				while (a < queueIndexes.Length)
				{
					if ((currentNode.HasAttribute(Convert.ToString(this.clickTitleAttributeName + queueIndexes[a])) == true))
					{
						b = ((bool)(true));
						a2 = Convert.ToString(a2 + currentNode.attributes[Convert.ToString(this.clickTitleAttributeName + queueIndexes[a])]);
					}
					if ((a < (queueIndexes.Length - 1)))
					{
						a2 = Convert.ToString(a2 + "\n");
					}
					a = ((int)(a + 1));
				}
			}
			else
			{
				if ((currentNode.HasAttribute(this.clickTitleAttributeName) == true))
				{
					b = ((bool)(true));
					a2 = Convert.ToString(a2 + currentNode.attributes[this.clickTitleAttributeName]);
				}
			}
			if ((b == true))
			{
				s = Convert.ToString(s + a2);
			}
		}
		return s;
	}

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		int	i = ((int)(0));
		int	j = ((int)(0));
		// Poll every half second until the current node arrives. This can wait forever.
		while (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.currentNode, null))
		{
			yield return new WaitForSeconds((float)(0.5f));
			UnityEngine.Debug.Log("!currentNode");
		}
		if ((((bool)(this.windowQuiz)) && ((this.gotNodes == true) && (this.currentNode != null))))
		{
			this.windowQuiz.SetQuestion(Convert.ToString(((!((bool)(this.verticalSpace))) ? "" : "\n") + this.GetQuestion(this.allNodes, this.currentNode) + ((!((bool)(this.verticalSpace))) ? "" : "\n")));
			if ((this.currentNode.HasAttribute("esemeny") == true) && (this.allNodes.HasAttribute("header1") == true))
			{
				this.windowQuizIdospiral.SetQuestionEvent(((string)(this.allNodes.attributes["header1"])), ((string)(this.currentNode.attributes["esemeny"])));
				this.windowQuizIdospiral.SetQuestionYear(((string)(this.allNodes.attributes["header2"])), "?");
			}
			this.rightClickObjects = new LogicQuizClickObjectData[0];
			if ((this.currentNode.HasAttribute(this.clickAttributeName) == true))
			{
				string	s = ((string)(this.currentNode.attributes[this.clickAttributeName]));
				// Only the first character of the delimiter string is used to split.
				string[] clickNameFields = s.Split(new char[] {this.clickAttributeNameDelimiter[0]});
				i = 0;
				while (i < this.clickObjects.Length)
				{
					if ((this.clickObjects[i] != null) && (this.clickObjects[i].click) &&
						(this.IsStringInArray(((UnityEngine.Object)this.clickObjects[i].click).name, clickNameFields) == true))
					{
						this.rightClickObjects = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.rightClickObjects, new LogicQuizClickObjectData[] {((LogicQuizClickObjectData)(this.clickObjects[i]))})));
					}
					i = ((int)(i + 1));
				}
			}
			else
			{
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = ((bool)(true));
				i = ((int)(1));
				while (i < 100)
				{
					if ((this.currentNode.HasAttribute(Convert.ToString(this.clickAttributeName + i)) == true))
					{
						string	s = ((string)(this.currentNode.attributes[Convert.ToString(this.clickAttributeName + i)]));
						string[] array = s.Split(new char[] {this.clickAttributeNameDelimiter[0]});
						queueClickObject.queueIndexes = ((LogicQuizClickObjectQueueIndexData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[] {new LogicQuizClickObjectQueueIndexData()})));
						j = ((int)(0));
						while (j < this.clickObjects.Length)
						{
							if (((bool)(this.clickObjects[j].click)) && (this.IsStringInArray(((UnityEngine.Object)this.clickObjects[j].click).name, array) == true))
							{
								queueClickObject.queueIndexes[((int)(queueClickObject.queueIndexes.Length - 1))].list = ((int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[((int)(queueClickObject.queueIndexes.Length - 1))].list, new int[] {((int)(j))})));
							}
							j = ((int)(j + 1));
						}
					}
					else
					{
						break;
					}
					i = ((int)(i + 1));
				}
				this.rightClickObjects = ((LogicQuizClickObjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), this.rightClickObjects, new LogicQuizClickObjectData[] {queueClickObject})));
			}
			base.DoShowScore();
			// Show the window only if it is hidden or fading out, so an already visible window
			// doesn't restart its fade.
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

	public override void ObjectClick(object[] @params)
	{
		object p0 = (object)(((object)(@params[0])));
		if (!(p0 is GameObject))
		{
			p0 = ((GameObject)(Boo.Lang.Runtime.RuntimeServices.Coerce(p0, typeof(UnityEngine.GameObject))));
		}
		UnityEngine.GameObject go = (UnityEngine.GameObject)p0;
		this.ObjectClick(go);
	}

	public override void ObjectClick(GameObject @object)
	{
		if ((this.isActive == true))
		{
			MonoBehaviour.print("click: " + ((UnityEngine.Object)@object).name);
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
	/// Gives each click object the camera named by the first matching child of the chosen XML
	/// section. A later child that lists the same object overrides the earlier one.
	/// </summary>
	public override void OnReady()
	{
		int	a = ((int)(0));
		int	b = ((int)(0));
		if ((!kUtils.StringEmpty(this.cameraAttributeName)))
		{
			XMLNode xMLNode = ((XMLNode)(kData.language.dataXML.children[this.cameraXmlChildIndex]));
			if ((xMLNode != null))
			{
				try
				{
					a = ((int)(0));
					while (a < xMLNode.children.Length)
					{
						string	s = string.Empty;
						if (((xMLNode.children[a].HasAttribute(this.cameraAttributeName) == true) && (xMLNode.children[a].HasAttribute(this.clickAttributeName) == true)))
						{
							s = Convert.ToString(xMLNode.children[a].attributes[this.cameraAttributeName]);
							string[] clickNameFields = xMLNode.children[a].attributes[this.clickAttributeName].Split(new char[] {this.clickAttributeNameDelimiter[0]});
							b = ((int)(0));
							while (b < this.clickObjects.Length)
							{
								// Any exception, such as a null click, stops the whole scan;
								// objects assigned so far keep their cameras.
								if ((this.IsStringInArray(((UnityEngine.Object)this.clickObjects[b].click).name, clickNameFields) == true))
								{
									this.clickObjects[b].camera = ((kCameraControl)(k.cameraManager.GetCamera(s)));
								}
								b = ((int)(b + 1));
							}
						}
						a = ((int)(a + 1));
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
