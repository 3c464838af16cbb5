/// <summary>
/// Data classes describing one 3D scene entry and an array of such entries.
/// GalvoDex3DContainerStack only wraps a GalvoDex3DContainer array. GalvoDex3DContainer holds a
/// scene's texts, category, flags and sprites, and its constructors build three image URLs from
/// app.server.CreateUrl(true) and the session id from app.manager.GetSessionID(). The
/// category-based constructors also derive category, categoryInString and sceneFolder from a
/// slash-separated category path. Because they call those app members, app.server and app.manager
/// must be ready before any constructor other than the parameterless one runs.
/// </summary>
[System.Serializable]
public class GalvoDex3DContainerStack {
    public GalvoDex3DContainer[] containers;
    
    public GalvoDex3DContainerStack() {
        // An empty array rather than null, so callers can read Length on a default stack.
        containers = new GalvoDex3DContainer[0];
    }
    
    public GalvoDex3DContainerStack(GalvoDex3DContainer[] c) {
        containers = c;
    }
    
    public GalvoDex3DContainerStack(int i) {
        containers = new GalvoDex3DContainer[i];
    }
}

[System.Serializable]
public class GalvoDex3DContainer {
    public UnityEngine.GameObject obj;
    public string title;
    public string description;
    public string extraItemName;
    public string lexikonID;
    public string iconImageUrl;
    public string smallImageUrl;
    public string fullImageUrl;
    public UnityEngine.Sprite iconImage;
    public UnityEngine.Sprite smallImage;
    public UnityEngine.Sprite fullImage;
    public bool accessible;
    public bool isFree;
    public string sceneId;
    public CatType category;
    public string categoryInString;
    public string categoryPath;
    public bool animations;
    public bool narration;
    public bool animAndNar;
    public bool vr;
    public bool exercise;
    public bool walk;
    public bool game;
    public UnityEngine.Sprite[] coruselImages;
    public string[] screenshotTitleArray;
    public string sceneFolder;
    public string screenshotFolder;
    
    public GalvoDex3DContainer() {
        extraItemName = string.Empty;
        title = string.Empty;
        description = string.Empty;
        lexikonID = string.Empty;
        sceneId = string.Empty;
        accessible = false;
        categoryPath = string.Empty;
        category = CatType.None;
        categoryInString = string.Empty;
        sceneFolder = string.Empty;
        iconImageUrl = string.Empty;
        smallImageUrl = string.Empty;
        fullImageUrl = string.Empty;
        isFree = false;
    }
    
    public GalvoDex3DContainer(string _extraItemName, string _title, string _description, bool _accessible, bool _isFree, string _sceneFolder, string _lexikonId) {
        extraItemName = _extraItemName;
        sceneFolder = _sceneFolder;
        screenshotFolder = _sceneFolder + "/preview";
        // Three title slots are reserved, while the carousel starts empty. sceneId is not set
        // here, so IsNullOrEmpty returns true for objects built with this constructor.
        screenshotTitleArray = new string[3];
        coruselImages = new UnityEngine.Sprite[0];
        title = _title;
        description = _description;
        lexikonID = _lexikonId;
        // The session id is read once and sent as both the SID and PHPSESSID query parameters.
        var sid = app.manager.GetSessionID();
        // For example, sceneFolder "a/b" and session id "x" give base +
        // "/a/b/110.jpg?SID=x&PHPSESSID=x".
        iconImageUrl = app.server.CreateUrl(true)+"/"+sceneFolder+"/110.jpg"+"?SID="+sid+"&PHPSESSID="+sid;
        // The small image URL is keyed by lexikonID under "thumbnail/", not by sceneFolder.
        smallImageUrl = app.server.CreateUrl(true)+"/"+"thumbnail/" + this.lexikonID + "_wide_normal.jpg"+"?SID="+sid+"&PHPSESSID="+sid;
        fullImageUrl = app.server.CreateUrl(true)+"/"+sceneFolder+"/960.jpg"+"?SID="+sid+"&PHPSESSID="+sid;
        accessible = _accessible;
        isFree = _isFree;
    }
    
