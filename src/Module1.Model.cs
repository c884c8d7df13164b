/*
 * Reads and writes the fields of fixed-layout records through raw pointers. Each method takes the
 * record as `a` and reaches a field by adding a fixed byte offset to it, so these offsets define
 * the layout every caller shares. The records are line and block attributes, block headers,
 * calculation areas and values, contour parameters, points and polylines. Buffers are held as
 * 32-bit addresses in int slots; AllocBuffer and AllocPoints fill those slots, and Free or
 * DeleteArray release them. Assign and Copy copy fields one by one. Each Serialize writes and
 * reads the same fields in the same order through a CArchive.
 */
using System;

partial class Module1
{
    /// <summary>
    /// Copies every field of a line attribute record into `a` and returns `a`: two points at
    /// offsets 0 and 24, nine ints from 48 to 80, doubles at 88 and 96, and the int at 104. The
    /// four bytes at 84 are not copied. The ints at 56 to 68 are copied even though no setter below
    /// writes them.
    /// </summary>
    internal static unsafe CLineZokusei* Copy(CLineZokusei* a, CLineZokusei* source)
    {
        // The first point spans offsets 0–23, so SetPosition1 writes inside it at 8 and 16. The
        // second point starts at 24 and holds the values SetPosition2 writes at 32 and 40.
        Assign((CPointD*)a, (CPointD*)source);
        Assign((CPointD*)((nint)a + 24), (CPointD*)((nint)source + 24));
        *(int*)((nint)a + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)a + 52) = *(int*)((nint)source + 52);
        *(int*)((nint)a + 56) = *(int*)((nint)source + 56);
        *(int*)((nint)a + 60) = *(int*)((nint)source + 60);
        *(int*)((nint)a + 64) = *(int*)((nint)source + 64);
        *(int*)((nint)a + 68) = *(int*)((nint)source + 68);
        *(int*)((nint)a + 72) = *(int*)((nint)source + 72);
        *(int*)((nint)a + 76) = *(int*)((nint)source + 76);
        *(int*)((nint)a + 80) = *(int*)((nint)source + 80);
        *(double*)((nint)a + 88) = *(double*)((nint)source + 88);
        *(double*)((nint)a + 96) = *(double*)((nint)source + 96);
        *(int*)((nint)a + 104) = *(int*)((nint)source + 104);
        return a;
    }

    /// <summary>
    /// The point number is the int at offset 0 of a CLine.
    /// </summary>
    internal static unsafe int GetPointNo(CLine* a)
    {
        return *(int*)a;
    }

    /// <summary>
    /// Returns the int stored right after the point number, at offset 4.
    /// </summary>
    internal static unsafe int ezn(CLine* a)
    {
        return *(int*)((nint)a + 1 * 4);
    }

    /// <summary>
    /// Overwrites the int at offset 0 with no range check and always reports success.
    /// </summary>
    internal static unsafe bool SetPointNo(CLine* a, int pn)
    {
        *(int*)a = pn;
        return true;
    }

    /// <summary>
    /// The CLine keeps the address of its attribute array as an int at offset 8.
    /// </summary>
    internal static unsafe void Destruct(CLine* a)
    {
        CLineZokusei* attribute = (CLineZokusei*)*(int*)((nint)a + 2 * 4);
        // A zero slot skips the release entirely. Otherwise the array goes to DeleteArray with the
        // argument 3. The slot itself is not cleared afterwards.
        void* released = attribute != null ? DeleteArray(attribute, 3u) : null;
    }

    /// <summary>
    /// Writes x and y at offsets 8 and 16, inside the first point that Copy copies as a whole.
    /// </summary>
    internal static unsafe bool SetPosition1(CLineZokusei* a, double x, double y)
    {
        *(double*)((nint)a + 8) = x;
        *(double*)((nint)a + 16) = y;
        return true;
    }

    /// <summary>
    /// Writes x and y at 32 and 40, inside the second point, which starts at offset 24.
    /// </summary>
    internal static unsafe bool SetPosition2(CLineZokusei* a, double x, double y)
    {
        *(double*)((nint)a + 32) = x;
        *(double*)((nint)a + 40) = y;
        return true;
    }

    /// <summary>
    /// The three point numbers sit at 48, 52 and 72, so the third one is not next to the first two.
    /// </summary>
    internal static unsafe bool SetPointNo1(CLineZokusei* a, int pn)
    {
        *(int*)((nint)a + 48) = pn;
        return true;
    }

    internal static unsafe bool SetPointNo2(CLineZokusei* a, int pn)
    {
        *(int*)((nint)a + 52) = pn;
        return true;
    }

    internal static unsafe bool SetPointNo3(CLineZokusei* a, int pn)
    {
        *(int*)((nint)a + 72) = pn;
        return true;
    }

    /// <summary>
    /// The int at 76 lies between point number 3 (at 72) and the table value (at 80).
    /// </summary>
    internal static unsafe bool SetLs(CLineZokusei* a, int ls)
    {
        *(int*)((nint)a + 76) = ls;
        return true;
    }

    internal static unsafe bool SetTbl(CLineZokusei* a, int tbl)
    {
        *(int*)((nint)a + 80) = tbl;
        return true;
    }

    /// <summary>
    /// The double at 88 is the first field after the skipped bytes at 84. GetRf reads it back.
    /// </summary>
    internal static unsafe bool SetRf(CLineZokusei* a, double rf)
    {
        *(double*)((nint)a + 88) = rf;
        return true;
    }

    internal static unsafe bool SetKt(CLineZokusei* a, double kt)
    {
        *(double*)((nint)a + 96) = kt;
        return true;
    }

    /// <summary>
    /// The flag is the last field, at offset 104, and it is copied by Copy.
    /// </summary>
    internal static unsafe bool SetFlag(CLineZokusei* a, int fl)
    {
        *(int*)((nint)a + 104) = fl;
        return true;
    }

    /// <summary>
    /// Each getter reads the same offset its setter writes: 48, 52, 72, 104, 76, 80, 88 and 96.
    /// </summary>
    internal static unsafe int GetPointNo1(CLineZokusei* a)
    {
        return *(int*)((nint)a + 48);
    }

    internal static unsafe int GetPointNo2(CLineZokusei* a)
    {
        return *(int*)((nint)a + 52);
    }

    internal static unsafe int GetPointNo3(CLineZokusei* a)
    {
        return *(int*)((nint)a + 72);
    }

    internal static unsafe int GetFlag(CLineZokusei* a)
    {
        return *(int*)((nint)a + 104);
    }

    internal static unsafe int GetLs(CLineZokusei* a)
    {
        return *(int*)((nint)a + 76);
    }

    internal static unsafe int GetTbl(CLineZokusei* a)
    {
        return *(int*)((nint)a + 80);
    }

    internal static unsafe double GetRf(CLineZokusei* a)
    {
        return *(double*)((nint)a + 88);
    }

    internal static unsafe double GetKt(CLineZokusei* a)
    {
        return *(double*)((nint)a + 96);
    }

    /// <summary>
    /// Starts the block number at 0 and the node number at -1, then returns `a` so the call can be
    /// chained.
    /// </summary>
    internal static unsafe CBlock_Sima* Construct(CBlock_Sima* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 1 * 4) = -1;
        return a;
    }

    /// <summary>
    /// The block number is at offset 0 and the node number at offset 4.
    /// </summary>
    internal static unsafe int GetBlockNo(CBlock_Sima* a)
    {
        return *(int*)a;
    }

    internal static unsafe int GetNodeNo(CBlock_Sima* a)
    {
        return *(int*)((nint)a + 1 * 4);
    }

    internal static unsafe bool SetBlockNo(CBlock_Sima* a, int bno)
    {
        *(int*)a = bno;
        return true;
    }

    /// <summary>
    /// Writes the node number at offset 4, the slot that Construct initialises to -1.
    /// </summary>
    internal static unsafe bool SetNodeNo(CBlock_Sima* a, int nno)
    {
        *(int*)((nint)a + 4) = nno;
        return true;
    }

    /// <summary>
    /// The count is the int at offset 0, and the address released here is the int at offset 8. The
    /// slot keeps its old value after the call.
    /// </summary>
    internal static unsafe void Destruct(CBlock_Sm* a)
    {
        Free((void*)*(int*)((nint)a + 2 * 4));
    }

    internal static unsafe int GetCount(CBlock_Sm* a)
    {
        return *(int*)a;
    }

    internal static unsafe bool SetCount(CBlock_Sm* a, int cnt)
    {
        *(int*)a = cnt;
        return true;
    }

    /// <summary>
    /// The layout is count 1 at 0, buffer 1 at 4, count 2 at 8, buffer 2 at 12, block number at 16
    /// and node number at 20. Only the counts, block number and node number are set here; the
    /// buffer slots keep whatever they held.
    /// </summary>
    internal static unsafe CBlock_Riku* Construct(CBlock_Riku* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 2 * 4) = 0;
        *(int*)((nint)a + 4 * 4) = 0;
        *(int*)((nint)a + 5 * 4) = -1;
        return a;
    }

    /// <summary>
    /// Frees the address at offset 4, the buffer that goes with GetCount1. The address stays in the
    /// slot afterwards.
    /// </summary>
    internal static unsafe bool FreeBuffer1(CBlock_Riku* a)
    {
        Free((void*)*(int*)((nint)a + 1 * 4));
        return true;
    }

    /// <summary>
    /// Frees the address at offset 12, the buffer that goes with GetCount2. The address stays in
    /// the slot afterwards.
    /// </summary>
    internal static unsafe bool FreeBuffer2(CBlock_Riku* a)
    {
        Free((void*)*(int*)((nint)a + 3 * 4));
        return true;
    }

    internal static unsafe int GetBlockNo(CBlock_Riku* a)
    {
        return *(int*)((nint)a + 4 * 4);
    }

    internal static unsafe int GetNodeNo(CBlock_Riku* a)
    {
        return *(int*)((nint)a + 5 * 4);
    }

    /// <summary>
    /// Count 1 is at offset 0 and count 2 at offset 8. Each one sits right before its buffer
    /// address.
    /// </summary>
    internal static unsafe int GetCount1(CBlock_Riku* a)
    {
        return *(int*)a;
    }

    internal static unsafe int GetCount2(CBlock_Riku* a)
    {
        return *(int*)((nint)a + 2 * 4);
    }

    internal static unsafe bool SetBlockNo(CBlock_Riku* a, int bno)
    {
        *(int*)((nint)a + 4 * 4) = bno;
        return true;
    }

    internal static unsafe bool SetNodeNo(CBlock_Riku* a, int nno)
    {
        *(int*)((nint)a + 5 * 4) = nno;
        return true;
    }

    /// <summary>
    /// The count is the int at offset 0.
    /// </summary>
    internal static unsafe int GetCount(CBlock_Rk* a)
    {
        return *(int*)a;
    }

    internal static unsafe bool SetCount(CBlock_Rk* a, int cnt)
    {
        *(int*)a = cnt;
        return true;
    }

    /// <summary>
    /// The layout is count at 0, buffer address at 4, block number at 8 and node number at 12. The
    /// buffer slot is not initialised here.
    /// </summary>
    internal static unsafe CBlock_Mizu* Construct(CBlock_Mizu* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 2 * 4) = 0;
        *(int*)((nint)a + 3 * 4) = -1;
        return a;
    }

    /// <summary>
    /// Frees the address at offset 4 and leaves it in the slot.
    /// </summary>
    internal static unsafe bool FreeBuffer(CBlock_Mizu* a)
    {
        Free((void*)*(int*)((nint)a + 1 * 4));
        return true;
    }

    internal static unsafe int GetBlockNo(CBlock_Mizu* a)
    {
        return *(int*)((nint)a + 2 * 4);
    }

    internal static unsafe int GetNodeNo(CBlock_Mizu* a)
    {
        return *(int*)((nint)a + 3 * 4);
    }

    internal static unsafe int GetCount(CBlock_Mizu* a)
    {
        return *(int*)a;
    }

    internal static unsafe bool SetBlockNo(CBlock_Mizu* a, int bno)
    {
        *(int*)((nint)a + 2 * 4) = bno;
        return true;
    }

    internal static unsafe bool SetNodeNo(CBlock_Mizu* a, int nno)
    {
        *(int*)((nint)a + 3 * 4) = nno;
        return true;
    }

    internal static unsafe int GetCount(CBlock_Mz* a)
    {
        return *(int*)a;
    }

    internal static unsafe bool SetCount(CBlock_Mz* a, int cnt)
    {
        *(int*)a = cnt;
        return true;
    }

    /// <summary>
    /// The layout is count at 0, two buffer addresses at 4 and 8, block number at 12 and node
    /// number at 16. The buffer slots are not initialised here.
    /// </summary>
    internal static unsafe CBlock_Mesh* Construct(CBlock_Mesh* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 3 * 4) = 0;
        *(int*)((nint)a + 4 * 4) = -1;
        return a;
    }

    /// <summary>
    /// Frees both buffers in turn. Both addresses stay in their slots.
    /// </summary>
    internal static unsafe bool FreeBuffers(CBlock_Mesh* a)
    {
        Free((void*)*(int*)((nint)a + 1 * 4));
        Free((void*)*(int*)((nint)a + 2 * 4));
        return true;
    }

    internal static unsafe int GetBlockNo(CBlock_Mesh* a)
    {
        return *(int*)((nint)a + 3 * 4);
    }

    internal static unsafe int GetNodeNo(CBlock_Mesh* a)
    {
        return *(int*)((nint)a + 4 * 4);
    }

    internal static unsafe int GetCount(CBlock_Mesh* a)
    {
        return *(int*)a;
    }

    internal static unsafe bool SetBlockNo(CBlock_Mesh* a, int bno)
    {
        *(int*)((nint)a + 3 * 4) = bno;
        return true;
    }

    internal static unsafe bool SetNodeNo(CBlock_Mesh* a, int nno)
    {
        *(int*)((nint)a + 4 * 4) = nno;
        return true;
    }

    /// <summary>
    /// The count is the int at offset 0.
    /// </summary>
    internal static unsafe int GetCount(CBlock_Ms* a)
    {
        return *(int*)a;
    }

    internal static unsafe bool SetCount(CBlock_Ms* a, int cnt)
    {
        *(int*)a = cnt;
        return true;
    }

    /// <summary>
    /// The three releasable addresses sit at offsets 4, 8 and 16. The int at 12, read by fdm, is
    /// not freed by any of these methods.
    /// </summary>
    internal static unsafe bool FreeBuffer1(CBlockZokusei* a)
    {
        Free((void*)*(int*)((nint)a + 1 * 4));
        return true;
    }

    internal static unsafe bool FreeBuffer2(CBlockZokusei* a)
    {
        Free((void*)*(int*)((nint)a + 2 * 4));
        return true;
    }

    internal static unsafe bool FreeBuffer3(CBlockZokusei* a)
    {
        Free((void*)*(int*)((nint)a + 4 * 4));
        return true;
    }

    /// <summary>
    /// The three points start at offsets 24, 48 and 72, each 24 bytes long. Their x and y values
    /// are written at +8 and +16: 32/40, 56/64 and 80/88.
    /// </summary>
    internal static unsafe bool SetPosition1(CBlockZokusei* a, double x, double y)
    {
        *(double*)((nint)a + 8 * 4) = x;
        *(double*)((nint)a + 10 * 4) = y;
        return true;
    }

    internal static unsafe bool SetPosition2(CBlockZokusei* a, double x, double y)
    {
        *(double*)((nint)a + 14 * 4) = x;
        *(double*)((nint)a + 16 * 4) = y;
        return true;
    }

    internal static unsafe bool SetPosition3(CBlockZokusei* a, double x, double y)
    {
        *(double*)((nint)a + 20 * 4) = x;
        *(double*)((nint)a + 22 * 4) = y;
        return true;
    }

    /// <summary>
    /// The flag is at 96, NS_no at 100 and the depth double at 104, which makes the record 112
    /// bytes long.
    /// </summary>
    internal static unsafe bool SetFlag(CBlockZokusei* a, int flag)
    {
        *(int*)((nint)a + 24 * 4) = flag;
        return true;
    }

    internal static unsafe bool SetNS_no(CBlockZokusei* a, int NS_no)
    {
        *(int*)((nint)a + 25 * 4) = NS_no;
        return true;
    }

    internal static unsafe bool SetDepth(CBlockZokusei* a, double dep)
    {
        *(double*)((nint)a + 26 * 4) = dep;
        return true;
    }

    /// <summary>
    /// fdl reads the int at offset 0; fdm reads the int at offset 12.
    /// </summary>
    internal static unsafe int fdl(CBlockZokusei* a)
    {
        return *(int*)a;
    }

    internal static unsafe int fdm(CBlockZokusei* a)
    {
        return *(int*)((nint)a + 3 * 4);
    }

    internal static unsafe int GetFlag(CBlockZokusei* a)
    {
        return *(int*)((nint)a + 24 * 4);
    }

    internal static unsafe int GetNS_no(CBlockZokusei* a)
    {
        return *(int*)((nint)a + 25 * 4);
    }

    internal static unsafe double GetDepth(CBlockZokusei* a)
    {
        return *(double*)((nint)a + 26 * 4);
    }

    /// <summary>
    /// The buffer address slots at 4, 8 and 16 are copied as plain ints, so afterwards both records
    /// hold the same addresses. Freeing through one leaves the other holding addresses that are no
    /// longer valid.
    /// </summary>
    internal static unsafe CBlockZokusei* Assign(CBlockZokusei* a, CBlockZokusei* source)
    {
        *(int*)a = *(int*)source;
        *(int*)((nint)a + 1 * 4) = *(int*)((nint)source + 1 * 4);
        *(int*)((nint)a + 2 * 4) = *(int*)((nint)source + 2 * 4);
        *(int*)((nint)a + 3 * 4) = *(int*)((nint)source + 3 * 4);
        *(int*)((nint)a + 4 * 4) = *(int*)((nint)source + 4 * 4);
        // The string at offset 20 and the three points are copied through their own Assign
        // overloads, not byte by byte.
        Assign((ATL.CStringT*)((nint)a + 5 * 4), (ATL.CStringT*)((nint)source + 5 * 4));
        Assign((CPointD*)((nint)a + 6 * 4), (CPointD*)((nint)source + 6 * 4));
        Assign((CPointD*)((nint)a + 12 * 4), (CPointD*)((nint)source + 12 * 4));
        Assign((CPointD*)((nint)a + 18 * 4), (CPointD*)((nint)source + 18 * 4));
        *(int*)((nint)a + 24 * 4) = *(int*)((nint)source + 24 * 4);
        *(int*)((nint)a + 25 * 4) = *(int*)((nint)source + 25 * 4);
        *(double*)((nint)a + 26 * 4) = *(double*)((nint)source + 26 * 4);
        return a;
    }

    /// <summary>
    /// Does the same as Assign, field for field.
    /// </summary>
    internal static unsafe CBlockZokusei* Copy(CBlockZokusei* a, CBlockZokusei* source)
    {
        *(int*)a = *(int*)source;
        *(int*)((nint)a + 1 * 4) = *(int*)((nint)source + 1 * 4);
        *(int*)((nint)a + 2 * 4) = *(int*)((nint)source + 2 * 4);
        *(int*)((nint)a + 3 * 4) = *(int*)((nint)source + 3 * 4);
        *(int*)((nint)a + 4 * 4) = *(int*)((nint)source + 4 * 4);
        Assign((ATL.CStringT*)((nint)a + 5 * 4), (ATL.CStringT*)((nint)source + 5 * 4));
        Assign((CPointD*)((nint)a + 6 * 4), (CPointD*)((nint)source + 6 * 4));
        Assign((CPointD*)((nint)a + 12 * 4), (CPointD*)((nint)source + 12 * 4));
        Assign((CPointD*)((nint)a + 18 * 4), (CPointD*)((nint)source + 18 * 4));
        *(int*)((nint)a + 24 * 4) = *(int*)((nint)source + 24 * 4);
        *(int*)((nint)a + 25 * 4) = *(int*)((nint)source + 25 * 4);
        *(double*)((nint)a + 26 * 4) = *(double*)((nint)source + 26 * 4);
        return a;
    }

    /// <summary>
    /// Returns the int at offset 0 of a CBlock.
    /// </summary>
    internal static unsafe int feb(CBlock* a)
    {
        return *(int*)a;
    }

    /// <summary>
    /// Returns true without reading pDC or index. fel below behaves the same way.
    /// </summary>
    internal static unsafe bool fej(CBlock* a, CDC* pDC, int index)
    {
        return true;
    }

    internal static unsafe bool fel(CBlock* a, CDC* pDC, int index)
    {
        return true;
    }

    /// <summary>
    /// In a CCalArea the pitch double is at 56. The ints read by fes and fet are at 64 and 68.
    /// </summary>
    internal static unsafe double GetPitch(CCalArea* a)
    {
        return *(double*)((nint)a + 14 * 4);
    }

    internal static unsafe int fes(CCalArea* a)
    {
        return *(int*)((nint)a + 16 * 4);
    }

    internal static unsafe int fet(CCalArea* a)
    {
        return *(int*)((nint)a + 17 * 4);
    }

    /// <summary>
    /// Writes x and y at offsets 16 and 24.
    /// </summary>
    internal static unsafe bool feu(CCalArea* a, double x, double y)
    {
        *(double*)((nint)a + 4 * 4) = x;
        *(double*)((nint)a + 6 * 4) = y;
        return true;
    }

    /// <summary>
    /// Writes x and y at offsets 40 and 48, the pair that comes after the one feu writes.
    /// </summary>
    internal static unsafe bool fev(CCalArea* a, double x, double y)
    {
        *(double*)((nint)a + 10 * 4) = x;
        *(double*)((nint)a + 12 * 4) = y;
        return true;
    }

    internal static unsafe bool SetPitch(CCalArea* a, double pit)
    {
        *(double*)((nint)a + 14 * 4) = pit;
        return true;
    }

    /// <summary>
    /// fex writes the int at 64, which fes reads. fey writes the int at 68, which fet reads.
    /// </summary>
    internal static unsafe bool fex(CCalArea* a, int ms)
    {
        *(int*)((nint)a + 16 * 4) = ms;
        return true;
    }

    internal static unsafe bool fey(CCalArea* a, int ms)
    {
        *(int*)((nint)a + 17 * 4) = ms;
        return true;
    }

    /// <summary>
    /// A sw of 0 returns the raw value at offset 32. Any other sw returns the scaled value at 40,
    /// which CalcScaledValue fills in.
    /// </summary>
    internal static unsafe double GetValue(CCalValue* a, int sw)
    {
        double functionReturnValue = default;
        if (sw == 0)
        {
            functionReturnValue = *(double*)((nint)a + 8 * 4);
        }
        else
        {
            functionReturnValue = *(double*)((nint)a + 10 * 4);
        }
        return functionReturnValue;
    }

    /// <summary>
    /// The grid cells at 48 and 52 hold only what CalcGridColumn and CalcGridRow last stored.
    /// </summary>
    internal static unsafe int GetGridColumn(CCalValue* a)
    {
        return *(int*)((nint)a + 12 * 4);
    }

    internal static unsafe int GetGridRow(CCalValue* a)
    {
        return *(int*)((nint)a + 13 * 4);
    }

    /// <summary>
    /// The x and y at offsets 16 and 24 sit inside the point that starts at offset 8.
    /// </summary>
    internal static unsafe void SetPosition(CCalValue* a, double x, double y)
    {
        *(double*)((nint)a + 4 * 4) = x;
        *(double*)((nint)a + 6 * 4) = y;
    }

    internal static unsafe void SetValue(CCalValue* a, double kd)
    {
        *(double*)((nint)a + 8 * 4) = kd;
    }

    /// <summary>
    /// The x offset from `mix` is divided by ml and multiplied by 10, then truncated toward zero.
    /// For example, x 25, mix 5 and ml 4 give (20 × 10) / 4 = 50. An x below mix gives a negative
    /// column, and an ml of 0 gives infinity or NaN before the cast.
    /// </summary>
    internal static unsafe void CalcGridColumn(CCalValue* a, double mix, double ml)
    {
        *(int*)((nint)a + 12 * 4) = (int)((*(double*)((nint)a + 4 * 4) - mix) * 10d / ml);
    }

    /// <summary>
    /// Uses the same formula on y and miy. For example, y 3, miy 0 and ml 2 give 3 × 10 / 2 = 15.
    /// </summary>
    internal static unsafe void CalcGridRow(CCalValue* a, double miy, double ml)
    {
        *(int*)((nint)a + 13 * 4) = (int)((*(double*)((nint)a + 6 * 4) - miy) * 10d / ml);
    }

    /// <summary>
    /// The scaled value is the raw value times inh. For example, 2.5 × 4 stores 10 at offset 40,
    /// and GetValue returns it for any non-zero sw.
    /// </summary>
    internal static unsafe void CalcScaledValue(CCalValue* a, double inh)
    {
        *(double*)((nint)a + 10 * 4) = *(double*)((nint)a + 8 * 4) * inh;
    }

    /// <summary>
    /// Copies the point, both values and both grid cells. The base object bytes at 0–7 are left as
    /// they were.
    /// </summary>
    internal static unsafe CCalValue* Assign(CCalValue* a, CCalValue* source)
    {
        Assign((CPointD*)((nint)a + 2 * 4), (CPointD*)((nint)source + 2 * 4));
        *(double*)((nint)a + 8 * 4) = *(double*)((nint)source + 8 * 4);
        *(double*)((nint)a + 10 * 4) = *(double*)((nint)source + 10 * 4);
        *(int*)((nint)a + 12 * 4) = *(int*)((nint)source + 12 * 4);
        *(int*)((nint)a + 13 * 4) = *(int*)((nint)source + 13 * 4);
        return a;
    }

    /// <summary>
    /// Stores only the base object, the point and the raw value. The scaled value and grid cells
    /// are not in the archive, so after a load they keep their previous contents until the Calc
    /// methods run again.
    /// </summary>
    internal static unsafe void Serialize(CCalValue* a, CArchive* archive, uint ver)
    {
        Serialize((CObject*)a, archive);
        Serialize((CPointD*)((nint)a + 2 * 4), archive, ver);
        if (IsStoring(archive) != 0)
            Write(archive, *(double*)((nint)a + 8 * 4));
        else
            Read(archive, (double*)((nint)a + 8 * 4));
    }

    /// <summary>
    /// Allocates the double buffer for one of two parameter sets. The element count comes from
    /// SetElsecnt, and the address is written into the matching buffer slot (112 or 116).
    /// </summary>
    internal static unsafe void AllocBuffer(CContPara* a, int sw)
    {
        // Any sw other than 0 or 1 is treated as 1, which matches the getters, where every
        // non-zero sw picks the second set.
        switch (sw)
        {
            case 0:
                {

                    break;
                }

            case 1:
                {
                    break;
                }

            default:
                {
                    sw = 1;
                    break;
                }
        }

        // A count of zero or below leaves the buffer slot untouched.
        if (*(int*)((nint)a + (26 + sw) * 4) > 0)
        {
            // The byte count is count × 8, one double per element. 536870911 is the largest count
            // whose byte total still fits in a uint. For example, a count of 100 requests 800
            // bytes, while anything larger requests 4294967295 bytes.
            if (*(int*)((nint)a + (26 + sw) * 4) <= 536870911u)
                *(int*)((nint)a + (28 + sw) * 4) = (int)Allocate((uint)*(int*)((nint)a + (26 + sw) * 4) * 8u);
            else
                *(int*)((nint)a + (28 + sw) * 4) = (int)Allocate(4294967295u);

            // A zero address after allocation ends the process with exit code 1.
            if (*(int*)((nint)a + (28 + sw) * 4) == 0)
                exit(1);
        }
    }

    /// <summary>
    /// Uses the same mapping from sw to set as AllocBuffer, so it releases the buffer that
    /// AllocBuffer filled.
    /// </summary>
    internal static unsafe void FreeBuffer(CContPara* a, int sw)
    {
        switch (sw)
        {
            case 0:
                {

                    break;
                }

            case 1:
                {
                    break;
                }

            default:
                {
                    sw = 1;
                    break;
                }
        }

        // The slot is zeroed after freeing, so calling this again, or calling it before any
        // allocation, does nothing.
        if (*(int*)((nint)a + (28 + sw) * 4) != 0)
        {
            Free((void*)*(int*)((nint)a + (28 + sw) * 4));
            *(int*)((nint)a + (28 + sw) * 4) = 0;
        }
    }

    /// <summary>
    /// fft reads the double at 8, which fgc writes. ffu reads the double at 16, which fgd writes.
    /// </summary>
    internal static unsafe double fft(CContPara* a)
    {
        return *(double*)((nint)a + 2 * 4);
    }

    internal static unsafe double ffu(CContPara* a)
    {
        return *(double*)((nint)a + 4 * 4);
    }

    /// <summary>
    /// Every two-set getter and setter below uses sw == 0 for the first slot and any other value
    /// for the second. The pairs are Clrr1 24/32, Clrr2 40/48, Z1 56/64, Z2 72/80 and Pitch 88/96.
    /// </summary>
    internal static unsafe double GetClrr1(CContPara* a, int sw)
    {
        double functionReturnValue = default;
        if (sw == 0)
            functionReturnValue = *(double*)((nint)a + (6 + 2 * 0) * 4);
        else
            functionReturnValue = *(double*)((nint)a + 8 * 4);
        return functionReturnValue;
    }

    internal static unsafe double GetClrr2(CContPara* a, int sw)
    {
        double functionReturnValue = default;
        if (sw == 0)
            functionReturnValue = *(double*)((nint)a + (10 + 2 * 0) * 4);
        else
            functionReturnValue = *(double*)((nint)a + 12 * 4);
        return functionReturnValue;
    }

    internal static unsafe double GetZ1(CContPara* a, int sw)
    {
        double functionReturnValue = default;
        if (sw == 0)
            functionReturnValue = *(double*)((nint)a + (14 + 2 * 0) * 4);
        else
            functionReturnValue = *(double*)((nint)a + 16 * 4);
        return functionReturnValue;
    }

    internal static unsafe double GetZ2(CContPara* a, int sw)
    {
        double functionReturnValue = default;
        if (sw == 0)
            functionReturnValue = *(double*)((nint)a + (18 + 2 * 0) * 4);
        else
            functionReturnValue = *(double*)((nint)a + 20 * 4);
        return functionReturnValue;
    }

    internal static unsafe double GetPitch(CContPara* a, int sw)
    {
        double functionReturnValue = default;
        if (sw == 0)
            functionReturnValue = *(double*)((nint)a + (22 + 2 * 0) * 4);
        else
            functionReturnValue = *(double*)((nint)a + 24 * 4);
        return functionReturnValue;
    }

    /// <summary>
    /// The element counts are at 104 and 108. AllocBuffer reads them to size the buffers.
    /// </summary>
    internal static unsafe int GetElsecnt(CContPara* a, int sw)
    {
        int functionReturnValue = default;
        if (sw == 0)
            functionReturnValue = *(int*)((nint)a + 26 * 4);
        else
            functionReturnValue = *(int*)((nint)a + 27 * 4);
        return functionReturnValue;
    }

    /// <summary>
    /// Turns the 32-bit address slot at 112 or 116 into a double pointer. The slot is zero before
    /// AllocBuffer runs and after FreeBuffer runs.
    /// </summary>
    internal static unsafe double* GetBuffer(CContPara* a, int sw)
    {
        double* functionReturnValue = default;
        if (sw == 0)
            functionReturnValue = (double*)*(int*)((nint)a + (28 + 1 * 0) * 4);
        else
            functionReturnValue = (double*)*(int*)((nint)a + 29 * 4);
        return functionReturnValue;
    }

    /// <summary>
    /// Takes the larger of hl4 and mp, forms the hypotenuse with mp, and multiplies by 1.3. For
    /// example, hl4 3 and mp 4 give √(16 + 16) × 1.3 ≈ 7.354. hl4 4 and mp 3 give √(16 + 9) × 1.3 =
    /// 6.5.
    /// </summary>
    internal static unsafe void fgc(CContPara* a, double hl4, double mp)
    {
        double larger;

        if (hl4 > mp)
            larger = hl4;
        else
            larger = mp;

        *(double*)((nint)a + 2 * 4) = Math.Sqrt(Math.Pow(larger, 2d) + Math.Pow(mp, 2d)) * 1.3d;
    }

    /// <summary>
    /// Stores the smaller of hl4 and mp divided by 18. For example, hl4 36 and mp 54 give 36 / 18 =
    /// 2.
    /// </summary>
    internal static unsafe void fgd(CContPara* a, double hl4, double mp)
    {
        double smaller;

        if (hl4 < mp)
            smaller = hl4;
        else
            smaller = mp;

        *(double*)((nint)a + 4 * 4) = smaller / 18d;
    }

    internal static unsafe void SetClrr1(CContPara* a, int sw, double clrr1)
    {
        if (sw == 0)
            *(double*)((nint)a + (6 + 2 * 0) * 4) = clrr1;
        else
            *(double*)((nint)a + 8 * 4) = clrr1;
    }

    internal static unsafe void SetClrr2(CContPara* a, int sw, double clrr2)
    {
        if (sw == 0)
            *(double*)((nint)a + (10 + 2 * 0) * 4) = clrr2;
        else
            *(double*)((nint)a + 12 * 4) = clrr2;
    }

    internal static unsafe void SetZ1(CContPara* a, int sw, double z1)
    {
        if (sw == 0)
            *(double*)((nint)a + (14 + 2 * 0) * 4) = z1;
        else
            *(double*)((nint)a + 16 * 4) = z1;
    }

    internal static unsafe void SetZ2(CContPara* a, int sw, double z2)
    {
        if (sw == 0)
            *(double*)((nint)a + (18 + 2 * 0) * 4) = z2;
        else
            *(double*)((nint)a + 20 * 4) = z2;
    }

    internal static unsafe void SetPitch(CContPara* a, int sw, double pitch)
    {
        if (sw == 0)
            *(double*)((nint)a + (22 + 2 * 0) * 4) = pitch;
        else
            *(double*)((nint)a + 24 * 4) = pitch;
    }

    /// <summary>
    /// The count set here is what AllocBuffer reads, so set it before calling AllocBuffer for the
    /// same sw.
    /// </summary>
    internal static unsafe void SetElsecnt(CContPara* a, int sw, int elsecnt)
    {
        if (sw == 0)
            *(int*)((nint)a + 26 * 4) = elsecnt;
        else
            *(int*)((nint)a + 27 * 4) = elsecnt;
    }

    /// <summary>
    /// In a CContHgtPos the height double is at offset 48.
    /// </summary>
    internal static unsafe double GetZ(CContHgtPos* a)
    {
        return *(double*)((nint)a + 12 * 4);
    }

    internal static unsafe void SetZ(CContHgtPos* a, double z)
    {
        *(double*)((nint)a + 12 * 4) = z;
    }

    /// <summary>
    /// Copies the position and three int fields from source; the base object part is left as it
    /// was.
    /// </summary>
    internal static unsafe CContPoint* Assign(CContPoint* a, CContPoint* source)
    {
        // Copies the three ints at 32, 36 and 40 after the point that starts at offset 8.
        Assign((CPointD*)((nint)a + 2 * 4), (CPointD*)((nint)source + 2 * 4));
        *(int*)((nint)a + 8 * 4) = *(int*)((nint)source + 8 * 4);
        *(int*)((nint)a + 9 * 4) = *(int*)((nint)source + 9 * 4);
        *(int*)((nint)a + 10 * 4) = *(int*)((nint)source + 10 * 4);
        return a;
    }

    /// <summary>
    /// Serializes the base object and the point first, then the ints.
    /// </summary>
    internal static unsafe void Serialize(CContPoint* a, CArchive* archive, uint ver)
    {
        Serialize((CObject*)a, archive);
        Serialize((CPointD*)((nint)a + 2 * 4), archive, ver);
        if (IsStoring(archive) != 0)
        {
            // Only the ints at 32 and 40 are archived; the int at 36 is neither written nor read.
            // The read branch must keep the same order as the write branch.
            WriteInt(archive, *(int*)((nint)a + 8 * 4));
            WriteInt(archive, *(int*)((nint)a + 10 * 4));
        }
        else
        {
            ReadInt(archive, (int*)((nint)a + 8 * 4));
            ReadInt(archive, (int*)((nint)a + 10 * 4));
        }
    }

    /// <summary>
    /// Copies the count at 4, the height at 8 and the point array address at 16. Both polylines
    /// then share one array, and the base object bytes are left as they were.
    /// </summary>
    internal static unsafe CContPolyLine* Assign(CContPolyLine* a, CContPolyLine* source)
    {
        *(int*)((nint)a + 1 * 4) = *(int*)((nint)source + 1 * 4);
        *(double*)((nint)a + 2 * 4) = *(double*)((nint)source + 2 * 4);
        *(int*)((nint)a + 4 * 4) = *(int*)((nint)source + 4 * 4);
        return a;
    }

    /// <summary>
    /// Writes or reads the count and height, then serializes each point in order. On load, the
    /// point storage is allocated from the count just read.
    /// </summary>
    internal static unsafe void Serialize(CContPolyLine* a, CArchive* archive, uint ver)
    {
        int i;

        Serialize((CObject*)a, archive);
        if (IsStoring(archive) != 0)
        {
            WriteInt(archive, *(int*)((nint)a + 1 * 4));
            Write(archive, *(double*)((nint)a + 2 * 4));
        }
        else
        {
            ReadInt(archive, (int*)((nint)a + 1 * 4));
            Read(archive, (double*)((nint)a + 2 * 4));
            // Rejects any loaded count below 0 or above 4294967295 / 48 = 89478485. 48 bytes is
            // the per-point stride that the loop below uses.
            if (*(int*)((nint)a + 1 * 4) < 0 || *(int*)((nint)a + 1 * 4) > (int)(4294967295u / (12u * 4u)))
                exit(1);
            // After this call the array address must be in the slot at offset 16. The check that
            // follows ends the process if a non-empty line has a zero address there.
            AllocPoints(a);
            if (*(int*)((nint)a + 1 * 4) > 0 && *(int*)((nint)a + 4 * 4) == 0)
                exit(1);
        }

        // A count of 0 skips the loop, so only the header is written or read.
        i = 0;
        while (i < *(int*)((nint)a + 1 * 4))
        {
            // Point i starts i × 48 bytes into the array; for example, point 2 starts at byte 96.
            Serialize((CContPoint*)(*(int*)((nint)a + 4 * 4) + i * 12 * 4), archive, ver);
            i = i + 1;
        }
    }

    /// <summary>
    /// The point count is the int at offset 4. Setting it does not reallocate the array at 16.
    /// </summary>
    internal static unsafe int GetCount(CContPolyLine* a)
    {
        return *(int*)((nint)a + 1 * 4);
    }

    internal static unsafe void SetCount(CContPolyLine* a, int cnt)
    {
        *(int*)((nint)a + 1 * 4) = cnt;
    }

    /// <summary>
    /// The height double is at offset 8 and is archived right after the count.
    /// </summary>
    internal static unsafe double GetZ(CContPolyLine* a)
    {
        return *(double*)((nint)a + 2 * 4);
    }

    internal static unsafe void SetZ(CContPolyLine* a, double z)
    {
        *(double*)((nint)a + 2 * 4) = z;
    }
}
