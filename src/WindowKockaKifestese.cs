/*
 * Draws a colour-picking quiz screen: a centred palette of brush swatches, five per row, above the
 * quiz question. Clicking a swatch sets colorIndex. The window height is computed once from the
 * laid-out content, and the window shows no footer and takes its title without question numbering.
 */
using UnityEngine;

[System.Serializable]
public class BrushColor
{
	public string caption;
	public Color color;
	public Texture2D texture;
	
	public BrushColor() {
		caption = string.Empty;
	}
}

[System.Serializable]
public class WindowKockaKifestese : WindowQuiz
{
	public int border = 5;
	
	public int colorIndex = 0;
	public int index = 0;
	
	public int verticalGap = 8;
	public int horizontalGap = 8;
	
	public Texture2D borderTexture;
	public Texture2D brushTexture;
	public BrushColor[] brushColors = new BrushColor[0];
	
	protected override void ContentQuiz(Rect rect, bool isRTL,  Event @event) {
		GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
		int questionWidth = (int) (rect.width - border * 2);
		
		int brushSize = (int) (22 * kGlobals.skinSize);
		int lineSize = 5;
		
		float colorOffsetX = brushSize + horizontalGap * kGlobals.skinSize;
		// Centres a row of five swatches, whose width is five steps of brush plus gap minus one
		// trailing gap. With skinSize 1 and a 300-wide rect the row is (22 + 8) × 5 − 8 = 142
		// wide, giving an offset of 79.
		int palleteOffsetX = (int) ((rect.width - ((brushSize + horizontalGap * kGlobals.skinSize) * lineSize - horizontalGap * kGlobals.skinSize)) * 0.5f);
		float colorOffsetY = brushSize + verticalGap * kGlobals.skinSize;
		int palleteOffsetY = (int) (verticalGap * kGlobals.skinSize);
		
		int x = palleteOffsetX;
		int y = palleteOffsetY;
		
		// RTL
		if(!questionUpdated) {
			// The right-to-left conversion runs once, using the question width, and UpdateHeight
			// is called after it.
			if(isRTL) {
				question = kConverter.TextToRTL(rawQuestion, questionWidth, questionStyle);
				UpdateHeight();
				questionUpdated = true;
			}
		}
		
		// color pallete
		if(colorIndex >= brushColors.Length) colorIndex = 0;
		Rect palleteRc;
		
		for(int i = 0; i < brushColors.Length; i++) {
			palleteRc = new Rect(x, y, brushSize, brushSize);
			
			if(brushColors[i].texture) GUI.DrawTexture(palleteRc, brushColors[i].texture);
			if(borderTexture) GUI.DrawTexture(palleteRc, borderTexture);
			if(i == colorIndex && brushTexture) GUI.DrawTexture(palleteRc, brushTexture);
			
			// Moves to a new row after every fifth swatch, so seven colours give rows of five and
			// two.
			if (i > 0 && (i + 1) % lineSize == 0) {
				x = palleteOffsetX;
				y = (int) (y + colorOffsetY);
			} else {
				x = (int) (x + colorOffsetX);
			}
			
			if(Event.current.type == EventType.MouseDown && palleteRc.Contains(Event.current.mousePosition)) colorIndex = i;
		}
		
		// finish a partly filled last row
		if(brushColors.Length % lineSize != 0) y = (int) (y + colorOffsetY);
		
		// question
		var fixedWidth = (int) (rect.width - border * 2);
		var fixedHeight = questionStyle.CalcHeight(new GUIContent(question), questionWidth);
		
		GUI.Label(new Rect(border, y + border, fixedWidth, fixedHeight), question, questionStyle);
		
		y = (int) (y + (fixedHeight + border * 2));
		
		// assign new height
		if(!heightUpdated) {
			// The height adds the header and footer fixed heights, the content padding, the
			// laid-out y and 4 extra pixels. It is set only while heightUpdated is false.
			var h = (int) (this.headerStyle.fixedHeight + this.footerStyle.fixedHeight + this.contentStyle.padding.top + this.contentStyle.padding.bottom + y + 4);
			SetSize(this.width, h);
			heightUpdated = true;
		}
	}
	
	// Eliminate the whole "question N/M" thing
	public override void SetWindowTitle(string _title) {
        title = _title;
		if (kService.data.IsRightToLeft()) {
			title = kConverter.TextToRTL(title);
		}
    }
	protected override void GetWindowTitle() {}
	protected override void Footer(Rect rect, bool isRTL,  Event @event) {}
}
