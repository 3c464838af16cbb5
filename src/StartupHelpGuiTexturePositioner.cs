/// <summary>
/// Sizes and places a GUITexture's pixel inset so its texture fits inside a box measured as a
/// fraction of the screen, keeping the texture's aspect ratio. It then anchors the inset by a
/// normalized pivot at a normalized screen position. The box limits come from maxLandscapeN when
/// the screen is at least as wide as it is tall, otherwise from maxPortainN. UpdateGuiTexture does
/// this once in Awake and again every frame while updateRealTime is set, and OnGUI can draw a debug
/// box showing the limit area. It needs a GUITexture with an assigned texture on the same
/// GameObject.
/// </summary>
[System.Serializable]
public class StartupHelpGuiTexturePositioner : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string version = "1.1.5";
    
    /// <summary>
    /// This is the fraction of the inset's own width and height that sits on the anchor point;
    /// (0.5, 0.5) centers the texture on it.
    /// </summary>
    public UnityEngine.Vector2 pivotN;
    
    /// <summary>
    /// This is the anchor point as a fraction of screen width and height, counted from the
    /// bottom-left, as the pixel inset coordinates are.
    /// </summary>
    public UnityEngine.Vector2 positionN;
    
    /// <summary>
    /// This is the largest size the texture may take on a landscape or square screen, as fractions
    /// of screen width and height.
    /// </summary>
    public UnityEngine.Vector2 maxLandscapeN;
    
    public UnityEngine.Vector2 maxPortainN;
    
    /// <summary>
    /// When set, Update reapplies the layout every frame, so the texture follows resolution or
    /// orientation changes.
    /// </summary>
    public bool updateRealTime;
    
    public bool testBoxShow;
    
    public StartupHelpGuiTexturePositioner()
    {
        this.pivotN = new UnityEngine.Vector2(0.5F, 0.5F);
        this.positionN = new UnityEngine.Vector2(0.5F, 0.5F);
        this.maxLandscapeN = new UnityEngine.Vector2(1F, 1F);
        this.maxPortainN = new UnityEngine.Vector2(1F, 1F);
    }
    
    public virtual void Awake()
    {
        this.UpdateGuiTexture();
    }
    
    public virtual void OnGUI()
    {
        if (this.testBoxShow)
        {
            UnityEngine.Vector2 maxNSize = new UnityEngine.Vector2();
            if ((UnityEngine.Screen.width >= UnityEngine.Screen.height))
            {
                maxNSize = this.maxLandscapeN;
            }
            else
            {
                maxNSize = this.maxPortainN;
            }
            maxNSize.x = (maxNSize.x * UnityEngine.Screen.width);
            maxNSize.y = (maxNSize.y * UnityEngine.Screen.height);
            // GUI rectangles count y from the top, so the bottom-up position is flipped. Example:
            // on a 1920x1080 screen with limits (0.5, 0.5) and a centered pivot and position, the
            // box is 960x540 at x 480, y 270. The box shows the limit area, not the fitted
            // texture.
            UnityEngine.GUI.Box(new UnityEngine.Rect(((UnityEngine.Screen.width * this.positionN.x) - (this.pivotN.x * maxNSize.x)), ((UnityEngine.Screen.height - maxNSize.y) - ((UnityEngine.Screen.height * this.positionN.y) - (this.pivotN.y * maxNSize.y))), maxNSize.x, maxNSize.y), ("Test Rect: " + ((UnityEngine.Screen.width < UnityEngine.Screen.height) ? "Portain" : "Landscape")));
        }
    }
    
    public virtual void UpdateGuiTexture()
    {
        UnityEngine.Vector2 maxNSize = new UnityEngine.Vector2();
        float usedScale = 0;
        float pixelWidth = 0;
        float pixelHeight = 0;
        if ((UnityEngine.Screen.width >= UnityEngine.Screen.height))
        {
            maxNSize = this.maxLandscapeN;
        }
        else
        {
            maxNSize = this.maxPortainN;
        }
        // Wide or square textures are fitted to the width limit first, then refitted to the height
        // limit if too tall; tall textures do the reverse. Example: a 1920x1080 screen, limits (1,
        // 1) and a 1000x800 texture give width 1920 and height 1536. That is over 1080, so the
        // scale becomes 1080/800 = 1.35 and the inset 1350x1080.
        if (this.guiTexture.texture.width >= this.guiTexture.texture.height)
        {
            pixelWidth = (UnityEngine.Screen.width * maxNSize.x);
            usedScale = (pixelWidth / this.guiTexture.texture.width);
            // pixelInset returns a Rect struct by value, so each change is made on a local copy
            // and written back through the setter; editing the returned value directly would not
            // reach the texture.
            UnityEngine.Rect TempPixelInset = this.guiTexture.pixelInset;
            TempPixelInset.width = pixelWidth;
            this.guiTexture.pixelInset = TempPixelInset;
            float scaledHeight = (this.guiTexture.texture.height * usedScale);
            UnityEngine.Rect TempPixelInset_1 = this.guiTexture.pixelInset;
            TempPixelInset_1.height = scaledHeight;
            this.guiTexture.pixelInset = TempPixelInset_1;
            if ((this.guiTexture.pixelInset.height > (maxNSize.y * UnityEngine.Screen.height)))
            {
                pixelHeight = (UnityEngine.Screen.height * maxNSize.y);
                usedScale = (pixelHeight / this.guiTexture.texture.height);
                UnityEngine.Rect TempPixelInset_2 = this.guiTexture.pixelInset;
                TempPixelInset_2.height = pixelHeight;
                this.guiTexture.pixelInset = TempPixelInset_2;
                float scaledWidth = (this.guiTexture.texture.width * usedScale);
                UnityEngine.Rect TempPixelInset_3 = this.guiTexture.pixelInset;
                TempPixelInset_3.width = scaledWidth;
                this.guiTexture.pixelInset = TempPixelInset_3;
            }
        }
        else
        {
            pixelHeight = (UnityEngine.Screen.height * maxNSize.y);
            usedScale = (pixelHeight / this.guiTexture.texture.height);
            UnityEngine.Rect TempPixelInset_4 = this.guiTexture.pixelInset;
            TempPixelInset_4.height = pixelHeight;
            this.guiTexture.pixelInset = TempPixelInset_4;
            float scaledWidth = (this.guiTexture.texture.width * usedScale);
            UnityEngine.Rect TempPixelInset_5 = this.guiTexture.pixelInset;
            TempPixelInset_5.width = scaledWidth;
            this.guiTexture.pixelInset = TempPixelInset_5;
            if ((this.guiTexture.pixelInset.width > (maxNSize.x * UnityEngine.Screen.width)))
            {
                pixelWidth = (UnityEngine.Screen.width * maxNSize.x);
                usedScale = (pixelWidth / this.guiTexture.texture.width);
                UnityEngine.Rect TempPixelInset_6 = this.guiTexture.pixelInset;
                TempPixelInset_6.width = pixelWidth;
                this.guiTexture.pixelInset = TempPixelInset_6;
                float scaledHeight = (this.guiTexture.texture.height * usedScale);
                UnityEngine.Rect TempPixelInset_7 = this.guiTexture.pixelInset;
                TempPixelInset_7.height = scaledHeight;
                this.guiTexture.pixelInset = TempPixelInset_7;
            }
        }
        // Offsets the anchor by the pivot's share of the fitted size. Continuing the example with
        // a centered pivot and position: x = 960 - 675 = 285 and y = 540 - 540 = 0.
        float insetX = ((UnityEngine.Screen.width * this.positionN.x) - (this.pivotN.x * this.guiTexture.pixelInset.width));
        UnityEngine.Rect TempPixelInset_8 = this.guiTexture.pixelInset;
        TempPixelInset_8.x = insetX;
        this.guiTexture.pixelInset = TempPixelInset_8;
        float insetY = (UnityEngine.Screen.height * this.positionN.y - (this.pivotN.y * this.guiTexture.pixelInset.height));
        UnityEngine.Rect TempPixelInset_9 = this.guiTexture.pixelInset;
        TempPixelInset_9.y = insetY;
        this.guiTexture.pixelInset = TempPixelInset_9;
    }
    
    public virtual void Update()
    {
        if (this.updateRealTime)
        {
            this.UpdateGuiTexture();
        }
    }
}
