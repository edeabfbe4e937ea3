/*
 * Provides the low-level range operations that Module1's vector code runs on raw element storage.
 * Ranges of pointers and scalars go through CopyRange as a single byte copy. Ranges of whole
 * vectors (std.ie, std.hq) go through MoveRange, which clears each source element once it has been
 * copied. Iterator arguments are reduced to their _Ptr fields before any copy. The per-type
 * helpers at the end set, unwrap, swap and compare those same element pointers. None of the
 * helpers here reads the allocator argument it is given.
 */
using System;

// The range helpers that Module1's wrappers call: copying and moving ranges into new storage,
// unwrapping iterators to their element pointers and wrapping them again, swapping and comparing.
internal partial class Module1
{
    /// <summary>
    /// Copies the bytes of [_First, _Last) to _Dest and returns the end of the copy.
    /// </summary>
    private static unsafe void* CopyRange(void* _First, void* _Last, void* _Dest)
    {
      // The length is a byte count, not an element count, because both pointers are cast to byte*
      // first. For example, three aiLight* entries in a 64-bit process give 3 × 8 = 24. _Last must
      // not lie before _First.
      long size = (byte*) _Last - (byte*) _First;
      // The same size is passed as the destination capacity, so no bound is checked here; the
      // caller must have room for size bytes at _Dest. An empty range (_First == _Last) gives size
      // 0, copies nothing and returns _Dest unchanged.
      Buffer.MemoryCopy(_First, _Dest, size, size);
      // The result is _Dest plus the same byte count, which is one past the last copied element.
      // For the 24-byte example it is _Dest + 24, and each typed wrapper casts it back to its own
      // element pointer type.
      return (byte*) _Dest + size;
    }

    /// <summary>
    /// Each element's bytes move to _Dest and the source is left zeroed (an empty vector), so that
    /// destroying the old range frees nothing that _Dest now owns.
    /// </summary>
    private static unsafe T* MoveRange<T>(T* _First, T* _Last, T* _Dest) where T : unmanaged
    {
      // Both pointers advance by sizeof(T) per step, so for std.ie or std.hq each pass handles one
      // 24-byte vector. The copy comes before the clear; in the other order the destination would
      // receive zeros. An empty range skips the loop entirely.
      for (; _First != _Last; ++_First, ++_Dest)
      {
        *_Dest = *_First;
        *_First = default;
      }
      // _Dest now points one past the last written element, which is where the caller continues
      // writing.
      return _Dest;
    }

