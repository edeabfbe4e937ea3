/// <summary>
/// A colour with components from 0 to 1.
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
