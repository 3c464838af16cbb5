/*
 * Holds button layout settings and, on Awake, a reference to the FadeObjects component on the same
 * GameObject. The reference stays null if no FadeObjects is attached.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class FadeObjectsDebug : MonoBehaviour
{
    public int buttonHeight = 35;
	public int buttonGap = 8;
	public Vector2 buttonOffset = new Vector2(0,0);
	//the vertical alignment of the buttons
	public VertAlign vertAlign = VertAlign.Top;

	private FadeObjects fadeObjects;

    public FadeObjectsDebug() {
        this.buttonHeight = 35;
        this.buttonGap = 8;
        this.buttonOffset = new Vector2(0, 0);
        this.vertAlign = VertAlign.Top;
    }

    public new virtual void Awake()
    {
        fadeObjects = (FadeObjects)gameObject.GetComponent(typeof(FadeObjects));
	}

    public new virtual void Main()
#line hidden
    {
    }
}
