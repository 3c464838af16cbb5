/*
 * Runs a find-the-chameleon round. Each round shows one layout's background and moves and tints
 * this object to one of that layout's stored KameleonData positions, preferring a layout and
 * position different from the previous round's. Clicking the object while occlusion is on starts
 * DoRestart, which ends the round, waits waitTime seconds and calls DoStart for the next one.
 * During that pause Update swaps in the general background and reveals one random background
 * chameleon. Because the class also runs in edit mode, Update there rebuilds a layout's position
 * list from its layoutParent when its update flag is ticked, and Start previews the chosen layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using Boo.Lang.Runtime;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using LitJson;

[System.SerializableAttribute()]
public class LogicChameleonGameData
{
    public Texture2D backgroundImage;
    public KameleonData[] kameleonData;
    public UnityEngine.GameObject layoutParent;
    public bool update;
    
    public LogicChameleonGameData()
    {
        this.kameleonData = new KameleonData[0];
    }
}

[ExecuteInEditMode()]
[System.SerializableAttribute()]
public class LogicChameleon : Logic
{
    /// <summary>
    /// While true, a click on the object restarts the round; it is cleared during the pause between
    /// rounds.
    /// </summary>
    public bool occlusion;
    public GameObject kameleon;
    public Texture2D backgroundImage;
    public LogicChameleonGameData[] layouts;
    public UnityEngine.GameObject editorBG;
    public bool update;
    public int layoutIndex;
    public int randomPositionIndex;
    /// <summary>
    /// Indices from the previous round, used by Start to avoid showing the same layout or position
    /// twice in a row.
    /// </summary>
    private int lastRandomPositionIndex;
    private int lastLayoutIndex;
    public GameObject[] bgKameleons;
    public float waitTime;
    /// <summary>
    /// Inspector triggers handled once in the next play-mode Update and then cleared.
    /// </summary>
    public bool doStart;
    public bool doEnd;
    /// <summary>
    /// inGame marks a running round; gameReady records whether Update has already applied the
    /// round's start visuals (true) or end visuals (false), so each transition is applied once.
    /// </summary>
    bool inGame;
    bool gameReady;
    bool doClick;
    
    public LogicChameleon()
    {
        this.layouts = new LogicChameleonGameData[0];
        this.waitTime = 2f;
    }
    
    public override void Awake()
    {
        base.Awake();
        Reset();
    }
    
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        DoStart();
    }
    
    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        DoEnd();
    }
    
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
    }
    
    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }
    
    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }
    
    public override void ResetLogic()
    {
        base.ResetLogic();
    }
    
    public override void ResetData()
    {
        base.ResetData();
    }
    
    public override void ResetWindows()
    {
        base.ResetWindows();
    }
    
    public override void Reset()
    {
    }
    
    public override void DoEnd()
    {
        GetComponent<Renderer>().enabled = false;
    }
    
    public virtual IEnumerator DoRestart()
    {
        inGame = false;
        occlusion = false;
        yield return new WaitForSeconds(waitTime);
        DoStart();
    }
    
    public virtual void DoStart()
    {
        occlusion = true;
        inGame = true;
        GetComponent<Renderer>().enabled = true;
        // Clears every seen flag in all layouts so the whole position pool is available again.
        for (int layout = 0; layout < layouts.Length; layout ++ ) {
            for (int kd = 0; kd < layouts[layout].kameleonData.Length; kd ++ ) {
                layouts[layout].kameleonData[kd].seen = false;
            }
        }
        Start();
    }
    
    public override void Start()
    {
        int maxTries = 10;
        if (Application.isPlaying) {
            int i = 0;
            for (; i < maxTries; i++) {
                // Integer Random.Range excludes its maximum; for example with 3 layouts and a last
                // index of 1, values are drawn from 0 to 2 until 0 or 2 comes up. With a single
                // layout or position the loop would never end, so it is skipped.
                while (layoutIndex == lastLayoutIndex && layouts.Length > 1) {
                    layoutIndex = UnityEngine.Random.Range(0, layouts.Length);
                }
                while (randomPositionIndex == lastRandomPositionIndex && layouts[layoutIndex].kameleonData.Length > 1) {
                    randomPositionIndex = UnityEngine.Random.Range(0, layouts[layoutIndex].kameleonData.Length);
                }
                // With fewer than two positions the index is forced to 0, the only valid one.
                if (layouts[layoutIndex].kameleonData.Length < 2) {
                    randomPositionIndex = 0;
                }
                // The loop exits as soon as the chosen position has not been seen since the last
                // DoStart.
                if (!(layouts[layoutIndex].kameleonData[randomPositionIndex].seen)) {
                    break;
                }
            }
            editorBG.GetComponent<Renderer>().material.mainTexture = (Texture)layouts[layoutIndex].backgroundImage;
            print("layout #" + layoutIndex + " pos #" + randomPositionIndex);
            if (layouts[layoutIndex].kameleonData.Length < 2) {
                randomPositionIndex = 0;
            }
            // The object takes the chosen KameleonData's rotation, position, scale and color, and
            // the pick is recorded as seen and as the last choice.
            transform.eulerAngles = layouts[layoutIndex].kameleonData[randomPositionIndex].transform.eulerAngles;
            transform.position = layouts[layoutIndex].kameleonData[randomPositionIndex].transform.position;
            transform.localScale = layouts[layoutIndex].kameleonData[randomPositionIndex].transform.localScale;
            layouts[layoutIndex].kameleonData[randomPositionIndex].seen = true;
            GetComponent<Renderer>().material.color = (layouts[layoutIndex].kameleonData[randomPositionIndex].color);
            lastRandomPositionIndex = randomPositionIndex;
            lastLayoutIndex = layoutIndex;
        }
        else {
            // Edit mode previews the current layout through sharedMaterial, which avoids
            // instantiating a per-object material copy as .material would, and enables only that
            // layout's position renderers.
            editorBG.GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture)layouts[layoutIndex].backgroundImage;
            for (int layout = 0; layout < layouts.Length; layout ++ ) {
                for (int kd = 0; kd < layouts[layout].kameleonData.Length; kd ++ ) {
                    bool isCurrentLayout = layout == layoutIndex;
                    Renderer kameleonRenderer = (Renderer)layouts[layout].kameleonData[kd].gameObject.GetComponentInChildren(typeof(Renderer));
                    if (isCurrentLayout) {
                        kameleonRenderer.enabled = (true);
                    }
                    else {
                        kameleonRenderer.enabled = (false);
                    }
                }
            }
        }
    }
    
    public override void Update()
    {
        base.Update();
        if (Application.isPlaying) {
            if (doStart) {
                DoStart();
                doStart = false;
            }
            if (doEnd) {
                DoEnd();
                doEnd = false;
            }
            if (inGame) {
                // First Update after DoStart: hides all background chameleons and enables clicks.
                if (!(gameReady)) {
                    int i = 0;
                    for (; i < bgKameleons.Length; i++) {
                        GameObject go = bgKameleons[i];
                        if ((bool)go) {
                            go.GetComponent<Renderer>().enabled = false;
                        }
                    }
                    occlusion = true;
                    gameReady = true;
                }
            }
            else if (gameReady) {
                // First Update after DoRestart cleared inGame: shows the general background and
                // reveals one randomly chosen background chameleon in place of this object.
                editorBG.GetComponent<Renderer>().material.mainTexture = (Texture)backgroundImage;
                int index2 = UnityEngine.Random.Range(0, bgKameleons.Length);
                if ((bool)bgKameleons[index2]) {
                    bgKameleons[index2].GetComponent<Renderer>().enabled = true;
                    GetComponent<Renderer>().enabled = false;
                }
                occlusion = false;
                gameReady = false;
            }
        }
        else {
            // Edit-mode path: the update flag reapplies Start's preview.
            if (update) {
                Start();
                update = false;
            }
            for (int layout = 0; layout < layouts.Length; layout ++ ) {
                if (layouts[layout].update) {
                    if ((bool)layouts[layout].layoutParent) {
                        // Rebuilds the position array from every KameleonData under layoutParent,
                        // numbering them in order and giving each this object's mesh so the
                        // positions preview the same shape.
                        Component[] kameleonDataComponents = layouts[layout].layoutParent.GetComponentsInChildren(typeof(KameleonData));
                        layouts[layout].kameleonData = new KameleonData[kameleonDataComponents.Length];
                        int index = 0;
                        for (int kdInd = 0; kdInd < kameleonDataComponents.Length; kdInd++) {
                            KameleonData kameleonData = (KameleonData)(kameleonDataComponents[kdInd]);
                            layouts[layout].kameleonData[index] = kameleonData;
                            kameleonData.index = index;
                            kameleonData.gameObject.GetComponent<MeshFilter>().sharedMesh = ((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
                            index++;
                        }
                    }
                    layouts[layout].update = false;
                }
            }
        }
    }
    
    public override void OnClick()
    {
        if (occlusion) {
            // StartCoroutine runs DoRestart up to its first yield immediately, so occlusion is
            // already false when this returns and further clicks are ignored until the next
            // DoStart.
            StartCoroutine_Auto(DoRestart());
        }
    }
    
    public override void OnMouseDown()
    {
        // Unity calls this when the object's collider is clicked; it is forwarded only while
        // occlusion is on.
        if (occlusion) {
            OnClick();
        }
    }
}
