/*
 * Handle and record types with fixed sizes and offsets, so pointers to them can be passed and
 * read.
 */
using System.Runtime.InteropServices;

// Stand-in for the Win32 headers: the handle and record types that the program's code passes around.

[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct HWND__ { [FieldOffset(0)] internal int unused; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct HDC__ { [FieldOffset(0)] internal int unused; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct HICON__ { [FieldOffset(0)] internal int unused; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct HINSTANCE__ { [FieldOffset(0)] internal int unused; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct HKEY__ { [FieldOffset(0)] internal int unused; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct HBITMAP__ { [FieldOffset(0)] internal int unused; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct _IMAGELIST { [FieldOffset(0)] internal int unused; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct __POSITION { [FieldOffset(0)] internal int unused; }

[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct tagRECT
{
    [FieldOffset(0)] internal int left; [FieldOffset(4)] internal int top;
    [FieldOffset(8)] internal int right; [FieldOffset(12)] internal int bottom;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
internal struct tagPOINT { [FieldOffset(0)] internal int x; [FieldOffset(4)] internal int y; }

[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct tagMSG
{
    /// <summary>
    /// Unlike the real MSG, time and pt are not declared, though the 28 bytes leave room for them.
    /// </summary>
    [FieldOffset(0)] internal int hwnd; [FieldOffset(4)] internal uint message;
    [FieldOffset(8)] internal uint wParam; [FieldOffset(12)] internal int lParam;
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
internal struct tagCREATESTRUCTA
{
    [FieldOffset(12)] internal int hwndParent; [FieldOffset(16)] internal int cy; [FieldOffset(20)] internal int cx;
    [FieldOffset(24)] internal int y; [FieldOffset(28)] internal int x; [FieldOffset(32)] internal int style;
}

/// <summary>vt at 0, the value at 8.</summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct tagVARIANT { [FieldOffset(0)] internal short vt; [FieldOffset(8)] internal long llVal; }

/// <summary>The first word keys the stand-in's lock; 8 holds the recursion count, 12 the owner.</summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
internal struct _RTL_CRITICAL_SECTION
{
    [FieldOffset(0)] internal int DebugInfo; [FieldOffset(8)] internal int RecursionCount; [FieldOffset(12)] internal int OwningThread;
}
