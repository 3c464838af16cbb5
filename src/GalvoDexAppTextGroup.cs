/// <summary>
/// Pairs a TextGroup with a font size, plus separate preset sizes for mobile and tablet that the
/// constructor leaves at 0.
/// </summary>
[System.Serializable]
public class GalvoDexAppTextGroup {
    public TextGroup type;
    public int size;
    public int predefinedSizeOnMobile;
    public int predefinedSizeOnTablet;
    
    public GalvoDexAppTextGroup(TextGroup _t, int _s) {
        type = _t;
        size = _s;
    }
}
