using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Boo.Lang;

/// <summary>
/// An on/off option switch that reports to subscribers. It follows the uGUI Toggle on its object:
/// when the user switches it, each subscriber is called with (bool status, AppToggle toggle).
/// initialStatus is the state it shows when set up, and setting it reports nothing.
/// </summary>
[Serializable]
public class AppToggle : MonoBehaviour
{
	[SerializeField]
	private bool _initialStatus;
	private bool status;
	private Toggle toggle;
	private System.Collections.Generic.List<ICallable> subscribers = new System.Collections.Generic.List<ICallable>();

	public bool initialStatus
	{
		get { return _initialStatus; }
		set
		{
			_initialStatus = value;
			status = value;
			if (toggle != null)
				toggle.isOn = value;
		}
	}

	public virtual void Awake()
	{
		status = _initialStatus;
		toggle = GetComponent<Toggle>();
		if (toggle != null)
		{
			toggle.isOn = status;
			toggle.onValueChanged.AddListener(OnToggleChanged);
		}
	}

	public virtual void Subscribe(ICallable callback)
	{
		if (callback != null)
			subscribers.Add(callback);
	}

	/// <summary>
	/// Only a real change is reported, so setting the state from code does not call back.
	/// </summary>
	void OnToggleChanged(bool value)
	{
		if (value == status)
			return;
		status = value;
		foreach (ICallable callback in subscribers.ToArray())
			callback.Call(new object[] { status, this });
	}
}
