/*
 * Exercises Module1's numeric helpers directly: wave and error-function values, the map-to-screen
 * transform on a view's CGamen, the view's own scaling, rounding, plane geometry on segments and
 * polygons, text placement, integer sorting and searching, and parsing text lines into numbers.
 * Each fact builds what it needs through Module1, either a fresh view from OpenMainFrame or raw
 * memory from NewObject. Where no setter is used, fields are written by byte offset. Geometry
 * calls report through out pointers and a status code, so both are checked, and pre-filled outputs
 * show when nothing is written.
 */
using System;
using Xunit;

// Wave maths, map and screen, plane geometry, and sort, search and read.
public unsafe class GeometryTests
{
    /// <summary>
    /// Each call builds a new application object and opens its own main frame, so every caller gets
    /// a separate view.
    /// </summary>
    static CHRB_WINView* View()
    {
        return Module1.OpenMainFrame((CHRB_WINApp*)Module1.NewObject(sizeof(CHRB_WINApp)));
    }

    // The closed square (0,0)-(10,10), counterclockwise in y-up axes or the other way round.
    static CPointD* Square(bool clockwise)
    {
        CPointD* p = (CPointD*)Module1.NewObject(5 * sizeof(CPointD));
        double[] x = { 0, 10, 10, 0 }, y = { 0, 0, 10, 10 };
        for (int i = 0; i <= 4; i++)
        {
            // There are five points and index 4 maps back to corner 0 in both orders, so the ring
            // is closed; the reversed order walks corners 0, 3, 2, 1, 0.
            int k = clockwise ? (4 - i) % 4 : i % 4;
            p[i].x = x[k];
            p[i].y = y[k];
        }
        return p;
    }

    [Fact]
    public void WaveLengthAndErrorFunction()
    {
        Assert.Equal(92.32, Module1.cal_hlen(10, 10), 2);
        Assert.Equal(56.15, Module1.cal_hlen(6, 100), 2);
        // 0.8427 is erf(1) to four places and erf(0) is exactly 0, so the error function is
        // checked at a known value and at its zero.
        Assert.Equal(0.8427, Module1.cal_erf(1), 4);
        Assert.Equal(0.0, Module1.cal_erf(0), 6);
    }

    [Fact]
    public void GamenMapsToTheScreenAndBackAndTheViewScales()
    {
        CHRB_WINView* view = View();
        CGamen* g = &view->Gamen;
        Module1.SetAngle(g, 30);
        Module1.SetScale(g, 2);
        Module1.SetMapOrigin(g, 10, 20);
        Module1.SetScreenOrigin(g, 100, 200);
        double angle, kx, ky, mx = 40, my = 50, x, y;
        int gx, gy;
        // The setters' values are read back through the getters, so the transform below is fed
        // what the CGamen actually holds.
        Module1.GetAngle(g, &angle);
        Module1.GetMapOrigin(g, &kx, &ky);
        Module1.GetScreenOrigin(g, &gx, &gy);
        // MapToScreen takes the cosine and sine already worked out from degrees, and mx, my carry
        // the map point in and the screen point out.
        Module1.MapToScreen(g, kx, ky, gx, gy, Math.Cos(angle * Math.PI / 180), Math.Sin(angle * Math.PI / 180), Module1.GetScale(g), &mx, &my);
        // (30,30) from the origin, turned 30 degrees clockwise, doubled, moved and flipped.
        Assert.Equal(181.96, mx, 2);
        // For x: 30·cos 30° + 30·sin 30° = 25.98 + 15 = 40.98, doubled to 81.96, plus the screen
        // origin 100 gives 181.96.
        Assert.Equal(29778.04, my, 2);
        // ScreenToMap takes whole pixels, so the rounded screen point comes back only to within a
        // tenth of (40, 50), hence one decimal in the checks.
        Module1.ScreenToMap(g, (int)Math.Round(mx), (int)Math.Round(my), &x, &y);
        Assert.Equal(40, x, 1);
        Assert.Equal(50, y, 1);

        // The point (11, 10) lies one unit from the origin (10, 10) along x and comes out 2 from
        // (100, 200) along y only, so the offset is turned onto the other axis and doubled.
        Module1.dcal_cvt(11, 10, 10, 10, 0, 1, 2, 100, 200, &x, &y);
        Assert.Equal(100, x, 9);
        Assert.Equal(198, y, 9);

        *(double*)((nint)view + 80688) = 2;
        *(double*)((nint)view + 80696) = 3;
        ((CRect*)((nint)view + 80668))->bottom = 480;
        // A length and an x of 10 both come out as 20 with 2 in the first double, and a y of 10
        // lands 30 above the bottom at 480.
        Assert.Equal(20, Module1.ToScreenLength(view, 10));
        Assert.Equal(20, Module1.ToScreenX(view, 10));
        Assert.Equal(450, Module1.ToScreenY(view, 10));

        // ymarume rounds to the given number of decimals, and a negative count rounds left of the
        // point, so 1234 at -1 becomes 1230.
        Assert.Equal(2.35, Module1.ymarume(2.345, 2));
        Assert.Equal(1230, Module1.ymarume(1234, -1));
        Assert.Equal(0, Module1.ymarume(0, 2));
    }

