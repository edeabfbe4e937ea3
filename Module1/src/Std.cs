/*
 * Declares the plain data layouts that Module1's helpers read and write. Tag structs carry no data
 * and only steer which overload is chosen. Each iterator struct wraps a single element pointer in
 * _Ptr, with no behaviour of its own, and Module1 accesses that field directly. Several distinct
 * iterator types share each element type so that separate helper overloads can be told apart. The
 * vector structs have their size pinned so that pointer steps over arrays of them move exactly 24
 * bytes, and each embeds an empty allocator struct.
 */
using System.Runtime.InteropServices;

namespace std
{
    // Tags: empty types that only pick an overload.
    internal struct random_access_iterator_tag { }
    /// <summary>
    /// The scalar and non-scalar pointer tags differ only in type.
    /// </summary>
    internal struct _Scalar_ptr_iterator_tag { }
    internal struct _Nonscalar_ptr_iterator_tag { }
    /// <summary>
    /// This is the tag every unwrap helper in Module1 takes; its value is never read.
    /// </summary>
    internal struct _Different_checked_iterator_base_type_tag { }
    internal struct oy { }

    // Iterators over the vectors' elements, with their unwrapped forms and comparison views: each
    // holds the pointer to its element.
    internal unsafe struct ct { internal float* _Ptr; }
    /// <summary>
    /// cu is the form fdu writes and fku unwraps. It holds the same float* as ct; only the type
    /// differs.
    /// </summary>
    internal unsafe struct cu { internal float* _Ptr; }
    internal unsafe struct cv { internal float* _Ptr; }
    /// <summary>
    /// gl is the unwrapped float iterator: fdw copies from it and fkx writes into it.
    /// </summary>
    internal unsafe struct gl { internal float* _Ptr; }
    /// <summary>
    /// oz is the float comparison view that fkz takes. Two oz values are equal when their _Ptr
    /// fields match.
    /// </summary>
    internal unsafe struct oz { internal float* _Ptr; }
    /// <summary>
    /// The uint group is in the same order: cw and cx are iterators, cy is the form fea fills, gm
    /// is the unwrapped form, and pa is compared by flh.
    /// </summary>
    internal unsafe struct cw { internal uint* _Ptr; }
    internal unsafe struct cx { internal uint* _Ptr; }
    internal unsafe struct cy { internal uint* _Ptr; }
    internal unsafe struct gm { internal uint* _Ptr; }
    internal unsafe struct pa { internal uint* _Ptr; }
    /// <summary>
    /// From here on, each pointer element type gets five structs. Their _Ptr points to a slot that
    /// itself holds a pointer to the native struct, hence the double indirection.
    /// </summary>
    internal unsafe struct cz { internal aiAnimation** _Ptr; }
    internal unsafe struct da { internal aiAnimation** _Ptr; }
    internal unsafe struct db { internal aiAnimation** _Ptr; }
    internal unsafe struct gn { internal aiAnimation** _Ptr; }
    internal unsafe struct pb { internal aiAnimation** _Ptr; }
    internal unsafe struct dc { internal aiAnimMesh** _Ptr; }
    internal unsafe struct dd { internal aiAnimMesh** _Ptr; }
    internal unsafe struct de { internal aiAnimMesh** _Ptr; }
    internal unsafe struct go { internal aiAnimMesh** _Ptr; }
    internal unsafe struct pc { internal aiAnimMesh** _Ptr; }
    internal unsafe struct df { internal aiBone** _Ptr; }
    internal unsafe struct dg { internal aiBone** _Ptr; }
    internal unsafe struct dh { internal aiBone** _Ptr; }
    internal unsafe struct gp { internal aiBone** _Ptr; }
    internal unsafe struct pd { internal aiBone** _Ptr; }
    internal unsafe struct di { internal aiCamera** _Ptr; }
    internal unsafe struct dj { internal aiCamera** _Ptr; }
    internal unsafe struct dk { internal aiCamera** _Ptr; }
    internal unsafe struct gq { internal aiCamera** _Ptr; }
    internal unsafe struct pe { internal aiCamera** _Ptr; }
    /// <summary>
    /// dl and dm point straight at 24-byte ie values rather than at pointer slots, so incrementing
    /// their _Ptr advances 24 bytes.
    /// </summary>
    internal unsafe struct dl { internal ie* _Ptr; }
    internal unsafe struct dm { internal ie* _Ptr; }
    internal unsafe struct dn { internal aiColor4D** _Ptr; }
    internal unsafe struct dp { internal aiColor4D** _Ptr; }
    internal unsafe struct dq { internal aiColor4D** _Ptr; }
    internal unsafe struct gr { internal aiColor4D** _Ptr; }
    internal unsafe struct pg { internal aiColor4D** _Ptr; }
    internal unsafe struct dr { internal aiFace** _Ptr; }
    internal unsafe struct ds { internal aiFace** _Ptr; }
    internal unsafe struct dt { internal aiFace** _Ptr; }
    internal unsafe struct gs { internal aiFace** _Ptr; }
    internal unsafe struct ph { internal aiFace** _Ptr; }
    /// <summary>
    /// du and dv are the light iterators that exk and exl unwrap before copying.
    /// </summary>
    internal unsafe struct du { internal aiLight** _Ptr; }
    internal unsafe struct dv { internal aiLight** _Ptr; }
    internal unsafe struct dw { internal aiLight** _Ptr; }
    internal unsafe struct gt { internal aiLight** _Ptr; }
    internal unsafe struct pi { internal aiLight** _Ptr; }
    internal unsafe struct dx { internal aiMaterial** _Ptr; }
    internal unsafe struct dy { internal aiMaterial** _Ptr; }
    internal unsafe struct dz { internal aiMaterial** _Ptr; }
    internal unsafe struct gu { internal aiMaterial** _Ptr; }
    internal unsafe struct pj { internal aiMaterial** _Ptr; }
    internal unsafe struct ea { internal aiMeshAnim** _Ptr; }
    internal unsafe struct eb { internal aiMeshAnim** _Ptr; }
    internal unsafe struct ec { internal aiMeshAnim** _Ptr; }
    internal unsafe struct gv { internal aiMeshAnim** _Ptr; }
    internal unsafe struct pk { internal aiMeshAnim** _Ptr; }
    internal unsafe struct ed { internal aiMeshKey** _Ptr; }
    internal unsafe struct ee { internal aiMeshKey** _Ptr; }
    internal unsafe struct ef { internal aiMeshKey** _Ptr; }
    internal unsafe struct gw { internal aiMeshKey** _Ptr; }
    internal unsafe struct pl { internal aiMeshKey** _Ptr; }
    /// <summary>
    /// eg and eh are the mesh iterators taken by exw and exx.
    /// </summary>
    internal unsafe struct eg { internal aiMesh** _Ptr; }
    internal unsafe struct eh { internal aiMesh** _Ptr; }
    internal unsafe struct ei { internal aiMesh** _Ptr; }
    internal unsafe struct gx { internal aiMesh** _Ptr; }
    internal unsafe struct pm { internal aiMesh** _Ptr; }
    internal unsafe struct ej { internal aiNode** _Ptr; }
    internal unsafe struct ek { internal aiNode** _Ptr; }
    internal unsafe struct el { internal aiNode** _Ptr; }
    internal unsafe struct gy { internal aiNode** _Ptr; }
    internal unsafe struct pn { internal aiNode** _Ptr; }
    internal unsafe struct em { internal aiNodeAnim** _Ptr; }
    internal unsafe struct en { internal aiNodeAnim** _Ptr; }
    internal unsafe struct eo { internal aiNodeAnim** _Ptr; }
    internal unsafe struct gz { internal aiNodeAnim** _Ptr; }
    internal unsafe struct po { internal aiNodeAnim** _Ptr; }
    internal unsafe struct ep { internal aiQuatKey** _Ptr; }
    internal unsafe struct eq { internal aiQuatKey** _Ptr; }
    internal unsafe struct er { internal aiQuatKey** _Ptr; }
    internal unsafe struct ha { internal aiQuatKey** _Ptr; }
    internal unsafe struct pp { internal aiQuatKey** _Ptr; }
    internal unsafe struct es { internal aiTexture** _Ptr; }
    internal unsafe struct et { internal aiTexture** _Ptr; }
    internal unsafe struct eu { internal aiTexture** _Ptr; }
    internal unsafe struct hb { internal aiTexture** _Ptr; }
    internal unsafe struct pq { internal aiTexture** _Ptr; }
    internal unsafe struct ev { internal aiVector3D** _Ptr; }
    internal unsafe struct ew { internal aiVector3D** _Ptr; }
    internal unsafe struct ex { internal aiVector3D** _Ptr; }
    internal unsafe struct hc { internal aiVector3D** _Ptr; }
    internal unsafe struct pr { internal aiVector3D** _Ptr; }
    /// <summary>
    /// ey and ez iterate hq vectors and are unwrapped by fqr and fqp.
    /// </summary>
    internal unsafe struct ey { internal hq* _Ptr; }
    internal unsafe struct ez { internal hq* _Ptr; }

