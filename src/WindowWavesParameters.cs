/*
 * Builds an immediate-mode GUI panel that shows and edits wave settings held by a separate control
 * object, and reads its labels from the current language's XML data. Awake binds the control to
 * this window and applies the initial content setup, and Update re-applies the setup whenever
 * contentIndex changes. Each Content pass mirrors control values into local slider fields, draws
 * the widgets and writes back only what the user changed. GetXMLData runs on OnReady and on
 * language changes and fills the title, label, unit and frequency-button strings that Content
 * draws.
 */
using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class WindowWavesParameters : kWindow {
	public WindowWavesParameterControlStruct control = new WindowWavesParameterControlStruct();
	public WindowWavesParameterContentSetup[] contentSetup = new WindowWavesParameterContentSetup[0];
	public int contentIndex;
	public int xmlChildIndex;

	/// <summary>
	/// Starts at -1 so the first Update after Awake calls SetContentIndex again, even though Awake
	/// already applied contentIndex.
	/// </summary>
	protected int lastContentIndex = -1;
	
	protected bool pausedValue;
	
	protected float frequencySliderValue;
	protected float amplitudeSliderValue;
	protected float waveLengthSliderValue;
	protected float propagationSpeedSliderValue;
	
	protected XMLNode rootNode;
	
	protected Texture2D playIcon;
	protected Texture2D pauseIcon;
	
	private GUIStyle leftLabelStyle;
	private GUIStyle rightLabelStyle;
	
	private string baseTitle;
	
	private string frequencyRawText;
	private string propagationSpeedRawText;
	private string waveLengthRawText;
	private string amplitudeRawText;
	
	private string frequencyText;
	private string propagationSpeedText;
	private string waveLengthText;
	private string amplitudeText;
	
	private string[] frequencyListTexts = new string[0];
	private string[] frequencyListRawTexts = new string[0];
		
	private string unitHzString = String.Empty;
	private string unitMeterString = String.Empty;

    public override void Awake() {
    	base.Awake();
    	
    	// The control needs its window before its first Update, so SetWindow must come first.
    	control.SetWindow(this);
    	control.Update();
		
		SetContentIndex(contentIndex);
    }

	public override void Update() {
		base.Update();
		
		if (contentIndex != lastContentIndex) {
			SetContentIndex(contentIndex);
			lastContentIndex = contentIndex;
		}

		control.Update();
	}

    /// <summary>
    /// Index 0 shows no title and any positive index shows the title read from XML. The setup is
    /// applied only when the index lies below contentSetup.Length, so an out-of-range index changes
    /// the title but keeps the old setup.
    /// </summary>
    public virtual void SetContentIndex(int _contentIndex) {
    	if (_contentIndex > 0)
    		title = baseTitle;
    	else
	    	title = String.Empty;

    	contentIndex = _contentIndex;
    	
    	if (contentIndex < contentSetup.Length)
			Setup(contentSetup[contentIndex]);
    }	

	public virtual void Setup(WindowWavesParameterContentSetup _contentSetup) {
		control.Setup(_contentSetup);
	}
	
    /// <summary>
    /// Entry point for parameter arrays: the first element is converted with Convert.ToInt32, so a
    /// string such as "2" or a boxed number both work.
    /// </summary>
    public override void SetContentIndex(object[] @params) {
    	int contentIndex = Convert.ToInt32(@params[0]);
		SetContentIndex(contentIndex);
    }
    
    public override void SetXmlChildIndex(object[] @params) {
    }
    
	/// <summary>
	/// The label styles are rebuilt on every GUI pass. Each slider block follows the same pattern:
	/// it copies the control's current value into the local field, draws the slider, and assigns
	/// back only when the value differs. That way changes made to the control elsewhere show up in
	/// the widget, and the control is not written on passes where nothing moved.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event) {
		leftLabelStyle = new GUIStyle("label");
		leftLabelStyle.alignment = TextAnchor.UpperLeft;
		
		rightLabelStyle = new GUIStyle("label");
		rightLabelStyle.alignment = TextAnchor.UpperRight;

		// Icons are taken from the active GUI skin once and cached. If the skin has no such style,
		// the play/pause row is skipped below.
		if (playIcon == null)
			playIcon = GUI.skin.GetStyle("Player Button Play").normal.background;

		if (pauseIcon == null)
			pauseIcon = GUI.skin.GetStyle("Player Button Pause").normal.background;
		
		if (control.contentSetup.playButtonVisible && playIcon != null && pauseIcon != null) {
			GUILayout.BeginHorizontal();
			if (pausedValue != control.paused)
				pausedValue = control.paused;
			
			// The button shows the action it will take: the play icon while paused and the pause
			// icon while running.
			if (pausedValue) {
				if (GUILayout.Button(new GUIContent(playIcon)))
					pausedValue = false;
			} else {
				if (GUILayout.Button(new GUIContent(pauseIcon)))
					pausedValue = true;
			}
			
			if (pausedValue != control.paused)
				control.paused = pausedValue;
								
			GUILayout.EndHorizontal();
		}
		
		if (control.contentSetup.propagationSpeedVisible) {
			GUILayout.BeginHorizontal();
			GUILayout.Label(propagationSpeedText);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if (propagationSpeedSliderValue != control.propagationSpeed)
				propagationSpeedSliderValue = control.propagationSpeed;
				
			propagationSpeedSliderValue = GUILayout.HorizontalSlider(propagationSpeedSliderValue, 0.0f, control.propagationSpeedMaximum);
			if (propagationSpeedSliderValue != control.propagationSpeed)
				control.propagationSpeed = propagationSpeedSliderValue;

			GUILayout.EndHorizontal();
		}
		
		if (control.contentSetup.frequencyVisible) {
			GUILayout.BeginHorizontal();
			// The heading shows the control's target frequency rounded to a whole number, for
			// example 439.6 shown as 440.
			GUILayout.Label(frequencyText + " (" + k.utils.ConvertDecimalPoint(Mathf.Round(control.targetFrequency)) + " " + unitHzString + ")");
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label(k.utils.ConvertDecimalPoint(control.audioFrequencyMinimum) + " " +  unitHzString, leftLabelStyle);
			GUILayout.Label(k.utils.ConvertDecimalPoint(control.audioFrequencyMaximum) + " " + unitHzString, rightLabelStyle);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if (frequencySliderValue != control.frequency)
				frequencySliderValue = control.frequency;
				
			// The slider works on its own fixed 0 to 4 scale. Only the min and max labels above it
			// are in Hz.
			frequencySliderValue = GUILayout.HorizontalSlider(frequencySliderValue, 0.0f, 4.0f);
			if (frequencySliderValue != control.frequency)
				control.frequency = frequencySliderValue;

			GUILayout.EndHorizontal();
		}
		
		if (control.contentSetup.waveLengthVisible) {
			GUILayout.BeginHorizontal();
			// Rounds to three decimals: 1.23456 becomes Round(1234.56)/1000, which is 1.235.
			GUILayout.Label(waveLengthText + " (" + k.utils.ConvertDecimalPoint(Mathf.Round(control.targetWaveLength*1000)/1000) + " " + unitMeterString + ")");
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			// The left label shows the maximum wavelength and the right one the minimum, the
			// reverse of the frequency row's order.
			GUILayout.Label(k.utils.ConvertDecimalPoint(control.waveLengthMaximum) + " " + unitMeterString, leftLabelStyle);
			GUILayout.Label(k.utils.ConvertDecimalPoint(control.waveLengthMinimum) + " " + unitMeterString, rightLabelStyle);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if (waveLengthSliderValue != control.waveLength)
				waveLengthSliderValue = control.waveLength;
				
			waveLengthSliderValue = GUILayout.HorizontalSlider(waveLengthSliderValue, 0.0f, 4.0f);
			if (waveLengthSliderValue != control.waveLength)
				control.waveLength = waveLengthSliderValue;

			GUILayout.EndHorizontal();
		}
		
		if (control.contentSetup.amplitudeVisible) {
			GUILayout.BeginHorizontal();
			GUILayout.Label(amplitudeText);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if (amplitudeSliderValue != control.amplitude)
				amplitudeSliderValue = control.amplitude;
				
			amplitudeSliderValue = GUILayout.HorizontalSlider(amplitudeSliderValue, 0.0f, control.amplitudeMaximum);
			if (amplitudeSliderValue != control.amplitude)
				control.amplitude = amplitudeSliderValue;

			GUILayout.EndHorizontal();
		}
		
		// The sample buttons are drawn only when both the frequency and wavelength rows are
		// visible. The selected sample is drawn fully opaque and the others at half alpha. The
		// original alpha is restored afterwards so later GUI drawing is not dimmed.
		if (control.contentSetup.frequencyVisible && control.contentSetup.waveLengthVisible) {
			float defaultAlpha = GUI.color.a;
			for (int i = 0; i < frequencyListTexts.Length; i++) {
				GUILayout.BeginHorizontal();
				
				if (control.audioFrequencySampleIndex != i) {
					Color c = GUI.color;
					c.a = 0.5f;
					GUI.color = c;
				} else {
					Color cc = GUI.color;
					cc.a = 1.0f;
					GUI.color = cc;
				}
			
				if (GUILayout.Button(frequencyListTexts[i]))
					control.audioFrequencySampleIndex = i;

				GUILayout.EndHorizontal();
			}
			
			Color ccc = GUI.color;
			ccc.a = defaultAlpha;
			GUI.color = ccc;
		}	

		ContentWindowResize(rect, isRTL, @event);
	}
	
	protected override void ContentWindowResize(Rect rect, bool isRTL, Event @event) {
		// GUILayoutUtility.GetLastRect returns real positions only during Repaint. The height
		// becomes the bottom edge of the last widget drawn, and the width never drops below
		// minimumHeaderWidth.
		if (@event.type == EventType.Repaint) {
			Rect lastRect = GUILayoutUtility.GetLastRect();
			ResizeToContentSize((int)Mathf.Max(minimumHeaderWidth, rect.width), (int)(lastRect.y+lastRect.height));
		}
	}
	
	/// <summary>
	/// Reads the child at xmlChildIndex of the current language XML. The sample lists are cleared
	/// first, so calling this again, as a language change does, replaces the entries instead of
	/// appending to them.
	/// </summary>
	private void GetXMLData() {
        rootNode = kData.language.dataXML.children[xmlChildIndex];
        	
        frequencyListTexts = new string[0];
        frequencyListRawTexts = new string[0];

		if (rootNode.HasAttribute("title")) {
			if (k.data.IsRightToLeft())
				baseTitle = kConverter.TextToRTL(rootNode.attributes["title"]);
			else
				baseTitle = rootNode.attributes["title"];
		}

		int i;
		int j;
		
		// These are defaults that are used unless the XML provides "unit_hz" or "unit_m" entries.
		unitHzString = "Hz";
		unitMeterString = "m";

		for (i = 0; i < rootNode.children.Length; i++) {
		
			if (rootNode.children[i].HasAttribute("nolang_text_id")) {
				
				if (rootNode.children[i].attributes["nolang_text_id"] == "frequency")
					frequencyRawText = rootNode.children[i].attributes["text"];

				if (rootNode.children[i].attributes["nolang_text_id"] == "propagationSpeed")
					propagationSpeedRawText = rootNode.children[i].attributes["text"];
					
				if (rootNode.children[i].attributes["nolang_text_id"] == "waveLength")
					waveLengthRawText = rootNode.children[i].attributes["text"];
					
				if (rootNode.children[i].attributes["nolang_text_id"] == "amplitude")
					amplitudeRawText = rootNode.children[i].attributes["text"];
					
				// Accepts ids "hz0" up to "hz(N-1)", where N is the number of frequency samples.
				// With 3 samples, "hz3" is ignored. Entries are appended in XML order, so button i
				// corresponds to sample i only if the XML lists them in order.
				for (j = 0; j < control.audioFrequencySamples.Length; j++) {
					if (rootNode.children[i].attributes["nolang_text_id"] == "hz" + j) {
						frequencyListRawTexts = frequencyListRawTexts.Concat(new string[] { rootNode.children[i].attributes["text"] }).ToArray();
						frequencyListTexts = frequencyListTexts.Concat(new string[] { String.Empty }).ToArray();
					}
				}
				
				if (rootNode.children[i].attributes["nolang_text_id"] == "unit_hz")
					unitHzString = rootNode.children[i].attributes["text"];

				if (rootNode.children[i].attributes["nolang_text_id"] == "unit_m")
					unitMeterString = rootNode.children[i].attributes["text"];
			}
			
			// Labels are passed through the RTL converter for right-to-left languages, and the raw
			// values are kept separately.
			if (kService.data.IsRightToLeft()) {
				frequencyText = kConverter.TextToRTL(frequencyRawText);
				propagationSpeedText = kConverter.TextToRTL(propagationSpeedRawText);
				waveLengthText = kConverter.TextToRTL(waveLengthRawText);
				amplitudeText = kConverter.TextToRTL(amplitudeRawText);

				for (j = 0; j < frequencyListTexts.Length; j++)
					frequencyListTexts[j] = kConverter.TextToRTL(frequencyListRawTexts[j]);
			} else {
				frequencyText = frequencyRawText;
				propagationSpeedText = propagationSpeedRawText;
				waveLengthText = waveLengthRawText;
				amplitudeText = amplitudeRawText;
				
				for (j = 0; j < frequencyListTexts.Length; j++)
					frequencyListTexts[j] = frequencyListRawTexts[j];
			}
		}
	}

	public override void OnDisable() {
        base.OnDisable();
	}
	
	/// <summary>
	/// Loads the text only once the data is ready.
	/// </summary>
	public override void OnReady() {
       	this.GetXMLData();
	}
	
	/// <summary>
	/// Re-applying the content index after re-reading is what puts the new language's title on the
	/// window.
	/// </summary>
	public override void OnLanguageChanged(object[] @params) {
		base.OnLanguageChanged(@params);
       	this.GetXMLData();
		SetContentIndex(contentIndex);
	}
	
	public override void OnSkinChanged(object[] @params) {
	}
}
