/*
 * Fixes the byte layout of each ATL object the program reaches through raw pointers: every struct
 * carries an explicit total size and field offsets, so reads through a pointer land on the same
 * member as in a 32-bit build. Most addresses sit in 4-byte int fields rather than pointer types.
 * Members the program never reads get no field but still take up room inside the fixed Size.
 */
using System.Runtime.InteropServices;

// Stand-in for the ATL class layouts of a 32-bit build: only the members the program reads.

namespace ATL
{
    /// <summary>CStringT: one 4-byte pointer to the characters, with a CStringData header of 16 bytes before them.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CStringT { [FieldOffset(0)] internal int m_pszData; }
    /// <summary>CSimpleStringT, the base of CStringT, with the same layout.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CSimpleStringT { [FieldOffset(0)] internal int m_pszData; }

    /// <summary>CTempBuffer of wide characters with 128 bytes inline.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 136)]
    internal unsafe struct CTempBufferW { [FieldOffset(0)] internal char* _m_pstr; [FieldOffset(8)] internal fixed char szBuffer[64]; }

    /// <summary>CTempBuffer of bytes with 128 bytes inline.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 136)]
    internal unsafe struct CTempBufferA { [FieldOffset(0)] internal sbyte* _m_pstr; [FieldOffset(8)] internal fixed sbyte szBuffer[128]; }

    [StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CTime { [FieldOffset(0)] internal long m_time; }
    [StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CTimeSpan { [FieldOffset(0)] internal long m_timeSpan; }
    [StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CFileTimeSpan { [FieldOffset(0)] internal long m_nSpan; }

    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct IAtlStringMgr { [FieldOffset(0)] internal int vtable; }
    /// <summary>pStringMgr 0, nDataLength 4, nAllocLength 8, nRefs 12; the characters follow.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal struct CStringData { [FieldOffset(0)] internal int pStringMgr; [FieldOffset(4)] internal int nDataLength; [FieldOffset(8)] internal int nAllocLength; [FieldOffset(12)] internal int nRefs; }
    /// <summary>
    /// Bytes 16 to 19 lie past the 16-byte header and hold the empty string's characters, which
    /// this stub names no field for.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 20)] internal struct CNilStringData { [FieldOffset(0)] internal CStringData data; }
    /// <summary>The nil string data sits at 8.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 28)] internal struct CAtlStringMgr { [FieldOffset(0)] internal IAtlStringMgr baseclass_0; [FieldOffset(8)] internal CNilStringData m_nil; }

    [StructLayout(LayoutKind.Explicit, Size = 24)] internal struct CComCriticalSection { [FieldOffset(0)] internal _RTL_CRITICAL_SECTION m_sec; }
    [StructLayout(LayoutKind.Explicit, Size = 12)] internal struct CAtlBaseModule { [FieldOffset(4)] internal int m_hInst; }
    [StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CWin32Heap { [FieldOffset(4)] internal int m_hHeap; }

    // The counted pointers: one 4-byte slot holding the counted block.
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComPtr2 { [FieldOffset(0)] internal int p; }
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComQIPtr { [FieldOffset(0)] internal int p; }
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComPtr { [FieldOffset(0)] internal int p; }
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComPtrBase { [FieldOffset(0)] internal int p; }
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComPtrBase2 { [FieldOffset(0)] internal int p; }

    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComBSTR { [FieldOffset(0)] internal int m_str; }
    [StructLayout(LayoutKind.Explicit, Size = 16)] internal struct CComVariant { [FieldOffset(0)] internal tagVARIANT v; }
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CHandle { [FieldOffset(0)] internal int m_h; }
    [StructLayout(LayoutKind.Explicit, Size = 12)] internal struct CRegKey { [FieldOffset(0)] internal int m_hKey; [FieldOffset(4)] internal int m_samWOW64; [FieldOffset(8)] internal int m_pTM; }
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CAtlTransactionManager { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CAtlReleaseManagedClassFactories { }
    /// <summary>cbSize 0, the lock at 4, the create list at 28, the atom array at 32.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 44)] internal struct _ATL_WIN_MODULE70 { [FieldOffset(0)] internal int cbSize; }
    /// <summary>The atom array: buffer 0, count 4, capacity 8.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)] internal struct CSimpleArray { [FieldOffset(0)] internal int m_aT; [FieldOffset(4)] internal int m_nSize; [FieldOffset(8)] internal int m_nAllocSize; }

    // The trace categories, which hold nothing.
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory01 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory02 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory03 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory04 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory05 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory06 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory07 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory08 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory09 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory10 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory11 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory12 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory13 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory14 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory15 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory16 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory17 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory18 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory19 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory20 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory21 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory22 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CTraceCategory23 { }
}

/// <summary>There is no COM here: a counted block, its reference count at 4.</summary>
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct IUnknown { [FieldOffset(0)] internal int vtable; [FieldOffset(4)] internal int m_cRef; }
/// <summary>Counted pointers over IUnknown: one 4-byte slot.</summary>
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComPtr3 { [FieldOffset(0)] internal int p; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CComPtrBase3 { [FieldOffset(0)] internal int p; }
