/*
 * Runs the window for a drag-and-drop quiz game. It looks up an XML child node for the current
 * language, using the index held by the LogicDragAndDrop component, and takes the window title and
 * an item label from that node's attributes. Each GUI pass draws the question, then a clickable
 * label row with a help icon, then the current item name while help is on. Right-to-left text is
 * converted during drawing, guarded by update flags, and the measured content height resizes the
 * window whenever heightUpdated is cleared. The footer shows progress and correct answers,
 * mirrored for right-to-left, and the score is capped once help has been opened.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class WindowDragAndDrop : WindowQuiz
{
	/// <summary>
	/// When this is null, the label row, help icon and item name are all skipped, so the content
	/// holds only the question.
	/// </summary>
	public Texture2D			itemLabelBackground;
	public Texture2D			helpIcon;

	/// <summary>
	/// Sets the label row's click area before measuring, then is replaced each draw by the measured
	/// label height plus 10 pixels of padding.
	/// </summary>
	private int					itemLabelHeight=27;
	/// <summary>
	/// Updated only for a non-empty item name, so an empty name keeps the previous row height.
	/// </summary>
	private int					itemNameHeight=27;

	private bool				helpVisible=false;
	/// <summary>
	/// Set to true only when help opens and cleared only by ResetHelp; GetScorePercent reads it.
	/// </summary>
	private bool				helpWasVisible=false;

	private LogicDragAndDrop	logic;
	/// <summary>
	/// Found lazily and set back to null on a language change so that the new language's data is
	/// used.
	/// </summary>
	private XMLNode				logicNode;

	private string				itemName;
	/// <summary>
	/// Kept unconverted for speech and for later right-to-left conversion, while itemName holds the
	/// text to display.
	/// </summary>
	private string				rawItemName;

	/// <summary>
	/// False means itemName still needs right-to-left conversion, which waits for ContentQuiz
	/// because it needs the content width.
	/// </summary>
	private bool				itemNameUpdated=false;
	
	
	public override void Awake()
	{
		base.Awake();
		logic = (LogicDragAndDrop)FindObjectOfType(typeof(LogicDragAndDrop));
	}
	
	public override void Start()
	{
		// The bounds check leaves the node null when the index is past the child count; the title
		// then comes only from the base class and no item label is drawn.
		if(logic && logicNode==null && logic.xmlChildIndex<kData.language.dataXML.children.Length)
			logicNode = kData.language.dataXML.children[logic.xmlChildIndex];
	}
	
	public override void Reset()
	{
		closable = false;
		
		iconType = WindowIconType.OtherGame;
		titleAlign = WindowTitleAlign.Center;
		windowType = WindowType.Quiz;
	}
	
	public override void ResetHelp()
	{
		helpVisible = false;
		helpWasVisible = false;
	}
	
	public override void Show()
	{
		base.Show();
	}
	
	public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures)
	{
		base.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion, showTextures);
	}
	
	public override void ClearQuestion()
	{
		base.ClearQuestion();
	}

	public override void SetQuestion(string s)
	{
		base.SetQuestion(s);
	}
	
	public override void ClearItemName()
	{
		itemName = String.Empty;
		rawItemName = String.Empty;
	}
	
	public override void SetItemName(string s)
	{		
		ClearItemName();
		
		itemName = s;
		rawItemName = s;
		
		UpdateItemName();
		
		// Speech is asked for only while help is open, and only for text that is not blank after
		// trimming.
		if(helpVisible && k.textToSpeech && !String.IsNullOrEmpty(rawItemName) && rawItemName.Trim()!=String.Empty)
			k.textToSpeech.GetSpeechByType(rawItemName, typeof(WindowQuiz).Name);
	}
	
	public override void UpdateItemName()
	{
		// In right-to-left mode only the flag is cleared so that ContentQuiz does the conversion;
		// otherwise the text is used as it is and the height is recalculated now.
		if(kService.data.IsRightToLeft())
			itemNameUpdated = false;
		else
		{
			UpdateHeight();
			itemNameUpdated = true;
		}
	}
	
	protected override void ContentQuiz(Rect rect, bool isRTL, Event ev)
	{
		// Repeats the lookup from Start because OnLanguageChanged clears the node between draws.
		if(logic && logicNode==null && logic.xmlChildIndex<kData.language.dataXML.children.Length)
			logicNode = kData.language.dataXML.children[logic.xmlChildIndex];

		if(!textsUpdated)
		{
			GetWindowTitle();
			textsUpdated = true;
		}
			
		bool isLatin = kService.data.IsLatin();
		
		GUIStyle styleQuestion = new GUIStyle("Quiz Game Question Label");
		GUIStyle styleLabel = new GUIStyle("Quiz Game Question Label");
		GUIStyle styleSeparator = new GUIStyle("Quiz Game Button Separator");
		
		Vector2	vLabel = new Vector2();
		Vector2	vItem = new Vector2();
		
		int my = 0;
		int yy = 0;
		int labelPadding = 10;
		
		string labelToRender = null;
		string labelToSpeech = string.Empty;
		
		// Get text data from child node
		if(logicNode!=null)
		{
			if(logicNode.HasAttribute(logic.settings.xml.attributeItemLabel))
			{
				// Speech always gets the raw attribute text, and only the rendered copy is
				// converted for right-to-left.
				labelToSpeech = logicNode.attributes[logic.settings.xml.attributeItemLabel];
				
				if(k.data.IsRightToLeft())
					labelToRender = kConverter.TextToRTL(logicNode.attributes[logic.settings.xml.attributeItemLabel],
						this.GetType().Name+logicNode.attributes[logic.settings.xml.attributeItemLabel]);
				else
					labelToRender = logicNode.attributes[logic.settings.xml.attributeItemLabel];
			}
		}
		
		// Question RTL
		if(!questionUpdated)
		{
			// questionUpdated is set only in the right-to-left branch, so in left-to-right mode
			// the question is used as the base class set it.
			if(isRTL)
			{
				question = kConverter.TextToRTL(rawQuestion, rect.width, styleQuestion);						
				UpdateHeight();
				questionUpdated = true;
			}
		}
		
		// ItemName RTL
		if(!itemNameUpdated)
		{
			if(isRTL)
			{
				itemName = kConverter.TextToRTL(rawItemName, rect.width, styleQuestion);						
				UpdateHeight();
				itemNameUpdated = true;
			}
		}

		// my holds the running vertical offset: question margins and height, then the label row,
		// then the item name row; its final value sets the window height.
		my += styleQuestion.margin.top;
		yy = (int)styleQuestion.CalcHeight(new GUIContent(question), rect.width);
		
		// Render Question
		GUI.Label(new Rect(0,my,rect.width, yy), question, styleQuestion);
		
		my += yy + styleQuestion.margin.bottom;
		
		Rect separator = new Rect(0, 0, rect.width, 2);
		
		// Built from itemLabelHeight before that value is measured below, so clicks use the height
		// from the previous draw.
		Rect rLabel = new Rect(0, my, rect.width, itemLabelHeight);

		if(Event.current.type==EventType.MouseDown && rLabel.Contains(Event.current.mousePosition))
		{
			helpVisible = !helpVisible;
			// Help shown at any point is remembered, so the 90 percent cap holds even after the
			// help is closed again.
			if(helpVisible)
				helpWasVisible = true;
			// Opening or closing help adds or removes the item name row, so the window height must
			// be computed again.
			heightUpdated = false;
			
			if(k.textToSpeech)
				k.textToSpeech.GetSpeechByType(labelToSpeech, typeof(WindowQuiz).Name);
		}
		
		if(itemLabelBackground)
		{
			// Render Item Label Background
			GUI.DrawTexture(rLabel, itemLabelBackground);

			if(helpVisible)
				styleLabel.fontStyle = FontStyle.Bold;
			else 
				styleLabel.fontStyle = FontStyle.Normal;
			
			vLabel = styleLabel.CalcSize(new GUIContent(labelToRender));
			// For example, a label 17 pixels tall gives a row of 27, and ydif of 5 centres the
			// text.
			itemLabelHeight = (int)(vLabel.y + labelPadding);
			
			float ydif = (itemLabelHeight-vLabel.y)*0.5f;
			
			Rect rLabel2 = new Rect(0,my+ydif,rect.width,vLabel.y);
			
			// Render Item Label
			GUI.Label(rLabel2, labelToRender, styleLabel);
			
			Rect rHelpIcon = new Rect();
			// For example, with an icon 20 wide, a skinSize of 1 and a row 300 wide, a
			// left-to-right layout puts the icon at x 270, half an icon width from the right edge.
			float ydif2 = (itemLabelHeight-(helpIcon.height*kGlobals.skinSize))*0.5f;
			
			// Render Help ICon
			if(isRTL)
				rHelpIcon = new Rect((helpIcon.width*kGlobals.skinSize)*0.5f, rLabel.y+ydif2, (helpIcon.width*kGlobals.skinSize), helpIcon.height*kGlobals.skinSize);
			else
				rHelpIcon = new Rect(rLabel.width-(helpIcon.width*kGlobals.skinSize)-(helpIcon.width*kGlobals.skinSize)*0.5f, rLabel.y+ydif2, (helpIcon.width*kGlobals.skinSize), (helpIcon.height*kGlobals.skinSize));
				
			GUI.DrawTexture(rHelpIcon, helpIcon);
			
			// Separators go on the top and bottom edges of the label row.
			separator.y = rLabel.y;
			GUI.Label(separator, String.Empty, styleSeparator);
			separator.y += rLabel.height;
			GUI.Label(separator, String.Empty, styleSeparator);
			my += (int)(rLabel.height);
			
			if(helpVisible)
			{
				// Render Item Name
				if(itemName!=String.Empty)
				{
					// For an empty name, vItem stays zero, so the label gets zero height and the
					// previous itemNameHeight is still added.
					vItem = styleQuestion.CalcSize(new GUIContent(itemName));
					itemNameHeight = (int)(vItem.y + labelPadding);
				}
				
				ydif = (itemNameHeight-vItem.y)*0.5f;
				
				Rect rItemName = new Rect(0, my+ydif, rect.width, vItem.y);
				
				GUI.Label(rItemName, itemName, styleQuestion);
				
				if(Event.current.type==EventType.MouseDown && rItemName.Contains(Event.current.mousePosition))
				{
					// Clicking the item name turns help off and reads the raw name aloud.
					helpVisible = !helpVisible;
					
					if(k.textToSpeech)
						k.textToSpeech.GetSpeechByType(rawItemName, typeof(WindowQuiz).Name);
				}
				
				my += itemNameHeight;
			}
		}
		
		
		if(!heightUpdated)
		{
			// The height adds the fixed header and footer heights, the content padding, my and a
			// 4-pixel margin scaled by skin size; the width is unchanged.
			int height = (int)(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top +
								contentStyle.padding.bottom + my + 4*kGlobals.skinSize);
		
			SetSize(width , height);
			heightUpdated = true;
		}
	}
	
	protected override void Footer(Rect rect, bool isRTL, Event ev)
	{
		GUIStyle style = GUI.skin.GetStyle("Quiz Game Score Label");
		GUIStyle styleNext = GUI.skin.GetStyle("Quiz State Button");
		Texture2D btn = null;
			
		GUILayout.BeginArea(rect);
		GUILayout.BeginHorizontal();
		
		// The right-to-left layout reverses the order: button first, then each count drawn before
		// its icon.
		if(isRTL)
		{
			btn = GetButtonTexture(buttonState);
				
			if(GUILayout.Button(new GUIContent(btn), "Quiz State Button"))
			{
				// Next calls DoNextClick and Evaluate calls DoRestartClick; any other state does
				// nothing on click.
				if(buttonState==QuizButtonState.Next)
					DoNextClick();
				else if(buttonState==QuizButtonState.Evaluate)
					DoRestartClick();
			}
			
			GUILayout.Box("", "Quiz State Button Separator");
			
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();

			// currentQuestion is shown 1-based.
			GUILayout.Label(""+(currentQuestion+1)+"/"+maxQuestion, style);
			GUILayout.Box("", "Quiz Game Score Icon All");
			
			GUILayout.FlexibleSpace();
			
			GUILayout.Label(""+scoreCorrect, style);
			GUILayout.Box("", "Quiz Game Score Icon Correct");
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		}
		else
		{
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				
			GUILayout.Box("", "Quiz Game Score Icon All");
			GUILayout.Label(""+(currentQuestion+1)+"/"+maxQuestion, style);
				
			GUILayout.FlexibleSpace();
				
			GUILayout.Box("", "Quiz Game Score Icon Correct");
			GUILayout.Label(""+scoreCorrect, style);
				
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			
			GUILayout.Box("", "Quiz State Button Separator");
				
			btn = GetButtonTexture(buttonState);
			
			if(GUILayout.Button(new GUIContent(btn), "Quiz State Button"))
			{
				if(buttonState==QuizButtonState.Next)
					DoNextClick();
				else if(buttonState==QuizButtonState.Evaluate)
					DoRestartClick();
			}
		}
			
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	protected override void GetWindowTitle()
	{
		base.GetWindowTitle();
		
		if(logicNode!=null)
		{
			if(logicNode.HasAttribute(logic.settings.xml.attributeWindowTitle))
				if(k.data.IsRightToLeft())
					title = kConverter.TextToRTL(logicNode.attributes[logic.settings.xml.attributeWindowTitle], this.GetType().Name+logicNode.attributes[logic.settings.xml.attributeWindowTitle]);
				else
					title = logicNode.attributes[logic.settings.xml.attributeWindowTitle];
		}
	}
	
	protected override int GetScorePercent(int _scoreCorrect, int _scoreWrong)
	{
		int _score = 0;
		
		if(_scoreCorrect+_scoreWrong>0)
			_score = (int)Mathf.Ceil((100f/(_scoreCorrect+_scoreWrong)) * _scoreCorrect);
		else
			_score = 0;
		
		if(_score>100)
			_score = 100;
			
		if(helpWasVisible && _score>90)
			_score = 90;
			
		return _score;
	}
	
	public override void OnLanguageChanged(object[] p)
	{
		base.OnLanguageChanged(p);
		// Forces the next Start or ContentQuiz to look up the node again.
		logicNode = null;
	}
}
