/*
 * Pairs one click collider with the kText2D label shown for it.
 */
using System;
using UnityEngine;

[Serializable]
public class LogicQuizTestekCsoportositasaTextData : object
{
    public Collider collider;
    public kText2D text;
}
