#pragma warning disable 1591, 0109, 0219, 0162, 0168, 0169
#region Runtime library
namespace CompilerGenerated
{
/// <summary>
/// Wraps an adr so it can serve as a ParameterizedThreadStart.
/// </summary>
[global::System.Serializable()]
internal sealed class ads
{
    private adr callable;
    
    public ads(adr from)
    {
        this.callable = from;
    }
    
    public void Invoke(object message)
    {
        // An argument that is not a ThreadData makes this cast throw.
        this.callable(((ThreadData)(message)));
    }
    
    public static global::System.Threading.ParameterizedThreadStart Adapt(adr from)
    {
        return new global::System.Threading.ParameterizedThreadStart(new ads(from).Invoke);
    }
}
}
#endregion