    /// <summary>
    /// The first segment of the category path names the CatType. For example, "Biology/Cells" with
    /// scene id "s1" gives category Biology and sceneFolder "elnono3D/Biology/Cells/s1".
    /// </summary>
    public GalvoDex3DContainer(string extraItemName, string title, string description, bool isFree, string lexikonID, string sceneID, string category) {
        this.extraItemName = extraItemName;
        this.title = title;
        this.description = description;
        this.lexikonID = lexikonID;
        this.sceneId = sceneID;
        accessible = true;
        this.categoryPath = category;
        // With a null or empty path, category keeps its default, and categoryInString and
        // sceneFolder stay null.
        if( !string.IsNullOrEmpty(this.categoryPath) ) {
            // Enum.Parse throws ArgumentException when the first segment before '/' is not a
            // CatType name.
            this.category = ((CatType)System.Enum.Parse(typeof(CatType), this.categoryPath.Split("/"[0])[0]) as CatType? ?? default(CatType));
            this.categoryInString = this.categoryPath.Split("/"[0])[0];
            sceneFolder = "elnono3D/" + categoryPath + "/" + sceneID;
        }
        // If sceneFolder is still null, concatenation treats it as empty, giving "/preview" here
        // and "//110.jpg" in the icon URL.
        screenshotFolder = sceneFolder + "/preview";
        iconImageUrl = app.server.CreateUrl(true)+"/"+sceneFolder+"/110.jpg"+"?SID="+app.manager.GetSessionID()+"&PHPSESSID="+app.manager.GetSessionID();
        smallImageUrl = app.server.CreateUrl(true)+"/"+"thumbnail/" + this.lexikonID + "_wide_normal.jpg"+"?SID="+app.manager.GetSessionID()+"&PHPSESSID="+app.manager.GetSessionID();
        fullImageUrl = app.server.CreateUrl(true)+"/"+sceneFolder+"/960.jpg"+"?SID="+app.manager.GetSessionID()+"&PHPSESSID="+app.manager.GetSessionID();
        this.isFree = isFree;
    }
    
    public GalvoDex3DContainer(string extraItemName, string title, string description, bool isFree, string lexikonID, string sceneID, string category, UnityEngine.Sprite icon, UnityEngine.Sprite small, UnityEngine.Sprite full) {
        this.extraItemName = extraItemName;
        this.title = title;
        this.description = description;
        this.lexikonID = lexikonID;
        this.sceneId = sceneID;
        accessible = true;
        this.categoryPath = category;
        if( !string.IsNullOrEmpty(this.categoryPath) ) {
            this.category = ((CatType)System.Enum.Parse(typeof(CatType), this.categoryPath.Split("/"[0])[0]) as CatType? ?? default(CatType));
            this.categoryInString = this.categoryPath.Split("/"[0])[0];
            sceneFolder = "elnono3D/" + categoryPath + "/" + sceneID;
        }
        // The passed sprites are stored, so GetImage can return a texture without downloading from
        // the URLs below.
        if( this.smallImage == null ) this.smallImage = small;
        if( this.iconImage == null ) this.iconImage = icon;
        if( this.fullImage == null ) this.fullImage = full;
        screenshotFolder = sceneFolder + "/preview";
        iconImageUrl = app.server.CreateUrl(true)+"/"+sceneFolder+"/110.jpg"+"?SID="+app.manager.GetSessionID()+"&PHPSESSID="+app.manager.GetSessionID();
        smallImageUrl = app.server.CreateUrl(true)+"/"+"thumbnail/" + this.lexikonID + "_wide_normal.jpg"+"?SID="+app.manager.GetSessionID()+"&PHPSESSID="+app.manager.GetSessionID();
        fullImageUrl = app.server.CreateUrl(true)+"/"+sceneFolder+"/960.jpg"+"?SID="+app.manager.GetSessionID()+"&PHPSESSID="+app.manager.GetSessionID();
        this.isFree = isFree;
    }
    
    /// <summary>
    /// An entry counts as empty when it has neither a title nor a description, or when it has no
    /// sceneId. For example, title "Cell" with sceneId "" still counts as empty.
    /// </summary>
    public virtual bool IsNullOrEmpty() {
        return (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(description)) || string.IsNullOrEmpty(sceneId);
    }
    
    /// <summary>
    /// Returns the texture of the first sprite that is set, checking icon, then small, then full.
    /// </summary>
    public virtual UnityEngine.Texture2D GetImage() {
        if( this.iconImage != null ) {
            return this.iconImage.texture;
        } else if( this.smallImage != null ) {
            return this.smallImage.texture;
        } else if( this.fullImage != null ) {
            return this.fullImage.texture;
        } else {
            // Logs and returns null when no sprite is set, so callers must handle a null texture.
            UnityEngine.Debug.Log("Ez null");
            return null;
        }
    }
    
    [System.Serializable]
    public class GalvoDexSceneAccessDataStruct {
        public bool valid;
        public bool showDialog;
        public bool accessValid;
        public string accessReason = string.Empty;
        public int limitRemaining;
        public string limitResetDate = string.Empty;
        public string shopUrl = "http://www.shop.example/shop.php?cmd=software_details&type=galvodex";
        public string username = string.Empty;
    }
}
