/*
 * Runs a map-clicking quiz over colliders and renderers found under two parent objects and matched
 * by name to the XML children's nolang_click values. Awake collects every child collider and
 * renderer, and LoadXML then builds the clicks array and a set of renderer arrays from the names
 * "click_" and "park_" plus each value. Each frame Update casts a ray from the mouse and takes the
 * nearest hit. In Info mode, hovering sets infoId and a click opens an info window for that
 * region. In Game mode, GetInfo picks infoId at random and a click is scored against it, flashing
 * the regions involved.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class LogicNemzetiParkok : LogicQuiz
{
   public LogicNemzetiParkokGameType type;
   
   public Collider[] clicks= new Collider[]{};
   
   public TemplateEvent clickEvent;
   
   public kCameraControl infoCamera;
   
   public WindowInfo windowInfo;
   
   public XMLDataConverter xmlDataConverter;
   
   public GameObject colliderParent;
   
   public GameObject rendererParent;
   
   public float lowAlpha= 0.8f;
   
   public float highAlpha= 1.0f;
   
   protected bool clickable;
   
   protected bool hideAndShow;
   
   protected CommonClickHandler commonClickHandler;
   
   protected Component[] allColliders= new Component[]{};
   
   protected Component[] allRenderers= new Component[]{};
   
   public Renderer[] clickRenderers= new Renderer[]{};
   
   public Color[] clickRendererColors= new Color[]{};
   
   public Color[] clickRendererFlashColors= new Color[]{};
   
   public bool[] clickRendererFlashing= new bool[]{};
   
   protected float[] clickRendererAlphas= new float[]{};
   
   public int infoId= -1;
   
   public int[] infoIdHistory;

   /// <summary>
   /// StartCoroutine runs LoadXML up to its first yield before returning, so when currentNode is
   /// already set the arrays are filled before GetInfo picks from clicks. Clearing the history
   /// first lets every region be chosen again in a new round.
   /// </summary>
   public override  void DoEnterLogic( bool needReset)  {
      base.DoEnterLogic(needReset);
      StartCoroutine(LoadXML());
      infoIdHistory = new int[]{};
      GetInfo();
      clickable = true;
      ResetColors();
   }

   public override  void DoExitLogic( bool needReset)  {
      base.DoExitLogic(needReset);
      clickable = false;
      ResetColors();
   }

   /// <summary>
   /// Picks the next target and re-enables clicking, which the previous answer turned off.
   /// </summary>
   public override  void DoContinueLogic()  {
      base.DoContinueLogic();
      GetInfo();
      clickable = true;
      ResetColors();
   }

   public override  void DoGetCurrentQuestion() { base.DoGetCurrentQuestion(); }

   public override  void DoStartCurrentQuestion() { base.DoStartCurrentQuestion(); }

   /// <summary>
   /// Clears all flashing flags and restores each renderer to the colour it had when LoadXML read
   /// it, undoing flash and alpha changes.
   /// </summary>
   public override  void ResetColors()  {
      clickRendererFlashing = new bool[clicks.Length];
      {
         int i = 0;
         while (i < clickRenderers.Length) {
            clickRenderers[i].material.color = clickRendererColors[i];
            ++i;
         }
      }
   }

   /// <summary>
   /// Colliders and renderers are gathered with inactive children included, so hidden regions can
   /// still be matched by name. rendererParent is expected to be set whenever colliderParent is.
   /// </summary>
   public override  void Awake()  {
      base.Awake();
      commonClickHandler = new CommonClickHandler((float)(10), 0.025f);
      if (colliderParent != null)  {
         allColliders = colliderParent.GetComponentsInChildren(typeof(Collider), true);
         allRenderers = rendererParent.GetComponentsInChildren(typeof(Renderer), true);
      }
   }

   public override  void Start() { base.Start(); }

   /// <summary>
   /// Polls every half second until the base logic has a current node, then rebuilds all region
   /// arrays from scratch.
   /// </summary>
   public override  IEnumerator LoadXML()  {
      while (RuntimeServices.EqualityOperator(currentNode, null)) {
         yield return new WaitForSeconds(0.5f);
         Debug.Log("!currentNode");
      }
      clicks = new Collider[]{};
      clickRenderers = new Renderer[]{};
      clickRendererAlphas = new float[]{};
      clickRendererColors = new Color[]{};
      clickRendererFlashColors = new Color[]{};
      clickRendererFlashing = new bool[]{};
      string objName = null;
      {
         // A child without nolang_click keeps the previous child's name, so the same collider can
         // be appended twice.
         int i = 0;
         while (i < allNodes.children.Length) {
            if (allNodes.children[i].HasAttribute("nolang_click"))  {
               objName = allNodes.children[i].attributes["nolang_click"];
            }
            Collider foundCollider = GetCollider(RuntimeServices.op_Addition("click_", objName));
            if (foundCollider!=null)  {
               clicks = (Collider[])RuntimeServices.AddArrays(typeof(Collider), clicks, new Collider[]{foundCollider});
            }
            ++i;
         }
      }
      {
         // The five renderer arrays are appended together and share indices. They line up with
         // clicks only when each name finds both a collider and a renderer.
         int i = 0;
         while (i < allNodes.children.Length) {
            if (allNodes.children[i].HasAttribute("nolang_click"))  {
               objName = allNodes.children[i].attributes["nolang_click"];
            }
            Renderer foundRenderer = GetRenderer(RuntimeServices.op_Addition("park_", objName));
            if (foundRenderer!=null)  {
               clickRenderers = (Renderer[])RuntimeServices.AddArrays(typeof(Renderer), clickRenderers, new Renderer[]{foundRenderer.gameObject.GetComponent<Renderer>()});
               clickRendererAlphas = (float[])RuntimeServices.AddArrays(typeof(float), clickRendererAlphas, new float[]{foundRenderer.gameObject.GetComponent<Renderer>().material.color.a});
               clickRendererColors = (Color[])RuntimeServices.AddArrays(typeof(Color), clickRendererColors, new Color[]{foundRenderer.gameObject.GetComponent<Renderer>().material.color});
               clickRendererFlashColors = (Color[])RuntimeServices.AddArrays(typeof(Color), clickRendererFlashColors, new Color[]{Color.clear});
               clickRendererFlashing = (bool[])RuntimeServices.AddArrays(typeof(bool), clickRendererFlashing, new bool[]{false});
            }
            ++i;
         }
      }
   }

   /// <summary>
   /// Linear search by object name. The first match wins, and null is returned when nothing
   /// matches.
   /// </summary>
   public override  Collider GetCollider( string objName)  {
      {Component[] colliderList = allColliders;
      {int index = 0; int count = colliderList.Length; for ( ; index < count ; index++) { Component c = colliderList[index];
         Collider col = (Collider)(c);
         if (col.name == objName)  {
            return col;
         }
      }} }
      return null;
   }

   public override  Renderer GetRenderer( string objName)  {
      {Component[] rendererList = allRenderers;
      {int index = 0; int count = rendererList.Length; for ( ; index < count ; index++) { Component c = rendererList[index];
         Renderer ren = (Renderer)(c);
         if (ren.name == objName)  {
            return ren;
         }
      }} }
      return null;
   }

   /// <summary>
   /// Input is handled only while the logic is active, but flashing is animated every frame.
   /// </summary>
   public override  void Update()  {
      base.Update();
      if (isActive)
      {
         commonClickHandler.Update();
         kCameraControl cam = k.cameraManager.GetCurrentCamera();
         RaycastHit[] hits = null;
         // The ray is unlimited in length and uses the camera's culling mask, so only layers that
         // camera draws can be hit.
         hits = Physics.RaycastAll(cam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, cam.GetComponent<Camera>().cullingMask);
         float minDist = float.PositiveInfinity;
         int finalHit = -1;
         {
            int i = 0;
            while (i < hits.Length) {
               RaycastHit hit = hits[i];
               if (hit.collider!=null && hit.distance<minDist)  {
                  minDist = hit.distance;
                  finalHit = i;
               }
               ++i;
            }
         }
         // In Info mode infoId follows the hover and becomes -1 over empty space. In Game mode it
         // keeps the target chosen by GetInfo.
         if (type == LogicNemzetiParkokGameType.Info)  {
            if (finalHit > -1)  {
               infoId = GetInfoId(hits[finalHit].collider);
            } else {
               infoId = -1;
            }
         }
         if (infoId > -1)
         {
            UpdateAlpha();
            if (commonClickHandler.leftButton.click)  {
               if (type == LogicNemzetiParkokGameType.Info)  {
                  SwitchContent(true);
               } else {
                  // A region is accepted only if a hit exists and clicking is still allowed, which
                  // gives one answer per question.
                  if (clickable && finalHit > -1 && hits.Length > finalHit && hits[finalHit].collider!=null)  {
                     if (hits[finalHit].collider == clicks[infoId])  {
                        DoRight();
                        ref Color correctFlashColor = ref clickRendererFlashColors[infoId];
                        correctFlashColor = Color.green;
                        clickRendererFlashing[infoId] = true;
                     } else {
                        DoWrong();
                        ref Color expectedFlashColor = ref clickRendererFlashColors[infoId];
                        expectedFlashColor = Color.green;
                        clickRendererFlashing[infoId] = true;
                        int foundId = GetClickedId(hits[finalHit].collider);
                        if (foundId > -1)  {
                           ref Color clickedFlashColor = ref clickRendererFlashColors[foundId];
                           clickedFlashColor = Color.red;
                           clickRendererFlashing[foundId] = true;
                        }
                     }
                     // Stays off until DoContinueLogic or DoEnterLogic turns it back on.
                     clickable = false;
                  }
               }
            }
         }
         // The click state is cleared each frame, so a click counts only in the frame it was read.
         commonClickHandler.Reset();
         // Second half of the hide-then-show swap started in SwitchContent: once the window has
         // finished hiding, it is refilled with the new infoId.
         if (windowInfo!=null && hideAndShow && infoId > -1 && windowInfo.enabled == false)  {
            SwitchContent(type == LogicNemzetiParkokGameType.Info);
            hideAndShow = false;
         }
         // Like the check above, this skips a missing windowInfo.
         if (windowInfo!=null && windowInfo.enabled != true)  {
            windowInfo.UpdateImages();
         }
      }
      UpdateFlashing();
   }

   public override  int GetClickedId( Collider c)  {
      {
         int i = 0;
         while (i < clicks.Length) {
            if (clicks[i] == c)  {
               return i;
            }
            ++i;
         }
      }
      return -1;
   }

   /// <summary>
   /// Fades each flashing region between its flash colour at zero alpha and at full alpha. tparam
   /// runs from 0.1 to 0.9; for example at Time.time 1.0, PingPong gives 0.6, so tparam is 0.7 and
   /// Color.green is drawn with alpha 0.7.
   /// </summary>
   public override  void UpdateFlashing()  {
      {
         int i = 0;
         while (i < clickRendererFlashing.Length) {
            float tparam = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
            if (clickRendererFlashing[i])  {
               clickRenderers[i].material.color = Color.Lerp(new Color(clickRendererFlashColors[i].r, clickRendererFlashColors[i].g, clickRendererFlashColors[i].b, (float)(0)), clickRendererFlashColors[i], tparam);
            }
            ++i;
         }
      }
   }

   /// <summary>
   /// The current region gets highAlpha and every other region gets its alpha from load time.
   /// UpdateFlashing runs later in the frame, so it overrides this for flashing regions.
   /// </summary>
   public override  void UpdateAlpha()  {
      {
         int i = 0;
         while (i < clickRenderers.Length) {
            if (clickRenderers[i]!=null)  {
               if (i == infoId)  {
                  float nAlpha = highAlpha;
                  Color color = clickRenderers[i].material.color;
                  color.a = nAlpha;
                  clickRenderers[i].material.color = color;
               } else {
                  float nAlpha = clickRendererAlphas[i];
                  Color color = clickRenderers[i].material.color;
                  color.a = nAlpha;
                  clickRenderers[i].material.color = color;
               }
            }
            ++i;
         }
      }
   }

   public override  void SwitchContent()  {
      SwitchContent(true);
   }

   /// <summary>
   /// If the window is closed, the converter is filled for infoId and the window is shown only when
   /// showInfoWindow is true. If the window is open on different content, it is hidden and
   /// hideAndShow is set so Update reopens it. If it is open on the same content, nothing changes.
   /// </summary>
   public override  void SwitchContent( bool showInfoWindow)  {
      if (xmlDataConverter!=null && windowInfo!=null)  {
         if (windowInfo.enabled == false)  {
            xmlDataConverter.xmlChildIndex = xmlChildIndex;
            xmlDataConverter.contentIndex = infoId;
            xmlDataConverter.create = true;
            xmlDataConverter.Update();
            {
               if (showInfoWindow == true)  {
                  if (clickEvent!=null)  {
                     clickEvent.StartEvent();
                  }
                  windowInfo.Show();
               }
            }
         } else {
            if (xmlDataConverter.contentIndex != infoId)  {
               if (showInfoWindow == true)  {
                  windowInfo.Hide();
                  hideAndShow = true;
               }
            }
         }
      }
   }

   /// <summary>
   /// Only Game mode picks targets. Random.Range with ints excludes the maximum, so toCheck is a
   /// valid clicks index. After 100 failed rerolls a region already in the history is accepted.
   /// </summary>
   public override  void GetInfo()  {
      if (type == LogicNemzetiParkokGameType.Game)  {
         int toCheck = UnityEngine.Random.Range(0, clicks.Length);
         int tryWhile = 100;
         {
            for ( ; IsIntInArray(toCheck, infoIdHistory) && tryWhile > 0; --tryWhile) {
               toCheck = UnityEngine.Random.Range(0, clicks.Length);
            }
         }
         infoId = toCheck;
         infoIdHistory = (int[])RuntimeServices.AddArrays(typeof(int), infoIdHistory, new int[]{infoId});
         // Prepares the target's content without opening the window or firing clickEvent.
         SwitchContent(false);
      }
   }

   public override  bool IsIntInArray( int i, int[] array)  {
      {int[] values = array;
      {int index = 0; int count = values.Length; for ( ; index < count ; index++) { int j = values[index];
         if (j == i)  {
            return true;
         }
      }} }
      return false;
   }

   /// <summary>
   /// Same lookup as GetClickedId: the index in clicks, or -1.
   /// </summary>
   public override  int GetInfoId( Collider c)  {
      {
         int i = 0;
         while (i < clicks.Length) {
            if (clicks[i] == c)  {
               return i;
            }
            ++i;
         }
      }
      return -1;
   }

   public override  void ResetLogic() { base.ResetLogic(); }

   public override  void ResetData() { base.ResetData(); }

   public override  void ResetWindows() { base.ResetWindows(); }
}
