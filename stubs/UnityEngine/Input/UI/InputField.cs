// Stand-in for the engine's UI InputField (text kept, typed text taken while focused, listeners invoked; nothing is rendered).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A single-line text field of the UI: a click focuses it; while focused it takes the frame's typed text (Input.inputString); Return ends the edit.</summary>
	public class InputField : Selectable, IPointerClickHandler
	{
		public enum ContentType
		{
			Standard = 0,
			Autocorrected = 1,
			IntegerNumber = 2,
			DecimalNumber = 3,
			Alphanumeric = 4,
			Name = 5,
			EmailAddress = 6,
			Password = 7,
			Pin = 8,
			Custom = 9
		}

		public enum InputType
		{
			Standard = 0,
			AutoCorrect = 1,
			Password = 2
		}

		/// <summary>The event of an edit, with the new text.</summary>
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		/// <summary>The event of the end of an edit, with the text.</summary>
		public class SubmitEvent : UnityEvent<string>
		{
		}

		private string content = string.Empty;
		private ContentType kind;
		private Text textShown;
		private bool focused;

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public InputType inputType { get; set; }

		/// <summary>The shown text follows the field's text (masked with '*' for passwords).</summary>
		public Text textComponent
		{
			get { return textShown; }
			set
			{
				textShown = value;
				Show();
			}
		}

		/// <summary>Setting the content type sets the input type it implies.</summary>
		public ContentType contentType
		{
			get { return kind; }
			set
			{
				kind = value;
				if (value != ContentType.Custom)
				{
					inputType = value == ContentType.Password || value == ContentType.Pin ? InputType.Password : (value == ContentType.Autocorrected ? InputType.AutoCorrect : InputType.Standard);
				}
				Show();
			}
		}

		/// <summary>The text; a change calls onValueChanged.</summary>
		public string text
		{
			get { return content; }
			set
			{
				value = (value ?? string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
				if (value == content)
				{
					return;
				}
				content = value;
				Show();
				onValueChanged.Invoke(content);
			}
		}

		/// <summary>Puts the caret at the end of the text: typed text always goes at the end here, so it is there already.</summary>
		public void MoveTextEnd(bool shift)
		{
		}

		public void ActivateInputField()
		{
			if (IsActive() && IsInteractable())
			{
				focused = true;
				Select();
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				ActivateInputField();
			}
		}

		/// <summary>While focused, takes the characters typed this frame (Backspace deletes, Return ends the edit and calls onEndEdit).</summary>
		protected virtual void LateUpdate()
		{
			string typed = Input.inputString;
			if (!focused || typed.Length == 0)
			{
				return;
			}
			string result = content;
			foreach (char c in typed)
			{
				if (c == '\b')
				{
					result = result.Length > 0 ? result.Substring(0, result.Length - 1) : result;
				}
				else if (c == '\n' || c == '\r')
				{
					text = result;
					focused = false;
					onEndEdit.Invoke(content);
					return;
				}
				else if (Accepts(c, result))
				{
					result += c;
				}
			}
			text = result;
		}

		private bool Accepts(char c, string before)
		{
			switch (kind)
			{
				case ContentType.IntegerNumber:
					return char.IsDigit(c) || (c == '-' && before.Length == 0);
				case ContentType.Pin:
					return char.IsDigit(c);
				case ContentType.DecimalNumber:
					return char.IsDigit(c) || (c == '-' && before.Length == 0) || (c == '.' && before.IndexOf('.') < 0);
				case ContentType.Alphanumeric:
					return char.IsLetterOrDigit(c);
				default:
					return !char.IsControl(c);
			}
		}

		private void Show()
		{
			if (textShown != null)
			{
				textShown.text = inputType == InputType.Password ? new string('*', content.Length) : content;
			}
		}
	}
}
