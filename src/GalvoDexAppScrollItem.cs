/*
 * Culls a scroll list item by turning its Canvas off when it is more than one screen height from
 * app.centerDummy. The check runs every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalvoDexAppScrollItem : MonoBehaviour
{
    
    public Transform center;
    private float distance;
    private Canvas thisCanvas;
    private ScrollRect thisScroll;
    public float distanceTreshold;
    public Vector2 prevScreen;

    public GalvoDexAppScrollItem()
    {
    }

    public virtual void Awake()
    {
    }

    /// <summary>
    /// app.scrollRect is read only once, so if it is null here the item never culls.
    /// </summary>
    public virtual void Start()
    {
        this.center = app.centerDummy;
        this.thisCanvas = this.GetComponent<Canvas>();
        this.thisScroll = app.scrollRect;
        this.prevScreen.x = Screen.width;
        this.prevScreen.y = Screen.height;
        this.distanceTreshold = Screen.height;
    }

    public virtual void Update()
    {
        if (this.thisScroll)
        {
            this.distance = Vector3.Distance(this.center.position, this.transform.position);
            // The item's world distance is compared against Screen.height in pixels; for example,
            // 2000 against a height of 1920 hides the item.
            if (!(this.distance <= this.distanceTreshold))
            {
                this.thisCanvas.enabled = false;
            }
            else
            {
                this.thisCanvas.enabled = true;
            }
        }
        // The resize refresh runs after the check, so the first frame after a resize still uses
        // the old height.
        if (this.prevScreen.x != Screen.width || this.prevScreen.y != Screen.height)
        {
            this.distanceTreshold = Screen.height;
            this.prevScreen.x = Screen.width;
            this.prevScreen.y = Screen.height;
        }
    }
}
