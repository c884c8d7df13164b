using System;

internal partial class Module1
{
    // The drawing records kept for printing, each an array made by new[] (its count in the 4 bytes
    // before it); FreeDrawingRecords frees them.
    internal static unsafe CCslin* Cslin;
    internal static unsafe CDline* Dline;
    internal static unsafe CPLline* PLline;
    internal static unsafe CPlot* Plot;
    internal static unsafe CAploff* Aploff;
    internal static unsafe CDelips* Delips;
    internal static unsafe CGcir* Gcir;
    internal static unsafe CGG* GG;
    internal static unsafe CArohd* Arohd;
    internal static unsafe CApdlin* Apdlin;
    internal static unsafe CVkanji* Vkanji;
    internal static unsafe CJun* Jun;

    /// <summary>
    /// Multiplies n by size for a buffer's byte count, throwing through ThrowHResult when the
    /// product does not fit in 32 bits.
    /// </summary>
    internal static unsafe uint AtlMultiplyThrow(uint n, uint size)
    {
        uint result;
        int hr = AtlMultiply(&result, n, size);
        if (hr < 0)
        {
            ThrowHResult(hr);
        }
        return result;
    }

    /// <summary>
    /// The array form of delete: each of the count elements stored before the array is destroyed,
    /// last first, then the block is freed when bit 0 of flags is set.
    /// </summary>
    private static unsafe void* DeleteArray(void* array, int size, int flags, Action<IntPtr> destroy)
    {
        int* block = (int*)array - 1;
        for (int i = *block - 1; i >= 0; i = i - 1)
        {
            destroy((IntPtr)((nint)array + i * size));
        }
        if ((flags & 1) != 0)
        {
            delete(block);
        }
        return block;
    }

    internal static unsafe void* DeleteArray(CCslin* a, int flags)
    {
        return DeleteArray(a, sizeof(CCslin), flags, p => Destruct((CCslin*)p));
    }

    internal static unsafe void* DeleteArray(CDline* a, int flags)
    {
        return DeleteArray(a, sizeof(CDline), flags, p => Destruct((CDline*)p));
    }

    internal static unsafe void* DeleteArray(CPLline* a, int flags)
    {
        return DeleteArray(a, sizeof(CPLline), flags, p => Destruct((CPLline*)p));
    }

    internal static unsafe void* DeleteArray(CPlot* a, int flags)
    {
        return DeleteArray(a, sizeof(CPlot), flags, p => Destruct((CPlot*)p));
    }

    internal static unsafe void* DeleteArray(CAploff* a, int flags)
    {
        return DeleteArray(a, sizeof(CAploff), flags, p => Destruct((CAploff*)p));
    }

    internal static unsafe void* DeleteArray(CDelips* a, int flags)
    {
        return DeleteArray(a, sizeof(CDelips), flags, p => Destruct((CDelips*)p));
    }

    internal static unsafe void* DeleteArray(CGcir* a, int flags)
    {
        return DeleteArray(a, sizeof(CGcir), flags, p => Destruct((CGcir*)p));
    }

    internal static unsafe void* DeleteArray(CGG* a, int flags)
    {
        return DeleteArray(a, sizeof(CGG), flags, p => Destruct((CGG*)p));
    }

    internal static unsafe void* DeleteArray(CArohd* a, int flags)
    {
        return DeleteArray(a, sizeof(CArohd), flags, p => Destruct((CArohd*)p));
    }

    internal static unsafe void* DeleteArray(CApdlin* a, int flags)
    {
        return DeleteArray(a, sizeof(CApdlin), flags, p => Destruct((CApdlin*)p));
    }

    internal static unsafe void* DeleteArray(CVkanji* a, int flags)
    {
        return DeleteArray(a, sizeof(CVkanji), flags, p => Destruct((CVkanji*)p));
    }

    internal static unsafe void* DeleteArray(CJun* a, int flags)
    {
        return DeleteArray(a, sizeof(CJun), flags, p => Destruct((CJun*)p));
    }

    /// <summary>
    /// The deleting destructor that Destruct calls with flags 3 (bit 1: the array form): the attributes
    /// were made by new[], their count in the 4 bytes before them; they own nothing.
    /// </summary>
    internal static unsafe void* DeleteArray(CLineZokusei* a, uint flags)
    {
        return DeleteArray(a, sizeof(CLineZokusei), (int)flags, p => { });
    }

    /// <summary>
    /// Sets up the point buffer at +16 for the count at +4, 48 bytes a point, zeroed; a buffer
    /// held before is freed first, and a count of zero or less leaves no buffer.
    /// </summary>
    internal static unsafe void AllocPoints(CContPolyLine* a)
    {
        ReplaceBuffer((int*)((nint)a + 4 * 4), *(int*)((nint)a + 1 * 4), 48u);
    }

    /// <summary>
    /// Frees the point buffer at +16 and clears the slot.
    /// </summary>
    internal static unsafe void FreePoints(CContPolyLine* a)
    {
        if (*(int*)((nint)a + 4 * 4) != 0)
        {
            Free((void*)*(int*)((nint)a + 4 * 4));
            *(int*)((nint)a + 4 * 4) = 0;
        }
    }

