using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Asset")]
public class kAsset : MonoBehaviour
{			
	// Did the asset initialized itself succesfully?
	[HideInInspector]
	public bool initialized;
	[HideInInspector]
	public bool initializationStarted;
	[HideInInspector]
	public float initializationProgress;
	
	public virtual string GetClassName ()
	{
		// Gives the runtime type name, including that of subclasses.
		return string.Empty + GetType();
	}

	public virtual string GetGameObjectName ()
	{
		return gameObject.name;
	}

	public virtual void SetEnabled (bool _enabled)
	{
		enabled = _enabled;
	}

	public virtual void Initialize ()
	{
		initializationStarted = true;
	}

	public virtual bool IsInitialized ()
	{
		return initialized;
	}
	
	public virtual float GetInitializationProgress ()
	{
		return initializationProgress;
	}

	/// <summary>
	/// True between Initialize and EndInitialization. Subclasses must call EndInitialization, or
	/// IsInitialized stays false.
	/// </summary>
	public virtual bool InitializingInProgress ()
	{
		return initializationStarted && !initialized;
	}	
	
	protected virtual void EndInitialization ()
	{
		initialized = true;
	}
}
