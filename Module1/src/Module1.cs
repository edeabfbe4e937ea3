/*
 * Small unsafe helpers that move, search and compare over contiguous ranges addressed by raw
 * pointers. The elements are floats, uints, 24-byte records, or pointers to the ai* scene types.
 * One group forwards a (first, last, dest) range to a worker and also passes the address 8 bytes
 * inside a container object, so the worker gets the member stored there rather than the container
 * itself. Tag helpers ignore their inputs and return either a caller-supplied tag pointer or a
 * default tag value, so only their types carry meaning. The loops either walk a range inward from
 * both ends in mirrored pairs, or scan forward for the first element equal to a key and return
 * _Last when none matches.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Passes first, last and dest through unchanged and returns whatever exk returns. The fourth
    /// argument is ptr advanced by 8 and reinterpreted as std.lj*. Because the addition is done on
    /// IntPtr, the 8 counts bytes, not std.hy elements, so exk sees the member that begins at byte
    /// offset 8 of *ptr. If std.hy's layout moves that member, this offset must change with it. A
    /// null ptr is not rejected here; it becomes address 8 before exk is called.
    /// </summary>
    internal static unsafe aiLight** dza(std.hy* ptr, std.du first, std.du last, aiLight** dest)
    {
      return Module1.exk(first, last, dest, (std.lj*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Same shape as dza but for std.dv iterators and exl. Both hand over the std.lj at offset 8 of
    /// the same std.hy, so the two must keep that offset in step.
    /// </summary>
    internal static unsafe aiLight** dzb(std.hy* ptr, std.dv first, std.dv last, aiLight** dest)
    {
      return Module1.exl(first, last, dest, (std.lj*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Material counterpart of dza. exq gets the std.ln found 8 bytes into *ptr, and dze below does
    /// the same for std.dy iterators through exr.
    /// </summary>
    internal static unsafe aiMaterial** dzd(std.hz* ptr, std.dx first, std.dx last, aiMaterial** dest)
    {
      return Module1.exq(first, last, dest, (std.ln*) ((IntPtr) ptr + 8));
    }

    internal static unsafe aiMaterial** dze(std.hz* ptr, std.dy first, std.dy last, aiMaterial** dest)
    {
      return Module1.exr(first, last, dest, (std.ln*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Mesh counterpart: exw receives the std.lr at byte offset 8 of the std.ia. The eg and eh
    /// iterator flavours differ only in which worker they reach.
    /// </summary>
    internal static unsafe aiMesh** dzg(std.ia* ptr, std.eg first, std.eg last, aiMesh** dest)
    {
      return Module1.exw(first, last, dest, (std.lr*) ((IntPtr) ptr + 8));
    }

    internal static unsafe aiMesh** dzh(std.ia* ptr, std.eh first, std.eh last, aiMesh** dest)
    {
      return Module1.exx(first, last, dest, (std.lr*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Texture counterpart: the std.lv inside the std.ib is reached at offset 8 for both eyc here
    /// and eyd in dzk.
    /// </summary>
    internal static unsafe aiTexture** dzj(std.ib* ptr, std.es first, std.es last, aiTexture** dest)
    {
      return Module1.eyc(first, last, dest, (std.lv*) ((IntPtr) ptr + 8));
    }

    internal static unsafe aiTexture** dzk(std.ib* ptr, std.et first, std.et last, aiTexture** dest)
    {
      return Module1.eyd(first, last, dest, (std.lv*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Float counterpart: eyi and eyj both get the std.lz at offset 8 of a std.ic. The iterator
    /// type (std.ct or std.cu) picks which worker runs.
    /// </summary>
    internal static unsafe float* dzm(std.ic* ptr, std.ct first, std.ct last, float* dest)
    {
      return Module1.eyi(first, last, dest, (std.lz*) ((IntPtr) ptr + 8));
    }

    internal static unsafe float* dzn(std.ic* ptr, std.cu first, std.cu last, float* dest)
    {
      return Module1.eyj(first, last, dest, (std.lz*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// From here on the range is given as plain element pointers instead of iterator structs. The
    /// offset-8 rule still applies: eyo receives the std.it stored 8 bytes into the std.hi, and
    /// dest is returned as eyo reports it.
    /// </summary>
    internal static unsafe aiVectorKey** dzq(
      std.hi* ptr,
      aiVectorKey** first,
      aiVectorKey** last,
      aiVectorKey** dest)
    {
      return Module1.eyo(first, last, dest, (std.it*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Quaternion-key variant: the std.ix at offset 8 of the std.hj goes to eyt with the unchanged
    /// range.
    /// </summary>
    internal static unsafe aiQuatKey** dzw(
      std.hj* ptr,
      aiQuatKey** first,
      aiQuatKey** last,
      aiQuatKey** dest)
    {
      return Module1.eyt(first, last, dest, (std.ix*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Mesh-key variant, forwarding to eyy with the std.jb taken 8 bytes into the std.hk.
    /// </summary>
    internal static unsafe aiMeshKey** eac(
      std.hk* ptr,
      aiMeshKey** first,
      aiMeshKey** last,
      aiMeshKey** dest)
    {
      return Module1.eyy(first, last, dest, (std.jb*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Node-animation variant: ezd receives the std.jf embedded at offset 8 of the std.hl.
    /// </summary>
    internal static unsafe aiNodeAnim** eai(
      std.hl* ptr,
      aiNodeAnim** first,
      aiNodeAnim** last,
      aiNodeAnim** dest)
    {
      return Module1.ezd(first, last, dest, (std.jf*) ((IntPtr) ptr + 8));
    }

    internal static unsafe aiMeshAnim** eao(
      std.hm* ptr,
      aiMeshAnim** first,
      aiMeshAnim** last,
      aiMeshAnim** dest)
    {
      return Module1.ezi(first, last, dest, (std.jj*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Scalar uint variant: ezn gets the std.jn at offset 8. The range elements are 4-byte values
    /// rather than pointers, but the forwarding is identical.
    /// </summary>
    internal static unsafe uint* eau(std.hn* ptr, uint* first, uint* last, uint* dest)
    {
      return Module1.ezn(first, last, dest, (std.jn*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Vertex-weight variant, reaching the std.jr member at offset 8 of the std.ho through ezs.
    /// </summary>
    internal static unsafe aiVertexWeight** eba(
      std.ho* ptr,
      aiVertexWeight** first,
      aiVertexWeight** last,
      aiVertexWeight** dest)
    {
      return Module1.ezs(first, last, dest, (std.jr*) ((IntPtr) ptr + 8));
    }

    internal static unsafe aiAnimMesh** ebg(
      std.hp* ptr,
      aiAnimMesh** first,
      aiAnimMesh** last,
      aiAnimMesh** dest)
    {
      return Module1.ezx(first, last, dest, (std.jv*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Here std.hq is the container; ecq further down uses std.hq as the element type being moved,
    /// so the same struct plays both roles.
    /// </summary>
    internal static unsafe aiVector3D** ebm(
      std.hq* ptr,
      aiVector3D** first,
      aiVector3D** last,
      aiVector3D** dest)
    {
      return Module1.fac(first, last, dest, (std.jz*) ((IntPtr) ptr + 8));
    }

    internal static unsafe aiBone** ebs(
      std.hr* ptr,
      aiBone** first,
      aiBone** last,
      aiBone** dest)
    {
      return Module1.fah(first, last, dest, (std.kd*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// The elements are std.ie structures themselves, not pointers. fam gets the std.kh at offset 8
    /// of the std.hs. ece just below uses a std.ie as its container, so std.ie also holds a member
    /// at offset 8.
    /// </summary>
    internal static unsafe std.ie* eby(
      std.hs* ptr,
      std.ie* first,
      std.ie* last,
      std.ie* dest)
    {
      return Module1.fam(first, last, dest, (std.kh*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Container is a std.ie. far receives its std.kl at byte offset 8 together with the aiColor4D*
    /// range.
    /// </summary>
    internal static unsafe aiColor4D** ece(
      std.ie* ptr,
      aiColor4D** first,
      aiColor4D** last,
      aiColor4D** dest)
    {
      return Module1.far(first, last, dest, (std.kl*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Face variant: fbb's neighbour faw gets the std.kp found 8 bytes into the std.ht.
    /// </summary>
    internal static unsafe aiFace** eck(
      std.ht* ptr,
      aiFace** first,
      aiFace** last,
      aiFace** dest)
    {
      return Module1.faw(first, last, dest, (std.kp*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Moves std.hq elements, each 24 bytes wide according to erx below. fbb receives the std.kt at
    /// offset 8 of the std.hu.
    /// </summary>
    internal static unsafe std.hq* ecq(
      std.hu* ptr,
      std.hq* first,
      std.hq* last,
      std.hq* dest)
    {
      return Module1.fbb(first, last, dest, (std.kt*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Node variant forwarding to fbg with the std.kx at offset 8 of the std.hv.
    /// </summary>
    internal static unsafe aiNode** ecw(
      std.hv* ptr,
      aiNode** first,
      aiNode** last,
      aiNode** dest)
    {
      return Module1.fbg(first, last, dest, (std.kx*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Animation variant: fbl gets the std.lb found at byte offset 8 of the std.hw.
    /// </summary>
    internal static unsafe aiAnimation** edc(
      std.hw* ptr,
      aiAnimation** first,
      aiAnimation** last,
      aiAnimation** dest)
    {
      return Module1.fbl(first, last, dest, (std.lb*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Camera variant: the std.lf at offset 8 of the std.hx goes to fbq.
    /// </summary>
    internal static unsafe aiCamera** edi(
      std.hx* ptr,
      aiCamera** first,
      aiCamera** last,
      aiCamera** dest)
    {
      return Module1.fbq(first, last, dest, (std.lf*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Raw-pointer form of dza and dzb. All three pass the std.lj at offset 8 of a std.hy and
    /// differ only in how the range is expressed.
    /// </summary>
    internal static unsafe aiLight** edo(
      std.hy* ptr,
      aiLight** first,
      aiLight** last,
      aiLight** dest)
    {
      return Module1.fbv(first, last, dest, (std.lj*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Raw-pointer form of dzd and dze, reaching the same std.ln member through fca.
    /// </summary>
    internal static unsafe aiMaterial** edu(
      std.hz* ptr,
      aiMaterial** first,
      aiMaterial** last,
      aiMaterial** dest)
    {
      return Module1.fca(first, last, dest, (std.ln*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Raw-pointer form of dzg and dzh. fcf gets the std.lr at offset 8.
    /// </summary>
    internal static unsafe aiMesh** eea(
      std.ia* ptr,
      aiMesh** first,
      aiMesh** last,
      aiMesh** dest)
    {
      return Module1.fcf(first, last, dest, (std.lr*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Raw-pointer form of dzj and dzk. fck receives the std.lv at offset 8.
    /// </summary>
    internal static unsafe aiTexture** eeg(
      std.ib* ptr,
      aiTexture** first,
      aiTexture** last,
      aiTexture** dest)
    {
      return Module1.fck(first, last, dest, (std.lv*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Raw-pointer form of dzm and dzn for float ranges, forwarding to fcp.
    /// </summary>
    internal static unsafe float* eem(std.ic* ptr, float* first, float* last, float* dest)
    {
      return Module1.fcp(first, last, dest, (std.lz*) ((IntPtr) ptr + 8));
    }

    /// <summary>
    /// Returns the caller's std.oy pointer and never reads _Right, so nothing is stored or changed.
    /// The functions from here through efm repeat this for each second-argument type (std.it up to
    /// std.lz), the same set the offset-8 forwarders above pass on. Only the parameter type
    /// distinguishes them.
    /// </summary>
    internal static unsafe std.oy* eer(std.oy* _Left, std.it* _Right) => _Left;

    internal static unsafe std.oy* ees(std.oy* _Left, std.ix* _Right) => _Left;

    internal static unsafe std.oy* eet(std.oy* _Left, std.jb* _Right) => _Left;

    internal static unsafe std.oy* eeu(std.oy* _Left, std.jf* _Right) => _Left;

    internal static unsafe std.oy* eev(std.oy* _Left, std.jj* _Right) => _Left;

    internal static unsafe std.oy* eew(std.oy* _Left, std.jn* _Right) => _Left;

    internal static unsafe std.oy* eex(std.oy* _Left, std.jr* _Right) => _Left;

    internal static unsafe std.oy* eey(std.oy* _Left, std.jv* _Right) => _Left;

    internal static unsafe std.oy* eez(std.oy* _Left, std.jz* _Right) => _Left;

    internal static unsafe std.oy* efa(std.oy* _Left, std.kd* _Right) => _Left;

    internal static unsafe std.oy* efb(std.oy* _Left, std.kh* _Right) => _Left;

    /// <summary>
    /// Echo for std.kl, the member type used with aiColor4D ranges. As with its neighbours, _Right
    /// may be null because it is never dereferenced.
    /// </summary>
    internal static unsafe std.oy* efc(std.oy* _Left, std.kl* _Right) => _Left;

    internal static unsafe std.oy* efd(std.oy* _Left, std.kp* _Right) => _Left;

    internal static unsafe std.oy* efe(std.oy* _Left, std.kt* _Right) => _Left;

    internal static unsafe std.oy* eff(std.oy* _Left, std.kx* _Right) => _Left;

    internal static unsafe std.oy* efg(std.oy* _Left, std.lb* _Right) => _Left;

    internal static unsafe std.oy* efh(std.oy* _Left, std.lf* _Right) => _Left;

    internal static unsafe std.oy* efi(std.oy* _Left, std.lj* _Right) => _Left;

    internal static unsafe std.oy* efj(std.oy* _Left, std.ln* _Right) => _Left;

    internal static unsafe std.oy* efk(std.oy* _Left, std.lr* _Right) => _Left;

    internal static unsafe std.oy* efl(std.oy* _Left, std.lv* _Right) => _Left;

    /// <summary>
    /// Last echo of the series, for the std.lz used by the float forwarders.
    /// </summary>
    internal static unsafe std.oy* efm(std.oy* _Left, std.lz* _Right) => _Left;

    /// <summary>
    /// Returns the caller's random_access_iterator_tag slot without writing to it, for std.ct
    /// iterators. efq does the same for std.cu. _Right is never dereferenced.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* efo(
      std.random_access_iterator_tag* _Left,
      std.ct* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* efq(
      std.random_access_iterator_tag* _Left,
      std.cu* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Converts a std.cu into a raw float* by delegating to fku. The
    /// _Different_checked_iterator_base_type_tag argument is a marker whose type, not its contents,
    /// is what fku receives.
    /// </summary>
    internal static unsafe float* efs(std.cu* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fku(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Walks the float range inward from both ends, calling fkv on each mirrored pair. _Last is one
    /// past the end, so it is stepped back before use. Example with five floats at byte offsets 0
    /// to 16 (_Last at 20): the pairs are (0,16), (4,12), then (8,8). The test runs before the step
    /// back, so an odd count gives fkv the middle element paired with itself, and a single element
    /// gives one such call. _First_nv is never read.
    /// </summary>
    internal static unsafe void eft(
      float* _First,
      float* _Last,
      std.random_access_iterator_tag _First_nv)
    {
      // With an even count the pointers meet exactly. For example, four floats give (0,12) and
      // (4,8), then both pointers sit at 8 and the loop stops. A range where _First already lies
      // above _Last does nothing.
      while (_First < _Last)
      {
        _Last = (float*) ((IntPtr) _Last - 4);
        Module1.fkv(_First, _Last);
        _First = (float*) ((IntPtr) _First + 4);
      }
    }

    /// <summary>
    /// std.ct counterpart of efs: fkw turns the iterator into a raw float* using the same marker
    /// tag.
    /// </summary>
    internal static unsafe float* efu(std.ct* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fkw(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Three-argument echo for a (std.ct, std.cu) pair. The returned pointer is _Left, and neither
    /// iterator is read.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* efv(
      std.random_access_iterator_tag* _Left,
      std.ct* _Right,
      std.cu* _Right2)
    {
      return _Left;
    }

    /// <summary>
    /// Only the return type matters here. _Scalar_ptr_iterator_tag marks the ct/cu pair as plain
    /// pointers over scalar elements, and the value returned is the default one.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag efw(std.ct* _Left, std.cu* _Right)
    {
      return default;
    }

    /// <summary>
    /// Linear search for the first float equal to *_Val. It returns _Last when nothing matches, and
    /// at once when the range is empty. A NaN key never matches, so the search then runs to _Last.
    /// Positive and negative zero do compare equal.
    /// </summary>
    internal static unsafe float* efy(float* _First, float* _Last, float* _Val)
    {
      // The 4-byte step equals sizeof(float). The key is read again through _Val on every pass
      // rather than copied once.
      while (_First != _Last && *_First != *_Val)
        _First = (float*) ((IntPtr) _First + 4);
      return _First;
    }

    /// <summary>
    /// Reads only the first four bytes at _Src as an int, which is the stored float* value when
    /// pointers are 4 bytes wide, and passes that with _Dest to fdu.
    /// </summary>
    internal static unsafe void efz(std.cu* _Dest, float** _Src) => Module1.fdu(_Dest, *(int*) _Src);

    /// <summary>
    /// Fills the caller's storage at _Dest from _It through fkx, then returns that same
    /// pointer so the call can be chained. No new storage is allocated.
    /// </summary>
    internal static unsafe std.gl* ega(std.gl* _Dest, std.cv* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      Module1.fkx(_Dest, _It, checkedIteratorBaseTypeTag);
      return _Dest;
    }

    /// <summary>
    /// Passes the std.gl at _Src by value, so fdw works on a copy and cannot change *_Src through
    /// that argument.
    /// </summary>
    internal static unsafe void egc(std.cv* _Dest, std.gl* _Src) => Module1.fdw(_Dest, *_Src);

    /// <summary>
    /// Equality of two std.cv positions, decided by fkz after both are reinterpreted as std.oz.
    /// That cast requires the two types to share a layout. The bool crosses the interop boundary as
    /// a single byte (U1).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool egd(std.cv* _Left, std.cv* _Right)
    {
      return Module1.fkz((std.oz*) _Left, (std.oz*) _Right);
    }

    /// <summary>
    /// uint counterparts of the float tag echoes start here. egf takes std.cw and egh takes std.cx,
    /// and both return _Left as given.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* egf(
      std.random_access_iterator_tag* _Left,
      std.cw* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* egh(
      std.random_access_iterator_tag* _Left,
      std.cx* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.cx into a raw uint* through flc, using the same marker-tag pattern as efs.
    /// </summary>
    internal static unsafe uint* egj(std.cx* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.flc(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Same inward pairing as eft, with fld as the pair action on 4-byte uints. For three values at
    /// offsets 0, 4, 8 (_Last at 12), fld sees (0,8) and then (4,4).
    /// </summary>
    internal static unsafe void egk(
      uint* _First,
      uint* _Last,
      std.random_access_iterator_tag _First_nv)
    {
      while (_First < _Last)
      {
        _Last = (uint*) ((IntPtr) _Last - 4);
        Module1.fld(_First, _Last);
        _First = (uint*) ((IntPtr) _First + 4);
      }
    }

    /// <summary>
    /// std.cw counterpart of egj, converting through fle.
    /// </summary>
    internal static unsafe uint* egl(std.cw* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fle(_It, checkedIteratorBaseTypeTag);
    }

    internal static unsafe std.random_access_iterator_tag* egm(
      std.random_access_iterator_tag* _Left,
      std.cw* _Right,
      std.cx* _Right2)
    {
      return _Left;
    }

    /// <summary>
    /// uint ranges are tagged scalar, as the float pair is in efw. The default value carries no
    /// data.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag egn(std.cw* _Left, std.cx* _Right)
    {
      return default;
    }

    /// <summary>
    /// Compares through int* rather than uint*. Two 32-bit values have equal bit patterns exactly
    /// when their unsigned values are equal, so the match is the same as an unsigned comparison. It
    /// returns _Last on no match or on an empty range.
    /// </summary>
    internal static unsafe uint* egp(uint* _First, uint* _Last, uint* _Val)
    {
      while (_First != _Last && *(int*) _First != *(int*) _Val)
        _First = (uint*) ((IntPtr) _First + 4);
      return _First;
    }

    /// <summary>
    /// Hands fdy the first four bytes at _Src, the stored uint* value, read as an int.
    /// </summary>
    internal static unsafe void egq(std.cx* _Dest, uint** _Src) => Module1.fdy(_Dest, *(int*) _Src);

    /// <summary>
    /// Same fill-and-return-_Dest pattern as ega, with flf filling the std.gm from the std.cy.
    /// </summary>
    internal static unsafe std.gm* egr(std.gm* _Dest, std.cy* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      Module1.flf(_Dest, _It, checkedIteratorBaseTypeTag);
      return _Dest;
    }

    /// <summary>
    /// Copies the std.gm by value into the call to fea.
    /// </summary>
    internal static unsafe void egt(std.cy* _Dest, std.gm* _Src) => Module1.fea(_Dest, *_Src);

    /// <summary>
    /// Position equality for std.cy, decided by flh after a reinterpretation as std.pa, and
    /// marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool egu(std.cy* _Left, std.cy* _Right)
    {
      return Module1.flh((std.pa*) _Left, (std.pa*) _Right);
    }

    internal static unsafe std.random_access_iterator_tag* egw(
      std.random_access_iterator_tag* _Left,
      std.cz* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* egy(
      std.random_access_iterator_tag* _Left,
      std.da* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.da into a raw aiAnimation** through flk.
    /// </summary>
    internal static unsafe aiAnimation** eha(std.da* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.flk(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// The fixed 4-byte step treats each aiAnimation* slot as 4 bytes wide, the same width the find
    /// below compares. The pairing is otherwise identical to eft, with fll as the action.
    /// </summary>
    internal static unsafe void ehb(
      aiAnimation** _First,
      aiAnimation** _Last,
      std.random_access_iterator_tag _First_nv)
    {
      while (_First < _Last)
      {
        _Last = (aiAnimation**) ((IntPtr) _Last - 4);
        Module1.fll(_First, _Last);
        _First = (aiAnimation**) ((IntPtr) _First + 4);
      }
    }

    /// <summary>
    /// std.cz counterpart of eha, through flm.
    /// </summary>
    internal static unsafe aiAnimation** ehc(std.cz* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.flm(_It, checkedIteratorBaseTypeTag);
    }

    internal static unsafe std.random_access_iterator_tag* ehd(
      std.random_access_iterator_tag* _Left,
      std.cz* _Right,
      std.da* _Right2)
    {
      return _Left;
    }

    /// <summary>
    /// Pointer elements count as scalar, so the cz/da pair gets the scalar tag.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag ehe(std.cz* _Left, std.da* _Right)
    {
      return default;
    }

    /// <summary>
    /// Matches on the stored pointer value, read as a 4-byte int, not on the aiAnimation it points
    /// to. Two distinct objects with equal data do not match, and a null key matches the first null
    /// slot.
    /// </summary>
    internal static unsafe aiAnimation** ehg(aiAnimation** _First, aiAnimation** _Last, aiAnimation** _Val)
    {
      while (_First != _Last && *(int*) _First != *(int*) _Val)
        _First = (aiAnimation**) ((IntPtr) _First + 4);
      return _First;
    }

    /// <summary>
    /// Passes the aiAnimation** stored at _Src, read as an int, to fec along with _Dest.
    /// </summary>
    internal static unsafe void ehh(std.da* _Dest, aiAnimation*** _Src) => Module1.fec(_Dest, *(int*) _Src);

    /// <summary>
    /// Fills the caller's std.gn from the std.db through fln and returns the same _Dest for
    /// chaining.
    /// </summary>
    internal static unsafe std.gn* ehi(std.gn* _Dest, std.db* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      Module1.fln(_Dest, _It, checkedIteratorBaseTypeTag);
      return _Dest;
    }

    internal static unsafe void ehk(std.db* _Dest, std.gn* _Src) => Module1.fee(_Dest, *_Src);

    /// <summary>
    /// Equality of two std.db positions via flp on their std.pb view.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ehl(std.db* _Left, std.db* _Right)
    {
      return Module1.flp((std.pb*) _Left, (std.pb*) _Right);
    }

    internal static unsafe std.random_access_iterator_tag* ehn(
      std.random_access_iterator_tag* _Left,
      std.dc* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* ehp(
      std.random_access_iterator_tag* _Left,
      std.dd* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.dd into a raw aiAnimMesh** through fls.
    /// </summary>
    internal static unsafe aiAnimMesh** ehr(std.dd* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fls(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Mirrored pairing over aiAnimMesh* slots with a 4-byte step. flt receives each pair, and an
    /// odd count ends with a self-pair.
    /// </summary>
    internal static unsafe void ehs(
      aiAnimMesh** _First,
      aiAnimMesh** _Last,
      std.random_access_iterator_tag _First_nv)
    {
      while (_First < _Last)
      {
        _Last = (aiAnimMesh**) ((IntPtr) _Last - 4);
        Module1.flt(_First, _Last);
        _First = (aiAnimMesh**) ((IntPtr) _First + 4);
      }
    }

    internal static unsafe aiAnimMesh** eht(std.dc* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.flu(_It, checkedIteratorBaseTypeTag);
    }

    internal static unsafe std.random_access_iterator_tag* ehu(
      std.random_access_iterator_tag* _Left,
      std.dc* _Right,
      std.dd* _Right2)
    {
      return _Left;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag ehv(std.dc* _Left, std.dd* _Right)
    {
      return default;
    }

    /// <summary>
    /// Pointer-identity search, as in ehg. It returns _Last when the range is empty or no slot
    /// holds the same address as *_Val.
    /// </summary>
    internal static unsafe aiAnimMesh** ehx(aiAnimMesh** _First, aiAnimMesh** _Last, aiAnimMesh** _Val)
    {
      while (_First != _Last && *(int*) _First != *(int*) _Val)
        _First = (aiAnimMesh**) ((IntPtr) _First + 4);
      return _First;
    }

    internal static unsafe void ehy(std.dd* _Dest, aiAnimMesh*** _Src) => Module1.feg(_Dest, *(int*) _Src);

    internal static unsafe std.go* ehz(std.go* _Dest, std.de* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      Module1.flv(_Dest, _It, checkedIteratorBaseTypeTag);
      return _Dest;
    }

    /// <summary>
    /// Copies the std.go by value into fei.
    /// </summary>
    internal static unsafe void eib(std.de* _Dest, std.go* _Src) => Module1.fei(_Dest, *_Src);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool eic(std.de* _Left, std.de* _Right)
    {
      return Module1.flx((std.pc*) _Left, (std.pc*) _Right);
    }

    internal static unsafe std.random_access_iterator_tag* eie(
      std.random_access_iterator_tag* _Left,
      std.df* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* eig(
      std.random_access_iterator_tag* _Left,
      std.dg* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.dg into a raw aiBone** via fma.
    /// </summary>
    internal static unsafe aiBone** eii(std.dg* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fma(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Same 4-byte mirrored walk for bone pointers, with fmb as the action. Two bones give one
    /// call, fmb(0,4).
    /// </summary>
    internal static unsafe void eij(
      aiBone** _First,
      aiBone** _Last,
      std.random_access_iterator_tag _First_nv)
    {
      while (_First < _Last)
      {
        _Last = (aiBone**) ((IntPtr) _Last - 4);
        Module1.fmb(_First, _Last);
        _First = (aiBone**) ((IntPtr) _First + 4);
      }
    }

    internal static unsafe aiBone** eik(std.df* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fmc(_It, checkedIteratorBaseTypeTag);
    }

    internal static unsafe std.random_access_iterator_tag* eil(
      std.random_access_iterator_tag* _Left,
      std.df* _Right,
      std.dg* _Right2)
    {
      return _Left;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag eim(std.df* _Left, std.dg* _Right)
    {
      return default;
    }

    /// <summary>
    /// Finds the first slot holding the same aiBone address as *_Val, comparing 4 bytes.
    /// </summary>
    internal static unsafe aiBone** eio(aiBone** _First, aiBone** _Last, aiBone** _Val)
    {
      while (_First != _Last && *(int*) _First != *(int*) _Val)
        _First = (aiBone**) ((IntPtr) _First + 4);
      return _First;
    }

    internal static unsafe void eip(std.dg* _Dest, aiBone*** _Src) => Module1.fek(_Dest, *(int*) _Src);

    internal static unsafe std.gp* eiq(std.gp* _Dest, std.dh* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      Module1.fmd(_Dest, _It, checkedIteratorBaseTypeTag);
      return _Dest;
    }

    internal static unsafe void eis(std.dh* _Dest, std.gp* _Src) => Module1.fem(_Dest, *_Src);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool eit(std.dh* _Left, std.dh* _Right)
    {
      return Module1.fmf((std.pd*) _Left, (std.pd*) _Right);
    }

    internal static unsafe std.random_access_iterator_tag* eiv(
      std.random_access_iterator_tag* _Left,
      std.di* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* eix(
      std.random_access_iterator_tag* _Left,
      std.dj* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.dj into a raw aiCamera** via fmi.
    /// </summary>
    internal static unsafe aiCamera** eiz(std.dj* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fmi(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Inward pairing over camera pointers, passing each pair to fmj.
    /// </summary>
    internal static unsafe void eja(
      aiCamera** _First,
      aiCamera** _Last,
      std.random_access_iterator_tag _First_nv)
    {
      while (_First < _Last)
      {
        _Last = (aiCamera**) ((IntPtr) _Last - 4);
        Module1.fmj(_First, _Last);
        _First = (aiCamera**) ((IntPtr) _First + 4);
      }
    }

    internal static unsafe aiCamera** ejb(std.di* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fmk(_It, checkedIteratorBaseTypeTag);
    }

    internal static unsafe std.random_access_iterator_tag* ejc(
      std.random_access_iterator_tag* _Left,
      std.di* _Right,
      std.dj* _Right2)
    {
      return _Left;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag ejd(std.di* _Left, std.dj* _Right)
    {
      return default;
    }

    /// <summary>
    /// Camera-pointer identity search with the same 4-byte comparison and _Last-on-miss result.
    /// </summary>
    internal static unsafe aiCamera** ejf(aiCamera** _First, aiCamera** _Last, aiCamera** _Val)
    {
      while (_First != _Last && *(int*) _First != *(int*) _Val)
        _First = (aiCamera**) ((IntPtr) _First + 4);
      return _First;
    }

    internal static unsafe void ejg(std.dj* _Dest, aiCamera*** _Src) => Module1.feo(_Dest, *(int*) _Src);

    internal static unsafe std.gq* ejh(std.gq* _Dest, std.dk* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      Module1.fml(_Dest, _It, checkedIteratorBaseTypeTag);
      return _Dest;
    }

    internal static unsafe void ejj(std.dk* _Dest, std.gq* _Src) => Module1.feq(_Dest, *_Src);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ejk(std.dk* _Left, std.dk* _Right)
    {
      // Position equality for std.dk through fmn on a std.pe view.
      return Module1.fmn((std.pe*) _Left, (std.pe*) _Right);
    }

    internal static unsafe std.random_access_iterator_tag* ejm(
      std.random_access_iterator_tag* _Left,
      std.dl* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* ejo(
      std.random_access_iterator_tag* _Left,
      std.dm* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.dm into a raw std.ie* through fmq. These elements are structures, not pointers.
    /// </summary>
    internal static unsafe std.ie* ejq(std.dm* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fmq(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Same inward walk as eft, but each step is 24 bytes, the size of one std.ie here. Both 24s
    /// must follow any change to that size. Example: three elements at byte offsets 0, 24, 48
    /// (_Last at 72) give fmr the pairs (0,48) and (24,24).
    /// </summary>
    internal static unsafe void ejr(
      std.ie* _First,
      std.ie* _Last,
      std.random_access_iterator_tag _First_nv)
    {
      while (_First < _Last)
      {
        _Last = (std.ie*) ((IntPtr) _Last - 24);
        Module1.fmr(_First, _Last);
        _First = (std.ie*) ((IntPtr) _First + 24);
      }
    }

    internal static unsafe std.ie* ejs(std.dl* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fms(_It, checkedIteratorBaseTypeTag);
    }

    internal static unsafe std.random_access_iterator_tag* ejt(
      std.random_access_iterator_tag* _Left,
      std.dl* _Right,
      std.dm* _Right2)
    {
      return _Left;
    }

    /// <summary>
    /// Unlike the float, uint and pointer pairs, std.dl/std.dm gets the non-scalar tag, matching
    /// std.ie being a 24-byte structure.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag eju(std.dl* _Left, std.dm* _Right)
    {
      return default;
    }

    internal static unsafe std.random_access_iterator_tag* ejw(
      std.random_access_iterator_tag* _Left,
      std.dn* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* ejy(
      std.random_access_iterator_tag* _Left,
      std.dp* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.dp into a raw aiColor4D** via fmw.
    /// </summary>
    internal static unsafe aiColor4D** eka(std.dp* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fmw(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Color-pointer version of the mirrored walk, calling fmx on each pair with a 4-byte step.
    /// </summary>
    internal static unsafe void ekb(
      aiColor4D** _First,
      aiColor4D** _Last,
      std.random_access_iterator_tag _First_nv)
    {
      while (_First < _Last)
      {
        _Last = (aiColor4D**) ((IntPtr) _Last - 4);
        Module1.fmx(_First, _Last);
        _First = (aiColor4D**) ((IntPtr) _First + 4);
      }
    }

    internal static unsafe aiColor4D** ekc(std.dn* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fmy(_It, checkedIteratorBaseTypeTag);
    }

    internal static unsafe std.random_access_iterator_tag* ekd(
      std.random_access_iterator_tag* _Left,
      std.dn* _Right,
      std.dp* _Right2)
    {
      return _Left;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag eke(std.dn* _Left, std.dp* _Right)
    {
      return default;
    }

    /// <summary>
    /// First slot whose stored aiColor4D address equals *_Val, compared as a 4-byte int.
    /// </summary>
    internal static unsafe aiColor4D** ekg(aiColor4D** _First, aiColor4D** _Last, aiColor4D** _Val)
    {
      while (_First != _Last && *(int*) _First != *(int*) _Val)
        _First = (aiColor4D**) ((IntPtr) _First + 4);
      return _First;
    }

    internal static unsafe void ekh(std.dp* _Dest, aiColor4D*** _Src) => Module1.fes(_Dest, *(int*) _Src);

    internal static unsafe std.gr* eki(std.gr* _Dest, std.dq* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      Module1.fmz(_Dest, _It, checkedIteratorBaseTypeTag);
      return _Dest;
    }

    internal static unsafe void ekk(std.dq* _Dest, std.gr* _Src) => Module1.feu(_Dest, *_Src);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ekl(std.dq* _Left, std.dq* _Right)
    {
      // Position equality for std.dq via fnb, after reinterpretation as std.pg.
      return Module1.fnb((std.pg*) _Left, (std.pg*) _Right);
    }

    internal static unsafe std.random_access_iterator_tag* ekn(
      std.random_access_iterator_tag* _Left,
      std.dr* _Right)
    {
      return _Left;
    }

    internal static unsafe std.random_access_iterator_tag* ekp(
      std.random_access_iterator_tag* _Left,
      std.ds* _Right)
    {
      return _Left;
    }

    /// <summary>
    /// Turns a std.ds into a raw aiFace** through fne.
    /// </summary>
    internal static unsafe aiFace** ekr(std.ds* _It)
    {
      std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag;
      return Module1.fne(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// The step here is written as -- and ++ on aiFace**, so it follows sizeof(aiFace*) instead of
    /// a fixed 4. The pairing with fnf is otherwise the same as in ehb.
    /// </summary>
    internal static void eks(aiFace** _First, aiFace** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fnf(_First, _Last);
            ++_First;
        }
    }

    /// <summary>
    /// std.dr counterpart of ekr, through fng. The marker tag is default-initialized.
    /// </summary>
    internal static aiFace** ekt(std.dr* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fng(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* eku(std.random_access_iterator_tag* result, std.dr* _First, std.ds* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag ekv(std.dr* _First, std.ds* _Last)
    {
        return default;
    }

    /// <summary>
    /// Compares whole pointer values rather than their first 4 bytes. The match is still by
    /// address, and an empty range returns _Last at once.
    /// </summary>
    internal static aiFace** ekx(aiFace** _First, aiFace** _Last, aiFace** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    /// <summary>
    /// Passes only the first four bytes at _Src to few, even though the neighbouring loops step by
    /// full pointer size.
    /// </summary>
    internal static void eky(std.ds* _Dest, aiFace*** _Src)
    {
        few(_Dest, *(int*)_Src);
    }

    /// <summary>
    /// Fills the std.gs from the std.dt through fnh and returns the caller's _Dest unchanged.
    /// </summary>
    internal static std.gs* ekz(std.gs* _Dest, std.dt* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fnh(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void elb(std.dt* _Dest, std.gs* _Src)
    {
        fey(_Dest, *_Src);
    }

    /// <summary>
    /// Equality of std.dt positions via fnj on a std.ph view, marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool elc(std.dt* _Left, std.dt* _Right)
    {
        return fnj((std.ph*)_Left, (std.ph*)_Right);
    }

    internal static std.random_access_iterator_tag* ele(std.random_access_iterator_tag* result, std.du* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* elg(std.random_access_iterator_tag* result, std.dv* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.dv into a raw aiLight** via fnm, the iterator type used with dzb.
    /// </summary>
    internal static aiLight** eli(std.dv* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fnm(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Mirrored walk over light pointers, passing each pair to fnn. A one-element range calls fnn
    /// once with both arguments equal.
    /// </summary>
    internal static void elj(aiLight** _First, aiLight** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fnn(_First, _Last);
            ++_First;
        }
    }

    internal static aiLight** elk(std.du* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fno(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* ell(std.random_access_iterator_tag* result, std.du* _First, std.dv* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag elm(std.du* _First, std.dv* _Last)
    {
        return default;
    }

    /// <summary>
    /// Light-pointer identity search. It returns the first slot equal to *_Val, otherwise _Last.
    /// </summary>
    internal static aiLight** elo(aiLight** _First, aiLight** _Last, aiLight** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    /// <summary>
    /// Hands ffa the first four bytes stored at _Src, read as an int.
    /// </summary>
    internal static void elp(std.dv* _Dest, aiLight*** _Src)
    {
        ffa(_Dest, *(int*)_Src);
    }

    internal static std.gt* elq(std.gt* _Dest, std.dw* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fnp(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void els(std.dw* _Dest, std.gt* _Src)
    {
        ffc(_Dest, *_Src);
    }

    /// <summary>
    /// Position equality for std.dw via fnr on a std.pi view.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool elt(std.dw* _Left, std.dw* _Right)
    {
        return fnr((std.pi*)_Left, (std.pi*)_Right);
    }

    internal static std.random_access_iterator_tag* elv(std.random_access_iterator_tag* result, std.dx* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* elx(std.random_access_iterator_tag* result, std.dy* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.dy into a raw aiMaterial** via fnu, the iterator type dze forwards.
    /// </summary>
    internal static aiMaterial** elz(std.dy* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fnu(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Material-pointer version of the inward walk, with fnv as the pair action.
    /// </summary>
    internal static void ema(aiMaterial** _First, aiMaterial** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fnv(_First, _Last);
            ++_First;
        }
    }

    internal static aiMaterial** emb(std.dx* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fnw(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* emc(std.random_access_iterator_tag* result, std.dx* _First, std.dy* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag emd(std.dx* _First, std.dy* _Last)
    {
        return default;
    }

    /// <summary>
    /// Searches material pointers by address. It never dereferences the slots, so null entries are
    /// compared like any other value.
    /// </summary>
    internal static aiMaterial** emf(aiMaterial** _First, aiMaterial** _Last, aiMaterial** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void emg(std.dy* _Dest, aiMaterial*** _Src)
    {
        ffe(_Dest, *(int*)_Src);
    }

    /// <summary>
    /// Fills the std.gu from the std.dz through fnx and returns _Dest.
    /// </summary>
    internal static std.gu* emh(std.gu* _Dest, std.dz* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fnx(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void emj(std.dz* _Dest, std.gu* _Src)
    {
        ffg(_Dest, *_Src);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool emk(std.dz* _Left, std.dz* _Right)
    {
        return fnz((std.pj*)_Left, (std.pj*)_Right);
    }

    internal static std.random_access_iterator_tag* emm(std.random_access_iterator_tag* result, std.ea* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* emo(std.random_access_iterator_tag* result, std.eb* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.eb into a raw aiMeshAnim** via foc.
    /// </summary>
    internal static aiMeshAnim** emq(std.eb* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return foc(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Inward pairing for mesh-animation pointers, calling fod. Four slots give (0,3) and (1,2) in
    /// element terms.
    /// </summary>
    internal static void emr(aiMeshAnim** _First, aiMeshAnim** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fod(_First, _Last);
            ++_First;
        }
    }

    internal static aiMeshAnim** ems(std.ea* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return foe(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* emt(std.random_access_iterator_tag* result, std.ea* _First, std.eb* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag emu(std.ea* _First, std.eb* _Last)
    {
        return default;
    }

    /// <summary>
    /// First mesh-animation slot holding the same address as *_Val, or _Last.
    /// </summary>
    internal static aiMeshAnim** emw(aiMeshAnim** _First, aiMeshAnim** _Last, aiMeshAnim** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void emx(std.eb* _Dest, aiMeshAnim*** _Src)
    {
        ffi(_Dest, *(int*)_Src);
    }

    internal static std.gv* emy(std.gv* _Dest, std.ec* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fof(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void ena(std.ec* _Dest, std.gv* _Src)
    {
        ffk(_Dest, *_Src);
    }

    /// <summary>
    /// Position equality for std.ec via foh on a std.pk view.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool enb(std.ec* _Left, std.ec* _Right)
    {
        return foh((std.pk*)_Left, (std.pk*)_Right);
    }

    internal static std.random_access_iterator_tag* end(std.random_access_iterator_tag* result, std.ed* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* enf(std.random_access_iterator_tag* result, std.ee* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.ee into a raw aiMeshKey** via fok.
    /// </summary>
    internal static aiMeshKey** enh(std.ee* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fok(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Mirrored walk over mesh-key pointers with fol as the action. The loop stops as soon as
    /// _First is no longer below _Last.
    /// </summary>
    internal static void eni(aiMeshKey** _First, aiMeshKey** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fol(_First, _Last);
            ++_First;
        }
    }

    internal static aiMeshKey** enj(std.ed* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fom(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* enk(std.random_access_iterator_tag* result, std.ed* _First, std.ee* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag enl(std.ed* _First, std.ee* _Last)
    {
        return default;
    }

    /// <summary>
    /// Address search over mesh-key pointers. The key is read through _Val on each pass.
    /// </summary>
    internal static aiMeshKey** enn(aiMeshKey** _First, aiMeshKey** _Last, aiMeshKey** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void eno(std.ee* _Dest, aiMeshKey*** _Src)
    {
        ffm(_Dest, *(int*)_Src);
    }

    internal static std.gw* enp(std.gw* _Dest, std.ef* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fon(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void enr(std.ef* _Dest, std.gw* _Src)
    {
        ffo(_Dest, *_Src);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ens(std.ef* _Left, std.ef* _Right)
    {
        return fop((std.pl*)_Left, (std.pl*)_Right);
    }

    internal static std.random_access_iterator_tag* enu(std.random_access_iterator_tag* result, std.eg* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* enw(std.random_access_iterator_tag* result, std.eh* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.eh into a raw aiMesh** via fot, the iterator type used by dzh.
    /// </summary>
    internal static aiMesh** eny(std.eh* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fot(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Inward pairing over mesh pointers, passing each pair to fou.
    /// </summary>
    internal static void enz(aiMesh** _First, aiMesh** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fou(_First, _Last);
            ++_First;
        }
    }

    internal static aiMesh** eoa(std.eg* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fov(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* eob(std.random_access_iterator_tag* result, std.eg* _First, std.eh* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eoc(std.eg* _First, std.eh* _Last)
    {
        return default;
    }

    /// <summary>
    /// Mesh-pointer identity search. It returns _Last when nothing matches.
    /// </summary>
    internal static aiMesh** eoe(aiMesh** _First, aiMesh** _Last, aiMesh** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void eof(std.eh* _Dest, aiMesh*** _Src)
    {
        ffq(_Dest, *(int*)_Src);
    }

    internal static std.gx* eog(std.gx* _Dest, std.ei* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fow(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void eoi(std.ei* _Dest, std.gx* _Src)
    {
        ffs(_Dest, *_Src);
    }

    /// <summary>
    /// Position equality for std.ei via foy on a std.pm view.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eoj(std.ei* _Left, std.ei* _Right)
    {
        return foy((std.pm*)_Left, (std.pm*)_Right);
    }

    internal static std.random_access_iterator_tag* eol(std.random_access_iterator_tag* result, std.ej* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* eon(std.random_access_iterator_tag* result, std.ek* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.ek into a raw aiNode** via fpb.
    /// </summary>
    internal static aiNode** eop(std.ek* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fpb(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Mirrored walk over node pointers with fpc as the pair action. An odd count ends with the
    /// middle slot paired with itself.
    /// </summary>
    internal static void eoq(aiNode** _First, aiNode** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fpc(_First, _Last);
            ++_First;
        }
    }

    internal static aiNode** eor(std.ej* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fpd(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* eos(std.random_access_iterator_tag* result, std.ej* _First, std.ek* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eot(std.ej* _First, std.ek* _Last)
    {
        return default;
    }

    /// <summary>
    /// First slot holding the aiNode address stored at *_Val, or _Last.
    /// </summary>
    internal static aiNode** eov(aiNode** _First, aiNode** _Last, aiNode** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void eow(std.ek* _Dest, aiNode*** _Src)
    {
        ffu(_Dest, *(int*)_Src);
    }

    internal static std.gy* eox(std.gy* _Dest, std.el* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fpe(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void eoz(std.el* _Dest, std.gy* _Src)
    {
        ffw(_Dest, *_Src);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool epa(std.el* _Left, std.el* _Right)
    {
        return fpg((std.pn*)_Left, (std.pn*)_Right);
    }

    internal static std.random_access_iterator_tag* epc(std.random_access_iterator_tag* result, std.em* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* epe(std.random_access_iterator_tag* result, std.en* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.en into a raw aiNodeAnim** via fpj.
    /// </summary>
    internal static aiNodeAnim** epg(std.en* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fpj(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Inward pairing for node-animation pointers, calling fpk on each pair.
    /// </summary>
    internal static void eph(aiNodeAnim** _First, aiNodeAnim** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fpk(_First, _Last);
            ++_First;
        }
    }

    internal static aiNodeAnim** epi(std.em* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fpl(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* epj(std.random_access_iterator_tag* result, std.em* _First, std.en* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag epk(std.em* _First, std.en* _Last)
    {
        return default;
    }

    /// <summary>
    /// Address search over node-animation pointers. An empty range returns _Last without reading
    /// *_Val.
    /// </summary>
    internal static aiNodeAnim** epm(aiNodeAnim** _First, aiNodeAnim** _Last, aiNodeAnim** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void epn(std.en* _Dest, aiNodeAnim*** _Src)
    {
        ffy(_Dest, *(int*)_Src);
    }

    internal static std.gz* epo(std.gz* _Dest, std.eo* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fpm(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void epq(std.eo* _Dest, std.gz* _Src)
    {
        fga(_Dest, *_Src);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool epr(std.eo* _Left, std.eo* _Right)
    {
        return fpo((std.po*)_Left, (std.po*)_Right);
    }

    internal static std.random_access_iterator_tag* ept(std.random_access_iterator_tag* result, std.ep* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* epv(std.random_access_iterator_tag* result, std.eq* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.eq into a raw aiQuatKey** via fpr.
    /// </summary>
    internal static aiQuatKey** epx(std.eq* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fpr(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Mirrored walk over quaternion-key pointers with fps as the action.
    /// </summary>
    internal static void epy(aiQuatKey** _First, aiQuatKey** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fps(_First, _Last);
            ++_First;
        }
    }

    internal static aiQuatKey** epz(std.ep* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fpt(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* eqa(std.random_access_iterator_tag* result, std.ep* _First, std.eq* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eqb(std.ep* _First, std.eq* _Last)
    {
        return default;
    }

    /// <summary>
    /// First quaternion-key slot equal to *_Val by address, or _Last.
    /// </summary>
    internal static aiQuatKey** eqd(aiQuatKey** _First, aiQuatKey** _Last, aiQuatKey** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void eqe(std.eq* _Dest, aiQuatKey*** _Src)
    {
        fgc(_Dest, *(int*)_Src);
    }

    internal static std.ha* eqf(std.ha* _Dest, std.er* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fpu(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void eqh(std.er* _Dest, std.ha* _Src)
    {
        fge(_Dest, *_Src);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eqi(std.er* _Left, std.er* _Right)
    {
        return fpw((std.pp*)_Left, (std.pp*)_Right);
    }

    internal static std.random_access_iterator_tag* eqk(std.random_access_iterator_tag* result, std.es* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* eqm(std.random_access_iterator_tag* result, std.et* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.et into a raw aiTexture** via fpz, the iterator type dzk forwards.
    /// </summary>
    internal static aiTexture** eqo(std.et* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fpz(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Inward pairing for texture pointers, passing each pair to fqa.
    /// </summary>
    internal static void eqp(aiTexture** _First, aiTexture** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fqa(_First, _Last);
            ++_First;
        }
    }

    internal static aiTexture** eqq(std.es* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fqb(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* eqr(std.random_access_iterator_tag* result, std.es* _First, std.et* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eqs(std.es* _First, std.et* _Last)
    {
        return default;
    }

    /// <summary>
    /// Texture-pointer identity search with the same _Last-on-miss result.
    /// </summary>
    internal static aiTexture** equ(aiTexture** _First, aiTexture** _Last, aiTexture** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    internal static void eqv(std.et* _Dest, aiTexture*** _Src)
    {
        fgg(_Dest, *(int*)_Src);
    }

    internal static std.hb* eqw(std.hb* _Dest, std.eu* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fqc(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void eqy(std.eu* _Dest, std.hb* _Src)
    {
        fgi(_Dest, *_Src);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eqz(std.eu* _Left, std.eu* _Right)
    {
        return fqe((std.pq*)_Left, (std.pq*)_Right);
    }

    internal static std.random_access_iterator_tag* erb(std.random_access_iterator_tag* result, std.ev* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* erd(std.random_access_iterator_tag* result, std.ew* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.ew into a raw aiVector3D** via fqh.
    /// </summary>
    internal static aiVector3D** erf(std.ew* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fqh(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Mirrored walk over vector pointers with fqi as the action.
    /// </summary>
    internal static void erg(aiVector3D** _First, aiVector3D** _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last--;
            fqi(_First, _Last);
            ++_First;
        }
    }

    internal static aiVector3D** erh(std.ev* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fqj(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* eri(std.random_access_iterator_tag* result, std.ev* _First, std.ew* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag erj(std.ev* _First, std.ew* _Last)
    {
        return default;
    }

    /// <summary>
    /// First slot holding the same aiVector3D address as *_Val, or _Last.
    /// </summary>
    internal static aiVector3D** erl(aiVector3D** _First, aiVector3D** _Last, aiVector3D** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        return _First;
    }

    /// <summary>
    /// Hands fgk the first four bytes at _Src, read as an int.
    /// </summary>
    internal static void erm(std.ew* _Dest, aiVector3D*** _Src)
    {
        fgk(_Dest, *(int*)_Src);
    }

    internal static std.hc* ern(std.hc* _Dest, std.ex* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        fqk(_Dest, _It, checkedIteratorBaseTypeTag);
        return _Dest;
    }

    internal static void erp(std.ex* _Dest, std.hc* _Src)
    {
        fgm(_Dest, *_Src);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool erq(std.ex* _Left, std.ex* _Right)
    {
        // Position equality for std.ex via fqm on a std.pr view, marshalled as one byte.
        return fqm((std.pr*)_Left, (std.pr*)_Right);
    }

    internal static std.random_access_iterator_tag* ers(std.random_access_iterator_tag* result, std.ey* _It)
    {
        return result;
    }

    internal static std.random_access_iterator_tag* eru(std.random_access_iterator_tag* result, std.ez* _It)
    {
        return result;
    }

    /// <summary>
    /// Turns a std.ez into a raw std.hq* via fqp. These elements are structures rather than
    /// pointers.
    /// </summary>
    internal static std.hq* erw(std.ez* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fqp(_It, checkedIteratorBaseTypeTag);
    }

    /// <summary>
    /// Steps through byte* by 24, the size of one std.hq, rather than with ++. Example: two
    /// elements at offsets 0 and 24 (_Last at 48) give fqq the single pair (0,24).
    /// </summary>
    internal static void erx(std.hq* _First, std.hq* _Last, std.random_access_iterator_tag _First_nv)
    {
        while (_First < _Last)
        {
            _Last = (std.hq*)((byte*)_Last - 24);
            fqq(_First, _Last);
            _First = (std.hq*)((byte*)_First + 24);
        }
    }

    internal static std.hq* ery(std.ey* _It)
    {
        std._Different_checked_iterator_base_type_tag checkedIteratorBaseTypeTag = default;
        return fqr(_It, checkedIteratorBaseTypeTag);
    }

    internal static std.random_access_iterator_tag* erz(std.random_access_iterator_tag* result, std.ey* _First, std.ez* _Last)
    {
        return result;
    }

    /// <summary>
    /// The std.ey/std.ez pair gets the non-scalar tag, as eju does for the other 24-byte element
    /// type.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag esa(std.ey* _First, std.ez* _Last)
    {
        return default;
    }
}
