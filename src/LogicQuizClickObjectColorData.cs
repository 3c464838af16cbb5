/*
 * Records the _Color value of each renderer material that has that property, in material order,
 * skipping materials without it.
 */
using UnityEngine;

/// <summary>
/// Helper class to keep original objects colors.
/// </summary>
[System.Serializable]
public class LogicQuizClickObjectColorData
{
    public Color[] materialColor;

    public LogicQuizClickObjectColorData(Renderer renderer)
    {
        materialColor = new Color[0];
        int i = 0;
        materialColor = new Color[0];
        i = 0;
        // materialColor indexes line up with material indexes only when every material has _Color;
        // otherwise later colors shift down.
        while (i < (renderer.materials).Length)
        {
            if ((renderer.materials[i]).HasProperty("_Color"))
                materialColor = (Color[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Color), materialColor, new Color[] { (renderer.materials[i]).GetColor("_Color") });
            i++;
        }
    }
}
