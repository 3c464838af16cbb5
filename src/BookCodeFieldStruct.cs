/*
 * Serializable pairing of an input field with an integer length.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class BookCodeFieldStruct
{

    public InputField field;
    public int fieldLength;

}
