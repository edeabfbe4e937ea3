// GeometryFactory imports MyGeometry.Base but uses none of its types; declaring the namespace is
// all it needs.
namespace MyGeometry.Base
{
}
