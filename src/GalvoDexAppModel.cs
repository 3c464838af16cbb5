/*
 * Builds and refreshes the on-screen grid of 3D scene tiles from server data. Each flow downloads
 * a JSON list or detail record, fills a GalvoDex3DContainerStack, instantiates one
 * GalvoDexAppProject prefab per container under app.manager.pageHolder, and then downloads each
 * tile's image. The shared state lives in the stack fields: GetFreeList fills freeStack for
 * CreateFreeContainers and LoadFreeImages, and GetContainers fills containerStack for
 * CreateContainers and LoadImages. That is why every flow chains its coroutines with yield return
 * StartCoroutine: each step must finish before the next one reads the stack. A separate pair
 * stores a downloaded dbinit text in lastDownloadedDbInit for GetLastDownloadedDbInit to return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Boo.Lang.Runtime;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexAppModel : MonoBehaviour
{
	/// <summary>
	/// Rebuilt by GetFreeList at the start of each free-scene flow, then read by
	/// CreateFreeContainers and LoadFreeImages.
	/// </summary>
	public GalvoDex3DContainerStack freeStack;
	/// <summary>
	/// Replaced by GetContainers on every call, so it holds only the containers from the latest
	/// NewContainers run.
	/// </summary>
	public GalvoDex3DContainerStack containerStack;
	
	/// <summary>
	/// Set only when a dbinit download succeeds. A failed or skipped download leaves the previous
	/// text in place.
	/// </summary>
	public string lastDownloadedDbInit;
	
	public GalvoDexAppModel()
	{
	lastDownloadedDbInit = string.Empty; //Dbinitet tároló változó
	}
	//################################################################

	public virtual string GetLastDownloadedDbInit()
	{
	// Read it only after GetDbInitOfContainer has finished; until then it is empty or holds the
	// text from an earlier container.
	return lastDownloadedDbInit;
	}
	//################################################################

    //A Premium előfizetőnél megjelenit egy megkülönöztetett 3DMenu dolgot, amire léptetkor kattintani lehet
	public virtual System.Collections.IEnumerator Push3DMenu()
	{	
    // Users who are not premium skip all work, and the coroutine just yields once.
    if (app.manager.galvodexLoginInfo.subscriptionType == SubscriptionType.premiumUser) //Ellenőrizzük, hogy premium felhasználó-e
    { 
    app.manager.randomizeHead = 1; //A 3dmenüvel a randomizert egy bellitjuk, hogy ne a mező 1. eleme jelenjen meg egyből

    ContainerInfo[] infos = new ContainerInfo[] {}; //Info tömböt létrehozzuk
    // An empty sceneID makes GetContainers fill it in from the detail response. The info also
    // names the special prefab and forces the tile to sibling index 0.
    infos = (ContainerInfo[]) RuntimeServices.AddArrays( typeof(ContainerInfo), infos, new ContainerInfo[] {new ContainerInfo("3dmenu", "260860", "projectContainer_3dmenu", 0)}); //Manuálisan hozzáadunk egy infot a projectContainer_3dmenu containerhez
    

    if (app.views.activeView.type == ViewType.big) //Ha a Grid nézetben vagyunk
    {
    yield return StartCoroutine(NewContainers(infos)); //Akkor inditjuk az új container kreálást
    }
    else //Ha a Kis grid, vagy lista nézetben vagyunk
    {
    yield return StartCoroutine( NewContainers(infos) ); //Akkor inditjuk az új container kreálást
    }

    // GetContainers drops any lexikon ID whose download fails, so the stack can be empty. That is
    // why it is checked before indexing.
    if (containerStack != null && containerStack.containers.Length > 0) //Ha létrejött containerbe belépünk
      {
          // For the single-entry infos built above, the last container is the 3D menu tile that
          // was just created.
          GalvoDexAppProject project = GetProject(containerStack.containers[containerStack.containers.Length - 1]); //Lementünk a létrejött projectkihez

          if (project != null) //Ha létezik a projectünk
          {
          project.hasDetails = false; //Letiltjuk a részletek adatok lekérdezését
          project.isSpecial = true; //jelezzuk, hogy speciális elemről van szó
          StartCoroutine( project.SetSpecial() ); //A létrejött projekten speciális beállitást hajtunk végre
          }
      }

    }
	yield return null;
	
	}//################################################################
	
	/// <summary>
	/// Scans every GalvoDexAppProject in the scene and returns the first one whose container is
	/// this exact instance, compared by reference. Returns null if none matches.
	/// </summary>
	public virtual GalvoDexAppProject GetProject(GalvoDex3DContainer c) 
	{
	GalvoDexAppProject obj = null;
	
	GalvoDexAppProject[] projects = (GalvoDexAppProject[]) FindObjectsOfType(typeof(GalvoDexAppProject));
	
	foreach(GalvoDexAppProject project in projects)
		{
    	if (project.container == c)
    		{
    		obj = project;
    		break;
    		}
		}
	
	return obj;
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator PushFreeScenes()  
	{
	
	// The order matters: CreateFreeScenes reads the freeStack that GetFreeList has just filled.
	yield return StartCoroutine( GetFreeList() );
  	yield return StartCoroutine( CreateFreeScenes() );
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator GetFreeList() 
	{
		freeStack = new GalvoDex3DContainerStack();
		
		// Asks the list API for type 7 on page 1, at most 20 items, in the current UI language.
		string freeURL = app.server.CreateUrl( true ) + @"/" + LanguageData.GetUppercaseLanguageId( app.manager.languageId ) + @"/Media/api/list?&m3dplayer_version=1." + RenderPlayer.renderPlayer.versionNumber + @"&type=7&subject_id=ALL&page=1&items_per_page=20";
		
		DownloadStruct freeData = RenderPlayer.downloadManager.CreateDownload( freeURL );
		yield return StartCoroutine( freeData.WaitForDownload() );
		
		// If the download fails or the body is empty, freeStack stays the empty stack created
		// above.
		if( string.IsNullOrEmpty(freeData.error) && !kUtils.StringEmpty( freeData.text ) )
			{
			JsonData freeJSON = JsonMapper.ToObject<JsonData>( kJson.CleanJsonDataString( freeData.text ) );
			
			if( kJson.JsonContainsKey( freeJSON, "data/items" ) )
				{
				JsonData itemsJSON = kJson.JsonGetData( freeJSON, "data/items" );
				
				app.manager.GetScenesFromJSON( freeStack, itemsJSON );
				
				// Non-free entries are set to null here and then compacted by CleanArray. This
				// keeps the loop's indices stable while entries are removed.
				for (int i = 0; i<freeStack.containers.Length; i++)
					{
					if (!freeStack.containers[i].isFree)
						{
						freeStack.containers[i] = null;
						}
					}
				
				freeStack.containers = m3DStatic.CleanArray( freeStack.containers );
				
				
				}
			}
		
		
	yield return null;
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator NewContainers( ContainerInfo[] info ) 
	{
		yield return StartCoroutine( GetContainers( info, string.Empty ) );
		yield return StartCoroutine( CreateContainers( containerStack, info ) );
		yield return StartCoroutine( LoadImages( containerStack ) );
		
	} //################################################################
	
	public virtual System.Collections.IEnumerator GetContainers( ContainerInfo[] info, string languageID ) 
	{
		
		// Starting a new stack means that containers from a previous call are not carried over.
		containerStack = new GalvoDex3DContainerStack();
		
		if (languageID == string.Empty)
			{
			languageID = app.manager.languageId;	
			}
		
		// Downloads the details one at a time, in info order. A failed or empty response adds no
		// container, so the stack can be shorter than info.
		for( int i = 0; i<info.Length; i++ ) 
			{
			string apiUrl = app.server.CreateUrl( true ) + @"/" + LanguageData.GetUppercaseLanguageId(app.manager.languageId) + @"/Media/api/detail?lexikon_id=";
			
			DownloadStruct sceneData = RenderPlayer.downloadManager.CreateDownload( apiUrl + info[i].lexikonID );
			
			yield return StartCoroutine( sceneData.WaitForDownload() );
			
			
				
			if( string.IsNullOrEmpty(sceneData.error) && !kUtils.StringEmpty( sceneData.text ) ) 
				{
				
				JsonData sceneJson = JsonMapper.ToObject<JsonData>( kJson.CleanJsonDataString( sceneData.text ) );
				
				// This writes into the caller's ContainerInfo, so the caller sees the scene ID
				// after the coroutine ends.
				if (info[i].sceneID == string.Empty)
					{
					info[i].sceneID = kJson.JsonToString( sceneJson["data"]["item"]["id"] );
					}
				
				
				
				RenderSharp.Debug.Log( sceneData.text );
				
				containerStack.containers = (GalvoDex3DContainer[]) RuntimeServices.AddArrays( typeof(GalvoDex3DContainer), containerStack.containers, new GalvoDex3DContainer[] { new GalvoDex3DContainer( kJson.JsonToString( sceneJson["data"]["item"]["url"] ), 
																											kJson.JsonToString( sceneJson["data"]["item"]["title"] ), 
																											kJson.JsonToString( sceneJson["data"]["item"]["description"] ),
																											kJson.JsonToBoolean( sceneJson["data"]["item"]["isFree"] ),
																											info[i].lexikonID,
																											info[i].sceneID,
																											kJson.JsonToString( sceneJson["data"]["item"]["category"] ) ) } );
				}
			
	
			}
		
	yield return null;
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator CreateFreeScenes() 
	{
	
	yield return StartCoroutine( CreateFreeContainers( ) );
	yield return StartCoroutine( LoadFreeImages() );
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator CreateFreeContainers( ) 
	{
	
	// Counts only the tiles actually created in this pass. SetRandomizeHead receives that count.
	int head =  0;
		
    // The snapshot is taken once, before the loop, so tiles created inside the loop are not in it.
    GalvoDexAppProject[] projects = (GalvoDexAppProject[]) FindObjectsOfType(typeof(GalvoDexAppProject));
        	
	for (int i = 0; i<freeStack.containers.Length; i++) 
		{
		// Matches by lexikonID, so a scene that is already on the page is not duplicated.
		if (!AlreadyExist( freeStack.containers[i], projects ))
			{
			head ++;
			yield return StartCoroutine( CreateContainer( freeStack.containers[i] ) );
			}
		}
		
	app.manager.SetRandomizeHead( head );
	yield return null;
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator CreateContainers( GalvoDex3DContainerStack stack )
	{
	
	
	foreach ( GalvoDex3DContainer container in stack.containers ) 
		{
		yield return StartCoroutine( CreateContainer( container ) );
		}
		
	yield return null;
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator CreateContainers( GalvoDex3DContainerStack stack, ContainerInfo[] info )
	{
	
	string specialContainer = string.Empty;
	int forcedChildIndex = -1;
	
	// Each container takes the specialContainer and forcedChildIndex of the first info with the
	// same lexikonID.
	foreach ( GalvoDex3DContainer container in stack.containers ) 
		{
		foreach ( ContainerInfo containerInfo in info)
			{
			if ( container.lexikonID == containerInfo.lexikonID )
				{
				specialContainer = containerInfo.specialContainer;
				forcedChildIndex = containerInfo.forcedChildIndex;
				break;
				}
			}
		
		yield return StartCoroutine( CreateContainer( container, specialContainer, forcedChildIndex ) );
		}
		
	yield return null;
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator CreateContainer( GalvoDex3DContainer container )
	{
	
	
	// An empty specialContainer means the active view's normal tile prefab. An index of -1 means
	// the view's default position.
	yield return StartCoroutine( CreateContainer(container, string.Empty, -1) );
	
	} //################################################################
	
	public virtual System.Collections.IEnumerator CreateContainer( GalvoDex3DContainer container, string specialContainer, int forcedChildIndex ) 
	{
	yield return StartCoroutine( CreateContainer( container, specialContainer, forcedChildIndex, null ) );
	} //################################################################
	
	/// <summary>
	/// Instantiates the tile, binds the container to it, places it in pageHolder, and fits its
	/// texts. The image is loaded later by LoadImage. When the sprite is null, no image is set
	/// here.
	/// </summary>
	public virtual System.Collections.IEnumerator CreateContainer( GalvoDex3DContainer container, string specialContainer, int forcedChildIndex, Sprite sprite ) 
	{  
	
	
	GameObject obj = null;
	
	if( specialContainer == string.Empty ) 
		{
		obj = (GameObject)Instantiate( app.views.activeView.container ); //Azért 1 változóban létrehozzuk a GameObjectet, hogy a specialContainer esetén csak minimális legyen a változtatás.
	    }
	else
		{
		// The name is taken as a prefab path under Resources/Prefabs/Containers.
		GameObject specialPrefab = (GameObject) Resources.Load( "Prefabs/Containers/" + specialContainer ,typeof(GameObject) );
		obj = (GameObject)Instantiate( specialPrefab );
		} 
		
	GalvoDexAppProject project = obj.GetComponent<GalvoDexAppProject>();
	project.container = container;
	
	//Beteszi a megnyitási sorozatba, ha még nincs benne
	if( !m3DStatic.ArrayContains( app.manager.containers, project.container ) ) app.manager.containers = (GalvoDex3DContainer[]) RuntimeServices.AddArrays( typeof(GalvoDex3DContainer), app.manager.containers, new GalvoDex3DContainer[] { project.container } );
	
	// Passing false keeps the prefab's local layout instead of its world position.
	obj.transform.SetParent( app.manager.pageHolder.transform, false );
	
	
	
	if (forcedChildIndex!=-1)
		{
		obj.transform.SetSiblingIndex( forcedChildIndex );
		
		RenderSharp.Debug.Log( "NOW" );
		}
	else
		{
		// Without a forced index, each new tile is placed at firstIndex, which pushes earlier
		// tiles after it.
		obj.transform.SetSiblingIndex( app.views.activeView.firstIndex );	
		}
	

	
	obj.transform.localScale = new Vector3( 1f, 1f, 1f ); //TextMeshPro miatt kell, also nem mindig ilyen, külön kell állitani
	
	m3DStatic.RevereseTextAlignment( project.title );
	m3DStatic.RevereseTextAlignment( project.description );
	
	
	 
	//A tileElem
	if ( app.language.isRTL  )
		{
		GUIStyle style = m3DStatic.GetDefaultStyle( project.description );
		
		
		project.title.text = kConverter.TextToRTL( container.title, project.title.rectTransform.rect.width, style, false, false, true, null );
		project.description.text = kConverter.TextToRTL( container.description, project.description.rectTransform.rect.width, style, false, false, true, null );
		}
	else
		{ 
		project.title.text = m3DStatic.FitTextToRectWithDots( container.title, project.title );
		project.description.text = m3DStatic.FitTextToRectWithDots( container.description, project.description );
		}
		
	if ( sprite!=null ) //Special Projektek miatt van
		{
		project.container.iconImage = sprite;
		project.SetImage( sprite );
		}
		
  	yield return null;
  	
  	} //################################################################
  	
  	public virtual System.Collections.IEnumerator LoadFreeImages() 
  	{
  	
  	// Project snapshot used to match each free container to its tile.
  	GalvoDexAppProject[] projects = (GalvoDexAppProject[]) FindObjectsOfType( typeof(GalvoDexAppProject) );
	
  	
    // The image size depends on the active view, so list tiles fetch icons.
    ImageType imageType = GetImageType();
  	
  	// Tiles are inserted at the front, so walking backward loads the top of the page first.
  	for (int i = freeStack.containers.Length-1; i>=0; i--) //Visszafele megy a kép betöltés
		{
		foreach (GalvoDexAppProject project in projects)
			{
			if (project.container == freeStack.containers[i])
				{
	  			yield return StartCoroutine( LoadImage( freeStack.containers[i], project, imageType ));
	  			}
			
			// The background is hidden when loading reaches the entry at Length minus
			// visibleDivider. For example, with 20 containers and visibleDivider 6 this happens at
			// i = 14. The check sits inside the project loop, so it runs for each project at that
			// index.
			if (freeStack.containers.Length > app.manager.visibleDivider) //Ha elég sok lemez van
		       {
		          if (i == freeStack.containers.Length - app.manager.visibleDivider)//Amikor a háttérbetöltés eléri a legfelsőt belepjébe magasról teszünk
		    	   {
		               app.loading.SetBackground(false);
		    
		           }
		       }
			}
  		}
  	
  	yield return null;
  	
  	} //################################################################
  	
  	public virtual System.Collections.IEnumerator LoadImages( GalvoDex3DContainerStack stack ) 
  	{
  	
  		GalvoDexAppProject[] projects = (GalvoDexAppProject[]) FindObjectsOfType( typeof(GalvoDexAppProject) );
	
  	
		ImageType imageType = GetImageType();
	  	
	  	for (int i = stack.containers.Length-1; i>=0; i--) //Visszafele megy a kép betöltés
			{
			foreach (GalvoDexAppProject project in projects)
				{
				if (project.container == stack.containers[i])
					{
		  			yield return StartCoroutine( LoadImage( stack.containers[i], project, imageType ));
		  			}
				
			    // Same rule with a fixed 6. With fewer than six containers this index is never
			    // reached, and the background is not changed here.
			    if (i == stack.containers.Length - 6)//Amikor a háttérbetöltés eléri a legfelsőt belepjébe magasról teszünk
		    		{
		    		   app.loading.SetBackground(false);
		    
		    		}
				}
	  		}
  	
  	
  	
  	
  		yield return null;
  	} //################################################################
  	
  	
  	public virtual System.Collections.IEnumerator LoadImage( GalvoDex3DContainer container, GalvoDexAppProject project, ImageType imageType ) 
  	{
  	
  	string imageURL = null; //Ez vagy icon,small,full object rest képremutató
  	
  	// An unknown type falls back to the small image URL.
  	switch( imageType ) 
  		{
  		case ImageType.icon:
  		imageURL = container.iconImageUrl;
  		break;
  		case ImageType.small:
  		imageURL = container.smallImageUrl;
  		break;
  		case ImageType.full:
  		imageURL = container.fullImageUrl;
  		break;
  		default:
  		imageURL = container.smallImageUrl;
  		break;
  		}
  	
  	
  	DownloadStruct imageDownload = RenderPlayer.downloadManager.CreateDownload( @imageURL );
		yield return StartCoroutine( imageDownload.WaitForDownload() );
		
		if( string.IsNullOrEmpty(imageDownload.error) )
			{
			if( imageDownload.texture ) 
				{
				Texture2D texture = imageDownload.texture;
				texture.wrapMode = TextureWrapMode.Clamp;
				
				switch( imageType ) 
					{
					case ImageType.icon:
					// Crops a centered square the size of the height. For example, a 400×300
					// texture gives x = (400−300)/2 = 50 and a 300×300 rect.
					container.iconImage = Sprite.Create( texture, new Rect(((texture.width - texture.height) / 2) ,0, texture.height, texture.height) , new Vector2(0.5f, 0.5f)  );
					break;
					case ImageType.small:
					container.smallImage = Sprite.Create( texture, new Rect(0,0, texture.width, texture.height), new Vector2(0.5f, 0.5f) );
					break;
					case ImageType.full:
					container.fullImage = Sprite.Create( texture, new Rect(0,0, texture.width, texture.height), new Vector2(0.5f, 0.5f) );
					break;
					default:
					break;
					}
				
				// Both counters advance only when a texture actually arrives.
				app.manager.imageArrayPosition ++;
				app.manager.imageLoadedCount++;
				}
			else 
				{
				RenderSharp.Debug.Log( "Nincs textúra" );
				}
			}
		else
			{
			RenderSharp.Debug.Log( "Hiba a textúra letöltésében" );
			}
			
			// This runs even after a failed download. The tile then shows any sprite the container
			// already had, if there is one.
			if( project != null ) //project itt objectet jelent
				{
				switch( app.views.activeView.type ) 
			        {
			        // List tiles prefer the icon and fall back to small, then full. Other views
			        // try the sizes in the reverse order.
			        case ViewType.list:
			        	if (container.iconImage) project.mainImage.sprite = container.iconImage;
			        	else if (container.smallImage) project.mainImage.sprite = container.smallImage;
			        	else if (container.fullImage) project.mainImage.sprite = container.fullImage;
			        break;
			    	
			        case ViewType.big:
			        	if (container.fullImage) project.mainImage.sprite = container.fullImage;
			        	else if (container.smallImage) project.mainImage.sprite = container.smallImage;
			        	else if (container.iconImage) project.mainImage.sprite = container.iconImage;
			        break;
			
			        default:
			        	if (container.fullImage) project.mainImage.sprite = container.fullImage;
			        	else if (container.smallImage) project.mainImage.sprite = container.smallImage;
			        	else if (container.iconImage) project.mainImage.sprite = container.iconImage;
			        break;
			    	}
			}
			
  	} //################################################################
  	
  	public virtual ImageType GetImageType() 
  	{
  	
  	ImageType imageType = new ImageType();
  	
  	// Big view uses the small image. List and every other view use the icon.
  	switch( app.views.activeView.type ) 
        {
        case ViewType.list:
        	imageType = ImageType.icon;
        break;
    	
        case ViewType.big:
        	imageType = ImageType.small;
        break;

        default:
        	imageType = ImageType.icon;
        break;
    	}
  	
  	return imageType;
  	
  	} //################################################################
  	
  	public virtual bool AlreadyExist( GalvoDex3DContainer c ) 
  	{
  	
  	// This overload takes a fresh snapshot on each call. Pass an existing array to the other
  	// overload to avoid repeated scans.
  	GalvoDexAppProject[] projects = (GalvoDexAppProject[]) FindObjectsOfType(typeof(GalvoDexAppProject)); //A típusa csak Object, ezért kell ezt állitgatni szétbontani
  	return AlreadyExist (c, projects);
  	
  	} //################################################################
  	
  	public virtual bool AlreadyExist( GalvoDex3DContainer c, GalvoDexAppProject[] projects ) 
  	{
  	bool exist = false;
  	
  	
  	foreach( GalvoDexAppProject project in projects ) 
  		{
  		// The comparison is by lexikonID, not by container instance. It expects every project in
  		// the array to have a container.
  		if ( project.container.lexikonID == c.lexikonID ) 
  			{
  			exist = true;
  			break;
  			}
  		}
  	
  	return exist;
  	
  	} //################################################################
  	
  	public virtual void CallDownloadOnlyLanguageElements () 
  	{
  	// Entry point that returns void, so the download can be started without a coroutine caller.
  	StartCoroutine( DownloadOnlyLanguageElements() );
  	}//################################################################
  	
  	public virtual System.Collections.IEnumerator DownloadOnlyLanguageElements () 
  	{
  	
  	GalvoDexAppProject[] projects = (GalvoDexAppProject[]) FindObjectsOfType(typeof(GalvoDexAppProject)); //A típusa csak Object, ezért kell ezt állitgatni szétbontani
  	
  	string languageID = app.manager.languageId;
  	
  	string apiUrl = app.server.CreateUrl( true ) + @"/" + LanguageData.GetUppercaseLanguageId(app.manager.languageId) + @"/Media/api/detail?lexikon_id=";
  	
  	for (int i=0; i<projects.Length; i++)
  		{
  		// Clearing first means that a tile whose download fails shows empty texts rather than the
  		// old language.
  		projects[i].container.title = string.Empty;
  		projects[i].container.description = string.Empty;
  		
  		DownloadStruct sceneData = RenderPlayer.downloadManager.CreateDownload( apiUrl + projects[i].container.lexikonID );
		// Only title and description are refreshed, one project at a time. Images and positions
		// stay as they are.
		yield return StartCoroutine( sceneData.WaitForDownload() );
		
		if( string.IsNullOrEmpty(sceneData.error) && !kUtils.StringEmpty( sceneData.text ) ) 
			{
			JsonData sceneJson = JsonMapper.ToObject<JsonData>( kJson.CleanJsonDataString( sceneData.text ) );
			
			projects[i].container.title = kJson.JsonToString( sceneJson["data"]["item"]["title"] );
			projects[i].container.description  = kJson.JsonToString( sceneJson["data"]["item"]["description"] );
  			
  			projects[i].SetProjectTexts();
  			
			}
			
  		}
  	
  	
  	// Loading is turned off even if some downloads failed.
  	app.manager.SetLoading(false, "Language");
  	
  	yield return null;
  	
  	} //################################################################
  	
  	public virtual System.Collections.IEnumerator GetDbInitOfContainer( GalvoDex3DContainer container ) 
  	{
  		JsonData dbInit = null;
  		
  		if (!string.IsNullOrEmpty( container.sceneFolder ))
  			{
  			// The file is fetched as dbinit.txt inside the container's sceneFolder on the server.
  			string url = app.server.CreateUrl( true ) + @"/" + container.sceneFolder + @"/dbinit.txt";
  			
  			DownloadStruct dbInitDownload = RenderPlayer.downloadManager.CreateDownload( url );
			yield return StartCoroutine( dbInitDownload.WaitForDownload() );
			
			if( string.IsNullOrEmpty(dbInitDownload.error) )
				{
				lastDownloadedDbInit = dbInitDownload.text;
				}
			else
				{
				RenderSharp.Debug.Log( "Error: Hiba a Dbinit letöltésben" );
				}
  			}
  		else
  			{
  			RenderSharp.Debug.Log( "Error: Nincs SceneFolder" );
  			}
  		
  	
  	yield return null;
  	
  	} //################################################################
  	
   public virtual void Test() {
	   StartCoroutine( SpecialMainPage("https://media.example/hu/3d/service_ng/online/data/data_allatok.json", true, ViewType.big, AdvertisementType.none) );
   } //################################################################

    /// <summary>
    /// Replaces the page with the scenes listed at sourceURL. It shows the loading panel, switches
    /// view if needed, and optionally resets. It collects the lexikonId of each item, rebuilds the
    /// tiles in reverse order, and then hides loading with the label it started with.
    /// </summary>
    public virtual System.Collections.IEnumerator SpecialMainPage(string sourceURL, bool reset, ViewType viewType, AdvertisementType advType)
    {
        app.manager.SetLoading("Special Main Page");
        yield return StartCoroutine(app.loading.SetBackgroundImmediate(true));
        yield return StartCoroutine(app.loading.WaitForLoadingPanel());

        // The view is switched before the tiles are created, because CreateContainer uses the
        // active view's prefab and firstIndex.
        if (app.views.activeView.type != viewType) yield return StartCoroutine(app.views.SetView(app.views.GetViewByType(viewType)));
		
		if (reset)
			{
			yield return StartCoroutine(app.manager.Reset(true));
			}
			
	  app.controller.SetAdvertisementContainer(advType);

      string[] idArray = new string[] {};


        string dataSourceURL = sourceURL;

        DownloadStruct data = RenderPlayer.downloadManager.CreateDownload(dataSourceURL);
        yield return StartCoroutine(data.WaitForDownload());

        if (string.IsNullOrEmpty(data.error) && !kUtils.StringEmpty(data.text))
        {
            RenderSharp.Debug.Log(data.text);
            JsonData dataJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(data.text));

            if (kJson.JsonContainsKey(dataJSON, "data/items"))
            {
                JsonData itemsJSON = kJson.JsonGetData(dataJSON, "data/items");

                try
                {
                    // Any exception while reading the items is ignored. IDs gathered before it are
                    // kept, and the page is built from them.
                    foreach (KeyValuePair<string, JsonData> kvp in itemsJSON)
                    {
                        idArray = (string[]) RuntimeServices.AddArrays(typeof(string), idArray, new string[] { kJson.JsonToString(kvp.Value["lexikonId"]) });

                    }
                }
                catch (System.Exception)
                {

                }
            }

        }

        ContainerInfo[] infos = new ContainerInfo[] { };
        for (int i = 0; i < idArray.Length; i++)
        {
            RenderSharp.Debug.Log(idArray[i]);
            // No scene ID is given here; GetContainers fills it in from each detail response.
            infos = (ContainerInfo[]) RuntimeServices.AddArrays(typeof(ContainerInfo), infos, new ContainerInfo[] { new ContainerInfo(string.Empty, idArray[i]) }); 
        }

		// Each new tile is inserted at firstIndex, so reversing here makes the page show the items
		// in their JSON order.
		infos = m3DStatic.ReverseArray(infos);

		yield return StartCoroutine( app.manager.ResetWithoutLoad() );
        yield return StartCoroutine(NewContainers(infos));
        app.controller.ShowMore(true);
        app.header.ScrollToTop();
        app.manager.SetLoading(false, "Special Main Page");
    }
}
