/*
 * Shows a multiple-choice question and also moves the view to a camera named by the current XML
 * node. Entering hides every 2D text and line of the scene's kTextManager, and exiting shows them
 * again. DoShowQuestion waits for currentNode and joins the root's and the node's "kerdes" text.
 * It matches "nolang_camera" against cameraNames and parses "nolang_helyes" as a comma list of
 * correct answer numbers. It then adds the "valasz1", "valasz2" and following attributes as
 * answers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class LogicQuizCameraMatch : LogicQuiz
{
   public kCameraControl[] cameras= new kCameraControl[]{};
   
   public string[] cameraNames= new string[]{};
   
   private int currentCameraId;
   
   private kTextManager textManager;

   public override  void DoEnterLogic( bool needReset)  {
      base.DoEnterLogic(needReset);
      // The manager is looked up once and cached. If none exists, entering and exiting leave text
      // untouched.
      if (textManager == null)  {
         textManager = (kTextManager)(GameObject.FindObjectOfType(typeof(kTextManager)));
      }
      if (textManager!=null)  {
         {
            int i = 0;
            while (i < textManager.text2Ds.Length) {
               textManager.text2Ds[i].visible = false;
               {
                  int j = 0;
                  while (j < textManager.text2Ds[i].lines.Length) {
                     if (textManager.text2Ds[i].lines[j]!=null)  {
                        textManager.text2Ds[i].lines[j].visible = false;
                     }
                     ++j;
                  }
               }
               ++i;
            }
         }
      }
   }

   public override  void DoContinueLogic() { base.DoContinueLogic(); }

   /// <summary>
   /// Uses the manager cached on enter, so texts are shown again only if they were hidden there.
   /// </summary>
   public override  void DoExitLogic( bool needReset)  {
      base.DoExitLogic(needReset);
      if (textManager!=null)  {
         {
            int i = 0;
            while (i < textManager.text2Ds.Length) {
               textManager.text2Ds[i].visible = true;
               {
                  int j = 0;
                  while (j < textManager.text2Ds[i].lines.Length) {
                     if (textManager.text2Ds[i].lines[j]!=null)  {
                        textManager.text2Ds[i].lines[j].visible = true;
                     }
                     ++j;
                  }
               }
               ++i;
            }
         }
      }
   }

   public override  IEnumerator DoShowQuestion( int shuffle)  {
      while (currentNode == null) {
         yield return new WaitForSeconds(0.5f);
         Debug.Log("!currentNode");
      }
      // feedback is prepared even when this block is skipped.
      if (windowQuiz!=null && gotNodes && currentNode != null)
      {
         int i = 0;
         string question = string.Empty;
         if (allNodes.HasAttribute("kerdes"))  {
            question = RuntimeServices.op_Addition(question, allNodes.attributes["kerdes"] as string);
         }
         if (currentNode.HasAttribute("kerdes"))  {
            question = RuntimeServices.op_Addition(question, currentNode.attributes["kerdes"] as string);
         }
         windowQuiz.SetQuestion(question);
         windowQuiz.ClearAnswers();
         if (currentNode.HasAttribute("nolang_camera"))
         {
            // cameraNames[i] pairs with cameras[i], and only the shorter length is searched. With
            // no match the view stays as it is.
            currentCameraId = -1;
            for (i = 0; i < cameraNames.Length && i < cameras.Length; ++i) {
               if (currentNode.attributes["nolang_camera"] == cameraNames[i])
               {
                  currentCameraId = i;
                  break;
               }
            }
            if (currentCameraId > -1)  {
               k.cameraManager.Match(cameras[currentCameraId].name);
            }
         }
         if (currentNode.HasAttribute("nolang_helyes"))
         {
            // For example "2,4" becomes the numbers 2 and 4, which are compared with the attribute
            // number i below, not with the answer's slot.
            UnityScript.Lang.Array rightAnswers = (UnityScript.Lang.Array)(System.Array)(currentNode.attributes["nolang_helyes"].Split(new char[]{','}));
            for (i = 0; i < rightAnswers.length; ++i) {
               rightAnswers[i] = UnityBuiltins.parseInt(rightAnswers[i] as string);
            }
            int added = 0;
            // Reading stops at the first missing number, so answers must be numbered without gaps,
            // up to 99.
            for (i = 1; i <= 99; ++i) {
               string attributeName = RuntimeServices.op_Addition("valasz", i);
               if (currentNode.HasAttribute(attributeName))
               {
                  string text = currentNode.attributes[attributeName] as string;
                  if (string.IsNullOrEmpty(text) != true && text.Trim() != string.Empty)
                  {
                     // For example, with valasz1 "A", valasz2 blank, valasz3 "C" and nolang_helyes
                     // "3": A takes slot 0, the blank is skipped, and C takes slot 1 and is marked
                     // correct.
                     bool bRight = IsIntInArray(i, rightAnswers);
                     windowQuiz.AddAnswer(text);
                     if (bRight)  {
                        // Uses the count added, so a skipped blank answer does not shift the slot
                        // of later correct answers.
                        windowQuiz.SetCorrectAnswer(added);
                     }
                     ++added;
                  }
               } else {
                  break;
               }
            }
         }
         if (shuffle > 0)  {
            windowQuiz.ShuffleAnswers(shuffle);
         }
         DoShowScore();
         // Shows the window only if it is hidden or fading out, so an already visible quiz is not
         // shown again.
         if (windowQuiz.enabled != true || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)  {
            windowQuiz.Show();
         }
      }
      if (feedback!=null)  {
         feedback.PrepareFeedback();
      }
   }
}
