using System.Runtime.InteropServices;

// Stand-in for the MFC class layouts of a 32-bit build: only the members the program reads.
// The first word of a CObject is its vtable slot; the stand-in keeps there the index of the
// object's virtual functions (see Mfc.cs).

[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CObject { [FieldOffset(0)] internal int vtable; }
[StructLayout(LayoutKind.Explicit, Size = 32)] internal struct CCmdTarget { }

/// <summary>The window handle sits at 32.</summary>
[StructLayout(LayoutKind.Explicit, Size = 128)]
internal unsafe struct CWnd
{
    [FieldOffset(0)] internal int vtable;
    [FieldOffset(32)] internal int m_hWnd;
    internal HWND__* _m_byte32 => (HWND__*)m_hWnd;
}

[StructLayout(LayoutKind.Explicit, Size = 168)]
internal struct CDialog { [FieldOffset(0)] internal CWnd baseclass_0; [FieldOffset(128)] internal int m_nIDHelp; [FieldOffset(140)] internal int m_nModalResult; }

[StructLayout(LayoutKind.Explicit, Size = 224)] internal struct CFrameWnd { [FieldOffset(0)] internal CWnd baseclass_0; [FieldOffset(212)] internal int m_nIDHelp; }
[StructLayout(LayoutKind.Explicit, Size = 232)] internal struct CMDIFrameWnd { [FieldOffset(0)] internal CFrameWnd baseclass_0; }
[StructLayout(LayoutKind.Explicit, Size = 232)] internal struct CMDIChildWnd { [FieldOffset(0)] internal CFrameWnd baseclass_0; }
/// <summary>The document pointer sits at 128.</summary>
[StructLayout(LayoutKind.Explicit, Size = 136)] internal struct CView { [FieldOffset(0)] internal CWnd baseclass_0; [FieldOffset(128)] internal int m_pDocument; }
[StructLayout(LayoutKind.Explicit, Size = 192)] internal struct CScrollView { [FieldOffset(0)] internal CView baseclass_0; }

[StructLayout(LayoutKind.Explicit, Size = 96)]
internal unsafe struct CDocument
{
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    internal struct CDocumentAdapter { [FieldOffset(0)] internal void* _pObject; }

    [FieldOffset(0)] internal int vtable;
    [FieldOffset(32)] internal ATL.CStringT m_strTitle;
    [FieldOffset(36)] internal ATL.CStringT m_strPathName;
    [FieldOffset(72)] internal int _m_bModified;
}

/// <summary>The main window pointer sits at 28, the thread handle at 44.</summary>
[StructLayout(LayoutKind.Explicit, Size = 64)]
internal struct CWinThread { [FieldOffset(0)] internal int vtable; [FieldOffset(28)] internal int m_pMainWnd; [FieldOffset(44)] internal int m_hThread; }

/// <summary>The last message at 100 (its wParam is the exit code), the flags at 172.</summary>
[StructLayout(LayoutKind.Explicit, Size = 176)]
internal struct CWinApp { [FieldOffset(0)] internal CWinThread baseclass_0; [FieldOffset(100)] internal tagMSG m_msgCur; [FieldOffset(172)] internal int m_nFlags; }

[StructLayout(LayoutKind.Explicit, Size = 32)]
internal struct AFX_MODULE_STATE { [FieldOffset(4)] internal int m_pCurrentWinApp; [FieldOffset(16)] internal int m_lpszCurrentAppName; }

/// <summary>m_hDC at 4, m_hAttribDC at 8, m_bPrinting at 12.</summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
internal unsafe struct CDC
{
    [FieldOffset(0)] internal int vtable;
    [FieldOffset(4)] internal int m_hDC;
    [FieldOffset(8)] internal int m_hAttribDC;
    [FieldOffset(12)] internal int _mfield12;
    internal HDC__* _m_byte4 => (HDC__*)m_hDC;
    internal HDC__* _m_byte8 => (HDC__*)m_hAttribDC;
}

[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CGdiObject { [FieldOffset(0)] internal int vtable; [FieldOffset(4)] internal int m_hObject; }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CPen { [FieldOffset(0)] internal CGdiObject CGdiObject; }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CBrush { [FieldOffset(0)] internal CGdiObject CGdiObject; }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CFont { [FieldOffset(0)] internal CGdiObject CGdiObject; }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CBitmap { [FieldOffset(0)] internal CGdiObject CGdiObject; }
/// <summary>The image list handle sits at 4.</summary>
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CImageList { [FieldOffset(4)] internal int m_hImageList; }

[StructLayout(LayoutKind.Explicit, Size = 128)] internal struct CComboBox { [FieldOffset(0)] internal CWnd baseclass_0; }
[StructLayout(LayoutKind.Explicit, Size = 128)] internal struct CComboBoxEx { [FieldOffset(0)] internal CWnd baseclass_0; }
[StructLayout(LayoutKind.Explicit, Size = 128)] internal struct CListBox { [FieldOffset(0)] internal CWnd baseclass_0; }
[StructLayout(LayoutKind.Explicit, Size = 128)] internal struct CEdit { [FieldOffset(0)] internal CWnd baseclass_0; }
[StructLayout(LayoutKind.Explicit, Size = 128)] internal struct CStatic { [FieldOffset(0)] internal CWnd baseclass_0; }
[StructLayout(LayoutKind.Explicit, Size = 128)] internal struct CToolBar { [FieldOffset(0)] internal CWnd baseclass_0; }

[StructLayout(LayoutKind.Explicit, Size = 128)]
internal unsafe struct CProgressCtrl
{
    [FieldOffset(32)] internal int m_hWnd;
    internal HWND__* _m_byte32 => (HWND__*)m_hWnd;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct CRect
{
    [FieldOffset(0)] internal int left; [FieldOffset(4)] internal int top;
    [FieldOffset(8)] internal int right; [FieldOffset(12)] internal int bottom;
    [FieldOffset(0)] internal int _mfield0; [FieldOffset(4)] internal int _mfield4;
    [FieldOffset(8)] internal int _mfield8; [FieldOffset(12)] internal int _mfield12;
}

[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CPoint { [FieldOffset(0)] internal int x; [FieldOffset(4)] internal int y; }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CSize { [FieldOffset(0)] internal int _mfield0; [FieldOffset(4)] internal int _mfield4; }

/// <summary>
/// The file name CString at 20 and the mode word at 24 (bit 0 set when loading) as the program
/// reads them; the schema of the object being loaded at 28, and a handle to the byte stream at 32.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
internal struct CArchive
{
    [FieldOffset(20)] internal ATL.CStringT m_strFileName;
    [FieldOffset(24)] internal int m_nMode;
    [FieldOffset(28)] internal uint m_nObjectSchema;
    [FieldOffset(32)] internal System.IntPtr m_pStream;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct CDataExchange
{
    [FieldOffset(0)] internal int m_bSaveAndValidate; [FieldOffset(4)] internal int m_pDlgWnd;
    [FieldOffset(8)] internal int m_idLastControl;
}

[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CDumpContext { }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CPlex { [FieldOffset(0)] internal int pNext; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CPrintInfo { }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CSyncObject { }
/// <summary>The critical section sits at 8.</summary>
[StructLayout(LayoutKind.Explicit, Size = 32)] internal struct CCriticalSection { [FieldOffset(8)] internal _RTL_CRITICAL_SECTION m_sect; }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CWaitCursor { }

/// <summary>Name, object size, schema and base class; Mfc.cs keeps how each class's objects are constructed and loaded.</summary>
[StructLayout(LayoutKind.Explicit, Size = 48)]
internal unsafe struct CRuntimeClass
{
    [FieldOffset(0)] internal int m_lpszClassName;
    [FieldOffset(4)] internal int m_nObjectSize;
    [FieldOffset(8)] internal uint m_wSchema;
    [FieldOffset(16)] internal int m_pBaseClass;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
internal struct AFX_MSGMAP { [FieldOffset(0)] internal int pBaseMap; [FieldOffset(4)] internal int lpEntries; }

[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct AFX_CLASSINIT { }

/// <summary>Head at 4, tail at 8, count at 12; a node holds next at 0, prev at 4, the element at 8.</summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct CObList
{
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct CNode { [FieldOffset(0)] internal int pNext; [FieldOffset(4)] internal int pPrev; [FieldOffset(8)] internal int data; }

    [FieldOffset(4)] internal int m_pNodeHead; [FieldOffset(8)] internal int m_pNodeTail; [FieldOffset(12)] internal int m_nCount;
}
