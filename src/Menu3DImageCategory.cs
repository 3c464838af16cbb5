/*
 * A category tile in the 3D menu that, in play mode, swaps its flat text and image for a rotating
 * prism built from the manager's settings. Awake clones rotatingPlanePrototype, parents it under
 * the tile, copies the tile's text, background and image onto every face, and then hides the
 * originals. Text, title and reset calls are then passed on to the prism when it exists. The
 * manager must already be set when Awake runs: with no manager, no prism is built, and SetManager
 * alone never builds one.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImageCategory : Menu3DImageBase
{
	public Renderer backgroundPlane;

	Menu3DImageCategoryRotatingPlane rotatingPlane = null;

    public override void Awake()
    {
        base.Awake();

        // The class also runs in edit mode, so this keeps the editor's Awake from cloning the
        // prototype.
        if (Application.isPlaying)
        {
            CreateRotatingPlane();
        }
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        if (Application.isPlaying)
        {
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (Application.isPlaying)
        {
        }
    }

    public virtual void SetManager(Menu3DManager _manager)
    {
        manager = _manager;
    }

    public override void UpdateText3D()
    {
        base.UpdateText3D();
        // The prism's faces hold their own text copies, so they are refreshed along with the
        // tile's own text.
        if (rotatingPlane) UpdateText3D(rotatingPlane.GetText3Ds());
    }

    public override void SetText(string text)
    {
        base.SetText(text);
        if (rotatingPlane) rotatingPlane.SetText(text);
    }

    public virtual void InitTitles()
    {
        // With a prism, only the face copies are set up, because the tile's own text3D is hidden
        // once an image is added; without one, the tile's own text is used.
        if (rotatingPlane) rotatingPlane.InitTitles();
        else if (text3D)
        {
            text3D.UpdateFont();
            text3D.SetActive(true, true);
        }
    }

    public virtual void ResetCategory()
    {
        // Only the prism animation can be reset; a tile without a prism ignores the call.
        if (rotatingPlane) rotatingPlane.ResetAnimation();
    }

    public virtual void CreateRotatingPlane()
    {
        if (manager)
        {
            // This gives every category the prototype's image placement before the image is copied
            // onto the prism faces below.
            if (imagePlane != null && manager.data.settings.imageCategoryPrototype != null && manager.data.settings.imageCategoryPrototype.imagePlane != null)
            {
                imagePlane.transform.localPosition = manager.data.settings.imageCategoryPrototype.imagePlane.transform.localPosition;
                imagePlane.transform.localScale = manager.data.settings.imageCategoryPrototype.imagePlane.transform.localScale;
            }
            if (manager.data.settings.rotatingPlanePrototype)
            {
                rotatingPlane = (Menu3DImageCategoryRotatingPlane)Instantiate(manager.data.settings.rotatingPlanePrototype);
                // The layer is set through the manager and then again on the root, so the clone
                // draws with the tile's camera layer.
                manager.SetLayer(rotatingPlane.gameObject, gameObject.layer);
                rotatingPlane.gameObject.layer = gameObject.layer;
                rotatingPlane.gameObject.name = "rotatingPlane_" + name;

                // An identity local transform puts the prism exactly at the tile.
                MoveUnder(transform, rotatingPlane.transform);

                if (text3D)
                {
                    // This keeps the text bound under the same parent as the text it belongs to.
                    if (text3DBound) text3DBound.transform.parent = text3D.transform.parent;
                    rotatingPlane.AddText3D(text3D);
                }
                if (backgroundPlane) rotatingPlane.SetBackground(backgroundPlane);
                // The originals are hidden only when there is an image, so a tile with text but no
                // image still shows its own text beside the prism.
                if (imagePlane)
                {
                    rotatingPlane.AddImage(imagePlane);
                    if (text3D) text3D.gameObject.SetActive(false);
                    imagePlane.transform.parent.gameObject.SetActive(false);
                }

                // On any wall other than the manager's main wall, the prism spins the other way:
                // direction -1 becomes animation speed -1.
                if (row && row.wall && manager.mainWall != row.wall) rotatingPlane.direction = -1;
            }
        }
    }

    /// <summary>
    /// MoveUnder resets the local position, rotation and scale, so the child takes on the parent's
    /// pose exactly.
    /// </summary>
    public virtual void MoveUnder(Transform parent, Transform child)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    public virtual void Main(){}
}
