namespace Player
{
	/// <summary>The input commands: mouse, click, key, type, gui. Placeholder: the input part fills it.</summary>
	public partial class Commands
	{
		private void Mouse(string arg) { }
		private void Click(string arg) { }
		private void Key(string arg) { }
		private void TypeText(string arg) { }
		private void Gui() { }
	}
}
