/*
 * Picker row helpers: one hides a picker and clears its PickerHolder children, the other reports
 * this row's picker_text label as the pick.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalvoDexAppPickerItem : MonoBehaviour
{
    public virtual void DestroyPicker(GameObject picker)
    {
        picker.SetActive(false);
        m3DStatic.DestroyAllChildren(m3DStatic.FindObject(picker, "PickerHolder"));
    }

    public virtual void PickerCallback()
    {
        GalvoDexAppPicker.HandlePick(m3DStatic.FindObject(this.gameObject, "picker_text").GetComponent<Text>().text);
    }
}
