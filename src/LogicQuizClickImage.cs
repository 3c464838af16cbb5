/*
 * Runs a 3D click quiz round. For each XML node it shows a question, an image, a label, an object
 * and an effect, and then judges mouse clicks on colliders against the node's click attributes.
 * Awake collects the effect, object and text children under the three parent objects, or, in the
 * editor, builds textData. DoShowQuestion reads the current node, starts loading the image and
 * fills rightClickObjects. Update raycasts from the current camera every frame, highlights the
 * hovered click object, judges left clicks through DoRight/DoWrong and animates flashing objects.
 * ShowAnswer ends each attempt, whether the answer came from a 3D click or from OnText2DClick, by
 * revealing the answer text, the matching labels, the effect and the object.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

/// <summary>
/// Because of ExecuteInEditMode, Awake and Update also run in the editor, so both branch on
/// Application.isPlaying.
/// </summary>
[Serializable]
[ExecuteInEditMode()]
public class LogicQuizClickImage : LogicQuizClick
{
	/// <summary>
	/// Cache of textures searched by name in SetCurrentImage; downloaded textures are appended and
	/// renamed, so a name is fetched only once.
	/// </summary>
	public Texture2D[] images = new Texture2D[0];
	/// <summary>
	/// Pairs each click collider with its label text; the editor fills it through GetTextData when
	/// it is empty.
	/// </summary>
	public LogicQuizTestekCsoportositasaTextData[] textData = new LogicQuizTestekCsoportositasaTextData[0];
	public GameObject objectsParent;
	public GameObject effectsParent;
	public GameObject textsParent;
	/// <summary>
	/// When true, the current language id is passed into the external file URL lookup.
	/// </summary>
	public bool multilangExternalImages;
	public string externalImagesDirectory;
	public string objectAttributeName = string.Empty;
	public string labelAttributeName = string.Empty;
	public string answerAttributeName = string.Empty;
	public string cameraAttributeName = string.Empty;
	public string cameraNamePrefix = string.Empty;
	public bool hiddenFlashingObjects;
	public bool scalableFlashingObjects;
	/// <summary>
	/// Peak scale multiplier for flashing objects; Update eases it back to 1 and up again.
	/// </summary>
	public float flashingObjectsScale = 1.5f;
	private Texture2D currentImage;
	private GameObject currentObject;
	private GameObject currentEffect;
	private string rightClickName;
	/// <summary>
	/// Parallel to objectsOriginalScales: index v of one array matches index v of the other, and
	/// ResetObjects and Update rely on that.
	/// </summary>
	private GameObject[] objects = new GameObject[0];
	private Vector3[] objectsOriginalScales = new Vector3[0];
	private GameObject[] effects = new GameObject[0];
	private kText2D[] texts = new kText2D[0];
	/// <summary>
	/// Collects objects to reveal; ShowAnswer appends currentObject, passes the array on, then
	/// empties it.
	/// </summary>
	private GameObject[] visibleObjects = new GameObject[0];
	private ImageLoader imageLoader;
	/// <summary>
	/// Set on the frame Update adopts a new loader image; the window receives that image on a
	/// following frame.
	/// </summary>
	private bool imageFound;

	public override void SetObjectVisibility( GameObject[] _objects )
	{
	}

	public override void SetObjectVisibility( GameObject _object )
	{
	}

	/// <summary>
	/// GetComponentsInChildren on Transform includes the root itself, so the object and every
	/// descendant that has a Renderer are switched.
	/// </summary>
	public override void SetRenderer( GameObject _object, bool _enabled )
	{
		Component[] components = _object.GetComponentsInChildren( typeof(Transform) );
		{
			Transform child = default(Transform);
			int index = 0;
			Component[] transforms = components;
			for (int count = transforms.Length; index < count; index += 1)
			{
				if ((bool)(child = (Transform)(transforms[index])).GetComponent<Renderer>())
				{
					child.GetComponent<Renderer>().enabled = _enabled;
				}
			}
		}
	}

	/// <summary>
	/// Uses Unity object equality; an empty array returns false.
	/// </summary>
	public override bool IsGameObjectInArray( GameObject go, GameObject[] array )
	{
		{
			int v = default(int);
			for (v = 0; v < array.Length; v += 1)
			{
				if (go == array[v])
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Leaves at most the entry equal to effect visible; passing null hides every effect.
	/// </summary>
	public override void SetEffectsVisibility( GameObject effect )
	{
		{
			int v = default(int);
			for (v = 0; v < effects.Length; v += 1)
			{
				if ((bool)effect && effect == effects[v])
				{
					effects[v].GetComponent<Renderer>().enabled = true;
				}
				else
				{
					effects[v].GetComponent<Renderer>().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Only turns matching labels on and never hides the others, so ShowAnswer calls HideTexts
	/// first.
	/// </summary>
	public override void ShowCurrentText()
	{
		{
			int v = default(int);
			for (v = 0; v < rightClickObjects.Length; v += 1)
			{
				int w = default(int);
				for (w = 0; w < textData.Length; w += 1)
				{
					if (textData[w].collider == rightClickObjects[v].click)
					{
						textData[w].text.visible = true;
					}
				}
			}
		}
	}

	public override void HideTexts()
	{
		{
			int v = default(int);
			for (v = 0; v < texts.Length; v += 1)
			{
				texts[v].visible = false;
				texts[v].SetSelectedState(TextSelectedState.None);
			}
		}
	}

	public override void ShowTexts()
	{
		{
			int v = default(int);
			for (v = 0; v < texts.Length; v += 1)
			{
				texts[v].visible = true;
				texts[v].SetSelectedState(TextSelectedState.None);
			}
		}
	}

	public override void OnText2DClick( object[] @params )
	{
		if (isActive)
		{
			kText2D clickedText = (kText2D)@params[0];
			int w = default(int);
			for (w = 0; w < textData.Length; w += 1)
			{
				if (textData[w].text == clickedText)
				{
					bool isRight = default(bool);
					int y = default(int);
					for (y = 0; y < rightClickObjects.Length; y += 1)
					{
						if (rightClickObjects[y].click == textData[w].collider)
						{
							isRight = true;
							break;
						}
					}
					if (isRight)
					{
						base.DoRight();
						ShowAnswer();
					}
					else
					{
						base.DoWrong();
						ShowAnswer();
					}
				}
			}
		}
	}

	/// <summary>
	/// In play mode, references and the image loader are collected; in the editor, textData is
	/// built only if it is still empty, so manual edits survive.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		if (Application.isPlaying)
		{
			CreateReferencesCsoportositas();
			imageLoader = (ImageLoader)gameObject.GetComponent( typeof(ImageLoader) );
		}
		else
		{
			if ( textData.Length == 0 )
			{
				GetTextData();
			}
		}
	}

	/// <summary>
	/// For each click object with a collider, only the first kText2D found in its hierarchy is
	/// recorded, because of the break. Click objects without any kText2D get no entry.
	/// </summary>
	public override void GetTextData()
	{
		{
			int v = default(int);
			for (v = 0; v < clickObjects.Length; v += 1)
			{
				if ((bool)clickObjects[v].click)
				{
					Component[] components = clickObjects[v].click.gameObject.GetComponentsInChildren( typeof(Transform) );
					{
						int index = 0;
						Component[] transforms = components;
						for (int count = transforms.Length; index < count; index += 1)
						{
							if ( (bool)(kText2D)((Transform)(transforms[index])).gameObject.GetComponent( typeof(kText2D) ) )
							{
								LogicQuizTestekCsoportositasaTextData textData = new LogicQuizTestekCsoportositasaTextData();
								textData.collider = clickObjects[v].click;
								textData.text = (kText2D)((Transform)transforms[index]).gameObject.GetComponent( typeof(kText2D) );
								this.textData = (LogicQuizTestekCsoportositasaTextData[])RuntimeServices.AddArrays( typeof(LogicQuizTestekCsoportositasaTextData), this.textData, new LogicQuizTestekCsoportositasaTextData[]
									{
										textData
									} );
								break;
							}
						}
					}
				}
			}
		}
	}

	public override void DoEnterLogic( bool needReset )
	{
		base.DoEnterLogic(needReset);
		// Starting fresh: nothing revealed from an earlier attempt carries over.
		visibleObjects = new GameObject[0];
		ShowTexts();
		SetObjectVisibility(visibleObjects);
	}

	public override void OnEvaluateRestartClicked()
	{
		visibleObjects = new GameObject[0];
		ShowTexts();
	}

	public override void DoExitLogic( bool needReset )
	{
		base.DoExitLogic(needReset);
		// Null hides all effects before leaving.
		SetEffectsVisibility((GameObject)null);
		SetObjectVisibility(objects);
		ShowTexts();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		ShowTexts();
		SetObjectVisibility(visibleObjects);
	}

	public override void SetCurrentImageLabel( string label )
	{
		if ((bool)windowQuiz && (bool)(WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) ) )
		{
			((WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) )).SetLabel(label);
		}
	}

	/// <summary>
	/// Coroutine. In External mode it first searches the cache by name. On a miss it downloads
	/// externalImagesDirectory + "/" + imageName; for example "pics" and "pump.png" give
	/// "pics/pump.png". In Internal mode it asks the ImageLoader, and Update hands the texture to
	/// the window later.
	/// </summary>
	public virtual IEnumerator SetCurrentImage( string imageName )
	{
		DataAccessMode accessMode = k.dataSource.accessMode;
		if (accessMode == DataAccessMode.External) {
			int i;
			bool hasImage = false;
			for (i = 0; i < images.Length; i += 1) {
				if (images[i].name == imageName) {
					currentImage = images[i];
					if (windowQuiz && (bool)(WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) ) )
					{
						((WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) )).SetImage(currentImage);
					}
					hasImage = true;
					break;
				}
			}
			if (!hasImage) {
				string currentLangId = string.Empty;
				string currentImagePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(externalImagesDirectory, "/"), imageName);
				if (multilangExternalImages) {
					// The language id stays empty unless per-language images are enabled.
					currentLangId = kData.language.id;
				}
				DownloadStruct www = k.downloadManager.CreateDownload(k.dataSource.GetProjectRelativeFileUrl(currentImagePath, currentLangId));
				// Waits for the download to finish before its error is checked.
				yield return StartCoroutine(www.WaitForDownload());
				// On an error nothing changes: currentImage and the window keep the previous
				// texture.
				if ( string.IsNullOrEmpty( www.error ) ) {
					images = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), images, new Texture2D[]
						{
							www.texture
						});
					currentImage = www.texture;
					// Renaming to the requested name lets the cache search above find this texture
					// next time.
					currentImage.name = imageName;
					if (windowQuiz && (bool)(WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) ) )
					{
						((WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) )).SetImage(currentImage);
					}
				}
			}
		}
		else if (accessMode == DataAccessMode.Internal) {
			// Only currentImage is set here; the window is updated by the image handshake in
			// Update.
			currentImage = (Texture2D)imageLoader.GetImage(imageName);
		}
	}

	/// <summary>
	/// Each block runs only when its parent is assigned; otherwise the old array stays. Effects and
	/// objects take only direct children, because parent must equal the parent transform. Texts
	/// take every kText2D at any depth, including one on textsParent itself.
	/// </summary>
	public override void CreateReferencesCsoportositas()
	{
		if ((bool)effectsParent)
		{
			effects = new GameObject[0];
			Component[] components = effectsParent.GetComponentsInChildren( typeof(Transform) );
			{
				int v = default(int);
				for (v = 0; v < components.Length; v += 1)
				{
					if (((Transform)(components[v])).parent == effectsParent.transform)
					{
						effects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), effects, new GameObject[]
							{
								((Transform)components[v]).gameObject
							});
					}
				}
			}
		}
		if ((bool)objectsParent)
		{
			objects = new GameObject[0];
			objectsOriginalScales = new Vector3[0];
			Component[] components = objectsParent.GetComponentsInChildren( typeof(Transform) );
			{
				int v = default(int);
				for (v = 0; v < components.Length; v += 1)
				{
					if (((Transform)(components[v])).parent == objectsParent.transform)
					{
						objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), objects, new GameObject[]
							{
								((Transform)components[v]).gameObject
							});
						// The scale captured here is what ResetObjects restores and what Update
						// multiplies while flashing.
						objectsOriginalScales = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), objectsOriginalScales, new Vector3[]
							{
								((Transform)components[v]).localScale
							});
					}
				}
			}
		}
		if ((bool)textsParent)
		{
			texts = new kText2D[0];
			Component[] components = textsParent.GetComponentsInChildren( typeof(Transform) );
			{
				int v = default(int);
				for (v = 0; v < components.Length; v += 1)
				{
					if ( (bool)(kText2D)((Transform)(components[v])).gameObject.GetComponent( typeof(kText2D) ) )
					{
						texts = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), texts, new kText2D[]
							{
								(kText2D)((Transform)components[v]).gameObject.GetComponent( typeof(kText2D) )
							});
					}
				}
			}
		}
	}

	/// <summary>
	/// The first effect with that name wins; when none matches, currentEffect keeps its previous
	/// value.
	/// </summary>
	public override void SetEffect( string name )
	{
		{
			int v = default(int);
			for (v = 0; v < effects.Length; v += 1)
			{
				if (effects[v].name == name)
				{
					currentEffect = effects[v];
					break;
				}
			}
		}
	}

	/// <summary>
	/// The first object with that name wins; when none matches, currentObject keeps its previous
	/// value.
	/// </summary>
	public override void SetObject( string name )
	{
		{
			int v = default(int);
			for (v = 0; v < objects.Length; v += 1)
			{
				if (objects[v].name == name)
				{
					currentObject = objects[v];
					break;
				}
			}
		}
	}

	/// <summary>
	/// Undoes one attempt. It restores the original click object colours, re-enables the colliders
	/// that Update disabled after a click, stops all flashing and puts every object back to its
	/// captured scale.
	/// </summary>
	public override void ResetObjects()
	{
		{
			int v = default(int);
			for (v = 0; v < clickObjects.Length; v += 1)
			{
				if (clickObjects[v] != null && (bool)clickObjects[v].@object)
				{
					int w = default(int);
					for (w = 0; w < clickObjects[v].objects.Length; w += 1)
					{
						SetMaterialColor(clickObjects[v].objects[w].GetComponent<Renderer>(), clickObjects[v].originalObjectColors[w]);
					}
				}
			}
		}
		SetCollidersEnabled(true);
		flashingIndexes = new int[0];
		{
			int v = default(int);
			for (v = 0; v < objects.Length; v += 1)
			{
				objects[v].transform.localScale = objectsOriginalScales[v];
			}
		}
	}

	/// <summary>
	/// The answer comes from the node's answer attribute, converted for right-to-left languages,
	/// and stays empty without it. Then only the right labels, the current effect and the current
	/// object are revealed.
	/// </summary>
	public override void ShowAnswer()
	{
		if ((bool)windowQuiz && gotNodes && currentNode != null )
		{
			string _answer = string.Empty;
			if (currentNode.HasAttribute(answerAttributeName))
			{
				if ( k.data.IsRightToLeft() )
				{
					_answer = RuntimeServices.op_Addition(_answer, kConverter.TextToRTL(currentNode.attributes[answerAttributeName]));
				}
				else
				{
					_answer = RuntimeServices.op_Addition(_answer, currentNode.attributes[answerAttributeName]);
				}
			}
			SetAnswer(_answer);
		}
		HideTexts();
		ShowCurrentText();
		SetEffectsVisibility(currentEffect);
		visibleObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), visibleObjects, new GameObject[]
			{
				currentObject
			});
		SetObjectVisibility(visibleObjects);
		// Cleared so the revealed objects don't accumulate across attempts.
		visibleObjects = new GameObject[0];
	}

	public override void SetAnswer( string _answer )
	{
		if ((bool)windowQuiz && (bool)(WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) ) )
		{
			((WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) )).SetAnswer(_answer);
		}
	}

	public override void DoRight( LogicQuizClickObjectData[] rightClickObjects )
	{
		// The answer is shown before the base handles a right click, but after the base handles a
		// wrong click.
		ShowAnswer();
		base.DoRight(rightClickObjects);
	}

	public override void DoRight( int clickObjectRight )
	{
		ShowAnswer();
		base.DoRight(clickObjectRight);
	}

	public override void DoWrong( LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject )
	{
		base.DoWrong(rightClickObjects, wrongClickObject);
		ShowAnswer();
	}

	public override void DoWrong( int clickObjectRight, int clickObjectWrong )
	{
		base.DoWrong(clickObjectRight, clickObjectWrong);
		ShowAnswer();
	}

	/// <summary>
	/// Polls every half second, logging each wait, until currentNode exists. The question is the
	/// allNodes attribute followed by the node's own attribute; for example "Find: " and "the
	/// valve" give "Find: the valve".
	/// </summary>
	public override IEnumerator DoShowQuestion( int shuffle )
	{
		SetObjectVisibility(visibleObjects);
		SetEffectsVisibility((GameObject)null);
		ShowTexts();
		int i = default(int);
		int j = default(int);
		while ( currentNode == null )
		{
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Debug.Log( "!currentNode" );
		}
		if ((bool)windowQuiz && gotNodes && currentNode != null )
		{
			string question = string.Empty;
			if (allNodes.HasAttribute(questionAttributeName))
			{
				question = RuntimeServices.op_Addition(question, allNodes.attributes[questionAttributeName]);
			}
			if (currentNode.HasAttribute(questionAttributeName))
			{
				question = RuntimeServices.op_Addition(question, currentNode.attributes[questionAttributeName]);
			}
			windowQuiz.SetQuestion(question);
			string imageName = string.Empty;
			if (currentNode.HasAttribute("nolang_kep"))
			{
				imageName = currentNode.attributes["nolang_kep"];
			}
			string labelName = string.Empty;
			if (currentNode.HasAttribute(labelAttributeName))
			{
				if ( k.data.IsRightToLeft() )
				{
					labelName = kConverter.TextToRTL(currentNode.attributes[labelAttributeName]);
				}
				else
				{
					labelName = currentNode.attributes[labelAttributeName];
				}
			}
			string objectName = string.Empty;
			if (currentNode.HasAttribute(objectAttributeName))
			{
				objectName = currentNode.attributes[objectAttributeName];
			}
			string effectName = string.Empty;
			if (currentNode.HasAttribute("nolang_effect"))
			{
				effectName = currentNode.attributes["nolang_effect"];
			}
			SetObject(objectName);
			SetEffect(effectName);
			// The image loads in the background, while the label and the "?" answer are set at
			// once.
			StartCoroutine_Auto(SetCurrentImage(imageName));
			SetCurrentImageLabel(labelName);
			SetAnswer("?");
			// With a click attribute, every click object whose collider name appears in its
			// delimiter-split list is right; rightClickName ends as the last match.
			rightClickObjects = new LogicQuizClickObjectData[0];
			if (currentNode.HasAttribute(clickAttributeName))
			{
				string clickName = currentNode.attributes[clickAttributeName];
				string[] clickNameFields = clickName.Split( new char[]
					{
						clickAttributeNameDelimiter[0]
					} );
				i = 0;
				for (; i < clickObjects.Length; i++) {
					if (clickObjects[i] != null && (bool)clickObjects[i].click && IsStringInArray(clickObjects[i].click.name, clickNameFields) ) {
						rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[]
							{
								clickObjects[i]
							});
						rightClickName = clickObjects[i].click.name;
					}
				}
			}
			else
			{
				// Without it, numbered attributes (the click name followed by 1, 2 and so on up to
				// 99) form an ordered sequence that stops at the first gap. Each step lists the
				// matching clickObjects indexes. For example, "a,b" then "c" with a comma
				// delimiter gives two steps. One queued entry is added even when no numbered
				// attribute exists.
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				i = 1;
				for (; i < 100; i++) {
					if (currentNode.HasAttribute(RuntimeServices.op_Addition(clickAttributeName, i))) {
						string queuedClickName = currentNode.attributes[RuntimeServices.op_Addition(clickAttributeName, i)];
						string[] queuedClickNameFields = queuedClickName.Split( new char[]
							{
								clickAttributeNameDelimiter[0]
							} );
						queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[]
							{
								new LogicQuizClickObjectQueueIndexData()
							});
						j = 0;
						for (; j < clickObjects.Length; j++) {
							if ((bool)clickObjects[j].click && IsStringInArray(clickObjects[j].click.name, queuedClickNameFields) ) {
								queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = (int[])RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list, new int[]
									{
										j
									});
							}
						}
					}
					else {
						break;
					}
				}
				rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[]
					{
						queueClickObject
					});
			}
			((LogicQuiz)this).DoShowScore();
			// The window is reopened only when it is disabled or fading out.
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) {
				windowQuiz.Show();
			}
		}
		if ((bool)feedback)
		{
			feedback.PrepareFeedback();
		}
	}

	/// <summary>
	/// Image handshake: when the newest loader image differs from currentImage, it is adopted and
	/// flagged. On a later frame, when the two match, the image is pushed to the window once. An
	/// empty loader skips both steps.
	/// </summary>
	public override void Update()
	{
		if (Application.isPlaying)
		{
			base.Update();
			int i = 0;
			int l = 0;
			float f = 0;
			int h = 0;
			if (imageLoader.data.Length == 0) {}
			else if (!(currentImage == imageLoader.data[imageLoader.data.Length - 1].image)) {
				currentImage = (Texture2D)imageLoader.data[imageLoader.data.Length - 1].image;
				imageFound = true;
			}
			else if (imageFound) {
				imageFound = false;
				if (windowQuiz && (bool)(WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) ) )
				{
					((WindowQuizImage)windowQuiz.GetComponent( typeof(WindowQuizImage) )).SetImage(currentImage);
				}
			}
			if (isActive) {
				commonClickHandler.Update();
				Camera photoCamera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
				RaycastHit[] hits = null;
				// Every hit within the camera's culling mask is returned, and the nearest one with
				// a collider is chosen below.
				hits = Physics.RaycastAll(photoCamera.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, photoCamera.cullingMask);
				float leastDistance = float.PositiveInfinity;
				int leastHit = -1;
				i = 0;
				for (; i < hits.Length; i++) {
					RaycastHit hit = hits[i];
					if (hit.collider && hit.distance < leastDistance) {
						leastDistance = hit.distance;
						leastHit = i;
					}
				}
				if (leastHit > -1) {
					int clickObjectIndex = GetClickObjectIndexByCollider(hits[leastHit].collider);
					// Hover highlight: the hovered click object's material alpha becomes 0.5 and
					// every other object's becomes 0.
					if (clickObjectIndex > -1) {
						LogicQuizClickObjectData hitClickObject = clickObjects[clickObjectIndex];
						int ix = 0;
						LogicQuizClickObjectData[] via = clickObjects;
						for (int v = via.Length; ix < v; ix++) {
							if (via[ix].@object.GetComponent<Renderer>() != null) {
								if (RuntimeServices.EqualityOperator(via[ix], hitClickObject)) {
									float alpha = 0.5f;
									Color colori = via[ix].@object.GetComponent<Renderer>().material.color;
									colori.a = alpha;
									via[ix].@object.GetComponent<Renderer>().material.color = colori;
								}
								else {
									float alpha = (float)0;
									Color colori = via[ix].@object.GetComponent<Renderer>().material.color;
									colori.a = alpha;
									via[ix].@object.GetComponent<Renderer>().material.color = colori;
								}
							}
						}
					}
					// A left click is judged only when an answer set exists. A wrong click also
					// switches to the first right object's camera after cameraSwitchDelay.
					if (commonClickHandler.leftButton.click && rightClickObjects.Length > 0) {
						int rightName = GetClickObjectIndexByCollider(hits[leastHit].collider);
						if (rightName > -1) {
							LogicQuizClickObjectData wrongClickObject = clickObjects[rightName];
							if (IsClickObjectInArray(wrongClickObject, rightClickObjects)) {
								DoRight(rightClickObjects);
							}
							else {
								DoWrong(rightClickObjects, wrongClickObject);
								if (rightClickObjects[0] != null && (bool)rightClickObjects[0].camera) {
									StartCoroutine_Auto(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
								}
							}
							windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition(!verticalSpace ? string.Empty : "\n", GetQuestion(allNodes, currentNode, true)), !verticalSpace ? string.Empty : "\n"));
							// Disabled so that only one answer is taken until ResetObjects
							// re-enables the colliders.
							SetCollidersEnabled(false);
						}
					}
				}
				commonClickHandler.Reset();
				i = 0;
				for (; i < flashingIndexes.Length; i++) {
					// PingPong(t, 0.8) runs 0 to 0.8 and back, so flash spans 0.1 to 0.9. With a
					// scale of 1.5, f is 1.5 at 0, 1.25 at 0.4 and 1 at 0.8.
					float flash = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
					f = flashingObjectsScale - Mathf.PingPong(Time.time, 0.8f) * ( (flashingObjectsScale - 1) / 0.8f );
					h = 0;
					for (; h < clickObjects[flashingIndexes[i]].objects.Length; h++) {
						l = 0;
						for (; l < clickObjects[flashingIndexes[i]].objects[h].GetComponent<Renderer>().materials.Length; l++) {
							// Colours are only animated when the stored original colours match the
							// renderer's material count.
							if (clickObjects[flashingIndexes[i]].originalObjectColors[h].materialColor.Length == clickObjects[flashingIndexes[i]].objects[h].GetComponent<Renderer>().materials.Length) {
								int o = 0;
								for (; o < objects.Length; o++) {
									if (scalableFlashingObjects && objects[o] == clickObjects[flashingIndexes[i]].objects[h]) {
										clickObjects[flashingIndexes[i]].objects[h].transform.localScale = new Vector3( f * objectsOriginalScales[o].x, f * objectsOriginalScales[o].y, f * objectsOriginalScales[o].z );
									}
								}
								// Hidden objects fade between the flash colour and its transparent
								// copy; otherwise they blend between the flash colour and the
								// original material colour.
								if (hiddenFlashingObjects) {
									Color originalColor = clickObjects[flashingIndexes[i]].flashObjectColor;
									Color transparentColor = originalColor;
									float alpha = (float)0;
									transparentColor.a = alpha;
									clickObjects[flashingIndexes[i]].objects[h].GetComponent<Renderer>().materials[l].color = Color.Lerp( originalColor, transparentColor, flash );
								}
								else {
									clickObjects[flashingIndexes[i]].objects[h].GetComponent<Renderer>().materials[l].color = Color.Lerp( clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[h].materialColor[l], flash );
								}
							}
						}
					}
				}
			}
		}
		else {
			// In the editor, references are rebuilt once each time the flag is raised.
			if (edit.createReferences) {
				CreateReferences();
				edit.createReferences = false;
			}
		}
	}

	/// <summary>
	/// Assigns cameras to click objects from the language data node at xmlChildIndex. Each child
	/// node that has both attributes gives cameraNamePrefix plus its camera value to the first
	/// click object whose collider name equals its click value exactly, with no delimiter
	/// splitting. Any exception silently stops the remaining assignments.
	/// </summary>
	public override void OnReady()
	{
		int i = default(int);
		int j = default(int);
		if ( !kUtils.StringEmpty( cameraAttributeName ) )
		{
			XMLNode child = kData.language.dataXML.children[xmlChildIndex];
			if (child != null)
			{
				try
				{
					for (i = 0; i < child.children.Length; i += 1)
					{
						string cameraName = string.Empty;
						if (child.children[i].HasAttribute(cameraAttributeName) && child.children[i].HasAttribute(clickAttributeName))
						{
							cameraName = RuntimeServices.op_Addition(cameraNamePrefix, child.children[i].attributes[cameraAttributeName]);
							string clickName = child.children[i].attributes[clickAttributeName];
							for (j = 0; j < clickObjects.Length; j += 1)
							{
								if (clickObjects[j].click.name == clickName)
								{
									clickObjects[j].camera = k.cameraManager.GetCamera(cameraName);
									break;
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

	public override void Main()
	{
	}
}
