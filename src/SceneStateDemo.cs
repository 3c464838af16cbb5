/*
 * Drives a SceneStateManager from two inspector checkboxes. setState captures the scene into
 * stateJson by wrapping the manager's JSON in braces. applyState parses stateJson and has the
 * manager load and apply it. Update clears each checkbox after running its action.
 */
using UnityEngine;
using System;
using System.Runtime.Remoting;
using Boo.Lang;
using LitJson;

/// <summary>
/// Scene state demo.
/// </summary>
[System.Serializable]
public class SceneStateDemo : MonoBehaviour
{
		
		public bool setState;
		public bool applyState;
		[TextAreaAttribute(20, 30)]
		public String stateJson;
		public SceneStateManager sceneStateManager;
				
		public SceneStateDemo()
		{
				stateJson = String.Empty;
		}
		
		public virtual void  Start ()
		{
		}
		
		public virtual void  UpdateReferences ()
		{
				// A new child GameObject holding a fresh manager is created only when none is
				// assigned.
				if(sceneStateManager == null)
				{
						GameObject gameObject = new GameObject("sceneStateManager");
						gameObject.transform.parent = transform;
						sceneStateManager = (SceneStateManager)gameObject.AddComponent(typeof(SceneStateManager));		
				}	
		}
		
		public virtual void  SetState ()
		{		
				UpdateReferences();
				sceneStateManager.SetState();
				stateJson = "{" + sceneStateManager.GetJson() + "}";
		}
		
		public virtual void  ApplyState (String stateJson)
		{
				ApplyState(JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(stateJson)));
		}
		
		/// <summary>
		/// The JSON is loaded into the manager before ApplyState runs. This overload skips
		/// UpdateReferences, so a manager must already be assigned.
		/// </summary>
		public virtual void  ApplyState (JsonData stateJson)
		{					
				sceneStateManager.SetJson(stateJson);
				sceneStateManager.ApplyState();
		}
		
		public virtual void  ApplyState ()
		{
				UpdateReferences();
				ApplyState(stateJson);
		}
						
		public virtual void  Update ()
		{
				if(setState)
				{
						SetState();
						setState = false;
				}
				if(applyState)
				{
						ApplyState();
						applyState = false;
				}
		}
		
}
