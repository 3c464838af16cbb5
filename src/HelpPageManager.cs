/*
 * Checks the global page id each frame and fires offEvent once when the page changes from "help"
 * to any other page. Show opens the help page through the control object, and Hide closes it only
 * when help is the current page.
 */
using System;
using UnityEngine;
[Serializable]
public class HelpPageManager : MonoBehaviour
{
	public TemplateEvent offEvent;
	private String lastPageId;
	public HelpPageManager (){
		lastPageId = string.Empty;
	}
	public virtual void Start (){
	}
	public virtual void Update (){
		if (kGlobals.pageId != lastPageId){
			if (kGlobals.pageId != "help")
				if (lastPageId == "help") CallOffEvent();
			lastPageId = kGlobals.pageId;
		}
	}
	public virtual void CallOffEvent (){
		if (offEvent)
			offEvent.StartEvent();
	}
	public virtual void Show (){
		k.control.SetPage("help", true);
	}
	public virtual void Hide (){
		if (kGlobals.pageId == "help")
			k.control.SetPage("help", false);
	}
}