    [Fact]
    public void RoundingIsHalfAwayFromZeroEvenJustUnderTheHalf()
    {
        // Halves go away from zero on both signs: -2.345 goes to -2.35, not -2.34.
        Assert.Equal(-2.35, Module1.ymarume(-2.345, 2));
        // 1.005 is stored as 1.00499999..., so only the small extra term lifts it to the half.
        Assert.Equal(1.01, Module1.ymarume(1.005, 2));
    }

    [Fact]
    public void PlaneGeometryFigures()
    {
        double x, y, r;
        // A return of 0 means the foot from (3, 5) onto segment (0,0)-(10,0) lies on the segment,
        // here at (3, 0).
        Assert.Equal(0, Module1.dcal_asi(0, 0, 10, 0, 3, 5, &x, &y));
        Assert.Equal((3.0, 0.0), (x, y));
        // With sw 1, ycal_asi gives the same foot as dcal_asi when the foot is inside the segment.
        Assert.Equal(0, Module1.ycal_asi(0, 0, 10, 0, 4, 3, &x, &y, 1));
        Assert.Equal((4.0, 0.0), (x, y));
        // The segments (0,0)-(2,0) and (1,-1)-(1,1) cross at (1, 0) inside both, so both crossing
        // routines return 0.
        Assert.Equal(0, Module1.dcal_ktn(0, 0, 2, 0, 1, -1, 1, 1, &x, &y));
        Assert.Equal((1.0, 0.0), (x, y));
        Assert.Equal(0, Module1.dcal_ktn1(0, 0, 2, 0, 1, -1, 1, 1, &x, &y));
        Assert.Equal((1.0, 0.0), (x, y));
        // jcal_vrt stands a perpendicular of length 3 at end B, on the left of A→B in y-up axes,
        // giving (10, 3); jcal_hrz goes 3 past B along the line, giving (13, 0).
        Assert.Equal(0, Module1.jcal_vrt(0, 0, 10, 0, 3, &x, &y));
        Assert.Equal((10.0, 3.0), (x, y));
        Assert.Equal(0, Module1.jcal_hrz(0, 0, 10, 0, 3, &x, &y));
        Assert.Equal((13.0, 0.0), (x, y));
        // The angle from the second point to the third is measured one way round only, so swapping
        // them gives 2π − π/2 = 3π/2.
        Assert.Equal(Math.PI / 2, Module1.jcal_rad(0, 0, 0, 1, 1, 0), 12);
        Assert.Equal(3 * Math.PI / 2, Module1.jcal_rad(0, 0, 1, 0, 0, 1), 12);

        CPointD* square = Square(false);
        // For the inside point (5, 5), kchk_naigai answers false and ychk_naigai 0, each given the
        // winding its own Left_Right call found.
        Assert.False(Module1.kchk_naigai(5, 5, square, 4, Module1.kchk_Left_Right(square, 4)));
        Assert.Equal(0, Module1.ychk_naigai(5, 5, square, 4, Module1.ychk_Left_Right(square, 4)));

        // Text of 2 characters 2 high, centred on a segment 10 long: it starts 3 along.
        Module1.p_contdrw(0, 0, 10, 0, 0, 0, 2, 2, 0, &x, &y, &r);
        // Each character is as wide as it is high here, so 2 characters are 4 long and (10 − 4) /
        // 2 = 3; a segment along +x gives angle 0.
        Assert.Equal((3.0, 0.0, 0.0), (x, y, r));
        // 123.4 with 1 decimal is laid out as 6 characters.
        Module1.p_cntdrw(0, 0, 10, 0, 123.4, 1, 1, 1, 0, &x, &y, &r);
        // With characters 1 high: (10 − 6) / 2 = 2.
        Assert.Equal((2.0, 0.0, 0.0), (x, y, r));

        CRect rect = new CRect { left = 10, top = 5, right = 2, bottom = 8 };
        // NormalizeRect swaps left and right because 10 > 2, while top 5 and bottom 8 are already
        // in order and stay.
        Module1.NormalizeRect(&rect);
        Assert.Equal((2, 5, 10, 8), (rect.left, rect.top, rect.right, rect.bottom));
    }

