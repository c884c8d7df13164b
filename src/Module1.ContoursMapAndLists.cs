/*
 * Gives typed access to objects that live in raw memory: contour groups, triangle-line records, a
 * grid map, poly-line and point lists, and averaging areas. It also holds archive and list
 * helpers, 2D geometry routines, and Windows application glue. Every field is read or written at a
 * fixed byte offset, and array and node links are stored as 32-bit ints that are cast back to
 * pointers. Each Serialize method calls the base object first and then branches on IsStoring. On
 * load it reads counts, allocates storage, and then walks the elements at a fixed stride. The
 * geometry routines return -1 when their input is degenerate.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Stores or loads a contour group. The base object comes first, then the three counts at +24,
    /// +28 and +32, then each poly-line element. The ver argument is passed on to every element's
    /// own Serialize.
    /// </summary>
    internal static unsafe void Serialize(CContGroup* @this, CArchive* archive, uint ver)
    {
        Serialize((CObject*)@this, archive);

        // IsStoring is nonzero when storing. The three counts are written and read in the same order,
        // which the file format depends on.
        if (IsStoring(archive) != 0)
        {
            WriteInt(archive, *(int*)((nint)@this + 24));
            WriteInt(archive, *(int*)((nint)@this + 28));
            WriteInt(archive, *(int*)((nint)@this + 32));
        }
        else
        {
            ReadInt(archive, (int*)((nint)@this + 24));
            ReadInt(archive, (int*)((nint)@this + 28));
            ReadInt(archive, (int*)((nint)@this + 32));
            AllocPolyLines(@this);
        }

        // On load the counts are read first, because the loop bound is the count at +24. AllocPolyLines runs
        // between the counts and the elements. Elements sit 24 bytes apart from the pointer at
        // +56.
        for (int index = 0; index < *(int*)((nint)@this + 24); index++)
        {
            // The array base at +56 is held as a 32-bit int, and element i is found at base +
            // i*24. With index 2, for example, that is base + 48.
            Serialize((CContPolyLine*)(*(int*)((nint)@this + 56) + index * 24), archive, ver);
        }
    }

    /// <summary>
    /// Reads the count at +24, which bounds Serialize, GetPointCount, FreePoints and GetHeight.
    /// </summary>
    internal static unsafe int GetCount(CContGroup* @this)
    {
        int result = *(int*)((nint)@this + 24);
        return result;
    }

    internal static unsafe void SetCount(CContGroup* @this, int cnt)
    {
        *(int*)((nint)@this + 24) = cnt;
    }

    /// <summary>
    /// Reads the count at +28, which bounds SetPointCount, AllocatePoints and SetHeight.
    /// </summary>
    internal static unsafe int fhp(CContGroup* @this)
    {
        int result = *(int*)((nint)@this + 28);
        return result;
    }

    internal static unsafe void fhq(CContGroup* @this, int cnt)
    {
        *(int*)((nint)@this + 28) = cnt;
    }

    /// <summary>
    /// Writes the third serialized count at +32.
    /// </summary>
    internal static unsafe void fhr(CContGroup* @this, int cnt)
    {
        *(int*)((nint)@this + 32) = cnt;
    }

    /// <summary>
    /// Reads the double at +40. This double and the one at +48 are not part of Serialize.
    /// </summary>
    internal static unsafe double fhs(CContGroup* @this)
    {
        double result = *(double*)((nint)@this + 40);
        return result;
    }

    internal static unsafe void fht(CContGroup* @this, double kdh)
    {
        *(double*)((nint)@this + 40) = kdh;
    }

    internal static unsafe double fhu(CContGroup* @this)
    {
        double result = *(double*)((nint)@this + 48);
        return result;
    }

    internal static unsafe void fhv(CContGroup* @this, double kdh)
    {
        *(double*)((nint)@this + 48) = kdh;
    }

    /// <summary>
    /// Returns 0 for an index at or past the count at +24 instead of touching the array. Otherwise
    /// the element reports its own point count. Only the upper bound is tested.
    /// </summary>
    internal static unsafe int GetPointCount(CContGroup* @this, int index)
    {
        int result;
        if (index >= *(int*)((nint)@this + 24))
        {
            result = 0;
        }
        else
        {
            result = GetCount((CContPolyLine*)(*(int*)((nint)@this + 56) + index * 24));
        }

        return result;
    }

    internal static unsafe void SetPointCount(CContGroup* @this, int index, int cnt)
    {
        // Guarded by the count at +28, not the +24 used by GetPointCount and GetHeight. Out-of-range calls do
        // nothing.
        if (index < *(int*)((nint)@this + 28))
        {
            SetCount((CContPolyLine*)(*(int*)((nint)@this + 56) + index * 24), cnt);
        }
    }

    /// <summary>
    /// Allocates point storage for one element, and only when index is below the count at +28.
    /// </summary>
    internal static unsafe void AllocatePoints(CContGroup* @this, int index)
    {
        if (index < *(int*)((nint)@this + 28))
        {
            AllocPoints((CContPolyLine*)(*(int*)((nint)@this + 56) + index * 24));
        }
    }

    /// <summary>
    /// Releases one element's points, and only when index is below the count at +24.
    /// </summary>
    internal static unsafe void FreePoints(CContGroup* @this, int index)
    {
        if (index < *(int*)((nint)@this + 24))
        {
            FreePoints((CContPolyLine*)(*(int*)((nint)@this + 56) + index * 24));
        }
    }

    /// <summary>
    /// Returns 0.0 for an index at or past the count at +24. Otherwise it returns the element's z
    /// value.
    /// </summary>
    internal static unsafe double GetHeight(CContGroup* @this, int index)
    {
        double result;
        if (index >= *(int*)((nint)@this + 24))
        {
            result = 0.0;
        }
        else
        {
            result = GetZ((CContPolyLine*)(*(int*)((nint)@this + 56) + index * 24));
        }

        return result;
    }

    /// <summary>
    /// Uses the same +28 guard as SetPointCount, so an out-of-range index leaves every element
    /// unchanged.
    /// </summary>
    internal static unsafe void SetHeight(CContGroup* @this, int index, double z)
    {
        if (index < *(int*)((nint)@this + 28))
        {
            SetZ((CContPolyLine*)(*(int*)((nint)@this + 56) + index * 24), z);
        }
    }

    /// <summary>
    /// Only the base object is torn down, because the record owns no buffers.
    /// </summary>
    internal static unsafe void Destruct(CTriLineZokusei* @this)
    {
        Destruct((CObject*)@this);
    }

    internal static unsafe CTriLineZokusei* Assign(CTriLineZokusei* @this, CTriLineZokusei* source)
    {
        *(int*)((nint)@this + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)@this + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)@this + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)@this + 16) = *(int*)((nint)source + 16);
        *(double*)((nint)@this + 24) = *(double*)((nint)source + 24);

        return @this;
    }

    /// <summary>
    /// Only start (+4) and end (+8) go through the archive. The grid indices at +12 and +16 and the
    /// length at +24 are neither stored nor loaded.
    /// </summary>
    internal static unsafe void Serialize(CTriLineZokusei* @this, CArchive* archive, uint ver)
    {
        Serialize((CObject*)@this, archive);

        if (IsStoring(archive) != 0)
        {
            // WriteInt returns the archive, so the inner call runs first and start is written
            // before end. The load path nests ReadInt the same way.
            WriteInt(WriteInt(archive, *(int*)((nint)@this + 4)), *(int*)((nint)@this + 8));
            return;
        }

        ReadInt(ReadInt(archive, (int*)((nint)@this + 4)), (int*)((nint)@this + 8));
    }

    internal static unsafe int GetStart(CTriLineZokusei* @this)
    {
        int result = *(int*)((nint)@this + 4);
        return result;
    }

    internal static unsafe int GetEnd(CTriLineZokusei* @this)
    {
        int result = *(int*)((nint)@this + 8);
        return result;
    }

    internal static unsafe int GetIndexX(CTriLineZokusei* @this)
    {
        int result = *(int*)((nint)@this + 12);
        return result;
    }

    internal static unsafe int GetIndexY(CTriLineZokusei* @this)
    {
        int result = *(int*)((nint)@this + 16);
        return result;
    }

    internal static unsafe double GetLength(CTriLineZokusei* @this)
    {
        double result = *(double*)((nint)@this + 24);
        return result;
    }

    internal static unsafe void SetStart(CTriLineZokusei* @this, int st)
    {
        *(int*)((nint)@this + 4) = st;
    }

    internal static unsafe void SetEnd(CTriLineZokusei* @this, int ed)
    {
        *(int*)((nint)@this + 8) = ed;
    }

    internal static unsafe void SetIndexX(CTriLineZokusei* @this, int idx)
    {
        *(int*)((nint)@this + 12) = idx;
    }

    /// <summary>
    /// Each end is bucketed with truncation toward zero and then scaled by 10, and the stored index
    /// is the truncated mean. With sx 25, ex 47, mix 0 and ml 10, the buckets are 2 and 4, giving
    /// 20 and 40, and the result is 30.
    /// </summary>
    internal static unsafe void SetIndexX(CTriLineZokusei* @this, double sx, double ex, double mix, double ml)
    {
        int startIndex = (int)((sx - mix) / ml) * 10;
        int endIndex = (int)((ex - mix) / ml) * 10;

        *(int*)((nint)@this + 12) = (int)((startIndex + endIndex) * 0.5);
    }

    internal static unsafe void SetIndexY(CTriLineZokusei* @this, int idy)
    {
        *(int*)((nint)@this + 16) = idy;
    }

    /// <summary>
    /// Same calculation as the double overload of SetIndexX, using the y coordinates and miy. With
    /// sy 5, ey 15, miy 0 and ml 10, the buckets are 0 and 1, giving 0 and 10, and the result is
    /// (int)5.0 = 5.
    /// </summary>
    internal static unsafe void SetIndexY(CTriLineZokusei* @this, double sy, double ey, double miy, double ml)
    {
        int startIndex = (int)((sy - miy) / ml) * 10;
        int endIndex = (int)((ey - miy) / ml) * 10;

        *(int*)((nint)@this + 16) = (int)((startIndex + endIndex) * 0.5);
    }

    internal static unsafe void SetLength(CTriLineZokusei* @this, double ln)
    {
        *(double*)((nint)@this + 24) = ln;
    }

    /// <summary>
    /// Stores or loads a triangle-line list. The count at +4 comes first. On load, AllocElements
    /// then sizes the array before the records are read.
    /// </summary>
    internal static unsafe void Serialize(CTriLine* @this, CArchive* archive, uint ver)
    {
        Serialize((CObject*)@this, archive);

        if (IsStoring(archive) != 0)
        {
            WriteInt(archive, *(int*)((nint)@this + 4));
        }
        else
        {
            ReadInt(archive, (int*)((nint)@this + 4));
            AllocElements(@this);
        }

        // Elements sit 32 bytes apart from the pointer at +8. AllocElements runs after the count is read and
        // before this loop.
        for (int index = 0; index < *(int*)((nint)@this + 4); index++)
        {
            Serialize((CTriLineZokusei*)(*(int*)((nint)@this + 8) + index * 32), archive, ver);
        }
    }

    internal static unsafe int GetCount(CTriLine* @this)
    {
        int result = *(int*)((nint)@this + 4);
        return result;
    }

    internal static unsafe void SetCount(CTriLine* @this, int cnt)
    {
        *(int*)((nint)@this + 4) = cnt;
    }

    /// <summary>
    /// Turns the 32-bit int at +8 into a pointer to the first record. Records follow at 32-byte
    /// steps, the same stride Serialize uses.
    /// </summary>
    internal static unsafe CTriLineZokusei* GetData(CTriLine* @this)
    {
        CTriLineZokusei* result = (CTriLineZokusei*)*(int*)((nint)@this + 8);
        return result;
    }

    /// <summary>
    /// Reads the int at +4. This is separate from the entry count at +8 that GetCount returns.
    /// </summary>
    internal static unsafe int fjr(CDigitalMap* @this)
    {
        int result = *(int*)((nint)@this + 4);
        return result;
    }

    internal static unsafe void fjs(CDigitalMap* @this, int cnt)
    {
        *(int*)((nint)@this + 4) = cnt;
    }

    /// <summary>
    /// The count at +8 bounds the loops in ConfirmPendingFlags and ClearPendingFlags.
    /// </summary>
    internal static unsafe int GetCount(CDigitalMap* @this)
    {
        int result = *(int*)((nint)@this + 8);
        return result;
    }

    internal static unsafe void SetCount(CDigitalMap* @this, int cnt)
    {
        *(int*)((nint)@this + 8) = cnt;
    }

    /// <summary>
    /// Column count is at +12 and row count is at +16.
    /// </summary>
    internal static unsafe int GetColumnCount(CDigitalMap* @this)
    {
        int result = *(int*)((nint)@this + 12);
        return result;
    }

    internal static unsafe void SetColumnCount(CDigitalMap* @this, int cnt)
    {
        *(int*)((nint)@this + 12) = cnt;
    }

    internal static unsafe int GetRowCount(CDigitalMap* @this)
    {
        int result = *(int*)((nint)@this + 16);
        return result;
    }

    internal static unsafe void SetRowCount(CDigitalMap* @this, int cnt)
    {
        *(int*)((nint)@this + 16) = cnt;
    }

    /// <summary>
    /// Frees the buffer at +24 and then zeroes the field. A second call therefore finds zero and
    /// does nothing, and a map that never allocated the buffer is skipped.
    /// </summary>
    internal static unsafe void FreeValues(CDigitalMap* @this)
    {
        if (*(int*)((nint)@this + 24) != 0)
        {
            Free((void*)*(int*)((nint)@this + 24));
            *(int*)((nint)@this + 24) = 0;
        }
    }

    /// <summary>
    /// Same as FreeValues, for the buffer at +32.
    /// </summary>
    internal static unsafe void FreeFlags(CDigitalMap* @this)
    {
        if (*(int*)((nint)@this + 32) != 0)
        {
            Free((void*)*(int*)((nint)@this + 32));
            *(int*)((nint)@this + 32) = 0;
        }
    }

    internal static unsafe double GetMinX(CDigitalMap* @this)
    {
        double result = *(double*)((nint)@this + 40);
        return result;
    }

    internal static unsafe double GetMinY(CDigitalMap* @this)
    {
        double result = *(double*)((nint)@this + 48);
        return result;
    }

    /// <summary>
    /// An sw of 0 selects +56, and any other value selects +64. SetMinHeight makes the same choice,
    /// so a value stored with sw 1 is read back with any nonzero sw.
    /// </summary>
    internal static unsafe double GetMinHeight(CDigitalMap* @this, int sw)
    {
        double result;
        if (sw == 0)
        {
            result = *(double*)((nint)@this + 56);
        }
        else
        {
            result = *(double*)((nint)@this + 64);
        }

        return result;
    }

    internal static unsafe double GetMaxX(CDigitalMap* @this)
    {
        double result = *(double*)((nint)@this + 72);
        return result;
    }

    internal static unsafe double GetMaxY(CDigitalMap* @this)
    {
        double result = *(double*)((nint)@this + 80);
        return result;
    }

    /// <summary>
    /// Same selection as GetMinHeight, over +88 for sw 0 and +96 for any other sw.
    /// </summary>
    internal static unsafe double GetMaxHeight(CDigitalMap* @this, int sw)
    {
        double result;
        if (sw == 0)
        {
            result = *(double*)((nint)@this + 88);
        }
        else
        {
            result = *(double*)((nint)@this + 96);
        }

        return result;
    }

    internal static unsafe void SetMinX(CDigitalMap* @this, double xx)
    {
        *(double*)((nint)@this + 40) = xx;
    }

    internal static unsafe void SetMinY(CDigitalMap* @this, double yy)
    {
        *(double*)((nint)@this + 48) = yy;
    }

    internal static unsafe void SetMinHeight(CDigitalMap* @this, int sw, double kdh)
    {
        if (sw == 0)
        {
            *(double*)((nint)@this + 56) = kdh;
        }
        else
        {
            *(double*)((nint)@this + 64) = kdh;
        }
    }

    internal static unsafe void SetMaxX(CDigitalMap* @this, double xx)
    {
        *(double*)((nint)@this + 72) = xx;
    }

    internal static unsafe void SetMaxY(CDigitalMap* @this, double yy)
    {
        *(double*)((nint)@this + 80) = yy;
    }

    internal static unsafe void SetMaxHeight(CDigitalMap* @this, int sw, double kdh)
    {
        if (sw == 0)
        {
            *(double*)((nint)@this + 88) = kdh;
        }
        else
        {
            *(double*)((nint)@this + 96) = kdh;
        }
    }

    /// <summary>
    /// Per-axis pitches are at +128 (x) and +136 (y). GetEntryIndex does not read them; it takes a
    /// single step ms for both axes.
    /// </summary>
    internal static unsafe double GetPitchX(CDigitalMap* @this)
    {
        double result = *(double*)((nint)@this + 128);
        return result;
    }

    internal static unsafe double GetPitchY(CDigitalMap* @this)
    {
        double result = *(double*)((nint)@this + 136);
        return result;
    }

    internal static unsafe void SetPitchX(CDigitalMap* @this, double pt)
    {
        *(double*)((nint)@this + 128) = pt;
    }

    internal static unsafe void SetPitchY(CDigitalMap* @this, double py)
    {
        *(double*)((nint)@this + 136) = py;
    }

    /// <summary>
    /// Reads the double at +144, which flh writes.
    /// </summary>
    internal static unsafe double flf(CDigitalMap* @this)
    {
        double result = *(double*)((nint)@this + 144);
        return result;
    }

    internal static unsafe void flh(CDigitalMap* @this, double hh)
    {
        *(double*)((nint)@this + 144) = hh;
    }

    /// <summary>
    /// Snaps a map position to a cell. Adding 0.501 before Floor rounds up from just under the half
    /// step. With ms 10, mx 24.991 gives 2.4991 + 0.501, column 3, while 24.98 gives column 2.
    /// ms must be nonzero. Row is passed before column.
    /// </summary>
    internal static unsafe int GetEntryIndex(CDigitalMap* @this, double mx, double my, double ms)
    {
        // Math.Floor rounds toward negative infinity, so negative positions map to negative
        // indices. With ms 10, mx -5 gives Floor(0.001) = 0, while mx -6 gives Floor(-0.099) = -1.
        double column = Math.Floor(mx / ms + 0.501);
        double row = Math.Floor(my / ms + 0.501);
        int columnIndex = (int)column;
        int rowIndex = (int)row;

        return GetCellIndex(@this, rowIndex, columnIndex);
    }

    /// <summary>
    /// Entries whose GetFlag value is 2 become 1, over the count from GetCount; other values are left as
    /// they are.
    /// </summary>
    internal static unsafe void ConfirmPendingFlags(CDigitalMap* @this)
    {
        int count = GetCount(@this);

        int index;
        for (index = 0; index < count; index++)
        {
            if (GetFlag(@this, index) == 2)
            {
                SetFlag(@this, index, 1);
            }
        }
    }

    /// <summary>
    /// Entries whose flag is 2 become 0, and other values stay. Calling this or ConfirmPendingFlags
    /// settles every entry flagged 2 to either 0 or 1.
    /// </summary>
    internal static unsafe void ClearPendingFlags(CDigitalMap* @this)
    {
        int count = GetCount(@this);

        int index;
        for (index = 0; index < count; index++)
        {
            if (GetFlag(@this, index) == 2)
            {
                SetFlag(@this, index, 0);
            }
        }
    }

    /// <summary>
    /// The point list is embedded at +4. An empty list returns 0 without asking the list for its
    /// count.
    /// </summary>
    internal static unsafe int GetCount(CPolyLine* @this)
    {
        int result;
        if (IsEmpty((CPointDList*)((nint)@this + 4)) != 0)
        {
            result = 0;
        }
        else
        {
            result = GetCount((CPointDList*)((nint)@this + 4));
        }

        return result;
    }

    /// <summary>
    /// Appends at the tail, so points are kept in the order they were added.
    /// </summary>
    internal static unsafe void AddPoint(CPolyLine* @this, CPointD* aPoint)
    {
        AddTail((CPointDList*)((nint)@this + 4), aPoint);
    }

    internal static unsafe __POSITION* GetHeadPosition(CPolyLine* @this)
    {
        __POSITION* result = GetHeadPosition((CPointDList*)((nint)@this + 4));
        return result;
    }

    internal static unsafe __POSITION* GetTailPosition(CPolyLine* @this)
    {
        __POSITION* result = GetTailPosition((CPointDList*)((nint)@this + 4));
        return result;
    }

    /// <summary>
    /// Destruction passes through the base list to CObList RemoveAll, which empties the list.
    /// </summary>
    internal static unsafe void Destruct(CPolyLineList* @this)
    {
        Destruct((CPolyLineListBase*)@this);
    }

    internal static unsafe void Destruct(CPolyLineListBase* @this)
    {
        RemoveAll((CObList*)@this);
    }

    /// <summary>
    /// When storing, nothing beyond the base object is written. All of the work below happens on
    /// load and rebuilds state from the fields at +32 and +40.
    /// </summary>
    internal static unsafe void Serialize(CAveArea* @this, CArchive* archive, uint ver)
    {
        Serialize((CObject*)@this, archive);

        if (IsStoring(archive) != 0)
        {
            return;
        }

        *(int*)((nint)@this + 36) = *(int*)((nint)@this + 32) / *(int*)((nint)@this + 40) * *(int*)((nint)@this + 40) + *(int*)((nint)@this + 40);
        // The value just set at +36 is +32 rounded down to a multiple of the step at +40, plus one
        // step. 25 with step 10 gives 30, and 30 gives 40, so for a positive step it lies strictly
        // above +32. A zero step divides by zero. FreeValues then frees and clears +44 before AllocElements, ClearElements
        // and ResetGridIndices run.
        FreeValues(@this);
        AllocElements(@this);
        ClearElements(@this);
        ResetGridIndices(@this);
    }

    /// <summary>
    /// The poly-line list is a CObList embedded at +4. Its count is read only when IsEmpty reports
    /// nonzero entries.
    /// </summary>
    internal static unsafe int GetPolyLineCount(CAveArea* @this)
    {
        int result;
        if (IsEmpty((CObList*)((nint)@this + 4)) != 0)
        {
            result = 0;
        }
        else
        {
            result = GetCount((CObList*)((nint)@this + 4));
        }

        return result;
    }

    /// <summary>
    /// The poly-line is added to the tail as a CObject through the typed wrapper, so GetNext yields
    /// poly-lines in insertion order.
    /// </summary>
    internal static unsafe void AddPolyLine(CAveArea* @this, CPolyLine* pline)
    {
        AddTail((CPolyLineList*)((nint)@this + 4), pline);
    }

    /// <summary>
    /// Frees the value buffer at +44 and zeroes the field, so repeated calls are harmless.
    /// Serialize relies on this before reallocating.
    /// </summary>
    internal static unsafe void FreeValues(CAveArea* @this)
    {
        if (*(int*)((nint)@this + 44) != 0)
        {
            Free((void*)*(int*)((nint)@this + 44));
            *(int*)((nint)@this + 44) = 0;
        }
    }

    internal static unsafe __POSITION* GetHeadPosition(CAveArea* @this)
    {
        __POSITION* result = GetHeadPosition((CObList*)((nint)@this + 4));
        return result;
    }

    /// <summary>
    /// GetNext advances aPos, so repeated calls walk the list.
    /// </summary>
    internal static unsafe CPolyLine* GetNext(CAveArea* @this, __POSITION** aPos)
    {
        // The list hands back the slot that holds the element. Reading that slot as a 32-bit int
        // yields the poly-line pointer.
        CPolyLine* result = (CPolyLine*)*(int*)GetNext((CPolyLineListBase*)((nint)@this + 4), aPos);
        return result;
    }

    /// <summary>
    /// Value count is at +32, capacity is at +36, and the capacity step is at +40.
    /// </summary>
    internal static unsafe int GetValueCount(CAveArea* @this)
    {
        int result = *(int*)((nint)@this + 32);
        return result;
    }

    internal static unsafe void SetValueCount(CAveArea* @this, int cnt)
    {
        *(int*)((nint)@this + 32) = cnt;
    }

    internal static unsafe int GetCapacity(CAveArea* @this)
    {
        int result = *(int*)((nint)@this + 36);
        return result;
    }

    /// <summary>
    /// Adds one step to the capacity, so 30 with step 10 becomes 40. The buffer at +44 is not
    /// reallocated here.
    /// </summary>
    internal static unsafe void GrowCapacity(CAveArea* @this)
    {
        *(int*)((nint)@this + 36) = *(int*)((nint)@this + 36) + *(int*)((nint)@this + 40);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetData(CTablet* @this, CPointD* point1, CPointD* point2, double* realValue, int* intValue)
    {
        Assign(point1, (CPointD*)@this);
        Assign(point2, (CPointD*)((nint)@this + 24));
        *realValue = *(double*)((nint)@this + 48);
        *intValue = *(int*)((nint)@this + 56);

        return true;
    }

    /// <summary>
    /// Delegates to CObList GetNext, which throws when the position is null.
    /// </summary>
    internal static unsafe CPolyLine** GetNext(CPolyLineListBase* @this, __POSITION** rPosition)
    {
        CPolyLine** result = (CPolyLine**)GetNext((CObList*)@this, rPosition);
        return result;
    }

    internal static unsafe __POSITION* AddTail(CPolyLineList* @this, CPolyLine* newElement)
    {
        __POSITION* result = AddTail((CObList*)@this, (CObject*)newElement);
        return result;
    }

    /// <summary>
    /// List layout: the head node is at +4, the tail node at +8 and the count at +12.
    /// </summary>
    internal static unsafe int GetCount(CPointDList* @this)
    {
        int result = *(int*)((nint)@this + 12);
        return result;
    }

    internal static unsafe int IsEmpty(CPointDList* @this)
    {
        int result;
        if (*(int*)((nint)@this + 12) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe CPointD* GetHead(CPointDList* @this)
    {
        // An empty list has a zero head, and the call then throws instead of returning a pointer.
        // The point data starts 8 bytes into a node, after the next and previous links.
        if (*(int*)((nint)@this + 4) == 0)
        {
            AfxThrowInvalidArgException();
        }

        CPointD* result = (CPointD*)(*(int*)((nint)@this + 4) + 8);
        return result;
    }

    internal static unsafe CPointD* GetTail(CPointDList* @this)
    {
        // Same as GetHead but for the tail node at +8.
        if (*(int*)((nint)@this + 8) == 0)
        {
            AfxThrowInvalidArgException();
        }

        CPointD* result = (CPointD*)(*(int*)((nint)@this + 8) + 8);
        return result;
    }

    internal static unsafe __POSITION* GetHeadPosition(CPointDList* @this)
    {
        __POSITION* result = (__POSITION*)*(int*)((nint)@this + 4);
        return result;
    }

    internal static unsafe __POSITION* GetTailPosition(CPointDList* @this)
    {
        __POSITION* result = (__POSITION*)*(int*)((nint)@this + 8);
        return result;
    }

    /// <summary>
    /// The caller must pass a non-null position, because no check is made here, unlike in the
    /// CObList version. The node's first word, its next link, becomes the new position, and the
    /// data at +8 is returned.
    /// </summary>
    internal static unsafe CPointD* GetNext(CPointDList* @this, __POSITION** rPosition)
    {
        CPointDList.CNode* node = (CPointDList.CNode*)*(int*)rPosition;
        *(int*)rPosition = *(int*)node;
        CPointD* result = (CPointD*)((nint)node + 8);

        return result;
    }

    /// <summary>
    /// Like GetNext but moves to the previous node, held in the node's second word.
    /// </summary>
    internal static unsafe CPointD* GetPrev(CPointDList* @this, __POSITION** rPosition)
    {
        CPointDList.CNode* node = (CPointDList.CNode*)*(int*)rPosition;
        *(int*)rPosition = *(int*)((nint)node + 4);
        CPointD* result = (CPointD*)((nint)node + 8);

        return result;
    }

    /// <summary>
    /// A position is the address of a node, so the point is found 8 bytes past it without walking
    /// the list.
    /// </summary>
    internal static unsafe CPointD* GetAt(CPointDList* @this, __POSITION* position)
    {
        CPointD* result = (CPointD*)((nint)position + 8);
        return result;
    }

    /// <summary>
    /// Returns null for an index that is negative or not below the count. Otherwise it follows next
    /// links from the head.
    /// </summary>
    internal static unsafe __POSITION* FindIndex(CPointDList* @this, int nIndex)
    {
        __POSITION* result;
        if (nIndex >= *(int*)((nint)@this + 12) || nIndex < 0)
        {
            result = null;
        }
        else
        {
            CPointDList.CNode* node = (CPointDList.CNode*)*(int*)((nint)@this + 4);

            while (true)
            {
                // The post-decrement makes the loop move nIndex times. For nIndex 2 it moves on at
                // 2 and at 1 and stops at 0, ending on the third node.
                int current = nIndex;
                nIndex--;

                if (current == 0)
                {
                    break;
                }

                node = (CPointDList.CNode*)*(int*)node;
            }

            result = (__POSITION*)node;
        }

        return result;
    }

    internal static unsafe CObject** GetNext(CObList* @this, __POSITION** rPosition)
    {
        CObList.CNode* node = (CObList.CNode*)*(int*)rPosition;
        // A null position throws rather than being read through, so walking past the last node is
        // caught here.
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }

        *(int*)rPosition = *(int*)node;
        CObject** result = (CObject**)((nint)node + 8);

        return result;
    }

    internal static unsafe int GetCount(CObList* @this)
    {
        int result = *(int*)((nint)@this + 12);
        return result;
    }

    internal static unsafe int IsEmpty(CObList* @this)
    {
        int result;
        if (*(int*)((nint)@this + 12) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe __POSITION* GetHeadPosition(CObList* @this)
    {
        __POSITION* result = (__POSITION*)*(int*)((nint)@this + 4);
        return result;
    }

    /// <summary>
    /// Throws an archive exception when Read supplies fewer bytes than asked, so a truncated stream
    /// never leaves a partly filled buffer unnoticed.
    /// </summary>
    internal static unsafe void EnsureRead(CArchive* @this, void* lpBuf, uint nCount)
    {
        if (Read(@this, lpBuf, nCount) != nCount)
        {
            AfxThrowArchiveException(3, 0);
        }
    }

    internal static unsafe void SerializeElements(CArchive* ar, CPointD* pElements, int nCount)
    {
        // A null array is accepted only when the count is 0. In that case both loops run zero
        // times.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        if (IsStoring(ar) != 0)
        {
            uint remaining = (uint)nCount;
            CPointD* point = pElements;

            while (remaining > 0u)
            {
                uint chunk;

                // 89478485 is int.MaxValue / 24 rounded down. Each chunk is therefore at most
                // 2147483640 bytes and fits in a signed 32-bit byte count.
                if (remaining >= 89478485u)
                {
                    chunk = 89478485u;
                }
                else
                {
                    chunk = remaining;
                }

                Write(ar, point, chunk * 24u);
                remaining -= chunk;
                // Advances by bytes rather than by elements, so the next chunk starts right after
                // the last 24-byte point written.
                point = (CPointD*)((nint)point + (int)(chunk * 24u));
            }

            return;
        }

        uint remainingToRead = (uint)nCount;
        CPointD* pointToRead = pElements;

        while (remainingToRead > 0u)
        {
            uint chunkRead;

            if (remainingToRead >= 89478485u)
            {
                chunkRead = 89478485u;
            }
            else
            {
                chunkRead = remainingToRead;
            }

            // EnsureRead is used here instead of Read, so a short read throws before the pointer
            // moves on.
            EnsureRead(ar, pointToRead, chunkRead * 24u);
            remainingToRead -= chunkRead;
            pointToRead = (CPointD*)((nint)pointToRead + (int)(chunkRead * 24u));
        }
    }

    internal static unsafe void* data(CPlex* @this)
    {
        void* result = (void*)((nint)@this + 8);
        return result;
    }

    /// <summary>
    /// Placement form that ignores the size and returns _Where unchanged, so construction happens
    /// in memory the caller already owns.
    /// </summary>
    internal static unsafe void* @new(uint _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// The matching placement delete does nothing, because no memory was allocated.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1)
    {
    }

    /// <summary>
    /// Returns the archive so reads can be nested, as CTriLineZokusei Serialize does.
    /// </summary>
    internal static unsafe CArchive* ReadInt(CArchive* @this, int* i)
    {
        CArchive* result = Read(@this, i);
        return result;
    }

    internal static unsafe CArchive* WriteInt(CArchive* @this, int i)
    {
        CArchive* result = Write(@this, i);

        return result;
    }

    /// <summary>
    /// The reverse of IsStoring: nonzero when loading.
    /// </summary>
    internal static unsafe int IsLoading(CArchive* @this)
    {
        int result;
        if ((*(int*)((nint)@this + 24) & 1) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe int IsStoring(CArchive* @this)
    {
        int result;
        if ((*(int*)((nint)@this + 24) & 1) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe AFX_CLASSINIT* Construct(AFX_CLASSINIT* @this, CRuntimeClass* pNewClass)
    {
        AfxClassInit(pNewClass);

        return @this;
    }

    /// <summary>
    /// Only the CDialog base is destroyed.
    /// </summary>
    internal static unsafe void Destruct(CKaku_Idou* @this)
    {
        Destruct((CDialog*)@this);
    }

    /// <summary>
    /// Only the CDialog base is destroyed.
    /// </summary>
    internal static unsafe void Destruct(Suisin* @this)
    {
        Destruct((CDialog*)@this);
    }

    /// <summary>
    /// Shifts the point by (-kx, -ky), rotates it with cs and sn, scales it by scl and adds (gx,
    /// gy). With k at the origin, cs 0 and sn 1, the point (1, 0) becomes (0, -1) before scaling.
    /// It always returns 0.
    /// </summary>
    internal static unsafe int dcal_cvt(double xa, double ya, double kx, double ky, double cs, double sn, double scl, double gx, double gy, double* xk, double* yk)
    {
        double dx = xa - kx;
        double dy = ya - ky;
        double rx = dx * cs + dy * sn;
        double ry = dy * cs - dx * sn;

        *xk = gx + rx * scl;
        *yk = gy + ry * scl;

        return 0;
    }

    /// <summary>
    /// Projects C onto line AB. The result is 0 when the foot lies on the segment, 1 when it lies
    /// beyond either end, and -1 when A and B nearly coincide. With A (0,0), B (10,0) and C (4,3),
    /// the dot product is 40 and the squared length is 100. The ratio is 0.4, the foot is (4,0),
    /// and the result is 0.
    /// </summary>
    internal static unsafe int dcal_asi(double xa, double ya, double xb, double yb, double xc, double yc, double* xk, double* yk)
    {
        double dot = dcal_vec1(xa, ya, xb, yb, xa, ya, xc, yc);
        double lengthSquared = (xa - xb) * (xa - xb) + (ya - yb) * (ya - yb);
        int result;

        if (Math.Abs(lengthSquared) < 1E-10)
        {
            result = -1;
        }
        else
        {
            double ratio = dot / lengthSquared;

            *xk = xa * (1.0 - ratio) + ratio * xb;
            *yk = ya * (1.0 - ratio) + ratio * yb;

            if (ratio <= 1.0 && ratio >= 0.0)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }
        }

        return result;
    }

    /// <summary>
    /// Dot product of vectors AB and CD.
    /// </summary>
    internal static double dcal_vec1(double xa, double ya, double xb, double yb, double xc, double yc, double xd, double yd)
    {
        double result = (xb - xa) * (xd - xc) + (yb - ya) * (yd - yc);
        return result;
    }

    /// <summary>
    /// Cross product of AB and CD. Its sign shows which side CD turns to relative to AB, and zero
    /// means the vectors are parallel.
    /// </summary>
    internal static double dcal_vec2(double xa, double ya, double xb, double yb, double xc, double yc, double xd, double yd)
    {
        double result = (xb - xa) * (yd - yc) - (yb - ya) * (xd - xc);
        return result;
    }

    /// <summary>
    /// Intersects line AB with line CD. It returns -1 when they are parallel within 1E-10, 0 when
    /// the crossing lies on both segments, and 1 otherwise. With A (0,0), B (2,0), C (1,-1) and D
    /// (1,1), both ratios are 0.5, so the point is (1,0) and the result is 0.
    /// </summary>
    internal static unsafe int dcal_ktn(double xa, double ya, double xb, double yb, double xc, double yc, double xd, double yd, double* xk, double* yk)
    {
        double denominatorAB = dcal_vec2(xa, ya, xb, yb, xc, yc, xd, yd);
        double denominatorCD = dcal_vec2(xc, yc, xd, yd, xa, ya, xb, yb);
        double numeratorAB = dcal_vec2(xa, ya, xc, yc, xc, yc, xd, yd);
        double numeratorCD = dcal_vec2(xc, yc, xa, ya, xa, ya, xb, yb);
        int result;

        if (Math.Abs(denominatorAB) < 1E-10)
        {
            result = -1;
        }
        else
        {
            double ratioAB = numeratorAB / denominatorAB;
            // denominatorCD is the negated denominatorAB, so the test on denominatorAB alone also
            // keeps this division away from zero.
            double ratioCD = numeratorCD / denominatorCD;

            // The point is computed from whichever segment has the smaller absolute ratio. On a
            // tie segment AB is used.
            if (Math.Abs(ratioAB) <= Math.Abs(ratioCD))
            {
                *xk = xa * (1.0 - ratioAB) + ratioAB * xb;
                *yk = ya * (1.0 - ratioAB) + ratioAB * yb;
            }
            else
            {
                *xk = xc * (1.0 - ratioCD) + ratioCD * xd;
                *yk = yc * (1.0 - ratioCD) + ratioCD * yd;
            }

            if (ratioAB < 0.0)
            {
                result = 1;
            }
            else if (ratioAB > 1.0)
            {
                result = 1;
            }
            else if (ratioCD < 0.0)
            {
                result = 1;
            }
            else if (ratioCD > 1.0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
        }

        return result;
    }

    /// <summary>
    /// Same intersection as dcal_ktn, but the result is a bit set: 1 when the point is off AB, 2
    /// when it is off CD, 3 when it is off both, and -1 when the lines are parallel.
    /// </summary>
    internal static unsafe int dcal_ktn1(double xa, double ya, double xb, double yb, double xc, double yc, double xd, double yd, double* xk, double* yk)
    {
        double denominatorAB = dcal_vec2(xa, ya, xb, yb, xc, yc, xd, yd);
        double denominatorCD = dcal_vec2(xc, yc, xd, yd, xa, ya, xb, yb);
        double numeratorAB = dcal_vec2(xa, ya, xc, yc, xc, yc, xd, yd);
        double numeratorCD = dcal_vec2(xc, yc, xa, ya, xa, ya, xb, yb);
        int result;

        if (Math.Abs(denominatorAB) < 1E-10)
        {
            result = -1;
        }
        else
        {
            double ratioAB = numeratorAB / denominatorAB;
            double ratioCD = numeratorCD / denominatorCD;

            if (Math.Abs(ratioAB) <= Math.Abs(ratioCD))
            {
                *xk = xa * (1.0 - ratioAB) + ratioAB * xb;
                *yk = ya * (1.0 - ratioAB) + ratioAB * yb;
            }
            else
            {
                *xk = xc * (1.0 - ratioCD) + ratioCD * xd;
                *yk = yc * (1.0 - ratioCD) + ratioCD * yd;
            }

            int flags = 0;

            if (ratioAB < 0.0 || ratioAB > 1.0)
            {
                flags++;
            }

            if (ratioCD < 0.0 || ratioCD > 1.0)
            {
                flags += 2;
            }

            result = flags;
        }

        return result;
    }

    /// <summary>
    /// Returns the point at distance rl from B, at right angles to AB. It interpolates from B
    /// toward B plus AB's direction turned a quarter. With A (0,0), B (10,0) and rl 2, the turned
    /// point is (10,10), the ratio is 0.2, and the result is (10,2).
    /// </summary>
    internal static unsafe int jcal_vrt(double xa, double ya, double xb, double yb, double rl, double* xk, double* yk)
    {
        double length = Math.Sqrt((xa - xb) * (xa - xb) + (ya - yb) * (ya - yb));
        int result;

        if (Math.Abs(length) < 1E-10)
        {
            result = -1;
        }
        else
        {
            double ratio = rl / length;

            *xk = xb * (1.0 - ratio) + ratio * (xb - yb + ya);
            *yk = yb * (1.0 - ratio) + ratio * (yb - xa + xb);

            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Extends the line from A through B by rl past B, using the ratio (length + rl) / length. With
    /// A (0,0), B (10,0) and rl 2, the ratio is 1.2 and the result is (12,0). A negative rl stops
    /// short of B.
    /// </summary>
    internal static unsafe int jcal_hrz(double xa, double ya, double xb, double yb, double rl, double* xk, double* yk)
    {
        double length = Math.Sqrt((xa - xb) * (xa - xb) + (ya - yb) * (ya - yb));
        int result;

        if (Math.Abs(length) < 1E-10)
        {
            result = -1;
        }
        else
        {
            double ratio = (length + rl) / length;

            *xk = xa * (1.0 - ratio) + ratio * xb;
            *yk = ya * (1.0 - ratio) + ratio * yb;

            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Both angles around the centre are moved into [0, 2π), and their difference is moved there
    /// too. A at 90 degrees and B at 0 degrees give π/2, and swapping them gives 3π/2.
    /// </summary>
    internal static double jcal_rad(double bx, double by, double xa, double ya, double xb, double yb)
    {
        double fullTurn = 2.0 * Math.PI;
        double angleA = Math.Atan2(ya - by, xa - bx);
        double angleB = Math.Atan2(yb - by, xb - bx);

        if (angleA < 0.0)
        {
            angleA += fullTurn;
        }

        if (angleB < 0.0)
        {
            angleB += fullTurn;
        }

        double difference = angleA - angleB;
        if (difference < 0.0)
        {
            difference += fullTurn;
        }

        return difference;
    }

    /// <summary>
    /// The rectangle is left, top, right, bottom at offsets 0, 4, 8 and 12. Left 10 with right 5
    /// becomes left 5 with right 10, and top and bottom are ordered the same way.
    /// </summary>
    internal static unsafe void NormalizeRect(CRect* @this)
    {
        if (*(int*)@this > *(int*)((nint)@this + 8))
        {
            int temp = *(int*)@this;
            *(int*)@this = *(int*)((nint)@this + 8);
            *(int*)((nint)@this + 8) = temp;
        }

        if (*(int*)((nint)@this + 4) > *(int*)((nint)@this + 12))
        {
            int temp = *(int*)((nint)@this + 4);
            *(int*)((nint)@this + 4) = *(int*)((nint)@this + 12);
            *(int*)((nint)@this + 12) = temp;
        }
    }

    internal static unsafe CRect* Construct(CRect* @this)
    {
        *(int*)@this = 0;
        *(int*)((nint)@this + 4) = 0;
        *(int*)((nint)@this + 8) = 0;
        *(int*)((nint)@this + 12) = 0;
 
        return @this;
    }

    /// <summary>
    /// Returns the message map built for CHRB_WINApp.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetMessageMap(CHRB_WINApp* @this)
    {
        AFX_MSGMAP* result = messageMap_CHRB_WINApp();
        return result;
    }

    /// <summary>
    /// The base exchange runs first. Control ID 1104 is then bound to the window member at +168.
    /// </summary>
    internal static unsafe void DoDataExchange(CAboutDlg* @this, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)@this, pDX);
        DDX_Control(pDX, 1104, (CWnd*)((nint)@this + 168));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CAboutDlg* @this)
    {
        AFX_MSGMAP* result = messageMap_CAboutDlg();
        return result;
    }

    /// <summary>
    /// end_logout runs with ProtectType before the base ExitInstance, and the base's exit code is
    /// returned unchanged.
    /// </summary>
    internal static unsafe int ExitInstance(CHRB_WINApp* @this)
    {
        end_logout(ProtectType);
        int result = ExitInstance((CWinApp*)@this);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqual(ATL.CStringT* str1, sbyte* psz2)
    {
        // Any nonzero result from Compare counts as unequal.
        int compared = Compare(str1, psz2);

        return compared != 0;
    }

    /// <summary>
    /// The recovery ping interval is fixed at 5000, the recovery parameter is null and the restart
    /// flags are 0.
    /// </summary>
    internal static unsafe uint GetApplicationRecoveryPingInterval(CWinApp* @this)
    {
        return 5000u;
    }

    internal static unsafe void* GetApplicationRecoveryParameter(CWinApp* @this)
    {
        return null;
    }

    internal static unsafe uint GetApplicationRestartFlags(CWinApp* @this)
    {
        return 0u;
    }

    internal static unsafe int RestoreAutosavedFilesAtRestart(CWinApp* @this)
    {
        // Each restart query masks one bit of the flags at +172 and returns the masked value
        // rather than 1. This one returns 32 when set, and the others return 16, 8, 4, 2 and 1.
        int result = *(int*)((nint)@this + 172) & 32;

        return result;
    }

    internal static unsafe int ReopenPreviousFilesAtRestart(CWinApp* @this)
    {
        int result = *(int*)((nint)@this + 172) & 16;
        return result;
    }

    internal static unsafe int SupportsAutosaveAtInterval(CWinApp* @this)
    {
        int result = *(int*)((nint)@this + 172) & 8;
        return result;
    }

    internal static unsafe int SupportsAutosaveAtRestart(CWinApp* @this)
    {
        int result = *(int*)((nint)@this + 172) & 4;
        return result;
    }

    internal static unsafe int SupportsApplicationRecovery(CWinApp* @this)
    {
        int result = *(int*)((nint)@this + 172) & 2;

        return result;
    }

    internal static unsafe int SupportsRestartManager(CWinApp* @this)
    {
        int result = *(int*)((nint)@this + 172) & 1;

        return result;
    }

    internal static unsafe int PostMessage(CWnd* @this, uint message, uint wParam, int lParam)
    {
        // The window handle is the int at +32 of the CWnd. The message is posted without waiting.
        int result = PostMessageA(*(int*)((nint)@this + 32), message, wParam, lParam);
        return result;
    }

    internal static unsafe CWinApp* AfxGetApp()
    {
        // The application object pointer is the 32-bit int at +4 of the module state.
        CWinApp* result = (CWinApp*)*(int*)((nint)AfxGetModuleState() + 4);

        return result;
    }

    internal static unsafe HICON__* LoadIcon(CWinApp* @this, uint nIDResource)
    {
        // Finds the module that holds the resource first, so the icon is loaded from that module's
        // instance.
        HINSTANCE__* hInstance = AfxFindResourceHandle((ushort)nIDResource, 14);
        HICON__* result = LoadIconW(hInstance, (ushort)nIDResource);

        return result;
    }

    internal static unsafe ATL.CTime* Construct(ATL.CTime* @this, long time)
    {
        *(long*)@this = time;
        return @this;
    }

    internal static unsafe ATL.CTime* GetCurrentTime(ATL.CTime* @this)
    {
        // _time64(0) returns the current time without also storing it through a pointer, and the
        // value is then kept in the 64-bit field at offset 0.
        long aTime = _time64(0);
        Construct(@this, aTime);

        return @this;
    }

    internal static unsafe void UpdateWindow(CWnd* @this)
    {
        // Calls the platform UpdateWindow on the handle at +32.
        UpdateWindow(*(int*)((nint)@this + 32));
    }

    internal static unsafe int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
    {
        // Calls the ANSI message box and returns the button value it reports.
        int result = MessageBoxA(hWnd, lpText, lpCaption, uType);

        return result;
    }

    internal static unsafe CRuntimeClass* GetBaseClass_CHRB_WINDoc()
    {
        // CHRB_WINDoc reports CDocument as its base runtime class.
        CRuntimeClass* result = classCDocument();
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CHRB_WINDoc* @this)
    {
        // Returns the message map built for CHRB_WINDoc.
        AFX_MSGMAP* result = messageMap_CHRB_WINDoc();
        return result;
    }

    internal static unsafe void SetPathName(CHRB_WINDoc* @this, sbyte* lpszPathName, int bAddToMRU)
    {
        // The path is first copied into the string at +2144, and only then is the base document
        // given it along with the MRU flag.
        Assign((ATL.CStringT*)((nint)@this + 2144), lpszPathName);
        SetPathName((CDocument*)@this, lpszPathName, bAddToMRU);
    }
}
