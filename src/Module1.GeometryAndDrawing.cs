/*
 * Provides the drawing-side helpers of Module1. Thin wrappers forward CDC, CGdiObject and CBitmap
 * calls to handle-based GDI functions, and field-by-field constructors build plot record structs.
 * Numeric routines handle rounding, polygon orientation and point-in-polygon tests, label
 * placement, perpendicular feet, and sorting and searching coordinate lists. The polygon routines
 * take a vertex array with a count acnt and also read a[acnt]. The kchk_ pair works in the given
 * y, while the ychk_ pair first mirrors y through 30000 - y into a scratch buffer that it frees
 * before returning. sort_xy leaves its parallel x/y arrays in the sorted, duplicate-free order
 * that search_point2 needs for its binary search.
 */
using System;

static partial class Module1
{
    /// <summary>
    /// Returns a after the field copy, so the call can stand wherever an assignment result is used.
    /// </summary>
    public static unsafe CVkanji* Assign(CVkanji* a, CVkanji* source)
    {
        a->ANG = source->ANG;
        a->DL = source->DL;
        a->RL = source->RL;
        a->AL = source->AL;
        // The CString at offset 32 is copied through its own Assign rather than by plain assignment;
        // the CVkanji Destruct releases it through the CString Destruct.
        Assign((ATL.CStringT*)((nint)a + 32), (ATL.CStringT*)((nint)source + 32));
        a->ZAL = source->ZAL;
        a->ILIN = source->ILIN;
        a->ILNO = source->ILNO;
        a->LUX = source->LUX;
        return a;
    }

    /// <summary>
    /// A null wrapper yields a null handle instead of being dereferenced. Otherwise the handle,
    /// kept as a 32-bit int in m_hObject, is sign-extended to pointer width.
    /// </summary>
    public static unsafe void* GetSafeHandle(CGdiObject* a) {
        int handle;
        if (a == null)
        {
            handle = 0;
        }
        else
        {
            handle = a->m_hObject;
        }
        checked
        {
            return (void*)(unchecked((nint)handle));
        }
    }
    /// <summary>
    /// Forwards to SelectGdiObject on this DC's m_hDC. Through GetSafeHandle, a null pObject
    /// arrives there as a null handle.
    /// </summary>
    public static unsafe CGdiObject* SelectObject(CDC* a, CGdiObject* pObject) {
        return SelectGdiObject(a->m_hDC, GetSafeHandle(pObject));
    }
    public static unsafe int Ellipse(CDC* a, int x1, int y1, int x2, int y2) {
        return Ellipse(a->m_hDC, x1, y1, x2, y2);
    }
    public static unsafe uint SetPixel(CDC* a, int x, int y, uint crColor) {
        return SetPixel(a->m_hDC, x, y, crColor);
    }
    /// <summary>
    /// Reinterprets the same memory as a tagRECT without copying, so writes through the result
    /// change the CRect itself. This relies on the two types sharing a layout.
    /// </summary>
    public static unsafe tagRECT* ToLPRECT(CRect* a) {
        checked
        {
            return (tagRECT*)(unchecked((nint)a));
        }
    }
    public static unsafe CRect* Construct(CRect* a, int l, int t, int r, int b) {
        a->left = l;
        a->top = t;
        a->right = r;
        a->bottom = b;
        return a;
    }
    public static unsafe CPoint* Construct(CPoint* a)
    {
        a->x = 0;
        a->y = 0;
        return a;
    }
    // 数値のまるめ
    public static double ymarume(double value, double kt)
    {
        // Rounds value to kt decimal places, half away from zero. It scales by 10^kt, adds 0.5 to
        // the magnitude, floors, scales back and restores the sign. Example: value -1.235 with kt
        // 2 scales to 123.5, becomes 124 after the add and floor, and ends as -1.24. A negative kt
        // rounds to tens, hundreds and so on.
        double marume_a;

        int marume_a_minus_flag;
        double returnValue;
        // Zero returns at once, which also keeps Math.Log10 below from being called on 0.
        if (value == 0.0)
        {
            returnValue = 0.0;
        }
        else
        {
            marume_a_minus_flag = 0;
            if (value < 0.0)
            {
                marume_a_minus_flag = 1; value = -value;
            }
            marume_a = Math.Pow(10.0, kt);

            value = (value * marume_a);

            // A tiny bias of 10^-(15 - d) is added on top of the 0.5, where d is the truncated
            // log10 of the scaled value. It lifts a scaled value that binary error has left a hair
            // below .5, so that value still rounds up. For 123.45, d is 2 and the bias is 10^-13.
            value = value + 0.5 + 1/Math.Pow(10.0, (15 - (int)Math.Log10(value)));
            value = Math.Floor(value);
            value = (value / marume_a);

            if (marume_a_minus_flag == 1) { value = -value; }
            returnValue = value;
        }
        return returnValue;
    }

