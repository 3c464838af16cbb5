/*
 * Holds caption positions and label box sizes that a BattleTitle on the same object copies over
 * its defaults in Awake; its lifecycle methods are empty.
 */
using UnityEngine;

[System.Serializable]
public class BattleTitleRectangleSettingsTitleData
{
  public Vector2 position = Vector2.zero;
}

[System.Serializable]
public class BattleTitleRectangleSettings : MonoBehaviour 
{
    public BattleTitleRectangleSettingsTitleData titleLeft;
    public BattleTitleRectangleSettingsTitleData titleCenter;
    public BattleTitleRectangleSettingsTitleData titleRight;
    
    public float sideLabelHeight = 30;
    public float sideLabelWidth = 160;
    public float centerLabelHeight = 34;
    public float centerLabelWidth = 410;
    
    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
}
