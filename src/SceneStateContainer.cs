/*
 * A MonoBehaviour, also run in edit mode, that holds a SceneStateManager reference and serialized
 * container data; its lifecycle, save, load and serialize methods are empty virtual hooks.
 */
using UnityEngine;
using System;
using System.Runtime.Remoting;
using Boo.Lang;
using LitJson;

[System.Serializable]
[ExecuteInEditMode]
public class SceneStateContainer : MonoBehaviour
{
	

		
 		public SceneStateManager sceneStateManager;
		public SerializableSceneStateContainer serializedData;
				
		public virtual void  Start ()
		{
		}
		
		public virtual void  Update ()
		{
		}
		
		public virtual void  SaveState (String name)
		{
		}
		
		public virtual void  LoadState (String name)
		{
		}
		
		public virtual void  SerializeObject ()
		{
		}
		
		public virtual void  Main ()
		{
		}
		
}
