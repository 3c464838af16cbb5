/*
 * Serializable undo record that pairs the game objects involved with the drawing event applied to
 * them.
 */
using System;
using UnityEngine;

[System.SerializableAttribute]
public class DrawToolUndoStackEntity
{
    public GameObject[] registeredObjects;
    public DrawToolDrawingEventType registeredEvent;
    
    public DrawToolUndoStackEntity(GameObject[] o, DrawToolDrawingEventType e){
    	registeredObjects = o;
    	registeredEvent = e;
    }
    
}
