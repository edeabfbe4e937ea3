using System;
using Assimp;

/// <summary>
/// Copies the native matrix at construction, row by row: a1..a4 is its first row, a4 the x
/// translation.
/// </summary>
public class aiMatrix4x4
{
    public readonly float a1, a2, a3, a4, b1, b2, b3, b4, c1, c2, c3, c4, d1, d2, d3, d4;

    internal aiMatrix4x4(IntPtr cPtr)
    {
        a1 = AssimpNative.Float(cPtr, 0); a2 = AssimpNative.Float(cPtr, 4); a3 = AssimpNative.Float(cPtr, 8); a4 = AssimpNative.Float(cPtr, 12);
        b1 = AssimpNative.Float(cPtr, 16); b2 = AssimpNative.Float(cPtr, 20); b3 = AssimpNative.Float(cPtr, 24); b4 = AssimpNative.Float(cPtr, 28);
        c1 = AssimpNative.Float(cPtr, 32); c2 = AssimpNative.Float(cPtr, 36); c3 = AssimpNative.Float(cPtr, 40); c4 = AssimpNative.Float(cPtr, 44);
        d1 = AssimpNative.Float(cPtr, 48); d2 = AssimpNative.Float(cPtr, 52); d3 = AssimpNative.Float(cPtr, 56); d4 = AssimpNative.Float(cPtr, 60);
    }
}
