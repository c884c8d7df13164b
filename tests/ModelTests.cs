/*
 * Builds the document's model objects in raw memory and checks them through their member
 * functions: survey points and their line links, line and block attributes, calculation values,
 * contour parameters and groups, triangle indices, the digital map's flags, point and polyline
 * lists, and the tablet's data. Objects come from NewObject or malloc, and string members are
 * constructed by hand at their offsets. Fields without accessors are read or written through Slot
 * and Field by byte offset, and pointers are kept in int slots as the layouts expect.
 */
using System;
using Xunit;

public unsafe class ModelTests
{
    /// <summary>
    /// Each call opens a new main frame and returns its document, so every fact works on a fresh
    /// one.
    /// </summary>
    internal static CHRB_WINDoc* Document() => Module1.GetDocument(Module1.OpenMainFrame((CHRB_WINApp*)Module1.NewObject(sizeof(CHRB_WINApp))));

    internal static T* New<T>() where T : unmanaged => (T*)Module1.NewObject(sizeof(T));

    /// <summary>
    /// Slot and Field give the int or double at a byte offset from an object's start.
    /// </summary>
    internal static int* Slot(void* o, int offset) => (int*)((nint)o + offset);

    internal static double* Field(void* o, int offset) => (double*)((nint)o + offset);

