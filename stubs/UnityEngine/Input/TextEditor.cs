// Stand-in for the engine's TextEditor (the text of a field, its selection, and the clipboard kept in memory).
namespace UnityEngine
{
	/// <summary>Edits a text: its selection, copied to the clipboard (GUIUtility.systemCopyBuffer).</summary>
	public class TextEditor
	{
		private GUIContent value = new GUIContent();
		private int cursorIndex;
		private int selectIndex;

		public GUIContent content
		{
			get { return value; }
			set { this.value = value ?? new GUIContent(); }
		}

		public void SelectAll()
		{
			selectIndex = 0;
			cursorIndex = value.text.Length;
		}

		/// <summary>Puts the selected text on the clipboard.</summary>
		public void Copy()
		{
			if (cursorIndex != selectIndex)
			{
				int start = System.Math.Min(cursorIndex, selectIndex);
				int end = System.Math.Min(System.Math.Max(cursorIndex, selectIndex), value.text.Length);
				GUIUtility.systemCopyBuffer = value.text.Substring(start, end - start);
			}
		}
	}
}
