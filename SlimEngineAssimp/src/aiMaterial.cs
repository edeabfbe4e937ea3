using System;
using System.Runtime.InteropServices;
using Assimp;

/// <summary>
/// A material of the scene, read by key on access. A colour or value the material lacks reads as
/// zero, a missing texture as null.
/// </summary>
public class aiMaterial
{
    private readonly IntPtr cPtr;

    internal aiMaterial(IntPtr cPtr)
    {
        this.cPtr = cPtr;
    }

    public aiColor4D Ambient
    {
        get { return Color("$clr.ambient"); }
    }

    public aiColor4D Diffuse
    {
        get { return Color("$clr.diffuse"); }
    }

    public aiColor4D Emissive
    {
        get { return Color("$clr.emissive"); }
    }

    public aiColor4D Specular
    {
        get { return Color("$clr.specular"); }
    }

    public float Shininess
    {
        get
        {
            float[] value = new float[1];
            uint max = 1;
            AssimpNative.aiGetMaterialFloatArray(cPtr, "$mat.shininess", 0, 0, value, ref max);
            return value[0];
        }
    }

    /// <summary>
    /// The file name of the first diffuse texture (texture type 1), as the model file writes it.
    /// </summary>
    public string TextureDiffuse0
    {
        get
        {
            IntPtr block = Marshal.AllocHGlobal(AssimpNative.StringSize);
            try
            {
                return AssimpNative.aiGetMaterialString(cPtr, "$tex.file", 1, 0, block) == 0 ? AssimpNative.String(block) : null;
            }
            finally
            {
                Marshal.FreeHGlobal(block);
            }
        }
    }

    private aiColor4D Color(string key)
    {
        float[] c = new float[4];
        AssimpNative.aiGetMaterialColor(cPtr, key, 0, 0, c);
        return new aiColor4D(c[0], c[1], c[2], c[3]);
    }
}
