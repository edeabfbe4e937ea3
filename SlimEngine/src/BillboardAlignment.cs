/*
 * Lists the billboard orientation choices, including no alignment.
 */
using SlimDX;

namespace SlimEngine
{
    public enum BillboardAlignment
    {
        YAxisAligned,
        CameraAligned,
        None
    }
}
