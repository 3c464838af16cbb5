/*
 * Wires the scene's AR component at startup and logs tracking events. Awake logs an error if the
 * key still holds the placeholder box title, initializes the component anyway, then subscribes
 * logging handlers to every camera's found, lost and text events and every image tracker's load
 * and unload events. Received text sets a request flag, and OnGUI turns it into a two-second
 * coroutine that draws the text in a box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
namespace EasyAR
{
    /// <summary>
    /// Is Easy behaviou.
    /// </summary>
    public class ARIsEasyBehaviour : MonoBehaviour
    {
        private const string title = "Please enter KEY first!";
        private const string boxtitle = "===PLEASE ENTER YOUR KEY HERE===";
        private const string keyMessage = "Steps to create the key for this sample:\n" +
                                    "  1. login www.easyar.com\n" +
                                    "  2. create app with\n" +
                                    "      Name: HelloARQRCode (Unity)\n" +
                                    "      Bundle ID: cn.easyar.samples.unity.helloarqrcode\n" +
                                    "  3. find the created item in the list and show key\n" +
                                    "  4. replace all text in TextArea with your key";
 
        /// <summary>
        /// One-shot request set by OnTextMessage and consumed by the next OnGUI call.
        /// </summary>
        private bool startShowMessage = false;
        /// <summary>
        /// True for the two seconds while the box is drawn, and it blocks a new coroutine from
        /// starting.
        /// </summary>
        private bool isShowing = false;
        private string textMessage = "";
 
 
        private void Awake()
        {
            var easyarObj =FindObjectOfType<EasyARBehaviour>();
            if (easyarObj.Key.Contains(boxtitle))
            {
                Debug.LogError(title + " " + keyMessage);
            }
            easyarObj.Initialize();
 
            foreach (var b in ARBuilder.Instance.ARCameraBehaviours)
            {
                b.TargetFound += OnTargetFound;
                b.TargetLost += OnTargetLost;
                b.TextMessage += OnTextMessage;
            }
            foreach (var b in ARBuilder.Instance.ImageTrackerBehaviours)
            {
                b.TargetLoad += OnTargetLoad;
                b.TargetUnload += OnTargetUnload;
            }
        }
 
        private void OnTargetFound(ARCameraBaseBehaviour arcameraBehaviour, TargetAbstractBehaviour targetBehaviour, Target target)
        {
            Debug.Log(" Found: " + target.Id + "");
        }
 
        private void OnTargetLost(ARCameraBaseBehaviour arcameraBehaviour, TargetAbstractBehaviour targetBehaviour, Target target)
        {
            Debug.Log(" Lost: " + target.Id + "");
        }
 
        private void OnTargetLoad(ImageTrackerBaseBehaviour trackerBehaviour, ImageTargetBaseBehaviour targetBehaviour, Target target, bool status)
        {
            Debug.Log(" Load target (" + status + "): " + target.Id + " (" + target.Name + ")  -> " + trackerBehaviour);
        }
 
        private void OnTargetUnload(ImageTrackerBaseBehaviour trackerBehaviour, ImageTargetBaseBehaviour targetBehaviour, Target target, bool status)
        {
            Debug.Log(" Unload target (" + status + "): " + target.Id + " (" + target.Name + ")  -> " + trackerBehaviour);
        }
 
        private void OnTextMessage(ARCameraBaseBehaviour arcameraBehaviour, string text)
        {
            // Overwriting this while a box is up changes the shown text at once, but the
            // two-second timer is not extended.
            textMessage = text;
            startShowMessage = true;
            Debug.Log("got text: " + text);
        }
 
        IEnumerator ShowMessage()
        {
            isShowing = true;
            yield return new WaitForSeconds(2);
            isShowing = false;
        }
 
        void OnGUI()
        {
            if (startShowMessage)
            {
                if (!isShowing)
                {
                    StartCoroutine(ShowMessage());
                }
                // Cleared even when a box is already showing, so a message that arrives during
                // display does not queue another one.
                startShowMessage = false;
            }
            if (isShowing)
            {
                // The box has a 10-pixel margin on each side and is 30 pixels high, with its top
                // edge at half the screen height; on a 1080-wide screen it is 1060 wide.
                GUI.Box(new Rect(10, Screen.height / 2, Screen.width - 20, 30), textMessage);
            }
        }
    }
}
