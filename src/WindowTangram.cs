/*
 * A quiz window that draws a question, an optional image scaled to the window width, and a footer
 * with the score and the state button. The title comes from an XML node in the language data,
 * looked up on the first content draw and dropped when the language changes. On its first pass the
 * content drawing measures its own height and resizes the window once to fit.
 */
using UnityEngine;

[System.Serializable]
public class WindowTangram : WindowQuiz
{
   public Texture2D image;

   private LogicTangram logic;
   private XMLNode logicNode;

   public override void Awake ()
   {
      base.Awake();
      // Found once at Awake, and ContentQuiz uses it to find the window's node in the language
      // data.
      this.logic = FindObjectOfType(typeof(LogicTangram)) as LogicTangram;
   }

   public override void Start ()
   {
   }

   public override void Reset ()
   {
   }

   public override void Show ()
   {
      base.Show();
   }

   public override void SetScores (
      int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures
   )
   {
      base.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion, showTextures);
   }

   public override void ClearQuestion ()
   {
      base.ClearQuestion();
   }

   public override void SetQuestion (string s)
   {
      base.SetQuestion(s);
   }

   public override void SetImage (Texture2D _image)
   {
      this.image = _image;
   }
   
   /// <summary>
   /// Takes the first parameter as the image; anything that is not a Texture2D sets it to null.
   /// </summary>
   public override void SetImage (object[] @params)
   {
      this.image = @params[0] as Texture2D;
   }

   protected override void ContentQuiz (Rect rect, bool isRTL, Event @event)
   {
      // Looked up lazily and cached until OnLanguageChanged sets it back to null.
      if (this.logic && this.logicNode == null) this.logicNode = kData.language.dataXML.children[logic.xmlChildIndex] as XMLNode;

      if (!this.textsUpdated) {
         this.GetWindowTitle();
         this.textsUpdated = true;
      }

      bool isLatinLanguage = kService.data.IsLatin();
      GUIStyle questionStyle = new GUIStyle(GUI.skin.GetStyle("Quiz Game Question Label"));
      GUIStyle answerStyle = new GUIStyle(GUI.skin.GetStyle("Quiz Game Question Label"));
      GUIStyle separatorStyle = new GUIStyle(GUI.skin.GetStyle("Quiz Game Button Separator"));

      int height = 0;
      int padding = 10;
      // The question is converted only for right-to-left text. In that case the raw question is
      // rewrapped to the content width and the height is updated once.
      if (!this.questionUpdated) {
         if (isRTL) {
            this.question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
            this.UpdateHeight();
            this.questionUpdated = true;
         }
      }

      height += questionStyle.margin.top;
      // height keeps track of the next free y position in the content: top margin, question,
      // bottom margin, then the image.
      int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(question), rect.width);
      GUI.Label(new Rect(0, height, rect.width, questionHeight), question, questionStyle);
      height += questionHeight + questionStyle.margin.bottom;

      Rect sepRect = new Rect(0, 0, rect.width, 2);
      // Keeps the image's aspect ratio: a 400×300 image in a 200-pixel-wide rect is drawn 150
      // pixels tall.
      if (image) {
         Rect imageRect = new Rect(
            0, height, rect.width, image.height * (rect.width / (float)image.width)
            );

         GUI.DrawTexture(imageRect, image);

         height = (int)(height + imageRect.height);
      }

      // Done once: header and footer heights, content padding, the measured height and 4 extra
      // pixels give the window height.
      if (!this.heightUpdated) {
         int newHeight =
            (int)(this.headerStyle.fixedHeight + this.footerStyle.fixedHeight
            + this.contentStyle.padding.top + this.contentStyle.padding.bottom
            + height + 4);
            
         this.SetSize(this.width, newHeight);
         this.heightUpdated = true;
      }
   }

   protected override void Footer (Rect rect, bool isRTL, Event @event)
   {
      GUIStyle scoreStyle = GUI.skin.GetStyle("Quiz Game Score Label");
      GUIStyle stateStyle = GUI.skin.GetStyle("Quiz State Button");
      Texture2D tex = null;

      GUILayout.BeginArea(rect);
      GUILayout.BeginHorizontal();

      // Right-to-left mirrors the left-to-right layout: the state button and separator come first,
      // and each label comes before its icon.
      if (isRTL) {
         tex = this.GetButtonTexture(this.buttonState);

         // Clicking only advances while the button is in the Next state. The button is drawn and
         // clickable in other states, but does nothing then.
         if (GUILayout.Button(new GUIContent(tex), "Quiz State Button") && this.buttonState == QuizButtonState.Next) this.DoNextClick();

         GUILayout.Box(string.Empty, "Quiz State Button Separator");

         GUILayout.BeginVertical();
         GUILayout.FlexibleSpace();
         GUILayout.BeginHorizontal();
         GUILayout.FlexibleSpace();
         // Shows a one-based position; for example, currentQuestion 0 of maxQuestion 10 shows
         // "1/10".
         GUILayout.Label(string.Empty + (this.currentQuestion + 1) + "/" + this.maxQuestion, scoreStyle);
         GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
         GUILayout.FlexibleSpace();
         GUILayout.Label(string.Empty + this.scoreCorrect, scoreStyle);
         GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
         GUILayout.FlexibleSpace();
         GUILayout.EndHorizontal();
         GUILayout.FlexibleSpace();
         GUILayout.EndVertical();
      }
      else {
         GUILayout.BeginVertical();
         GUILayout.FlexibleSpace();
         GUILayout.BeginHorizontal();
         GUILayout.FlexibleSpace();
         GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
         GUILayout.Label(string.Empty + (this.currentQuestion + 1) + "/" + this.maxQuestion, scoreStyle);
         GUILayout.FlexibleSpace();
         GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
         GUILayout.Label(string.Empty + this.scoreCorrect, scoreStyle);
         GUILayout.FlexibleSpace();
         GUILayout.EndHorizontal();
         GUILayout.FlexibleSpace();
         GUILayout.EndVertical();

         GUILayout.Box(string.Empty, "Quiz State Button Separator");

         tex = this.GetButtonTexture(this.buttonState);

         if (GUILayout.Button(new GUIContent(tex), "Quiz State Button") && this.buttonState == QuizButtonState.Next) this.DoNextClick();
      }

      GUILayout.EndHorizontal();
      GUILayout.EndArea();
   }

   protected override void GetWindowTitle ()
   {
      // Falls back to three dots when there is no node or the node has no "cim" attribute.
      this.title = kConstants.STRING_TRIPLE_DOTS; /*Triple dots*/

      if (this.logicNode != null && this.logicNode.HasAttribute("cim")) {
         // For right-to-left languages, the converter gets the type name plus the title text as
         // its second argument.
         if (k.data.IsRightToLeft()) this.title = kConverter.TextToRTL(this.logicNode.attributes["cim"], this.GetType().Name + this.logicNode.attributes["cim"]);
         else this.title = this.logicNode.attributes["cim"];
      }
   }

   public override void OnLanguageChanged (object[] @params)
   {
      base.OnLanguageChanged(@params);
      // Setting the node to null makes the next content draw look it up again in the new
      // language's data.
      this.logicNode = null;
   }
}
