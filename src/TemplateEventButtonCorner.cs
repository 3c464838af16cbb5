/*
 * A toggle button that, when switched on or off, starts or stops the button event tied to
 * whichever control button is current. SetOn and SetOff both go through OnCornerButtonClick with
 * the button's own id.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventButtonCorner : TemplateEventButtonToggle
{
   public override void Awake ()
   {
      base.Awake();
      // The two appends give "[Corner Button]  " followed by the id, with two spaces.
      this.gameObject.name = "[Corner Button] ";
      this.gameObject.name += " " + this.id;
      this.details = string.Empty;
      // A light blue, from RGB 150, 215, 255, at half opacity.
      this.color = new Color(150.0f / 255.0f, 215.0f / 255.0f, 255.0f / 255.0f, 0.5f);
   }

   public override void Start ()
   {
      base.Start();
   }

   public override void Update ()
   {
      base.Update();
   }

   public override void StartEventSpecific (object[] @params)
   {
   }
   
   public override void SetOn ()
   {
      this.OnCornerButtonClick(new object[]{null, this.id, true});
   }
   
   public override void SetOff ()
   {
      this.OnCornerButtonClick(new object[]{null, this.id, false});
   }

   /// <summary>
   /// The params are sender, id and an on/off bool. The call only acts when the id matches, and it
   /// runs only the first buttonEvents entry whose button id equals the current control button's
   /// id.
   /// </summary>
   public virtual void OnCornerButtonClick (object[] @params)
   {
      object sender = @params[0];
      string id = @params[1] as string;
      string currentButton = k.controlButtons.GetCurrentButton().id;
      bool value = (bool)@params[2];

      if (id == this.id) {
         for (int i = 0; i < this.buttonEvents.Length; ++i) {
            if (this.buttonEvents[i].button.id == currentButton) {
               if (value) this.StartButtonEventOnEnable(i);
               else this.StartButtonEventOnDisable(i);
               break;
            }
         }
      }
   }

   public override void Main ()
   {
   }
}

/// <summary>
/// Describes a change to one corner button. Each set flag says whether the value beside it should
/// be applied.
/// </summary>
[System.Serializable]
public class TemplateEventSetCornerButton
{
   public string id;
   public bool setVisible;
   public bool visible;
   public bool setState;
   public bool state;
}
