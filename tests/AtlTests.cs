/*
 * Exercises the ATL-style helpers in Module1 through raw pointers: checked arithmetic and
 * alignment, inline-or-heap temporary buffers, BSTR, VARIANT, registry key and handle copies, a
 * Win32 heap, window module set-up and tear-down with its atom array, the string manager's shared
 * nil string, and reference counting in COM smart pointers. Several tests build structures byte by
 * byte at fixed offsets, so each offset must match the native layout. Objects that lambdas reach
 * come from NewObject, because C# cannot take the address of a captured local.
 */
using Xunit;

public unsafe class AtlTests
{
    /// <summary>
    /// Expected code for every overflow in the checked helpers and buffer sizes below.
    /// </summary>
    private const int Overflow = unchecked((int)0x80070216);
    private const int InvalidArg = unchecked((int)0x80070057);

    /// <summary>
    /// Allocates a byte-length BSTR from an ANSI copy of text. text.Length counts bytes only while
    /// each character takes one byte. The pointer comes back as an int, matching the 32-bit pointer
    /// fields used here.
    /// </summary>
    private static int Bstr(string text) => (int)Module1.SysAllocStringByteLen((int)Module1.NewAnsiString(text), (uint)text.Length);

    [Fact]
    public void CheckedArithmeticAlignmentAndHResults()
    {
        uint u = 0;
        int i = 0;
        // 65535 × 65537 = 4294967295, exactly uint.MaxValue, so the largest product that fits
        // still succeeds.
        Assert.Equal(0, Module1.AtlMultiplyUInt(&u, 65535, 65537));
        Assert.Equal(uint.MaxValue, u);
        Assert.Equal(0, Module1.AtlMultiply(&u, 3, 5));
        Assert.Equal(15u, u);
        // uint.MaxValue - 1 + 1 reaches the maximum without wrapping. The signed add below does
        // the same with int.MaxValue.
        Assert.Equal(0, Module1.AtlAdd(&u, uint.MaxValue - 1, 1));
        Assert.Equal(uint.MaxValue, u);
        Assert.Equal(0, Module1.AtlAddULong(&u, 2, 3));
        Assert.Equal(5u, u);
        Assert.Equal(0, Module1.AtlAdd(&i, int.MaxValue - 1, 1));
        Assert.Equal(int.MaxValue, i);
        // 13 rounded up to the next multiple of 8 is 16.
        Assert.Equal(16, Module1.AtlAlignUp(13, 8));
        // Win32 code 5 goes under the 0x8007 prefix, giving 0x80070005.
        Assert.Equal(unchecked((int)0x80070005), Module1.HRESULT_FROM_WIN32(5));
    }

    [Fact]
    public void OverflowReturnsTheErrorAndLeavesTheResult()
    {
        // Both results start at 7, so the final checks show that a failing call leaves them
        // untouched.
        uint u = 7;
        int i = 7;
        // 65536 × 65536 = 2^32, one past uint.MaxValue. Further down, 4000000000 + 300000000 =
        // 4300000000 also exceeds it.
        Assert.Equal(Overflow, Module1.AtlMultiplyUInt(&u, 65536, 65536));
        Assert.Equal(Overflow, Module1.AtlMultiply(&u, 65536, 65536));
        Assert.Equal(Overflow, Module1.AtlAdd(&u, uint.MaxValue, 1));
        Assert.Equal(Overflow, Module1.AtlAddULong(&u, 4000000000, 300000000));
        Assert.Equal(Overflow, Module1.AtlAdd(&i, int.MaxValue, 1));
        Assert.Equal(7u, u);
        Assert.Equal(7, i);
    }

