/*
 * Runs a click-on-the-scene quiz with an optional info mode. Each frame it raycasts from the mouse
 * to highlight the nearest click object, and on a left click it either checks that object against
 * the current question's right answers or builds an info node for a target window. DoShowQuestion
 * reads the current XML node, resolving any missing attribute through FindReferences, then picks
 * the matching object, effect and image and fills rightClickObjects. ShowAnswer later reveals the
 * answer, the label, the effect and the texts tied to the right colliders. Scene children are
 * gathered once at play start into the objects, effects and texts arrays, and in the editor the
 * component only fills textData and rebuilds references on request.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode makes Awake and Update run in the editor as well, which is why both branch on
/// Application.isPlaying before touching play-time state.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class LogicQuizClickImageHaszonnovenyekEsAllatok : LogicQuizClick
{	
	// Images
	public Texture2D[] images = new Texture2D[0];
	
	// Text Data
	public LogicQuizTestekCsoportositasaTextData[] textData = new LogicQuizTestekCsoportositasaTextData[0];
	
	// Object Data
	
	public GameObject objectsParent;
	/// <summary>
	/// Only direct children of this parent become effects; exactly one of them is shown at a time
	/// by SetEffectsVisibility.
	/// </summary>
	public GameObject effectsParent;
	/// <summary>
	/// Every descendant carrying a kText2D is collected into texts, so nesting depth under this
	/// parent does not matter.
	/// </summary>
	public GameObject textsParent;
	
	// External Images
	
	public bool multilangExternalImages;
	/// <summary>
	/// Joined with "/" and the image name to form the project-relative path passed to the data
	/// source when an image is not already in images.
	/// </summary>
	public string externalImagesDirectory;
	
	// NoLang
	
	public string objectAttributeName = string.Empty;
	/// <summary>
	/// Attribute holding the label shown under the image; if the node lacks it, FindReferences is
	/// asked to resolve it.
	/// </summary>
	public string labelAttributeName = string.Empty;
	/// <summary>
	/// Attribute holding the answer text written into the quiz window by ShowAnswer.
	/// </summary>
	public string answerAttributeName = string.Empty;
	/// <summary>
	/// When empty, OnReady skips camera assignment entirely.
	/// </summary>
	public string cameraAttributeName = string.Empty;
	/// <summary>
	/// Prepended to the camera attribute value, so prefix "Cam_" and value "3" look up camera
	/// "Cam_3".
	/// </summary>
	public string cameraNamePrefix = string.Empty;
		
	// XML File
	
	public References[] references = new References[0];
	
	// In-game properties
	
	public bool hiddenFlashingObjects;
	/// <summary>
	/// When set, flashing objects that also appear in objects pulse in scale between
	/// flashingObjectsScale and their original scale.
	/// </summary>
	public bool scalableFlashingObjects;
	/// <summary>
	/// Upper bound of the scale pulse; with 1.5 the factor runs from 1.5 down to 1.0 as the
	/// ping-pong value goes from 0 to 0.8.
	/// </summary>
	public float flashingObjectsScale = 1.5f;
	/// <summary>
	/// Chooses the hover alpha: 0.5 for the hovered object and 0 for all others when true, 0.7 for
	/// the hovered one when false.
	/// </summary>
	public bool hiddenClickObjects = true;
	/// <summary>
	/// When true the label is replaced by "?" while the question is open; ShowAnswer later writes
	/// the real label.
	/// </summary>
	public bool hiddenLabel;
	
	/// <summary>
	/// Last texture picked by SetCurrentImage, either from the images cache or freshly loaded.
	/// </summary>
	protected Texture2D currentImage;
	/// <summary>
	/// Set by SetObject from the node's object attribute and added to visibleObjects by ShowAnswer.
	/// </summary>
	protected GameObject currentObject;
	protected GameObject currentEffect;
	/// <summary>
	/// Holds the click name of the last right click object found in DoShowQuestion when several
	/// match.
	/// </summary>
	protected string rightClickName;
	
	/// <summary>
	/// Direct children of objectsParent, filled by CreateReferencesCsoportositas.
	/// </summary>
	protected GameObject[] objects = new GameObject[0];
	/// <summary>
	/// Same order and length as objects, so index jj of one matches index jj of the other;
	/// ResetObjects and the flashing code rely on that.
	/// </summary>
	protected Vector3[] objectsOriginalScales = new Vector3[0];
	
	protected GameObject[] effects = new GameObject[0];
	
	protected kText2D[] texts = new kText2D[0];
	
	/// <summary>
	/// Scratch list handed to SetObjectVisibility; ShowAnswer empties it again right after use.
	/// </summary>
	protected GameObject[] visibleObjects = new GameObject[0];
	
	// Info
	
	public GameObject target;
	/// <summary>
	/// Index of the child of the language data XML that holds the info entries searched by
	/// GetInfoObjectIndex and CreateNode.
	/// </summary>
	public int infoXmlIndex;
	/// <summary>
	/// Kept as a field while CreateNode works from its own parameter of the same name.
	/// </summary>
	public int infoContentIndex;
	/// <summary>
	/// Attribute name read for the info item's text, with FindReferences as the fallback.
	/// </summary>
	public string categoryName = string.Empty;
	public bool createNode;
	public XMLNode rootNode;
	public XMLNode dataNode;
	public XMLNode contentNode;
	/// <summary>
	/// False means info mode, where a click opens info for the object; true means quiz mode, where
	/// clicks are judged. Set through SetGameMode.
	/// </summary>
	public bool gameMode;
	
	public override void SetObjectVisibility(GameObject[] _objects)
	{
	}
	
	public override void SetObjectVisibility( GameObject @object )
	{
		
	}
	
	/// <summary>
	/// Enables or disables every Renderer on the object and all its descendants;
	/// GetComponentsInChildren includes the object itself, and Transforms without a Renderer are
	/// skipped.
	/// </summary>
	public override void SetRenderer(GameObject @object,bool _enabled)
	{				
		Component[] components = @object.GetComponentsInChildren(typeof(Transform));
		
		foreach (Transform c in components)
		{
			if ( c.GetComponent<Renderer>() )
				c.GetComponent<Renderer>().enabled = _enabled;
		}						
	}
	
	/// <summary>
	/// Linear scan using Unity's == on objects, returning true on the first match and false for an
	/// empty array.
	/// </summary>
	public override bool IsGameObjectInArray( GameObject go, GameObject[] array )
	{
		for ( int i = 0; i < array.Length; i++ )
		{
			if ( go == array[i] )
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Passing null hides every effect; otherwise only the effect equal to the argument stays
	/// rendered. Each entry in effects is expected to carry a Renderer.
	/// </summary>
	public override void SetEffectsVisibility( GameObject effect )
	{
		for ( int i = 0; i < effects.Length; i++ )
		{
			if ( null != effect && effect == effects[i] )
				effects[i].GetComponent<Renderer>().enabled = true;
			else
				effects[i].GetComponent<Renderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// Shows the text of every textData entry whose collider is the click collider of any right
	/// click object, so a question with two right objects reveals both texts.
	/// </summary>
	public override void ShowCurrentText()
	{
		for ( int i = 0; i < rightClickObjects.Length; i++ )
		{
			for ( int j = 0; j < textData.Length; j++ )
			{
				if ( textData[j].collider == rightClickObjects[i].click )
					textData[j].text.visible = true;
			}				
		}
	}
	
	/// <summary>
	/// Also resets each text's selection state so no highlight from a previous question survives.
	/// </summary>
	public override void HideTexts()
	{
		for ( int i = 0; i < texts.Length; i++ )
		{
			texts[i].visible = false;
			
			texts[i].SetSelectedState( TextSelectedState.None );
		}
	}
	
	public override void ShowTexts()
	{
		for ( int i = 0; i < texts.Length; i++ )
		{
			texts[i].visible = true;
			
			texts[i].SetSelectedState( TextSelectedState.None );
		}
	}
	
	public override void OnText2DClick( object[] @params )
	{
		if ( isActive )
		{		
			kText2D text = (kText2D) @params[0];
			
			for ( int i = 0; i < textData.Length; i++ )
			{
				if ( textData[i].text == text )
				{
					bool isRight = false;
					for ( int j=0; j<rightClickObjects.Length; j++ )
					{
						if ( rightClickObjects[j].click == textData[i].collider )
						{
							isRight=true;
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
	/// In play mode the scene references are rebuilt at startup; in the editor textData is filled
	/// only once, while it is still empty, so manual edits are kept.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		if ( Application.isPlaying )
		{
			CreateReferencesCsoportositas();
		}
		else
		{
			if ( textData.Length == 0 )
				GetTextData();
		}
	}
	
	/// <summary>
	/// Pairs each click collider with the first kText2D found on it or below it, so a click object
	/// with no text gets no entry and one with several texts contributes only the first.
	/// </summary>
	public override void GetTextData()
	{
		for ( int i = 0; i < clickObjects.Length; i++ )
		{
			if ( clickObjects[i].click )
			{
				Component[] components = clickObjects[i].click.gameObject.GetComponentsInChildren(typeof(Transform));
				
				foreach (Transform c in components)
				{
					if ( c.gameObject.GetComponent(typeof(kText2D)) )
					{
						LogicQuizTestekCsoportositasaTextData data= new LogicQuizTestekCsoportositasaTextData();
						data.collider = clickObjects[i].click;						
						data.text = (kText2D) c.gameObject.GetComponent(typeof(kText2D));
						
						// ConcatArrays allocates a new array each time, so textData grows by one
						// element per click object.
						textData = ConcatArrays( textData, new LogicQuizTestekCsoportositasaTextData[] { data } );
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Entering the quiz clears the objects left visible by a previous round before texts are shown
	/// again.
	/// </summary>
	public override void DoEnterLogic( bool needReset )
	{
		base.DoEnterLogic( needReset );
		
		visibleObjects = new GameObject[0];
		
		ShowTexts();
		SetObjectVisibility( visibleObjects );
	}
	
	public override void OnEvaluateRestartClicked()
	{
		visibleObjects = new GameObject[0];
		ShowTexts();
	}
	
	/// <summary>
	/// On exit all effects are hidden and the whole objects list is passed for visibility, which
	/// leaves the scene in its neutral state.
	/// </summary>
	public override void DoExitLogic( bool needReset )
	{
		base.DoExitLogic( needReset );
		
		SetEffectsVisibility( null );
		SetObjectVisibility( objects );
		ShowTexts();
	}
	
	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		
		ShowTexts();
		SetObjectVisibility( visibleObjects );
	}
	
	/// <summary>
	/// Does nothing unless the quiz window carries a WindowQuizImage component.
	/// </summary>
	public override void SetCurrentImageLabel( string label )
	{
		if ( windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizImage)) )
		{
			(windowQuiz.GetComponent(typeof(WindowQuizImage)) as WindowQuizImage).SetLabel( label );
		}
	}
	
	/// <summary>
	/// Coroutine that shows the named image. The images cache is checked first; otherwise the
	/// texture is loaded from external files or internal resources according to the data source
	/// mode and then appended to images.
	/// </summary>
	public virtual IEnumerator SetCurrentImage( string imageName )
	{
		bool hasImage = false;
		
		for ( int i = 0; i < images.Length; i++ )
		{
			if ( images[i].name == imageName )
			{
				currentImage = images[i];
			
				if ( windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizImage)) )
				{
					(windowQuiz.GetComponent(typeof(WindowQuizImage)) as WindowQuizImage).SetImage( currentImage );
				}
			
				hasImage = true;
			
				break;
			}
		}
		
		if ( !hasImage )
		{
			DataAccessMode mode = k.dataSource.accessMode;
			
			if ( mode == DataAccessMode.External )
			{
				var currentLangId = string.Empty;
				// Path example: directory "img" and name "tree.png" give "img/tree.png"; the
				// language id is added only when images are per language.
				var currentImagePath = externalImagesDirectory+"/"+imageName;
				
				if ( multilangExternalImages )
				{
					currentLangId = kData.language.id;
				}
				
				DownloadStruct www = k.downloadManager.CreateDownload( k.dataSource.GetProjectRelativeFileUrl( currentImagePath, currentLangId ) );
				
				// The coroutine waits here for the download to finish before it checks for an
				// error.
				yield return StartCoroutine( www.WaitForDownload() );
				
				// On a failed download nothing changes, and the window keeps whatever image it
				// showed before.
				if ( string.IsNullOrEmpty( www.error ) )
				{
					images = ConcatArrays( images, new Texture2D[] { www.texture } );
					
					currentImage = www.texture;
					currentImage.name = imageName;
					
					if ( windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizImage)) )
					{
						(windowQuiz.GetComponent(typeof(WindowQuizImage)) as WindowQuizImage).SetImage( currentImage );
					}
				}
				
			}
			else if ( mode == DataAccessMode.Internal )
			{
				// Internal resources are looked up without extension: "tree.png" becomes "tree",
				// and only the part before the first dot is kept.
				var imageNameNoExt = imageName.Split(".".ToCharArray())[0];
				var imageLoading = k.dataSource.internalFiles.GetImage( imageNameNoExt );
				
				if ( imageLoading )
				{				
					images = ConcatArrays( images, new Texture2D[] { imageLoading } );
					
					currentImage = imageLoading;
					currentImage.name = imageNameNoExt;
				
					if ( windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizImage)) )
					{
						(windowQuiz.GetComponent(typeof(WindowQuizImage)) as WindowQuizImage).SetImage( currentImage );
					}
				}
				else
				{
					Debug.Log( "FIGYELEM: A kép: " + imageNameNoExt + " nem található meg. (DataAccessMode.Internal)" );
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the objects, effects and texts arrays from their parents; each parent that is not
	/// assigned leaves its array untouched. GetComponentsInChildren returns all descendants, so the
	/// parent check keeps only the direct children for objects and effects.
	/// </summary>
	public override void CreateReferencesCsoportositas()
	{
		if ( effectsParent )
		{
			effects = new GameObject[0];
			Component[] components = effectsParent.GetComponentsInChildren(typeof(Transform));
			
			foreach ( Transform c in components )
			{
				if ( c.parent == effectsParent.transform )
				{
					effects = ConcatArrays( effects, new GameObject[] { c.gameObject } );
				}
			}
		}
		
		if ( objectsParent )
		{
			objects = new GameObject[0];
			objectsOriginalScales = new Vector3[0];
			Component[] components = objectsParent.GetComponentsInChildren(typeof(Transform));
			
			foreach ( Transform c in components )
			{
				if ( c.parent == objectsParent.transform )
				{					
					objects = ConcatArrays( objects, new GameObject[] { c.gameObject } );
					// The original scale is stored at the same index as the object so it can be
					// restored after scaling.
					objectsOriginalScales = ConcatArrays( objectsOriginalScales, new Vector3[] { c.localScale } );
				}
			}
		}
		
		if ( textsParent )
		{
			texts = new kText2D[0];
			Component[] components = textsParent.GetComponentsInChildren(typeof(Transform));
			
			foreach ( Transform c in components )
			{
				if ( c.gameObject.GetComponent(typeof(kText2D)) )
				{					
					texts = ConcatArrays( texts, new kText2D[] { (kText2D) c.gameObject.GetComponent(typeof(kText2D)) } );
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the first effect with that name; when no name matches, currentEffect keeps its earlier
	/// value.
	/// </summary>
	public override void SetEffect( string name )
	{
		for ( int i = 0; i < effects.Length; i++ )
		{
			if ( effects[i].name == name )
			{
				currentEffect = effects[i];
				break;
			}
		}
	}
	
	/// <summary>
	/// Picks the first object with that name; when no name matches, currentObject keeps its earlier
	/// value.
	/// </summary>
	public override void SetObject( string name )
	{
		for ( int i = 0; i < objects.Length; i++ )
		{
			if ( objects[i].name == name )
			{
				currentObject = objects[i];
				break;
			}			
		}
	}
	
	/// <summary>
	/// Restores each click object's stored material colors, re-enables colliders, stops all
	/// flashing and, when scaling is on, puts objects back to their recorded scales.
	/// </summary>
	public override void ResetObjects()
	{
		for ( int i = 0; i < clickObjects.Length; i++ )
		{
			if ( clickObjects[i] != null && clickObjects[i].@object )
			{
				for ( int j = 0; j < clickObjects[i].objects.Length; j++ )
				{
					SetMaterialColor( clickObjects[i].objects[j].GetComponent<Renderer>(), clickObjects[i].originalObjectColors[j] );
				}
			}
		}
		
		SetCollidersEnabled( true );
		
		flashingIndexes = new int[0];
		
		if ( scalableFlashingObjects )
		{
			for ( int j = 0; j < objects.Length; j++ )
			{
				objects[j].transform.localScale = objectsOriginalScales[j];
			}
		}
	}
	
	/// <summary>
	/// Writes the answer and the label, resolved directly or through references, into the window
	/// when nodes are loaded, then swaps the visible texts to those of the right colliders and
	/// shows only the current effect.
	/// </summary>
	public override void ShowAnswer()
	{
		if ( windowQuiz && gotNodes && currentNode != null )
		{
			string answer = string.Empty;
			
			if ( currentNode.HasAttribute(answerAttributeName) )
				answer += currentNode.attributes[answerAttributeName];
			else
				answer += FindReferences( currentNode, answerAttributeName );
			
			string label = string.Empty;
			
			if ( currentNode.HasAttribute(labelAttributeName) )
				label = currentNode.attributes[labelAttributeName];
			else
				label = FindReferences( currentNode, labelAttributeName );
			
			SetAnswer( answer );
			SetCurrentImageLabel( label );
		}
		
		HideTexts();
		ShowCurrentText();
		
		SetEffectsVisibility( currentEffect );
		
		// currentObject is added for this call only and the list is emptied again, so each answer
		// starts from an empty visible set.
		visibleObjects = ConcatArrays( visibleObjects, new GameObject[] { currentObject } );
		SetObjectVisibility( visibleObjects );
		visibleObjects = new GameObject[0];
	}
	
	public override void SetAnswer( string _answer )
	{
		if ( windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizImage)) )
		{
			(windowQuiz.GetComponent(typeof(WindowQuizImage)) as WindowQuizImage).SetAnswer( _answer );
		}
	}
	
	/// <summary>
	/// The answer is shown before base handling here, while in the DoWrong overloads it is shown
	/// after the base call.
	/// </summary>
	public override void DoRight( LogicQuizClickObjectData[] rightClickObjects )
	{
		ShowAnswer();
		base.DoRight( rightClickObjects );
	}
	
	public override void DoRight( int clickObjectRight )
	{
		ShowAnswer();
		base.DoRight( clickObjectRight );
	}
	
	public override void DoWrong( LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject )
	{
		base.DoWrong( rightClickObjects, wrongClickObject );
		
		ShowAnswer();
	}
	
	public override void DoWrong( int clickObjectRight, int clickObjectWrong )
	{
		base.DoWrong( clickObjectRight, clickObjectWrong );
		
		ShowAnswer();
	}
	
	/// <summary>
	/// Resolves an attribute missing from a node through the configured references. For each
	/// reference whose missingAttributeName matches, it scans the referenced XML section, compares
	/// the delimiter-split key lists of both nodes, and appends the wanted attribute of every
	/// matching row. With keys "a;b" on the node and rows keyed "a" and "b" holding "x" and "y",
	/// the result is "x, y".
	/// </summary>
	public override string FindReferences( XMLNode _currentNode, string attributeName )
	{
		string ret = string.Empty;
		
		if ( kData.language.dataXML != null )
		{
			foreach ( References reference in references )
			{
				if ( reference.missingAttributeName == attributeName )
				{					
					XMLNode child = kData.language.dataXML.children[reference.referenceIndex];
					
					for ( int i=0; i<child.children.Length; i++ )
					{
						XMLNode childNode = null;
						childNode = child.children[i];
						
						if ( childNode.HasAttribute( reference.referenceAttributeName ) && childNode.HasAttribute( reference.missingAttributeName ) && _currentNode.HasAttribute( reference.referenceAttributeName ) )
						{
							// Only the first character of the delimiter string is used for
							// splitting.
							string[] childRefFields = _currentNode.attributes[reference.referenceAttributeName].Split(new char[] { reference.referenceAttributeNameDelimiter[0] });
						
							for ( int j=0; j<childRefFields.Length; j++ )
							{
								string[] completedChildRefFields = childNode.attributes[reference.referenceAttributeName].Split(new char[] { reference.referenceAttributeNameDelimiter[0] });
								
								for ( int m=0; m<completedChildRefFields.Length; m++ )
								{
									if ( kUtils.StringsEqual(childRefFields[j],completedChildRefFields[m]) )
									{
										// Right-to-left text puts the separator before each value,
										// left-to-right puts it after, so the trim below cuts two
										// characters from the matching end.
										if ( k.data.IsRightToLeft() )
											ret += "، " + childNode.attributes[attributeName];
										else
											ret += childNode.attributes[attributeName] + ", ";
									}
								}
							}							
						}
					}
					
					// Left-to-right "x, y, " becomes "x, y"; right-to-left "، x، y" becomes "x،
					// y".
					if ( ret.Length >= 2 )
					{
						if ( k.data.IsRightToLeft() )
							ret = ret.Substring( 2, ret.Length - 2 );
						else
							ret = ret.Substring( 0, ret.Length - 2 );
					}
				}
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Assigns to each click object the camera named by prefix plus the camera attribute of every
	/// data row that lists that object in its click attribute.
	/// </summary>
	public override void OnReady()
	{		
		if ( !kUtils.StringEmpty(cameraAttributeName) )
		{ 
			var child = kData.language.dataXML.children[xmlChildIndex];
			
			if ( child != null )
			{
				// Any exception while walking the rows is caught and ignored, and cameras assigned
				// before it stay assigned.
				try
				{
					for ( var i = 0; i < child.children.Length; i++ )
					{
						var cameraName = string.Empty;
						
						if ( child.children[i].HasAttribute(cameraAttributeName) && child.children[i].HasAttribute(clickAttributeName) )
						{
							cameraName = cameraNamePrefix+child.children[i].attributes[cameraAttributeName];							
							var clickNameFields = child.children[i].attributes[clickAttributeName].Split(new char[] { clickAttributeNameDelimiter[0] });
						
							for ( var j = 0; j < clickObjects.Length; j++ )
							{
								for ( var ii = 0; ii < clickNameFields.Length; ii++ )
								{
									if ( clickObjects[j].click.name == clickNameFields[ii] )
									{
										clickObjects[j].camera = k.cameraManager.GetCamera( cameraName );
										// Stops at the first matching name for this click object,
										// then moves on to the next click object.
										break;
									}
								}
							}
						}
					}
				}
				catch ( Exception )
				{
				
				}
			}	
		}		
	}
	
	public override void SetGameMode( object[] @params )
	{
		bool _mode = (bool) @params[0];
		
		gameMode = _mode;
	}
	
	/// <summary>
	/// Per-frame driver. It marks data as loaded, advances to the next question when a rating
	/// exists and no feedback component is set, and in active state handles hover highlight, clicks
	/// and flashing. In the editor it only rebuilds references when requested.
	/// </summary>
	public override void Update()
	{
		if ( Application.isPlaying )
		{			
			if ( !dataLoaded && kData.language.dataXML != null )
				dataLoaded = true;
			
			if ( !feedback )
			{
				if ( answerRating != QuizRating.Pending )
				{
					DoWhatNext();
				}
			}
			
			if ( isActive )
			{			
				commonClickHandler.Update();
		
				// Get camera
				kCameraControl camera = k.cameraManager.GetCurrentCamera();
			
				// Raycast
				RaycastHit[] hits = null;
			
				// All hits along the mouse ray that are visible to the current camera are
				// collected; the nearest one with a collider is chosen below.
				hits = Physics.RaycastAll( camera.GetComponent<Camera>().ScreenPointToRay( Input.mousePosition ), Mathf.Infinity, camera.GetComponent<Camera>().cullingMask );
			
				var minDistance = Mathf.Infinity;
			
				var minIndex = -1;
			
				for ( int i = 0; i < hits.Length; i++ )
				{
					var hit = hits[i];
				
					if ( hit.collider && hit.distance < minDistance )
					{
						minDistance = hit.distance;
						minIndex = i;
					}
				}
			
				if ( minIndex > -1 )
				{
					var collidedClickIndex = GetClickObjectIndexByCollider(hits[minIndex].collider);
				
					if ( collidedClickIndex > -1 )
					{
						var collidedClick = clickObjects[collidedClickIndex];
					
						for ( var i = 0; i < clickObjects.Length; i++ )
						{ 												
							if (clickObjects[i] == collidedClick)
							{
								// The hovered object gets alpha 0.5 or 0.7 depending on
								// hiddenClickObjects; non-hovered objects go fully transparent
								// only when click objects are hidden.
								float alpha = !hiddenClickObjects ? 0.7f : 0.5f;
								Color currentColor = clickObjects[i].@object.GetComponent<Renderer>().material.color;
								currentColor.a = alpha;
								clickObjects[i].@object.GetComponent<Renderer>().material.color = currentColor;
							}
							else if ( hiddenClickObjects)
							{
								float alpha2 = 0;
								Color currentColor2 = clickObjects[i].@object.GetComponent<Renderer>().material.color;
								currentColor2.a = alpha2;
								clickObjects[i].@object.GetComponent<Renderer>().material.color = currentColor2;
							}
							else
							{
								// Otherwise the alpha is taken back from the stored original
								// material colors of the object's parts.
								for ( var j = 0; j < clickObjects[i].objects.Length; j++ )
								{
									// because gameObject material is MaterialColor[0],MaterialNormal[1]
									for ( var ii = 0; ii < clickObjects[i].objects[j].GetComponent<Renderer>().materials.Length; ii++ )
									{
										float alpha3 = clickObjects[i].originalObjectColors[j].materialColor[ii].a;
										Color currentColor3 = clickObjects[i].@object.GetComponent<Renderer>().material.color;
										currentColor3.a = alpha3;
										clickObjects[i].@object.GetComponent<Renderer>().material.color = currentColor3;
									}
								}
							}
							
						}
					}
					else
					{
						// The hit did not belong to any click object, so every click object gets
						// its stored alpha back.
						for ( var i = 0; i < clickObjects.Length; i++ )
						{ 						
							// because gameObject material is MaterialColor[0],MaterialNormal[1]
							for ( var j = 0; j < clickObjects[i].objects.Length; j++ )
							{
								for ( var ii = 0; ii < clickObjects[i].objects[j].GetComponent<Renderer>().materials.Length; ii++ )
								{								
									float alpha = clickObjects[i].originalObjectColors[j].materialColor[ii].a;
									Color currentColor = clickObjects[i].@object.GetComponent<Renderer>().material.color;
									currentColor.a = alpha;
									clickObjects[i].@object.GetComponent<Renderer>().material.color = currentColor;					
								}
							}
						}
					}
						
					// A left click is judged only when the ray hit something; clicks on empty
					// space are ignored.
					if ( commonClickHandler.leftButton.click )
					{							
						var clickObjectRight = GetClickObjectIndexByCollider(hits[minIndex].collider);
						LogicQuizClickObjectData clickObjectRightCandidate = null;
						
						// ============================================
						// For Info
						if ( gameMode == false )
						{								
							if ( clickObjectRight > -1 )
							{
								clickObjectRightCandidate = clickObjects[clickObjectRight];
														
								// Info mode: the clicked object's name picks the info entry, and
								// index 0 is used when none matches.
								CreateNode( GetInfoObjectIndex(clickObjectRightCandidate.@object.name) );
							}
						}
						// ============================================
						// For Quiz										
						else if ( rightClickObjects.Length > 0 && clickObjectRight > -1 )
						{
							clickObjectRightCandidate = clickObjects[clickObjectRight];
						
							// Quiz mode: the clicked object counts as right if it is in
							// rightClickObjects, and the matching overload then shows the answer.
							if ( IsClickObjectInArray( clickObjectRightCandidate, rightClickObjects ) )
							{							
								DoRight( rightClickObjects );
							}
							else
							{	
								DoWrong( rightClickObjects, clickObjectRightCandidate );							
								
								// camera
								if ( rightClickObjects[0] != null && rightClickObjects[0].camera )
									StartCoroutine( DoSwitchCamera(rightClickObjects[0].camera.name,cameraSwitchDelay) );
							}
							
							// The question is rebuilt with optional blank lines around it when
							// verticalSpace is set.
							windowQuiz.SetQuestion( ( !verticalSpace ? string.Empty : "\n" ) + GetQuestion( allNodes, currentNode, true ) + ( !verticalSpace ? string.Empty : "\n" ) );
							
							// Colliders stay off after a judged click until ResetObjects turns
							// them back on, so one question cannot be answered twice.
							SetCollidersEnabled( false );
						}
					}
				}
				else
				{
					// Nothing is under the mouse, so every click object returns to its stored
					// alpha.
					for ( var i = 0; i < clickObjects.Length; i++ )
					{ 						
						// because gameObject material is MaterialColor[0],MaterialNormal[1]
						for ( var j = 0; j < clickObjects[i].objects.Length; j++ )
						{
							for ( var ii = 0; ii < clickObjects[i].objects[j].GetComponent<Renderer>().materials.Length; ii++ )
							{								
								float alpha = clickObjects[i].originalObjectColors[j].materialColor[ii].a;
								Color currentColor = clickObjects[i].@object.GetComponent<Renderer>().material.color;
								currentColor.a = alpha;
								clickObjects[i].@object.GetComponent<Renderer>().material.color = currentColor;					
							}
						}
					}
				}
				
				// Clears the handler's click state so a single click is not processed again on the
				// next frame.
				commonClickHandler.Reset();
				
				for ( var i = 0; i < flashingIndexes.Length; i++ )
				{
					// a runs between 0.1 and 0.9 with a period of 1.6 s and drives the color
					// blend.
					var a = Mathf.PingPong( Time.time, 0.8f ) + 0.1f;
					// b moves opposite to a: with flashingObjectsScale 1.5, a ping-pong value of 0
					// gives 1.5, 0.4 gives 1.25 and 0.8 gives 1.0.
					var b = flashingObjectsScale - Mathf.PingPong( Time.time, 0.8f ) * ( ( flashingObjectsScale - 1.0f ) / 0.8f );
					
					for ( var j = 0; j < clickObjects[flashingIndexes[i]].objects.Length; j++ )
					{
						for ( var ii = 0; ii < clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length; ii++ )
						{
							// Parts whose renderer has a different number of materials than the
							// stored colors are skipped, which keeps materialColor[ii] in range.
							if ( clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length == clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length )
							{
								for ( var jj = 0; jj < objects.Length; jj++ )
								{
									if ( scalableFlashingObjects && objects[jj] == clickObjects[flashingIndexes[i]].objects[j] )
									{
										clickObjects[flashingIndexes[i]].objects[j].transform.localScale = new Vector3( b * objectsOriginalScales[jj].x, b * objectsOriginalScales[jj].y, b * objectsOriginalScales[jj].z );
									}
								}
								
								// Hidden flashing fades the flash color toward full transparency;
								// otherwise it blends between the flash color and the part's
								// original color.
								if ( hiddenFlashingObjects )
								{
									Color startColor = clickObjects[flashingIndexes[i]].flashObjectColor;
									Color endColor = startColor;
									endColor.a = 0;
									clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[ii].color = Color.Lerp( startColor, endColor, a );
								}
								else
								{
									clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[ii].color = Color.Lerp( clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[ii], a );
								}
							}
						}
					}				
				}																
			}
		}
		else 
		{
			// Editor-only: a flag set from the inspector triggers CreateReferences once and is
			// then cleared so it does not run every frame.
			if ( edit.createReferences )
			{
				CreateReferences();
				
				edit.createReferences = false;
			}
		}
	}
	
	/// <summary>
	/// In info mode the quiz window is only hidden. In quiz mode the coroutine resets the visuals,
	/// waits for currentNode, then sets the question, object, effect, image, label and the right
	/// click objects before showing the window.
	/// </summary>
	public override IEnumerator DoShowQuestion( int shuffle )
	{
		if ( !gameMode )
		{
			windowQuiz.Hide();
		}
		else
		{	
			if ( target ) (target.GetComponent(typeof(WindowInfo)) as WindowInfo).Hide();
			
			SetObjectVisibility( visibleObjects );
			
			SetEffectsVisibility( null );
			ShowTexts();
			
			// Polls every half second until a current node exists and logs on each wait.
			while ( currentNode == null )
			{
				yield return new WaitForSeconds(0.5f);
				Debug.Log( "!currentNode" );
			}
			
			if ( windowQuiz && gotNodes && currentNode != null )
			{
				var question = string.Empty;
				
				// The section-level question text comes first and the node's own question text is
				// appended after it.
				if ( allNodes.HasAttribute(questionAttributeName) )
					question += allNodes.attributes[questionAttributeName];
			
				if ( currentNode.HasAttribute( questionAttributeName ) )
					question += currentNode.attributes[questionAttributeName];
			
				windowQuiz.SetQuestion( question );
				
				var imageName = string.Empty;
				var labelName = string.Empty;
				var objectName = string.Empty;
				var effectName = string.Empty;
			
				// Each value is taken from the node when present, otherwise resolved through
				// FindReferences, which gives an empty string if nothing matches.
				if ( currentNode.HasAttribute( "nolang_kep" ) )
					imageName = currentNode.attributes["nolang_kep"];
				else
					imageName = FindReferences( currentNode, "nolang_kep" );
			
				if ( currentNode.HasAttribute( labelAttributeName ) )
					labelName = currentNode.attributes[labelAttributeName];
				else
					labelName = FindReferences( currentNode, labelAttributeName );
			
				if ( currentNode.HasAttribute( objectAttributeName ) )
					objectName = currentNode.attributes[objectAttributeName];
				else
					objectName = FindReferences( currentNode, objectAttributeName );
			
				if ( currentNode.HasAttribute( "nolang_effect" ) )
					effectName = currentNode.attributes["nolang_effect"];
				else
					effectName = FindReferences( currentNode, "nolang_effect" );
						
				SetObject( objectName );
				SetEffect( effectName );
			
				// The image loads in its own coroutine, so the question may appear before the
				// picture does.
				StartCoroutine( SetCurrentImage( imageName ) );
			
				SetCurrentImageLabel( ( !hiddenLabel ? labelName : "?" ) );
				SetAnswer ( "?" );
			
				// ==============================
				// SET ANSWERS
				rightClickObjects = new LogicQuizClickObjectData[0];
			
				// A single click attribute lists all acceptable names separated by the delimiter;
				// every click object with one of those names becomes a right answer.
				if ( currentNode.HasAttribute(clickAttributeName) )
				{
					var clickName = currentNode.attributes[clickAttributeName];
					var clickNameFields = clickName.Split(new char[] { clickAttributeNameDelimiter[0] });
				
					for ( var i = 0; i < clickObjects.Length; i++ )
					{	
						if ( clickObjects[i] != null && clickObjects[i].click && IsStringInArray( clickObjects[i].click.name, clickNameFields ) )
						{
							rightClickObjects = ConcatArrays( rightClickObjects, new LogicQuizClickObjectData[] { clickObjects[i] } );
							rightClickName = clickObjects[i].click.name;
						}
					}
				}
				else
				{
					// Without a single click attribute, numbered attributes click1, click2, and so
					// on up to 99 define an ordered queue. Scanning stops at the first missing
					// number, and each step records the indexes of the click objects it names.
					var queueClickObject = new LogicQuizClickObjectData();
					queueClickObject.queue = true;
				
					for ( var i = 1; i < 100; i++ )
					{
						if ( currentNode.HasAttribute(clickAttributeName+i) )
						{
							var queuedClickName = currentNode.attributes[clickAttributeName+i];
							var queuedClickNameFields = queuedClickName.Split(new char[] { clickAttributeNameDelimiter[0] });
						
							queueClickObject.queueIndexes = ConcatArrays( queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[] { new LogicQuizClickObjectQueueIndexData() } );
						
							for ( var j = 0; j < clickObjects.Length; j++ )
							{
								if ( clickObjects[j].click && IsStringInArray( clickObjects[j].click.name, queuedClickNameFields ) )
									queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length-1].list = ConcatArrays( queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length-1].list, new int[] { j } );
							}
						}
						else
							break;
					}
				
					rightClickObjects = ConcatArrays( rightClickObjects, new LogicQuizClickObjectData[] { queueClickObject } );
				}
			
				DoShowScore();
			
				// The window is shown only if it is disabled or fading out, so an already visible
				// window is not faded in again.
				if ( !windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut )
					windowQuiz.Show();
			}
			
			if ( feedback )
				feedback.PrepareFeedback();
		}
	}
	
	/// <summary>
	/// Returns the index of the first info row whose nolang_obj equals the name, or 0 when none
	/// does.
	/// </summary>
	public override int GetInfoObjectIndex( string _name )
	{
		var child = kData.language.dataXML.children[infoXmlIndex];
		
		for ( var i = 0; i < child.children.Length; i++ )
		{
			if ( child.children[i].HasAttribute("nolang_obj") && child.children[i].attributes["nolang_obj"] == _name )
			{				
				return i;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Builds a root &gt; data &gt; content tree whose content holds the section title and two item
	/// nodes, a header from terulet and a text from categoryName, each defaulting to "EMPTY". It
	/// then sends the tree to the target and asks it to show.
	/// </summary>
	public override void CreateNode( int infoContentIndex )
	{
		XMLNode child = null;
		
		child = kData.language.dataXML.children[infoXmlIndex];
		
		rootNode = new XMLNode();
		rootNode.tagName = "rootNode";
				
		dataNode = new XMLNode();
		dataNode.tagName = "dataNode";
		
		contentNode = new XMLNode();
		contentNode.tagName = "contentNode";
		
		if ( child.HasAttribute("title") )
		{
			contentNode.attributes.Add( "title", child.attributes["title"] );
			contentNode.attributeNames = ConcatArrays( contentNode.attributeNames, new String[] { "title" } );
		}
		
		var itemHeader = "EMPTY";
		
		var itemText = "EMPTY";
		
		// The header and text keep "EMPTY" when the info row at that index is null.
		if ( child.children[infoContentIndex] != null )
		{
			if ( child.children[infoContentIndex].HasAttribute("terulet") )
				itemHeader = child.children[infoContentIndex].attributes["terulet"];
			else
				itemHeader = FindReferences( child.children[infoContentIndex], "terulet" );
				
			if ( child.children[infoContentIndex].HasAttribute(categoryName) )
				itemText = child.children[infoContentIndex].attributes[categoryName];
			else
				itemText = FindReferences( child.children[infoContentIndex], categoryName );
		}
		
		XMLNode itemNode = null;
		
		itemNode = new XMLNode();
		itemNode.tagName = "item";		
		itemNode.attributes.Add( "header", itemHeader );
		itemNode.attributeNames = ConcatArrays( itemNode.attributeNames, new String[] { "header" } );
		
		contentNode.children = ConcatArrays( contentNode.children, new XMLNode[] { itemNode } );
		
		itemNode = new XMLNode();
		itemNode.tagName = "item";		
		itemNode.attributes.Add( "text", itemText );
		itemNode.attributeNames = ConcatArrays( itemNode.attributeNames, new String[] { "text" } );
		
		contentNode.children = ConcatArrays( contentNode.children, new XMLNode[] { itemNode } );
		
		dataNode.children = ConcatArrays( dataNode.children, new XMLNode[] { contentNode } );
		
		rootNode.children = ConcatArrays( rootNode.children, new XMLNode[] { dataNode } );
		
		// Send Message
		
		SetTargetRootNode();
		
		// The root node is sent before Show so the target displays the new content; SendMessage
		// does not fail if the target has no receiver.
		if ( target ) target.SendMessage( "Show", null, SendMessageOptions.DontRequireReceiver );
	}
	
	public override void SetTargetRootNode()
	{
		// Send	Message	
		
		if ( target ) target.SendMessage( "SetRootNode", new XMLNode[] { rootNode }, SendMessageOptions.DontRequireReceiver );
	}
	
	/// <summary>
	/// A language change only hides the info window, and its content is built again on the next
	/// click.
	/// </summary>
	public override void OnLanguageChanged( object[] @params )
	{
		// Hide
		if ( target ) (target.GetComponent(typeof(WindowInfo)) as WindowInfo).Hide();
	}
	
	/// <summary>
	/// Returns a new array with first's elements followed by second's: [a,b] and [c] give [a,b,c].
	/// Neither input is changed.
	/// </summary>
	private static T[] ConcatArrays<T>( T[] first, T[] second )
	{
		T[] result = new T[first.Length + second.Length];
		Array.Copy( first, 0, result, 0, first.Length );
		Array.Copy( second, 0, result, first.Length, second.Length );
		return result;
	}
	
	public override void Main(){}
}
