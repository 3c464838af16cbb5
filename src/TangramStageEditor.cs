/*
 * Lets a user build tangram layouts on a grid of cells and capture them as images, where a layout
 * is a string of digits with one digit per cell. While the game is playing, Update polls the
 * inspector bool flags, loads combinations by index, and turns mouse hover and clicks into piece
 * previews and piece toggles on the cells. After cells change, DoCopy refreshes every
 * TangramCopyTransforms object found at Start. DoShoot runs a timed coroutine that hides the game
 * layers from the camera manager's cameras, lays out a combination and reads a render texture into
 * shotTexture. It then sends the image to sendObjects, clears the table and restores each camera's
 * culling mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using RegexOptions = System.Text.RegularExpressions.RegexOptions;
using Type = System.Type;

[System.Serializable]
[ExecuteInEditMode]
public class TangramStageEditor : MonoBehaviour
{
   public LayerMask gameLayerMask;
   /// <summary>
   /// Holds one character per cell, in the order of cells. In the click handling, 0 means empty, 5
   /// the rectangle piece, and 1 to 4 the triangle pieces at 0, 90, 180 and 270.
   /// </summary>
   public string currentCombination = string.Empty;
   public string[] combinationStrings = new string[0];
   /// <summary>
   /// Clamped every play-mode frame to the range of combinationStrings. When it differs from the
   /// value in the last frame, that entry is loaded onto the cells.
   /// </summary>
   public int combinationIndex = 0;
   /// <summary>
   /// The bools from here through doShoot act as one-shot inspector buttons: Update runs the
   /// matching action and sets the flag back to false.
   /// </summary>
   public bool printCombinationStrings = false;
   public bool getCombinationStrings = false;
   public bool getRandomCombination = false;
   public bool prevIndex = false;
   public bool nextIndex = false;
   public bool doShoot = false;
   public Texture2D shotTexture;
   /// <summary>
   /// Receive SetCurrentCombination after every left click, and SendCombinationExample after a
   /// shot, through SendMessage.
   /// </summary>
   public GameObject[] sendObjects = new GameObject[0];
   public GameObject instancesParent;
   public Camera renderCameraDouble;
   public Camera renderCameraQuad;
   /// <summary>
   /// Cell i reads and writes character i of a combination string, so this order must match the
   /// strings.
   /// </summary>
   public TangramCellManager[] cells = new TangramCellManager[0];
   public string imagePrefix = "card_";
   public string imagePostfixDouble = "_double";
   public string imagePostfixQuad = "_quad";

   /// <summary>
   /// True while the DoShoot coroutine runs, so Update does no hover or click editing during a
   /// capture.
   /// </summary>
   private bool shooting = false;
   private bool filled = false;
   private bool clicked = false;
   private TangramCopyTransforms[] copies = new TangramCopyTransforms[0];
   private CommonClickHandler commonClickHandler;
   /// <summary>
   /// Starts at 0 like combinationIndex, so entry 0 is only applied once the index moves away and
   /// comes back.
   /// </summary>
   private int lastCombinationIndex;
   private string lastCombination = string.Empty;
   /// <summary>
   /// Parallel to cameraCullingMasks: entry i is a camera, and the mask it had when
   /// ExcludeGameLayerMask first met it.
   /// </summary>
   private Camera[] cameras = new Camera[0];
   private int[] cameraCullingMasks = new int[0];
   private kInput input;

   public virtual string[] GetCombinationStrings ()
   {
      // Looks in a cards folder one level above the data path, and only at PNG files.
      string[] files = Directory.GetFiles (UnityEngine.Application.dataPath + "/../cards", "*.png");
      return GetCombinationStrings (files);
   }

   /// <summary>
   /// Takes the text between the prefix and a postfix. For example, "card_123450000_double.png" has
   /// the prefix at 0, the text starts at 5 and "_double" is at 14, so Substring(5, 9) gives
   /// "123450000".
   /// </summary>
   public virtual string[] GetCombinationStrings (string[] cardNames)
   {
      string[] newArray = new string[0];
      for (int i = 0; i < cardNames.Length; ++i) {
         string newCombination = string.Empty;
         string startStr = imagePrefix;
         string endStrDouble = imagePostfixDouble;
         string endStrQuad = imagePostfixQuad;

         int startIndex = cardNames[i].IndexOf(startStr);
         int endIndexDouble = cardNames[i].IndexOf(endStrDouble);
         int endIndexQuad = cardNames[i].IndexOf(endStrQuad);

         // A name with no prefix, or with neither postfix, leaves newCombination empty and
         // AddCombination drops it. The double postfix is checked before the quad one.
         if (startIndex > -1) {
            if (endIndexDouble > -1) {
               newCombination =
                  cardNames[i].Substring(
                     startIndex + startStr.Length,
                     endIndexDouble - (startIndex + startStr.Length)
                     );
            }
            else if (endIndexQuad > -1) {
               newCombination =
                  cardNames[i].Substring(
                     startIndex + startStr.Length,
                     endIndexQuad - (startIndex + startStr.Length)
                     );
            }
         }

         // The double and quad images of the same layout give the same string, so only one entry
         // is kept.
         newArray = this.AddCombination(newCombination, newArray);
      }

      return newArray;
   }

   /// <summary>
   /// Returns a new, longer array only when the combination is non-empty and not yet present.
   /// Otherwise it returns the given array, so callers must use the return value.
   /// </summary>
   public virtual string[] AddCombination (string combination, string[] thisCombinationStrings)
   {
      if (combination != string.Empty) {
         if (!this.IsStringInArray(combination, thisCombinationStrings)) {
            thisCombinationStrings =
               thisCombinationStrings
               .Concat(new string[]{combination})
               .ToArray();
         }
      }

      return thisCombinationStrings;
   }

   public virtual bool IsStringInArray (string s, string[] array)
   {
      for (int i = 0; i < array.Length; ++i) {
         if (s == array[i]) {
            return true;
         }
      }

      return false;
   }

   public virtual void PrintCombinationStrings ()
   {
      string str = string.Empty;
      // Builds one tab-indented XML-style line per stored string, with that string as the id and a
      // fixed difficulty of 0, and logs them all as one message.
      for (int i = 0; i < this.combinationStrings.Length; i++) {
         str +=
            "\t<kerdes nolang_id=" + "\"" + this.combinationStrings[i] + "\" nolang_difficulty=\"0\" />" + "\n";
      }

      Debug.Log (str);
   }

   /// <summary>
   /// No bounds check here or in NextIndex; Update clamps the index on the same frame.
   /// </summary>
   public virtual void PrevIndex ()
   {
      this.combinationIndex -= 1;
   }

   public virtual void NextIndex ()
   {
      this.combinationIndex += 1;
   }

   public virtual void UseCombination ()
   {
      // An index outside the array does nothing.
      if (this.combinationStrings.Length > this.combinationIndex && this.combinationIndex > -1) {
         this.currentCombination = this.combinationStrings[this.combinationIndex];
         this.SetCellCombination();
      }
   }

   public virtual string GetRandomCombination ()
   {
      string str = string.Empty;
      // Builds nine digits, each from 0 to 5 because the integer Random.Range excludes its
      // maximum; for example "031500042".
      for (int i = 0; i < 9; i++) {
         int random = UnityEngine.Random.Range(0, 6);
         str += random;
      }

      return str;
   }

   public virtual void SetCellCombination ()
   {
      this.SetCellCombination(this.currentCombination);
   }

   /// <summary>
   /// The string needs at least as many digit characters as there are cells, or int.Parse or the
   /// indexer throws. Extra characters are ignored.
   /// </summary>
   public virtual void SetCellCombination (string combination)
   {
      for (int i = 0; i < this.cells.Length; i++) {
         // Adding string.Empty turns the char into a one-character string for int.Parse.
         this.cells[i].SetCombinationNumber(int.Parse(combination[i] + string.Empty));
      }
      this.DoCopy();
   }
   
   /// <summary>
   /// Does the reverse of SetCellCombination: it reads each cell's number back into
   /// currentCombination in cell order.
   /// </summary>
   public virtual void UpdateCurrentCombination ()
   {
      this.currentCombination = string.Empty;
      for (int i = 0; i < this.cells.Length; i++) {
         this.currentCombination += this.cells[i].GetCombinationNumber();
      }      
   }

   public virtual void Start ()
   {
      // In edit mode nothing is set here, so copies stays empty and commonClickHandler stays null.
      if (UnityEngine.Application.isPlaying) { 
         this.copies = FindObjectsOfType(typeof(TangramCopyTransforms)) as TangramCopyTransforms[];
         this.commonClickHandler = new CommonClickHandler(10, 0.025f);
      }
   }

   public virtual void Update ()
   {
      // Searched for every frame until found, in edit mode as well as in play mode.
      if (!this.input) input = FindObjectOfType(typeof(kInput)) as kInput;
      if (UnityEngine.Application.isPlaying) {
         if (this.getCombinationStrings){
            this.combinationStrings = this.GetCombinationStrings();
            this.getCombinationStrings = false;
         }
         
         if (this.printCombinationStrings){
            this.PrintCombinationStrings();
            this.printCombinationStrings = false;
         }
         
         if (this.prevIndex){
            this.PrevIndex();
            this.prevIndex = false;
         }
         
         if (this.nextIndex){
            this.NextIndex();
            this.nextIndex = false;
         }
         
         if (this.doShoot){
            this.DoShoot();
            this.doShoot = false;
         }

         if (this.getRandomCombination){
            this.currentCombination = this.GetRandomCombination();
            this.getRandomCombination = false;
         }
         
         // With an empty combinationStrings the upper bound becomes -1.
         this.combinationIndex =
            Mathf.Clamp(this.combinationIndex, 0, this.combinationStrings.Length - 1);
         if (this.combinationIndex != this.lastCombinationIndex) {
            this.UseCombination();
            this.lastCombinationIndex = this.combinationIndex;
         }

         // The click is read once into clicked so that one click toggles at most one piece below.
         this.commonClickHandler.Update();
         this.clicked = this.commonClickHandler.leftButton.click;
         if (k.cameraManager.GetCurrentCamera().GetComponent<Camera>()) {
            Ray mousePos =
               k.cameraManager.GetCurrentCamera().GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            bool raycast = Physics.Raycast(mousePos, out hit, Mathf.Infinity);
            
            // All ghosts are cleared every frame, so only the piece under the cursor this frame
            // shows a preview.
            for (int j = 0; j < this.cells.Length; ++j) {
               this.cells[j].ResetGhostNumber();
            }
            
            // Editing needs a physics hit, no capture in progress, and the mouse and touch input
            // reported free.
            if (raycast && !this.shooting && this.input.IsMouseFree() && input.IsTouchFree()) {
               foreach (TangramCellManager cell in this.cells) {
                  // Each of a cell's five colliders maps to one piece number: rectangle to 5, and
                  // triangle0, 90, 180 and 270 to 1 to 4. A click toggles filled and writes that
                  // number, or 0 when the cell becomes empty.
                  if (hit.collider == cell.colliders.rectangle) {
                     if (!cell.filled) cell.SetGhostNumber(5);
                     if (this.clicked) {
                        cell.filled = !cell.filled;
                        // Clearing clicked stops the same click from toggling a second cell in
                        // this loop.
                        this.clicked = false;
                        cell.SetCombinationNumber(
                           (!cell.filled ? 0 : 5)
                        );
                        this.DoCopy();
                     }
                  }
                  else if (hit.collider == cell.colliders.triangle0) {
                     if (!cell.filled) cell.SetGhostNumber(1);
                     if (this.clicked) {
                        cell.filled = !cell.filled;
                        this.clicked = false;
                        cell.SetCombinationNumber(
                            (!cell.filled ? 0 : 1)
                        );
                        this.DoCopy();
                     }
                  }
                  else if (hit.collider == cell.colliders.triangle90) {
                     if (!cell.filled) cell.SetGhostNumber(2);
                     if (this.clicked) {
                        cell.filled = !cell.filled;
                        this.clicked = false;
                        cell.SetCombinationNumber(
                            (!cell.filled ? 0 : 2)
                        );
                        this.DoCopy();
                     }
                  }
                  else if (hit.collider == cell.colliders.triangle180) {
                     if (!cell.filled) cell.SetGhostNumber(3);
                     if (this.clicked) {
                        cell.filled = !cell.filled;
                        this.clicked = false;
                        cell.SetCombinationNumber(
                            (!cell.filled ? 0 : 3)
                        );
                        this.DoCopy();
                     }
                  }
                  else if (hit.collider == cell.colliders.triangle270) {
                     if (!cell.filled) cell.SetGhostNumber(4);
                     if (this.clicked) {
                        cell.filled = !cell.filled;
                        this.clicked = false;
                        cell.SetCombinationNumber(
                            (!cell.filled ? 0 : 4)
                        );
                        this.DoCopy();
                     }
                  }
               }
            }
            // Reset so a click that hit nothing does not carry over.
            this.clicked = false;
         }

         // Uses the handler's own flag rather than clicked, so every left click sends the
         // combination, even one that hit no cell.
         if (this.commonClickHandler.leftButton.click) this.SendCurrentCombination();

         // Must come after every read of the click state in this frame.
         this.commonClickHandler.Reset();
      }
   }

   public virtual string GetCurrentCombination ()
   {
      return currentCombination;
   }

   public virtual void SendCurrentCombination ()
   {
      this.UpdateCurrentCombination();
      for (int i = 0; i < this.sendObjects.Length; i++) {
         // Rebuilds currentCombination from the cells first, so receivers get the layout as it is
         // now.
         this.sendObjects[i].SendMessage("SetCurrentCombination", new string[]{this.currentCombination, null});
      }
   }
   
   public virtual void SendCombinationExample ()
   {
      for (int i = 0; i < this.sendObjects.Length; i++) {
         // Sends the last captured texture together with the combination. shotTexture is null if
         // no shot has finished yet.
         this.sendObjects[i].SendMessage(
            "SendCombinationExample",
            new object[]{this.currentCombination, this.shotTexture, null}
         );
      }
   }

   public virtual void DoCopy ()
   {
      // copies is filled only in Start during play mode, so this does nothing in edit mode.
      foreach (TangramCopyTransforms copy in this.copies) { 
         copy.Refresh();
      }
   }

   public virtual void SetLayer (int layer)
   {
      for (int i = 0; i < this.cells.Length; i++) {
         this.cells[i].SetLayer(layer);
      }
      for (int i = 0; i < this.copies.Length; i++) {
         this.copies[i].SetLayer(layer);
      }
   }

   public virtual void ResetTable ()
   {
      for (int i = 0; i < this.cells.Length; i++) {
         this.cells[i].SetCombinationNumber(0);
      }
      this.DoCopy();
   }

   public virtual void DoShoot ()
   {
      StartCoroutine(
         DoShoot(this.currentCombination, LogicTangramRenderAlign.Normal, LogicTangramType.Quad)
      );
   }
   
   /// <summary>
   /// Each 0.25 s wait lets one change settle before the next step: camera align, then layer masks
   /// and cell layout, then copies, then the capture. The table is reset and the masks restored
   /// only after the texture has been sent.
   /// </summary>
   public virtual IEnumerator DoShoot (
      string combination, LogicTangramRenderAlign align, LogicTangramType type
   )
   {
      this.shooting = true;
      this.shotTexture = null;
      this.SetCameraAlign(align);
      // The string stays in currentCombination after the table is reset at the end.
      this.currentCombination = combination;
      yield return new WaitForSeconds(0.25f);
      this.ExcludeGameLayerMask();
      this.SetCellCombination(combination);
      yield return new WaitForSeconds(0.25f);
      this.DoCopy();
      yield return new WaitForSeconds(0.25f);
      this.Shoot(type);
      yield return new WaitForSeconds(0.25f);
      this.SendCombinationExample();
      this.ResetTable();
      this.ResetGameLayerMask();
      this.shooting = false;
   }

   /// <summary>
   /// Removes every layer set in gameLayerMask from each camera of the camera manager, so only the
   /// other layers render into the shot.
   /// </summary>
   public virtual void ExcludeGameLayerMask ()
   {
      for (int i = 0; i < k.cameraManager.cameras.Length; ++i) {
         Camera cam =
            k.cameraManager.cameras[i].GetComponent<Camera>();
         
         // A camera's original mask is stored only the first time it is seen. Later calls do not
         // overwrite it, so ResetGameLayerMask always restores that first mask.
         if (cam && !this.IsCameraInArray(cam, this.cameras)) {
            this.cameras =
               this.cameras.Concat(new Camera[]{cam})
               .ToArray();
            this.cameraCullingMasks =
               this.cameraCullingMasks.Concat(new int[]{cam.cullingMask})
               .ToArray();
         }

         // For example, if layer 8 is in gameLayerMask, bit 256 is cleared from cullingMask.
         for (int j = 0; j < 32; ++j) {
            if (this.IsLayerOnLayerMask(j, this.gameLayerMask) != 0) {
               cam.cullingMask &= ~(1 << (j & 31));
            }
         }
      }
   }

   public virtual bool IsCameraInArray (Camera cam, Camera[] array)
   {
      for (int i = 0; i < array.Length; ++i) {
         if (cam == array[i]) {
            return true;
         }
      }
      
      return false;
   }

   public virtual void Shoot (LogicTangramType type)
   {
      RenderTexture oldRT = null;

      // Picks the quad or the double render camera. The chosen camera must have a target texture.
      if (type == LogicTangramType.Quad) {
         oldRT = this.renderCameraQuad.targetTexture;
      }
      else if (type == LogicTangramType.Double) {
         oldRT = this.renderCameraDouble.targetTexture;
      }

      // ReadPixels copies from the active render texture, so it is made active first and cleared
      // afterwards.
      RenderTexture.active = oldRT;

      this.shotTexture = new Texture2D(oldRT.width, oldRT.height, TextureFormat.RGB24, false);
      this.shotTexture.ReadPixels(new Rect(0.0f, 0.0f, oldRT.width, oldRT.height), 0, 0);
      this.shotTexture.Apply();
      RenderTexture.active = null;
   }

   public virtual void ResetGameLayerMask ()
   {
      // Every stored camera gets back the culling mask it had before its game layers were stripped.
      for (int i = 0; i < cameras.Length; ++i) {
         if (cameras[i]) {
            cameras[i].cullingMask = this.cameraCullingMasks[i];
         }
      }
   }

   /// <summary>
   /// Returns the mask's bit for that layer, or 0 if it is not set. For example, layer 8 with mask
   /// value 0x100 gives 256.
   /// </summary>
   public virtual int IsLayerOnLayerMask (int layer, LayerMask layerMask)
   {
      return layerMask.value & 1 << layer;
   }

   public virtual void SetCameraAlign (LogicTangramRenderAlign align)
   {
      // Does nothing unless both render cameras are set. Normal sets the parents' Y rotation to 0
      // with orthographic size 10.5; any other align sets 45 degrees with size 15.
      if (this.renderCameraDouble && this.renderCameraQuad) {
         if (align == LogicTangramRenderAlign.Normal) {
            Vector3 doubleAngles = this.renderCameraDouble.transform.parent.localEulerAngles;
            doubleAngles.y = 0;
            this.renderCameraDouble.transform.parent.localEulerAngles = doubleAngles;
            Vector3 quadAngles = this.renderCameraQuad.transform.parent.localEulerAngles;
            quadAngles.y = 0;
            this.renderCameraQuad.transform.parent.localEulerAngles = quadAngles;
            this.renderCameraDouble.orthographicSize = 10.5f;
            this.renderCameraQuad.orthographicSize = 10.5f;
         }
         else {
            Vector3 doubleAngles = this.renderCameraDouble.transform.parent.localEulerAngles;
            doubleAngles.y = 45;
            this.renderCameraDouble.transform.parent.localEulerAngles = doubleAngles;
            Vector3 quadAngles = this.renderCameraQuad.transform.parent.localEulerAngles;
            quadAngles.y = 45;
            this.renderCameraQuad.transform.parent.localEulerAngles = quadAngles;
            this.renderCameraDouble.orthographicSize = 15;
            this.renderCameraQuad.orthographicSize = 15;
         }
      }
   }

   public virtual void Main ()
   {
   }
}
