/*
 * Lays out the program's MFC-derived classes and its drawing records as explicit-offset structs,
 * so the code of Module1 can reach each member at a fixed byte offset. Where a class starts with
 * an MFC base, that base sits at offset 0, so a pointer to the derived struct can be cast to its
 * base. Most of the program's own classes declare only their size. Module1 reads and writes their
 * members through raw offsets such as +4 or +44, so each Size must cover those offsets. The
 * records further down are plain doubles and ints. Module1 keeps them in its static record
 * pointers and frees them through DeleteArray overloads that step by each record's sizeof.
 */
using System.Runtime.InteropServices;

// The program's own classes, laid out at the offsets the code of Module1 reads (32-bit build:
// pointers are kept in 4-byte int slots).

[StructLayout(LayoutKind.Explicit, Size = 176)]
internal struct CHRB_WINApp { [FieldOffset(0)] internal CWinApp baseclass_0; }

[StructLayout(LayoutKind.Explicit, Size = 232)]
internal struct CMainFrame { [FieldOffset(0)] internal CMDIFrameWnd baseclass_0; }

[StructLayout(LayoutKind.Explicit, Size = 232)]
internal struct CChildFrame { [FieldOffset(0)] internal CMDIChildWnd baseclass_0; }

/// <summary>
/// The members follow one another with no gap: digimap's 152 bytes end at 1856, MapIPrm's 72 bytes
/// end at 1928, and averkid's 48 bytes end at 1976. OpenMainFrame constructs a CString in the last
/// 4 bytes, at 2144. Module1 keeps the shown set in the int at 692, inside the CDocument part.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 2148)]
internal struct CHRB_WINDoc
{
    [FieldOffset(0)] internal CDocument baseclass_0;
    [FieldOffset(1704)] internal CDigitalMap digimap;
    [FieldOffset(1856)] internal CCalArea MapIPrm;
    [FieldOffset(1928)] internal CAveArea averkid;
}

/// <summary>
/// Beyond its declared members, Module1 reaches the view by raw offset. The int at 128 holds the
/// document pointer that OpenMainFrame stores, and the int at 80408 holds the measuring step that
/// StartMeasure sets. The Size of 80824 must keep both inside the struct.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 80824)]
internal unsafe struct CHRB_WINView
{
    [FieldOffset(0)] internal CScrollView baseclass_0;
    [FieldOffset(192)] internal CGamen Gamen;
    /// <summary>
    /// _m_byte364 holds the current mode as an int. EndMeasure restores it from the copy in
    /// _m_byte368, so both slots must stay 4 bytes wide.
    /// </summary>
    [FieldOffset(364)] internal fixed byte _m_byte364[4];
    [FieldOffset(368)] internal fixed byte _m_byte368[4];
    [FieldOffset(372)] internal fixed byte _m_byte372[4];
    [FieldOffset(376)] internal fixed byte _m_byte376[4];
    [FieldOffset(388)] internal fixed byte _m_byte388[4];
}

[StructLayout(LayoutKind.Explicit, Size = 168)]
internal struct CGamen { [FieldOffset(0)] internal CWnd baseclass_0; }

/// <summary>
/// x and y start at 8, and bytes 0 to 7 are not declared here. A list node holds a whole CPointD
/// from its own offset 8, which makes CNode 32 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
internal struct CPointD { [FieldOffset(8)] internal double x; [FieldOffset(16)] internal double y; }

/// <summary>
/// Unlike CPointD, the two coordinates start at 0 with nothing before them, so the two point types
/// do not share a layout.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct CPointF { [FieldOffset(0)] internal double DatX; [FieldOffset(8)] internal double DatY; }

