/*
 * Serializable settings for one receiver object: whether it receives after the scene has started,
 * and how messages are sent to it.
 */
using UnityEngine;
using System;

[Serializable]
public class EventReceiverStruct 
{
    public GameObject receiver;
    public bool receiveAfterSceneStarted = true;
    public MessageSendingMethod sendingMethod = MessageSendingMethod.Send;
}
