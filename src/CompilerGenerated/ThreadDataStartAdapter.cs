/*
 * Lets a method that takes a ThreadData start a thread: Adapt wraps it in an instance whose
 * Invoke, as the ParameterizedThreadStart target, casts the thread's object argument back to
 * ThreadData and calls the method.
 */
#pragma warning disable 1591, 0109, 0219, 0162, 0168, 0169
#region Runtime library
namespace CompilerGenerated
{
/// <summary>
/// Wraps a ThreadData worker so it can serve as a ParameterizedThreadStart.
/// </summary>
[global::System.Serializable()]
internal sealed class ThreadDataStartAdapter
{
    private System.Action<ThreadData> callable;
    
    public ThreadDataStartAdapter(System.Action<ThreadData> from)
    {
        this.callable = from;
    }
    
    public void Invoke(object message)
    {
        // A non-null argument of any other type makes this cast throw.
        this.callable(((ThreadData)(message)));
    }
    
    public static global::System.Threading.ParameterizedThreadStart Adapt(System.Action<ThreadData> from)
    {
        return new global::System.Threading.ParameterizedThreadStart(new ThreadDataStartAdapter(from).Invoke);
    }
}
}
#endregion