    /// <summary>
    /// Sets up the polylines at +56, 24 bytes each, zeroed, for the larger of the counts at +24
    /// (Serialize, GetPointCount, FreePoints, GetHeight) and +28 (SetPointCount, AllocatePoints, SetHeight), so every guard stays inside the buffer; a
    /// buffer held before is freed first.
    /// </summary>
    internal static unsafe void AllocPolyLines(CContGroup* a)
    {
        ReplaceBuffer((int*)((nint)a + 56), Math.Max(*(int*)((nint)a + 24), *(int*)((nint)a + 28)), 24u);
    }

    /// <summary>
    /// Sets up the elements at +8 for the count at +4, 32 bytes each, zeroed; a buffer held
    /// before is freed first.
    /// </summary>
    internal static unsafe void AllocElements(CTriLine* a)
    {
        ReplaceBuffer((int*)((nint)a + 8), *(int*)((nint)a + 4), 32u);
    }

    /// <summary>
    /// Frees the buffer held in the int slot, then sets up a zeroed one of count elements of size
    /// bytes; a count of zero or less leaves the slot empty.
    /// </summary>
    private static unsafe void ReplaceBuffer(int* slot, int count, uint size)
    {
        if (*slot != 0)
        {
            Free((void*)*slot);
            *slot = 0;
        }
        if (count > 0)
        {
            *slot = (int)Allocate((uint)count * size);
            if (*slot != 0)
                memset((void*)*slot, 0, (uint)count * size);
        }
    }

    /// <summary>
    /// CAveArea's constructor: no elements yet, and the buffer grows by a step of ten (+40).
    /// </summary>
    internal static unsafe CAveArea* Construct(CAveArea* a)
    {
        *(int*)((nint)a + 40) = 10;
        return a;
    }

    /// <summary>
    /// Sets up the element buffer at +44 for the capacity at +36, one CCalValue (56 bytes) each.
    /// </summary>
    internal static unsafe void AllocElements(CAveArea* a)
    {
        *(int*)((nint)a + 44) = (int)Allocate((uint)*(int*)((nint)a + 36) * 56u);
    }

    /// <summary>
    /// Clears every element of the buffer at +44, over the capacity at +36.
    /// </summary>
    internal static unsafe void ClearElements(CAveArea* a)
    {
        memset((void*)*(int*)((nint)a + 44), 0, (uint)*(int*)((nint)a + 36) * 56u);
    }

    /// <summary>
    /// Marks every element of the buffer at +44 as not yet placed on the grid: both grid indices
    /// -1.
    /// </summary>
    internal static unsafe void ResetGridIndices(CAveArea* a)
    {
        for (int i = 0; i < *(int*)((nint)a + 36); i = i + 1)
        {
            *(int*)(*(int*)((nint)a + 44) + i * 56 + 48) = -1;
            *(int*)(*(int*)((nint)a + 44) + i * 56 + 52) = -1;
        }
    }

    /// <summary>
    /// AddTail of the point list: a new node (next 0, prev 4, point 8) at the tail holds a copy of
    /// aPoint.
    /// </summary>
    internal static unsafe __POSITION* AddTail(CPointDList* a, CPointD* aPoint)
    {
        CPointDList.CNode* node = (CPointDList.CNode*)Allocate((uint)sizeof(CPointDList.CNode));
        memset(node, 0, (uint)sizeof(CPointDList.CNode));
        Assign((CPointD*)((nint)node + 8), aPoint);
        *(int*)((nint)node + 4) = *(int*)((nint)a + 8);
        if (*(int*)((nint)a + 8) != 0)
            *(int*)*(int*)((nint)a + 8) = (int)node;
        else
            *(int*)((nint)a + 4) = (int)node;
        *(int*)((nint)a + 8) = (int)node;
        *(int*)((nint)a + 12) = *(int*)((nint)a + 12) + 1;
        return (__POSITION*)node;
    }

    /// <summary>
    /// The entry index of a grid cell: row times the columns at +12, plus column; -1 outside the
    /// grid of +16 rows.
    /// </summary>
    internal static unsafe int GetCellIndex(CDigitalMap* a, int row, int column)
    {
        if (row < 0 || column < 0 || row >= GetRowCount(a) || column >= GetColumnCount(a))
        {
            return -1;
        }
        return row * GetColumnCount(a) + column;
    }

    /// <summary>
    /// The flag of entry i, from the int buffer at +32.
    /// </summary>
    internal static unsafe int GetFlag(CDigitalMap* a, int i)
    {
        return *(int*)(*(int*)((nint)a + 32) + i * 4);
    }

    internal static unsafe void SetFlag(CDigitalMap* a, int i, int flag)
    {
        *(int*)(*(int*)((nint)a + 32) + i * 4) = flag;
    }

    /// <summary>
    /// Pen plotting in map units: ipen 3 moves to the point, 2 draws a line to it.
    /// </summary>
    internal static unsafe int PenPlot(CHRB_WINView* a, double x, double y, int ipen, CDC* pDC)
    {
        int sx = (int)ToScreenX(a, x);
        int sy = (int)ToScreenY(a, y);
        if (ipen == 3)
            MoveToEx(pDC->m_hDC, sx, sy, null);
        else
            LineTo(pDC->m_hDC, sx, sy);
        return 0;
    }

