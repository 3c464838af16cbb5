/*
 * Pairs cameras with parent transforms whose child colliders GetCameraColliders gathers into a
 * private cache. The other methods act only on that cache, so GetCameraColliders has to run first.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class CameraMovementManagerCameraColliderStruct {
    [HideInInspector]public string name;
    public kCameraControl[] cameras = new kCameraControl[0];
    public Transform[] fieldColliderParents = new Transform[0];
    Collider[] colliders = new Collider[0];

    public virtual void GetCameraColliders(){
        int i;
        int j;

        colliders = new Collider[0];

        for( i = 0;i < fieldColliderParents.Length;i++ ){
            // GetComponentsInChildren also returns colliders on the parent itself, and each
            // collected collider is disabled at once.
            Component[] foundColliders = fieldColliderParents[ i ].GetComponentsInChildren( typeof( Collider) );
            for( j = 0;j < foundColliders.Length; j++ ){
                colliders = RuntimeServices.AddArrays(typeof(Collider) ,colliders, new Collider[]{foundColliders[j] as Collider } ) as Collider[];
                (foundColliders[j] as Collider).enabled = false;
            }
        }
    }

    public virtual void SetCollidersActive( bool active ){
        int i;
        for( i = 0;i < colliders.Length;i++ ){
            // Enables or disables every cached collider.
            colliders[i].enabled = active;
        }
    }

    public virtual bool IsCameraCollider( Collider collider ){
        int i;
        for( i = 0;i < colliders.Length;i++ ){
            if( colliders[i] == collider ){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves the GameObject of each cached collider to the given layer.
    /// </summary>
    public virtual void UseColliderFreeLayer( int colliderFreeLayer ){
        int i;
        for( i = 0;i < colliders.Length;i++ ){
            colliders[ i ].gameObject.layer = colliderFreeLayer;
        }
    }
}
