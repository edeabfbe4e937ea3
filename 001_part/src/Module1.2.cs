using System.Runtime.InteropServices;

unsafe partial class Module1
{
    /// <summary>
    /// Reverses the pointers in [_First, _Last) in place by swapping pairs that move in from both
    /// ends. _Last starts one past the final element, so it is stepped back before each swap. With
    /// five elements the swaps are (0,4) and (1,3), and element 2 stays where it is. An empty or
    /// one-element range never enters the loop.
    /// </summary>
    internal static void eks(aiFace** _First, aiFace** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        // Strict less-than stops the loop once the ends meet or cross, so no pair is swapped back.
        while (_First < _Last)
        {
            // Decrementing before the swap keeps _Last on a real element. Swapping first would
            // touch the slot just past the range.
            _Last--;
            fnf(_First, _Last);
            ++_First;
        }
    }

    /// <summary>
    /// Unwraps a checked iterator to its raw slot pointer. The default-constructed tag only selects
    /// the fng overload and carries no data.
    /// </summary>
    internal static aiFace** ekt(std.dr* _It)
    {
        _ = _It;
        aiFace** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fng(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Category query. It leaves the tag buffer untouched and returns it as is, because the result
    /// type alone tells callers the range is random access.
    /// </summary>
    internal static std.random_access_iterator_tag* eku(std.random_access_iterator_tag* result, std.dr* _First, std.ds* _Last)
    {
        return result;
    }

    /// <summary>
    /// Returns an empty tag whose type marks this range as plain pointers to scalars. Overload
    /// selection depends on the type only, never on a value.
    /// </summary>
    internal static std._Scalar_ptr_iterator_tag ekv(std.dr* _First, std.ds* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Linear search that compares the stored pointer values themselves, not the faces they point
    /// to. Returns the first matching slot, or _Last when there is no match. An empty range returns
    /// _First at once.
    /// </summary>
    internal static aiFace** ekx(aiFace** _First, aiFace** _Last, aiFace** _Val)
    {
        // The end test comes first so that _First is never dereferenced once it reaches _Last.
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiFace** result = _First;
        return result;
    }

    /// <summary>
    /// Forwards the value read through _Src, as an int, to few, which stores it into _Dest.
    /// </summary>
    internal static void eky(std.ds* _Dest, aiFace*** _Src)
    {
        few(_Dest, *(int*)_Src);
    }

    /// <summary>
    /// Returns _Dest after fnh has filled it from _It, so the call can be chained as an expression.
    /// </summary>
    internal static std.gs* ekz(std.gs* _Dest, std.dt* _It)
    {
        _ = _It;
        std.gs* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fnh(result, _It, __unnamed001);
        return result;
    }

    internal static void elb(std.dt* _Dest, std.gs* _Src)
    {
        fey(_Dest, *_Src);
    }

    /// <summary>
    /// Equality depends entirely on fnj. Both operands are reinterpreted as std.ph pointers, so
    /// they must share that layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool elc(std.dt* _Left, std.dt* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fnj((std.ph*)_Left, (std.ph*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* ele(std.random_access_iterator_tag* result, std.du* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* elg(std.random_access_iterator_tag* result, std.dv* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiLight** eli(std.dv* _It)
    {
        _ = _It;
        aiLight** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fnm(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Same in-place reversal as for faces, applied to light pointers. Empty and single-element
    /// ranges are left unchanged.
    /// </summary>
    internal static void elj(aiLight** _First, aiLight** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fnn(_First, _Last);
            ++_First;
        }
    }

    internal static aiLight** elk(std.du* _It)
    {
        _ = _It;
        aiLight** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fno(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* ell(std.random_access_iterator_tag* result, std.du* _First, std.dv* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag elm(std.du* _First, std.dv* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Finds the first slot whose pointer equals *_Val by address. Returns _Last when there is
    /// none.
    /// </summary>
    internal static aiLight** elo(aiLight** _First, aiLight** _Last, aiLight** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiLight** result = _First;
        return result;
    }

    /// <summary>
    /// Passes the value read at _Src, taken as an int, on to ffa.
    /// </summary>
    internal static void elp(std.dv* _Dest, aiLight*** _Src)
    {
        ffa(_Dest, *(int*)_Src);
    }

    internal static std.gt* elq(std.gt* _Dest, std.dw* _It)
    {
        _ = _It;
        std.gt* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fnp(result, _It, __unnamed001);
        return result;
    }

    internal static void els(std.dw* _Dest, std.gt* _Src)
    {
        ffc(_Dest, *_Src);
    }

    /// <summary>
    /// The result comes from fnr over the std.pi view of both iterators.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool elt(std.dw* _Left, std.dw* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fnr((std.pi*)_Left, (std.pi*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* elv(std.random_access_iterator_tag* result, std.dx* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* elx(std.random_access_iterator_tag* result, std.dy* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiMaterial** elz(std.dy* _It)
    {
        _ = _It;
        aiMaterial** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fnu(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the material pointers in place. An odd-length range keeps its middle element.
    /// </summary>
    internal static void ema(aiMaterial** _First, aiMaterial** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fnv(_First, _Last);
            ++_First;
        }
    }

    internal static aiMaterial** emb(std.dx* _It)
    {
        _ = _It;
        aiMaterial** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fnw(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* emc(std.random_access_iterator_tag* result, std.dx* _First, std.dy* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag emd(std.dx* _First, std.dy* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Matches by pointer identity only. Two distinct materials with equal contents do not match.
    /// </summary>
    internal static aiMaterial** emf(aiMaterial** _First, aiMaterial** _Last, aiMaterial** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiMaterial** result = _First;
        return result;
    }

    internal static void emg(std.dy* _Dest, aiMaterial*** _Src)
    {
        ffe(_Dest, *(int*)_Src);
    }

    internal static std.gu* emh(std.gu* _Dest, std.dz* _It)
    {
        _ = _It;
        std.gu* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fnx(result, _It, __unnamed001);
        return result;
    }

    internal static void emj(std.dz* _Dest, std.gu* _Src)
    {
        ffg(_Dest, *_Src);
    }

    /// <summary>
    /// Equality is delegated to fnz through the std.pj layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool emk(std.dz* _Left, std.dz* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fnz((std.pj*)_Left, (std.pj*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* emm(std.random_access_iterator_tag* result, std.ea* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* emo(std.random_access_iterator_tag* result, std.eb* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiMeshAnim** emq(std.eb* _It)
    {
        _ = _It;
        aiMeshAnim** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = foc(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the mesh-animation pointers. _Last is stepped back before each swap because it
    /// marks one past the end.
    /// </summary>
    internal static void emr(aiMeshAnim** _First, aiMeshAnim** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fod(_First, _Last);
            ++_First;
        }
    }

    internal static aiMeshAnim** ems(std.ea* _It)
    {
        _ = _It;
        aiMeshAnim** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = foe(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* emt(std.random_access_iterator_tag* result, std.ea* _First, std.eb* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag emu(std.ea* _First, std.eb* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Returns _Last when no slot holds the same address as *_Val.
    /// </summary>
    internal static aiMeshAnim** emw(aiMeshAnim** _First, aiMeshAnim** _Last, aiMeshAnim** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiMeshAnim** result = _First;
        return result;
    }

    internal static void emx(std.eb* _Dest, aiMeshAnim*** _Src)
    {
        ffi(_Dest, *(int*)_Src);
    }

    internal static std.gv* emy(std.gv* _Dest, std.ec* _It)
    {
        _ = _It;
        std.gv* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fof(result, _It, __unnamed001);
        return result;
    }

    internal static void ena(std.ec* _Dest, std.gv* _Src)
    {
        ffk(_Dest, *_Src);
    }

    /// <summary>
    /// The result is whatever foh reports for the std.pk views.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool enb(std.ec* _Left, std.ec* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = foh((std.pk*)_Left, (std.pk*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* end(std.random_access_iterator_tag* result, std.ed* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* enf(std.random_access_iterator_tag* result, std.ee* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiMeshKey** enh(std.ee* _It)
    {
        _ = _It;
        aiMeshKey** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fok(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the mesh-key pointers in place. Two elements give a single swap.
    /// </summary>
    internal static void eni(aiMeshKey** _First, aiMeshKey** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fol(_First, _Last);
            ++_First;
        }
    }

    internal static aiMeshKey** enj(std.ed* _It)
    {
        _ = _It;
        aiMeshKey** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fom(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* enk(std.random_access_iterator_tag* result, std.ed* _First, std.ee* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag enl(std.ed* _First, std.ee* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// A linear scan that stops at the first identical pointer.
    /// </summary>
    internal static aiMeshKey** enn(aiMeshKey** _First, aiMeshKey** _Last, aiMeshKey** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiMeshKey** result = _First;
        return result;
    }

    internal static void eno(std.ee* _Dest, aiMeshKey*** _Src)
    {
        ffm(_Dest, *(int*)_Src);
    }

    internal static std.gw* enp(std.gw* _Dest, std.ef* _It)
    {
        _ = _It;
        std.gw* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fon(result, _It, __unnamed001);
        return result;
    }

    internal static void enr(std.ef* _Dest, std.gw* _Src)
    {
        ffo(_Dest, *_Src);
    }

    /// <summary>
    /// Delegates to fop through the std.pl layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ens(std.ef* _Left, std.ef* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fop((std.pl*)_Left, (std.pl*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* enu(std.random_access_iterator_tag* result, std.eg* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* enw(std.random_access_iterator_tag* result, std.eh* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiMesh** eny(std.eh* _It)
    {
        _ = _It;
        aiMesh** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fot(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the mesh pointers. The loop runs floor(n/2) times, so 6 meshes take 3 swaps.
    /// </summary>
    internal static void enz(aiMesh** _First, aiMesh** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fou(_First, _Last);
            ++_First;
        }
    }

    internal static aiMesh** eoa(std.eg* _It)
    {
        _ = _It;
        aiMesh** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fov(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* eob(std.random_access_iterator_tag* result, std.eg* _First, std.eh* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eoc(std.eg* _First, std.eh* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Pointer-identity search over mesh slots. An empty range returns _First, which equals _Last.
    /// </summary>
    internal static aiMesh** eoe(aiMesh** _First, aiMesh** _Last, aiMesh** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiMesh** result = _First;
        return result;
    }

    internal static void eof(std.eh* _Dest, aiMesh*** _Src)
    {
        ffq(_Dest, *(int*)_Src);
    }

    internal static std.gx* eog(std.gx* _Dest, std.ei* _It)
    {
        _ = _It;
        std.gx* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fow(result, _It, __unnamed001);
        return result;
    }

    internal static void eoi(std.ei* _Dest, std.gx* _Src)
    {
        ffs(_Dest, *_Src);
    }

    /// <summary>
    /// Equality is whatever foy returns for the std.pm views.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eoj(std.ei* _Left, std.ei* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = foy((std.pm*)_Left, (std.pm*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* eol(std.random_access_iterator_tag* result, std.ej* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* eon(std.random_access_iterator_tag* result, std.ek* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiNode** eop(std.ek* _It)
    {
        _ = _It;
        aiNode** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fpb(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the node pointers in place. The middle node of an odd count is not moved.
    /// </summary>
    internal static void eoq(aiNode** _First, aiNode** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fpc(_First, _Last);
            ++_First;
        }
    }

    internal static aiNode** eor(std.ej* _It)
    {
        _ = _It;
        aiNode** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fpd(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* eos(std.random_access_iterator_tag* result, std.ej* _First, std.ek* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eot(std.ej* _First, std.ek* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Returns the slot holding the same node address as *_Val, or _Last.
    /// </summary>
    internal static aiNode** eov(aiNode** _First, aiNode** _Last, aiNode** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiNode** result = _First;
        return result;
    }

    internal static void eow(std.ek* _Dest, aiNode*** _Src)
    {
        ffu(_Dest, *(int*)_Src);
    }

    internal static std.gy* eox(std.gy* _Dest, std.el* _It)
    {
        _ = _It;
        std.gy* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fpe(result, _It, __unnamed001);
        return result;
    }

    internal static void eoz(std.el* _Dest, std.gy* _Src)
    {
        ffw(_Dest, *_Src);
    }

    /// <summary>
    /// Delegated to fpg through the std.pn layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool epa(std.el* _Left, std.el* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fpg((std.pn*)_Left, (std.pn*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* epc(std.random_access_iterator_tag* result, std.em* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* epe(std.random_access_iterator_tag* result, std.en* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiNodeAnim** epg(std.en* _It)
    {
        _ = _It;
        aiNodeAnim** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fpj(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the node-animation pointers. The same decrement-then-swap order keeps _Last inside
    /// the range.
    /// </summary>
    internal static void eph(aiNodeAnim** _First, aiNodeAnim** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fpk(_First, _Last);
            ++_First;
        }
    }

    internal static aiNodeAnim** epi(std.em* _It)
    {
        _ = _It;
        aiNodeAnim** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fpl(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* epj(std.random_access_iterator_tag* result, std.em* _First, std.en* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag epk(std.em* _First, std.en* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// First-match search by address. Returns _Last when there is no match.
    /// </summary>
    internal static aiNodeAnim** epm(aiNodeAnim** _First, aiNodeAnim** _Last, aiNodeAnim** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiNodeAnim** result = _First;
        return result;
    }

    internal static void epn(std.en* _Dest, aiNodeAnim*** _Src)
    {
        ffy(_Dest, *(int*)_Src);
    }

    internal static std.gz* epo(std.gz* _Dest, std.eo* _It)
    {
        _ = _It;
        std.gz* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fpm(result, _It, __unnamed001);
        return result;
    }

    internal static void epq(std.eo* _Dest, std.gz* _Src)
    {
        fga(_Dest, *_Src);
    }

    /// <summary>
    /// Delegated to fpo through the std.po layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool epr(std.eo* _Left, std.eo* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fpo((std.po*)_Left, (std.po*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* ept(std.random_access_iterator_tag* result, std.ep* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* epv(std.random_access_iterator_tag* result, std.eq* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiQuatKey** epx(std.eq* _It)
    {
        _ = _It;
        aiQuatKey** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fpr(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the quaternion-key pointers in place.
    /// </summary>
    internal static void epy(aiQuatKey** _First, aiQuatKey** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fps(_First, _Last);
            ++_First;
        }
    }

    internal static aiQuatKey** epz(std.ep* _It)
    {
        _ = _It;
        aiQuatKey** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fpt(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* eqa(std.random_access_iterator_tag* result, std.ep* _First, std.eq* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eqb(std.ep* _First, std.eq* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Matches pointers, not key values. Returns _Last when there is no match.
    /// </summary>
    internal static aiQuatKey** eqd(aiQuatKey** _First, aiQuatKey** _Last, aiQuatKey** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiQuatKey** result = _First;
        return result;
    }

    internal static void eqe(std.eq* _Dest, aiQuatKey*** _Src)
    {
        fgc(_Dest, *(int*)_Src);
    }

    internal static std.ha* eqf(std.ha* _Dest, std.er* _It)
    {
        _ = _It;
        std.ha* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fpu(result, _It, __unnamed001);
        return result;
    }

    internal static void eqh(std.er* _Dest, std.ha* _Src)
    {
        fge(_Dest, *_Src);
    }

    /// <summary>
    /// Delegated to fpw through the std.pp layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eqi(std.er* _Left, std.er* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fpw((std.pp*)_Left, (std.pp*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* eqk(std.random_access_iterator_tag* result, std.es* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* eqm(std.random_access_iterator_tag* result, std.et* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiTexture** eqo(std.et* _It)
    {
        _ = _It;
        aiTexture** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fpz(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the texture pointers in place. Empty ranges are skipped by the loop test.
    /// </summary>
    internal static void eqp(aiTexture** _First, aiTexture** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fqa(_First, _Last);
            ++_First;
        }
    }

    internal static aiTexture** eqq(std.es* _It)
    {
        _ = _It;
        aiTexture** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fqb(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* eqr(std.random_access_iterator_tag* result, std.es* _First, std.et* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag eqs(std.es* _First, std.et* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Searches the texture slots for the same address as *_Val.
    /// </summary>
    internal static aiTexture** equ(aiTexture** _First, aiTexture** _Last, aiTexture** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiTexture** result = _First;
        return result;
    }

    internal static void eqv(std.et* _Dest, aiTexture*** _Src)
    {
        fgg(_Dest, *(int*)_Src);
    }

    internal static std.hb* eqw(std.hb* _Dest, std.eu* _It)
    {
        _ = _It;
        std.hb* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fqc(result, _It, __unnamed001);
        return result;
    }

    internal static void eqy(std.eu* _Dest, std.hb* _Src)
    {
        fgi(_Dest, *_Src);
    }

    /// <summary>
    /// Delegated to fqe through the std.pq layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eqz(std.eu* _Left, std.eu* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fqe((std.pq*)_Left, (std.pq*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* erb(std.random_access_iterator_tag* result, std.ev* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* erd(std.random_access_iterator_tag* result, std.ew* _It)
    {
        _ = _It;
        return result;
    }

    internal static aiVector3D** erf(std.ew* _It)
    {
        _ = _It;
        aiVector3D** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fqh(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses the vector pointers in place, swapping the two end slots each pass.
    /// </summary>
    internal static void erg(aiVector3D** _First, aiVector3D** _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        while (_First < _Last)
        {
            _Last--;
            fqi(_First, _Last);
            ++_First;
        }
    }

    internal static aiVector3D** erh(std.ev* _It)
    {
        _ = _It;
        aiVector3D** result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fqj(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* eri(std.random_access_iterator_tag* result, std.ev* _First, std.ew* _Last)
    {
        return result;
    }

    internal static std._Scalar_ptr_iterator_tag erj(std.ev* _First, std.ew* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Scalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Compares vector addresses, not coordinates. Returns _Last when nothing matches.
    /// </summary>
    internal static aiVector3D** erl(aiVector3D** _First, aiVector3D** _Last, aiVector3D** _Val)
    {
        while (_First != _Last && *_First != *_Val)
        {
            ++_First;
        }
        aiVector3D** result = _First;
        return result;
    }

    internal static void erm(std.ew* _Dest, aiVector3D*** _Src)
    {
        fgk(_Dest, *(int*)_Src);
    }

    internal static std.hc* ern(std.hc* _Dest, std.ex* _It)
    {
        _ = _It;
        std.hc* result;
        result = _Dest;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        fqk(result, _It, __unnamed001);
        return result;
    }

    internal static void erp(std.ex* _Dest, std.hc* _Src)
    {
        fgm(_Dest, *_Src);
    }

    /// <summary>
    /// Delegated to fqm through the std.pr layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool erq(std.ex* _Left, std.ex* _Right)
    {
        _ = _Left;
        _ = _Right;
        bool result = fqm((std.pr*)_Left, (std.pr*)_Right);
        return result;
    }

    internal static std.random_access_iterator_tag* ers(std.random_access_iterator_tag* result, std.ey* _It)
    {
        _ = _It;
        return result;
    }

    internal static std.random_access_iterator_tag* eru(std.random_access_iterator_tag* result, std.ez* _It)
    {
        _ = _It;
        return result;
    }

    /// <summary>
    /// Unwraps the checked iterator to a raw std.hq pointer for the 24-byte-stride loop above.
    /// </summary>
    internal static std.hq* erw(std.ez* _It)
    {
        _ = _It;
        std.hq* result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fqp(_It, __unnamed001);
        return result;
    }

    /// <summary>
    /// Reverses an array of std.hq values in place, stepping both ends by 24 bytes per element. The
    /// stride must equal the element size, or the pointers land mid-element. Example: three
    /// elements span 72 bytes. The first pass swaps offsets 0 and 48, after which both ends sit at
    /// 24 and the loop stops.
    /// </summary>
    internal static void erx(std.hq* _First, std.hq* _Last, std.random_access_iterator_tag __unnamed002)
    {
        _ = __unnamed002;
        // Compares the byte addresses. Both ends must start on element boundaries of the same
        // array for this to terminate at the middle.
        while (_First < _Last)
        {
            // Step back one 24-byte element before swapping, since _Last begins one past the end.
            _Last = (std.hq*)((byte*)_Last - 24);
            fqq(_First, _Last);
            // Advance by the same 24 bytes so both ends stay aligned to element boundaries.
            _First = (std.hq*)((byte*)_First + 24);
        }
    }

    internal static std.hq* ery(std.ey* _It)
    {
        _ = _It;
        std.hq* result;
        std._Different_checked_iterator_base_type_tag __unnamed001 = default;
        result = fqr(_It, __unnamed001);
        return result;
    }

    internal static std.random_access_iterator_tag* erz(std.random_access_iterator_tag* result, std.ey* _First, std.ez* _Last)
    {
        return result;
    }

    /// <summary>
    /// Unlike the pointer-list helpers, this returns the non-scalar tag. std.hq elements are full
    /// values, not pointers, so overloads meant for scalar ranges must not be chosen.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag esa(std.ey* _First, std.ez* _Last)
    {
        _ = _First;
        _ = _Last;
        std._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }
}