    // Copies the range between two iterators into the storage at _Dest, and returns the end of the
    // copy. The allocator takes no part.
    internal static unsafe aiLight** exk(std.du _First, std.du _Last, aiLight** _Dest, std.lj* _Al) => (aiLight**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    /// <summary>
    /// exl differs from exk only in the iterator type it unwraps. Both pass the raw _Ptr fields to
    /// CopyRange and cast the byte result back to aiLight**.
    /// </summary>
    internal static unsafe aiLight** exl(std.dv _First, std.dv _Last, aiLight** _Dest, std.lj* _Al) => (aiLight**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    /// <summary>
    /// Only the aiMaterial* values are copied, not the materials they point to. Afterwards the
    /// source and destination slots refer to the same objects.
    /// </summary>
    internal static unsafe aiMaterial** exq(std.dx _First, std.dx _Last, aiMaterial** _Dest, std.ln* _Al) => (aiMaterial**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    internal static unsafe aiMaterial** exr(std.dy _First, std.dy _Last, aiMaterial** _Dest, std.ln* _Al) => (aiMaterial**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    /// <summary>
    /// The aiMesh pair works the same way: the mesh pointers are duplicated and the meshes
    /// themselves stay where they are.
    /// </summary>
    internal static unsafe aiMesh** exw(std.eg _First, std.eg _Last, aiMesh** _Dest, std.lr* _Al) => (aiMesh**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    internal static unsafe aiMesh** exx(std.eh _First, std.eh _Last, aiMesh** _Dest, std.lr* _Al) => (aiMesh**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    /// <summary>
    /// The aiTexture pair, again a copy of pointer values only.
    /// </summary>
    internal static unsafe aiTexture** eyc(std.es _First, std.es _Last, aiTexture** _Dest, std.lv* _Al) => (aiTexture**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    internal static unsafe aiTexture** eyd(std.et _First, std.et _Last, aiTexture** _Dest, std.lv* _Al) => (aiTexture**) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    /// <summary>
    /// The float pair is the only iterator pair here whose elements are values rather than
    /// pointers. A range of 4 floats is 16 bytes, so the returned end is _Dest + 16 bytes.
    /// </summary>
    internal static unsafe float* eyi(std.ct _First, std.ct _Last, float* _Dest, std.lz* _Al) => (float*) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);
    internal static unsafe float* eyj(std.cu _First, std.cu _Last, float* _Dest, std.lz* _Al) => (float*) Module1.CopyRange(_First._Ptr, _Last._Ptr, _Dest);

    // Moves [_First, _Last) into the storage at _Dest, and returns the end of the moved range.
    // Pointers and scalars move as copies.
    internal static unsafe aiVectorKey** eyo(aiVectorKey** _First, aiVectorKey** _Last, aiVectorKey** _Dest, std.it* _Al) => (aiVectorKey**) Module1.CopyRange(_First, _Last, _Dest);
    /// <summary>
    /// The quaternion-key pointers are copied as plain values and the source range keeps its
    /// contents. This differs from the vector moves further down, which zero their source.
    /// </summary>
    internal static unsafe aiQuatKey** eyt(aiQuatKey** _First, aiQuatKey** _Last, aiQuatKey** _Dest, std.ix* _Al) => (aiQuatKey**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiMeshKey** eyy(aiMeshKey** _First, aiMeshKey** _Last, aiMeshKey** _Dest, std.jb* _Al) => (aiMeshKey**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiNodeAnim** ezd(aiNodeAnim** _First, aiNodeAnim** _Last, aiNodeAnim** _Dest, std.jf* _Al) => (aiNodeAnim**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiMeshAnim** ezi(aiMeshAnim** _First, aiMeshAnim** _Last, aiMeshAnim** _Dest, std.jj* _Al) => (aiMeshAnim**) Module1.CopyRange(_First, _Last, _Dest);
    /// <summary>
    /// uint is a scalar, so a byte copy is the complete move. For example, 5 indices span 20 bytes
    /// and the result is _Dest + 5.
    /// </summary>
    internal static unsafe uint* ezn(uint* _First, uint* _Last, uint* _Dest, std.jn* _Al) => (uint*) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiVertexWeight** ezs(aiVertexWeight** _First, aiVertexWeight** _Last, aiVertexWeight** _Dest, std.jr* _Al) => (aiVertexWeight**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiAnimMesh** ezx(aiAnimMesh** _First, aiAnimMesh** _Last, aiAnimMesh** _Dest, std.jv* _Al) => (aiAnimMesh**) Module1.CopyRange(_First, _Last, _Dest);
    /// <summary>
    /// The aiVector3D* slots are copied as addresses; the vectors they point to are untouched.
    /// </summary>
    internal static unsafe aiVector3D** fac(aiVector3D** _First, aiVector3D** _Last, aiVector3D** _Dest, std.jz* _Al) => (aiVector3D**) Module1.CopyRange(_First, _Last, _Dest);
    /// <summary>
    /// The bone pointers are copied the same way; the aiBone objects keep a single location.
    /// </summary>
    internal static unsafe aiBone** fah(aiBone** _First, aiBone** _Last, aiBone** _Dest, std.kd* _Al) => (aiBone**) Module1.CopyRange(_First, _Last, _Dest);

    // Moves vectors through MoveRange.
    internal static unsafe std.ie* fam(std.ie* _First, std.ie* _Last, std.ie* _Dest, std.kh* _Al) => Module1.MoveRange(_First, _Last, _Dest);

    /// <summary>
    /// Although it sits between the two vector moves, the color-pointer range is still a plain byte
    /// copy and needs no clearing.
    /// </summary>
    internal static unsafe aiColor4D** far(aiColor4D** _First, aiColor4D** _Last, aiColor4D** _Dest, std.kl* _Al) => (aiColor4D**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiFace** faw(aiFace** _First, aiFace** _Last, aiFace** _Dest, std.kp* _Al) => (aiFace**) Module1.CopyRange(_First, _Last, _Dest);

    /// <summary>
    /// std.hq is also a 24-byte vector, so fbb sends it through MoveRange like fam. After each step
    /// the source element reads as all zero bytes.
    /// </summary>
    internal static unsafe std.hq* fbb(std.hq* _First, std.hq* _Last, std.hq* _Dest, std.kt* _Al) => Module1.MoveRange(_First, _Last, _Dest);

    /// <summary>
    /// This and the lines down to fcp take raw element pointers, so there is no _Ptr to unwrap and
    /// the arguments go straight to CopyRange.
    /// </summary>
    internal static unsafe aiNode** fbg(aiNode** _First, aiNode** _Last, aiNode** _Dest, std.kx* _Al) => (aiNode**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiAnimation** fbl(aiAnimation** _First, aiAnimation** _Last, aiAnimation** _Dest, std.lb* _Al) => (aiAnimation**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiCamera** fbq(aiCamera** _First, aiCamera** _Last, aiCamera** _Dest, std.lf* _Al) => (aiCamera**) Module1.CopyRange(_First, _Last, _Dest);
    /// <summary>
    /// fbv is the raw-pointer form of exk and exl, giving the same byte copy of aiLight* values.
    /// </summary>
    internal static unsafe aiLight** fbv(aiLight** _First, aiLight** _Last, aiLight** _Dest, std.lj* _Al) => (aiLight**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiMaterial** fca(aiMaterial** _First, aiMaterial** _Last, aiMaterial** _Dest, std.ln* _Al) => (aiMaterial**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiMesh** fcf(aiMesh** _First, aiMesh** _Last, aiMesh** _Dest, std.lr* _Al) => (aiMesh**) Module1.CopyRange(_First, _Last, _Dest);
    internal static unsafe aiTexture** fck(aiTexture** _First, aiTexture** _Last, aiTexture** _Dest, std.lv* _Al) => (aiTexture**) Module1.CopyRange(_First, _Last, _Dest);
    /// <summary>
    /// fcp is the raw-pointer form of eyi and eyj. For example, 4 floats make 16 bytes copied and
    /// the result is _Dest + 4.
    /// </summary>
    internal static unsafe float* fcp(float* _First, float* _Last, float* _Dest, std.lz* _Al) => (float*) Module1.CopyRange(_First, _Last, _Dest);

    // Sets an iterator's element pointer from a base value, the first ones from a pointer read as
    // an int, the second ones from the unwrapped iterator.
    internal static unsafe void fdu(std.cu* _Dest, int _Src) => _Dest->_Ptr = (float*) _Src;
    /// <summary>
    /// fdw copies the element pointer out of the unwrapped iterator into the other form. Both hold
    /// float*, so no cast is needed.
    /// </summary>
    internal static unsafe void fdw(std.cv* _Dest, std.gl _Src) => _Dest->_Ptr = _Src._Ptr;
    /// <summary>
    /// In the int forms the integer's value becomes the address, so an argument of 0 sets a null
    /// element pointer.
    /// </summary>
    internal static unsafe void fdy(std.cx* _Dest, int _Src) => _Dest->_Ptr = (uint*) _Src;
    internal static unsafe void fea(std.cy* _Dest, std.gm _Src) => _Dest->_Ptr = _Src._Ptr;
    /// <summary>
    /// In every pair from here on, the int form casts to the element's pointer type and the second
    /// form copies _Ptr across unchanged.
    /// </summary>
    internal static unsafe void fec(std.da* _Dest, int _Src) => _Dest->_Ptr = (aiAnimation**) _Src;
    internal static unsafe void fee(std.db* _Dest, std.gn _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void feg(std.dd* _Dest, int _Src) => _Dest->_Ptr = (aiAnimMesh**) _Src;
    internal static unsafe void fei(std.de* _Dest, std.go _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void fek(std.dg* _Dest, int _Src) => _Dest->_Ptr = (aiBone**) _Src;
    internal static unsafe void fem(std.dh* _Dest, std.gp _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void feo(std.dj* _Dest, int _Src) => _Dest->_Ptr = (aiCamera**) _Src;
    internal static unsafe void feq(std.dk* _Dest, std.gq _Src) => _Dest->_Ptr = _Src._Ptr;
    /// <summary>
    /// The aiColor4D pair: dp is set from an int, and dq is set from the unwrapped gr.
    /// </summary>
    internal static unsafe void fes(std.dp* _Dest, int _Src) => _Dest->_Ptr = (aiColor4D**) _Src;
    internal static unsafe void feu(std.dq* _Dest, std.gr _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void few(std.ds* _Dest, int _Src) => _Dest->_Ptr = (aiFace**) _Src;
    internal static unsafe void fey(std.dt* _Dest, std.gs _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void ffa(std.dv* _Dest, int _Src) => _Dest->_Ptr = (aiLight**) _Src;
    internal static unsafe void ffc(std.dw* _Dest, std.gt _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void ffe(std.dy* _Dest, int _Src) => _Dest->_Ptr = (aiMaterial**) _Src;
    internal static unsafe void ffg(std.dz* _Dest, std.gu _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void ffi(std.eb* _Dest, int _Src) => _Dest->_Ptr = (aiMeshAnim**) _Src;
    internal static unsafe void ffk(std.ec* _Dest, std.gv _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void ffm(std.ee* _Dest, int _Src) => _Dest->_Ptr = (aiMeshKey**) _Src;
    internal static unsafe void ffo(std.ef* _Dest, std.gw _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void ffq(std.eh* _Dest, int _Src) => _Dest->_Ptr = (aiMesh**) _Src;
    internal static unsafe void ffs(std.ei* _Dest, std.gx _Src) => _Dest->_Ptr = _Src._Ptr;
    /// <summary>
    /// The aiNode pair: ek is set from an int, and el is set from the unwrapped gy.
    /// </summary>
    internal static unsafe void ffu(std.ek* _Dest, int _Src) => _Dest->_Ptr = (aiNode**) _Src;
    internal static unsafe void ffw(std.el* _Dest, std.gy _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void ffy(std.en* _Dest, int _Src) => _Dest->_Ptr = (aiNodeAnim**) _Src;
    internal static unsafe void fga(std.eo* _Dest, std.gz _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void fgc(std.eq* _Dest, int _Src) => _Dest->_Ptr = (aiQuatKey**) _Src;
    internal static unsafe void fge(std.er* _Dest, std.ha _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void fgg(std.et* _Dest, int _Src) => _Dest->_Ptr = (aiTexture**) _Src;
    internal static unsafe void fgi(std.eu* _Dest, std.hb _Src) => _Dest->_Ptr = _Src._Ptr;
    internal static unsafe void fgk(std.ew* _Dest, int _Src) => _Dest->_Ptr = (aiVector3D**) _Src;
    /// <summary>
    /// The aiVector3D pair ends this section. Each of its setters overwrites only _Ptr, because the
    /// iterator structs hold nothing else.
    /// </summary>
    internal static unsafe void fgm(std.ex* _Dest, std.hc _Src) => _Dest->_Ptr = _Src._Ptr;

    // Per element type: unwrapping an iterator to its element pointer, swapping two elements,
    // unwrapping the other iterator, unwrapping into the caller's storage, and comparing two
    // iterators (equal when they hold the same element pointer).
    internal static unsafe float* fku(std.cu* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    /// <summary>
    /// The swap goes through a temporary. If both arguments are the same address, the value is left
    /// as it was.
    /// </summary>
    internal static unsafe void fkv(float* _Left, float* _Right) { float tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe float* fkw(std.ct* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fkx(std.gl* _Dest, std.cv* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    /// <summary>
    /// Equality is by address only, so two views over equal float values at different addresses
    /// compare unequal.
    /// </summary>
    internal static unsafe bool fkz(std.oz* _Left, std.oz* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The uint block follows the same pattern: flc and fle unwrap, fld swaps, flf unwraps into the
    /// caller's gm, and flh compares.
    /// </summary>
    internal static unsafe uint* flc(std.cx* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fld(uint* _Left, uint* _Right) { uint tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe uint* fle(std.cw* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void flf(std.gm* _Dest, std.cy* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool flh(std.pa* _Left, std.pa* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// In the pointer-element blocks the swap exchanges the aiAnimation* values held in the two
    /// slots; the animations themselves do not move.
    /// </summary>
    internal static unsafe aiAnimation** flk(std.da* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fll(aiAnimation** _Left, aiAnimation** _Right) { aiAnimation* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiAnimation** flm(std.cz* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fln(std.gn* _Dest, std.db* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool flp(std.pb* _Left, std.pb* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiAnimMesh block exchanges and compares pointer slots the same way as the aiAnimation
    /// block.
    /// </summary>
    internal static unsafe aiAnimMesh** fls(std.dd* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void flt(aiAnimMesh** _Left, aiAnimMesh** _Right) { aiAnimMesh* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiAnimMesh** flu(std.dc* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void flv(std.go* _Dest, std.de* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool flx(std.pc* _Left, std.pc* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The bone block: fmb swaps two aiBone* entries, and fmf treats two pd views as equal only
    /// when they point at the same slot.
    /// </summary>
    internal static unsafe aiBone** fma(std.dg* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fmb(aiBone** _Left, aiBone** _Right) { aiBone* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiBone** fmc(std.df* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fmd(std.gp* _Dest, std.dh* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fmf(std.pd* _Left, std.pd* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The camera block follows the same pattern.
    /// </summary>
    internal static unsafe aiCamera** fmi(std.dj* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fmj(aiCamera** _Left, aiCamera** _Right) { aiCamera* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiCamera** fmk(std.di* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fml(std.gq* _Dest, std.dk* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fmn(std.pe* _Left, std.pe* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The std.ie block has unwrap and swap helpers and no comparison. Because _Ptr points straight
    /// at 24-byte vectors, stepping it moves 24 bytes.
    /// </summary>
    internal static unsafe std.ie* fmq(std.dm* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    /// <summary>
    /// The whole 24-byte vector passes through a stack temporary. No storage is freed or
    /// reallocated, so each vector ends up owning what the other owned before.
    /// </summary>
    internal static unsafe void fmr(std.ie* _Left, std.ie* _Right) { std.ie tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe std.ie* fms(std.dl* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;

    /// <summary>
    /// The aiColor4D block: fmw and fmy unwrap, fmx swaps pointers, fmz fills the caller's gr, and
    /// fnb compares.
    /// </summary>
    internal static unsafe aiColor4D** fmw(std.dp* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fmx(aiColor4D** _Left, aiColor4D** _Right) { aiColor4D* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiColor4D** fmy(std.dn* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fmz(std.gr* _Dest, std.dq* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fnb(std.pg* _Left, std.pg* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiFace block.
    /// </summary>
    internal static unsafe aiFace** fne(std.ds* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fnf(aiFace** _Left, aiFace** _Right) { aiFace* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiFace** fng(std.dr* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fnh(std.gs* _Dest, std.dt* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fnj(std.ph* _Left, std.ph* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiLight block. Its iterators du and dv are the same types exk and exl unwrap.
    /// </summary>
    internal static unsafe aiLight** fnm(std.dv* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fnn(aiLight** _Left, aiLight** _Right) { aiLight* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiLight** fno(std.du* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fnp(std.gt* _Dest, std.dw* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fnr(std.pi* _Left, std.pi* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiMaterial block. Its iterators dx and dy match exq and exr.
    /// </summary>
    internal static unsafe aiMaterial** fnu(std.dy* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fnv(aiMaterial** _Left, aiMaterial** _Right) { aiMaterial* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiMaterial** fnw(std.dx* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fnx(std.gu* _Dest, std.dz* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fnz(std.pj* _Left, std.pj* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiMeshAnim block.
    /// </summary>
    internal static unsafe aiMeshAnim** foc(std.eb* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fod(aiMeshAnim** _Left, aiMeshAnim** _Right) { aiMeshAnim* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiMeshAnim** foe(std.ea* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fof(std.gv* _Dest, std.ec* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool foh(std.pk* _Left, std.pk* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiMeshKey block.
    /// </summary>
    internal static unsafe aiMeshKey** fok(std.ee* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fol(aiMeshKey** _Left, aiMeshKey** _Right) { aiMeshKey* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiMeshKey** fom(std.ed* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fon(std.gw* _Dest, std.ef* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fop(std.pl* _Left, std.pl* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiMesh block. Its iterators eg and eh match exw and exx.
    /// </summary>
    internal static unsafe aiMesh** fot(std.eh* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fou(aiMesh** _Left, aiMesh** _Right) { aiMesh* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiMesh** fov(std.eg* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fow(std.gx* _Dest, std.ei* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool foy(std.pm* _Left, std.pm* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiNode block.
    /// </summary>
    internal static unsafe aiNode** fpb(std.ek* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fpc(aiNode** _Left, aiNode** _Right) { aiNode* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiNode** fpd(std.ej* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fpe(std.gy* _Dest, std.el* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fpg(std.pn* _Left, std.pn* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiNodeAnim block.
    /// </summary>
    internal static unsafe aiNodeAnim** fpj(std.en* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fpk(aiNodeAnim** _Left, aiNodeAnim** _Right) { aiNodeAnim* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiNodeAnim** fpl(std.em* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fpm(std.gz* _Dest, std.eo* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fpo(std.po* _Left, std.po* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiQuatKey block.
    /// </summary>
    internal static unsafe aiQuatKey** fpr(std.eq* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fps(aiQuatKey** _Left, aiQuatKey** _Right) { aiQuatKey* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiQuatKey** fpt(std.ep* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fpu(std.ha* _Dest, std.er* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fpw(std.pp* _Left, std.pp* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiTexture block. Its iterators es and et match eyc and eyd.
    /// </summary>
    internal static unsafe aiTexture** fpz(std.et* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fqa(aiTexture** _Left, aiTexture** _Right) { aiTexture* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiTexture** fqb(std.es* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fqc(std.hb* _Dest, std.eu* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fqe(std.pq* _Left, std.pq* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The aiVector3D block, the last pointer-element type.
    /// </summary>
    internal static unsafe aiVector3D** fqh(std.ew* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fqi(aiVector3D** _Left, aiVector3D** _Right) { aiVector3D* tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe aiVector3D** fqj(std.ev* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    internal static unsafe void fqk(std.hc* _Dest, std.ex* _It, std._Different_checked_iterator_base_type_tag _Tag) => _Dest->_Ptr = _It->_Ptr;
    internal static unsafe bool fqm(std.pr* _Left, std.pr* _Right) => _Left->_Ptr == _Right->_Ptr;

    /// <summary>
    /// The std.hq block mirrors std.ie: fqp and fqr unwrap, and nothing compares hq iterators.
    /// </summary>
    internal static unsafe std.hq* fqp(std.ez* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
    /// <summary>
    /// As with fmr, the whole 24-byte vector is exchanged by value, so ownership swaps along with
    /// it.
    /// </summary>
    internal static unsafe void fqq(std.hq* _Left, std.hq* _Right) { std.hq tmp = *_Left; *_Left = *_Right; *_Right = tmp; }
    internal static unsafe std.hq* fqr(std.ey* _It, std._Different_checked_iterator_base_type_tag _Tag) => _It->_Ptr;
}
