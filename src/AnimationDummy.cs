/*
 * Mirrors two animatable bools onto follower lists, running in edit mode as well as play mode:
 * rendererEnabled drives each follower renderer's enabled flag, and gameObjectEnabled drives each
 * follower object's active state. Update compares each bool with the value it last applied and
 * pushes only changes. The follower arrays can be filled in the inspector or rebuilt from the
 * hierarchy through two one-shot bool triggers.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class AnimationDummy : MonoBehaviour
{
    public bool rendererEnabled;
    public bool gameObjectEnabled;
    public Renderer[] rendererFollowers;
    public GameObject[] gameObjectFollowers;
    public bool getRendererChildren;
    public bool getGameObjectChildren;
    [NonSerialized]
    public static string version = "1.0.2";
    /// <summary>
    /// Starts false, so a true rendererEnabled is pushed on the first Update, while false is not
    /// pushed until it changes.
    /// </summary>
    private bool lastRendererEnabled;
    private bool lastGameObjectEnabled;

    public AnimationDummy()
    {
        rendererFollowers = new Renderer[0];
        gameObjectFollowers = new GameObject[0];
    }

    public virtual void Start()
    {
    }

    public virtual void GetRendererChildren()
    {
        // Unlike the game-object rescan, this keeps the root's own renderer if it has one, and
        // inactive children are left out.
        rendererFollowers = gameObject.GetComponentsInChildren<Renderer>();
    }

    /// <summary>
    /// Rebuilds the list from scratch, skipping this object itself, since GetComponentsInChildren
    /// returns the root's transform too.
    /// </summary>
    public virtual void GetGameObjectChildren()
    {
        // Inactive children are left out, so objects already deactivated by UpdateGameObject
        // vanish from a later rescan.
        var transforms = gameObject.GetComponentsInChildren<Transform>();
        this.gameObjectFollowers = new GameObject[0];
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i].gameObject == gameObject)
            {
                continue;
            }
            // Each append allocates a new array one element longer.
            gameObjectFollowers = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), gameObjectFollowers, new GameObject[] { transforms[i].gameObject });
        }
    }

    public virtual void UpdateRenderer()
    {
        int i;
        i = 0;
        i = 0;
        for (; i < rendererFollowers.Length; i++)
        {
            // A destroyed or unset slot throws here, leaving later followers unchanged.
            rendererFollowers[i].enabled = rendererEnabled;
        }
    }

    public virtual void UpdateGameObject()
    {
        int i;
        i = 0;
        i = 0;
        for (; i < gameObjectFollowers.Length; i++)
        {
            gameObjectFollowers[i].SetActive(gameObjectEnabled);
        }
    }

    public virtual void Update()
    {
        // Followers are touched only when a value changes, so keys that are held do not reapply
        // every frame.
        if (rendererEnabled != lastRendererEnabled)
        {
            UpdateRenderer();
            lastRendererEnabled = rendererEnabled;
        }
        if (gameObjectEnabled != lastGameObjectEnabled)
        {
            UpdateGameObject();
            lastGameObjectEnabled = gameObjectEnabled;
        }
        // These bools work as one-shot inspector buttons and are cleared after running.
        if (getRendererChildren)
        {
            GetRendererChildren();
            getRendererChildren = false;
        }
        if (getGameObjectChildren)
        {
            GetGameObjectChildren();
            getGameObjectChildren = false;
        }
    }
}
