/*
 * Caches textures by path and language in data and loads missing ones on demand. GetImage returns
 * a cached image or queues a new entry. Update starts loading pending entries while no load holds
 * loadingStateGlobal, which the load methods share as a one-at-a-time lock. DoLoadImage fetches
 * each image by download or from internal files and hands the result to AddImage, which stores it
 * and frees the lock. Entries that fail to load fall back to the default-language copy of the same
 * path.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class ImageLoader : MonoBehaviour {
	/// <summary>
	/// OnSkinChanged addresses data with each internal image's index in internalImages, so it
	/// relies on those images sitting at the same positions in data.
	/// </summary>
	public ImagesLoaderData[] data = new ImagesLoaderData[0];
	public Texture[] internalImages = new Texture[0];

	private ImageLoaderRenderTextureData[] renderTextureData = new ImageLoaderRenderTextureData[0];

	/// <summary>
	/// State of the one load in progress: the texture fetched, its state (None means another load
	/// may start) and the full path requested.
	/// </summary>
	private Texture2D imageGlobal;
	private ImageLoadingState loadingStateGlobal = ImageLoadingState.None;
	private string filePathGlobal;

	private string defaultLanguage = "en";

	private bool skinSizeBasedRenderTextures = true;

	public virtual Texture GetImage(string imagePath) {
		return GetImage(imagePath,false);
	}

	/// <summary>
	/// Language matters only for entries marked multiLanguage. On a miss with a non-empty path, an
	/// entry is appended for Update to load, tagged with the current language when multiLanguage is
	/// true. Null is returned, so the caller gets the texture on a later call.
	/// </summary>
	public virtual Texture GetImage(string imagePath, bool multiLanguage) {
		for(int i = 0;i < data.Length;i++) {
			bool condition1 = data[i].path == imagePath;
			bool condition2 = !data[i].multiLanguage || data[i].language == kGlobals.languageId;

			if(condition1 && condition2) {
				return data[i].image;
			}
		}

		if(IsPathValid(imagePath)) {
			data = (ImagesLoaderData[])RuntimeServices.AddArrays(typeof(ImagesLoaderData), data, new ImagesLoaderData[] {new ImagesLoaderData(imagePath, (!multiLanguage ? string.Empty : kGlobals.languageId))});
		}
		return null;
	}

	public virtual void Awake() {
	  InitInternalImages();
	}

	public virtual void InitInternalImages() {
		// Cameras are gathered once so that each RenderTexture can be paired with the camera
		// rendering into it.
		Camera[] cameras = FindObjectsOfType(typeof(Camera)) as Camera[];

		for(int i = 0;i < internalImages.Length;i++) {
			data = (ImagesLoaderData[])RuntimeServices.AddArrays(typeof(ImagesLoaderData), data, new ImagesLoaderData[] {new ImagesLoaderData(internalImages[i].name, internalImages[i])});

			if(internalImages[i].GetType() == typeof(RenderTexture)) {
				Camera camera = null;
				// If several cameras target the same texture, the last one found is kept. If none
				// do, the camera stays null.
				foreach(Camera tCam in cameras) {
					if(tCam.targetTexture == internalImages[i]) {
						camera = tCam;
					}
				}

				renderTextureData = (ImageLoaderRenderTextureData[])RuntimeServices.AddArrays(typeof(ImageLoaderRenderTextureData), renderTextureData, new ImageLoaderRenderTextureData[] {new ImageLoaderRenderTextureData(internalImages[i], camera, i)});
			}
		}
	}

	public virtual void Update() {
		for(int i = 0;i < data.Length;i++) {
			// An entry already loading stops the scan for this frame.
			if(data[i].loadingState == ImageLoadingState.Started) {
				break;
			} else if(data[i].loadingState == ImageLoadingState.None && loadingStateGlobal == ImageLoadingState.None) {
				if(IsPathValid(data[i].path)) {
					data[i].loadingState = ImageLoadingState.Started;
					
					LoadImage(data[i].path, (!data[i].multiLanguage ? string.Empty : data[i].language));
				}
			} else if(data[i].loadingState == ImageLoadingState.Error) {
				for(int j = 0;j < data.Length;j++) {
					if(data[j].language == defaultLanguage && data[i].path == data[j].path && data[j].image != null) {
						data[i].image = data[j].image;
						data[i].loadingState = ImageLoadingState.Done;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Called with each load result. It frees the global state, then finds or appends the entry for
	/// this path and language. A null image makes it copy the default-language image (possibly
	/// still null) and mark the entry Error, so Update keeps trying the fallback.
	/// </summary>
	public virtual void AddImage(string imagePath, Texture2D image, string languageId) {
		loadingStateGlobal = ImageLoadingState.None;

		int targetId = -1;
		for(int i = 0;i < data.Length;i++) {
			if(data[i].path == imagePath && data[i].language == languageId) {
				targetId = i;
				break;
			}
		}

		if(targetId == -1) {
			data = (ImagesLoaderData[])RuntimeServices.AddArrays(typeof(ImagesLoaderData), data, new ImagesLoaderData[] {new ImagesLoaderData(imagePath, image, languageId)});
			targetId = data.Length - 1;
		}

		if(image) {
			data[targetId].loadingState = ImageLoadingState.Done;
			data[targetId].AddImage(imagePath, image);
		} else {
			for(int i = 0;i < data.Length;i++) {
				if(data[i].language == defaultLanguage && data[i].path == imagePath) {
					data[targetId].image = data[i].image;
					break;
				}
			}

			data[targetId].loadingState = ImageLoadingState.Error;
		}
	}

	public virtual void LoadImage(string _filePath) {
		LoadImage(_filePath, string.Empty);
	}

	public virtual void LoadImage(string _filePath, string language) {
		if(language != string.Empty) {
			ImagesLoaderData data = GetData(_filePath, defaultLanguage);
			if(data == null) {
				this.data = (ImagesLoaderData[])RuntimeServices.AddArrays(typeof(ImagesLoaderData), this.data, new ImagesLoaderData[] {new ImagesLoaderData(_filePath, defaultLanguage)});
				StartCoroutine(DoLoadImage(_filePath, defaultLanguage));
			}
			loadingStateGlobal = ImageLoadingState.None;
		}
		// DoLoadImage does nothing if another load already holds the global state.
		StartCoroutine(DoLoadImage(_filePath, language));
	}

	public virtual IEnumerator DoLoadImage(string _filePath, string language) {
		if(IsPathValid(_filePath)) {
			// GetData appends an entry when none matches, so usedData is never null here.
			ImagesLoaderData usedData = GetData(_filePath, language);

			if(language != string.Empty) {
				// Language loads are read from the language folder that GetLanguagePath builds,
				// with the relative path appended.
				filePathGlobal = GetLanguagePath(LanguageData.GetUppercaseLanguageId(language)) + _filePath;
			} else {
				filePathGlobal = _filePath;
			}

			if(loadingStateGlobal == ImageLoadingState.None) {
				imageGlobal = null;
				loadingStateGlobal = ImageLoadingState.Started;

				// External mode downloads from the data source URL and waits for the download
				// before storing the texture or reporting an error.
				if(k.dataSource.accessMode == DataAccessMode.External) {
					usedData.SetDownload(k.downloadManager.CreateDownload(k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(filePathGlobal))));
					yield return StartCoroutine(usedData.GetDownload().WaitForDownload());
					if(string.IsNullOrEmpty(usedData.GetDownload().error)) {
						imageGlobal = usedData.GetDownload().texture;
						loadingStateGlobal = ImageLoadingState.Done;
						AddImage(_filePath, imageGlobal, language);
					} else { 
						loadingStateGlobal = ImageLoadingState.Error;
						AddImage(_filePath, null, language);
					}
				} else if(k.dataSource.accessMode == DataAccessMode.Internal) {
					InternalFileLanguageStruct langStrunck = null;
					Texture2D image = null;
					// Internal files are looked up by bare name: "ui/icons/star.png" keeps its
					// last segment "star.png", which is cut at its first dot to give "star".
					string[] split = _filePath.Split(new char[] {'/'});
					string imageName = split[split.Length-1].Split(new char[] {'.'})[0];
					if(language == string.Empty) {
						image = k.dataSource.internalFiles.GetImage(imageName);
					} else {
						langStrunck = k.dataSource.GetInternalLanguageFiles(language);
						
						if(langStrunck != null)
							image = langStrunck.GetImage(imageName);
					}
						
					if(image) {
						loadingStateGlobal = ImageLoadingState.Done;
						AddImage(_filePath, image, language);
					} else { 
						loadingStateGlobal = ImageLoadingState.Error;
						AddImage(_filePath, null, language);
					}
				}
			}
		}
	}

	public virtual ImagesLoaderData GetData(string imagePath, string language) {
		for(int i = 0;i < data.Length;i++) {
			if(data[i].path == imagePath && data[i].language == language) {
				return data[i];
			}
		}

		data = (ImagesLoaderData[])RuntimeServices.AddArrays(typeof(ImagesLoaderData), data, new ImagesLoaderData[] {new ImagesLoaderData(imagePath, language)});
		return data[data.Length - 1];
	}

	public virtual bool IsPathValid(string _filePath) {
		return _filePath != null && _filePath != string.Empty;
	}

	public virtual string GetLanguagePath(string language) {
		return "languages/" + language + "/";
	}

	public virtual void SetSkinSizeBasedRenderTextures(bool _state) {
		skinSizeBasedRenderTextures = _state;
	}

	/// <summary>
	/// Each render texture is resized by the skin size, or by 1 when skin-based sizing is off.
	/// Whatever texture the item holds afterwards is written back into both internalImages and
	/// data.
	/// </summary>
	public virtual void OnSkinChanged(object[] @params) {
		foreach(ImageLoaderRenderTextureData item in renderTextureData) {
			item.UpdateSize(!skinSizeBasedRenderTextures ? 1.0f : kGlobals.skinSize);
			internalImages[item.index] = item.renderTexture;
			data[item.index].image = item.renderTexture;
		}
	}
}
