/*
 * Swaps a button for a loading spinner and back. AnimateButton loads the LoadingCircle prefab from
 * Resources, parents it under this object, hides the text and turns off raycasts on the
 * CanvasGroup. OnEnable, which is also reached from ActivateRegistrationButtonCallback after a 0.4
 * second wait, destroys that spinner, shows the text and turns raycasts back on. The object needs
 * a CanvasGroup component.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using System.Collections;

[Serializable]
public class GalvoDexAppButtonToLoading : MonoBehaviour
{
    Transform originalTransform;

    GameObject circle;
    public GameObject text;

    public virtual void Start()
    {
        originalTransform = this.gameObject.transform;
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnable()
    {
        Destroy(circle);
        text.SetActive(true);
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    public virtual void AnimateButton()
    {
        GalvoDexAppButtonToLoading  self = this;
        self.DoAnimateButton();
    }

    void DoAnimateButton()
    {
        GameObject prefab = (GameObject) Resources.Load("Prefabs/LoadingCircle", typeof(GameObject));
        circle = (GameObject) Instantiate(prefab);

        circle.transform.SetParent(this.gameObject.transform, false);
        text.SetActive(false);
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public virtual IEnumerator ActivateRegistrationButtonCallback()
    {
        // The coroutine must be started with StartCoroutine for the wait and the restore to run.
        yield return new WaitForSeconds(0.4f);
        OnEnable();
    }

    public virtual void Main()
    {
    }
}
