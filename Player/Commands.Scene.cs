namespace Player
{
	/// <summary>The scene commands: frames, send, add, set, tree. Placeholder: the core part fills it.</summary>
	public partial class Commands
	{
		private void Frames(string arg) { }
		private void Send(string arg) { }
		private void Add(string arg) { }
		private void Set(string arg) { }
		private void Tree() { }
	}
}
