/// <summary>
/// A colour as the material gives it (r, g, b, a).
/// </summary>
public class aiColor4D
{
    public readonly float r, g, b, a;

    internal aiColor4D(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}
