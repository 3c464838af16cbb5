/*
 * Tracks one question's index, pass or fail status and age, and keeps a readable name built from
 * them.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class LogicQuestionData {
	[HideInInspector]
	public string name;
	public int index;
	public bool passed;
	public bool failed=false;
	public int age;
	
	public LogicQuestionData (int _index)
	{
		index = _index;
		UpdateName();
	}
	
	public virtual void Renew ()
	{
		passed = false;
		failed = false;
		age = 0;
		UpdateName();
		name = RuntimeServices.op_Addition(name, " *renewed*");
	}
	
	/// <summary>
	/// Builds the label from the padded index, status and age: index 7, passed, age 3 gives "07 [*]
	/// (3)", and index 12, failed, age 0 gives "12 [x] (0)". Passed wins over failed, and _ means
	/// neither.
	/// </summary>
	public virtual void UpdateName ()
	{
		name = String.Empty;
		if (index < 10) {
			name = RuntimeServices.op_Addition(name, "0");
		}
		name = RuntimeServices.op_Addition(name, RuntimeServices.op_Addition(index, " ["));
		if (passed) {
			name = RuntimeServices.op_Addition(name, "*");
		}
		else {
			if (failed) {
				name = RuntimeServices.op_Addition(name, "x");
			}
			else {
				name = RuntimeServices.op_Addition(name, "_");
			}
		}
		name = RuntimeServices.op_Addition(name, RuntimeServices.op_Addition(RuntimeServices.op_Addition("] (", age), ")"));
	}
}