    [Fact]
    public void ZeroLengthAndParallelLinesGiveMinusOneAndWriteNothing()
    {
        // Outputs start at -7 so the last check shows that no failing call wrote to them.
        double x = -7, y = -7;
        // A segment from (1,1) to itself has no direction, so no foot can be found.
        Assert.Equal(-1, Module1.dcal_asi(1, 1, 1, 1, 3, 5, &x, &y));
        Assert.Equal(-1, Module1.ycal_asi(1, 1, 1, 1, 3, 5, &x, &y, 1));
        // (0,0)-(2,0) and (0,1)-(2,1) are parallel, the dcal_ktn1 case pairs two parallel lines of
        // slope 1, and the next call has a zero-length first segment.
        Assert.Equal(-1, Module1.dcal_ktn(0, 0, 2, 0, 0, 1, 2, 1, &x, &y));
        Assert.Equal(-1, Module1.dcal_ktn1(0, 0, 2, 2, 1, 0, 3, 2, &x, &y));
        Assert.Equal(-1, Module1.dcal_ktn(0, 0, 0, 0, 1, -1, 1, 1, &x, &y));
        Assert.Equal(-1, Module1.jcal_vrt(2, 2, 2, 2, 3, &x, &y));
        Assert.Equal(-1, Module1.jcal_hrz(2, 2, 2, 2, 3, &x, &y));
        Assert.Equal((-7.0, -7.0), (x, y));
    }

    [Fact]
    public void FeetAndCrossingsOffTheSegmentsAreToldApart()
    {
        double x, y;
        // A return of 1 means the foot (15, 0) lies on the line beyond the segment, and it is
        // still written.
        Assert.Equal(1, Module1.dcal_asi(0, 0, 10, 0, 15, 3, &x, &y));
        Assert.Equal((15.0, 0.0), (x, y));
        // With sw 1 an outer foot gives how far out it lies in lengths of AB, on either side.
        Assert.Equal(1, Module1.ycal_asi(0, 0, 10, 0, 15, 3, &x, &y, 1));
        // 15 lies 5 past B and 5 / 10 = 0.5; -5 lies 5 before A, which also gives 0.5.
        Assert.Equal(0.5, x, 12);
        Assert.Equal(1, Module1.ycal_asi(0, 0, 10, 0, -5, 3, &x, &y, 1));
        Assert.Equal(0.5, x, 12);
        Assert.Equal(1, Module1.ycal_asi(0, 0, 10, 0, -5, 3, &x, &y, 0));
        // With sw 0 the foot itself is written instead.
        Assert.Equal(-5, x, 12);
        // The ends belong to the segment.
        Assert.Equal(0, Module1.dcal_asi(0, 0, 10, 0, 10, 3, &x, &y));

        // dcal_ktn returns 1 when the lines cross outside either segment: first beyond the first
        // segment at (3, 0), then outside the second, whose y span 1..2 misses y 0.
        Assert.Equal(1, Module1.dcal_ktn(0, 0, 2, 0, 3, -1, 3, 1, &x, &y));
        Assert.Equal((3.0, 0.0), (x, y));
        Assert.Equal(1, Module1.dcal_ktn(0, 0, 2, 0, 1, 1, 1, 2, &x, &y));
        // dcal_ktn1 tells which segment misses: 1 for the first only, 2 for the second only, 3 for
        // both, still writing the crossing.
        Assert.Equal(1, Module1.dcal_ktn1(0, 0, 2, 0, 3, -1, 3, 1, &x, &y));
        Assert.Equal(2, Module1.dcal_ktn1(0, 0, 2, 0, 1, -2, 1, -1, &x, &y));
        Assert.Equal((1.0, 0.0), (x, y));
        Assert.Equal(3, Module1.dcal_ktn1(0, 0, 2, 0, 3, 1, 3, 2, &x, &y));
        Assert.Equal((3.0, 0.0), (x, y));
    }

