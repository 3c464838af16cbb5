/*
 * Serializable data for a grid of cubes and target positions. Each cube or position carries its
 * own three-part grid index, where -1 in every component means unset.
 */
using UnityEngine;

[System.Serializable]
public class IndexLogicAlakzatokKirakasa
{
    /// <summary>
    /// Grid coordinates, with (-1,-1,-1) marking an unassigned index; ResetIndex restores that
    /// state.
    /// </summary>
    public int x;
    public int y;
    public int z;

    public IndexLogicAlakzatokKirakasa()
    {
        x = -1;
        y = -1;
        z = -1;
    }

    public virtual void ResetIndex()
    {
        x = y = z = -1;
    }

    public virtual void CopyValueFrom(int _x, int _y, int _z)
    {
        x = _x;
        y = _y;
        z = _z;
    }

    public virtual void CopyValueFrom(IndexLogicAlakzatokKirakasa source)
    {
        CopyValueFrom(source.x, source.y, source.z);
    }

    /// <summary>
    /// Compares component values, not references, so two separate instances with equal x, y and z
    /// count as equal.
    /// </summary>
    public virtual bool IsEqual(IndexLogicAlakzatokKirakasa source)
    {
        return x == source.x && y == source.y && z == source.z;
    }

    public virtual bool IsEqual(int _x, int _y, int _z)
    {
        return x == _x && y == _y && z == _z;
    }
}

[System.Serializable]
public class CubeLogicAlakzatokKirakasa
{
    public GameObject @object;
    public bool built;
    public IndexLogicAlakzatokKirakasa index;
    public Color origColor;
    public Vector3 origPosition;

    public CubeLogicAlakzatokKirakasa()
    {
        // Each cube gets its own index instance, so CopyValueFrom on one cube's index does not
        // change another cube's.
        index = new IndexLogicAlakzatokKirakasa();
        origPosition = Vector3.zero;
    }
}

[System.Serializable]
public class PositionLogicAlakzatokKirakasa
{
    public GameObject @object;
    public bool empty;
    public IndexLogicAlakzatokKirakasa index;
    public Color origColor;

    public PositionLogicAlakzatokKirakasa()
    {
        // As with cubes, each position owns a separate index that starts unset.
        index = new IndexLogicAlakzatokKirakasa();
    }
}
