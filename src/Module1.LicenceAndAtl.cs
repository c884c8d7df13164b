using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private const int HaspCode1 = 0;
    private const int HaspCode2 = 0;
    private const int HaspCode3 = 0;
    private const int HaspCode4 = 0;
    private const int HaspCode5 = 0;
    private const int HaspCode6 = 0;
    private const int HaspCode7 = 0;

    /// <summary>
    /// key_login passes the service number 31 and the seven HaspCode constants, in this fixed
    /// order, to HaspLogIn. It returns HaspLogIn's status unchanged, so callers must interpret that
    /// value themselves.
    /// </summary>
    internal static int key_login()
    {
        int service = 31;
        int result = HaspLogIn(HaspCode1, service, HaspCode2, HaspCode3, HaspCode4, HaspCode5, HaspCode6, HaspCode7);
        return result;
    }

    /// <summary>
    /// Reads a 32-bit pointer stored 16 bytes into the module state from AfxGetModuleState and
    /// reinterprets it as a narrow string. No characters are copied, so the returned pointer stays
    /// owned by the module state.
    /// </summary>
    internal static unsafe sbyte* AfxGetAppName()
    {
        sbyte* appName = (sbyte*)*(int*)((nint)AfxGetModuleState() + 16);
        return appName;
    }

    /// <summary>
    /// A CTimeSpan is one 64-bit count of seconds at its start. Integer division by 86400 truncates
    /// toward zero, so 100000 seconds gives 1 day and -100000 gives -1.
    /// </summary>
    internal static unsafe long GetDays(ATL.CTimeSpan* pThis)
    {
        long days = *(long*)pThis / 86400L;
        return days;
    }

    /// <summary>
    /// Stores the raw seconds count as given, with no range check, so GetTotalSeconds returns
    /// exactly this value.
    /// </summary>
    internal static unsafe ATL.CTimeSpan* Construct(ATL.CTimeSpan* pThis, long time)
    {
        *(long*)pThis = time;
        return pThis;
    }

    /// <summary>
    /// A CTime is also a single 64-bit value at its start, and this constructor sets it to 0.
    /// </summary>
    internal static unsafe ATL.CTime* Construct(ATL.CTime* pThis)
    {
        *(long*)pThis = 0L;
        return pThis;
    }

    /// <summary>
    /// Compares str1 against str2's character buffer through Compare, and treats only a zero result
    /// as equal. The outcome therefore follows whatever ordering and case rules Compare applies.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqual(ATL.CStringT* str1, ATL.CStringT* str2)
    {
        bool equal = Compare(str1, GetString((ATL.CSimpleStringT*)str2)) == 0;
        return equal;
    }

    /// <summary>
    /// The sum is built in 64-bit arithmetic, because lDays * 24L widens before multiplying.
    /// Example: 1 day, 2 hours, 3 minutes and 4 seconds gives 26 hours, then 3 + 26*60 = 1563
    /// minutes, then 4 + 1563*60 = 93784 seconds. Negative parts are not rejected and are simply
    /// summed.
    /// </summary>
    internal static unsafe ATL.CTimeSpan* Construct(ATL.CTimeSpan* pThis, int lDays, int nHours, int nMins, int nSecs)
    {
        *(long*)pThis = nSecs + (nMins + (nHours + lDays * 24L) * 60L) * 60L;
        return pThis;
    }

    /// <summary>
    /// Returns the stored count unchanged, the inverse of Construct(pThis, time).
    /// </summary>
    internal static unsafe long GetTotalSeconds(ATL.CTimeSpan* pThis)
    {
        long seconds = *(long*)pThis;
        return seconds;
    }

    /// <summary>
    /// The base CWnd exchange runs first. Then control 1004 is bound to the member at offset 176,
    /// and the double at offset 304 is exchanged with that control's text. DDV_MinMaxDouble comes
    /// right after its DDX_Text call, so it validates the value just exchanged and keeps it within
    /// 0 to 1.
    /// </summary>
    internal static unsafe void DoDataExchange(CSen_Edit* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Control(pDX, 1004, (CWnd*)((nint)pThis + 176));
        DDX_Text(pDX, 1004, (double*)((nint)pThis + 304));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 304), 0d, 1d);
    }

    /// <summary>
    /// pThis is ignored, and the static map from messageMap_CSen_Edit is returned. The other
    /// GetMessageMap overloads below follow the same pattern.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetMessageMap(CSen_Edit* pThis)
    {
        AFX_MSGMAP* messageMap = messageMap_CSen_Edit();
        return messageMap;
    }

    /// <summary>
    /// Binds twenty controls at 128-byte steps from offset 192 to 2624. Then ten doubles at 8-byte
    /// steps from 2752 are exchanged with the texts of edits 1054 to 1061, 1009 and 1011, each kept
    /// within 0 to 1. Finally ten ints at 4-byte steps from 2832 take the selections of combos 1113
    /// to 1122. Moving any member means updating these offsets.
    /// </summary>
    internal static unsafe void DoDataExchange(CSen_settei* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Control(pDX, 1122, (CWnd*)((nint)pThis + 192));
        DDX_Control(pDX, 1121, (CWnd*)((nint)pThis + 320));
        DDX_Control(pDX, 1120, (CWnd*)((nint)pThis + 448));
        DDX_Control(pDX, 1119, (CWnd*)((nint)pThis + 576));
        DDX_Control(pDX, 1118, (CWnd*)((nint)pThis + 704));
        DDX_Control(pDX, 1117, (CWnd*)((nint)pThis + 832));
        DDX_Control(pDX, 1116, (CWnd*)((nint)pThis + 960));
        DDX_Control(pDX, 1115, (CWnd*)((nint)pThis + 1088));
        DDX_Control(pDX, 1114, (CWnd*)((nint)pThis + 1216));
        DDX_Control(pDX, 1113, (CWnd*)((nint)pThis + 1344));
        DDX_Control(pDX, 1060, (CWnd*)((nint)pThis + 1472));
        DDX_Control(pDX, 1011, (CWnd*)((nint)pThis + 1600));
        DDX_Control(pDX, 1059, (CWnd*)((nint)pThis + 1728));
        DDX_Control(pDX, 1009, (CWnd*)((nint)pThis + 1856));
        DDX_Control(pDX, 1058, (CWnd*)((nint)pThis + 1984));
        DDX_Control(pDX, 1057, (CWnd*)((nint)pThis + 2112));
        DDX_Control(pDX, 1056, (CWnd*)((nint)pThis + 2240));
        DDX_Control(pDX, 1055, (CWnd*)((nint)pThis + 2368));
        DDX_Control(pDX, 1061, (CWnd*)((nint)pThis + 2496));
        DDX_Control(pDX, 1054, (CWnd*)((nint)pThis + 2624));
        DDX_Text(pDX, 1054, (double*)((nint)pThis + 2752));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2752), 0d, 1d);
        DDX_Text(pDX, 1061, (double*)((nint)pThis + 2760));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2760), 0d, 1d);
        DDX_Text(pDX, 1055, (double*)((nint)pThis + 2768));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2768), 0d, 1d);
        DDX_Text(pDX, 1056, (double*)((nint)pThis + 2776));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2776), 0d, 1d);
        DDX_Text(pDX, 1057, (double*)((nint)pThis + 2784));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2784), 0d, 1d);
        DDX_Text(pDX, 1058, (double*)((nint)pThis + 2792));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2792), 0d, 1d);
        DDX_Text(pDX, 1009, (double*)((nint)pThis + 2800));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2800), 0d, 1d);
        DDX_Text(pDX, 1059, (double*)((nint)pThis + 2808));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2808), 0d, 1d);
        DDX_Text(pDX, 1011, (double*)((nint)pThis + 2816));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2816), 0d, 1d);
        DDX_Text(pDX, 1060, (double*)((nint)pThis + 2824));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2824), 0d, 1d);
        // DDX_CBIndex exchanges the zero-based selected index of each combo, in ID order 1113 to
        // 1122, with consecutive int members.
        DDX_CBIndex(pDX, 1113, (int*)((nint)pThis + 2832));
        DDX_CBIndex(pDX, 1114, (int*)((nint)pThis + 2836));
        DDX_CBIndex(pDX, 1115, (int*)((nint)pThis + 2840));
        DDX_CBIndex(pDX, 1116, (int*)((nint)pThis + 2844));
        DDX_CBIndex(pDX, 1117, (int*)((nint)pThis + 2848));
        DDX_CBIndex(pDX, 1118, (int*)((nint)pThis + 2852));
        DDX_CBIndex(pDX, 1119, (int*)((nint)pThis + 2856));
        DDX_CBIndex(pDX, 1120, (int*)((nint)pThis + 2860));
        DDX_CBIndex(pDX, 1121, (int*)((nint)pThis + 2864));
        DDX_CBIndex(pDX, 1122, (int*)((nint)pThis + 2868));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CSen_settei* pThis)
    {
        AFX_MSGMAP* messageMap = messageMap_CSen_settei();
        return messageMap;
    }

    /// <summary>
    /// The base CWnd teardown runs first, then DeleteImageList frees the image list held at offset
    /// 172 of the dialog.
    /// </summary>
    internal static unsafe void OnDestroy(CSen_settei* pThis)
    {
        OnDestroy((CWnd*)pThis);
        DeleteImageList((CImageList*)((nint)pThis + 172));
    }

    internal static unsafe _IMAGELIST* GetSafeHandle(CImageList* pThis)
    {
        // A null image list yields a null handle, so SetImageList can pass null through.
        int handle;
        if (pThis == null)
        {
            handle = 0;
        }
        else
        {
            // The image list keeps its handle 4 bytes in, read here as a 32-bit int.
            handle = *(int*)((nint)pThis + 4);
        }

        return (_IMAGELIST*)handle;
    }

    /// <summary>
    /// The combo's window handle is read from offset 32 of the CComboBoxEx. 1026 is
    /// CBEM_SETIMAGELIST (WM_USER + 2), whose lParam carries the new list.
    /// </summary>
    internal static unsafe CImageList* SetImageList(CComboBoxEx* pThis, CImageList* pImageList)
    {
        // The image list is sent as its raw handle. ImageListFromHandle wraps the handle that comes back.
        CImageList* previous = ImageListFromHandle(SendMessage((HWND__*)*(int*)((nint)pThis + 32), 1026u, 0u, (int)GetSafeHandle(pImageList)));
        return previous;
    }

    /// <summary>
    /// Appends the bitmap to the image list handle at offset 4, with crMask as the colour treated
    /// as transparent. The result is ImageList_AddMasked's return value: the new image's index, or
    /// -1 on failure.
    /// </summary>
    internal static unsafe int Add(CImageList* pThis, CBitmap* pbmImage, uint crMask)
    {
        int index = ImageList_AddMasked(*(int*)((nint)pThis + 4), (HBITMAP__*)GetSafeHandle((CGdiObject*)pbmImage), crMask);
        return index;
    }

    /// <summary>
    /// AfxFindResourceHandle locates the module holding the resource of type 2 (RT_BITMAP).
    /// LoadBitmapW loads it there, and Attach gives the handle to this CBitmap. The ID is cut to 16
    /// bits, as integer resource IDs are.
    /// </summary>
    internal static unsafe int LoadBitmap(CBitmap* pThis, uint nIDResource)
    {
        int result = Attach((CGdiObject*)pThis, (void*)LoadBitmapW(AfxFindResourceHandle((ushort)nIDResource, 2), (ushort)nIDResource));
        return result;
    }

    /// <summary>
    /// Binds two controls, IDs 1102 and 1103, at offsets 168 and 296, the same 128-byte spacing as
    /// the other dialogs' control members.
    /// </summary>
    internal static unsafe void DoDataExchange(CSplshDlg* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Control(pDX, 1102, (CWnd*)((nint)pThis + 168));
        DDX_Control(pDX, 1103, (CWnd*)((nint)pThis + 296));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CSplshDlg* pThis)
    {
        AFX_MSGMAP* messageMap = messageMap_CSplshDlg();
        return messageMap;
    }

    /// <summary>
    /// Both operands are widened to 64 bits, so the product cannot wrap. If it exceeds
    /// uint.MaxValue, 534 (ERROR_ARITHMETIC_OVERFLOW) becomes an HRESULT and *piResult is left
    /// untouched. Example: 70000 * 70000 = 4900000000 fails, while 65536 * 65535 = 4294901760 fits.
    /// </summary>
    internal static unsafe int AtlMultiply(uint* piResult, uint iLeft, uint iRight)
    {
        int hr;
        ulong product = (ulong)iLeft * (ulong)iRight;
        if (product > uint.MaxValue)
        {
            hr = HRESULT_FROM_WIN32(534u);
        }
        else
        {
            *piResult = (uint)product;
            hr = 0;
        }

        return hr;
    }

    /// <summary>
    /// No exception arguments are passed (count 0, null array), so a handler sees only the code and
    /// flags.
    /// </summary>
    internal static unsafe void _AtlRaiseException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0u, null);
    }

    internal static unsafe ATL.CComCriticalSection* Construct(ATL.CComCriticalSection* pThis)
    {
        // This only zeroes the 24 bytes. Init must run before use, and Term must run to delete the
        // section, because Destruct does nothing.
        memset((void*)pThis, 0, 24u);
        return pThis;
    }

    internal static unsafe void Destruct(ATL.CComCriticalSection* pThis)
    {
    }

    /// <summary>
    /// The CComCriticalSection storage is handed directly to InitializeCriticalSectionEx, with spin
    /// count and flags both 0. The result is 0 on success.
    /// </summary>
    internal static unsafe int Init(ATL.CComCriticalSection* pThis)
    {
        int hr = 0;
        // InitializeCriticalSectionEx returns zero on failure. GetLastError is read right away, before any other call can
        // overwrite the last error.
        if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)pThis, 0u, 0u) == 0)
        {
            hr = HRESULT_FROM_WIN32(GetLastError());
        }

        return hr;
    }

    /// <summary>
    /// Deletes the section unconditionally and always reports 0, so it must be paired with exactly
    /// one successful Init.
    /// </summary>
    internal static unsafe int Term(ATL.CComCriticalSection* pThis)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)pThis);
        return 0;
    }

    /// <summary>
    /// Returns the instance handle stored 4 bytes into the base module, read as a 32-bit value.
    /// </summary>
    internal static unsafe HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* pThis)
    {
        HINSTANCE__* instance = (HINSTANCE__*)*(int*)((nint)pThis + 4);
        return instance;
    }

    /// <summary>
    /// Uses the heap handle at offset 4 with flags 0. The block is therefore not zeroed, and a
    /// failure returns null rather than raising an exception.
    /// </summary>
    internal static unsafe void* Allocate(ATL.CWin32Heap* pThis, uint nBytes)
    {
        void* block = HeapAlloc(*(int*)((nint)pThis + 4), 0u, nBytes);
        return block;
    }

    /// <summary>
    /// A null block is skipped, so freeing an empty pointer does nothing. Any other block must have
    /// come from this same heap handle.
    /// </summary>
    internal static unsafe void Free(ATL.CWin32Heap* pThis, void* block)
    {
        if (block != null)
        {
            int freed = HeapFree(*(int*)((nint)pThis + 4), 0u, block);
        }
    }

    /// <summary>
    /// Asks HeapSize for the block's size on the heap that Allocate used.
    /// </summary>
    internal static unsafe uint GetSize(ATL.CWin32Heap* pThis, void* block)
    {
        uint size = HeapSize(*(int*)((nint)pThis + 4), 0u, block);
        return size;
    }

    /// <summary>
    /// Copies the raw interface pointer out of lp and leaves reference counting to AtlComPtrAssign,
    /// which in ATL adds a reference to the new pointer before releasing the old one. pThis is
    /// returned so that assignments can chain.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CComPtr2* Assign(ATL.CComPtr2* pThis, ATL.CComPtr2* lp)
    {
        AtlComPtrAssign((ATL.CComPtrBase2*)pThis, *(int*)lp);
        return pThis;
    }

    /// <summary>
    /// Forwards lp's raw pointer to the CComPtr Assign overload, which also goes through
    /// AtlComPtrAssign.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CComQIPtr* Assign(ATL.CComQIPtr* pThis, ATL.CComQIPtr* lp)
    {
        Assign((ATL.CComPtr*)pThis, (IUnknown*)*(int*)lp);
        return pThis;
    }

    /// <summary>
    /// Forwards to the CComPtrBase Release for the same object.
    /// </summary>
    internal static unsafe void Release(ATL.CComPtr* pThis)
    {
        Release((ATL.CComPtrBase*)pThis);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CComBSTR* CopyConstruct(ATL.CComBSTR* pThis, ATL.CComBSTR* src)
    {
        *(int*)pThis = (int)Copy(src);
        // Copying a null source legitimately yields null. Only a null copy of a non-null source
        // counts as a failed allocation, which is raised through ThrowHResult.
        if (!IsNull(src) && IsNull(pThis))
        {
            // -2147024882 is E_OUTOFMEMORY.
            ThrowHResult(-2147024882);
        }

        return pThis;
    }

    /// <summary>
    /// The BSTR is duplicated by byte length, not character count, so embedded nulls and odd byte
    /// lengths survive. A null source returns null without allocating.
    /// </summary>
    internal static unsafe char* Copy(ATL.CComBSTR* pThis)
    {
        char* copy;
        if (IsNull(pThis))
        {
            copy = null;
        }
        else
        {
            copy = SysAllocStringByteLen(*(int*)pThis, SysStringByteLen(*(int*)pThis));
        }

        return copy;
    }

    /// <summary>
    /// Only the pointer is tested, so an allocated but empty BSTR is not null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNull(ATL.CComBSTR* pThis)
    {
        bool isEmpty = *(int*)pThis == 0;
        return isEmpty;
    }

    /// <summary>
    /// The type field is set to 0 (VT_EMPTY) first, so VariantCopy sees a valid destination with
    /// nothing to clear before copying into it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CComVariant* CopyConstruct(ATL.CComVariant* pThis, ATL.CComVariant* varSrc)
    {
        *(short*)pThis = 0;
        InternalCopy(pThis, (tagVARIANT*)varSrc);
        return pThis;
    }

    /// <summary>
    /// Returns VariantCopy's HRESULT directly; a negative value means failure.
    /// </summary>
    internal static unsafe int Copy(ATL.CComVariant* pThis, tagVARIANT* pSrc)
    {
        int hr = VariantCopy((tagVARIANT*)pThis, pSrc);
        return hr;
    }

    internal static unsafe void InternalCopy(ATL.CComVariant* pThis, tagVARIANT* pSrc)
    {
        int hr = Copy(pThis, pSrc);
        // On failure the destination becomes a VT_ERROR variant (type 10) holding the failing
        // HRESULT at offset 8. This happens before ThrowHResult, so the object is left in a
        // defined state when the exception propagates.
        if (hr < 0)
        {
            *(short*)pThis = 10;
            *(int*)((nint)pThis + 8) = hr;
            ThrowHResult(hr);
        }
    }

    /// <summary>
    /// The layout is: manager at 0, data length at 4, allocated length at 8, reference count at 12,
    /// and a two-character buffer at 16. The count starts at 2, so releasing one reference leaves
    /// it above zero. Both lengths and the buffer start at zero.
    /// </summary>
    internal static unsafe ATL.CNilStringData* Construct(ATL.CNilStringData* pThis)
    {
        *(int*)pThis = 0;
        *(int*)((nint)pThis + 12) = 2;
        *(int*)((nint)pThis + 4) = 0;
        *(int*)((nint)pThis + 8) = 0;
        *(short*)((nint)pThis + 16) = 0;
        *(short*)((nint)pThis + 18) = 0;
        return pThis;
    }

    /// <summary>
    /// Stores the manager pointer in the first field, which Construct left at 0.
    /// </summary>
    internal static unsafe void SetManager(ATL.CNilStringData* pThis, ATL.IAtlStringMgr* pMgr)
    {
        *(int*)pThis = (int)pMgr;
    }

    /// <summary>
    /// Copies the single 64-bit span value from span.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CFileTimeSpan* CopyConstruct(ATL.CFileTimeSpan* pThis, ATL.CFileTimeSpan* span)
    {
        *(long*)pThis = *(long*)span;
        return pThis;
    }

    /// <summary>
    /// Does nothing and always returns 0.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CArchive* CopyConstruct(CArchive* pThis, CArchive* arSrc)
    {
        Construct((ATL.CStringT*)((nint)pThis + 20));
        return pThis;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CDumpContext* CopyConstruct(CDumpContext* pThis, CDumpContext* dcSrc)
    {
        return pThis;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CHandle* CopyConstruct(ATL.CHandle* pThis, ATL.CHandle* h)
    {
        *(int*)pThis = 0;
        // Detach hands over the handle and zeroes h, so exactly one CHandle owns it afterwards.
        Attach(pThis, Detach(h));
        return pThis;
    }

    /// <summary>
    /// Overwrites the handle without closing any previous one. CopyConstruct zeroes pThis before
    /// calling it.
    /// </summary>
    internal static unsafe void Attach(ATL.CHandle* pThis, void* h)
    {
        *(int*)pThis = (int)h;
    }

    /// <summary>
    /// Returns the handle and zeroes the field, leaving ownership with the caller.
    /// </summary>
    internal static unsafe void* Detach(ATL.CHandle* pThis)
    {
        void* handle = (void*)*(int*)pThis;
        *(int*)pThis = 0;
        return handle;
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* Construct(ATL.CAtlReleaseManagedClassFactories* pThis)
    {
        return pThis;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CRegKey* CopyConstruct(ATL.CRegKey* pThis, ATL.CRegKey* key)
    {
        *(int*)pThis = 0;
        ATL.CAtlTransactionManager* transactionManager;
        // Both fields are copied out before Detach, because Detach zeroes the handle, samWOW64 and the
        // transaction manager in key. Attach then clears them in pThis, so they are restored
        // afterwards.
        uint samWOW64 = (uint)(*(int*)((nint)key + 4));
        transactionManager = (ATL.CAtlTransactionManager*)*(int*)((nint)key + 8);
        Attach(pThis, Detach(key));
        *(int*)((nint)pThis + 4) = (int)samWOW64;
        *(int*)((nint)pThis + 8) = (int)transactionManager;
        return pThis;
    }

    /// <summary>
    /// Clears all three fields (handle, samWOW64 and transaction manager) but returns only the
    /// handle.
    /// </summary>
    internal static unsafe HKEY__* Detach(ATL.CRegKey* pThis)
    {
        HKEY__* key = (HKEY__*)*(int*)pThis;
        *(int*)pThis = 0;
        *(int*)((nint)pThis + 4) = 0;
        *(int*)((nint)pThis + 8) = 0;
        return key;
    }

    /// <summary>
    /// Like the CHandle version, Attach does not close a key already held in pThis.
    /// </summary>
    internal static unsafe void Attach(ATL.CRegKey* pThis, HKEY__* hKey)
    {
        *(int*)pThis = (int)hKey;
        *(int*)((nint)pThis + 4) = 0;
        *(int*)((nint)pThis + 8) = 0;
    }

    /// <summary>
    /// A null module, or a first field other than 0 or 44, returns E_INVALIDARG (-2147024809). A
    /// first field of 0 returns 0 at once. Otherwise each class atom in the array at offset 32 is
    /// unregistered against hInst, the array is emptied, and the critical section at offset 4 is
    /// deleted.
    /// </summary>
    internal static unsafe int AtlWinModuleTerm(ATL._ATL_WIN_MODULE70* pWinModule, HINSTANCE__* hInst)
    {
        int hr;
        if (pWinModule == null)
        {
            hr = -2147024809;
        }
        else if (*(int*)pWinModule == 0)
        {
            hr = 0;
        }
        else if (*(int*)pWinModule != 44)
        {
            hr = -2147024809;
        }
        else
        {
            ATL.CSimpleArray* atoms = (ATL.CSimpleArray*)((nint)pWinModule + 32);
            for (int i = 0; i < GetSize(atoms); i++)
            {
                UnregisterClassA(*GetAt(atoms, i), hInst);
            }

            RemoveAll(atoms);
            Term((ATL.CComCriticalSection*)((nint)pWinModule + 4));
            *(int*)pWinModule = 0;
            hr = 0;
        }

        return hr;
    }

    /// <summary>
    /// Accepts only a module whose first field is 44. It then resets the field at offset 28 and
    /// returns Init's HRESULT for the critical section at offset 4, the same section
    /// AtlWinModuleTerm later deletes.
    /// </summary>
    internal static unsafe int AtlWinModuleInit(ATL._ATL_WIN_MODULE70* pWinModule)
    {
        int hr;
        if (pWinModule == null)
        {
            hr = -2147024809;
        }
        else if (*(int*)pWinModule != 44)
        {
            hr = -2147024809;
        }
        else
        {
            *(int*)((nint)pWinModule + 28) = 0;
            hr = Init((ATL.CComCriticalSection*)((nint)pWinModule + 4));
        }

        return hr;
    }

    /// <summary>
    /// Hands out the shared nil string data embedded 8 bytes into the manager. A reference is added
    /// first, so the caller owns one reference.
    /// </summary>
    internal static unsafe ATL.CStringData* GetNilString(ATL.CAtlStringMgr* pThis)
    {
        AddRef((ATL.CStringData*)((nint)pThis + 8));
        ATL.CStringData* data = (ATL.CStringData*)((nint)pThis + 8);
        return data;
    }

    /// <summary>
    /// Returns this same manager rather than a new one, with no reference counting.
    /// </summary>
    internal static unsafe ATL.IAtlStringMgr* Clone(ATL.CAtlStringMgr* pThis)
    {
        ATL.IAtlStringMgr* manager = (ATL.IAtlStringMgr*)pThis;
        return manager;
    }

    /// <summary>
    /// Always returns true once InitAtlBaseModule has returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitBaseModule()
    {
        InitAtlBaseModule();
        return true;
    }

    internal static void InitAtlModule()
    {
        // AtlModuleInitialized is always true here, because InitBaseModule returns true once InitAtlBaseModule has run.
        AtlModuleInitialized = InitBaseModule();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CComPtr3* CopyConstruct(CComPtr3* pThis, CComPtr3* cp)
    {
        CopyConstruct((CComPtrBase3*)pThis, (CComPtrBase3*)cp);
        return pThis;
    }

    /// <summary>
    /// Copies the interface pointer and adds a reference, so each copy owns one reference, which
    /// Destruct later releases.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CComPtrBase3* CopyConstruct(CComPtrBase3* pThis, CComPtrBase3* cp)
    {
        *(int*)pThis = *(int*)cp;
        AddRef(pThis);
        return pThis;
    }

    /// <summary>
    /// The index must lie in 0 to count-1, with the count at offset 4. Otherwise 0xC000008C
    /// (EXCEPTION_ARRAY_BOUNDS_EXCEEDED) is raised with flag 1, which marks it noncontinuable.
    /// </summary>
    internal static unsafe ushort* GetAt(ATL.CSimpleArray* pThis, int nIndex)
    {
        if (nIndex < 0 || nIndex >= *(int*)((nint)pThis + 4))
        {
            _AtlRaiseException(3221225612u, 1u);
        }

        // Elements are 2 bytes each, so index 3 lies 6 bytes past the buffer pointer.
        ushort* item = (ushort*)(*(int*)pThis + nIndex * 2);
        return item;
    }

    /// <summary>
    /// The buffer is freed only if present, then pointer, count and capacity are all zeroed. A
    /// second call finds a null buffer and only rewrites the zeros.
    /// </summary>
    internal static unsafe void RemoveAll(ATL.CSimpleArray* pThis)
    {
        if (*(int*)pThis != 0)
        {
            free((void*)*(int*)pThis);
            *(int*)pThis = 0;
        }

        *(int*)((nint)pThis + 4) = 0;
        *(int*)((nint)pThis + 8) = 0;
    }

    /// <summary>
    /// The element count lives at offset 4; offset 8 holds the allocated capacity.
    /// </summary>
    internal static unsafe int GetSize(ATL.CSimpleArray* pThis)
    {
        int count = *(int*)((nint)pThis + 4);
        return count;
    }

    /// <summary>
    /// Zeroes pointer, count and capacity, the same state RemoveAll leaves.
    /// </summary>
    internal static unsafe ATL.CSimpleArray* Construct(ATL.CSimpleArray* pThis)
    {
        *(int*)pThis = 0;
        *(int*)((nint)pThis + 4) = 0;
        *(int*)((nint)pThis + 8) = 0;
        return pThis;
    }

    /// <summary>
    /// Hands lp to AtlComPtrAssign for reference counting and returns pThis for chaining.
    /// </summary>
    internal static unsafe ATL.CComPtr* Assign(ATL.CComPtr* pThis, IUnknown* lp)
    {
        AtlComPtrAssign((ATL.CComPtrBase*)pThis, lp);
        return pThis;
    }

    /// <summary>
    /// Checks the remaining headroom before adding, so the sum never wraps. Example: 4294967290 + 5
    /// = 4294967295 passes, but + 6 fails with the ERROR_ARITHMETIC_OVERFLOW HRESULT and leaves
    /// *ptResult untouched.
    /// </summary>
    internal static unsafe int AtlAdd(uint* ptResult, uint tLeft, uint tRight)
    {
        int hr;
        if (uint.MaxValue - tLeft < tRight)
        {
            hr = HRESULT_FROM_WIN32(534u);
        }
        else
        {
            *(int*)ptResult = (int)(tLeft + tRight);
            hr = 0;
        }

        return hr;
    }

    /// <summary>
    /// This and the following constructors, for categories 01 through 23, ignore the category name
    /// and return pThis unchanged.
    /// </summary>
    internal static unsafe ATL.CTraceCategory01* Construct(ATL.CTraceCategory01* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory02* Construct(ATL.CTraceCategory02* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory03* Construct(ATL.CTraceCategory03* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory04* Construct(ATL.CTraceCategory04* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory05* Construct(ATL.CTraceCategory05* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory06* Construct(ATL.CTraceCategory06* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory07* Construct(ATL.CTraceCategory07* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory08* Construct(ATL.CTraceCategory08* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory09* Construct(ATL.CTraceCategory09* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory10* Construct(ATL.CTraceCategory10* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory11* Construct(ATL.CTraceCategory11* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory12* Construct(ATL.CTraceCategory12* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory13* Construct(ATL.CTraceCategory13* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory14* Construct(ATL.CTraceCategory14* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory15* Construct(ATL.CTraceCategory15* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory16* Construct(ATL.CTraceCategory16* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory17* Construct(ATL.CTraceCategory17* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory18* Construct(ATL.CTraceCategory18* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory19* Construct(ATL.CTraceCategory19* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory20* Construct(ATL.CTraceCategory20* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory21* Construct(ATL.CTraceCategory21* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory22* Construct(ATL.CTraceCategory22* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe ATL.CTraceCategory23* Construct(ATL.CTraceCategory23* pThis, sbyte* pszCategoryName)
    {
        return pThis;
    }

    internal static unsafe int AtlAddULong(uint* ptResult, uint tLeft, uint tRight)
    {
        int hr;
        // Same check as AtlAdd. For example, 4000000000 + 300000000 fails because 294967295 <
        // 300000000.
        if (uint.MaxValue - tLeft < tRight)
        {
            hr = HRESULT_FROM_WIN32(534u);
        }
        else
        {
            *(int*)ptResult = (int)(tLeft + tRight);
            hr = 0;
        }

        return hr;
    }

    /// <summary>
    /// Signed version of the same headroom test. With tLeft 2147483000 and tRight 1000, the
    /// headroom is 647, which is less than 1000, so it fails and *ptResult is left as it was.
    /// </summary>
    internal static unsafe int AtlAdd(int* ptResult, int tLeft, int tRight)
    {
        int hr;
        if (int.MaxValue - tLeft < tRight)
        {
            hr = HRESULT_FROM_WIN32(534u);
        }
        else
        {
            *ptResult = tLeft + tRight;
            hr = 0;
        }

        return hr;
    }

    /// <summary>
    /// Empties the array through RemoveAll, which frees its buffer.
    /// </summary>
    internal static unsafe void Destruct(ATL.CSimpleArray* pThis)
    {
        RemoveAll(pThis);
    }

    /// <summary>
    /// Rounds n up to the next multiple of nAlign, which must be a power of two for the mask to
    /// work. Since + binds tighter than &amp;, n = 13 with nAlign = 8 gives (13 + 7) &amp; ~7 = 20
    /// &amp; ~7 = 16, and an already aligned 16 stays 16.
    /// </summary>
    internal static int AtlAlignUp(int n, uint nAlign)
    {
        int aligned = n + ((int)nAlign - 1) & ~((int)nAlign - 1);
        return aligned;
    }

    /// <summary>
    /// Releases the one reference this wrapper holds.
    /// </summary>
    internal static unsafe void Destruct(CComPtrBase3* pThis)
    {
        Release(pThis);
    }

    /// <summary>
    /// Exchanges a double with edit 1003 and an int with edit 1004, without range validation.
    /// </summary>
    internal static unsafe void DoDataExchange(Suisin* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Text(pDX, 1003, (double*)((nint)pThis + 176));
        DDX_Text(pDX, 1004, (int*)((nint)pThis + 184));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(Suisin* pThis)
    {
        AFX_MSGMAP* messageMap = messageMap_Suisin();
        return messageMap;
    }

    /// <summary>
    /// Binds twenty controls at 128-byte steps from offset 200 to 2632, then exchanges doubles,
    /// ints, a radio index and a string with them. Only two values are range-checked: the double at
    /// 2832 (edit 1016) and the int at 2872 (edit 1010), both within 0 to 30, the limits OnClose
    /// also tests.
    /// </summary>
    internal static unsafe void DoDataExchange(CSys_Keisan* pThis, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)pThis, pDX);
        DDX_Control(pDX, 1100, (CWnd*)((nint)pThis + 200));
        DDX_Control(pDX, 1101, (CWnd*)((nint)pThis + 328));
        DDX_Control(pDX, 1025, (CWnd*)((nint)pThis + 456));
        DDX_Control(pDX, 1092, (CWnd*)((nint)pThis + 584));
        DDX_Control(pDX, 1009, (CWnd*)((nint)pThis + 712));
        DDX_Control(pDX, 1008, (CWnd*)((nint)pThis + 840));
        DDX_Control(pDX, 1007, (CWnd*)((nint)pThis + 968));
        DDX_Control(pDX, 1006, (CWnd*)((nint)pThis + 1096));
        DDX_Control(pDX, 1005, (CWnd*)((nint)pThis + 1224));
        DDX_Control(pDX, 1004, (CWnd*)((nint)pThis + 1352));
        DDX_Control(pDX, 1003, (CWnd*)((nint)pThis + 1480));
        DDX_Control(pDX, 1021, (CWnd*)((nint)pThis + 1608));
        DDX_Control(pDX, 1020, (CWnd*)((nint)pThis + 1736));
        DDX_Control(pDX, 1018, (CWnd*)((nint)pThis + 1864));
        DDX_Control(pDX, 1017, (CWnd*)((nint)pThis + 1992));
        DDX_Control(pDX, 1016, (CWnd*)((nint)pThis + 2120));
        DDX_Control(pDX, 1015, (CWnd*)((nint)pThis + 2248));
        DDX_Control(pDX, 1014, (CWnd*)((nint)pThis + 2376));
        DDX_Control(pDX, 1013, (CWnd*)((nint)pThis + 2504));
        DDX_Control(pDX, 1010, (CWnd*)((nint)pThis + 2632));
        DDX_Text(pDX, 1004, (double*)((nint)pThis + 2760));
        DDX_Text(pDX, 1005, (double*)((nint)pThis + 2768));
        DDX_Text(pDX, 1006, (double*)((nint)pThis + 2776));
        DDX_Text(pDX, 1007, (double*)((nint)pThis + 2784));
        DDX_Text(pDX, 1008, (double*)((nint)pThis + 2792));
        DDX_Text(pDX, 1009, (double*)((nint)pThis + 2800));
        DDX_Text(pDX, 1019, (double*)((nint)pThis + 2808));
        DDX_Text(pDX, 1014, (double*)((nint)pThis + 2816));
        DDX_Text(pDX, 1015, (double*)((nint)pThis + 2824));
        DDX_Text(pDX, 1016, (double*)((nint)pThis + 2832));
        DDV_MinMaxDouble(pDX, (double*)((nint)pThis + 2832), 0d, 30d);
        // DDX_Radio stores the zero-based index of the checked button in the group starting at
        // 1011.
        DDX_Radio(pDX, 1011, (int*)((nint)pThis + 2840));
        DDX_Text(pDX, 1023, (ATL.CStringT*)((nint)pThis + 2844));
        DDX_Text(pDX, 1022, (double*)((nint)pThis + 2848));
        DDX_Text(pDX, 1024, (double*)((nint)pThis + 2856));
        DDX_Text(pDX, 1003, (double*)((nint)pThis + 2864));
        DDX_Text(pDX, 1010, (int*)((nint)pThis + 2872));
        // Unlike DDV_MinMaxDouble, DDV_MinMaxInt receives the int value itself rather than its
        // address.
        DDV_MinMaxInt(pDX, *(int*)((nint)pThis + 2872), 0, 30);
        DDX_Text(pDX, 1013, (int*)((nint)pThis + 2876));
        DDX_Text(pDX, 1018, (int*)((nint)pThis + 2880));
        DDX_Text(pDX, 1020, (int*)((nint)pThis + 2884));
        DDX_Text(pDX, 1021, (int*)((nint)pThis + 2888));
        DDX_Text(pDX, 1017, (int*)((nint)pThis + 2892));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CSys_Keisan* pThis)
    {
        AFX_MSGMAP* messageMap = messageMap_CSys_Keisan();
        return messageMap;
    }

    /// <summary>
    /// gqm, gqn and gqo each only call UpdateFields for the dialog.
    /// </summary>
    internal static unsafe void gqm(CSys_Keisan* pThis)
    {
        UpdateFields(pThis);
    }

    internal static unsafe void gqn(CSys_Keisan* pThis)
    {
        UpdateFields(pThis);
    }

    internal static unsafe void gqo(CSys_Keisan* pThis)
    {
        UpdateFields(pThis);
    }

    /// <summary>
    /// The seven offsets are the controls bound to IDs 1010 and 1013 to 1018 in DoDataExchange, so
    /// 1017 is the one toggled opposite to the others. UpdateFields runs before any state changes.
    /// </summary>
    internal static unsafe void OnDisableInputs(CSys_Keisan* pThis)
    {
        UpdateFields(pThis);
        // OnDisableInputs passes 0 to six controls and 1 to the one at offset 1992, and OnEnableInputs passes the
        // reverse. The two handlers therefore keep these states complementary, and any control
        // added here needs both handlers changed.
        DisableWnd((CWnd*)((nint)pThis + 2632));
        DisableWnd((CWnd*)((nint)pThis + 2504));
        DisableWnd((CWnd*)((nint)pThis + 2376));
        DisableWnd((CWnd*)((nint)pThis + 2248));
        DisableWnd((CWnd*)((nint)pThis + 2120));
        EnableWnd((CWnd*)((nint)pThis + 1992));
        DisableWnd((CWnd*)((nint)pThis + 1864));
    }

    internal static unsafe void OnEnableInputs(CSys_Keisan* pThis)
    {
        UpdateFields(pThis);
        EnableWnd((CWnd*)((nint)pThis + 2632));
        EnableWnd((CWnd*)((nint)pThis + 2504));
        EnableWnd((CWnd*)((nint)pThis + 2376));
        EnableWnd((CWnd*)((nint)pThis + 2248));
        EnableWnd((CWnd*)((nint)pThis + 2120));
        DisableWnd((CWnd*)((nint)pThis + 1992));
        EnableWnd((CWnd*)((nint)pThis + 1864));
    }

    /// <summary>
    /// gra and grb call UpdateData with 1, which in MFC copies the control contents into the
    /// members and runs the DDV checks.
    /// </summary>
    internal static unsafe void gra(CSys_Keisan* pThis)
    {
        UpdateData((CWnd*)pThis, 1);
    }

    internal static unsafe void grb(CSys_Keisan* pThis)
    {
        UpdateData((CWnd*)pThis, 1);
    }

    internal static unsafe void OnClose(CSys_Keisan* pThis)
    {
        // These are the same upper limits, 30, that the DDV checks in DoDataExchange apply. If either value
        // is above its limit, the method returns without calling OnClose. Only the upper bound is
        // checked here.
        if (*(int*)((nint)pThis + 2872) > 30)
        {
            return;
        }

        if (*(double*)((nint)pThis + 2832) > 30d)
        {
            return;
        }

        // Reached only when both values are within their upper limits.
        OnClose((CWnd*)pThis);
    }

    internal static unsafe void SelectWholeText(CSys_Keisan* pThis)
    {
        // UpdateData returns nonzero only when exchange and validation succeed, so a failed DDV
        // check skips the selection.
        if (UpdateData((CWnd*)pThis, 1) != 0)
        {
            // The range 0 to -1 selects the whole text of the control bound at offset 1736. It
            // runs only when UpdateData returns nonzero.
            SetSel((CEdit*)((nint)pThis + 1736), 0, -1, 0);
        }
    }

    /// <summary>
    /// 177 is EM_SETSEL, taking the start in wParam and the end in lParam. When bNoScroll is 0, 183
    /// (EM_SCROLLCARET) follows to bring the caret into view. The edit's window handle is read from
    /// offset 32.
    /// </summary>
    internal static unsafe void SetSel(CEdit* pThis, int nStartChar, int nEndChar, int bNoScroll)
    {
        SendMessage((HWND__*)*(int*)((nint)pThis + 32), 177u, (uint)nStartChar, nEndChar);
        if (bNoScroll == 0)
        {
            SendMessage((HWND__*)*(int*)((nint)pThis + 32), 183u, 0u, 0);
        }
    }

    /// <summary>
    /// Default hands the current message to the default window procedure.
    /// </summary>
    internal static unsafe void OnClose(CWnd* pThis)
    {
        Default(pThis);
    }
}
