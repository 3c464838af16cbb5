/*
 * Reads image entries from one node of the language XML data, asks a sibling ImageLoader for their
 * textures and hands each texture to the renderers whose name it matches. OnReady runs GetXMLData
 * to build groups of ExternalTextureStruct, then UpdateImages to fetch images and ApplyTexture to
 * push them to renderers. Update and OnEnable repeat the fetch and assignment. OnLanguageChanged
 * re-reads the XML and resets the loading state of multi-language entries, so the next
 * UpdateImages call fetches them again.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class ExternalTextureGroupStruct
{
	public ExternalTextureStruct[] imageData = new ExternalTextureStruct[0];
	
	public virtual void AddImage(ExternalTextureStruct image)
	{
		// AddArrays returns a new array with the image appended, so the field must be reassigned;
		// each call allocates a new array.
		imageData = (ExternalTextureStruct[]) RuntimeServices.AddArrays(typeof(ExternalTextureStruct), imageData, new ExternalTextureStruct[] {image});
	}
}

[System.Serializable]
public class ExternalTextureStruct
{
	public string title;
	public string filePath;
	public Texture image;
	public int internalImageIndex = -1;
	public bool multiLanguage;
	private string label;
	public ExternalTextureLoadingState loadingState = ExternalTextureLoadingState.None;
	
	public ExternalTextureStruct(string _title, string _filePath) 
	{
		title = _title;
		filePath = _filePath;
		internalImageIndex = -1;
	}
	
	public virtual void SetLabel(string _label)
	{
		label = _label;
	}
	
	public virtual string GetLabel()
	{
		return label;
	}
}

[System.Serializable]
public class ExternalTextureRendererStruct
{
	public string textureName;
	public Texture texture;
	public Renderer renderer;
	
	public virtual void ApplyTexture() 
	{		
		// Unity's implicit bool checks skip the assignment when the texture, renderer or material
		// is missing or destroyed.
		if (texture && renderer && renderer.material)
			renderer.material.mainTexture = texture;
	}
}

[System.Serializable]
public class ExternalTextureManager : MonoBehaviour 
{
	//===============================================
	// Inspector variables
	//===============================================
	public ExternalTextureRendererStruct[] rendererData = new ExternalTextureRendererStruct[0];
	/// <summary>
	/// Selects which child of the language data XML root holds this manager's image entries.
	/// </summary>
	public int xmlChildIndex = 0;
	
	//===============================================
	// Internal variables
	//===============================================
	protected ExternalTextureGroupStruct[] imageGroupData = new ExternalTextureGroupStruct[0];
	protected ImageLoader imageLoader;
	protected string ATTR_FILE_PATH = "nolang_file";
	protected string ATTR_TITLE = "cim";
	protected string ATTR_MULTILANG = "nolang_multilang";
	
	public virtual void Awake()
	{	
		// UpdateImages dereferences imageLoader, so an ImageLoader must sit on the same
		// GameObject.
		imageLoader = (ImageLoader) GetComponent(typeof(ImageLoader));		
	}
	
	public virtual void Start()
	{		
	}
	
	//=============================================
	//	Event listeners
	//=============================================
	public virtual void OnReady()
	{
		// The XML must be parsed first, because UpdateImages and ApplyTexture walk imageGroupData,
		// which is empty until then.
		GetXMLData();
		UpdateImages();
		ApplyTexture();
	}
		
	public virtual void OnLanguageChanged(object[] @params)
	{	
		GetXMLData();
		// No image is fetched here; the reset entries are picked up by the next UpdateImages call
		// from Update or OnEnable.
		ReloadImages();
	}

	public virtual void OnEnable()
	{
		UpdateImages();
		ApplyTexture();
	}
	
	public virtual void Update()
	{
		UpdateImages();
		ApplyTexture();
	}
	
	//============================================
	//	Member functions
	//============================================
	public virtual void ApplyTexture()
	{		
		for (int i = 0; i < rendererData.Length; i++) 
		{				
			bool textureAssigned = false;		
			for (int j = 0; j < imageGroupData.Length; j++)
			{
				for (int k = 0; k < imageGroupData[j].imageData.Length; k++)
				{
					// Matches when the file path contains textureName plus a dot: textureName
					// "logo" matches "languages/en/logo.png", and also "biglogo.png". The first
					// loaded match in group order wins.
					if (imageGroupData[j].imageData[k].image && (imageGroupData[j].imageData[k].filePath.IndexOf(rendererData[i].textureName + '.') > -1))
					{
						rendererData[i].texture = imageGroupData[j].imageData[k].image;
						textureAssigned = true;
					}
					if (textureAssigned)
						break;
				}
				if (textureAssigned)
					break;
			}
		}
		
		// Renderers with no match keep whatever texture they were given earlier.
		for (int i = 0; i < rendererData.Length; i++)
			rendererData[i].ApplyTexture();
	}
	
	public virtual void UpdateImages()
	{
		for (int i = 0; i < imageGroupData.Length; i++)
		{
			for (int j = 0; j < imageGroupData[i].imageData.Length; j++)
			{
				if (imageGroupData[i].imageData[j].loadingState == ExternalTextureLoadingState.None)
					imageGroupData[i].imageData[j].image = imageLoader.GetImage(imageGroupData[i].imageData[j].filePath, 
					                                                            imageGroupData[i].imageData[j].multiLanguage);
			}
		}
	}
	
	public virtual void ReloadImages()
	{
		for (int i = 0; i < imageGroupData.Length; i++)
		{
			for (int j = 0; j < imageGroupData[i].imageData.Length; j++)
			{
				if (imageGroupData[i].imageData[j].multiLanguage)
					imageGroupData[i].imageData[j].loadingState = ExternalTextureLoadingState.None;
			}
		}
	}
	
	public virtual void GetXMLData()
	{
		if (kData.language.dataXML.children.Length > xmlChildIndex) 
		{		
			XMLNode node = kData.language.dataXML.children[xmlChildIndex];
			
			// Node has children node groups.	
			if (node != null && node.children.Length > 0)
			{
				// Only the first child is inspected: if it has children, every child is treated as
				// a group; otherwise the node itself is one flat group.
				if (node.children[0].children.Length > 0) 
				{
					for(int i = 0; i < node.children.Length; i++) 
					{
						AddImageGroupData(node.children[i]);
					}
				}
				else 
				{		
					AddImageGroupData(node);
				}
			}
		}
		else
			Debug.LogWarning(GetType().Name + " - " + "k.data.language.dataXML.children.Length <= xmlChildIndex");
	}
	
	public virtual void AddImageGroupData(XMLNode node) 
	{					
		ExternalTextureGroupStruct groupStruct = new ExternalTextureGroupStruct();
		
		for(int i = 0; i < node.children.Length; i++) 
		{
			if (node.children[i].HasAttribute(ATTR_FILE_PATH)) 
			{
				// Looks up an existing entry so repeated GetXMLData calls update entries in place
				// instead of adding duplicates.
				Vector2 imageIndex = GetImageIndexByFilePath(node.children[i].attributes[ATTR_FILE_PATH]);
				
				string filePath = node.children[i].attributes[ATTR_FILE_PATH];
				
				string title = string.Empty;
				
				bool multiLanguage = false;
				
				if (node.children[i].HasAttribute(ATTR_MULTILANG) && node.children[i].attributes[ATTR_MULTILANG] == "1")
				{
					multiLanguage = true;
				}
				
				// An empty or absent title on the child falls back to the parent node's title
				// attribute.
				if (node.children[i].HasAttribute(ATTR_TITLE) && node.children[i].attributes[ATTR_TITLE] != string.Empty)
				{
					title = node.children[i].attributes[ATTR_TITLE];
				}
				else if (node.HasAttribute(ATTR_TITLE))
				{
					title = node.attributes[ATTR_TITLE];
				}
					
				if (k.data.IsRightToLeft())
					title = kConverter.TextToRTL(title);
					
				// For an existing entry only the title and language flag change; its file path and
				// loaded image are kept.
				if (imageIndex != new Vector2(-1, -1)) 
				{					
					imageGroupData[(int)imageIndex.x].imageData[(int)imageIndex.y].title = title;
					imageGroupData[(int)imageIndex.x].imageData[(int)imageIndex.y].multiLanguage = multiLanguage;
				}
				else 
				{
					ExternalTextureStruct texture = new ExternalTextureStruct(title, filePath);
					texture.multiLanguage = multiLanguage;
					groupStruct.AddImage(texture);
				}				
			}
		}
		
		// If this group contains new files, add the new group to our data.
		if (groupStruct.imageData.Length > 0)
			imageGroupData = (ExternalTextureGroupStruct[]) RuntimeServices.AddArrays(typeof(ExternalTextureGroupStruct), imageGroupData, new ExternalTextureGroupStruct[] {groupStruct});
	}
	
	public virtual Vector2 GetImageIndexByFilePath(string _filePath) 
	{
		Vector2 index = new Vector2(-1, -1);
		
		for (int i = 0; i < imageGroupData.Length; i++) 
		{
			for (int j = 0; j < imageGroupData[i].imageData.Length; j++)
			{
				// A stored path also matches when the query carries the language prefix: stored
				// "logo.png" with language id "en" matches "languages/en/logo.png".
				if (imageGroupData[i].imageData[j].filePath == _filePath || 
				    GetLanguagePath() + imageGroupData[i].imageData[j].filePath == _filePath)
				{
					// Group and entry indices are returned as floats in a Vector2, and (-1, -1)
					// means not found.
					return new Vector2(i, j);
				}
			}
		}
		
		return index;
	}
	
	public virtual string GetLanguagePath()
	{		
		return "languages/" + kGlobals.languageId + "/";
	}
}
