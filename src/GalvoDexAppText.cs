/*
 * Sets the font size and text of registered UI Text elements so that every text in a group ends up
 * at one shared size. ProcessTexts first resets each group's size to its predefined value for the
 * device. It then sizes, fills and optionally fits each text, lowering the group's size to the
 * smallest font any member reached. Finally it writes that size back to all group members. The
 * subtree variants run the same pass on only the registered elements whose field lies under a
 * given GameObject. ScaleSimpleTexts instead multiplies unregistered texts by a divider and tags
 * them with AppScaledText so they are not scaled again.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable()]
public class GalvoDexAppText : MonoBehaviour {
	public bool logGroupChanges = false;

	/// <summary>
	/// Registered elements; AddToText keeps it free of duplicates, and every method that picks
	/// texts by GameObject only matches elements found here.
	/// </summary>
	public System.Collections.Generic.List<GalvoDexAppTextElement> _texts = new System.Collections.Generic.List<GalvoDexAppTextElement>();

	public GalvoDexAppTextGroup[] groups = new GalvoDexAppTextGroup[0];
	[Space(10)]
	public bool useGlobalDivider = false;
	
	public virtual void AddToText(GalvoDexAppTextElement element){
		if(!_texts.Contains(element))
			_texts.Add(element);
	}
	
	public virtual void ProcessTexts(){
		ProcessTexts(_texts);
	}
	
	/// <summary>
	/// Example: mobile size 30 on a tablet with the global divider on and textDivider 1.5 gives 45;
	/// if one member is fitted down to 40, all members of that group end at 40.
	/// </summary>
	void ProcessTexts(System.Collections.Generic.List<GalvoDexAppTextElement> texts){				
		// Reset only, without writing to texts, so each pass starts from predefined sizes rather
		// than sizes shrunk by an earlier pass.
		SetGroupSizes(texts, true, false);
		
		foreach(var text in texts){
			if(!text.ignore){
				#region process text			
				// The field's GameObject must carry a GalvoDexAppTextItem, otherwise reading
				// element throws.
				var textObject = text.field.gameObject.GetComponent<GalvoDexAppTextItem>().element;
				// An element whose group is not in groups is switched to TextGroup.None before any
				// lookup below.
				CheckIfGroupExist(text);
				
					// On a tablet, a nonzero tablet size wins unless useGlobalDivider is set;
					// otherwise the mobile size times the view divider is used; with neither, the
					// font size is left unchanged.
					if(!app.views.IsDeviceTablet()){
						if(GetGroup(text) != null)
							text.field.fontSize = GetGroup(text).predefinedSizeOnMobile;
						else
							Debug.Log(text.field.name + " missing a text group");
					} else if(GetGroup(text) != null && GetGroup(text).predefinedSizeOnTablet != 0 && !useGlobalDivider){
						text.field.fontSize = GetGroup(text).predefinedSizeOnTablet;
					} else if(GetGroup(text) != null && app.views.activeView.textDivider != 0) {
						text.field.fontSize = (int)(GetGroup(text).predefinedSizeOnMobile * app.views.activeView.textDivider);
					}
				
				RectTransform rect = text.field.GetComponent<RectTransform>();
				
				#region set text & sizes

				if(!text.doNotTranslate)
					text.field.text = text.value;
				
				if(text.fitText){
					// Fitting only runs when the preferred size overflows the rect in width or
					// height.
					if(rect.rect.width < text.field.preferredWidth || !(rect.rect.height >= text.field.preferredHeight)) //if anything exceed the rect, then try to minimize it
					{
						if(!text.doNotTranslate) {
							m3DStatic.FitTextToRectWithSize(text.value, text.field);
							text.field.text = text.value;
						}
					}
				}
				else{
					if(!text.doNotTranslate)
						text.field.text = text.value;
				}

				
				#endregion
				
				// Group sizes only ever shrink here, so the smallest fitted member sets the size
				// for the whole group.
				if(GetGroup(text) != null && text.field.fontSize < GetGroup(text).size && !text.doNotSetGroup){
					if(logGroupChanges)
						Debug.Log("Setting group to smaller Group: " + "<color=#FF0000>" + text.group + "</color>" + " Field: " + text.field.gameObject.name + " Old size: "+ GetGroup(text).size + " New size: "+ text.field.fontSize);

					GetGroup(text).size = text.field.fontSize;
				}
				#endregion
			} else{
				#region ignored text handling
				if(!text.doNotTranslate)
					text.field.text = text.value;
			}
			
			#endregion
		}
		
		// No reset this time, so the shrunk group sizes are pushed to every member.
		SetGroupSizes(texts, false, true);
	}
	
	public virtual void SetGroupSizes(bool resetPredefined, bool setTexts){
		SetGroupSizes(_texts, resetPredefined, setTexts);
	}
	
	void SetGroupSizes(System.Collections.Generic.List<GalvoDexAppTextElement> texts, bool resetPredefined, bool setTexts){
		if(resetPredefined)
			ResetGroupPredefinedSize();
		if(setTexts)
			SetGroupSizesOnText(texts);
	}
	
	/// <summary>
	/// Same device rule as in ProcessTexts, applied to the groups themselves instead of to one
	/// text.
	/// </summary>
	void ResetGroupPredefinedSize(){
		foreach(GalvoDexAppTextGroup g in groups){
			#region reset size
			if(!app.views.IsDeviceTablet())
				g.size = g.predefinedSizeOnMobile;
			else if(g.predefinedSizeOnTablet != 0 && !useGlobalDivider)
				g.size = g.predefinedSizeOnTablet;
			else if(app.views.activeView.textDivider != 0)
				g.size = (int)(g.predefinedSizeOnMobile * app.views.activeView.textDivider);
			#endregion
		}
	}
	
	void SetGroupSizesOnText(System.Collections.Generic.List<GalvoDexAppTextElement> texts){
		
		foreach(var g in groups){
			foreach(var t in texts){
				// TextGroup.None is never pushed, and ignored or doNotSetFromGroup elements keep
				// their own size.
				if(t.group == g.type && g.type != TextGroup.None && !t.ignore && !t.doNotSetFromGroup){
					t.field.fontSize = g.size;
				}
			}
		}
	}
	
	public virtual void ProccessTextUnderGameObject(GameObject parent){
		ProccessTextUnderGameObject(parent, false);
	}
	
	public virtual void ProccessTextUnderGameObject(GameObject parent, bool resetPredefined){
		// Inactive children are included; a null parent yields no texts.
		Text[] texts = parent != null ? parent.GetComponentsInChildren<Text>(true) : new Text[0];
		
		System.Collections.Generic.List<GalvoDexAppTextElement> textElement = new System.Collections.Generic.List<GalvoDexAppTextElement>();

		if(!app.language.isRTL){
			if(parent != null){
				foreach(Text txt in texts){
					foreach(GalvoDexAppTextElement txtEl in this._texts){
						// Contains plus break keep each element at most once, matching the first
						// registered element for a field.
						if(txt == txtEl.field && !textElement.Contains(txtEl)){
							textElement.Add(txtEl);
							break;
						}
					}
				}
				ProcessTexts(textElement);
			}
		} else {
			// On RTL languages the list stays empty here, so only the optional predefined reset
			// takes effect.
			SetGroupSizes(textElement, resetPredefined, true); //hack for RTL becuase the text should be set up before this.	
		}
	}
	
	public virtual void ProcessTextsAfterScaling(ProccesTextParameterObject obj){
		if(!app.language.isRTL){
			if(obj == null)
				return;
				
			Text[] texts = obj.obj.GetComponentsInChildren<Text>(true);
			
			System.Collections.Generic.List<GalvoDexAppTextElement> textElement = new System.Collections.Generic.List<GalvoDexAppTextElement>();
	
			foreach(Text txt in texts){
				foreach(GalvoDexAppTextElement txtEl in this._texts){
					if(txt == txtEl.field && !textElement.Contains(txtEl)){
						textElement.Add(txtEl);
						break;
					}
				}
			}	
			
			ProcessTexts(textElement);
		}
	}
	
	public virtual void ScaleSimpleTexts(ProccesTextParameterObject obj){
		if(obj == null)
			return;
		
		// Without the true argument, inactive texts are skipped here.
		Text[] texts = obj.obj.GetComponentsInChildren<Text>();
		Text[] matchingImagesTexts = new Text[0];
		
		foreach(Text txt in texts){
			if(txt.GetComponent<GalvoDexAppTextItem>() == null){ //if there is GalvoDexAppTextItem then the text is processed by ProccessTextUnderGameObject()
				AppScaledText scaledtext;
				if(txt.gameObject.GetComponent<AppScaledText>()){
					// Scaling compounds: a size-20 text with divider 1.5 becomes 30, and 45 if its
					// text changes again.
					if(txt.GetComponent<AppScaledText>().scaledValue != txt.text){ //If text is changed by the reactive system, resize it
						txt.fontSize = (int)(txt.fontSize * obj.divider); //multiply with divider
						txt.GetComponent<AppScaledText>().scaledValue = txt.text; //Resize and mark as scaled
					}
				} else {
					txt.fontSize = (int)(txt.fontSize * obj.divider); //multiply with divider 	
					scaledtext = txt.gameObject.AddComponent<AppScaledText>();
					scaledtext.scaledValue = txt.text; //mark as scaled
				}
			}
				
			// Runs for every text, including those with GalvoDexAppTextItem, and scales the
			// sibling's sizeDelta once: an AppScaledText on the sibling marks it as scaled.
			if(obj.scaleMatchingImage && txt.transform.parent.childCount == 2){
				// Looks for the one child of the parent that is not this text.
				for(int i = 0; i < txt.transform.parent.childCount; i++) {
					if(txt.transform.parent.GetChild(i) != txt.transform){
						if(txt.transform.parent.GetChild(i).GetComponent<AppScaledText>() == null){
							txt.transform.parent.GetChild(i).GetComponent<RectTransform>().sizeDelta = txt.transform.parent.GetChild(i).GetComponent<RectTransform>().sizeDelta * obj.divider;
							txt.transform.parent.GetChild(i).gameObject.AddComponent<AppScaledText>(); //mark as scaled
						}
						break;
					}
				}
			}
		}
	}
	
	
	#region helpers
	/// <summary>
	/// On duplicate group types the first match wins here and in GetGroup, which returns null when
	/// none matches.
	/// </summary>
	public virtual void CheckIfGroupExist(GalvoDexAppTextElement text){
		bool exists = false;
		foreach(var group in groups) {
			if(group.type == text.group){
				exists = true;
				break;
			}
		}
		
		if(!exists){
				text.group = TextGroup.None;
		}
	}
	
	public virtual GalvoDexAppTextGroup GetGroup(GalvoDexAppTextElement t){
		GalvoDexAppTextGroup tg = null;
		
		foreach(var g in groups){
			if(t.group == g.type){
				tg = g;
				break;
			}
		}
		
		return tg;
	}
	#endregion
	
	/// <summary>
	/// Left-to-right text is fitted to the field either with dots or by size; RTL text is converted
	/// using the rect's width and the field's default style.
	/// </summary>
	public virtual void SetTextBasedOnReadingDirection(string text, Text field, bool dot){
		if(!(app.language.isRTL)){

			if(dot)
				field.text = m3DStatic.FitTextToRectWithDots(text, field);
			else
				
				field.text = m3DStatic.FitTextToRectWithSize(text, field);
		} else {
			#region RTL Text process
			GUIStyle st = m3DStatic.GetDefaultStyle(field);

			field.text = kConverter.TextToRTL(text, field.rectTransform.rect.width, st, false, false, true, null);
			
			#endregion
		}
	}
}