    [Fact]
    public void ModelBuiltThroughItsMembersAnswersAsTheJobSays()
    {
        CHRB_WINDoc* doc = Document();

        // A survey point and its line links; a copy takes the links and shares the name.
        CSokutenZokusei* pt = New<CSokutenZokusei>(), copy = New<CSokutenZokusei>();
        // The name member at offset 24 is constructed in both objects before Assign or Copy
        // touches it.
        Module1.Construct((ATL.CStringT*)Slot(pt, 24));
        Module1.Construct((ATL.CStringT*)Slot(copy, 24));
        Module1.Assign((ATL.CStringT*)Slot(pt, 24), Module1.NewAnsiString("P7"));
        Module1.ClearLines(pt);
        Module1.SetPosition(pt, 1.5, 2.5);
        Module1.AddLine(pt, 11);
        Module1.AddLine(pt, 12);
        Module1.Copy(copy, pt);
        // Clearing the original after Copy leaves the copy its two lines, so the copy holds its
        // own list; GetLine past the count gives -1.
        Module1.ClearLines(pt);
        Assert.Equal(new[] { 2, 11, 12, -1 },
            new[] { Module1.GetLineCount(copy), Module1.GetLine(copy, 0), Module1.GetLine(copy, 1), Module1.GetLine(copy, 2) });
        Assert.Equal(new[] { 0, -1 }, new[] { Module1.GetLineCount(pt), Module1.GetLine(pt, 1) });
        // The double at 16 holds the y given to SetPosition, and the name slots hold the same
        // value.
        Assert.Equal(2.5, *Field(copy, 16));
        Assert.Equal(*Slot(pt, 24), *Slot(copy, 24));

        // A line's attributes (made by new[] CLineZokusei[2]) answer what was set, and Destruct frees them.
        int* block = (int*)Module1.malloc(4 + 2 * 112u);
        *block = 2;
        // A 4-byte count of 2 is followed by two zeroed 112-byte elements, the layout Destruct
        // walks for an array of CLineZokusei.
        CLineZokusei* a = (CLineZokusei*)Module1.memset(block + 1, 0, 2 * 112u);
        Module1.SetPointNo1(a, 5); Module1.SetPointNo2(a, 6); Module1.SetPointNo3(a, 7); Module1.SetLs(a, 8);
        Module1.SetTbl(a, 9); Module1.SetRf(a, 1.5); Module1.SetKt(a, 2.5); Module1.SetFlag(a, 10);
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 1.5, 2.5, 10 },
            new[] { Module1.GetPointNo1(a), Module1.GetPointNo2(a), Module1.GetPointNo3(a), Module1.GetLs(a), Module1.GetTbl(a), Module1.GetRf(a), Module1.GetKt(a), Module1.GetFlag(a) });
        CLine* line = New<CLine>();
        *Slot(line, 4) = 2;
        *Slot(line, 8) = (int)a;
        // The CLine holds the count 2 at 4 and the array at 8; the block is shown freed when a
        // malloc of the same size hands the same address back.
        Module1.Destruct(line);
        Assert.Equal((nint)block, (nint)Module1.malloc(4 + 2 * 112u));

        // A block's attribute copy (Copy) takes its fields and shares the name.
        CBlockZokusei* bz = New<CBlockZokusei>(), bc = New<CBlockZokusei>();
        Module1.Construct((ATL.CStringT*)Slot(bz, 20));
        Module1.Construct((ATL.CStringT*)Slot(bc, 20));
        Module1.Assign((ATL.CStringT*)Slot(bz, 20), Module1.NewAnsiString("B1"));
        Module1.SetPosition3(bz, 5, 6); Module1.SetFlag(bz, 1); Module1.SetNS_no(bz, 2); Module1.SetDepth(bz, 3.5);
        Module1.Copy(bc, bz);
        // After Copy, the double at 88 holds 6, the second SetPosition3 value.
        Assert.Equal(new[] { 6, 1, 2, 3.5 }, new[] { *Field(bc, 88), Module1.GetFlag(bc), Module1.GetNS_no(bc), Module1.GetDepth(bc) });
        Assert.Equal(*Slot(bz, 20), *Slot(bc, 20));

        // Calculation values: x 125, left 100, pitch 5 is grid index 50; CalcScaledValue scales the value.
        Module1.SetPitch(&doc->MapIPrm, 5);
        CCalValue* v = New<CCalValue>();
        Module1.SetPosition(v, 125, 230);
        Module1.SetValue(v, 4);
        Module1.CalcGridColumn(v, 100, Module1.GetPitch(&doc->MapIPrm));
        Module1.CalcGridRow(v, 200, Module1.GetPitch(&doc->MapIPrm));
        Module1.CalcScaledValue(v, 0.5);
        // The offsets 125 − 100 = 25 and 230 − 200 = 30 come out as 50 and 60, each ten times the
        // offset over the pitch of 5; CalcScaledValue puts 4 × 0.5 = 2 in value slot 1.
        Assert.Equal(new[] { 50, 60 }, new[] { Module1.GetGridColumn(v), Module1.GetGridRow(v) });
        Assert.Equal(2, Module1.GetValue(v, 1));

        // Contour parameters: fgc 7.35, fgd 2; a set past 1 is set 1's buffer.
        CContPara* cp = New<CContPara>();
        Module1.fgc(cp, 3, 4);
        Module1.fgd(cp, 36, 90);
        Assert.Equal(7.35, Module1.fft(cp), 2);
        Assert.Equal(2, Module1.ffu(cp));
        // Only set 1 has an element count, and AllocBuffer and FreeBuffer called with 5 act on its
        // buffer, while set 0 stays null.
        Module1.SetElsecnt(cp, 1, 3);
        Module1.AllocBuffer(cp, 5);
        Assert.True(Module1.GetBuffer(cp, 1) != null && Module1.GetBuffer(cp, 0) == null);
        Module1.FreeBuffer(cp, 5);
        Assert.True(Module1.GetBuffer(cp, 1) == null);

        // A contour group of two polylines.
        CContGroup* g = (CContGroup*)((nint)doc + 2000);
        Module1.SetCount(g, 2);
        Module1.fhq(g, 2);
        Module1.AllocPolyLines(g);
        Module1.SetPointCount(g, 1, 3);
        Module1.AllocatePoints(g, 1);
        Module1.SetHeight(g, 1, 11.5);
        Assert.Equal(3, Module1.GetPointCount(g, 1));
        Assert.Equal(11.5, Module1.GetHeight(g, 1));
        // The polyline array sits at 56 in the group, 24 bytes per polyline, with each polyline's
        // point buffer at 16, which FreePoints zeroes.
        Assert.NotEqual(0, *Slot((void*)(*Slot(g, 56) + 24), 16));
        Module1.FreePoints(g, 1);
        Assert.Equal(0, *Slot((void*)(*Slot(g, 56) + 24), 16));

        // A triangle line's grid indices: 25 and 47 from 0 by 10 give cells 20 and 40, middle 30.
        CTriLineZokusei* t = New<CTriLineZokusei>();
        // With origin 0 and pitch 10, 25 and 47 fall to cells 20 and 40, and the index kept is
        // their middle, 30, on both axes.
        Module1.SetIndexX(t, 25, 47, 0, 10);
        Module1.SetIndexY(t, 25, 47, 0, 10);
        Assert.Equal(new[] { 30, 30 }, new[] { Module1.GetIndexX(t), Module1.GetIndexY(t) });

        // The digital map: 4 columns, 3 rows, pitch 10; ConfirmPendingFlags makes the 2 flags 1, ClearPendingFlags makes them 0.
        CDigitalMap* map = &doc->digimap;
        Module1.SetColumnCount(map, 4);
        Module1.SetRowCount(map, 3);
        Module1.SetCount(map, 12);
        *Slot(map, 32) = (int)Module1.NewObject(12 * 4);
        // The 12-int flags array is attached by hand at 32. An entry is row × 4 columns + column,
        // each coordinate over the pitch rounded with the cut just below the half: 2.498 gives 2,
        // 2.4991 gives 3 and 1.5 gives 2, while 45 gives a column past 3 and so -1.
        Assert.Equal(new[] { 2, 2 * 4 + 3, -1 },
            new[] { Module1.GetEntryIndex(map, 24.98, 0, 10), Module1.GetEntryIndex(map, 24.991, 15, 10), Module1.GetEntryIndex(map, 45, 0, 10) });
        Module1.SetFlag(map, 0, 2); Module1.SetFlag(map, 5, 2); Module1.SetFlag(map, 6, 3);
        // ConfirmPendingFlags turns each 2 into 1 and leaves the 3, and the 2 set afterwards is
        // dropped to 0 by ClearPendingFlags.
        Module1.ConfirmPendingFlags(map);
        Module1.SetFlag(map, 11, 2);
        Module1.ClearPendingFlags(map);
        Assert.Equal(new[] { 1, 1, 3, 0 },
            new[] { Module1.GetFlag(map, 0), Module1.GetFlag(map, 5), Module1.GetFlag(map, 6), Module1.GetFlag(map, 11) });

        // A CPolyLine of three points, walked both ways; the CAveArea's list of polylines walked.
        CPolyLine* pl = New<CPolyLine>();
        CPointD p = default;
        for (int i = 0; i < 3; i++)
        {
            p.x = i;
            // AddPoint copies the point: p is reused, yet the list still walks 0, 1, 2.
            Module1.AddPoint(pl, &p);
        }
        CPointDList* points = (CPointDList*)((nint)pl + 4);
        __POSITION* pos = Module1.GetHeadPosition(pl), back = Module1.GetTailPosition(pl);
        double[] walked = new double[6];
        for (int i = 0; i < 3; i++)
        {
            walked[i] = Module1.GetNext(points, &pos)->x;
            // GetNext and GetPrev return the current element and move the position, which becomes
            // null past the end.
            walked[3 + i] = Module1.GetPrev(points, &back)->x;
        }
        Assert.Equal(new double[] { 0, 1, 2, 2, 1, 0 }, walked);
        Assert.True(pos == null && back == null);
        Assert.Equal(new double[] { 3, 0, 2, 1 },
            new[] { Module1.GetCount(pl), Module1.GetHead(points)->x, Module1.GetTail(points)->x, Module1.GetAt(points, Module1.FindIndex(points, 1))->x });
        // FindIndex returns null for an index outside 0..2.
        Assert.True(Module1.FindIndex(points, 3) == null && Module1.FindIndex(points, -1) == null);
        CPolyLine* pl2 = New<CPolyLine>();
        // AddPolyLine appends, so the area walks pl and then pl2.
        Module1.AddPolyLine(&doc->averkid, pl);
        Module1.AddPolyLine(&doc->averkid, pl2);
        pos = Module1.GetHeadPosition(&doc->averkid);
        Assert.True(Module1.GetNext(&doc->averkid, &pos) == pl && Module1.GetNext(&doc->averkid, &pos) == pl2 && pos == null);
        Assert.Equal(2, Module1.GetPolyLineCount(&doc->averkid));

        // The tablet gives back its two points, its double and its int.
        CTablet* tablet = New<CTablet>();
        *Field(tablet, 16) = 4; *Field(tablet, 32) = 5; *Field(tablet, 48) = 0.25; *Slot(tablet, 56) = 3;
        CPointD c1, c2;
        double d;
        int n;
        // The four raw writes land in c1.y, c2.x, d and n, which GetData hands back while
        // returning true.
        Assert.True(Module1.GetData(tablet, &c1, &c2, &d, &n));
        Assert.Equal(new[] { 4, 5, 0.25, 3 }, new[] { c1.y, c2.x, d, n });
    }

    [Fact]
    public void EmptyListsRefuseHeadTailAndWalk()
    {
        CPolyLine* pl = New<CPolyLine>();
        CPointDList* points = (CPointDList*)((nint)pl + 4);
        // On an empty point list, GetHead and GetTail throw CInvalidArgException, and so does
        // GetNext from the null head position of an empty area.
        Assert.Throws<CInvalidArgException>(() => Module1.GetHead(points));
        Assert.Throws<CInvalidArgException>(() => Module1.GetTail(points));
        CAveArea* area = &Document()->averkid;
        Assert.Equal(0, Module1.GetPolyLineCount(area));
        Assert.Throws<CInvalidArgException>(() =>
        {
            __POSITION* pos = Module1.GetHeadPosition(area);
            Module1.GetNext(area, &pos);
        });
    }

    [Fact]
    public void ContourGroupSettersKeepToTheCountAt28AndReadersToTheCountAt24()
    {
        CContGroup* g = (CContGroup*)((nint)Document() + 2064);
        int buffer = (int)Module1.NewObject(3 * 24);
        *Slot(g, 56) = buffer;
        // The group at 2064 gets a buffer of three 24-byte polylines at 56; with SetCount 1 and
        // fhq 2, the setters and AllocatePoints reach index 1 but not 2.
        Module1.SetCount(g, 1);
        Module1.fhq(g, 2);
        for (int i = 1; i < 3; i++)
        {
            Module1.SetPointCount(g, i, 5);
            Module1.SetHeight(g, i, 9);
            Module1.AllocatePoints(g, i);
        }
        CContPolyLine* second = (CContPolyLine*)(buffer + 24), third = (CContPolyLine*)(buffer + 48);
        Assert.Equal(new double[] { 5, 9, 0, 0 },
            new[] { Module1.GetCount(second), Module1.GetZ(second), Module1.GetPointCount(g, 1), Module1.GetHeight(g, 1) });
        // GetPointCount, GetHeight and FreePoints stop at index 0, so they read 0 for index 1 and
        // leave its points in place.
        Module1.FreePoints(g, 1);
        Assert.NotEqual(0, *Slot(second, 16));
        Assert.Equal(new double[] { 0, 0, 0 }, new[] { Module1.GetCount(third), Module1.GetZ(third), *Slot(third, 16) });
    }
}
