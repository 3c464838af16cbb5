/*
 * Component that links a GameObject to one GalvoDexAppTextElement.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppTextItem : MonoBehaviour
{
    public GalvoDexAppTextElement element;

    public GalvoDexAppTextItem()
    {
    }
}
