/*
 * Draws onto off-screen 100 by 100 bitmaps through a view whose scale and client height are set
 * directly, then samples pixels. The samples check where arcs, an ellipse, an arrow, a single
 * pixel and coloured mesh values land. Map y grows upward, so a map point (x, y) falls near pixel
 * (x, 100 - y). Other tests cover the colour for heights outside the grades, the scale below which
 * the digital map is skipped, and freeing the drawing records when printing ends.
 */
using Xunit;

public unsafe class DrawingTests
{
    const uint White = 0xFFFFFF, Blue = 0xFF0000;

    // A view behind the check, drawing map units 1:1 into a client area 100 pixels high.
    internal static CHRB_WINView* View()
    {
        CHRB_WINView* view = Module1.OpenMainFrame((CHRB_WINApp*)Module1.NewObject(sizeof(CHRB_WINApp)));
        *(double*)((nint)view + 80688) = 1.0;
        *(double*)((nint)view + 80696) = 1.0;
        *(int*)((nint)view + 80680) = 100;
        // Heights 0..4 for set 0 give the grades 0, 1, 2, 3, 4.
        Module1.SetMaxHeight(&Module1.GetDocument(view)->digimap, 0, 4.0);
        return view;
    }

    // A memory DC holding a white 100 by 100 bitmap.
    internal static CDC* Canvas()
    {
        CDC* dc = (CDC*)Module1.NewObject(sizeof(CDC));
        CBitmap* bitmap = (CBitmap*)Module1.NewObject(sizeof(CBitmap));
        Module1.CreateCompatibleDC(dc, null);
        Module1.CreateCompatibleBitmap(bitmap, dc, 100, 100);
        Module1.SelectObject(dc, bitmap);
        Module1.PatBlt(dc, 0, 0, 100, 100, 0xFF0062u);
        return dc;
    }

    /// <summary>
    /// Appends one value at (x, y) to the averaging area. The first call allocates room for four
    /// 56-byte records at offset 44, so at most four calls fit per document. Each call fills record
    /// n and raises the count.
    /// </summary>
    static void Mesh(CHRB_WINDoc* doc, double x, double y, double value)
    {
        CAveArea* area = &doc->averkid;
        int n = Module1.GetValueCount(area);
        if (n == 0) *(int*)((nint)area + 44) = (int)Module1.NewObject(4 * 56);
        CCalValue* e = (CCalValue*)(*(int*)((nint)area + 44) + n * 56);
        Module1.SetPosition(e, x, y);
        Module1.SetValue(e, value);
        Module1.SetValueCount(area, n + 1);
    }

    internal static void Draw(CHRB_WINView* view, CDC* screen)
    {
        // Everything is drawn on a separate canvas and copied to screen at the end, so the caller
        // samples only the finished image.
        CDC* dc = Canvas();
        CPen pen;
        CFont font;
        // A one-pixel blue pen and a 12-high font are selected first, so the lines and text below
        // use them.
        Module1.CreatePenObject(&pen, 0, 1, Blue);
        Module1.CreateFontObject(&font, 12, 0, 0, 0, 400, 0, 0, 0, 0, 0, 0, 0, 0, Module1.NewAnsiString("Sans"));
        Module1.SelectObject(dc, (CGdiObject*)&pen);
        Module1.SelectObject(dc, (CGdiObject*)&font);
        // From (30.5, 20.5) to (20.5, 30.5) about centre (20.5, 20.5): a radius-10 arc.
        Module1.PlotArc(view, 30.5, 20.5, 20.5, 20.5, 20.5, 30.5, 1, dc);
        Module1.PlotEllipseArc(view, 60.5, 20.5, 8.0, 2.0, 90.0, 0.0, 360.0, 3, dc);
        Module1.PlotArrow(view, 10.5, 50.5, 40.5, 50.5, 6.0, 6.0, 10, dc);
        Module1.PlotPixel(view, 5.5, 5.5, dc);
        Mesh(Module1.GetDocument(view), 70.5, 40.5, 3.5);
        Mesh(Module1.GetDocument(view), 70.5, 30.5, 0.5);
        // The grades 0..4 set in View decide each mesh value's colour.
        Module1.DrawAveArea(view, dc, 0);
        Module1.BitBlt(screen, 0, 0, 100, 100, dc, 0, 0, 0xCC0020u);
    }