    [Fact]
    public void SquareStoredEitherWayGivesTheSameInsideOutsideAndEdgeAnswers()
    {
        // Both windings go through the same checks, so the answers below must not depend on the
        // order of the corners.
        foreach (bool clockwise in new[] { false, true })
        {
            CPointD* square = Square(clockwise);
            int k = Module1.kchk_Left_Right(square, 4), j = Module1.ychk_Left_Right(square, 4);
            // ychk flips y, so it sees the square wound the other way.
            Assert.Equal(clockwise ? 0 : 1, k);
            Assert.Equal(clockwise ? 1 : 0, j);
            // Both naigai routines report inside as false or 0 and outside as true or 1.
            Assert.False(Module1.kchk_naigai(5, 5, square, 4, k));
            Assert.True(Module1.kchk_naigai(15, 5, square, 4, k));
            Assert.Equal(0, Module1.ychk_naigai(5, 5, square, 4, j));
            Assert.Equal(1, Module1.ychk_naigai(15, 5, square, 4, j));
            // On an edge the edge counts a half turn one way or the other, so the answer is
            // whole: the bottom and top edges fall on opposite sides.
            Assert.True(Module1.kchk_naigai(5, 0, square, 4, k));
            Assert.False(Module1.kchk_naigai(5, 10, square, 4, k));
            // kchk puts the bottom edge outside and the top inside, ychk the opposite way,
            // whatever the winding.
            Assert.Equal(0, Module1.ychk_naigai(5, 0, square, 4, j));
            Assert.Equal(1, Module1.ychk_naigai(5, 10, square, 4, j));
        }
    }

    [Fact]
    public void TextIsPlacedInScreenOrMapAxesAndCountsItsCharacters()
    {
        double x, y, r;
        // Down the screen (y down) and up the map (y up), offset 1 to the left of the way.
        Module1.p_contdrw(0, 0, 0, 10, 0, 0, 2, 2, 1, &x, &y, &r);
        // Along +y the text is again 4 long and starts at y 3; p_contdrw turns -90 for y down
        // while p_cntdrw turns +90 for y up, so the offset lands at x +1 and -1, the left side in
        // each.
        Assert.Equal((1.0, 3.0, -90.0), (Math.Round(x, 9), Math.Round(y, 9), r));
        Module1.p_cntdrw(0, 0, 0, 10, 0, 0, 2, 2, 1, &x, &y, &r);
        Assert.Equal((-1.0, 3.0, 90.0), (Math.Round(x, 9), Math.Round(y, 9), r));
        // -5 with no decimals is laid out as 3 characters.
        Module1.p_cntdrw(0, 0, 10, 0, -5, 1, 0, 1, 0, &x, &y, &r);
        // 3 characters 1 high: (10 − 3) / 2 = 3.5.
        Assert.Equal(3.5, x, 9);
        // A point-sized segment keeps angle 0; text 2 long starts 1 before it.
        Module1.p_contdrw(5, 5, 5, 5, 0, 0, 2, 1, 0, &x, &y, &r);
        // 2 characters 1 high are 2 long, centred on x 5, so they run from 4 to 6.
        Assert.Equal((4.0, 5.0, 0.0), (Math.Round(x, 9), Math.Round(y, 9), r));
    }