    [Fact]
    public void TempBuffersKeep128BytesInlineAndMoreOnTheHeap()
    {
        ATL.CTempBufferW w;
        ATL.CTempBufferA b;
        // 64 wide characters are 128 bytes, the most the inline buffer holds, so GetBuffer returns
        // szBuffer itself. For narrow characters, 128 bytes is the same limit.
        Assert.True(Module1.GetBuffer(Module1.Construct(&w, 64)) == w.szBuffer);
        Module1.Destruct(&w);
        Assert.True(Module1.GetBuffer(Module1.Construct(&b, 128)) == b.szBuffer);
        Module1.Destruct(&b);
        // 65 wide characters need 130 bytes, so the buffer comes from the heap and _msize reports
        // at least 130. The narrow case tips over at 129 bytes.
        char* wide = Module1.GetBuffer(Module1.Construct(&w, 65));
        Assert.True(wide != w.szBuffer && Module1._msize(wide) >= 130);
        Module1.Destruct(&w);
        sbyte* bytes = Module1.GetBuffer(Module1.Construct(&b, 129));
        Assert.True(bytes != b.szBuffer && Module1._msize(bytes) >= 129);
        Module1.Destruct(&b);
    }

    [Fact]
    public void BuffersThrowOnOverflowAndWhenTheHeapRefuses()
    {
        ATL.CTempBufferW* w = (ATL.CTempBufferW*)Module1.NewObject(sizeof(ATL.CTempBufferW));
        ATL.CTempBufferA* b = (ATL.CTempBufferA*)Module1.NewObject(sizeof(ATL.CTempBufferA));
        // 0x80000000 wide characters × 2 bytes = 2^32. That overflows the size, so COleException
        // carries the overflow code.
        Assert.Equal(Overflow, Assert.Throws<COleException>(() => { Module1.Construct(w, 0x80000000u); }).m_sc);
        // 0x7FFFFFFF narrow bytes does not overflow, but the heap refuses it, so CMemoryException
        // is raised instead.
        Assert.Throws<CMemoryException>(() => { Module1.Construct(b, 0x7FFFFFFFu); });
    }

    [Fact]
    public void BstrAndVariantCopiesAreNewStrings()
    {
        ATL.CComBSTR src = new ATL.CComBSTR { m_str = Bstr("abc") }, copy;
        // The copy must own a separate BSTR with the same byte length and content, not share the
        // source pointer.
        Module1.CopyConstruct(&copy, &src);
        Assert.NotEqual(src.m_str, copy.m_str);
        Assert.Equal(3u, Module1.SysStringByteLen(copy.m_str));
        Assert.Equal("abc", Module1.AnsiString((sbyte*)copy.m_str));
        ATL.CComVariant v = default, c;
        // Type tag 8 with the BSTR pointer in llVal. The copied variant keeps the tag and receives
        // its own string.
        v.v.vt = 8;
        v.v.llVal = src.m_str;
        Module1.CopyConstruct(&c, &v);
        Assert.Equal(8, c.v.vt);
        Assert.NotEqual(src.m_str, (int)c.v.llVal);
        Assert.Equal("abc", Module1.AnsiString((sbyte*)(int)c.v.llVal));
    }

    [Fact]
    public void NullBstrCopiesAsNull()
    {
        // copy starts as 1, so the check shows that a null source overwrites it with 0.
        ATL.CComBSTR src = default, copy = new ATL.CComBSTR { m_str = 1 };
        Module1.CopyConstruct(&copy, &src);
        Assert.Equal(0, copy.m_str);
    }

    [Fact]
    public void FailedVariantCopyStoresTheErrorAndRaisesIt()
    {
        ATL.CComVariant* src = (ATL.CComVariant*)Module1.NewObject(16);
        ATL.CComVariant* dest = (ATL.CComVariant*)Module1.NewObject(16);
        // Type tag 15 cannot be copied, so CopyConstruct throws.
        src->v.vt = 15;
        int hr = Assert.Throws<COleException>(() => { Module1.CopyConstruct(dest, src); }).m_sc;
        Assert.Equal(unchecked((int)0x80020008), hr);
        // On failure the destination becomes type 10, holding at offset 8 the same code that is
        // raised.
        Assert.Equal(10, dest->v.vt);
        Assert.Equal(hr, *(int*)((byte*)dest + 8));
    }

