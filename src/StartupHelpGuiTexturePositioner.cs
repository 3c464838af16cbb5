/// <summary>
/// Sizes this object's GUITexture to its texture's aspect ratio inside the limit area for the
/// current orientation, then places it by pivot.
/// </summary>
[System.Serializable]
public class StartupHelpGuiTexturePositioner : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string version = "1.1.5";
    
    /// <summary>
    /// Fraction of the screen: 0.5 is the middle, 1 the full width or height.
    /// </summary>
    public UnityEngine.Vector2 pivotN;
    
    public UnityEngine.Vector2 positionN;
    
    /// <summary>
    /// Largest size as fractions of screen width and height. maxLandscapeN applies when width &gt;=
    /// height, maxPortainN otherwise.
    /// </summary>
    public UnityEngine.Vector2 maxLandscapeN;
    
    public UnityEngine.Vector2 maxPortainN;
    
    public bool updateRealTime;
    
    public bool testBoxShow;
    
    public StartupHelpGuiTexturePositioner()
    {
        this.pivotN = new UnityEngine.Vector2(0.5F, 0.5F);
        this.positionN = new UnityEngine.Vector2(0.5F, 0.5F);
        this.maxLandscapeN = new UnityEngine.Vector2(1F, 1F);
        this.maxPortainN = new UnityEngine.Vector2(1F, 1F);
    }
    
    /// <summary>
    /// Placement is computed once on wake. After a resolution or rotation change, it is redone only
    /// while updateRealTime is set.
    /// </summary>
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
            // The box shows the whole limit area, not the fitted texture, so the picture should
            // lie inside it.
            maxNSize.x = (maxNSize.x * UnityEngine.Screen.width);
            maxNSize.y = (maxNSize.y * UnityEngine.Screen.height);
            // GUI.Box counts y down from the top. The bottom-up y is subtracted from screen height
            // minus box height so the box lands where the inset would.
            UnityEngine.GUI.Box(new UnityEngine.Rect(((UnityEngine.Screen.width * this.positionN.x) - (this.pivotN.x * maxNSize.x)), ((UnityEngine.Screen.height - maxNSize.y) - ((UnityEngine.Screen.height * this.positionN.y) - (this.pivotN.y * maxNSize.y))), maxNSize.x, maxNSize.y), ("Test Rect: " + ((UnityEngine.Screen.width < UnityEngine.Screen.height) ? "Portain" : "Landscape")));
        }
    }
    
    public virtual void UpdateGuiTexture()
    {
        UnityEngine.Vector2 maxNSize = new UnityEngine.Vector2();
        float usedScale = 0;
        float pixelWidth = 0;
        float pixelHeight = 0;
        // A square screen counts as landscape, matching the test label, which reads Portain only
        // when width is below height.
        if ((UnityEngine.Screen.width >= UnityEngine.Screen.height))
        {
            maxNSize = this.maxLandscapeN;
        }
        else
        {
            maxNSize = this.maxPortainN;
        }
        // Wide or square textures fit the width limit first and shrink to the height limit only if
        // they overflow it. Tall textures do the reverse. One scale sets both sides, so the aspect
        // ratio holds.
        if (((UnityEngine.Component)(this)).guiTexture.texture.width >= ((UnityEngine.Component)(this)).guiTexture.texture.height)
        {
            pixelWidth = (UnityEngine.Screen.width * maxNSize.x);
            usedScale = (pixelWidth / ((UnityEngine.Component)(this)).guiTexture.texture.width);
            // Rect is a struct and pixelInset returns a copy, so each change goes to a local that
            // is assigned back. Setting a field on the property directly does not compile.
            UnityEngine.Rect TempPixelInset = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
            float _1 = pixelWidth;
            TempPixelInset.width = _1;
            ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset;
            float _2 = (((UnityEngine.Component)(this)).guiTexture.texture.height * usedScale);
            UnityEngine.Rect TempPixelInset_1 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
            float _3 = _2;
            TempPixelInset_1.height = _3;
            ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_1;
            // Take a 1920x1080 screen, limits (1,1) and a 1024x1024 texture. Width 1920 gives
            // scale 1.875 and height 1920, which is above 1080, so height becomes 1080, scale
            // about 1.055 and width 1080.
            if ((((UnityEngine.Component)(this)).guiTexture.pixelInset.height > (maxNSize.y * UnityEngine.Screen.height)))
            {
                pixelHeight = (UnityEngine.Screen.height * maxNSize.y);
                usedScale = (pixelHeight / ((UnityEngine.Component)(this)).guiTexture.texture.height);
                float _4 = pixelHeight;
                UnityEngine.Rect TempPixelInset_2 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
                TempPixelInset_2.height = _4;
                ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_2;
                float _5 = (((UnityEngine.Component)(this)).guiTexture.texture.width * usedScale);
                UnityEngine.Rect TempPixelInset_3 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
                TempPixelInset_3.width = _5;
                ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_3;
            }
        }
        else
        {
            pixelHeight = (UnityEngine.Screen.height * maxNSize.y);
            usedScale = (pixelHeight / ((UnityEngine.Component)(this)).guiTexture.texture.height);
            float _6 = pixelHeight;
            UnityEngine.Rect TempPixelInset_4 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
            TempPixelInset_4.height = _6;
            ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_4;
            float _7 = (((UnityEngine.Component)(this)).guiTexture.texture.width * usedScale);
            UnityEngine.Rect TempPixelInset_5 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
            TempPixelInset_5.width = _7;
            ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_5;
            if ((((UnityEngine.Component)(this)).guiTexture.pixelInset.width > (maxNSize.x * UnityEngine.Screen.width)))
            {
                pixelWidth = (UnityEngine.Screen.width * maxNSize.x);
                usedScale = (pixelWidth / ((UnityEngine.Component)(this)).guiTexture.texture.width);
                float _8 = pixelWidth;
                UnityEngine.Rect TempPixelInset_6 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
                TempPixelInset_6.width = _8;
                ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_6;
                float _9 = (((UnityEngine.Component)(this)).guiTexture.texture.height * usedScale);
                UnityEngine.Rect TempPixelInset_7 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
                TempPixelInset_7.height = _9;
                ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_7;
            }
        }
        // With positionN.x 0.5 and pivotN.x 0.5, a 1080-wide inset on a 1920 screen gets x = 960 -
        // 540 = 420, which centres it.
        float _10 = ((UnityEngine.Screen.width * this.positionN.x) - (this.pivotN.x * ((UnityEngine.Component)(this)).guiTexture.pixelInset.width));
        UnityEngine.Rect TempPixelInset_8 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
        TempPixelInset_8.x = _10;
        ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_8;
        // Y is measured up from the bottom edge. OnGUI flips this same value for its box.
        float _11 = (UnityEngine.Screen.height * this.positionN.y - (this.pivotN.y * ((UnityEngine.Component)(this)).guiTexture.pixelInset.height));
        UnityEngine.Rect TempPixelInset_9 = ((UnityEngine.Component)(this)).guiTexture.pixelInset;
        TempPixelInset_9.y = _11;
        ((UnityEngine.Component)(this)).guiTexture.pixelInset = TempPixelInset_9;
    }
    
    public virtual void Update()
    {
        if (this.updateRealTime)
        {
            this.UpdateGuiTexture();
        }
    }
}
