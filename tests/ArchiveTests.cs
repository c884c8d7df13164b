/*
 * Stores model objects into a CArchive over a MemoryStream and loads them back from a copy of its
 * bytes, comparing fields read at fixed byte offsets. Helpers from ModelTests make documents and
 * objects; Group fills a document's contour group with known values and Fields flattens one for
 * comparison. Loading must follow the store order call for call, since the archive is read in
 * sequence. Other tests write a class tag by hand before an object so ReadObject can rebuild it,
 * or cut a stream short to see end of file raised.
 */
using System;
using System.IO;
using Xunit;
using static ModelTests;

public unsafe class ArchiveTests
{
    /// <summary>
    /// Mode 0 stores and mode 1 loads, as each test pairs them.
    /// </summary>
    static CArchive* Open(Stream stream, int mode) => Module1.ArchiveOpen(New<CArchive>(), stream, mode);

    /// <summary>
    /// The word at 56 of the group gives the polyline array, 24 bytes an entry; the word at 16 of
    /// an entry gives its points, 48 bytes a point. Point(g, 1, 2) is entry 1's points plus 96.
    /// </summary>
    static CContPoint* Point(CContGroup* g, int i, int j) => (CContPoint*)(*Slot((void*)(*Slot(g, 56) + i * 24), 16) + j * 48);

    // The document's first contour group: two polylines at heights 10 and 11 of three points each.
    static CContGroup* Group(CHRB_WINDoc* doc)
    {
        // The first contour group sits at offset 2000 of the document; loads go into the one at
        // 2064, so the two can be compared.
        CContGroup* g = (CContGroup*)((nint)doc + 2000);
        // Counts and the fhq and fhr values are set before AllocPolyLines, and each point count
        // before AllocatePoints.
        Module1.SetCount(g, 2);
        Module1.fhq(g, 2);
        Module1.fhr(g, 7);
        Module1.AllocPolyLines(g);
        for (int i = 0; i < 2; i++)
        {
            Module1.SetPointCount(g, i, 3);
            Module1.AllocatePoints(g, i);
            Module1.SetHeight(g, i, 10 + i);
            // Each point gets values from i and j, so point (1, 2) holds 1.5, 1.75, 12 and 3, and
            // no two points are alike.
            for (int j = 0; j < 3; j++)
            {
                *Field(Point(g, i, j), 16) = i + 0.5;
                *Field(Point(g, i, j), 24) = j - 0.25;
                *Slot(Point(g, i, j), 32) = 10 * i + j;
                *Slot(Point(g, i, j), 40) = j + 1;
            }
        }
        return g;
    }

    static double[] Fields(CContGroup* g)
    {
        // 3 group words, then count and height for 2 polylines, then 4 values for each of 6
        // points: 3 + 4 + 24 = 31.
        double[] f = new double[3 + 2 * 2 + 2 * 3 * 4];
        int n = 0;
        f[n++] = *Slot(g, 24); f[n++] = *Slot(g, 28); f[n++] = *Slot(g, 32);
        for (int i = 0; i < 2; i++)
        {
            f[n++] = Module1.GetPointCount(g, i);
            f[n++] = Module1.GetHeight(g, i);
            for (int j = 0; j < 3; j++)
            {
                f[n++] = *Field(Point(g, i, j), 16);
                f[n++] = *Field(Point(g, i, j), 24);
                f[n++] = *Slot(Point(g, i, j), 32);
                f[n++] = *Slot(Point(g, i, j), 40);
            }
        }
        return f;
    }

