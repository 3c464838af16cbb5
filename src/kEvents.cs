/*
 * Raises named Unity messages for application events and sends each one either to a single target
 * GameObject with its children, or, when no target is given, to the service object, the camera and
 * window GameObjects and a list of registered receivers. Most Do* methods build a positional
 * payload array, choose the route from whether a target was given, and then pass the same name and
 * array to LogEvent; the overloads without a target forward null. The receivers array is the
 * shared state: AddToReceivers grows or updates it, SendMsgToReceivers reads it, and
 * kGlobals.sceneStarted gates entries that carry the after-start flag. Depending on
 * k.service.telriLiaCommunicationMode, some events also produce script text for ExternalEval or
 * add an entry to the JSON inspector, with each Add*Function call made before SendMsgToTelriLia.
 * Button, icon, menu item and setting events also raise a second message whose name is built from
 * the item's id.
 */
using System;
using System.Linq;

/// <summary>
/// Event hub component. Every event is a Unity message named "On…" that carries an object[]
/// payload, and nearly every payload ends in a null slot. Each event has an overload with a target
/// GameObject, which limits delivery to that object and its children. The overload without a target
/// fans out to the service, the cameras and windows, and the registered receivers.
/// </summary>
[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/System/Events")]
public class kEvents : kAsset {
    /// <summary>
    /// When set, every logged event writes a debug line (see LogEvent). A few events, such as the
    /// JSON message and the log-change event, are never logged.
    /// </summary>
    public bool logEvents;
    /// <summary>
    /// Listener registrations, at most one per GameObject (see AddToReceivers). It starts empty and
    /// never null after construction.
    /// </summary>
    public EventReceiverStruct[] receivers;

    /// <summary>
    /// Starting with an empty array instead of null lets SendMsgToReceivers, GetReceiverIndex and
    /// IsObjectReceiver read receivers.Length without a null check. AddToReceivers then grows it
    /// one element at a time.
    /// </summary>
    public kEvents() {
        receivers = new EventReceiverStruct[0];
    }

    /// <summary>
    /// Unity's bool conversion on toObject filters out null and destroyed targets, so a stale
    /// reference delivers nothing and does not throw. DontRequireReceiver suppresses the error when
    /// no component defines the method. The whole array is passed as one argument, so a handler
    /// takes a single parameter that receives the object[] and reads its slots by position.
    /// </summary>
    public override void SendMsg(UnityEngine.GameObject toObject, string methodName, object[] @params) {
        if (toObject)
            toObject.SendMessage(methodName, @params, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Same as SendMsg, but children of toObject are also called.
    /// </summary>
    public override void BroadcastMsg(UnityEngine.GameObject toObject, string methodName, object[] @params) {
        // Every targeted Do* method uses this, so a targeted event reaches the whole hierarchy
        // under the target, not only the target itself. A null or destroyed target is skipped
        // through the same bool test as in SendMsg.
        if (toObject)
            toObject.BroadcastMessage(methodName, @params, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Does nothing until kService.self exists, so events raised before the service is set up never
    /// reach it.
    /// </summary>
    public override void BroadcastMsgToService(string methodName, object[] @params) {
        // The service object is reached by a broadcast, so components on its children also receive
        // every untargeted event. kService.self is tested through Unity's bool conversion, which
        // also treats a destroyed service as absent.
        if (typeof(kService) != null && kService.self)
            BroadcastMsg(kService.self.gameObject, methodName, @params);
    }

    /// <summary>
    /// Sends once to each distinct camera GameObject, then once to each distinct window GameObject.
    /// Several cameras or windows on one GameObject still get a single delivery. Null or destroyed
    /// components are skipped through Unity's bool conversion.
    /// </summary>
    public override void SendMsgToAttachedObjects(string methodName, object[] @params) {
        // Holds the GameObjects already sent to, so a second camera on the same object is skipped.
        // Example: cameras A and B on object X and camera C on object Y give one message to X,
        // then one to Y, and the list ends as { X, Y }. Each addition copies the array through
        // Concat and ToArray, and Contains scans it linearly.
        UnityEngine.GameObject[] attachedObjects = new UnityEngine.GameObject[0];

        // Cameras are visited in the order cameraManager.cameras yields them, which fixes the
        // delivery order among camera objects. Delivery uses SendMessage, so only components on
        // the camera's own GameObject receive, not its children, unlike the broadcast used for the
        // service and for targeted events.
        foreach (kCameraControl camera in kService.cameraManager.cameras)
            if (camera && camera.gameObject && !attachedObjects.Contains(camera.gameObject)) {
                camera.gameObject.SendMessage(methodName, @params, UnityEngine.SendMessageOptions.DontRequireReceiver);
                // The object is recorded only after its send, and this record is what the Contains
                // test consults for every later camera in the loop.
                attachedObjects = attachedObjects.Concat(new UnityEngine.GameObject[ ] { camera.gameObject }).ToArray();
            }

        // Windows are tracked separately from cameras. A GameObject that holds both a camera and a
        // window therefore gets the message twice.
        UnityEngine.GameObject[] GUIObjects = new UnityEngine.GameObject[0];
        // The exclusion compares exact runtime types, so kTextGameWindow and WindowExerciseExport
        // are skipped, but classes derived from them still receive.
        foreach (kCustomWindow window in kWindowManager.windows)
            if (window && window.gameObject && !GUIObjects.Contains(window.gameObject) && window.GetType() != typeof(kTextGameWindow) && window.GetType() != typeof(WindowExerciseExport)) {
                // Windows also get SendMessage, so only the window GameObject's own components
                // receive. Because the exclusion test runs per window, a GameObject that holds an
                // excluded window and another window can still receive through the other window.
                window.gameObject.SendMessage(methodName, @params, UnityEngine.SendMessageOptions.DontRequireReceiver);
                GUIObjects = GUIObjects.Concat(new UnityEngine.GameObject[ ] { window.gameObject }).ToArray();
            }
    }

    /// <summary>
    /// Delivers to registered receivers in registration order and skips null entries. An entry
    /// flagged receiveAfterSceneStarted is passed over until kGlobals.sceneStarted is true; entries
    /// without the flag always receive.
    /// </summary>
    public override void SendMsgToReceivers(string methodName, object[] @params) {
        // The loop reads the receivers field on each pass. A handler that calls AddToReceivers
        // replaces the field with a longer copy, so the new entry is reached later in this same
        // pass, and an overwrite of an existing entry's flags affects the entries not yet visited.
        for (int i = 0; i < receivers.Length; i++)
            if (receivers[i] != null)
                if (kGlobals.sceneStarted || !receivers[i].receiveAfterSceneStarted) {
                    MessageSendingMethod method = receivers[i].sendingMethod;
                    // A sendingMethod other than Send or Broadcast delivers nothing to that
                    // receiver.
                    if (method == MessageSendingMethod.Send)
                        SendMsg(receivers[i].receiver, methodName, @params);
                    else if (method == MessageSendingMethod.Broadcast)
                        BroadcastMsg(receivers[i].receiver, methodName, @params);
                }
    }

    /// <summary>
    /// Keeps at most one entry per GameObject. Adding a receiver again does not append a duplicate;
    /// it overwrites that entry's sending method and scene-start flag.
    /// </summary>
    public override void AddToReceivers(UnityEngine.GameObject receiver, MessageSendingMethod sendingMethod, bool receiveAfterSceneStarted = false) {
        // The lookup goes through GetReceiverIndex, whose Unity equality lets a null argument
        // match an entry whose object has been destroyed. In that case the stale entry is updated
        // rather than a new entry appended.
        int index = GetReceiverIndex(receiver);
        // -1 is the not-found value from GetReceiverIndex; any other value is a valid index into
        // receivers at this moment.
        if (index == -1) {
            // The new entry gets all three fields set, so its receiver, flag and sending method
            // all come from this call.
            EventReceiverStruct s = new EventReceiverStruct();
            s.receiver = receiver;
            s.receiveAfterSceneStarted = receiveAfterSceneStarted;
            s.sendingMethod = sendingMethod;
            // The array is rebuilt on each new receiver, so a copy taken before this call does not
            // include the new entry.
            receivers = receivers.Concat(new EventReceiverStruct[ ] { s }).ToArray();
        }
        else {
            // Only the sending method and the flag change; the receiver and the entry's position
            // stay as they were, so delivery order is unchanged. Example: adding X with Send, then
            // X again with Broadcast and true, leaves one entry for X with Broadcast and
            // receiveAfterSceneStarted true.
            receivers[index].sendingMethod = sendingMethod;
            receivers[index].receiveAfterSceneStarted = receiveAfterSceneStarted;
        }
    }

    /// <summary>
    /// Returns the first entry whose receiver equals the argument, or -1. Unity's equality applies,
    /// so a destroyed object compares equal to null.
    /// </summary>
    public override int GetReceiverIndex(UnityEngine.GameObject receiver) {
        // Linear search from index 0. Because AddToReceivers keeps at most one entry per object,
        // the first match is normally the only one.
        for (int i = 0; i < receivers.Length; i++)
            if (receiver == receivers[i].receiver)
                return i;

        return -1;
    }

    /// <summary>
    /// Uses the same Unity equality test as GetReceiverIndex, so the result is true exactly when
    /// GetReceiverIndex would return an index other than -1. That includes a null argument tested
    /// against an entry whose object was destroyed.
    /// </summary>
    public override bool IsObjectReceiver(UnityEngine.GameObject @object) {
        bool b = false;
        for (int i = 0; i < receivers.Length; i++)
            if (@object == receivers[i].receiver) {
                b = true;
                break;
            }

        return b;
    }

    public override void ExternalEval(string param) {
    }

    /// <summary>
    /// With a target object, only that object and its children receive the event. Without one, the
    /// service, cameras and windows, and registered receivers get it in that order. Nearly every
    /// Do* method below repeats this pattern.
    /// </summary>
    public override void DoCustomEvent(UnityEngine.GameObject toObject, string methodName, object[] @params) {
        // The name is used exactly as given, so it must match the handler method's name, including
        // any On prefix. The payload is also passed unchanged, so no trailing null slot is added
        // for the caller.
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            // The order matters for handlers that depend on each other: the service object and its
            // children run first, camera and window objects next, and registered receivers last.
            // SendMessage is synchronous, so each group finishes before the next one starts.
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        // Logging runs after delivery, so a handler that changes logEvents while handling this
        // event decides whether this same event is logged.
        LogEvent(methodName, @params);
    }

    /// <summary>
    /// Passing null selects the fan-out to service, attached objects and receivers.
    /// </summary>
    public override void DoCustomEvent(string methodName, object[] @params) { DoCustomEvent(null, methodName, @params); }

    /// <summary>
    /// The payload is a one-element array holding only null, so handlers receive an object[] of
    /// length 1 with no data in it.
    /// </summary>
    public override void DoInitStart(UnityEngine.GameObject toObject) {
        string methodName = "OnInitStart";
        object[] @params = new object[ ] { null };
        // The mode-dependent host step below sits outside this branch, so it also runs for a
        // targeted call: DoInitStart(someObject) still produces the ExternalEval script in
        // ExternalService mode.
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
        // The host page is called only when it defines OnInitStart; the typeof guard keeps a
        // missing function from raising a script error.
        if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService) ExternalEval("if (typeof OnInitStart == 'function') OnInitStart();");
        LogEvent(methodName, @params);
    }

    /// <summary>
    /// Passing null selects the fan-out route and still runs the host step in the targeted
    /// overload.
    /// </summary>
    public override void DoInitStart() { DoInitStart(null); }

    public override void DoReady(UnityEngine.GameObject toObject) {
        string methodName = "OnReady";
        object[] @params = new object[ ] { null };
        // As with init start, the mode step below runs for targeted calls too, so
        // DoReady(someObject) still adds the ready function and sends the inspector queue in
        // InternalService mode.
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
        // ExternalService notifies the host page. InternalService queues a ready call in the JSON
        // inspector and then sends the queue. Any other mode notifies neither.
        if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService) ExternalEval("if (typeof OnReady == 'function') OnReady();");
        else if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.InternalService) {
            // The function is added before SendMsgToTelriLia so that this send carries it. The
            // same add-then-send order is used for title, open-3D, web menu and full screen.
            k.telriLiaJsonInspector.AddReadyFunction();
            k.service.SendMsgToTelriLia();
        }

        LogEvent(methodName, @params);
    }

    public virtual void DoReady() { DoReady(null); }

    /// <summary>
    /// Payload positions are rect, width, height, physicalScreenChanged, then null. Handlers read
    /// the values by index, so reordering this array would break every handler. width, height and
    /// the flag are boxed and must be unboxed with their exact types.
    /// </summary>
    public override void DoScreenResize(UnityEngine.GameObject toObject, VirtualScreenRect rect, float width, float height, bool physicalScreenChanged) {
        string methodName = "OnScreenResize";
        object[] @params = new object[ ] { rect, width, height, physicalScreenChanged, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoScreenResize(VirtualScreenRect rect, float width, float height, bool physicalScreenChanged) { DoScreenResize(null, rect, width, height, physicalScreenChanged); }

    /// <summary>
    /// The old orientation is at index 0 and the new one at index 1, so a handler that needs the
    /// current orientation reads index 1. Both are boxed enum values.
    /// </summary>
    public override void DoScreenOrientationChanged(UnityEngine.GameObject toObject, UnityEngine.ScreenOrientation fromOrientation, UnityEngine.ScreenOrientation toOrientation) {
        string methodName = "OnScreenOrientationChanged";
        object[] @params = new object[ ] { fromOrientation, toOrientation, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoScreenOrientationChanged(UnityEngine.ScreenOrientation fromOrientation, UnityEngine.ScreenOrientation toOrientation) { DoScreenOrientationChanged(null, fromOrientation, toOrientation); }

    /// <summary>
    /// move is at index 0 and turn at index 1, both boxed floats. This event is logged on every
    /// call while logEvents is set; the test-mode suppression applies only to clicks and pointer
    /// moves.
    /// </summary>
    public override void DoJoystickMoveTurn(UnityEngine.GameObject toObject, float move, float turn) {
        string methodName = "OnJoystickMoveTurn";
        object[] @params = new object[ ] { move, turn, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoJoystickMoveTurn(float move, float turn) { DoJoystickMoveTurn(null, move, turn); }

    /// <summary>
    /// Only registered receivers get the JSON, and only when it is non-empty. Null or "" is dropped
    /// silently, and nothing is logged either way.
    /// </summary>
    public override void DoSendJsonMsgToTelriLia(string json) {
        // Receivers flagged receiveAfterSceneStarted miss JSON sent before kGlobals.sceneStarted
        // turns true. The message is not held for them, and the service, camera and window objects
        // never get it.
        string methodName = "OnSendJsonMsgToTelriLia";
        // A string[] stored as object[] through array covariance. Storing a non-string element in
        // it later would throw ArrayTypeMismatchException. The same applies to the other typed
        // payload arrays here.
        object[] @params = new string[ ] { json };
        // The JSON goes out as a one-element array with no trailing null, unlike most payloads, so
        // handlers find it at index 0 in an array of length 1.
        if (!string.IsNullOrEmpty(json) && json != string.Empty) SendMsgToReceivers(methodName, @params);
    }

    /// <summary>
    /// activated is boxed into the object[], so handlers unbox it with a cast to bool; casting it
    /// to another type throws InvalidCastException.
    /// </summary>
    public override void DoSetAnaglyph(UnityEngine.GameObject toObject, bool activated) {
        string methodName = "OnSetAnaglyph";
        object[] @params = new object[ ] { activated, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSetAnaglyph(bool activated) { DoSetAnaglyph(null, activated); }

    /// <summary>
    /// Same shape as the anaglyph event, a boxed flag at index 0 and null at index 1; only the
    /// message name tells the two apart.
    /// </summary>
    public override void DoSetDemo(UnityEngine.GameObject toObject, bool activated) {
        string methodName = "OnSetDemo";
        object[] @params = new object[ ] { activated, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSetDemo(bool activated) { DoSetDemo(null, activated); }

    /// <summary>
    /// The string[] payload has three slots with the last one null. Either string may also be null,
    /// which the string array accepts.
    /// </summary>
    public override void DoLogChanged(UnityEngine.GameObject toObject, string logString, string stackTraceString) {
        string methodName = "OnLogChanged";
        // The log-change event is never logged itself, which keeps it from feeding on its own log
        // output.
        object[] @params = new string[ ] { logString, stackTraceString, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
    }

    public override void DoLogChanged(string logString, string stackTraceString) { DoLogChanged(null, logString, stackTraceString); }

    /// <summary>
    /// Payload: from camera, to camera, change method, flying data, fading data, null. This method
    /// raises only OnBeforeCameraChange, so its order relative to OnCameraChanged depends on its
    /// callers.
    /// </summary>
    public override void DoBeforeCameraChange(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) {
        string methodName = "OnBeforeCameraChange";
        // The same six-slot layout is used for OnCameraChanged and OnCameraChange, so one handler
        // body can read all three events the same way.
        object[] @params = new object[ ] { fromCamera, toCamera, method, flyingStruct, fadingStruct, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoBeforeCameraChange(kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { DoBeforeCameraChange(null, fromCamera, toCamera, method, flyingStruct, fadingStruct); }

    /// <summary>
    /// One untargeted call here runs two complete fan-outs, and with logEvents set it writes two
    /// log lines.
    /// </summary>
    public override void DoCameraChanged(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) {
        string methodName = "OnCameraChanged";
        object[] @params = new object[ ] { fromCamera, toCamera, method, flyingStruct, fadingStruct, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        // This log line is written before the follow-up event runs, so OnCameraChanged appears in
        // the log before OnCameraChange.
        LogEvent(methodName, @params);

        // OnCameraChange always follows OnCameraChanged, with the same arguments and target.
        // Handlers of one therefore run before handlers of the other, in that fixed order.
        DoCameraChange(toObject, fromCamera, toCamera, method, flyingStruct, fadingStruct);
    }

    public override void DoCameraChanged(kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { DoCameraChanged(null, fromCamera, toCamera, method, flyingStruct, fadingStruct); }

    /// <summary>
    /// DoCameraChanged calls this method, so OnCameraChange handlers also run on every
    /// DoCameraChanged call, after the OnCameraChanged handlers, besides any direct call to this
    /// method.
    /// </summary>
    public override void DoCameraChange(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) {
        string methodName = "OnCameraChange";
        object[] @params = new object[ ] { fromCamera, toCamera, method, flyingStruct, fadingStruct, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoCameraChange(kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { DoCameraChange(null, fromCamera, toCamera, method, flyingStruct, fadingStruct); }

    /// <summary>
    /// Forwards the target unchanged, so a targeted deprecated call stays targeted.
    /// </summary>
    public override void DoCameraFaded(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) {
        // The deprecated OnCameraFaded is not raised itself. Callers get OnCameraFadedOut plus a
        // deprecation warning in the log.
        DoCameraFadedOut(toObject, fromCamera, toCamera, fadingStruct);
        // The warning is written after OnCameraFadedOut is delivered and logged, and on every
        // call, not only the first.
        RenderSharp.Debug.LogWarning(kLogMessages.WRN_DEPRECATED_EVENT_CAMERAFADED);
    }

    public override void DoCameraFaded(kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { DoCameraFaded(null, fromCamera, toCamera, fadingStruct); }

    /// <summary>
    /// Four slots: from camera, to camera, fading data, null. OnCameraFadingIn uses the same
    /// layout, so handlers for both events can read the payload the same way.
    /// </summary>
    public override void DoCameraFadedOut(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) {
        string methodName = "OnCameraFadedOut";
        object[] @params = new object[ ] { fromCamera, toCamera, fadingStruct, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoCameraFadedOut(kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { DoCameraFadedOut(null, fromCamera, toCamera, fadingStruct); }

    /// <summary>
    /// The layout matches OnCameraFadedOut; the two events differ only in name.
    /// </summary>
    public override void DoCameraFadingIn(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) {
        string methodName = "OnCameraFadingIn";
        object[] @params = new object[ ] { fromCamera, toCamera, fadingStruct, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoCameraFadingIn(kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { DoCameraFadingIn(null, fromCamera, toCamera, fadingStruct); }

    /// <summary>
    /// The payload's runtime type is kCameraControl[], so a handler can cast the received array
    /// back to kCameraControl[]. The trailing slot is a null camera.
    /// </summary>
    public override void DoSpecialCameraSwitch(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera) {
        string methodName = "OnSpecialCameraSwitch";
        object[] @params = new kCameraControl[ ] { fromCamera, toCamera, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSpecialCameraSwitch(kCameraControl fromCamera, kCameraControl toCamera) { DoSpecialCameraSwitch(null, fromCamera, toCamera); }

    /// <summary>
    /// Same layout and array type as the switch event; only the message name differs.
    /// </summary>
    public override void DoSpecialCameraMatch(UnityEngine.GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera) {
        string methodName = "OnSpecialCameraMatch";
        object[] @params = new kCameraControl[ ] { fromCamera, toCamera, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSpecialCameraMatch(kCameraControl fromCamera, kCameraControl toCamera) { DoSpecialCameraMatch(null, fromCamera, toCamera); }

    /// <summary>
    /// distance is at index 0 and relativeZoom at index 1, both boxed floats.
    /// </summary>
    public override void DoCameraZoom(UnityEngine.GameObject toObject, float distance, float relativeZoom) {
        string methodName = "OnCameraZoom";
        object[] @params = new object[ ] { distance, relativeZoom, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoCameraZoom(float distance, float relativeZoom) { DoCameraZoom(null, distance, relativeZoom); }

    /// <summary>
    /// Carries only the null slot; handlers learn nothing from the payload beyond the event's name.
    /// </summary>
    public override void DoDataLoaded(UnityEngine.GameObject toObject) {
        string methodName = "OnDataLoaded";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoDataLoaded() { DoDataLoaded(null); }

    /// <summary>
    /// Handlers receive a two-element string[]. The url is passed as given, null included, while
    /// the overloads without a message pass an empty string in place of errorMessage.
    /// </summary>
    public override void DoDataLoadError(UnityEngine.GameObject toObject, string url, string errorMessage) {
        string methodName = "OnDataLoadError";
        // Unlike the other events, this payload has no trailing null slot, so LogEvent puts no
        // comma between url and message.
        object[] @params = new string[ ] { url, errorMessage };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    /// <summary>
    /// A missing error message becomes an empty string, never null.
    /// </summary>
    public override void DoDataLoadError(UnityEngine.GameObject toObject, string url) { DoDataLoadError(toObject, url, string.Empty); }

    public override void DoDataLoadError(string url, string errorMessage) { DoDataLoadError(null, url, errorMessage); }

    /// <summary>
    /// Both defaults apply here: no target and an empty error message.
    /// </summary>
    public override void DoDataLoadError(string url) { DoDataLoadError(null, url, string.Empty); }

    /// <summary>
    /// A single null slot, so handlers tell a timeout from a load error by the message name alone.
    /// </summary>
    public override void DoDataLoadTimeout(UnityEngine.GameObject toObject) {
        string methodName = "OnDataLoadTimeout";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoDataLoadTimeout() { DoDataLoadTimeout(null); }

    /// <summary>
    /// The payload's runtime type is kAsset[], so a handler can cast it back and read the failing
    /// script at index 0.
    /// </summary>
    public override void DoFatalError(UnityEngine.GameObject toObject, kAsset script) {
        string methodName = "OnFatalError";
        object[] @params = new kAsset[ ] { script, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoFatalError(kAsset script) { DoFatalError(null, script); }

    /// <summary>
    /// Only the null slot is sent; the event itself is the whole signal.
    /// </summary>
    public override void DoRunsWithoutExternalData(UnityEngine.GameObject toObject) {
        string methodName = "OnRunsWithoutExternalData";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoRunsWithoutExternalData() { DoRunsWithoutExternalData(null); }

    /// <summary>
    /// The old language id is at index 0 and the new one at index 1, in a string[] that may contain
    /// null ids.
    /// </summary>
    public override void DoLanguageChanged(UnityEngine.GameObject toObject, string fromLanguageId, string toLanguageId) {
        string methodName = "OnLanguageChanged";
        object[] @params = new string[ ] { fromLanguageId, toLanguageId, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoLanguageChanged(string fromLanguageId, string toLanguageId) { DoLanguageChanged(null, fromLanguageId, toLanguageId); }

    /// <summary>
    /// Same layout as OnLanguageChanged under another name, so handlers for the primary language do
    /// not fire when the secondary one changes.
    /// </summary>
    public override void DoSecondaryLanguageChanged(UnityEngine.GameObject toObject, string fromLanguageId, string toLanguageId) {
        string methodName = "OnSecondaryLanguageChanged";
        object[] @params = new string[ ] { fromLanguageId, toLanguageId, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSecondaryLanguageChanged(string fromLanguageId, string toLanguageId) { DoSecondaryLanguageChanged(null, fromLanguageId, toLanguageId); }

    /// <summary>
    /// contrast is a boxed float at index 0.
    /// </summary>
    public override void DoContrastChanged(UnityEngine.GameObject toObject, float contrast) {
        string methodName = "OnContrastChanged";
        object[] @params = new object[ ] { contrast, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoContrastChanged(float contrast) { DoContrastChanged(null, contrast); }

    /// <summary>
    /// The quit notice goes only to registered receivers, not to the service or the attached
    /// objects.
    /// </summary>
    public override void DoExternalApplicationQuit(ApplicationQuitEvent @event) {
        // There is no targeted overload. The event is logged even when no receiver is registered,
        // and receivers flagged for after scene start miss it before kGlobals.sceneStarted turns
        // true.
        string methodName = "OnExternalApplicationQuit";
        object[] @params = new object[ ] { @event, null };
        SendMsgToReceivers(methodName, @params);

        LogEvent(methodName, @params);
    }

    /// <summary>
    /// Six slots: id, url, fileType, file, alreadyLoaded, null. alreadyLoaded is a boxed bool at
    /// index 4.
    /// </summary>
    public override void DoExternalLoaded(UnityEngine.GameObject toObject, string id, string url, FileType fileType, ExternalFileStruct file, bool alreadyLoaded) {
        string methodName = "OnExternalLoaded";
        object[] @params = new object[ ] { id, url, fileType, file, alreadyLoaded, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoExternalLoaded(string id, string url, FileType fileType, ExternalFileStruct file, bool alreadyLoaded) { DoExternalLoaded(null, id, url, fileType, file, alreadyLoaded); }

    /// <summary>
    /// errorMessage sits at index 3, the slot that holds the file in OnExternalLoaded, so a handler
    /// shared by both events has to check the message name before it reads that slot.
    /// </summary>
    public override void DoExternalLoadError(UnityEngine.GameObject toObject, string id, string url, FileType fileType, string errorMessage) {
        string methodName = "OnExternalLoadError";
        object[] @params = new object[ ] { id, url, fileType, errorMessage, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoExternalLoadError(string id, string url, FileType fileType, string errorMessage) { DoExternalLoadError(null, id, url, fileType, errorMessage); }

    /// <summary>
    /// Carries only id, url and file type, the first three slots it shares with the load and error
    /// events.
    /// </summary>
    public override void DoExternalLoadTimeout(UnityEngine.GameObject toObject, string id, string url, FileType fileType) {
        string methodName = "OnExternalLoadTimeout";
        object[] @params = new object[ ] { id, url, fileType, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoExternalLoadTimeout(string id, string url, FileType fileType) { DoExternalLoadTimeout(null, id, url, fileType); }

    /// <summary>
    /// textMode is a boxed enum at index 0.
    /// </summary>
    public override void DoTextModeChanged(UnityEngine.GameObject toObject, TextMode textMode) {
        string methodName = "OnTextModeChanged";
        object[] @params = new object[ ] { textMode, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoTextModeChanged(TextMode textMode) { DoTextModeChanged(null, textMode); }

    /// <summary>
    /// Clicks and double-clicks on 2D and 3D text share the layout text, region, null; only the
    /// message name and the text component's type differ.
    /// </summary>
    public override void DoText2DClick(UnityEngine.GameObject toObject, kText2D text2D, TextRegion region) {
        string methodName = "OnText2DClick";
        object[] @params = new object[ ] { text2D, region, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoText2DClick(kText2D text2D, TextRegion region) { DoText2DClick(null, text2D, region); }

    /// <summary>
    /// Same payload as the single click, so a handler tells the two apart by the message name only.
    /// </summary>
    public override void DoText2DDoubleClick(UnityEngine.GameObject toObject, kText2D text2D, TextRegion region) {
        string methodName = "OnText2DDoubleClick";
        object[] @params = new object[ ] { text2D, region, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoText2DDoubleClick(kText2D text2D, TextRegion region) { DoText2DDoubleClick(null, text2D, region); }

    /// <summary>
    /// The 3D variant puts a kText3D at index 0 where the 2D events carry a kText2D.
    /// </summary>
    public override void DoText3DClick(UnityEngine.GameObject toObject, kText3D text3D, TextRegion region) {
        string methodName = "OnText3DClick";
        object[] @params = new object[ ] { text3D, region, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoText3DClick(kText3D text3D, TextRegion region) { DoText3DClick(null, text3D, region); }

    public override void DoText3DDoubleClick(UnityEngine.GameObject toObject, kText3D text3D, TextRegion region) {
        string methodName = "OnText3DDoubleClick";
        object[] @params = new object[ ] { text3D, region, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoText3DDoubleClick(kText3D text3D, TextRegion region) { DoText3DDoubleClick(null, text3D, region); }

    /// <summary>
    /// fullScreen is a boxed bool at index 0.
    /// </summary>
    public override void DoLogoClick(UnityEngine.GameObject toObject, bool fullScreen) {
        string methodName = "OnLogoClick";
        object[] @params = new object[ ] { fullScreen, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoLogoClick(bool fullScreen) { DoLogoClick(null, fullScreen); }

    /// <summary>
    /// state is a boxed bool at index 0.
    /// </summary>
    public override void DoDrawToolPencilClick(UnityEngine.GameObject toObject, bool state) {
        string methodName = "OnDrawToolPencilClick";
        object[] @params = new object[ ] { state, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoDrawToolPencilClick(bool state) { DoDrawToolPencilClick(null, state); }

    /// <summary>
    /// relativeFontSize is a boxed float at index 0.
    /// </summary>
    public override void DoRelativeFontSizeChanged(UnityEngine.GameObject toObject, float relativeFontSize) {
        string methodName = "OnRelativeFontSizeChanged";
        object[] @params = new object[ ] { relativeFontSize, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoRelativeFontSizeChanged(float relativeFontSize) { DoRelativeFontSizeChanged(null, relativeFontSize); }

    /// <summary>
    /// Scene indices are boxed ints, the old one at index 0 and the new one at index 1.
    /// </summary>
    public override void DoSceneChanged(UnityEngine.GameObject toObject, int fromSceneIndex, int toSceneIndex) {
        string methodName = "OnSceneChanged";
        object[] @params = new object[ ] { fromSceneIndex, toSceneIndex, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSceneChanged(int fromSceneIndex, int toSceneIndex) { DoSceneChanged(null, fromSceneIndex, toSceneIndex); }

    /// <summary>
    /// level is a boxed enum at index 0.
    /// </summary>
    public override void DoPerformanceLevelChanged(UnityEngine.GameObject toObject, PerformanceLevel level) {
        string methodName = "OnPerformanceLevelChanged";
        object[] @params = new object[ ] { level, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoPerformanceLevelChanged(PerformanceLevel level) { DoPerformanceLevelChanged(null, level); }

    /// <summary>
    /// position is at index 0 and button at index 1. The logging condition works out as follows:
    /// test mode off logs; test mode on without the console logs; test mode on with showConsole set
    /// skips the log line, while delivery happens in every case.
    /// </summary>
    public override void DoClickedAnywhere(UnityEngine.GameObject toObject, ClickPosition position, ClickedButton button) {
        string methodName = "OnClickedAnywhere";
        object[] @params = new object[ ] { position, button, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        // Click logging is skipped while test mode shows its console, so frequent input does not
        // flood that console. Delivery itself is not affected.
        if (!kService.testMode.enabled || !kService.testMode.showConsole) LogEvent(methodName, @params);
    }

    public override void DoClickedAnywhere(ClickPosition position, ClickedButton button) { DoClickedAnywhere(null, position, button); }

    /// <summary>
    /// Only the null slot is sent, so handlers that need the pointer position have to read it
    /// elsewhere.
    /// </summary>
    public override void DoPointerMoved(UnityEngine.GameObject toObject) {
        string methodName = "OnPointerMoved";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        // Pointer moves follow the same logging rule as clicks.
        if (!kService.testMode.enabled || !kService.testMode.showConsole) LogEvent(methodName, @params);
    }

    public override void DoPointerMoved() { DoPointerMoved(null); }

    /// <summary>
    /// The array is a ClickPosition[] that holds null in its second slot, so ClickPosition is a
    /// reference type and position itself may also be null.
    /// </summary>
    public override void DoLongClicked(UnityEngine.GameObject toObject, ClickPosition position) {
        string methodName = "OnLongClicked";
        object[] @params = new ClickPosition[ ] { position, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoLongClicked(ClickPosition position) { DoLongClicked(null, position); }

    /// <summary>
    /// Same ClickPosition[] layout as the long click.
    /// </summary>
    public override void DoRightClicked(UnityEngine.GameObject toObject, ClickPosition position) {
        string methodName = "OnRightClicked";
        object[] @params = new ClickPosition[ ] { position, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoRightClicked(ClickPosition position) { DoRightClicked(null, position); }

    /// <summary>
    /// Same layout again; long, right and double clicks differ only in message name.
    /// </summary>
    public override void DoDoubleClicked(UnityEngine.GameObject toObject, ClickPosition position) {
        string methodName = "OnDoubleClicked";
        object[] @params = new ClickPosition[ ] { position, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoDoubleClicked(ClickPosition position) { DoDoubleClicked(null, position); }

    /// <summary>
    /// HintStruct[] payload: the hint at index 0, then null.
    /// </summary>
    public override void DoHintShow(UnityEngine.GameObject toObject, HintStruct hint) {
        string methodName = "OnHintShow";
        object[] @params = new HintStruct[ ] { hint, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoHintShow(HintStruct hint) { DoHintShow(null, hint); }

    /// <summary>
    /// Carries the same hint layout as the show event.
    /// </summary>
    public override void DoHintHide(UnityEngine.GameObject toObject, HintStruct hint) {
        string methodName = "OnHintHide";
        object[] @params = new HintStruct[ ] { hint, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoHintHide(HintStruct hint) { DoHintHide(null, hint); }

    /// <summary>
    /// ThumbnailStruct[] payload: the thumbnail at index 0, then null.
    /// </summary>
    public override void DoThumbnailShow(UnityEngine.GameObject toObject, ThumbnailStruct thumbnail) {
        string methodName = "OnThumbnailShow";
        object[] @params = new ThumbnailStruct[ ] { thumbnail, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoThumbnailShow(ThumbnailStruct thumbnail) { DoThumbnailShow(null, thumbnail); }

    /// <summary>
    /// Same layout as the thumbnail show event.
    /// </summary>
    public override void DoThumbnailHide(UnityEngine.GameObject toObject, ThumbnailStruct thumbnail) {
        string methodName = "OnThumbnailHide";
        object[] @params = new ThumbnailStruct[ ] { thumbnail, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoThumbnailHide(ThumbnailStruct thumbnail) { DoThumbnailHide(null, thumbnail); }

    /// <summary>
    /// Only the null slot is sent.
    /// </summary>
    public override void DoPopupMenuShow(UnityEngine.GameObject toObject) {
        string methodName = "OnPopupMenuShow";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoPopupMenuShow() { DoPopupMenuShow(null); }

    /// <summary>
    /// Only the null slot is sent, matching the show event.
    /// </summary>
    public override void DoPopupMenuHide(UnityEngine.GameObject toObject) {
        string methodName = "OnPopupMenuHide";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoPopupMenuHide() { DoPopupMenuHide(null); }

    /// <summary>
    /// PopupMenuItemStruct[] payload with the parent item at index 0.
    /// </summary>
    public override void DoSubmenuShow(UnityEngine.GameObject toObject, PopupMenuItemStruct parentItem) {
        string methodName = "OnSubmenuShow";
        object[] @params = new PopupMenuItemStruct[ ] { parentItem, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSubmenuShow(PopupMenuItemStruct parentItem) { DoSubmenuShow(null, parentItem); }

    /// <summary>
    /// Same layout as the submenu show event.
    /// </summary>
    public override void DoSubmenuHide(UnityEngine.GameObject toObject, PopupMenuItemStruct parentItem) {
        string methodName = "OnSubmenuHide";
        object[] @params = new PopupMenuItemStruct[ ] { parentItem, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSubmenuHide(PopupMenuItemStruct parentItem) { DoSubmenuHide(null, parentItem); }

    /// <summary>
    /// SkinStruct[] payload with the skin at index 0.
    /// </summary>
    public override void DoSkinChanged(UnityEngine.GameObject toObject, SkinStruct skin) {
        string methodName = "OnSkinChanged";
        object[] @params = new SkinStruct[ ] { skin, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSkinChanged(SkinStruct skin) { DoSkinChanged(null, skin); }

    /// <summary>
    /// id, url and skin travel in an object[], unlike the other skin events whose payload is a
    /// SkinStruct[]. A handler that casts this payload to SkinStruct[] therefore fails.
    /// </summary>
    public override void DoSkinLoaded(UnityEngine.GameObject toObject, string id, string url, SkinStruct skin) {
        string methodName = "OnSkinLoaded";
        object[] @params = new object[ ] { id, url, skin, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSkinLoaded(string id, string url, SkinStruct skin) { DoSkinLoaded(null, id, url, skin); }

    /// <summary>
    /// SkinStruct[] payload, the same layout as OnSkinChanged.
    /// </summary>
    public override void DoSkinReady(UnityEngine.GameObject toObject, SkinStruct skin) {
        string methodName = "OnSkinReady";
        object[] @params = new SkinStruct[ ] { skin, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSkinReady(SkinStruct skin) { DoSkinReady(null, skin); }

    /// <summary>
    /// All four slots are strings in a string[]. Unlike OnDataLoadError, this error payload keeps
    /// the trailing null.
    /// </summary>
    public override void DoSkinLoadError(UnityEngine.GameObject toObject, string id, string url, string errorMessage) {
        string methodName = "OnSkinLoadError";
        object[] @params = new string[ ] { id, url, errorMessage, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSkinLoadError(string id, string url, string errorMessage) { DoSkinLoadError(null, id, url, errorMessage); }

    public override void DoToolButtonClick(UnityEngine.GameObject toObject, ToolButtonStruct button) {
        string methodName = "OnToolButtonClick";
        object[] @params = new ToolButtonStruct[ ] { button, null };
        // It stays empty when button is null, and it is only read under the same button != null
        // tests that set it, so the empty name is never sent or logged.
        string actionName = string.Empty;
        // Besides the generic event, a per-button event named from the id is raised. An id of
        // "Zoom" gives "OnToolButtonZoomClick". With a null button only the generic event is sent
        // and logged.
        if (button != null) actionName = "OnToolButton" + button.id + "Click";
        // Targeted: the generic name is broadcast first, then the per-button name, both through
        // the target's whole hierarchy.
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (button != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            // Untargeted: the generic event finishes its full fan-out before the per-button event
            // starts, so every OnToolButtonClick handler runs before any per-button handler.
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (button != null) {
                BroadcastMsgToService(actionName, @params);
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        // Both names are logged with the same payload, the generic one first.
        LogEvent(methodName, @params);
        if (button != null) LogEvent(actionName, @params);
    }

    public override void DoToolButtonClick(ToolButtonStruct button) { DoToolButtonClick(null, button); }

    /// <summary>
    /// value is a boxed float at index 1, between the button and the trailing null; per-button
    /// handlers receive the same array.
    /// </summary>
    public override void DoToolButtonChange(UnityEngine.GameObject toObject, ToolButtonStruct button, float value) {
        string methodName = "OnToolButtonChange";
        object[] @params = new object[ ] { button, value, null };
        string actionName = string.Empty;
        // Per-button name for value changes. An id of "Zoom" gives "OnToolButtonZoomChange".
        if (button != null) actionName = "OnToolButton" + button.id + "Change";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (button != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (button != null) {
                BroadcastMsgToService(actionName, @params);
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (button != null) LogEvent(actionName, @params);
    }

    public override void DoToolButtonChange(ToolButtonStruct button, float value) { DoToolButtonChange(null, button, value); }

    /// <summary>
    /// lastButton is at index 1 and may be null without affecting the per-button name, which
    /// depends on button alone.
    /// </summary>
    public override void DoControlButtonClick(UnityEngine.GameObject toObject, ControlButtonStruct button, ControlButtonStruct lastButton) {
        string methodName = "OnControlButtonClick";
        object[] @params = new ControlButtonStruct[ ] { button, lastButton, null };
        string actionName = string.Empty;
        // Per-button name, as in "OnControlButtonPlayClick" for id "Play". Without a target, this
        // per-button event goes to attached objects and receivers only; the service is not called
        // with it.
        if (button != null) actionName = "OnControlButton" + button.id + "Click";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (button != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            // The generic event still reaches the service; only the per-button name leaves it out.
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (button != null) {
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (button != null) LogEvent(actionName, @params);
    }

    public override void DoControlButtonClick(ControlButtonStruct button, ControlButtonStruct lastButton) { DoControlButtonClick(null, button, lastButton); }

    /// <summary>
    /// The ControlIconStruct[] payload holds the icon and a null. The per-icon event is built and
    /// routed like the control button action.
    /// </summary>
    public override void DoControlIconClick(UnityEngine.GameObject toObject, ControlIconStruct icon) {
        string methodName = "OnControlIconClick";
        object[] @params = new ControlIconStruct[ ] { icon, null };
        string actionName = string.Empty;
        // Per-icon name built from the id, sent like the control button action: to attached
        // objects and receivers, not to the service.
        if (icon != null) actionName = "OnControlIcon" + icon.id + "Click";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (icon != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            // As with control buttons, the service gets the generic event here but not the
            // per-icon one that follows.
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (icon != null) {
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (icon != null) LogEvent(actionName, @params);
    }

    public override void DoControlIconClick(ControlIconStruct icon) { DoControlIconClick(null, icon); }

    /// <summary>
    /// region is a boxed value at index 1. Unlike control buttons and icons, the per-item event
    /// also reaches the service.
    /// </summary>
    public override void DoPopupMenuItemClick(UnityEngine.GameObject toObject, PopupMenuItemStruct item, PopupMenuItemRegion region) {
        string methodName = "OnPopupMenuItemClick";
        object[] @params = new object[ ] { item, region, null };
        string actionName = string.Empty;
        // Per-item name, as in "OnPopupMenuItemHelpClick" for id "Help". It is delivered to the
        // service, attached objects and receivers like the generic event.
        if (item != null) actionName = "OnPopupMenuItem" + item.id + "Click";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (item != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (item != null) {
                BroadcastMsgToService(actionName, @params);
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (item != null) LogEvent(actionName, @params);
    }

    public override void DoPopupMenuItemClick(PopupMenuItemStruct item, PopupMenuItemRegion region) { DoPopupMenuItemClick(null, item, region); }

    /// <summary>
    /// value is a boxed float at index 1, and both the generic and the per-item event carry it.
    /// </summary>
    public override void DoPopupMenuItemChange(UnityEngine.GameObject toObject, PopupMenuItemStruct item, float value) {
        string methodName = "OnPopupMenuItemChange";
        object[] @params = new object[ ] { item, value, null };
        string actionName = string.Empty;
        // Per-item change name, as in "OnPopupMenuItemHelpChange".
        if (item != null) actionName = "OnPopupMenuItem" + item.id + "Change";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (item != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (item != null) {
                BroadcastMsgToService(actionName, @params);
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (item != null) LogEvent(actionName, @params);
    }

    public override void DoPopupMenuItemChange(PopupMenuItemStruct item, float value) { DoPopupMenuItemChange(null, item, value); }

    /// <summary>
    /// The payload keeps the parent at index 0, so a handler for the per-item name can still read
    /// which parent item the clicked entry belongs to.
    /// </summary>
    public override void DoSubmenuItemClick(UnityEngine.GameObject toObject, PopupMenuItemStruct parentItem, SubmenuItemStruct submenuItem, SubmenuItemRegion region) {
        string methodName = "OnSubmenuItemClick";
        object[] @params = new object[ ] { parentItem, submenuItem, region, null };
        string actionName = string.Empty;
        // The name uses the submenu item's id, not the parent's. A null submenu item suppresses
        // only the per-item event.
        if (submenuItem != null) actionName = "OnSubmenuItem" + submenuItem.id + "Click";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (submenuItem != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (submenuItem != null) {
                BroadcastMsgToService(actionName, @params);
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (submenuItem != null) LogEvent(actionName, @params);
    }

    public override void DoSubmenuItemClick(PopupMenuItemStruct parentItem, SubmenuItemStruct submenuItem, SubmenuItemRegion region) { DoSubmenuItemClick(null, parentItem, submenuItem, region); }

    /// <summary>
    /// Only the null slot is sent.
    /// </summary>
    public override void DoControlBarShow(UnityEngine.GameObject toObject) {
        string methodName = "OnControlBarShow";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoControlBarShow() { DoControlBarShow(null); }

    /// <summary>
    /// Only the null slot is sent, matching the show event.
    /// </summary>
    public override void DoControlBarHide(UnityEngine.GameObject toObject) {
        string methodName = "OnControlBarHide";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoControlBarHide() { DoControlBarHide(null); }

    /// <summary>
    /// Only the null slot is sent.
    /// </summary>
    public override void DoToolBarShow(UnityEngine.GameObject toObject) {
        string methodName = "OnToolBarShow";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoToolBarShow() { DoToolBarShow(null); }

    /// <summary>
    /// Only the null slot is sent, matching the tool bar show event.
    /// </summary>
    public override void DoToolBarHide(UnityEngine.GameObject toObject) {
        string methodName = "OnToolBarHide";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoToolBarHide() { DoToolBarHide(null); }

    /// <summary>
    /// The payload is built from the title before any replacement, and that array is the one
    /// delivered and logged.
    /// </summary>
    public override void DoTitleChanged(UnityEngine.GameObject toObject, string title) {
        string methodName = "OnTitleChanged";
        object[] @params = new string[ ] { title, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
        // Title text bound for the host page first passes through the service data's
        // "alternateCharacters" map. Each key found in the title is replaced by its mapped value,
        // one entry after another, so a later entry can act on text an earlier one inserted. For a
        // map { "ä": "ae" }, "Bär" becomes "Baer".
        if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService) {
            // The service data is read again on every title change, so changes to the map take
            // effect on the next call.
            LitJson.JsonData data = kData.service;
            // Without service data or without the key, the loop is skipped and the title goes out
            // unchanged.
            if (data != null && kJson.JsonContainsKey(data, "alternateCharacters"))
                foreach (System.Collections.Generic.KeyValuePair<string, LitJson.JsonData> element in data["alternateCharacters"])
                    try {
                        // Example with entries { "a": "b" } then { "b": "c" }, taken in
                        // enumeration order: "ab" becomes "bb" after the first entry and "cc"
                        // after the second.
                        string from = element.Key;
                        // Any exception inside one entry is swallowed and the loop moves on. That
                        // covers an empty key, for which Replace throws, and a null title. If the
                        // converted value is null, Replace removes each occurrence of the key.
                        string to = kJson.JsonToString(element.Value);
                        // Receivers and the log still get the original title held in @params. Only
                        // the host page and the JSON inspector see the replaced text.
                        title = title.Replace(from, to);
                    }
                    catch (Exception) { }

            // The title is placed inside single quotes in the script text.
            ExternalEval("if (typeof OnTitleChanged == 'function') OnTitleChanged('" + title + "');");
        }
        else if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.InternalService) {
            // This branch runs only in InternalService mode, where the replacement loop did not
            // run, so the inspector receives the title as it was passed in.
            k.telriLiaJsonInspector.AddTitleFunction(title);
            k.service.SendMsgToTelriLia();
        }

        LogEvent(methodName, @params);
    }

    public override void DoTitleChanged(string title) { DoTitleChanged(null, title); }

    /// <summary>
    /// kInfoPage[] payload with the page at index 0.
    /// </summary>
    public override void DoInfoSet(UnityEngine.GameObject toObject, kInfoPage page) {
        string methodName = "OnInfoSet";
        object[] @params = new kInfoPage[ ] { page, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    /// <summary>
    /// The page is cast to kInfoPage, so a page of another type throws InvalidCastException here.
    /// </summary>
    public override void DoInfoSet(kPage page) { DoInfoSet(null, (kInfoPage)page); }

    /// <summary>
    /// kPage[] payload, so a handler can cast the array to kPage[] and read the page at index 0.
    /// </summary>
    public override void DoPageShow(UnityEngine.GameObject toObject, kPage page) {
        string methodName = "OnPageShow";
        object[] @params = new kPage[ ] { page, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoPageShow(kPage page) { DoPageShow(null, page); }

    /// <summary>
    /// Only the InternalService mode forwards the id. Scene objects and receivers are never
    /// notified, although the event is logged.
    /// </summary>
    public override void DoOpen3DMessage(string id) {
        // The message name is used only for the log line, because nothing is sent under it.
        string methodName = "OnOpen3D";
        object[] @params = new string[ ] { id, null };
        if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.InternalService) {
            k.telriLiaJsonInspector.AddOpen3DFunction(id);
            k.service.SendMsgToTelriLia();
        }
        LogEvent(methodName, @params);
    }

    /// <summary>
    /// Same kPage[] layout as OnPageShow.
    /// </summary>
    public override void DoPageHide(UnityEngine.GameObject toObject, kPage page) {
        string methodName = "OnPageHide";
        object[] @params = new kPage[ ] { page, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoPageHide(kPage page) { DoPageHide(null, page); }

    /// <summary>
    /// The shown window may itself be in kWindowManager.windows, so an untargeted call can deliver
    /// the show event to the window's own GameObject, unless its exact type is one of the two types
    /// SendMsgToAttachedObjects excludes.
    /// </summary>
    public override void DoWindowShow(UnityEngine.GameObject toObject, kCustomWindow window) {
        string methodName = "OnWindowShow";
        object[] @params = new kCustomWindow[ ] { window, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoWindowShow(kCustomWindow window) { DoWindowShow(null, window); }

    /// <summary>
    /// closedWithButton is a boxed bool at index 1, after the window.
    /// </summary>
    public override void DoWindowHide(UnityEngine.GameObject toObject, kCustomWindow window, bool closedWithButton) {
        string methodName = "OnWindowHide";
        object[] @params = new object[ ] { window, closedWithButton, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoWindowHide(kCustomWindow window, bool closedWithButton) { DoWindowHide(null, window, closedWithButton); }

    /// <summary>
    /// string[] payload with the dialog id at index 0.
    /// </summary>
    public override void DoWindowDialogClosed(UnityEngine.GameObject toObject, string _wDialogId) {
        string methodName = "OnWindowDialogClosed";
        object[] @params = new string[ ] { _wDialogId, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoWindowDialogClosed(string _wDialogId) { DoWindowDialogClosed(null, _wDialogId); }

    /// <summary>
    /// string[] payload with the related id at index 0.
    /// </summary>
    public override void DoOpenRelatedDialogClosed(UnityEngine.GameObject toObject, string _relatedId) {
        string methodName = "OnOpenRelatedDialogClosed";
        object[] @params = new string[ ] { _relatedId, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoOpenRelatedDialogClosed(string _relatedId) { DoOpenRelatedDialogClosed(null, _relatedId); }

    /// <summary>
    /// AnimationListItem[] payload with the item at index 0.
    /// </summary>
    public override void DoAnimationPlayerPlay(UnityEngine.GameObject toObject, AnimationListItem item) {
        string methodName = "OnAnimationPlayerPlay";
        object[] @params = new AnimationListItem[ ] { item, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoAnimationPlayerPlay(AnimationListItem item) { DoAnimationPlayerPlay(null, item); }

    /// <summary>
    /// Same layout as the play event.
    /// </summary>
    public override void DoAnimationPlayerPause(UnityEngine.GameObject toObject, AnimationListItem item) {
        string methodName = "OnAnimationPlayerPause";
        object[] @params = new AnimationListItem[ ] { item, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoAnimationPlayerPause(AnimationListItem item) { DoAnimationPlayerPause(null, item); }

    /// <summary>
    /// SoundListItem[] payload with the item at index 0.
    /// </summary>
    public override void DoSoundPlayerPlay(UnityEngine.GameObject toObject, SoundListItem item) {
        string methodName = "OnSoundPlayerPlay";
        object[] @params = new SoundListItem[ ] { item, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSoundPlayerPlay(SoundListItem item) { DoSoundPlayerPlay(null, item); }

    /// <summary>
    /// Same layout as the sound play event.
    /// </summary>
    public override void DoSoundPlayerPause(UnityEngine.GameObject toObject, SoundListItem item) {
        string methodName = "OnSoundPlayerPause";
        object[] @params = new SoundListItem[ ] { item, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoSoundPlayerPause(SoundListItem item) { DoSoundPlayerPause(null, item); }

    /// <summary>
    /// group is at index 0 and setting at index 1; both the generic and the per-setting event carry
    /// the same array.
    /// </summary>
    public override void DoSettingClick(UnityEngine.GameObject toObject, SettingsGroupStruct group, SettingStruct setting) {
        string methodName = "OnSettingClick";
        object[] @params = new object[ ] { group, setting, null };
        string actionName = string.Empty;
        // Per-setting name, as in "OnSettingAudioClick" for id "Audio". A null group does not stop
        // it; only a null setting does.
        if (setting != null) actionName = "OnSetting" + setting.id + "Click";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (setting != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (setting != null) {
                BroadcastMsgToService(actionName, @params);
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (setting != null) LogEvent(actionName, @params);
    }

    public override void DoSettingClick(SettingsGroupStruct group, SettingStruct setting) { DoSettingClick(null, group, setting); }

    /// <summary>
    /// value is a boxed float at index 2, after group and setting.
    /// </summary>
    public override void DoSettingChange(UnityEngine.GameObject toObject, SettingsGroupStruct group, SettingStruct setting, float value) {
        string methodName = "OnSettingChange";
        object[] @params = new object[ ] { group, setting, value, null };
        string actionName = string.Empty;
        // Per-setting change name, as in "OnSettingAudioChange".
        if (setting != null) actionName = "OnSetting" + setting.id + "Change";
        if (toObject) {
            BroadcastMsg(toObject, methodName, @params);
            if (setting != null) BroadcastMsg(toObject, actionName, @params);
        }
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
            if (setting != null) {
                BroadcastMsgToService(actionName, @params);
                SendMsgToAttachedObjects(actionName, @params);
                SendMsgToReceivers(actionName, @params);
            }
        }

        LogEvent(methodName, @params);
        if (setting != null) LogEvent(actionName, @params);
    }

    public override void DoSettingChange(SettingsGroupStruct group, SettingStruct setting, float value) { DoSettingChange(null, group, setting, value); }

    /// <summary>
    /// Goes only to registered receivers. DoExecuteMenu3D calls this when the communication mode is
    /// not ExternalService.
    /// </summary>
    public override void DoExternalExecuteMenu3D() {
        // DoExecuteMenu3D calls this after its own fan-out, so receivers get OnExecuteMenu3D first
        // and then OnExternalExecuteMenu3D. Receivers flagged for after scene start miss both
        // before kGlobals.sceneStarted turns true.
        string methodName = "OnExternalExecuteMenu3D";
        object[] @params = new object[ ] { null };
        SendMsgToReceivers(methodName, @params);

        LogEvent(methodName, @params);
    }

    public override void DoExecuteMenu3D(UnityEngine.GameObject toObject) {
        string methodName = "OnExecuteMenu3D";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
        // In ExternalService mode the host page function is called through ExternalEval. In every
        // other mode the receiver-only OnExternalExecuteMenu3D event is raised as well.
        if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService) ExternalEval("if (typeof OnExecuteMenu3D == 'function') OnExecuteMenu3D();");
        else DoExternalExecuteMenu3D();

        // With logEvents set and any mode other than ExternalService, the inner call has already
        // logged OnExternalExecuteMenu3D, so that line comes before this event's own line.
        LogEvent(methodName, @params);
    }

    public override void DoExecuteMenu3D() { DoExecuteMenu3D(null); }

    /// <summary>
    /// The host, inspector or URL step below runs for targeted calls too, so even
    /// DoExecuteWebMenu(someObject) can open an address.
    /// </summary>
    public override void DoExecuteWebMenu(UnityEngine.GameObject toObject) {
        string methodName = "OnExecuteWebMenu";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
        // Routing depends on the mode and on kGlobals.telrilia. ExternalService calls the host
        // page. Otherwise the address goes to the JSON inspector when telrilia is set, or is
        // opened directly.
        if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService) ExternalEval("if (typeof OnExecuteWebMenu == 'function') OnExecuteWebMenu('" + kGlobals.webMenuAddress + "');");
        else if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.InternalService)
            if (kGlobals.telrilia) {
                // The InternalService branch and the final branch for other modes do the same
                // work; only ExternalService produces script text instead.
                k.telriLiaJsonInspector.AddExecuteWebMenuFunction(kGlobals.webMenuAddress);
                k.service.SendMsgToTelriLia();
            }
            else UnityEngine.Application.OpenURL(!kUtils.HasProtocol(kGlobals.webMenuAddress) ? k.dataSource.GetBaseUrl() + kGlobals.webMenuAddress : kGlobals.webMenuAddress);
        else if (kGlobals.telrilia) {
            // When kUtils.HasProtocol returns false, the base URL from k.dataSource is put in
            // front of the address before OpenURL; for example "help.html" becomes the base URL
            // followed by "help.html". When it returns true, the address opens unchanged.
            k.telriLiaJsonInspector.AddExecuteWebMenuFunction(kGlobals.webMenuAddress);
            k.service.SendMsgToTelriLia();
        }
        else UnityEngine.Application.OpenURL(!kUtils.HasProtocol(kGlobals.webMenuAddress) ? k.dataSource.GetBaseUrl() + kGlobals.webMenuAddress : kGlobals.webMenuAddress);


        LogEvent(methodName, @params);
    }

    public override void DoExecuteWebMenu() { DoExecuteWebMenu(null); }

    /// <summary>
    /// startButton is at index 1 for scene handlers, but the host-page script gets only the id,
    /// category and url.
    /// </summary>
    public override void DoExecuteRelated(UnityEngine.GameObject toObject, RelatedStruct related, string startButton) {
        string methodName = "OnExecuteRelated";
        object[] @params = new object[ ] { related, startButton, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
        // Sends related.id, category and url to the host page in single quotes. This dereferences
        // related, so a null related throws here in ExternalService mode.
        if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService) ExternalEval("if (typeof OnExecuteRelated == 'function') OnExecuteRelated('" + related.id + "', '" + related.category + "', '" + related.url + "');");

        LogEvent(methodName, @params);
    }

    /// <summary>
    /// A missing start button becomes an empty string.
    /// </summary>
    public override void DoExecuteRelated(UnityEngine.GameObject toObject, RelatedStruct related) { DoExecuteRelated(toObject, related, string.Empty); }

    public override void DoExecuteRelated(RelatedStruct related, string startButton) { DoExecuteRelated(null, related, startButton); }

    /// <summary>
    /// Chains through the targeted two-argument overload with a null target, which then supplies
    /// the empty start button.
    /// </summary>
    public override void DoExecuteRelated(RelatedStruct related) { DoExecuteRelated(null, related); }

    /// <summary>
    /// hasRelated is a boxed bool at index 0.
    /// </summary>
    public override void DoRelatedUpdated(UnityEngine.GameObject toObject, bool hasRelated) {
        string methodName = "OnRelatedUpdated";
        object[] @params = new object[ ] { hasRelated, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoRelatedUpdated(bool hasRelated) { DoRelatedUpdated(null, hasRelated); }

    /// <summary>
    /// Texture2D is a reference type, so every handler gets the same texture object and sees any
    /// change another handler makes to it.
    /// </summary>
    public override void DoScreenshot(UnityEngine.GameObject toObject, UnityEngine.Texture2D texture) {
        string methodName = "OnScreenshot";
        object[] @params = new UnityEngine.Texture2D[ ] { texture, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoScreenshot(UnityEngine.Texture2D texture) { DoScreenshot(null, texture); }

    /// <summary>
    /// Only the null slot is sent.
    /// </summary>
    public override void DoScreenshotTaken(UnityEngine.GameObject toObject) {
        string methodName = "OnScreenshotTaken";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoScreenshotTaken() { DoScreenshotTaken(null); }

    /// <summary>
    /// Only the null slot is sent.
    /// </summary>
    public override void DoExerciseShotTaken(UnityEngine.GameObject toObject) {
        string methodName = "OnExerciseShotTaken";
        object[] @params = new object[ ] { null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoExerciseShotTaken() { DoExerciseShotTaken(null); }

    /// <summary>
    /// In any mode other than ExternalService and InternalService, no host callback is sent, even
    /// when sendCallback is true.
    /// </summary>
    public override void DoFullScreen(UnityEngine.GameObject toObject, bool fullScreen, bool sendCallback) {
        string methodName = "OnFullScreen";
        // Only fullScreen goes into the payload. sendCallback affects the host step alone and is
        // not visible to handlers.
        object[] @params = new object[ ] { fullScreen, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }
        // When sendCallback is false, only scene objects and receivers hear about the change; the
        // host is not told. The overloads without this flag pass true.
        if (sendCallback)
            if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.ExternalService) {
                // bool.ToString gives "True" or "False". Lowercasing gives the script literals
                // true or false.
                string fs = fullScreen.ToString().ToLower();
                ExternalEval("if (typeof OnFullScreen == 'function') OnFullScreen(" + fs + ");");
            }
            else if (k.service.telriLiaCommunicationMode == TelriLiaCommunicationMode.InternalService) {
                k.telriLiaJsonInspector.AddFullScreenFunction(fullScreen);
                k.service.SendMsgToTelriLia();
            }

        LogEvent(methodName, @params);
    }

    /// <summary>
    /// These overloads send the host callback by default.
    /// </summary>
    public override void DoFullScreen(UnityEngine.GameObject toObject, bool fullScreen) { DoFullScreen(toObject, fullScreen, true); }

    public override void DoFullScreen(bool fullScreen, bool sendCallback) { DoFullScreen(null, fullScreen, sendCallback); }

    public override void DoFullScreen(bool fullScreen) { DoFullScreen(null, fullScreen, true); }

    /// <summary>
    /// scale is a boxed float at index 0.
    /// </summary>
    public override void DoGUIScale(UnityEngine.GameObject toObject, float scale) {
        string methodName = "OnGUIScale";
        object[] @params = new object[ ] { scale, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    public override void DoGUIScale(float scale) { DoGUIScale(null, scale); }

    /// <summary>
    /// Nothing is sent to scene objects and nothing is logged; the ExternalEval call is the whole
    /// effect.
    /// </summary>
    public override void DoRequestForExternalInit() {
        // Host-page callbacks for init and the dbinit data are issued only on web platforms;
        // elsewhere these calls do nothing.
        if (kPlatform.IsWebPlatform()) ExternalEval("if (typeof OnRequestForExternalInit == 'function') OnRequestForExternalInit();");
    }

    /// <summary>
    /// section and key are joined into a dotted path. Section "a", key "b" and value "x" give
    /// dbinitData.a.b = 'x'; followed by the guarded callback with 'a', 'b', 'x'.
    /// </summary>
    public override void DoUpdateDbinitData(string section, string key, string value) {
        if (kPlatform.IsWebPlatform()) {
            // Sets dbinitData.<section>.<key> in the page, then calls OnUpdateDbinitData if the
            // page defines it. The string value is quoted in the assignment. The callback always
            // gets all three parts as quoted strings.
            string cmd = "dbinitData." + section + "." + key + " = '" + value + "';" +
                        "if (typeof OnUpdateDbinitData == 'function') OnUpdateDbinitData('" + section + "', '" + key + "', '" + value + "');";
            ExternalEval(cmd);
        }
    }

    /// <summary>
    /// The int's ToString is used twice, unquoted in the assignment and quoted in the callback
    /// arguments.
    /// </summary>
    public override void DoUpdateDbinitData(string section, string key, int value) {
        if (kPlatform.IsWebPlatform()) {
            // An int is assigned unquoted, so the page holds a number. For 5: "dbinitData.s.k =
            // 5;".
            string cmd = "dbinitData." + section + "." + key + " = " + value.ToString() + ";" +
                        "if (typeof OnUpdateDbinitData == 'function') OnUpdateDbinitData('" + section + "', '" + key + "', '" + value.ToString() + "');";
            ExternalEval(cmd);
        }
    }

    /// <summary>
    /// The same float text goes into both parts, unquoted first and quoted in the callback.
    /// </summary>
    public override void DoUpdateDbinitData(string section, string key, float value) {
        if (kPlatform.IsWebPlatform()) {
            // A float is written with its ToString under the current culture and assigned
            // unquoted.
            string cmd = "dbinitData." + section + "." + key + " = " + value.ToString() + ";" +
                        "if (typeof OnUpdateDbinitData == 'function') OnUpdateDbinitData('" + section + "', '" + key + "', '" + value.ToString() + "');";
            ExternalEval(cmd);
        }
    }

    /// <summary>
    /// For true the command starts with dbinitData.s.k = true; and the callback receives 'true'.
    /// </summary>
    public override void DoUpdateDbinitData(string section, string key, bool value) {
        if (kPlatform.IsWebPlatform()) {
            // A bool is lowercased so the page gets true or false. The callback gets it as 'true'
            // or 'false'.
            string cmd = "dbinitData." + section + "." + key + " = " + value.ToString().ToLower() + ";" +
                        "if (typeof OnUpdateDbinitData == 'function') OnUpdateDbinitData('" + section + "', '" + key + "', '" + value.ToString().ToLower() + "');";
            ExternalEval(cmd);
        }
    }

    /// <summary>
    /// TemplateEventActionData[] payload with the data at index 0.
    /// </summary>
    public override void DoCreateTemplateEventAction(UnityEngine.GameObject toObject, TemplateEventActionData templateEventActionData) {
        string methodName = "OnCreateTemplateEventAction";
        object[] @params = new TemplateEventActionData[ ] { templateEventActionData, null };
        if (toObject)
            BroadcastMsg(toObject, methodName, @params);
        else {
            BroadcastMsgToService(methodName, @params);
            SendMsgToAttachedObjects(methodName, @params);
            SendMsgToReceivers(methodName, @params);
        }

        LogEvent(methodName, @params);
    }

    /// <summary>
    /// Writes one debug line per event, and only while logEvents is set. Every payload array ends
    /// in a null slot, so the separator test stops two before the end: for { "a", 2, null } the
    /// text is "\"a\", 2", because a null adds nothing when concatenated. Strings are quoted and
    /// other values use their ToString.
    /// </summary>
    private void LogEvent(string methodName, object[] @params) {
        if (logEvents) {
            // Built up by string concatenation, one element at a time.
            string parms = string.Empty;
            for (int i = 0; i < @params.Length; i++) {
                // The conditional's type is object, so the leading string.Empty makes the whole
                // expression a string concatenation. A null element adds nothing, a string is
                // wrapped in quotes, and any other value contributes its ToString.
                parms += string.Empty + (@params[i] == null || @params[i].GetType() != typeof(string) ? @params[i] : "\"" + @params[i] + "\"");
                // Leaves out the comma before the last element, so the trailing null slot does not
                // produce a dangling ", ".
                if (i < @params.Length - 2) parms += ", ";
            }
            // Example: OnSceneChanged with { 1, 2, null } gives "Event: OnSceneChanged (1, 2)".
            string log = "Event: " + methodName + " (" + parms + ")";
            RenderSharp.Debug.Log(log, this);
        }
    }

    public override void Main() {
    }
}