    [Fact]
    public void ArcEllipseArrowPixelAndMeshLandOnTheirPixels()
    {
        CDC* screen = Canvas();
        Draw(View(), screen);
        int hdc = screen->m_hDC;
        // The quarter from 0 to 90 degrees about (20.5, 20.5), radius 10, and not the rest.
        Assert.Equal(Blue, Module1.GetPixel(hdc, 27, 72));
        Assert.Equal(White, Module1.GetPixel(hdc, 12, 87));
        // The ellipse 8 by 2, turned upright about its own centre (60.5, 20.5).
        Assert.Equal(Blue, Module1.GetPixel(hdc, 60, 71));
        Assert.Equal(White, Module1.GetPixel(hdc, 68, 79));
        // Shaft and head at B, none at A (ic 10).
        Assert.Equal(Blue, Module1.GetPixel(hdc, 25, 49));
        Assert.Equal(Blue, Module1.GetPixel(hdc, 34, 52));
        Assert.Equal(Blue, Module1.GetPixel(hdc, 34, 46));
        Assert.Equal(White, Module1.GetPixel(hdc, 16, 52));
        // The pixel plotted at (5.5, 5.5) maps to (5, 94) and is black, not the pen colour.
        Assert.Equal(0u, Module1.GetPixel(hdc, 5, 94));
        // 3.5 on grades 0..4 is 0x80FF, 0.5 is 0xFF7F00, in 4 by 4 dots, each value written beside.
        Assert.Equal(0x80FFu, Module1.GetPixel(hdc, 73, 62));
        Assert.Equal(0xFF7F00u, Module1.GetPixel(hdc, 70, 69));
        bool written = false;
        for (int x = 75; x < 100; x++)
            for (int y = 59; y < 72; y++)
                written |= Module1.GetPixel(hdc, x, y) != White;
        Assert.True(written);
    }

    [Fact]
    public void OutsideTheGradesIsBlackOrWhiteBySw()
    {
        double* hgrd = stackalloc double[] { 0, 1, 2, 3, 4 };
        // Below the first grade or above the last, sw 0 gives black and sw 1 gives white. A null
        // view is accepted here.
        Assert.Equal(0u, Module1.GetHeightColor(null, -0.5, hgrd, 0));
        Assert.Equal(0u, Module1.GetHeightColor(null, 4.5, hgrd, 0));
        Assert.Equal(0xFFFFFFu, Module1.GetHeightColor(null, -0.5, hgrd, 1));
        Assert.Equal(0xFFFFFFu, Module1.GetHeightColor(null, 4.5, hgrd, 1));
    }

    [Fact]
    public void DigitalMapIsSkippedWhileItsMeshIsUnderFivePixels()
    {
        CHRB_WINView* view = View();
        CHRB_WINDoc* doc = Module1.GetDocument(view);
        CDigitalMap* map = &doc->digimap;
        // A 1 by 1 map whose only cell, at (50.5, 50.5), holds 3.5 in the block at offset 24.
        Module1.SetCount(map, 1);
        Module1.SetColumnCount(map, 1);
        Module1.SetRowCount(map, 1);
        Module1.SetMinX(map, 50.5);
        Module1.SetMinY(map, 50.5);
        *(int*)((nint)map + 24) = (int)Module1.NewObject(8);
        *(double*)*(int*)((nint)map + 24) = 3.5;
        Module1.SetPitch(&doc->MapIPrm, 1.0);
        CDC* dc = Canvas();
        // With pitch 1, a cell spans scale pixels. At 4.99, below five, nothing is drawn. At 5.0
        // the cell is drawn in the colour 3.5 gets on the mesh.
        Module1.SetScale(&view->Gamen, 4.99);
        Module1.DrawDigitalMap(view, dc, 0);
        Assert.Equal(0xFFFFFFu, Module1.GetPixel(dc->m_hDC, 50, 49));
        Module1.SetScale(&view->Gamen, 5.0);
        Module1.DrawDigitalMap(view, dc, 0);
        Assert.Equal(0x80FFu, Module1.GetPixel(dc->m_hDC, 50, 49));
    }

    [Fact]
    public void EndOfPrintingFreesTheDrawingRecords()
    {
        CHRB_WINView* view = View();
        uint size = 4 + 1000 * (uint)sizeof(CDline);
        int* block = (int*)Module1.@new(size);
        *block = 1000;
        Module1.Dline = (CDline*)(block + 1);
        // OnEndPrinting must free the whole block. Dline is then cleared, and a malloc of the same
        // size gets the same address back, showing the block was released.
        Module1.OnEndPrinting(view, Canvas(), null);
        Module1.Dline = null;
        void* again = Module1.malloc(size);
        Module1.free(again);
        Assert.Equal((nint)block, (nint)again);
    }
}