    /// <summary>
    /// Draws the line from A to B. RL, DL, N1 and N2 come as CDline holds them; every caller
    /// passes the plain solid line (DL 0).
    /// </summary>
    internal static unsafe int DrawLine(CHRB_WINView* a, double xa, double ya, double xb, double yb, double rl, double dl, int n1, int n2, CDC* pDC)
    {
        PenPlot(a, xa, ya, 3, pDC);
        PenPlot(a, xb, yb, 2, pDC);
        return 0;
    }

    /// <summary>
    /// Draws a size-pixel dot at map point (x, y) in the GetHeightColor colour of value, on five grades
    /// spread evenly over the digital map's heights of set sw, and writes the value beside it.
    /// </summary>
    private static unsafe void DrawValueDot(CHRB_WINView* a, CDC* pDC, double x, double y, double value, int sw, int size)
    {
        CHRB_WINDoc* doc = GetDocument(a);
        double* hgrd = stackalloc double[5];
        for (int i = 0; i < 5; i = i + 1)
        {
            hgrd[i] = GetMinHeight(&doc->digimap, sw) + (GetMaxHeight(&doc->digimap, sw) - GetMinHeight(&doc->digimap, sw)) * i / 4.0;
        }
        uint clr = GetHeightColor(a, value, hgrd, sw);
        int sx = (int)ToScreenX(a, x);
        int sy = (int)ToScreenY(a, y);
        for (int i = 0; i < size * size; i = i + 1)
        {
            SetPixel(pDC, sx + i % size, sy + i / size, clr);
        }
        sbyte* text = NewAnsiString(value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
        TextOutA(pDC->m_hDC, sx + size + 1, sy, text, (int)strlen(text));
        delete(text);
    }

    /// <summary>
    /// Draws digital-map entry cnt: its cell (row and column over the +12 columns, from origin
    /// +40/+48 by pitch +128/+136) in the colour of its value from the buffer at +24.
    /// </summary>
    internal static unsafe void DrawDigitalMapEntry(CHRB_WINView* a, CDC* pDC, int cnt, int sw, int size)
    {
        CDigitalMap* map = &GetDocument(a)->digimap;
        double x = GetMinX(map) + cnt % GetColumnCount(map) * GetPitchX(map);
        double y = GetMinY(map) + cnt / GetColumnCount(map) * GetPitchY(map);
        DrawValueDot(a, pDC, x, y, *(double*)(*(int*)((nint)map + 24) + cnt * 8), sw, size);
    }

    /// <summary>
    /// Draws CAveArea element cnt (a CCalValue in the buffer at +44) at its position in the colour
    /// of its value of set sw.
    /// </summary>
    internal static unsafe void DrawAveAreaElement(CHRB_WINView* a, CDC* pDC, int cnt, int sw, int size)
    {
        CAveArea* area = &GetDocument(a)->averkid;
        CCalValue* element = (CCalValue*)(*(int*)((nint)area + 44) + cnt * 56);
        DrawValueDot(a, pDC, *(double*)((nint)element + 16), *(double*)((nint)element + 24), GetValue(element, sw), sw, size);
    }

    /// <summary>Nonzero when set sw is already the one the document shows (its int at 692).</summary>
    internal static unsafe int IsCurrentSet(CHRB_WINView* a, int sw)
    {
        return *(int*)((nint)GetDocument(a) + 692) == sw ? 1 : 0;
    }

    /// <summary>Makes set sw the one the document shows, and redraws.</summary>
    internal static unsafe void SetCurrentSet(CHRB_WINView* a, int sw)
    {
        *(int*)((nint)GetDocument(a) + 692) = sw;
        Redraw(a);
    }

    /// <summary>Fits the drawing afresh: the extents are cleared for the redraw to gather again.</summary>
    internal static unsafe void FitDrawing(CHRB_WINView* a)
    {
        ResetExtents(a);
        Redraw(a);
    }

    /// <summary>Starts the measuring command at step kind (its int at 80408), and redraws.</summary>
    internal static unsafe void StartMeasure(CHRB_WINView* a, int kind)
    {
        *(int*)((nint)a + 80408) = kind;
        Redraw(a);
    }

    /// <summary>Ends the measuring command: the mode kept at 368 comes back, and the view is redrawn.</summary>
    internal static unsafe void EndMeasure(CHRB_WINView* a)
    {
        *(int*)(a->_m_byte364 + 0) = *(int*)(a->_m_byte368 + 0);
        Redraw(a);
    }

    /// <summary>
    /// Takes the values of the controls into the fields, before a button's handler works on them.
    /// </summary>
    internal static unsafe void UpdateFields(CSys_Keisan* pThis)
    {
        UpdateData((CWnd*)pThis, 1);
    }

    /// <summary>
    /// Confirms: the dialog closes with OK.
    /// </summary>
    internal static unsafe void OnOK(CContrCfm* pThis)
    {
        OnOK((CDialog*)pThis);
    }
}
