namespace CompilerGenerated
{
	/// <summary>
	/// The Boo callable type of a worker that runs on one slice of a job; ads adapts it to a
	/// ParameterizedThreadStart.
	/// </summary>
	public delegate void adr(ThreadData data);
}
