/*
 * Finds, for each child XML node, the scene collider named by the node's nolang_obj attribute,
 * then each frame tracks which of those colliders is under the mouse and opens an info window for
 * the clicked one. LoadXML fills three parallel arrays (colliders, their renderers, their starting
 * alphas) so that one index names the same object in all of them. That index drives both the
 * highlight and the content shown. Update works out the hovered index (infoId), records the
 * clicked one (selectedId) and sends clicks to SwitchContent. The hideAndShow flag carries a
 * hide-then-show across frames.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicGyarmattartoOrszagok : LogicQuiz
{
	public Collider[] clicks = new Collider[0];
	public WindowInfo windowInfo;
	public XMLDataConverter xmlDataConverter;
	
	public GameObject colliderParent;

	public float lowAlpha = 0.8f;
	public float highAlpha = 1;

	protected bool hideAndShow = false;
	
	protected CommonClickHandler commonClickHandler;
	protected Component[] allColliders = new Component[0];
	
	protected Renderer[] clickRenderers = new Renderer[0];
	protected float[] clickRendererAlphas = new float[0];

	protected int infoId = -1;
	protected int lastInfoId = -1;
	
	protected int selectedId = -1;

	public override void DoEnterLogic (bool needReset)
	{
		base.DoEnterLogic(needReset);
		StartCoroutine(LoadXML());
	}
	
	public override void DoExitLogic (bool needReset)
	{
		base.DoExitLogic(needReset);
	}
	
	public override void DoContinueLogic () 
	{
		base.DoContinueLogic();
	}
	
	public override void DoGetCurrentQuestion () 
	{
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion () 
	{
		base.DoStartCurrentQuestion();
	}
	
	public override void Awake ()
	{
		base.Awake();
		
		commonClickHandler = new CommonClickHandler(10, 0.025f);

		// The true argument includes inactive children, so colliders that start disabled can still
		// be matched by name.
		if (colliderParent)
			allColliders = colliderParent.GetComponentsInChildren(typeof(Collider),true);
	}
	
	public override void Start () 
	{
		base.Start();
	}
	
	public override IEnumerator LoadXML()
	{
		// Polls every half second until the base class provides a current node.
		while (currentNode==null)
		{
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}

		// The arrays are rebuilt from empty so that entering the logic again does not append
		// duplicates.
		clicks = new Collider[0];
		clickRenderers = new Renderer[0];
		clickRendererAlphas = new float[0];
		
		for (int i=0; i<allNodes.children.Length; i++)
		{
			string objName = null;
			if (allNodes.children[i].HasAttribute("nolang_obj"))
				objName = allNodes.children[i].attributes["nolang_obj"];
			
			Collider foundCollider = GetCollider(objName);
			// Nodes without a matching collider are skipped, so an index counts only matched
			// nodes: if node 1 has no collider, node 2's collider gets index 1.
			if (foundCollider)
			{
				clicks = (Collider[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Collider),clicks,new Collider[]{foundCollider});
				clickRenderers = (Renderer[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Renderer),clickRenderers,new Renderer[]{foundCollider.gameObject.GetComponent<Renderer>()});
				// Keeps the material's alpha as loaded so that UpdateAlpha can restore it when the
				// object is no longer highlighted.
				clickRendererAlphas = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float),clickRendererAlphas,new float[]{foundCollider.gameObject.GetComponent<Renderer>().material.color.a});
			}
		}
	}
	
	public override Collider GetCollider(string objName)
	{
		// Returns the first child with that name, so later colliders with the same name are never
		// matched.
		for (int i=0; i<allColliders.Length; i++)
			if (allColliders[i].name==objName)
				return (Collider)allColliders[i];
		return null;
	}

	public override void Update ()
	{
		base.Update();
		
		commonClickHandler.Update();
		
		kCameraControl camera = k.cameraManager.GetCurrentCamera();

		RaycastHit[] hits = null;
		// RaycastAll returns hits in no set order, so the loop below picks the nearest one by
		// distance.
		hits = Physics.RaycastAll(camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, camera.GetComponent<Camera>().cullingMask);
		
		float closestHit = Mathf.Infinity;
		int closestHitIndex = -1;
		
		for (int i=0; i<hits.Length; i++) 
		{
			RaycastHit hit = hits[i];
			if (hit.collider && hit.distance<closestHit) 
			{
				closestHit = hit.distance;
				closestHitIndex = i;
			}
		}
	
		// If the nearest hit is a collider outside clicks, GetInfoId gives -1, so that object
		// blocks the answers behind it.
		if (closestHitIndex>-1)
			infoId = GetInfoId(hits[closestHitIndex].collider);
		else
			infoId = -1;


		if ((infoId>-1) && (commonClickHandler.leftButton.click))
		{
			SwitchContent();
		}

		// Finishes a deferred switch: once the window reports it is hidden, the content is shown
		// for whatever is hovered now.
		if ((infoId>-1) && windowInfo && hideAndShow && !windowInfo.enabled)
		{
			SwitchContent();
			hideAndShow = false;
		}
		

		// A click fixes the selection and repaints at once; otherwise alphas are repainted only
		// when the hovered index changes.
		if (commonClickHandler.leftButton.click && infoId>-1)
		{
			selectedId = infoId;
			UpdateAlpha();
		}
		else
		{
			if (lastInfoId!=infoId)
			{
				UpdateAlpha();
				lastInfoId = infoId;
			}
		}
		
		
		commonClickHandler.Reset();
	}
	
	public override void UpdateAlpha()
	{
		for (int i=0; i<clickRenderers.Length; i++)
			if (clickRenderers[i])
			{
				// While something is selected, hovering highlights nothing else; only the selected
				// index gets highAlpha.
				if (selectedId>-1)
				{
					if (i==selectedId)
						clickRenderers[i].material.color = new Color(clickRenderers[i].material.color.r,
						                                             clickRenderers[i].material.color.g,
						                                             clickRenderers[i].material.color.b,
						                                             highAlpha);
					else
						clickRenderers[i].material.color = new Color(clickRenderers[i].material.color.r,
						                                             clickRenderers[i].material.color.g,
						                                             clickRenderers[i].material.color.b,
						                                             clickRendererAlphas[i]);
				}
				else
				{
					if (i==infoId)
						clickRenderers[i].material.color = new Color(clickRenderers[i].material.color.r,
					                                             	 clickRenderers[i].material.color.g,
						                                             clickRenderers[i].material.color.b,
						                                             highAlpha);
					else
						clickRenderers[i].material.color = new Color(clickRenderers[i].material.color.r,
						                                             clickRenderers[i].material.color.g,
						                                             clickRenderers[i].material.color.b,
						                                             clickRendererAlphas[i]);
				}
			}
	}

    public override void resetSelectedId()
    {
        // Clearing the selection lets the hover highlight work again on the next repaint.
        selectedId = -1;
        UpdateAlpha();
    }

    public override void SwitchContent()
    {
        if (xmlDataConverter && windowInfo)
        {
            // A closed window is filled from the current node and the hovered index, and then
            // shown.
            if (!windowInfo.enabled)
            {
                xmlDataConverter.xmlChildIndex = xmlChildIndex;
                xmlDataConverter.contentIndex = infoId;
                xmlDataConverter.create = true;
                xmlDataConverter.Update();
                windowInfo.Show ();
            }
            else if (xmlDataConverter.contentIndex != infoId)
            {
                windowInfo.Hide ();
                hideAndShow = true;
            }
        }
    }
	
	public override int GetInfoId(Collider c)
	{
		for (int i=0; i<clicks.Length; i++)
			if (clicks[i]==c)
				return i;
		return -1;
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}
	
	public override void ResetData()
	{
		base.ResetData();
	}
	
	public override void ResetWindows()
	{
		base.ResetWindows();
	}
}
