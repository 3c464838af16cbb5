/*
 * Holds an ordered list of WindowImageStruct entries. AddImage appends by building a new array one
 * element longer, starting from an empty array.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;

[Serializable()]
public class WindowImageGroupStruct
{
    public WindowImageStruct[] imageData;
    public WindowImageGroupStruct()
    {
        imageData = new WindowImageStruct[0];
    }

    public virtual void AddImage(WindowImageStruct image)
    {
        imageData = (WindowImageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowImageStruct), imageData, new WindowImageStruct[]{image});
    }
}
