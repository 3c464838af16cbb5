using System;

/// <summary>
/// Runs a piece of code and remembers whether it threw: Try returns the code's result, or null
/// when it threw, in which case happened is set.
/// </summary>
public class ERR
{
	public bool happened;

	public virtual object Try(Func<object> action)
	{
		try
		{
			return action();
		}
		catch (Exception)
		{
			happened = true;
			return null;
		}
	}
}