    [Fact]
    public void RegKeyAndHandleMoveToTheCopy()
    {
        ATL.CRegKey key = new ATL.CRegKey { m_hKey = 5, m_samWOW64 = 0x100, m_pTM = 9 }, moved;
        // Copying a CRegKey moves all three fields into the new object and zeroes them in the
        // source. CHandle does the same with its one handle.
        Module1.CopyConstruct(&moved, &key);
        Assert.Equal((5, 0x100, 9), (moved.m_hKey, moved.m_samWOW64, moved.m_pTM));
        Assert.Equal((0, 0, 0), (key.m_hKey, key.m_samWOW64, key.m_pTM));
        ATL.CHandle h = new ATL.CHandle { m_h = 7 }, hm;
        Module1.CopyConstruct(&hm, &h);
        Assert.Equal((7, 0), (hm.m_h, h.m_h));
    }

    [Fact]
    public void Win32HeapGivesTheSizeAskedFor()
    {
        ATL.CWin32Heap heap = new ATL.CWin32Heap { m_hHeap = 1 };
        // GetSize reports exactly the 10 bytes asked for.
        byte* p = (byte*)Module1.Allocate(&heap, 10);
        Assert.Equal(10u, Module1.GetSize(&heap, p));
        Module1.Free(&heap, p);
    }

    /// <summary>
    /// Builds a 44-byte window module. cbSize is 44, and offset 28 holds a marker 99 that
    /// AtlWinModuleInit must clear. Offset 32 holds a CSimpleArray of the given atoms, two bytes
    /// each, with size and capacity both equal to their count.
    /// </summary>
    private static ATL._ATL_WIN_MODULE70* WinModuleWithAtoms(params ushort[] atoms)
    {
        ATL._ATL_WIN_MODULE70* m = (ATL._ATL_WIN_MODULE70*)Module1.NewObject(44);
        m->cbSize = 44;
        *(int*)((byte*)m + 28) = 99;
        ATL.CSimpleArray* array = Module1.Construct((ATL.CSimpleArray*)((byte*)m + 32));
        array->m_aT = (int)Module1.malloc((uint)(2 * atoms.Length));
        for (int i = 0; i < atoms.Length; i++)
        {
            ((ushort*)array->m_aT)[i] = atoms[i];
        }
        array->m_nSize = array->m_nAllocSize = atoms.Length;
        return m;
    }

    [Fact]
    public void WindowModuleSetsUpAndTearsDownItsLockAndAtoms()
    {
        ATL._ATL_WIN_MODULE70* m = WinModuleWithAtoms(0xC001, 0xC002);
        ATL.CSimpleArray* atoms = (ATL.CSimpleArray*)((byte*)m + 32);
        // The critical section lives at offset 4. A non-zero DebugInfo shows it was initialised;
        // zero shows it was deleted.
        _RTL_CRITICAL_SECTION* lck = (_RTL_CRITICAL_SECTION*)((byte*)m + 4);
        Assert.Equal(0, Module1.AtlWinModuleInit(m));
        Assert.Equal(0, *(int*)((byte*)m + 28));
        Assert.NotEqual(0, lck->DebugInfo);
        // Init leaves the atoms alone: both are still there, with index 1 holding 0xC002.
        Assert.Equal(2, Module1.GetSize(atoms));
        Assert.Equal(0xC002, *Module1.GetAt(atoms, 1));
        // Term zeroes cbSize, frees the atom storage and deletes the lock.
        Assert.Equal(0, Module1.AtlWinModuleTerm(m, null));
        Assert.Equal((0, 0, 0, 0), (m->cbSize, atoms->m_aT, Module1.GetSize(atoms), lck->DebugInfo));
    }

