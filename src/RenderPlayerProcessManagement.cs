using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class RenderPlayerProcessManagement : MonoBehaviour
{
	public virtual void Awake()
	{
		// When not running in telriLia, kills other processes with this executable's name unless
		// telriLia started them, so one standalone copy is left.
		if( !RenderPlayerUtils.IsRunningInTelrilia() )
		{
			System.Diagnostics.Process thisProcess = System.Diagnostics.Process.GetCurrentProcess();
			var SearchForName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
			
			// A copy started by telriLia kills nothing.
			if( !IsParentProcessTelrilia( thisProcess ) )
			{
				foreach (var proc in System.Diagnostics.Process.GetProcesses())
				{
					try
					{
						if( proc != null )
						{
							if( !proc.HasExited )
							{
								if( proc.ProcessName == SearchForName && proc.Id != thisProcess.Id && !IsParentProcessTelrilia( proc ) )
									proc.Kill();
							}
						}
					}
					catch( InvalidOperationException ioex )
					{
						//Gondolom már kilépett közben.
					}
				}
			}
		}
	}
	
	/// <summary>
	/// True only when the parent is alive and named exactly "telriLia"; any failure reading it
	/// gives false.
	/// </summary>
	public virtual bool IsParentProcessTelrilia( System.Diagnostics.Process p )
	{
		if( p != null )
		{
			if( !p.HasExited )
			{
				var pp = ProcessExtensions.ProcessExtensions.ParentProcess( p );
				if( pp != null )
				{
					try
					{
						if( !pp.HasExited )
						{
							if( pp.ProcessName == "telriLia" )
								return true;
						}
					}
					catch( InvalidOperationException ioex )
					{
					}
				}
			}
		}
		
		return false;
	}
}
