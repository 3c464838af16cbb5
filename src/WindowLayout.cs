/*
 * Renders a layout window whose contents come from XML; each top-level child becomes a
 * WindowLayoutDataItemStruct that draws its own rows and items and reports the rect it used.
 * Update resizes the window to that rect, refreshes images through the required ImageLoader, and
 * works through queued settings. Content index and alignment changes requested while the window is
 * enabled are queued and applied once the window has faded out or while it fades in, and Show also
 * flushes the queue. GetAllText collects item titles and labels for speech.
 */
using UnityEngine;
using System;

// REQUIRES ImageLoader Component

[System.Serializable]
[RequireComponent(typeof(ImageLoader))]
public class WindowLayout  : WindowBase {
	[NonSerialized]
	public static string version = "1.0.8";
	
	// array of window / div content
	public WindowLayoutDataItemStruct[] data = new WindowLayoutDataItemStruct[0];
	
	// data Index to Be used (overrides)
	public int contentIndex = 0;
	
	// determines whether to update every frame this content node that has images in it
	// NOTE: this should be false if there are many bg images in the content that change as a result of the translation
	public bool getImagesOnLoad = true;
	
	// reference to the ImageLoader class used for getting the image
	protected ImageLoader imageLoader;

	/// <summary>
	/// Rect returned by the last render of the current content. Update resizes to its width and
	/// bottom edge when IsSizeValid accepts it.
	/// </summary>
	protected Rect usedContentRect = new Rect(0, 0, 0, 0);

	/// <summary>
	/// Settings waiting to be applied, kept in request order, so later entries overwrite earlier
	/// ones of the same kind.
	/// </summary>
	protected PendingWindowsLayoutSettingsStruct[] pendingSettings = new PendingWindowsLayoutSettingsStruct[0];

	public override void Awake() {
		base.Awake();
		
		imageLoader = (ImageLoader)gameObject.GetComponent(typeof(ImageLoader));
	}
	
	public override void Start() {
	}
	
	public override void Update() {
		base.Update();
		
		UpdateImages();

		// The width is the larger of the rendered width and the minimum header width less the
		// content offset, and the height is the rect's bottom edge.
		if (IsSizeValid(new Vector2(usedContentRect.width, usedContentRect.height))) {
			ResizeToContentSize((int)Mathf.Max(minimumHeaderWidth - GetContentSizeOffset().x, usedContentRect.width), (int)(usedContentRect.y + usedContentRect.height));	
		}

		UpdatePendingSettings();
	}
	
	// get all texts
	protected override void LoadTextsFromXML() {
		int i;
		
		// A missing root and an xmlChildIndex beyond the root's children both end in the same log
		// message.
		if((rootNode != null) && rootNode.children.Length > xmlChildIndex) {
			dataNode = rootNode.children[xmlChildIndex];

			if (dataNode != null) {
				// delete data
				data = new WindowLayoutDataItemStruct[0];
				
				for (i = 0; i < dataNode.children.Length; i++) {
					WindowLayoutDataItemStruct newDataRow = new WindowLayoutDataItemStruct(dataNode.children[i], new int[] { xmlChildIndex, i }, this);
					data = (WindowLayoutDataItemStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowLayoutDataItemStruct), this.data, new WindowLayoutDataItemStruct[]{newDataRow});
				}
			} else {
				DebugLog(Boo.Lang.Runtime.RuntimeServices.op_Addition("LoadTextsFromXML - no data Node @", xmlChildIndex));
			}
		} else {
			DebugLog("LoadTextsFromXML - no XML");
		}
		