    // 左右判定
    public static unsafe int kchk_Left_Right(CPointD* a, int acnt)
    {
        // Finds the vertex with the smallest y, then compares the direction of its edge to the
        // next vertex with that of its edge back to the previous vertex. It returns 1 when the
        // next edge has the smaller atan2 angle and 0 otherwise. This makes the result depend on
        // which way round the ring is stored.
        int Peak_Ptr = default;
        int UpperY_Ptr;
        int LR;

        double Angle, Angle_Bef, Peak_X, Bef_X, Peak_Y, Bef_Y;
        double Min_Y;

        Min_Y = 99999999.99;
        // The strict < keeps the first of several vertices that share the smallest y. If no y lies
        // below 99999999.99, Peak_Ptr keeps its default of 0.
        for (UpperY_Ptr = 0; UpperY_Ptr < acnt; UpperY_Ptr = UpperY_Ptr + 1)
        {
            if ((a + UpperY_Ptr)->y < Min_Y)
            {
                //上端位置二点（山）ポインタ検索
                Min_Y = (a + UpperY_Ptr)->y; Peak_Ptr = UpperY_Ptr;
            }
        }
        Peak_X = (a + Peak_Ptr)->x; Peak_Y = (a + Peak_Ptr)->y;
        // 山位置の角度

        double Next_X, Next_Y;
        // The next vertex is read at Peak_Ptr + 1 with no wrap. When the extreme vertex is the
        // last one (acnt - 1), this reads a[acnt]. The polygon must therefore be stored closed,
        // with a[acnt] repeating a[0].
        Next_X = (a + (Peak_Ptr + 1))->x;
        Next_Y = (a + (Peak_Ptr + 1))->y;
        // 次ポインタの角度
        if (Peak_Ptr == 0)
        {
            // For the first vertex, the previous one is a[acnt - 1] rather than a[acnt], because
            // a[acnt] repeats a[0] in the closed ring.
            Bef_X = (a + (acnt - 1))->x;
            Bef_Y = (a + (acnt - 1))->y;
        } // 前ポインタの角度
        else
        {
            Bef_X = (a + (Peak_Ptr - 1))->x;
            Bef_Y = (a + (Peak_Ptr - 1))->y;
        }

        // Both edges leave the lowest vertex, so neither y offset is negative. The two angles
        // therefore differ only in how far each edge turns from the +x axis, and comparing them
        // settles the orientation without an area sum.
        Angle = atan2(Next_Y - Peak_Y, Next_X - Peak_X);

        Angle_Bef = atan2(Bef_Y - Peak_Y, Bef_X - Peak_X);

        if (Angle < Angle_Bef)
        {
            // 左
            LR = 1;
        }
        else
        {
            // 右
            LR = 0;
        }
        return LR;
    }

