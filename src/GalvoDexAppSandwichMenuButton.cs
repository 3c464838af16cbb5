/*
 * Holds a menu button's panel conditions and a code-set status, initially None.
 */
using UnityEngine;

public class GalvoDexAppSandwichMenuButton : MonoBehaviour
{
    public PanelButtonConditions buttonConditions = new PanelButtonConditions();
    public TriBool statusSetFromCode = TriBool.None;

}
