// Stand-in for the UnityNativeEdit plug-in (NativeEdit.NativeEditBox): no native text box on this platform, so the text lives in the component and the InputField beside it.
using UnityEngine;
using UnityEngine.UI;

namespace NativeEdit
{
	/// <summary>
	/// Sits on an InputField's object and mirrors it with the platform's native text box. Here there is
	/// none: the component keeps the native box's text itself.
	/// </summary>
	public class NativeEditBox : MonoBehaviour
	{
		/// <summary>The placeholder the native box shows while empty.</summary>
		public string placeholder;

		private string nativeText = string.Empty;

		/// <summary>
		/// Sets the native box's text, and the InputField's, as the plug-in does where the InputField is
		/// the box the user sees.
		/// </summary>
		public void SetTextNative(string text)
		{
			nativeText = text ?? string.Empty;
			InputField field = GetComponent<InputField>();
			if (field != null)
			{
				field.text = nativeText;
			}
		}

		/// <summary>
		/// Copies the native box's text into the InputField.
		/// </summary>
		public void SetInputTextFromNative()
		{
			InputField field = GetComponent<InputField>();
			if (field != null)
			{
				field.text = nativeText;
			}
		}
	}
}