    [Fact]
    public void EachSerializeStoresThenLoadsTheSameFields()
    {
        CHRB_WINDoc* doc = Document();
        MemoryStream stored = new MemoryStream();
        CArchive* ar = Open(stored, 0);
        CPointD* pd = New<CPointD>();
        pd->x = 1.25;
        pd->y = -2.5;
        Module1.Serialize(pd, ar, 1);
        CCalValue* v = New<CCalValue>();
        Module1.SetPosition(v, 3, 4);
        Module1.SetValue(v, 5);
        Module1.Serialize(v, ar, 1);
        CContGroup* g = Group(doc);
        Module1.Serialize(g, ar, 1);
        CAveArea* area = &doc->averkid;
        // With 25 values and the word at 40 set to 10, the CAveArea's Serialize adds no bytes, as
        // the length check shows.
        Module1.SetValueCount(area, 25);
        *Slot(area, 40) = 10;
        long length = stored.Length;
        Module1.Serialize(area, ar, 1);
        Assert.Equal(length, stored.Length);
        // Two CPointD side by side, 24 bytes each, written by SerializeElements as one run.
        CPointD* pair = (CPointD*)Module1.NewObject(2 * 24);
        pair[0].x = 7;
        pair[1].y = 8;
        Module1.SerializeElements(ar, pair, 2);
        ATL.CStringT text;
        Module1.Construct(&text);
        Module1.Assign(&text, Module1.NewAnsiString("abc"));
        Module1.WriteCString(ar, &text);
        Module1.ArchiveClose(ar);

        ar = Open(new MemoryStream(stored.ToArray()), 1);
        CPointD* pd2 = New<CPointD>();
        Module1.Serialize(pd2, ar, 1);
        CCalValue* v2 = New<CCalValue>();
        Module1.Serialize(v2, ar, 1);
        // Loaded into the document's second group so the first stays as stored for the comparison.
        CContGroup* g2 = (CContGroup*)((nint)doc + 2064);
        Module1.Serialize(g2, ar, 1);
        // Nothing was stored for the area, so this reads no bytes and the pair that follows is
        // found in place.
        Module1.Serialize(area, ar, 1);
        CPointD* pair2 = (CPointD*)Module1.NewObject(2 * 24);
        Module1.SerializeElements(ar, pair2, 2);
        byte* chars = stackalloc byte[5];
        // Only four bytes remain, the length 3 and abc, so Read asks for 5 and gets 4.
        Assert.Equal(4u, Module1.Read(ar, chars, 5));
        Assert.Equal(new double[] { 1.25, -2.5, 3, 4, 5, 7, 8 },
            new[] { pd2->x, pd2->y, *Field(v2, 16), *Field(v2, 24), Module1.GetValue(v2, 0), pair2[0].x, pair2[1].y });
        Assert.Equal(Fields(g), Fields(g2));
        Assert.Equal(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }, new[] { chars[0], chars[1], chars[2], chars[3] });
        // The CAveArea keeps its count and step, and makes room for 30 values not yet on the grid.
        CCalValue* last = (CCalValue*)(*Slot(area, 44) + 29 * 56);
        Assert.Equal(new double[] { 25, 30, -1, -1, 0 },
            new[] { Module1.GetValueCount(area), Module1.GetCapacity(area), Module1.GetGridColumn(last), Module1.GetGridRow(last), Module1.GetValue(last, 0) });
    }

    // Each class: its runtime class, its own Serialize (the base one where it has none), and its ReadObject.
    static readonly (Func<IntPtr> cls, Action<IntPtr, IntPtr> store, Func<IntPtr, IntPtr> read)[] Classes =
    {
        (() => (IntPtr)Module1.classCPointD(), (o, a) => Module1.Serialize((CPointD*)o, (CArchive*)a, 1), a => { CPointD* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCHrb_Inf(), (o, a) => Module1.Serialize((CObject*)o, (CArchive*)a), a => { CHrb_Inf* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCCalArea(), (o, a) => Module1.Serialize((CObject*)o, (CArchive*)a), a => { CCalArea* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCCalValue(), (o, a) => Module1.Serialize((CCalValue*)o, (CArchive*)a, 1), a => { CCalValue* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCAveArea(), (o, a) => Module1.Serialize((CAveArea*)o, (CArchive*)a, 1), a => { CAveArea* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCDigitalMap(), (o, a) => Module1.Serialize((CObject*)o, (CArchive*)a), a => { CDigitalMap* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCContPoint(), (o, a) => Module1.Serialize((CContPoint*)o, (CArchive*)a, 1), a => { CContPoint* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCContPolyLine(), (o, a) => Module1.Serialize((CContPolyLine*)o, (CArchive*)a, 1), a => { CContPolyLine* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCContGroup(), (o, a) => Module1.Serialize((CContGroup*)o, (CArchive*)a, 1), a => { CContGroup* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCContPara(), (o, a) => Module1.Serialize((CObject*)o, (CArchive*)a), a => { CContPara* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCTriLineZokusei(), (o, a) => Module1.Serialize((CTriLineZokusei*)o, (CArchive*)a, 1), a => { CTriLineZokusei* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
        (() => (IntPtr)Module1.classCTriLine(), (o, a) => Module1.Serialize((CTriLine*)o, (CArchive*)a, 1), a => { CTriLine* p; Module1.ReadObject((CArchive*)a, &p); return (IntPtr)p; }),
    };

    [Fact]
    public void ReadObjectRebuildsAnObjectOfEachStoredClass()
    {
        foreach (var c in Classes)
        {
            CRuntimeClass* cls = (CRuntimeClass*)c.cls();
            string name = Module1.AnsiString((sbyte*)cls->m_lpszClassName);
            MemoryStream stored = new MemoryStream();
            CArchive* ar = Open(stored, 0);
            // By hand: the new-class tag 0xFFFF, schema 1 and the name length, then the name, as
            // ReadObject expects ahead of the object.
            ushort* tag = stackalloc ushort[] { 0xFFFF, 1, (ushort)name.Length };
            Module1.Write(ar, tag, 6);
            Module1.Write(ar, Module1.NewAnsiString(name), (uint)name.Length);
            IntPtr obj = (IntPtr)Module1.NewObject(cls->m_nObjectSize);
            // The other classes are stored straight from NewObject memory.
            if (name == "CAveArea") Module1.Construct((CAveArea*)obj);
            c.store(obj, (IntPtr)ar);
            Module1.ArchiveClose(ar);

            MemoryStream load = new MemoryStream(stored.ToArray());
            IntPtr back = c.read((IntPtr)Open(load, 1));
            // An object of its own, loaded through all that was stored.
            Assert.True(back != IntPtr.Zero && back != obj, name);
            // The position at the stream's end shows ReadObject took the tag, the name and every
            // byte Serialize stored.
            Assert.Equal(load.Length, load.Position);
        }
    }

    [Fact]
    public void ReadObjectRebuildsAStoredTriangleLine()
    {
        MemoryStream stored = new MemoryStream();
        CArchive* ar = Open(stored, 0);
        CTriLine* line = New<CTriLine>();
        Module1.SetCount(line, 2);
        Module1.AllocElements(line);
        CTriLineZokusei* e = Module1.GetData(line);
        // Element 1 also gets IndexX 5, which comes back as 0: store and load carry start and end
        // but not IndexX.
        Module1.SetStart(e, 1); Module1.SetEnd(e, 2); Module1.SetStart(e + 1, 3); Module1.SetEnd(e + 1, 4); Module1.SetIndexX(e + 1, 5);
        ushort* tag = stackalloc ushort[] { 0xFFFF, 1, 8 };
        Module1.Write(ar, tag, 6);
        Module1.Write(ar, Module1.NewAnsiString("CTriLine"), 8);
        Module1.Serialize(line, ar, 1);
        Module1.ArchiveClose(ar);

        ar = Open(new MemoryStream(stored.ToArray()), 1);
        CTriLine* back;
        Module1.ReadObject(ar, &back);
        e = Module1.GetData(back);
        // The loaded line and its elements are new memory, not the stored ones.
        Assert.True(back != line && e != Module1.GetData(line));
        Assert.Equal(new[] { 2, 1, 2, 3, 4, 0 },
            new[] { Module1.GetCount(back), Module1.GetStart(e), Module1.GetEnd(e), Module1.GetStart(e + 1), Module1.GetEnd(e + 1), Module1.GetIndexX(e + 1) });
    }

    [Fact]
    public void AShortReadRaisesEndOfFileAndMissingPointsAreRefused()
    {
        CHRB_WINDoc* doc = Document();
        MemoryStream stored = new MemoryStream();
        CArchive* ar = Open(stored, 0);
        Module1.Serialize(Group(doc), ar, 1);
        Module1.ArchiveClose(ar);
        byte[] bytes = stored.ToArray();
        // Cutting the last 4 bytes makes the group's load run past the end.
        ar = Open(new MemoryStream(bytes, 0, bytes.Length - 4), 1);
        CArchive* load = ar;
        CArchiveException error = Assert.Throws<CArchiveException>(() => Module1.Serialize((CContGroup*)((nint)doc + 2064), load, 1));
        // Cause 3 is end of file.
        Assert.Equal(3, error.m_cause);
        // A null element pointer with a count of 1 is refused rather than read into.
        Assert.Throws<CInvalidArgException>(() => Module1.SerializeElements(load, null, 1));
    }
}
