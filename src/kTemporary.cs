/*
 * Keeps a single scene root object, found by name or created under the service object, under which
 * other code places generated objects, either directly or inside named group children.
 */
using UnityEngine;
/* Temporary object for create all the duplication objects. 
 */

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Objects/Temporary")]
public class kTemporary : kAsset
{
    private GameObject obj;

    public kTemporary()
    {
    }
    public override void Create()
    {
        obj = GameObject.Find(kConstants.MAIN_TEMPORARY);
        if (!(bool)obj)
        {
            obj = new GameObject(kConstants.MAIN_TEMPORARY);
            obj.transform.parent = kService.self.gameObject.transform;
        }
    }
    public override GameObject GetObject()
    {
        return obj;
    }
    public override void Attach(GameObject go, string parentName)
    {
        // Does nothing until Create has set the root, or when go is null.
        if ((bool)obj && (bool)go)
        {
            // Finds an existing group by hierarchy path, so a root named X and group Arrows
            // searches "X/Arrows"; when nothing is found, a new group with that name is created
            // and then parented under the root.
            GameObject group = GameObject.Find(obj.name + "/" + parentName);
            if (!(bool)group)
            {
                group = new GameObject();
                group.name = parentName;
            }
            group.transform.parent = obj.transform;
            go.transform.parent = group.transform;
        }
    }
    public override void Attach(GameObject go)
    {
        if ((bool)obj && (bool)go)
        {
            go.transform.parent = obj.transform;
        }
    }
    public override void Attach(Transform t, string parentName)
    {
        Attach(t.gameObject, parentName);
    }
    public override void Attach(Transform t)
    {
        Attach(t.gameObject);
    }
    public override void Main()
    {
    }
}