    [Fact]
    public void SortSearchAndReadFigures()
    {
        int* ln = stackalloc int[] { 5, 3, 9, 1, 3 };
        // sort_deline sorts ascending in place and keeps repeats.
        Module1.sort_deline(ln, 5);
        Assert.Equal(new[] { 1, 3, 3, 5, 9 }, new[] { ln[0], ln[1], ln[2], ln[3], ln[4] });

        int* xx = stackalloc int[] { 4, 1, 4, 2, 1 };
        int* yy = stackalloc int[] { 0, 5, 0, 7, 5 };
        int count = 5;
        // sort_xy orders pairs by x, then y, drops the repeated (4,0) and (1,5) and writes the new
        // count back through the pointer, so 5 becomes 3.
        Module1.sort_xy(xx, yy, &count);
        Assert.Equal(3, count);
        Assert.Equal(new[] { 1, 5, 2, 7, 4, 0 }, new[] { xx[0], yy[0], xx[1], yy[1], xx[2], yy[2] });
        // search_point2 gives the index of a stored pair; on a miss it still returns an index, so
        // only the pair found there is checked.
        Assert.Equal(1, Module1.search_point2(2, 7, xx, yy, count));
        int miss = Module1.search_point2(3, 3, xx, yy, count);
        Assert.False(xx[miss] == 3 && yy[miss] == 3);
        // A count of 0 is accepted and stays 0.
        int none = 0;
        Module1.sort_xy(xx, yy, &none);
        Assert.Equal(0, none);

        sbyte* line = Module1.NewAnsiString("12.5, -3 7\r\n");
        // strcheck is given the buffer length: 12 characters plus the terminator.
        Module1.strcheck(line, 13);
        double* dat = stackalloc double[8];
        int* idt = stackalloc int[8];
        // Data_Dvt splits on commas and spaces, returns how many numbers it read, and fills dat
        // with the values and idt with them truncated toward zero, so 12.5 gives 12.
        Assert.Equal(3, Module1.Data_Dvt(line, dat, idt));
        Assert.Equal(new[] { 12.5, -3, 7 }, new[] { dat[0], dat[1], dat[2] });
        Assert.Equal(new[] { 12, -3, 7 }, new[] { idt[0], idt[1], idt[2] });

        CHRB_WINDoc* doc = Module1.GetDocument(View());
        *(int*)((nint)doc + 872) = 3;
        CPointD* points = (CPointD*)((nint)doc + 904);
        points[0].x = 0; points[0].y = 0;
        points[1].x = 10; points[1].y = 10;
        points[2].x = 4; points[2].y = 5;
        // The point count and the points are written straight into the document; (4, 5) lies 1
        // from (5, 5) and the others about 7.07, so index 2 wins.
        Assert.Equal(2, Module1.FindNearestPoint(doc, 5, 5));
    }

    [Fact]
    public void PointsOfEqualXAreOrderedByYAndAllFound()
    {
        int* xx = stackalloc int[] { 2, 2, 2, 1 };
        int* yy = stackalloc int[] { 9, 4, 1, 9 };
        int count = 4;
        // The three pairs with x 2 take y order 1, 4, 9 and none repeat, so the count stays 4.
        Module1.sort_xy(xx, yy, &count);
        Assert.Equal(4, count);
        Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { xx[0], xx[1], xx[2], xx[3] });
        Assert.Equal(new[] { 9, 1, 4, 9 }, new[] { yy[0], yy[1], yy[2], yy[3] });
        // Every stored pair is found where it lies, through the equal-x halvings either way.
        for (int i = 0; i < count; i++)
        {
            Assert.Equal(i, Module1.search_point2(xx[i], yy[i], xx, yy, count));
        }
    }

    [Fact]
    public void EmptyOrValuelessLinesAndAnEmptyDocument()
    {
        double* dat = stackalloc double[8];
        int* idt = stackalloc int[8];
        sbyte* line = Module1.NewAnsiString("\n");
        Module1.strcheck(line, 2);
        // A line holding only the newline gives -1 while separators alone give 0, so an empty line
        // and a line of no numbers are told apart.
        Assert.Equal(-1, Module1.Data_Dvt(line, dat, idt));
        Assert.Equal(0, Module1.Data_Dvt(Module1.NewAnsiString(" , \r\n"), dat, idt));
        // The empty field between the two commas is skipped, and -0.25 truncates to 0 in idt.
        Assert.Equal(2, Module1.Data_Dvt(Module1.NewAnsiString("-0.25,,8"), dat, idt));
        Assert.Equal((-0.25, 8.0, 0), (dat[0], dat[1], idt[0]));

        CHRB_WINDoc* doc = Module1.GetDocument(View());
        // With no points, FindNearestPoint returns -1.
        Assert.Equal(-1, Module1.FindNearestPoint(doc, 5, 5));
        *(int*)((nint)doc + 872) = 1;
        // A single point is returned however far away it lies.
        Assert.Equal(0, Module1.FindNearestPoint(doc, 500, 500));
        // Of two equally near points the first is kept.
        *(int*)((nint)doc + 872) = 2;
        CPointD* points = (CPointD*)((nint)doc + 904);
        points[0].x = 4; points[1].x = 6;
        Assert.Equal(0, Module1.FindNearestPoint(doc, 5, 0));
    }
}
