/*
 * Base for menu items: an id, an image and per-language titles and tags, plus virtual hooks that
 * subclasses override. In edit mode, ticking updateData runs UpdateData once. Title and tag
 * lookups share one cached language index.
 */
using UnityEngine;

[System.Serializable]
public class Menu3DElementLanguageData {
	public string languageId;
	public string text;
	
	public Menu3DElementLanguageData(string _languageId, string _text) {
		languageId = _languageId;
		text = _text;
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DElement : MonoBehaviour {
	public string id;
	public Texture2D image;
	public Renderer plane;
		
	public Menu3DElementLanguageData[] title = new Menu3DElementLanguageData[0];
	public Menu3DElementLanguageData[] tags = new Menu3DElementLanguageData[0];
	
	public bool updateData = false;
	
	/// <summary>
	/// Protected, so Unity does not serialize it; it is set through SetManager or by subclasses.
	/// </summary>
	protected Menu3DManager manager;
	
	protected string languageId;
	/// <summary>
	/// Index of the last matched entry, shared by title and tags; it stays -1 until a lookup
	/// succeeds.
	/// </summary>
	protected int languageIndex = -1;
	
	public virtual void Awake() {
	}
	
	public virtual void Start() {
	}
	
	public virtual void Update() {
		if(Application.isPlaying)
			return;
		if(updateData) {
			// The flag is cleared before the call, so an UpdateData that throws is not retried
			// every frame.
			updateData = false;
			UpdateData();
		}
	}
	
	public virtual void UpdateData() {
	}
	
	public virtual void SetManager(Menu3DManager _manager) {
		manager = _manager;
	}
	
	public virtual string GetTitle() {
		return GetTitle(kGlobals.languageId);
	}
	
	/// <summary>
	/// On a cache miss the search is linear. For titles [en, fr] asked for fr, index 1 is found and
	/// cached. An unknown language gives an empty string.
	/// </summary>
	public virtual string GetTitle(string _languageId) {
	
		int i;
	
		// Caches the index of the last language found; title and tags share it, so the cached
		// entry's language is checked before it is used.
		if(languageId == _languageId && languageIndex >= 0 && languageIndex < title.Length && title[languageIndex].languageId == _languageId)
			return title[languageIndex].text;
		else {
			for(i = 0; i < title.Length; i++) {
				if(title[i].languageId == _languageId) {
					languageIndex = i;
					languageId = _languageId;
					return title[languageIndex].text;
				}
			}
		}
		return "";
	}
	
	/// <summary>
	/// Same lookup as GetTitle over tags, but an unknown language returns null rather than an empty
	/// string.
	/// </summary>
	public virtual string GetTags(string _languageId) {
		int i;
		if(languageId == _languageId && languageIndex >= 0 && languageIndex < tags.Length && tags[languageIndex].languageId == _languageId)
			return tags[languageIndex].text;
		else {
			for(i = 0; i < tags.Length; i++) {
				if(tags[i].languageId == _languageId) {
					languageIndex = i;
					languageId = _languageId;
					return tags[languageIndex].text;
				}
			}
		}
		
		return null;
	}
	
	public virtual void Main() {
	}
	
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual void AddCategory (Menu3DCategory category) { }
	public virtual void AddScene (Menu3DScene scene) { }
	public virtual void AddSubCategory (Menu3DHierarchySub subCategory) { }
	public virtual void ClearMissingReferences () { }
	public virtual string GetImagePath () { return default; }
	public virtual bool HasIcon (string iconId) { return default; }
	public virtual bool HasLanguage (string languageId) { return default; }
	public virtual void LoadImage (string imageUrl) { }
	public virtual void OnDrawGizmos () { }
}