    // 内外判定
    public static unsafe bool kchk_naigai(double mx, double my, CPointD* a, int acnt, int LRsw)
    {
        // Tests the point (mx, my) against the closed ring by adding up, edge by edge, the signed
        // angle each edge spans as seen from the point. A point enclosed once totals about ±2π,
        // and a point outside totals about 0.
        double angleDiff, angleSum;
        angleSum = 0.0;
        int wk_kno;
        for (int cnt = 0; cnt < acnt; cnt = cnt + 1)
        {
            int nextIndex;
            if (LRsw == 0)
            {
                wk_kno = cnt;
                // 左
                nextIndex = wk_kno + 1;
            }
            else
            {
                // With any nonzero LRsw the walk starts at a[acnt] and its last edge ends at a[0],
                // so the same acnt edges are visited in reverse. Both directions read all acnt + 1
                // stored vertices.
                wk_kno = acnt - cnt;
                // 右
                nextIndex = wk_kno - 1;
            }

            double angleNext, angleThis;
            angleThis = atan2((a + wk_kno)->y - my, (a + wk_kno)->x - mx); // 角度
            if (angleThis < 0.0)
            {
                angleThis = 2.0 * Math.PI + angleThis; // 角度
            }

            angleNext = atan2((a + nextIndex)->y - my, (a + nextIndex)->x - mx); // 角度
            if (angleNext < 0.0)
            {
                angleNext = 2.0 * Math.PI + angleNext; // 角度
            }

            // Each angle is first mapped into [0, 2π). The difference is then folded into [-π, π]
            // so an edge that crosses the 0/2π seam counts by its short way round. For example,
            // angleThis = 0.1 and angleNext = 6.2 give -6.1, which becomes about 0.18.
            angleDiff = angleThis - angleNext; // 角度
            if (angleDiff < -Math.PI)
            {
                angleDiff = angleDiff + 2.0 * Math.PI;
            }

            if (angleDiff > Math.PI)
            {
                angleDiff = angleDiff - 2.0 * Math.PI;
            }

            angleSum = angleSum + angleDiff;
        }
        angleSum = Math.Abs(angleSum); // 角度
        // Note the mapping: a total of about 2π gives false, and a total of about 0 gives true.
        // Any other total also gives false. A point on an edge still sums to 0 or 2π, as its edge
        // counts a half turn one way or the other. The tolerance is 0.001 rad.
        if(Math.Abs(angleSum - 2 * Math.PI) < 0.001)
        {
            return false;
        }else if(Math.Abs(angleSum - 0.0) < 0.001)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // 左右判定
    public static unsafe int ychk_Left_Right(CPointD* a, int acnt)
    {
        // Runs the kchk_Left_Right test on y values mirrored through 30000 - y, with x read
        // unchanged. The mirror turns the search for the smallest y into a search for the largest
        // original y and flips the vertical sense of both edge angles. Example: y values 100 and
        // 250 become 29900 and 29750, so the vertex with y 250 becomes the peak.
        int Peak_Ptr = default;
        int UpperY_Ptr;
        int LR;

        double Angle, Angle_Bef, Peak_X, Bef_X, Peak_Y, Bef_Y;
        double Min_Y;
        double* mp;
        int allocCount;

        // Room for acnt + 2 doubles, because index acnt is written as well. A count above
        // 536870911 would overflow allocCount * 8, so it is sent as -1 instead. A null result
        // ends the process.
        allocCount = acnt + 2;

        int allocBytes;
        if ((uint)allocCount <= 536870911U)
        {
            allocBytes = allocCount * 8;
        }
        else
        {
            allocBytes = -1;
        }
        mp = (double*)Allocate((uint)allocBytes);
        if (mp == null)
        {
            exit(1);
        }
        // Copies indexes 0 through acnt, one more than the vertex count, so the ring's repeated
        // closing vertex is mirrored too and Peak_Ptr + 1 stays inside the buffer.
        for (UpperY_Ptr = 0; UpperY_Ptr <= acnt; UpperY_Ptr = UpperY_Ptr + 1)
        {
            *(mp + UpperY_Ptr) = 30000.0 - (a + UpperY_Ptr)->y;
        }
        Min_Y = 99999999.99;
        for (UpperY_Ptr = 0; UpperY_Ptr < acnt; UpperY_Ptr = UpperY_Ptr + 1)
        {
            if (*(mp + UpperY_Ptr) < Min_Y)
            {
                //上端位置二点（山）ポインタ検索
                Min_Y = *(mp + UpperY_Ptr); Peak_Ptr = UpperY_Ptr;
            }
        }
        Peak_X = (a + Peak_Ptr)->x; Peak_Y = *(mp + Peak_Ptr);
        // 山位置の角度

        double Next_X, Next_Y;
        Next_X = (a + (Peak_Ptr + 1))->x;
        Next_Y = *(mp + (Peak_Ptr + 1));
        // 次ポインタの角度

        if (Peak_Ptr == 0)
        {

            Bef_X = (a + (acnt - 1))->x;
            Bef_Y = *(mp + (acnt - 1));
        } // 前ポインタの角度
        else
        {
            Bef_X = (a + (Peak_Ptr - 1))->x;
            Bef_Y = *(mp + (Peak_Ptr - 1));
        }

        // The buffer is freed as soon as the three mirrored y values have been read, because the
        // angle work below uses only locals.
        Free(mp); /*Deallocate Memory*/

        Angle = atan2(Next_Y - Peak_Y, Next_X - Peak_X);

        Angle_Bef = atan2(Bef_Y - Peak_Y, Bef_X - Peak_X);

        if (Angle < Angle_Bef)
        {
            // 左
            LR = 1;
        }
        else
        {
            // 右
            LR = 0;
        }

        return LR;
    }

    // 内外判定
    public static unsafe int ychk_naigai(double mx, double my, CPointD* a, int acnt, int LRsw)
    {
        // Runs the winding-angle test of kchk_naigai in mirrored y, sending every vertex y and the
        // point's my through 30000 - y. The figure is only reflected, so the size of the total is
        // unchanged. It returns an int code rather than a bool: 0 for a total near 2π, 1 for a
        // total near 0, and 2 for anything else.
        int returnValue;
        double angleDiff, angleSum;
        double my2 = 30000.0 - my;
        double* mp;
        int allocCount;

        allocCount = acnt + 2;

        int allocBytes;
        if ((uint)allocCount <= 536870911U)
        {
            allocBytes = allocCount * 8;
        }
        else
        {
            allocBytes = -1;
        }
        mp = (double*)Allocate((uint)allocBytes);
        if (mp == null)
        {
            exit(1);
        }
        for (int cnt = 0; cnt <= acnt; cnt = cnt + 1)
        {
            *(mp + cnt) = 30000.0 - (a + cnt)->y;
        }


        angleSum = 0.0;
        int wk_kno;
        for (int cnt = 0; cnt < acnt; cnt = cnt + 1)
        {
            int nextIndex;
            if (LRsw == 0)
            {
                wk_kno = cnt;
                // 左
                nextIndex = wk_kno + 1;
            }
            else
            {
                wk_kno = acnt - cnt;
                // 右
                nextIndex = wk_kno - 1;
            }

            double angleNext, angleThis;
            angleThis = atan2(*(mp + wk_kno) - my2, (a + wk_kno)->x - mx); // 角度
            if (angleThis < 0.0)
            {
                angleThis = 2.0 * Math.PI + angleThis;
            }
            // 角度

            angleNext = atan2(*(mp + nextIndex) - my2, (a + nextIndex)->x - mx); // 角度
            if (angleNext < 0.0)
            {
                angleNext = 2.0 * Math.PI + angleNext;
            }

            angleDiff = angleThis - angleNext; // 角度
            if (angleDiff < -Math.PI)
            {
                angleDiff = angleDiff + 2.0 * Math.PI;
            }

            if (angleDiff > Math.PI)
            {
                angleDiff = angleDiff - 2.0 * Math.PI;
            }
            angleSum = angleSum + angleDiff;
        }
        Free(mp); /*Deallocate Memory*/
        // The total is not made absolute here, so only +2π maps to 0. A total near -2π, which the
        // opposite walk direction produces, returns 2.
        if (Math.Abs(angleSum - 2 * Math.PI) < 0.001)
        {
            returnValue = 0;
        }
        else if (Math.Abs(angleSum - 0.0) < 0.001)
        {
            returnValue = 1;
        }
        else
        {
            returnValue = 2;
        }

        return returnValue;
    }

    // 斜体文字列描写の為のサブルーチン
    public static unsafe void p_contdrw(double xa, double yaa, double xb, double ybb, double dat, int idt, int ndt, double hight, double dl, double* xk, double* yk, double* rd)
    {

        // Finds where a label of ndt characters, each hight long, should start so that it sits
        // centred on the segment from (xa, yaa) to (xb, ybb), shifted sideways by dl. The start is
        // xsa along the segment, which is half the length left after the label, and dl across it.
        // That offset is rotated by the segment angle, and rd receives the angle in degrees.
        // Example: (0,0) to (10,0) with ndt 3, hight 2 and dl 0 gives length 10, xsa 2, a start of
        // (2,0) and rd 0.
        double aaa, startY;
        double endY = ybb;
        startY = yaa;
        double xsa, xsb, s, nagasa, ende;
        int charCount = ndt;

        ende = hight * charCount;

        nagasa = Math.Sqrt((xa - xb) * (xa - xb) + (endY - startY) * (endY - startY));

        xsa = (nagasa - ende) * 0.5;

        aaa = 0.0;
        xsb = 0.0;
        // The angle treats y as growing downward: atan2 takes startY - endY, and yk below
        // subtracts the sine term. A segment under 1e-10 in both axes keeps the angle at 0 instead
        // of passing two zeros to atan2.
        if (Math.Abs(xa - xb) > 1.0e-10 || Math.Abs(endY - startY) > 1.0e-10)
        {
            aaa = atan2(startY - endY, xb - xa);
        }

        // When dl and xsa are both near zero the offset has no direction, so xsb stays 0, s is
        // about 0 and the start falls on (xa, yaa). A label longer than the segment makes xsa
        // negative, which puts the start behind the first end.
        if (Math.Abs(dl) > 1.0e-10 || Math.Abs(xsa) > 1.0e-10)
        {
            xsb = atan2(dl, xsa);
        }

        s = Math.Sqrt(dl * dl + xsa * xsa);
        *xk = xa + s * Math.Cos(xsb + aaa);
        *yk = yaa - (s * Math.Sin(xsb + aaa));
        *rd = aaa * 180.0 / Math.PI;
    }

    // 計算/ 始点、終点と点座標を元に足を下した点の座標を求める
    public static unsafe int ycal_asi(double xa, double ya, double xb, double yb, double xc, double yc, double* xk, double* yk, int sw)
    {
        double t;
        int returnValue;
        // Projects point C onto line AB. t is the parameter along AB, where 0 is A and 1 is B.
        // Example: A(0,0), B(10,0), C(4,3) gives t = 0.4 and a foot at (4,0). A zero-length AB
        // returns -1 and leaves xk and yk unwritten.
        double dot = (xb - xa) * (xc - xa) + (yb - ya) * (yc - ya);

        double lenSq = (xa - xb) * (xa - xb) + (ya - yb) * (ya - yb);

        if (Math.Abs(lenSq) < 1.0e-10)
        {
            returnValue = -1;
        }
        else
        {

            t = dot / lenSq;
            *xk = xa * (1.0 - t) + t * xb;
            *yk = ya * (1.0 - t) + t * yb;

            // The 1e-9 of slack at each end keeps a foot that lands on A or B, give or take
            // rounding, counted as inner.
            if (t < 1.0000000010 && t > -0.000000001)
            {
                returnValue = 0; /* inner */
            }
            else
            {
                // With sw 1, an outer result overwrites *xk with how far past the segment the foot
                // lies, in multiples of AB's length, while *yk keeps the foot's y. Example: t =
                // -0.25 gives 0.25, and t = 1.5 gives 0.5.
                if (sw == 1)
                {
                    if (t < 0.0)
                    {
                        *xk = Math.Abs(t);
                    }
                    else
                    {
                        *xk = t - 1;
                    }
                }

                returnValue = 1; /* outer */
            }
        }

        return returnValue;
    }

    // ソートルーチン（線形ライブラリ）
    public static unsafe void sort_deline(int* ln, int lno)
    {
        {
            // Sorts lno ints ascending in place with a comb sort. Each pass divides the gap by
            // 1.3, gaps of 9 and 10 are replaced by 11, and the loop ends only after a pass at gap
            // 1 makes no swap. Example: lno 20 gives gaps 15, 11, 8, 6, 4, 3, 2, 1, while lno 12
            // first gives 9, which becomes 11. A count of 0 or 1 runs one empty pass and returns.
            int gap = lno;
            int j, i;

            while (true)
            {
                gap = (int)(gap / 1.3);

                if (gap < 1)
                {
                    gap = 1;
                }
                else if (gap == 9 || gap == 10)
                {
                    gap = 11;
                }

                int change = 0;

                for (i = 0; i < (lno - gap); i++)
                {
                    j = i + gap;
                    // Equal values are left in place, and the exit test depends on this: swapping
                    // equals at gap 1 would keep change above 0 forever.
                    if (*(ln + i) <= *(ln + j))
                    {
                        continue;
                    }

                    int swap;
                    swap = *(ln + i);
                    *(ln + i) = *(ln + j);
                    *(ln + j) = swap;
                    change = change + 1;

                }

                if (change == 0 && gap == 1)
                {
                    break;
                }
            }

        }
    }

    // Ｘ／Ｙソート
    public static unsafe void sort_xy(int* xx, int* yy, int* cntp)
    {
        {
            // Sorts the parallel arrays xx and yy together, by x and then by y for equal x, with
            // the same comb sort and gap rules as sort_deline, and afterwards drops repeated
            // pairs. The two continue tests skip pairs that are already in order or equal, so
            // equal pairs never swap and the gap-1 pass can end.
            int gap;
            int j, i;

            gap = *cntp;

            while (true)
            {
                gap = (int)(gap / 1.3);

                if (gap < 1)
                {
                    gap = 1;
                }
                else if (gap == 9 || gap == 10)
                {
                    gap = 11;
                }

                int change = 0;

                int swapX;
                int swapY;
                for (i = 0; i < (*cntp - gap); i++)
                {
                    j = i + gap;
                    if (*(xx + i) < (*(xx + j)))
                    {
                        continue;
                    }
                    if (*(xx + i) == (*(xx + j)) && *(yy + i) <= *(yy + j))
                    {
                        continue;
                    }

                    swapX = *(xx + i);
                    *(xx + i) = *(xx + j);
                    *(xx + j) = swapX;
                    swapY = *(yy + i);
                    *(yy + i) = *(yy + j);
                    *(yy + j) = swapY;
                    change = change + 1;

                }

                if (change == 0 && gap == 1)
                {
                    break;
                }
            }

        }

        // Removes adjacent duplicate (x, y) pairs in place and writes the unique count back to
        // *cntp. An empty list stays empty.
        int cntd = Math.Min(*cntp, 1);

        for (int i = 1; i < *cntp; i++)
        {
            // Sorting puts equal pairs next to each other, so comparing each entry with the last
            // kept one, at cntd - 1, is enough. Example: (1,2), (1,2), (3,0) keeps (1,2) and (3,0)
            // and sets *cntp to 2.
            if (*(xx + (cntd - 1)) == *(xx + i) && *(yy + (cntd - 1)) == *(yy + i))
            {
                continue;
            }

            *(xx + cntd) = *(xx + i);
            *(yy + cntd) = *(yy + i);
            cntd = cntd + 1;
        }

        *cntp = cntd;
    }

    // ２分法探索
    public static unsafe int search_point2(int sx, int sy, int* xx, int* yy, int cntp)
    {
        // Binary-searches the arrays left by sort_xy for the pair (sx, sy), ordering by x and then
        // by y, and returns its index. When the pair is absent, the loop stops once the range
        // closes and returns the last probe, so the caller must check the values at that index.
        // The probe is read before the range test, so cntp must be at least 1.
        int srch,
            cntmn,
            cntmx;

        cntmn = 0;
        cntmx = cntp - 1;
        while (true)
        {
            srch = (int)((cntmn + cntmx) * 0.5);
            if (*(xx + srch) == sx && *(yy + srch) == sy)
            {
                break;
            }
            if (cntmn >= cntmx)
            {
                break;
            }
            if (*(xx + srch) == sx)
            {
                if (*(yy + srch) > sy)
                {
                    // srch is the rounded-down midpoint, so it equals cntmx only when the range
                    // has one slot. Stepping past it in that case lets the range close; otherwise
                    // srch itself becomes the new bound. Example: x values 1, 3, 5, 7 searched for
                    // 7 probe indexes 1, 2, 2 and 3.
                    if (cntmx == srch)
                    {
                        cntmx = srch - 1;
                    }
                    else
                    {
                        cntmx = srch;
                    }
                }
                else if (*(yy + srch) < sy)
                {
                    if (cntmn == srch)
                    {
                        cntmn = srch + 1;
                    }
                    else
                    {
                        cntmn = srch;
                    }
                }
            }
            else if (*(xx + srch) > sx)
            {
                if (cntmx == srch)
                {
                    cntmx = srch - 1;
                }
                else
                {
                    cntmx = srch;
                }
            }
            else
            {
                if (cntmn == srch)
                {
                    cntmn = srch + 1;
                }
                else
                {
                    cntmn = srch;
                }
            }
        }
        return srch;
    }

    //--------------------------------
    // RGB 求める
    // hgrd[3]～hgrd[4] 黄色　→　赤
    // hgrd[2]～hgrd[3] 緑　→　黄色
    // hgrd[1]～hgrd[2] スカイブルー　→　緑
    // hgrd[0]～hgrd[1] 青　→　スカイブルー
    // 範囲外は sw により黒または白
    public static unsafe uint GetHeightColor(CHRB_WINView* a, double h, double* hgrd, int sw)
    {
        // Maps height h onto a colour ramp set by five ascending limits, hgrd[0] to hgrd[4]. The
        // result is a Win32 COLORREF-style value with red in the low byte, green in the middle
        // byte and blue in the high byte. Within each band one channel moves linearly between 0
        // and 255 while another stays at 255. Outside hgrd[0] to hgrd[4], sw 0 gives black and any
        // other sw gives white.
        int wk;
        uint clr;
        if (h < (*(hgrd + 0)) || h > (*(hgrd + 4)))
        {
            if (sw == 0)
            {
                clr = 0;
            }
            else
            {
                clr = 0xFFFFFF;
            }

        }
        else if (h > ((*(hgrd + 3)) - 0.0001))
        {
            // Each band test starts 0.0001 below its limit, so an h just under the limit already
            // takes the higher band. Its ratio is then slightly negative, and the clamps bring wk
            // back into 0 to 255. Example with limits 0, 10, 20, 30, 40 and h 35: wk = 255 -
            // (int)127.5 = 128, giving 0x80FF, which is full red with half green.
            wk = 255 - (int)((h - *(hgrd + 3)) / (*(hgrd + 4) - *(hgrd + 3)) * 255.0);
            if (wk < 0)
            {
                wk = 0;
            }
            else if (wk > 0xFF)
            {
                wk = 0xFF;
            }

            clr = ((uint)wk << 8) | 0xFF;

        }
        else if (h > ((*(hgrd + 2)) - 0.0001))
        {
            wk = (int)((h - *(hgrd + 2)) / (*(hgrd + 3) - *(hgrd + 2)) * 255.0);
            if (wk < 0)
            {
                wk = 0;
            }
            else if (wk > 0xFF)
            {
                wk = 0xFF;
            }

            clr = (uint)(wk | 0xFF00);

        }
        else if (h > ((*(hgrd + 1)) - 0.0001))
        {
            wk = 255 - (int)((h - *(hgrd + 1)) / (*(hgrd + 2) - *(hgrd + 1)) * 255.0);
            if (wk < 0)
            {
                wk = 0;
            }
            else if (wk > 0xFF)
            {
                wk = 0xFF;
            }

            // Blue is the falling channel here, from 255 at hgrd[1] down to 0 at hgrd[2], over
            // full green.
            clr = ((uint)wk << 16) | 0xFF00;

        }
        else
        {
            wk = (int)((h - *(hgrd + 0)) / (*(hgrd + 1) - *(hgrd + 0)) * 255.0);
            if (wk < 0)
            {
                wk = 0;
            }
            else if (wk > 0xFF)
            {
                wk = 0xFF;
            }

            // Blue stays full while green rises from 0 at hgrd[0] to 255 at hgrd[1].
            clr = ((uint)wk << 8) | 0xFF0000;
        }

        return clr;
    }

    //--------------------------------
    // 単線文字付ドット書込コンターマップ１段描画
    public static unsafe void DrawDigitalMap(CHRB_WINView* a, CDC* pDC, int sw)
    {
        // Draws each digimap entry through DrawDigitalMapEntry with a final argument of 1. It
        // draws only when the map pitch times the view scale, truncated to an int, is at least 5.
        // Example: pitch 2 and scale 2.4 give 4.8, which truncates to 4, so nothing is drawn.
        int cnt;
        CHRB_WINDoc* doc = GetDocument(a);

        int wa;

        wa = (int)(GetPitch(&doc->MapIPrm) * GetScale(&a->Gamen));

        if (wa >= 5)
        {
            var m_mapg = GetCount(&doc->digimap);
            for (cnt = 0; cnt < m_mapg; cnt = cnt + 1)
            {
                DrawDigitalMapEntry(a, pDC, cnt, sw, 1);
            }
        }
    }

    //--------------------------------
    // ２次メッシュ文字付ドット書込コンターマップ１段描画
    public static unsafe void DrawAveArea(CHRB_WINView* a, CDC* pDC, int sw)
    {
        // Draws each element counted by GetValueCount on the document's averkid through
        // DrawAveAreaElement with a final argument of 4. Unlike DrawDigitalMap, it has no scale
        // cut-off.
        int cnt, mxnom;
        var doc = GetDocument(a);

        mxnom = GetValueCount(&doc->averkid);
        for (cnt = 0; cnt < mxnom; cnt = cnt + 1)
        {
            DrawAveAreaElement(a, pDC, cnt, sw, 4);
        }
    }

    /// <summary>
    /// The source DC goes through GetSafeHdc, so a null pSrcDC passes a null handle rather than
    /// being dereferenced.
    /// </summary>
    public static unsafe int BitBlt(CDC* a, int x, int y, int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc, uint dwRop)
    {
        return BitBlt(a->m_hDC, x, y, nWidth, nHeight, GetSafeHdc(pSrcDC), xSrc, ySrc, dwRop);
    }

    public static unsafe CBitmap* SelectObject(CDC* a, CBitmap* pBitmap)
    {
        // The selection result comes back typed as a CGdiObject and is cast to CBitmap* for the
        // caller.
        return (CBitmap*)SelectGdiObject(a->m_hDC, GetSafeHandle(&pBitmap->CGdiObject));
    }

    public static unsafe int CreateCompatibleBitmap(CBitmap* a, CDC* pDC, int nWidth, int nHeight)
    {
        // Creates a bitmap compatible with pDC's m_hDC and attaches the new handle to this
        // wrapper. The int returned is Attach's result.
        return Attach((CGdiObject*)a, (void*)CreateCompatibleBitmap(pDC->m_hDC, nWidth, nHeight));
    }

    public static unsafe HDC__* GetSafeHdc(CDC* a)
    {
        int handle;
        if (a == null)
        {
            handle = 0;
        }
        else
        {
            handle = a->m_hDC;
        }
        checked
        {
            return (HDC__*)(unchecked((nint)handle));
        }
    }
    public static unsafe int CreateCompatibleDC(CDC* a, CDC* pDC)
    {
        // A null pDC becomes a null HDC, for which Win32 CreateCompatibleDC makes a memory DC
        // compatible with the screen. The new handle is then attached to a.
        return Attach(a, CreateCompatibleDC(GetSafeHdc(pDC)));
    }
    public static unsafe int Rectangle(CDC* a, tagRECT* lpRect)
    {
        return Rectangle(a->m_hDC, lpRect->left, lpRect->top, lpRect->right, lpRect->bottom);
    }

    // 角度指示
    public static unsafe void DoDataExchange(CKaku_Idou* a, CDataExchange* pDX)
    {
        // The base CWnd exchange runs first. Then controls 1003 and 1004 exchange text with the
        // doubles stored at byte offsets 176 and 184 of the dialog object.
        DoDataExchange((CWnd*)a, pDX);
        DDX_Text(pDX, 1003, (double*)((nint)a + 176));
        DDX_Text(pDX, 1004, (double*)((nint)a + 184));
    }

    public static unsafe AFX_MSGMAP* GetMessageMap(CKaku_Idou* a)
    {
        return messageMap_CKaku_Idou();
    }

    public static unsafe CRuntimeClass* GetMainFrameBaseClass()
    {
        return classCMDIFrameWnd();
    }

    public static unsafe AFX_MSGMAP* GetMessageMap(CMainFrame* a)
    {
        return messageMap_CMainFrame();
    }

    public static unsafe void Destruct(CMDIFrameWnd* a)
    {
        Destruct(&a->baseclass_0);
    }

    public static unsafe int PreCreateWindow(CMainFrame* a, tagCREATESTRUCTA* cs)
    {
        int returnValue;
        // Collapses the base result to exactly 0 or 1, so any nonzero base value reports success
        // as 1.
        if (PreCreateWindow(&a->baseclass_0, cs) == 0)
        {
            returnValue = 0;
        }
        else
        {
            returnValue = 1;
        }

        return returnValue;
    }

    public static unsafe uint GetHelpID(CFrameWnd* a)
    {
        // Reads the int at byte offset 212 of the frame, and a negative value comes out as a large
        // unsigned number.
        return (uint)(*(int*)((nint)a + 212));
    }

    public static unsafe int LoadToolBar(CToolBar* a, uint nIDResource)
    {
        // Only the low 16 bits of nIDResource reach the ushort overload.
        return LoadToolBar(a, (ushort)nIDResource);
    }

    public static unsafe CPointF* Construct(CPointF* a)
    {
        a->DatX = 0.0;
        a->DatY = 0.0;
        return a;
    }

    public static unsafe CPointF* Construct(CPointF* a, double DatX, double DatY)
    {
        a->DatX = DatX;
        a->DatY = DatY;
        return a;
    }

    /// <summary>
    /// Releases nothing, because the constructors above set only numeric fields.
    /// </summary>
    public static unsafe void Destruct(CPointF* a)
    {
    }

    public static unsafe CCslin* Construct(CCslin* a)
    {
        a->DS_ZX = 0.0;
        a->DS_ZY = 0.0;
        a->DE_ZX = 0.0;
        a->DE_ZY = 0.0;
        return a;
    }

    public static unsafe CCslin* Construct(CCslin* a, double DS_ZX, double DS_ZY, double DE_ZX, double DE_ZY)
    {
        a->DS_ZX = DS_ZX;
        a->DS_ZY = DS_ZY;
        a->DE_ZX = DE_ZX;
        a->DE_ZY = DE_ZY;
        return a;
    }

    public static unsafe void Destruct(CCslin* a)
    {
    }

    public static unsafe CDline* Construct(CDline* a)
    {
        a->XA = 0.0;
        a->YA = 0.0;
        a->XB = 0.0;
        a->YB = 0.0;
        a->RL = 0.0;
        a->DL = 0.0;
        // The default record uses 1, not 0, for N1 and N2.
        a->N1 = 1;
        a->N2 = 1;
        return a;
    }

    public static unsafe CDline* Construct(CDline* a, double XA, double YA, double XB, double YB, double RL, double DL, int N1, int N2)
    {
        a->XA = XA;
        a->YA = YA;
        a->XB = XB;
        a->YB = YB;
        a->RL = RL;
        a->DL = DL;
        a->N1 = N1;
        a->N2 = N2;
        return a;
    }

    public static unsafe void Destruct(CDline* a)
    {
    }

    public static unsafe CPLline* Construct(CPLline* a)
    {
        a->XA = 0.0;
        a->YA = 0.0;
        a->SW = 0;
        return a;
    }

    public static unsafe CPLline* Construct(CPLline* a, double XA, double YA, int SW)
    {
        a->XA = XA;
        a->YA = YA;
        a->SW = SW;
        return a;
    }

    public static unsafe void Destruct(CPLline* a)
    {
    }

    public static unsafe CPlot* Construct(CPlot* a)
    {
        a->XA = 0.0;
        a->YA = 0.0;
        // IPEN defaults to 3, not 0.
        a->IPEN = 3;
        return a;
    }

    public static unsafe CPlot* Construct(CPlot* a, double XA, double YA, int IPEN)
    {
        a->XA = XA;
        a->YA = YA;
        a->IPEN = IPEN;
        return a;
    }

    public static unsafe void Destruct(CPlot* a)
    {
    }

    public static unsafe CAploff* Construct(CAploff* a)
    {
        a->XA = 0.0;
        a->YA = 0.0;
        a->R = 0.0;
        a->PK = 0;
        return a;
    }

    public static unsafe CAploff* Construct(CAploff* a, double XA, double YA, double R, int PK)
    {
        a->XA = XA;
        a->YA = YA;
        a->R = R;
        a->PK = PK;
        return a;
    }

    public static unsafe void Destruct(CAploff* a)
    {
    }

    public static unsafe CDelips* Construct(CDelips* a)
    {
        a->XA = 0.0;
        a->YA = 0.0;
        a->A = 0.0;
        a->B = 0.0;
        a->C = 0.0;
        a->D = 0.0;
        a->E = 0.0;
        a->IV = 0;
        return a;
    }

    public static unsafe CDelips* Construct(CDelips* a, double XA, double YA, double A, double B, double C, double D, double E, int IV)
    {
        a->XA = XA;
        a->YA = YA;
        a->A = A;
        a->B = B;
        a->C = C;
        a->D = D;
        a->E = E;
        a->IV = IV;
        return a;
    }

    public static unsafe void Destruct(CDelips* a)
    {
    }

    public static unsafe CGcir* Construct(CGcir* a)
    {
        a->XS = 0.0;
        a->YS = 0.0;
        a->XC = 0.0;
        a->YC = 0.0;
        a->XE = 0.0;
        a->YE = 0.0;
        // IC defaults to 1.
        a->IC = 1;
        return a;
    }

    public static unsafe CGcir* Construct(CGcir* a, double XS, double YS, double XC, double YC, double XE, double YE, int IC)
    {
        a->XS = XS;
        a->YS = YS;
        a->XC = XC;
        a->YC = YC;
        a->XE = XE;
        a->YE = YE;
        a->IC = IC;
        return a;
    }

    public static unsafe void Destruct(CGcir* a)
    {
    }

    public static unsafe CGG* Construct(CGG* a)
    {
        a->XC = 0.0;
        a->YC = 0.0;
        a->RR = 0.0;
        a->TA = 0.0;
        a->TB = 0.0;
        // SW defaults to 1.
        a->SW = 1;
        return a;
    }

    public static unsafe CGG* Construct(CGG* a, double XC, double YC, double RR, double TA, double TB, int SW)
    {
        a->XC = XC;
        a->YC = YC;
        a->RR = RR;
        a->TA = TA;
        a->TB = TB;
        a->SW = SW;
        return a;
    }

    public static unsafe void Destruct(CGG* a)
    {
    }

    public static unsafe CArohd* Construct(CArohd* a)
    {
        a->XA = 0.0;
        a->YA = 0.0;
        a->XB = 0.0;
        a->YB = 0.0;
        a->AL = 0.0;
        a->AW = 0.0;
        a->IC = 0;
        return a;
    }

    public static unsafe CArohd* Construct(CArohd* a, double XA, double YA, double XB, double YB, double AL, double AW, int IC)
    {
        a->XA = XA;
        a->YA = YA;
        a->XB = XB;
        a->YB = YB;
        a->AL = AL;
        a->AW = AW;
        a->IC = IC;
        return a;
    }

    public static unsafe void Destruct(CArohd* a)
    {
    }

    public static unsafe CApdlin* Construct(CApdlin* a)
    {
        a->XA = 0.0;
        a->YA = 0.0;
        a->MS1 = 0.0;
        a->MK1 = 0;
        a->XB = 0.0;
        a->YB = 0.0;
        a->MS2 = 0.0;
        a->MK2 = 0;
        a->RL = 0.0;
        a->DL = 0.0;
        // As in CDline, N1 and N2 default to 1.
        a->N1 = 1;
        a->N2 = 1;
        return a;
    }

    public static unsafe CApdlin* Construct(CApdlin* a, double XA, double YA, double MS1, int MK1, double XB, double YB, double MS2, int MK2, double RL, double DL, int N1, int N2)
    {
        a->XA = XA;
        a->YA = YA;
        a->MS1 = MS1;
        a->MK1 = MK1;
        a->XB = XB;
        a->YB = YB;
        a->MS2 = MS2;
        a->MK2 = MK2;
        a->RL = RL;
        a->DL = DL;
        a->N1 = N1;
        a->N2 = N2;
        return a;
    }

    public static unsafe void Destruct(CApdlin* a)
    {
    }

    public static unsafe void Destruct(CVkanji* a)
    {
        Destruct((ATL.CStringT*)((nint)a + 32));
    }

    public static unsafe CJun* Construct(CJun* a)
    {
        a->CMDKIND = 0;
        a->CMDNUM = 0;
        return a;
    }

    public static unsafe CJun* Construct(CJun* a, int CMDKIND, int CMDNUM)
    {
        a->CMDKIND = CMDKIND;
        a->CMDNUM = CMDNUM;
        return a;
    }

    public static unsafe void Destruct(CJun* a)
    {
    }

    /// <summary>
    /// Places a label like p_contdrw but treats y as growing upward: the angle uses yb - ya, and yk
    /// adds the sine term. When idt is 1, the character count is derived from the number dat
    /// instead of taken from ndt. The return value is always 0.
    /// </summary>
    public static unsafe int p_cntdrw(double xa, double ya, double xb, double yb, double dat, int idt, int ndt, double hight, double dl, double* xk, double* yk, double* rd)
    {
        double aaa, total;
        int charCount;
        double xsa, ysa;
        int m_idt;
        double s, wa;

        // The count is floor(log10(round(|dat|) + 0.1) + 2), with magnitudes under 1 treated as 1.
        // It is reduced by 1 when ndt is negative, then ndt is added, plus 1 more when dat is
        // negative or ndt is positive. Example: dat 123.4 with ndt 1 gives log10(123.1) + 2 =
        // 4.09, so 4 + 1 + 1 = 6. dat -5 with ndt 0 gives 2 + 0 + 1 = 3.
        if (idt == 1)
        {
            charCount = ndt;
            wa = dat;
            m_idt = 0;
            if (wa < 0.0)
            {
                m_idt = 1;
            }

            if (ndt > 0)
            {
                m_idt = 1;
            }

            aaa = Math.Abs(wa);
            if (aaa < 1.0)
            {
                aaa = 1.0;
            }

            aaa = Math.Log10(Math.Floor(aaa + 0.5) + 0.1) + 2.0;
            if (charCount < 0)
            {
                aaa = aaa - 1.0;
            }

            charCount = (int)Math.Floor(aaa) + ndt + m_idt;
        }
        else
        {
            charCount = ndt;
        }

        double xsb;
        int returnValue;
        var ende = hight * charCount;
        var nagasa = Math.Sqrt((xa - xb) * (xa - xb) + (ya - yb) * (ya - yb));

        xsa = (nagasa - ende) * 0.5;

        aaa = 0.0;
        xsb = 0.0;
        // The near-zero tests here use 0.001 rather than the 1e-10 of p_contdrw, so a segment or
        // offset under 0.001 in both axes leaves its angle at 0.
        if (Math.Abs(xa - xb) > 0.001 || Math.Abs(ya - yb) > 0.001)
        {
            aaa = atan2(yb - ya, xb - xa);
        }

        if (Math.Abs(dl) > 0.001 || Math.Abs(xsa) > 0.001)
        {
            xsb = atan2(dl, xsa);
        }

        s = Math.Sqrt(dl * dl + xsa * xsa);
        *xk = xa + s * Math.Cos(xsb + aaa);
        *yk = ya + s * Math.Sin(xsb + aaa);

        *rd = aaa * 180.0 / Math.PI;
        returnValue = 0;
        return returnValue;
    }

    public static unsafe void DoDataExchange(CPrgrsDlg* a, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)a, pDX);
        // After the base exchange, control 1076 is bound to the CWnd-derived member at byte offset
        // 176.
        DDX_Control(pDX, 1076, (CWnd*)((nint)a + 176));
    }

    public static unsafe AFX_MSGMAP* GetMessageMap(CPrgrsDlg* a)
    {
        return messageMap_CPrgrsDlg();
    }

    // ATL::IAtlStringMgr* GetStringManager()
    public static unsafe ATL.IAtlStringMgr* GetStringManager()
    {
        // Returns whatever AfxGetStringManager supplies, with nothing cached here.
        return AfxGetStringManager();
    }
}