    [Fact]
    public void WindowModuleRefusesAWrongSize()
    {
        ATL._ATL_WIN_MODULE70* m = WinModuleWithAtoms(0xC001);
        // 40 is not the expected 44, so both calls return InvalidArg, as they do for a null
        // module.
        m->cbSize = 40;
        Assert.Equal((InvalidArg, InvalidArg), (Module1.AtlWinModuleInit(m), Module1.AtlWinModuleTerm(m, null)));
        Assert.Equal((InvalidArg, InvalidArg), (Module1.AtlWinModuleInit(null), Module1.AtlWinModuleTerm(null, null)));
        Assert.Equal(1, Module1.GetSize((ATL.CSimpleArray*)((byte*)m + 32)));
        // A cbSize of 0, as Term leaves it, makes Term succeed without touching the atoms.
        m->cbSize = 0;
        Assert.Equal(0, Module1.AtlWinModuleTerm(m, null));
        Assert.Equal(1, Module1.GetSize((ATL.CSimpleArray*)((byte*)m + 32)));
    }

    [Fact]
    public void AtomIndexOutOfRangeRaises()
    {
        ATL.CSimpleArray* atoms = (ATL.CSimpleArray*)((byte*)WinModuleWithAtoms(0xC001, 0xC002) + 32);
        // For a two-atom array, -1 and 2 are the nearest indexes outside 0..1. Each raises a
        // structured exception with code 0xC000008C and flags 1.
        foreach (int n in new[] { -1, 2 })
        {
            StructuredException e = Assert.Throws<StructuredException>(() => { Module1.GetAt(atoms, n); });
            Assert.Equal((0xC000008Cu, 1u), (e.Code, e.Flags));
        }
        Module1.Destruct(atoms);
        Assert.Equal((0, 0), (atoms->m_aT, atoms->m_nSize));
    }

    [Fact]
    public void ModuleSetUpAndStringManager()
    {
        Module1.InitAtlModule();
        Assert.True(Module1.AtlModuleInitialized);
        // After set-up, the base module's instance equals the handle that resource lookup returns.
        Assert.True(Module1.GetModuleInstance(Module1.AtlBaseModule) == Module1.AfxFindResourceHandle(0, 0));
        ATL.IAtlStringMgr* manager = Module1.GetStringManager();
        ATL.CStringData* nil = Module1.GetNilString((ATL.CAtlStringMgr*)manager);
        // Each GetNilString call returns the same shared block and adds one reference.
        int refs = nil->nRefs;
        Assert.True(Module1.GetNilString((ATL.CAtlStringMgr*)manager) == nil);
        Assert.Equal(refs + 1, nil->nRefs);
        // The nil string belongs to the manager and has zero length and capacity. Its first
        // character, just past the header, is the terminator 0.
        Assert.Equal(((int)manager, 0, 0, 0), (nil->pStringMgr, nil->nDataLength, nil->nAllocLength, (int)*(short*)(nil + 1)));
    }

    [Fact]
    public void CountedPointersCountTheirReferences()
    {
        IUnknown* u = Module1.NewUnknown(), v = Module1.NewUnknown();
        ATL.CComPtr2 a = default, pu = new ATL.CComPtr2 { p = (int)u }, pv = new ATL.CComPtr2 { p = (int)v };
        // Assign, Assign and CopyConstruct each add one reference to u, taking it from 1 to 4.
        Module1.Assign(&a, &pu);
        ATL.CComQIPtr c = default, cu = new ATL.CComQIPtr { p = (int)u };
        Module1.Assign(&c, &cu);
        CComPtr3 e, eu = new CComPtr3 { p = (int)u };
        Module1.CopyConstruct(&e, &eu);
        Assert.Equal(((int)u, (int)u, (int)u, 4), (a.p, c.p, e.p, u->m_cRef));
        // Destroying e and releasing c each drop one reference, from 4 to 2. Release also nulls
        // c.p.
        Module1.Destruct((CComPtrBase3*)&e);
        Module1.Release((ATL.CComPtr*)&c);
        Assert.Equal((0, 2), (c.p, u->m_cRef));
        // Reassigning a from u to v releases u (2 to 1) and adds a reference to v (1 to 2).
        Module1.Assign(&a, &pv);
        Assert.Equal((1, 2), (u->m_cRef, v->m_cRef));
    }
}
