using UnityEngine;

/// <summary>
/// LogicQuizClickObjectData holds object (mesh to edit) data
/// </summary>
[System.Serializable]
public class LogicQuizClickObjectData
{
    /// <summary>
    /// Hidden from the inspector but still serialized, since it stays public.
    /// </summary>
    [HideInInspector]
    public string name;
    public GameObject @object;
    public Collider click;
    public kCameraControl camera;
    public bool hidden;
    [HideInInspector]
    public GameObject[] objects;
    [HideInInspector]
    public LogicQuizClickObjectColorData[] originalObjectColors;
    [HideInInspector]
    public int index;
    [HideInInspector]
    public Color flashObjectColor;
    [HideInInspector]
    public bool queue;
    /// <summary>
    /// If struct is assigned - queue flies objects in given order, otherwise takes one object at time
    /// </summary>
    [HideInInspector]
    public LogicQuizClickObjectQueueIndexData[] queueIndexes;

    /// <summary>
    /// The arrays start empty rather than null, so a new entry has no objects, stored colours or
    /// queue indexes.
    /// </summary>
    public LogicQuizClickObjectData()
    {
        objects = new GameObject[0];
        originalObjectColors = new LogicQuizClickObjectColorData[0];
        queueIndexes = new LogicQuizClickObjectQueueIndexData[0];
    }
}
