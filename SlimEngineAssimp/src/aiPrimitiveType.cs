/// <summary>
/// The kinds of primitive a mesh holds, at the native library's flag values.
/// </summary>
public enum aiPrimitiveType
{
    aiPrimitiveType_POINT = 0x1,
    aiPrimitiveType_LINE = 0x2
}