/// <summary>
/// The empty structs below give only the byte count that allocation and memset work with; Module1
/// reaches their members by raw offset.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CSokuten { }
[StructLayout(LayoutKind.Explicit, Size = 72)] internal struct CSokutenZokusei { }
[StructLayout(LayoutKind.Explicit, Size = 12)] internal struct CLine { }
[StructLayout(LayoutKind.Explicit, Size = 112)] internal struct CLineZokusei { }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CBlock { }
[StructLayout(LayoutKind.Explicit, Size = 112)] internal struct CBlockZokusei { }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CBlock_Sima { }
[StructLayout(LayoutKind.Explicit, Size = 12)] internal struct CBlock_Sm { }
[StructLayout(LayoutKind.Explicit, Size = 24)] internal struct CBlock_Riku { }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CBlock_Rk { }
[StructLayout(LayoutKind.Explicit, Size = 16)] internal struct CBlock_Mizu { }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CBlock_Mz { }
[StructLayout(LayoutKind.Explicit, Size = 20)] internal struct CBlock_Mesh { }
[StructLayout(LayoutKind.Explicit, Size = 4)] internal struct CBlock_Ms { }
[StructLayout(LayoutKind.Explicit, Size = 72)] internal struct CCalArea { }
/// <summary>
/// Module1 reads a CCalValue's position as doubles at 16 and 24, and its two grid indices as ints
/// at 48 and 52. ResetGridIndices sets both indices to -1. CAveArea's buffer steps through these
/// elements 56 bytes apart.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 56)] internal struct CCalValue { }
[StructLayout(LayoutKind.Explicit, Size = 64)] internal struct CCalThreads { [FieldOffset(0)] internal CWinThread baseclass_0; }
[StructLayout(LayoutKind.Explicit, Size = 120)] internal struct CContPara { }
[StructLayout(LayoutKind.Explicit, Size = 48)] internal struct CContPoint { }
/// <summary>
/// Module1 reads the point count at +4 and the buffer pointer at +16. Each point takes 48 bytes,
/// the size of CContPoint, so a count of 3 asks for 144 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)] internal struct CContPolyLine { }
/// <summary>
/// Two counts sit at +24 and +28, and the buffer pointer at +56. Each element takes 24 bytes, the
/// size of CContPolyLine. With counts 4 and 6, AllocPolyLines sizes the buffer for 6 elements, 144
/// bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 64)] internal struct CContGroup { }
[StructLayout(LayoutKind.Explicit, Size = 56)] internal struct CContHgtPos { }
/// <summary>
/// The count is at +4 and the element buffer at +8. Each element takes 32 bytes, the size of
/// CTriLineZokusei.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 12)] internal struct CTriLine { }
[StructLayout(LayoutKind.Explicit, Size = 32)] internal struct CTriLineZokusei { }
/// <summary>
/// Module1 reads the column count at +12, the row count at +16, a buffer of double values at +24, a
/// buffer of int flags at +32, the origin at +40 and +48, and the pitch at +128 and +136. An entry
/// index is row times columns plus column, so entry 7 in a map of 3 columns is row 2, column 1.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 152)] internal struct CDigitalMap { }
/// <summary>
/// The capacity is at +36, the growth step at +40 and the buffer pointer at +44, holding 56-byte
/// CCalValue elements. Construct writes only the step.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 48)] internal struct CAveArea { }
[StructLayout(LayoutKind.Explicit, Size = 32)] internal struct CPolyLine { }
[StructLayout(LayoutKind.Explicit, Size = 64)] internal struct CTablet { }
[StructLayout(LayoutKind.Explicit, Size = 8)] internal struct CHrb_Inf { }

/// <summary>The CList of CPointD: head at 4, tail at 8, count at 12.</summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct CPointDList
{
    /// <summary>
    /// The pNext and pPrev fields hold node addresses as ints. AddTail writes the new node's
    /// address into the old tail's pNext. It sets the list head at 4 only when the tail at 8 was 0,
    /// that is, when the list was empty.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    internal struct CNode { [FieldOffset(0)] internal int pNext; [FieldOffset(4)] internal int pPrev; [FieldOffset(8)] internal CPointD data; }
}

/// <summary>Typed lists of CPolyLine pointers over CObList.</summary>
[StructLayout(LayoutKind.Explicit, Size = 28)] internal struct CPolyLineList { }
[StructLayout(LayoutKind.Explicit, Size = 28)] internal struct CPolyLineListBase { }

// The dialogs: CDialog takes 168 bytes, each control member 128.
[StructLayout(LayoutKind.Explicit, Size = 296)] internal struct CAboutDlg { }
/// <summary>
/// Its one CString member sits at 680, the last 4 of its 684 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 684)] internal struct CCom_Tab { }
[StructLayout(LayoutKind.Explicit, Size = 304)] internal struct CContrCfm { }
/// <summary>
/// Six CString members live at 336, 340, 344, 368, 392 and 396; the gaps between them belong to
/// other members.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 416)] internal struct CContrDlg { }
[StructLayout(LayoutKind.Explicit, Size = 176)] internal struct CData_tani { }
[StructLayout(LayoutKind.Explicit, Size = 472)] internal struct CDGmapDlg { }
[StructLayout(LayoutKind.Explicit, Size = 200)] internal struct CDialog_Test { }
/// <summary>
/// Three CString members at 172, 176 and 180 fill the bytes up to its size of 184.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 184)] internal struct CExpiry_msg { }
[StructLayout(LayoutKind.Explicit, Size = 1544)] internal struct CHansya { }
[StructLayout(LayoutKind.Explicit, Size = 192)] internal struct CKaku_Idou { }
[StructLayout(LayoutKind.Explicit, Size = 304)] internal struct CPrgrsDlg { }
[StructLayout(LayoutKind.Explicit, Size = 312)] internal struct CSen_Edit { }
[StructLayout(LayoutKind.Explicit, Size = 2872)] internal struct CSen_settei { }
[StructLayout(LayoutKind.Explicit, Size = 424)] internal struct CSplshDlg { }
/// <summary>
/// Holds one CString member, at 2844.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 2896)] internal struct CSys_Keisan { }
/// <summary>
/// At 168 bytes it is exactly a CDialog, with no control members.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 168)] internal struct CWait { }
[StructLayout(LayoutKind.Explicit, Size = 188)] internal struct Suisin { }
[StructLayout(LayoutKind.Explicit, Size = 168)] internal struct zahyou_jiku { }

