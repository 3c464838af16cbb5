/*
 * Holds one image entry: its path, texture, language tag and a loading state that starts at None
 * and moves to Done or Error when a texture is registered. Constructors and AddImage pass through
 * RegisterImage and RegisterLanguage, which alone set the image, the Done or Error state and
 * multiLanguage. The download struct is kept privately behind a get and set pair.
 */
using System;
using UnityEngine;
[Serializable]
public class ImagesLoaderData
{
	public String path;
	public Texture image;
	public bool multiLanguage;
	public String language;
	public ImageLoadingState loadingState;
	public WWW www;
	private DownloadStruct download;
	public virtual DownloadStruct GetDownload (){
		return download;
	}
	public virtual void SetDownload (DownloadStruct _download){
		download = _download;
	}
	public ImagesLoaderData (){
		// Language starts empty, so multiLanguage stays false until RegisterLanguage gets a
		// non-empty value.
		language = String.Empty;	
		loadingState = ImageLoadingState.None;
	}
	public ImagesLoaderData (String _path)
	{
		language = String.Empty;	
		loadingState = ImageLoadingState.None;
		path = _path;
		loadingState = ImageLoadingState.None;
	}
	public ImagesLoaderData (String _path, Texture2D _texture){
		language = String.Empty;	
		loadingState = ImageLoadingState.None;
		// The path argument is ignored; the texture's name becomes the path.
		if (_texture)
			path = _texture.name;
		RegisterImage(_texture);
	}
	public ImagesLoaderData (String _path, Texture _texture){
		language = String.Empty;	
		loadingState = ImageLoadingState.None;
		if (_texture)
			path = _texture.name;
		RegisterImage(_texture);
	}
	public ImagesLoaderData (String _path, String _language){
		language = String.Empty;	
		loadingState = ImageLoadingState.None;
		path = _path;
		// An empty language here leaves the entry single-language with multiLanguage false.
		RegisterLanguage(_language);
		loadingState = ImageLoadingState.None;
	}
	public ImagesLoaderData (String _path, Texture2D _texture, String _language){
		language = String.Empty;	
		loadingState = ImageLoadingState.None;
		if (_texture)
			path = _texture.name;
		RegisterLanguage(_language);
		RegisterImage(_texture);
	}
	public ImagesLoaderData (String _path, Texture _texture, String _language){
		language = String.Empty;	
		loadingState = ImageLoadingState.None;
		if (_texture)
			path = _texture.name;
		RegisterLanguage(_language);
		RegisterImage(_texture);
	}
	public virtual void AddImage (Texture2D _texture){
		// The texture's name is read before RegisterImage checks it, so a null texture throws here
		// instead of setting the Error state.
		path = _texture.name;
		RegisterImage(_texture);
	}
	public virtual void AddImage (String _path, Texture2D _texture){
		// The path is stored even when the texture is missing, so an Error entry still carries the
		// requested path.
		path = _path;
		RegisterImage(_texture);
	}
	public virtual void AddImage (Texture _texture){
		path = _texture.name;
		RegisterImage(_texture);
	}
	public virtual void AddImage (String _path, Texture _texture){
		path = _path;
		RegisterImage(_texture);
	}
	/// <summary>
	/// A missing texture sets the Error state and leaves any earlier image in place.
	/// </summary>
	public virtual void RegisterImage (Texture2D _texture){
		// Unity's bool conversion treats a destroyed texture like null, so it also leads to Error.
		if (_texture)
		{
			
			image = _texture;
			loadingState = ImageLoadingState.Done;
		}else{
			loadingState = ImageLoadingState.Error;
		}
	}
	public virtual void RegisterImage (Texture _texture){
		if (_texture)
		{
			
			image = _texture;
			loadingState = ImageLoadingState.Done;
		}else{
			loadingState = ImageLoadingState.Error;
		}
	}
	public virtual void RegisterLanguage (String _language){
		// Only an empty string clears the language; a null one counts as a language and sets
		// multiLanguage.
		if (_language != String.Empty)
		{
			language = _language;
			multiLanguage = true;
		}else{
			language = String.Empty;
			multiLanguage = false;
		}
	}
}