    // Vectors: 24 bytes each (the step the element helpers use), with the allocator 8 bytes in.
    // Allocators are empty.
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hi { [FieldOffset(8)] internal it _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hj { [FieldOffset(8)] internal ix _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hk { [FieldOffset(8)] internal jb _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hl { [FieldOffset(8)] internal jf _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hm { [FieldOffset(8)] internal jj _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hn { [FieldOffset(8)] internal jn _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct ho { [FieldOffset(8)] internal jr _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hp { [FieldOffset(8)] internal jv _Alval; }
    /// <summary>
    /// hq is the vector type that fbb moves and fqq swaps.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hq { [FieldOffset(8)] internal jz _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hr { [FieldOffset(8)] internal kd _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hs { [FieldOffset(8)] internal kh _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct ht { [FieldOffset(8)] internal kp _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hu { [FieldOffset(8)] internal kt _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hv { [FieldOffset(8)] internal kx _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hw { [FieldOffset(8)] internal lb _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hx { [FieldOffset(8)] internal lf _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hy { [FieldOffset(8)] internal lj _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct hz { [FieldOffset(8)] internal ln _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct ia { [FieldOffset(8)] internal lr _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct ib { [FieldOffset(8)] internal lv _Alval; }
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct ic { [FieldOffset(8)] internal lz _Alval; }
    /// <summary>
    /// ie is the vector type that fam moves and fmr swaps.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct ie { [FieldOffset(8)] internal kl _Alval; }
    /// <summary>
    /// The allocators hold no fields. An empty C# struct still takes one byte, which fits at offset
    /// 8 inside the 24.
    /// </summary>
    internal struct it { }
    internal struct ix { }
    internal struct jb { }
    internal struct jf { }
    internal struct jj { }
    internal struct jn { }
    internal struct jr { }
    internal struct jv { }
    internal struct jz { }
    internal struct kd { }
    /// <summary>
    /// kh is both the allocator inside hs and the type fam accepts.
    /// </summary>
    internal struct kh { }
    /// <summary>
    /// kl is both the allocator inside ie and the one far takes.
    /// </summary>
    internal struct kl { }
    internal struct kp { }
    /// <summary>
    /// kt is the allocator inside hu and the type fbb accepts.
    /// </summary>
    internal struct kt { }
    internal struct kx { }
    internal struct lb { }
    internal struct lf { }
    internal struct lj { }
    internal struct ln { }
    internal struct lr { }
    internal struct lv { }
    /// <summary>
    /// lz is the float allocator type that eyi, eyj and fcp accept; ic holds one.
    /// </summary>
    internal struct lz { }
}