		// With getImagesOnLoad set, images are fetched right after loading, before the first
		// Update.
		if(getImagesOnLoad) {
			// update all images from image loader
			UpdateImages();
		}
	}
	
	// updates images of all contents
	public override void UpdateImages() {
		int i;
		
		for(i = 0; i < data.Length; i++) {
			UpdateContentImage(data[i]);
		}
	}
	
	// updates the image of the content node
	public override void UpdateContentImage(WindowLayoutDataItemStruct contentNode) {
		if((contentNode.imageData != null) && (!(contentNode.imageData.path == string.Empty))) {
			contentNode.imageData.image = imageLoader.GetImage(contentNode.imageData.path, contentNode.imageData.multiLanguage);
		}
		
		// get images from rows and itmes that refresh with language (bg images in a header, or images than can also be flags)
		int i, j;
		
		for(i = 0; i < contentNode.rows.Length; i++) {
			for(j = 0; j < contentNode.rows[i].items.Length; j++) {
				UpdateContentImage(contentNode.rows[i].items[j]);
			}
		}
	}
	
	protected override void Content(Rect rect, bool isRTL, Event @event) { // RTL effects the "align" of the text but NOT the order of the window items
		int i = 0;
		
		// When contentIndex is past the end, nothing is drawn and usedContentRect keeps its last
		// value.
		if(data.Length > contentIndex) {

			title = data[contentIndex].titleData.GetText(i, null);
			rawTitle = data[contentIndex].titleData.GetRawText();

			this.usedContentRect = data[contentIndex].Render(rect, isRTL, @event, this);
		}
	}
	
	protected override void DebugLog(string debugLog) {
		Debug.Log("WindowLayout: " + debugLog);
	}


	/// <summary>
	/// Runs the pending queue through a fade. A visible, idle window is hidden first, and once
	/// alpha reaches 0 the settings are applied and the window is shown again. If the window is
	/// already fading in, the settings are applied at once. Any other state, such as fading out
	/// with alpha above 0, waits for a later frame.
	/// </summary>
	public override void UpdatePendingSettings () {

		if (this.pendingSettings.Length > 0) {
			if ((this.fadingState == GUIFadingState.None) && (this.currentAlpha > 0)) {
				this.Hide(false,false);
			}
			else if (this.currentAlpha == 0) {
				this.ApplyPendingSettings();
				this.Show();
			}
			else if (this.fadingState == GUIFadingState.FadingIn) {
				this.ApplyPendingSettings();
			}
		}
	}


	public override void ApplyPendingSettings() {

		for (int i = 0; i < this.pendingSettings.Length; i++) {
			ApplyPendingSetting(this.pendingSettings[i]);
		}

		// The queue is emptied after applying, so each request takes effect once.
		this.pendingSettings = new PendingWindowsLayoutSettingsStruct[0];
	}

	public override void ApplyPendingSetting(PendingWindowsLayoutSettingsStruct pendingSetting) {

		if (pendingSetting.setContentIndex) {
			this.contentIndex = pendingSetting.contentIndex;		
		}
		if (pendingSetting.setHorizontalAlign) {
			this.horizontalAlign = pendingSetting.horizontalAlign;
		}
		if (pendingSetting.setVerticalAlign) {
			this.verticalAlign = pendingSetting.verticalAlign;
		}
	}

	/// <summary>
	/// The index is set directly when the window is disabled, when the optional second parameter
	/// forces it, or when it equals the current index. Otherwise it is queued for
	/// UpdatePendingSettings.
	/// </summary>
	public override void SetContentIndex(object[] _params) {
		int contentIndex = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(_params[0]);
		bool force = false;
		
		if (_params.Length > 1) {
			force = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_params[1]);
		}
		
		if ((!(this.enabled)) || (force) || (this.contentIndex == contentIndex)) {
			this.contentIndex = contentIndex;
		}
		else {
			this.pendingSettings = (PendingWindowsLayoutSettingsStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(PendingWindowsLayoutSettingsStruct), this.pendingSettings, new PendingWindowsLayoutSettingsStruct[]{ new PendingWindowsLayoutSettingsStruct(contentIndex) });
		}
	}
	
	public override void SetClosable(object[] _params) {
		closable = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_params[0]);
	}
	
	public override void SetHorizontalAlign(object[] _params) {
		string align = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(_params[0], typeof(string));

		bool force = false;
		
		if (_params.Length > 1) {
			force = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_params[1]);
		}
		
		// Alignment has no same-value shortcut, so an enabled window queues every unforced change.
		if ((!(this.enabled)) || (force)) { // it's tricky .
			this.horizontalAlign = ParseHorizontalAlign(align);
		}
		else {
			this.pendingSettings = (PendingWindowsLayoutSettingsStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(PendingWindowsLayoutSettingsStruct), this.pendingSettings, new PendingWindowsLayoutSettingsStruct[]{ new PendingWindowsLayoutSettingsStruct(ParseHorizontalAlign(align)) });
		}
	}
	
	public override void SetVerticalAlign(object[] _params) {
		string align = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(_params[0], typeof(string));
		
		bool force = false;
		
		if (_params.Length > 1) {
			force = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_params[1]);
		}
		
		
		if ((!(this.enabled)) || (force)) { // it's tricky .
			this.verticalAlign = ParseVerticalAlign(align);
		}
		else {
			this.pendingSettings = (PendingWindowsLayoutSettingsStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(PendingWindowsLayoutSettingsStruct), this.pendingSettings, new PendingWindowsLayoutSettingsStruct[]{ new PendingWindowsLayoutSettingsStruct(ParseVerticalAlign(align)) });
		}
	}
	
	/// <summary>
	/// Unrecognised strings return default(HorizontalAlign), the enum's zero value, instead of
	/// keeping the current alignment.
	/// </summary>
	public override HorizontalAlign ParseHorizontalAlign(string align) {
		HorizontalAlign alignType = default(HorizontalAlign);
		
		// determine alignment type
		if(align == "Left") {
			alignType = HorizontalAlign.Left;
		}
		else if(align == "Right") {
			alignType = HorizontalAlign.Right;
		}
		else if(align == "Center") {
			alignType = HorizontalAlign.Center;
		}
		else if(align == "None") {
			alignType = HorizontalAlign.None;
		}
		
		return(alignType);
	}
	
	/// <summary>
	/// Same rule as ParseHorizontalAlign: unrecognised strings give default(VerticalAlign).
	/// </summary>
	public override VerticalAlign ParseVerticalAlign(string align) {
		VerticalAlign alignType = default(VerticalAlign);
		
		// determine alignment type
		if(align == "Top") {
			alignType = VerticalAlign.Top;
		}
		else if(align == "Bottom") {
			alignType = VerticalAlign.Bottom;
		}
		else if(align == "Center") {
			alignType = VerticalAlign.Center;
		}
		else if(align == "None") {
			alignType = VerticalAlign.None;
		}
		
		return(alignType);
	}

	public override void Show() {
		// Queued settings are applied before the base Show, so the window appears with them.
		ApplyPendingSettings();

		base.Show();
	}


	public override void GetSpeech () {
		GetSpeech(null);
	}

	/// <summary>
	/// textData is not used for filtering here; the whole current content is read.
	/// </summary>
	public override void GetSpeech (TextRenderData textData) {

		string text = GetAllText();

		k.textToSpeech.GetSpeechByType(text, GetTextToSpeechType());
		
	}
	
	/// <summary>
	/// Walks every item of every row of the current content. Titles are appended as they are, while
	/// labels are followed by ". ". Null rows, items or texts and empty texts are skipped.
	/// </summary>
	public override string GetAllText () {
		string text = string.Empty;

		if ((this.contentIndex > -1) && (this.contentIndex < data.Length)) {

			for (int i = 0; i < data[this.contentIndex].rows.Length; i++) {
				
				if (data[contentIndex].rows[i] != null) {
					for (int j = 0; j < data[contentIndex].rows[i].items.Length; j++) {
						if (data[contentIndex].rows[i].items[j] != null) {
							if ((data[contentIndex].rows[i].items[j].titleData != null) && (data[contentIndex].rows[i].items[j].titleData.text != string.Empty)) {
								text = Boo.Lang.Runtime.RuntimeServices.op_Addition(text, data[contentIndex].rows[i].items[j].titleData.text);
							}

							if ((data[contentIndex].rows[i].items[j].labelData != null) && (data[contentIndex].rows[i].items[j].labelData.text != string.Empty)) {
								text = Boo.Lang.Runtime.RuntimeServices.op_Addition(text, data[contentIndex].rows[i].items[j].labelData.text);
								text = Boo.Lang.Runtime.RuntimeServices.op_Addition(text, ". ");
							}
						}
					}
				}
			}
		}

		// replace /n with spaces, cause there's no need to break the text into paragraph for narrating it through a text to speech system
		text = text.Replace("\n", " ");

		return text;
	}
	
	public override void Main() {
	}
}
