/*
 * Scales a button thumbnail down to a target size a slice at a time, and describes a screen
 * rectangle with helpers for placing elements inside it. The AsyncThumbnailScaleData constructor
 * runs Initialize to create the result texture and sampling steps. Repeated Update calls then fill
 * the output pixel buffer, and once the last pixel is written Apply uploads it, puts it into
 * controlButtonStruct.thumbnail and sets done. VirtualScreenRect derives width and height from its
 * edges in Update, and its centering helpers read those values.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class AsyncThumbnailScaleData {
    [global::UnityEngine.HideInInspector]
    public string name;
    public ControlButtonStruct controlButtonStruct;
    public int targetWidth;
    public int targetHeight;
    public Texture2D result;
    public bool done;
    private global::UnityEngine.Color[] rpixels;
    private float incX;
    private float incY;
    private float thresX;
    private float thresY;
    private global::UnityEngine.Color32[] tempC;
    private int px;
    private int segmentSize;
    /// <summary>
    /// The nine samples of a 3x3 neighbourhood around each output pixel, from p0 at offset
    /// (-thresX, -thresY) to p8 at (+thresX, +thresY), with p4 at the centre.
    /// </summary>
    private global::UnityEngine.Color p0, p1, p2, p3, p4, p5, p6, p7, p8;
    private float r, g, b, a;

    public AsyncThumbnailScaleData(ControlButtonStruct _controlButtonStruct, int _targetWidth, int _targetHeight)
    {
        name = _controlButtonStruct.id;
        controlButtonStruct = _controlButtonStruct;
        // Each Update call covers ten output rows, so a 64x64 target gets 640 pixels per call and
        // finishes in seven calls.
        segmentSize = _targetWidth * 10;
        targetWidth = _targetWidth;
        targetHeight = _targetHeight;
        Initialize();
    }

    public virtual void Initialize()
    {
        Texture2D tmpT = controlButtonStruct.thumbnail;
        result = new Texture2D(targetWidth, targetHeight, tmpT.format, true);
        rpixels = result.GetPixels(0);
        incX = 1.0f / (float)targetWidth * 1.0f;
        incY = 1.0f / (float)targetHeight * 1.0f;
        // One source texel in UV units, so neighbour samples land one texel from the centre; a
        // 256-wide source gives thresX = 1/256.
        thresX = 1.0f / tmpT.width * 1.0f;
        thresY = 1.0f / tmpT.height * 1.0f;
        // When the texture is not shrinking on an axis, both offsets are zeroed, so all nine
        // samples coincide and the blend becomes a single bilinear lookup.
        if ((targetWidth  >= tmpT.width || targetHeight  >= tmpT.height))
        {
            thresX = 0;
            thresY = 0;
        } else 
        if ((targetWidth  < tmpT.width / 8 && targetHeight  < tmpT.height / 8))
        {
            tempC = tmpT.GetPixels32(0);
            
            tmpT.SetPixels32(tempC, 0);
            
        } else 
        if ((targetWidth  < tmpT.width / 4 && targetHeight  < tmpT.height / 4))
        {
            tempC = tmpT.GetPixels32(0);

            tmpT.SetPixels32(tempC, 0);
        } else 
        if ((targetWidth  < tmpT.width / 2 && targetHeight  < tmpT.height / 2))
        {
            tempC = tmpT.GetPixels32(0);

            tmpT.SetPixels32(tempC, 0);
        }
    }

    public virtual void Update()
    {
        int idx = 0;
        Texture2D tmpT = controlButtonStruct.thumbnail;
        for (idx = 0; idx < segmentSize; idx++)
        {
            if ((!done))
            {
                // px maps to column px % targetWidth and row px / targetWidth; with targetWidth 64
                // and px 130 that is column 2, row 2, a centre UV of (0.03125, 0.03125).
                p0 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)) - (thresX), (incY) * Mathf.Floor((float)(px / targetWidth)) - (thresY));
                p1 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)) - (0), (incY) * Mathf.Floor((float)(px / targetWidth)) - (thresY));
                p2 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)) + (thresX), (incY) * Mathf.Floor((float)(px / targetWidth)) - (thresY));
                p3 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)) - (thresX), (incY) * Mathf.Floor((float)(px / targetWidth)));
                p4 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)), (incY) * Mathf.Floor((float)(px / targetWidth)));
                p5 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)) + (thresX), (incY) * Mathf.Floor((float)(px / targetWidth)));
                p6 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)) - (thresX), (incY) * Mathf.Floor((float)(px / targetWidth)) + (thresY));
                p7 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)), (incY) * Mathf.Floor((float)(px / targetWidth)) + (thresY));
                p8 = tmpT.GetPixelBilinear((incX) * ((float)(px % targetWidth)) + (thresX), (incY) * Mathf.Floor((float)(px / targetWidth)) + (thresY));
                // p1, p3, p5 and p7 are added twice. That gives weight 1 to the four corners and
                // the centre and weight 2 to the four edges, summing to 13.
                r = (p0.r + p1.r + p2.r + p3.r + p4.r + p5.r + p6.r + p7.r + p8.r + p1.r + p3.r + p5.r + p7.r) / 13;
                g = (p0.g + p1.g + p2.g + p3.g + p4.g + p5.g + p6.g + p7.g + p8.g + p1.g + p3.g + p5.g + p7.g) / 13;
                b = (p0.b + p1.b + p2.b + p3.b + p4.b + p5.b + p6.b + p7.b + p8.b + p1.b + p3.b + p5.b + p7.b) / 13;
                a = (p0.a + p1.a + p2.a + p3.a + p4.a + p5.a + p6.a + p7.a + p8.a + p1.a + p3.a + p5.a + p7.a) / 13;
                ref global::UnityEngine.Color local = ref rpixels[px];
                local = new global::UnityEngine.Color(r, g, b, a);
                px++;
                // Apply runs once, for the pixel that fills the buffer, and break ends the loop.
                // Later Update calls do no work because done is set.
                if ((px  >= rpixels.Length))
                {
                    Apply();
                    break;
                }
            }
        }
    }

    public virtual void Apply()
    {
        name = RuntimeServices.op_Addition(name, " - Done!");
        // result has a mip chain, and Apply with default arguments rebuilds the lower levels from
        // level 0 before uploading.
        result.SetPixels(rpixels, 0);
        result.Apply();
        controlButtonStruct.thumbnail = result;
        done = true;
    }

}

[Serializable]
public class VirtualScreenRect {
    [global::UnityEngine.HideInInspector]
    public int width;
    [global::UnityEngine.HideInInspector]
    public int height;
    public int left;
    public int right;
    public int top;
    public int bottom;
    private bool bxu;

    public VirtualScreenRect(int _left, int _right, int _top, int _bottom)
    {
        if (bxu)
        {
        }
        else
        {
            bxu = true;
        }

        left = _left;
        right = _right;
        top = _top;
        bottom = _bottom;
        Update();
    }

    public VirtualScreenRect()
    {
        if (bxu)
        {
        }
        else
        {
            bxu = true;
        }

        new VirtualScreenRect(0, 0, 0, 0);
    }

    public virtual void Update()
    {
        // Abs keeps sizes positive whatever order the edges are given in. The values are cached,
        // so call Update after changing an edge.
        width = Math.Abs(right - left);
        height = Math.Abs(bottom - top);
    }

    public virtual int Top(int elementHeight)
    {
        return top + elementHeight;
    }

    public virtual int Bottom(int elementHeight)
    {
        // Bottom edge 500 with elementHeight 20 gives 480.
        return bottom - elementHeight;
    }

    public virtual int Left(int elementWidth)
    {
        return left + elementWidth;
    }

    public virtual int Right(int elementWidth)
    {
        return right - elementWidth;
    }

    public virtual int HorzCenter(int elementWidth)
    {
        // Integer division truncates: left 10, right 111 and elementWidth 41 give width 101, so
        // the result is 10 + (50 - 20) = 40.
        return left + (width / 2 - elementWidth / 2);
    }

    public virtual int VertCenter(int elementHeight)
    {
        return top + (height / 2 - elementHeight / 2);
    }
}