// The drawing records kept for printing.
[StructLayout(LayoutKind.Explicit, Size = 32)]
internal struct CCslin
{
    [FieldOffset(0)] internal double DS_ZX; [FieldOffset(8)] internal double DS_ZY;
    [FieldOffset(16)] internal double DE_ZX; [FieldOffset(24)] internal double DE_ZY;
}

/// <summary>
/// DrawLine takes these fields, in this order, as its arguments. It draws only from A to B and does
/// not use RL, DL, N1 or N2.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 56)]
internal struct CDline
{
    [FieldOffset(0)] internal double XA; [FieldOffset(8)] internal double YA;
    [FieldOffset(16)] internal double XB; [FieldOffset(24)] internal double YB;
    [FieldOffset(32)] internal double RL; [FieldOffset(40)] internal double DL;
    [FieldOffset(48)] internal int N1; [FieldOffset(52)] internal int N2;
}

/// <summary>
/// SW ends at byte 20, and the struct is padded to 24, so that in an array every XA stays on an
/// 8-byte boundary.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
internal struct CPLline { [FieldOffset(0)] internal double XA; [FieldOffset(8)] internal double YA; [FieldOffset(16)] internal int SW; }

/// <summary>
/// IPEN is the pen code that PenPlot takes: 3 moves to the point, and any other value draws to it.
/// The struct is padded to 24 bytes, like CPLline.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
internal struct CPlot { [FieldOffset(0)] internal double XA; [FieldOffset(8)] internal double YA; [FieldOffset(16)] internal int IPEN; }

[StructLayout(LayoutKind.Explicit, Size = 32)]
internal struct CAploff
{
    [FieldOffset(0)] internal double XA; [FieldOffset(8)] internal double YA;
    [FieldOffset(16)] internal double R; [FieldOffset(24)] internal int PK;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
internal struct CDelips
{
    [FieldOffset(0)] internal double XA; [FieldOffset(8)] internal double YA;
    [FieldOffset(16)] internal double A; [FieldOffset(24)] internal double B;
    [FieldOffset(32)] internal double C; [FieldOffset(40)] internal double D;
    [FieldOffset(48)] internal double E; [FieldOffset(56)] internal int IV;
}

[StructLayout(LayoutKind.Explicit, Size = 56)]
internal struct CGcir
{
    [FieldOffset(0)] internal double XS; [FieldOffset(8)] internal double YS;
    [FieldOffset(16)] internal double XC; [FieldOffset(24)] internal double YC;
    [FieldOffset(32)] internal double XE; [FieldOffset(40)] internal double YE;
    [FieldOffset(48)] internal int IC;
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
internal struct CGG
{
    [FieldOffset(0)] internal double XC; [FieldOffset(8)] internal double YC;
    [FieldOffset(16)] internal double RR; [FieldOffset(24)] internal double TA;
    [FieldOffset(32)] internal double TB; [FieldOffset(40)] internal int SW;
}

[StructLayout(LayoutKind.Explicit, Size = 56)]
internal struct CArohd
{
    [FieldOffset(0)] internal double XA; [FieldOffset(8)] internal double YA;
    [FieldOffset(16)] internal double XB; [FieldOffset(24)] internal double YB;
    [FieldOffset(32)] internal double AL; [FieldOffset(40)] internal double AW;
    [FieldOffset(48)] internal int IC;
}

[StructLayout(LayoutKind.Explicit, Size = 96)]
internal struct CApdlin
{
    /// <summary>
    /// MK1 and MK2 are each followed by 4 unused bytes, so the next double starts on an 8-byte
    /// boundary; the 88 bytes of data round up to 96.
    /// </summary>
    [FieldOffset(0)] internal double XA; [FieldOffset(8)] internal double YA;
    [FieldOffset(16)] internal double MS1; [FieldOffset(24)] internal int MK1;
    [FieldOffset(32)] internal double XB; [FieldOffset(40)] internal double YB;
    [FieldOffset(48)] internal double MS2; [FieldOffset(56)] internal int MK2;
    [FieldOffset(64)] internal double RL; [FieldOffset(72)] internal double DL;
    [FieldOffset(80)] internal int N1; [FieldOffset(84)] internal int N2;
}

/// <summary>A text record; the CString sits at 32.</summary>
[StructLayout(LayoutKind.Explicit, Size = 64)]
internal struct CVkanji
{
    /// <summary>
    /// The declared doubles skip bytes 32 to 39, where the CString sits, so ZAL starts at 40.
    /// </summary>
    [FieldOffset(0)] internal double ANG; [FieldOffset(8)] internal double DL;
    [FieldOffset(16)] internal double RL; [FieldOffset(24)] internal double AL;
    [FieldOffset(40)] internal double ZAL; [FieldOffset(48)] internal int ILIN;
    [FieldOffset(52)] internal int ILNO; [FieldOffset(56)] internal int LUX;
}

/// <summary>
/// Two ints make 8 bytes. Like every record here, it is freed through its own DeleteArray overload,
/// which steps by sizeof(CJun).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
internal struct CJun { [FieldOffset(0)] internal int CMDKIND; [FieldOffset(4)] internal int CMDNUM; }
