/*
 * Command, message and drawing helpers for a scroll view and its document, plus thin wrappers over
 * archive, temp-buffer, window and progress-control calls. Most command handlers here only write a
 * mode number into the view's int at _m_byte364, sometimes clearing neighbouring fields first.
 * OnSetCursor reads that mode back, and fwr/fws keep the prior mode in _m_byte368. Drawing runs
 * from PlotArc through PlotCircleArc and PlotEllipseArc to PenPlot, using a scale and origin
 * stored in the view. Data_Dvt parses one text line into numbers, and the temp buffers use inline
 * storage for requests up to 128 bytes and the C heap above that, with Destruct freeing only heap
 * storage.
 */
using System;

unsafe partial class Module1
{
	/// <summary>
	/// Writes the length through AfxWriteStringLength first and then the string data, passing
	/// GetLength as the count to both, so a reader must take the length before the characters; the
	/// archive is returned so writes can chain.
	/// </summary>
	internal static unsafe CArchive* WriteCString(CArchive* a, ATL.CStringT* str)  {
	   AfxWriteStringLength(a, (uint)GetLength((ATL.CSimpleStringT*)str), 0);
	   Write(a, (void*)GetString((ATL.CSimpleStringT*)str), (uint)GetLength((ATL.CSimpleStringT*)str));
	   return a;
	}
	internal static ATL.CTempBufferW* Construct(ATL.CTempBufferW* a, uint nElements)  {
	   // Clears the pointer first, then Allocate points it either at the inline szBuffer or at a
	   // malloc block, depending on the byte count.
	   a->_m_pstr = null;
	   Allocate(a, nElements);
	   return a;
	}
	internal static ATL.CTempBufferA* Construct(ATL.CTempBufferA* a, uint nElements)  {
	   a->_m_pstr = null;
	   Allocate(a, nElements);
	   return a;
	}
	/// <summary>
	/// These document hooks take a document and do nothing.
	/// </summary>
	internal static void fuc(CDocument *a){ }
	internal static void fud(CDocument *a){ }
	internal static void fue(CDocument *a){ }
	internal static void fuf(CDocument *a){ }
	internal static void fug(CDocument *a){ }
	internal static void SetModifiedFlag(CDocument *a, int bModified)  {
	   // Stored exactly as given; IsModified hands back this same value.
	   a->_m_bModified = bModified;
	}
	internal static int IsModified(CDocument *a)  {
	   return (int)a->_m_bModified;
	}
	internal static void fuq(CDocument *a){ }
	internal static void* GetAdaptedObject(CDocument.CDocumentAdapter *a)  {
	   return a->_pObject;
	}
	internal static void AllocateHeap(ATL.CTempBufferA *a, uint nBytes)  {
	   // CrtAllocate is plain malloc; on a null result ThrowHResult raises a fixed code, so
	   // _m_pstr is only assigned when allocation succeeded.
	   sbyte *buffer = (sbyte*)CrtAllocate(nBytes);
	   if (buffer == null)
	      ThrowHResult(-2147024882);
	   a->_m_pstr = buffer;
	}

	internal static sbyte* AllocateBytes(ATL.CTempBufferA *a, uint nBytes)  {
	   // Requests of 128 bytes or less reuse the inline szBuffer; for example 100 bytes stays
	   // inline while 129 goes to the heap.
	   if (nBytes > 128u)
	      AllocateHeap(a, nBytes);
	   else
	      a->_m_pstr = a->szBuffer;
	   return a->_m_pstr;
	}
	internal static sbyte* Allocate(ATL.CTempBufferA *a, uint nElements)  {
	   // Narrow characters are one byte each, so the byte count equals the element count unless
	   // AtlMultiplyThrow rejects it.
	   return AllocateBytes(a, AtlMultiplyThrow(nElements, 1u));
	}

	internal static void* CrtAllocate(uint nBytes)  {
	   return malloc(nBytes);
	}
	internal static void AllocateHeap(ATL.CTempBufferW *a, uint nBytes)  {
	   char *buffer = (char*)CrtAllocate(nBytes);
	   if (buffer == null)
	      ThrowHResult(-2147024882);
	   a->_m_pstr = buffer;
	}

	internal static char* AllocateBytes(ATL.CTempBufferW *a, uint nBytes)  {
	   if (nBytes > 128u)
	      AllocateHeap(a, nBytes);
	   else
	      a->_m_pstr = a->szBuffer;
	   return (char*)a->_m_pstr;
	}

	internal static int AtlMultiplyUInt(uint *piResult, uint iLeft, uint iRight)  {
	   int result;
	   // The product is taken in 64 bits so overflow can be seen: 0x10000 * 0x10000 = 2^32 exceeds
	   // 0xffffffff, returns the error code and leaves *piResult untouched, while 1000 * 2 = 2000
	   // is stored and 0 is returned.
	   ulong product = (ulong)iLeft * (ulong)iRight;
	   if (product > 0xffffffffu)
	      result = HRESULT_FROM_WIN32(534u);
	   else
	   {
	      *(int *)piResult = (int)product;
	      result = 0;
	   }
	   return result;
	}

	internal static char* Allocate(ATL.CTempBufferW *a, uint nElements)  {
	   // Wide characters take two bytes: 64 elements give 128 bytes and stay inline, 65 give 130
	   // and go to the heap.
	   return AllocateBytes(a, AtlMultiplyThrow(nElements, 2u));
	}

	internal static char* GetBuffer(ATL.CTempBufferW *a)  {
	   return (char*)a->_m_pstr;
	}
	internal static void FreeHeap(ATL.CTempBufferW *a)  {
	   CrtFree(a->_m_pstr);
	}
	internal static void Destruct(ATL.CTempBufferW *a)  {
	   // Only a pointer that differs from the inline szBuffer is freed, so inline storage is never
	   // passed to free.
	   if ((char *)a->_m_pstr != a->szBuffer)
	      FreeHeap(a);
	}
	internal static sbyte* GetBuffer(ATL.CTempBufferA *a)  {
	   return a->_m_pstr;
	}
	internal static void CrtFree(void *p)  {
	   free(p);
	}
	internal static void FreeHeap(ATL.CTempBufferA *a)  {
	   CrtFree(a->_m_pstr);
	}
	internal static void Destruct(ATL.CTempBufferA *a)  {
	   if ((sbyte *)a->_m_pstr != a->szBuffer)
	      FreeHeap(a);
	}
	internal static CArchive* Read(CArchive *a, uint *u)  {
	   // Reinterprets the unsigned target as int so the int overload fills it with the same bits.
	   return Read(a, (int*)u);
	}

	internal static CRuntimeClass* GetViewBaseClass()  {
	   return classCScrollView();
	}

	internal static AFX_MSGMAP* GetMessageMap(CHRB_WINView *a)  {
	   // The instance is ignored; every view shares one message map.
	   return messageMap_CHRB_WINView();
	}

	internal static int PreCreateWindow(CHRB_WINView *a, tagCREATESTRUCTA *cs)  {
	   return PreCreateWindow((CView*)a, cs);
	}
	internal static void OnBeginPrinting(CHRB_WINView *a,CDC *pDC, CPrintInfo *pInfo){}
	internal static void OnEndPrinting(CHRB_WINView *a,CDC *pDC, CPrintInfo *pInfo)  {

	   // When printing ends, the document's drawing record arrays are released through
	   // FreeDrawingRecords.
	   CHRB_WINDoc *doc = GetDocument(a);
	   FreeDrawingRecords(doc);
	}
	internal static void OnResetExtents(CHRB_WINView *a)  {
	   FitDrawing(a);
	}

	/// <summary>
	/// Handlers like this only store a mode number; the work happens later in code that reads
	/// _m_byte364.
	/// </summary>
	internal static void fwo(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 1;
	}

	internal static void fwp(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 101;
	}

	internal static void fwr(CHRB_WINView *a)  {
	   // The current mode is saved in _m_byte368 unless it is already 10 or 20, so switching
	   // between them keeps the original; e.g. mode 1, then fwr (saved 1, mode 10), then fws
	   // (saved still 1, mode 20).
	   if (*(int *)(a->_m_byte364 + 0) != 10 && *(int *)(a->_m_byte364 + 0) != 20)
	      *(int*)(a->_m_byte368 + 0) = *(int *)(a->_m_byte364 + 0);
	   *(int*)(a->_m_byte364 + 0) = 10;
	}

	internal static void fws(CHRB_WINView *a)  {
	   if (*(int *)(a->_m_byte364 + 0) != 10 && *(int *)(a->_m_byte364 + 0) != 20)
	      *(int*)(a->_m_byte368 + 0) = *(int *)(a->_m_byte364 + 0);
	   *(int*)(a->_m_byte364 + 0) = 20;
	}

	internal static void fwv(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 2;
	}

	/// <summary>
	/// Zeroes the int at offset 80408 before setting mode 44; fxt, fxu, fzn, fzo, fzs and fzw clear
	/// the same field.
	/// </summary>
	internal static void fww(CHRB_WINView *a)  {
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)(a->_m_byte364 + 0) = 44;
	}

	internal static void Redraw(CHRB_WINView *a)  {
	   // Invalidates the whole client area with background erase, so the next paint redraws
	   // everything.
	   Invalidate((CWnd*)a, null, 1);
	}
	internal static void fxc(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 80;
	}
	internal static void fxd(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 90;
	}
    internal static void fxe(CHRB_WINView* a)
    {
        bool toggled;
        // Only a stored 1 turns into false; 0 or any other byte value becomes true, and the view
        // is then repainted.
        if (1 == *(byte*)((nint)a + 80472))
            toggled = false;
        else
            toggled = true;
        *(bool*)((nint)a + 80472) = toggled;
        Redraw(a);
    }
	internal static void fxg(CHRB_WINView *a)  {
	   bool toggled;
	   if (1 == *(byte *)((nint)a + 80473))
	      toggled = false;
	   else
	      toggled = true;
	   *(bool*)((nint)a + 80473) = toggled;
	   Redraw(a);
	}
	/// <summary>
	/// Both ints at _m_byte372 and _m_byte376 are reset to -1 before entering the mode; fxq, fxr,
	/// fxs, fxt, fxu, fxv, fzs, fzt and fzv repeat this reset.
	/// </summary>
	internal static void fxj(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 200;
	}
    internal static void strcheck(sbyte* wk, int lwk)
    {
        //ファイルから読み込んだ文字列(1行分)に含まれる10を0と入れ替え、
        //最後の文字も0にして、文字エンドを明確にします。
        int i = 0;
        while (i < lwk)
        {
            if (wk[i] == 0x0A)
                wk[i] = (sbyte)0x00;
            i++;
        }
        // The last of the lwk bytes is forced to zero whether or not it was a line feed, so a line
        // of lwk bytes keeps at most lwk-1 characters.
        wk[lwk - 1] = (sbyte)0x00;
    }
	internal static void fxk(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 205;
	}
	internal static void fxl(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 230;
	}
	internal static void fxm(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 210;
	   Redraw(a);
	}
	internal static void OnShowDataSet0(CHRB_WINView *a)  {
	   // Choosing the set that is already current returns early, so SetCurrentSet runs only on a
	   // real change; OnShowDataSet1 does the same for set 1.
	   int isCurrent = IsCurrentSet(a, 0);
	   if (isCurrent != 0)
	      return;
	   SetCurrentSet(a, 0);
	}
	internal static void Destruct(zahyou_jiku *a)  {
	   // Destruction is forwarded to the CDialog base.
	   Destruct((CDialog*)a);
	}
	internal static void fxq(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 300;
	}
	internal static void fxr(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 310;
	}
	internal static void fxs(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 320;
	}
	internal static void fxt(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)(a->_m_byte364 + 0) = 330;
	}
	internal static void fxu(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)(a->_m_byte364 + 0) = 340;
	}
	/// <summary>
	/// Besides the usual -1 reset, this handler zeroes the int at offset 40400.
	/// </summary>
	internal static void fxv(CHRB_WINView *a)  {
	   *(int*)((nint)a + 40400) = 0;
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 350;
	}
	internal static void OnShowDataSet1(CHRB_WINView *a)  {
	   int isCurrent = IsCurrentSet(a, 1);
	   if (isCurrent != 0)
	      return;
	   SetCurrentSet(a, 1);
	}
	internal static void fxy(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 30;
	}

	internal static void OnSize(CHRB_WINView *a, uint nType, int cx, int cy)  {
	   // The base class handles the resize first; the new client width and height are then cached
	   // at offsets 80816 and 80820.
	   OnSize((CScrollView*)a, nType, cx, cy);
	   *(int*)((nint)a + 80816) = cx;
	   *(int*)((nint)a + 80820) = cy;
	}
	internal static void fyc(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 110;
	}
	internal static void fye(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 112;
	}
	internal static void fyf(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 111;
	   *(int*)((nint)a + 80520) = -1;
	}

	internal static void fyh(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   // The mode changes only when the document int at 696 is at least 2 and the selected group
	   // is non-empty.
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int setIndex;
	   if (*(int*)((nint)doc + 692) == 0)
	      setIndex = 0;
	   else
	      setIndex = 1;
	   // Groups sit 64 bytes apart from offset 2000: a nonzero int at 692 picks index 1 and the
	   // group at 2064, zero picks the group at 2000.
	   if (GetCount((CContGroup*)((nint)doc + 2000 + setIndex * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 105;
	}

	internal static void fyi(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int setIndex;
	   if (*(int*)((nint)doc + 692) == 0)
	      setIndex = 0;
	   else
	      setIndex = 1;
	   if (GetCount((CContGroup*)((nint)doc + 2000 + setIndex * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 106;
	}

	internal static void fyj(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int setIndex;
	   if (*(int*)((nint)doc + 692) == 0)
	      setIndex = 0;
	   else
	      setIndex = 1;
	   if (GetCount((CContGroup*)((nint)doc + 2000 + setIndex * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 107;
	}

	internal static void fyk(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int setIndex;
	   if (*(int*)((nint)doc + 692) == 0)
	      setIndex = 0;
	   else
	      setIndex = 1;
	   if (GetCount((CContGroup*)((nint)doc + 2000 + setIndex * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 108;
	   *(int*)((nint)a + 80592) = 0;
	}
	internal static void fym(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   // Requires a non-empty map at offset 1704 and a document int at 696 that is neither 0 nor
	   // 2; otherwise the mode is left unchanged.
	   if (GetCount((CDigitalMap*)((nint)doc + 1704)) <= 0)
	      return;
	   if (*(int*)((nint)doc + 696) == 0 || *(int*)((nint)doc + 696) == 2)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 113;
	   *(int*)((nint)a + 80592) = 0;
	}
	internal static void fyq(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   *(int*)(a->_m_byte364 + 0) = 121;
	   *(int*)((nint)a + 80588) = 0;
	   // The mode is always set, but only the first call, while the document flag at 832 is still
	   // 0, sets the flag and repaints; later calls skip the repaint.
	   if (*(int*)((nint)doc + 832) != 0)
	      return;
	   *(int*)((nint)doc + 832) = 1;
	   Invalidate((CWnd*)a, null, 1);
	}

	internal static void fyr(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   *(int*)(a->_m_byte364 + 0) = 122;
	   if (*(int*)((nint)doc + 832) != 0)
	      return;
	   *(int*)((nint)doc + 832) = 1;
	   Invalidate((CWnd*)a, null, 1);
	}

	internal static int OnSetCursor(CHRB_WINView *a, CWnd *pWnd, uint nHitTest, uint message)  {
	   int result;
	   // Modes 10 and 20 get cursor resource 159, every other mode gets 104, and 1 is returned in
	   // both cases.
	   if (*(int *)(a->_m_byte364 + 0) == 10 || *(int *)(a->_m_byte364 + 0) == 20)
	   {
	      SetCursor(LoadCursor(AfxGetApp(), 159u));
	      result = 1;
	   }
	   else
	   {
	      SetCursor(LoadCursor(AfxGetApp(), 104u));
	      result = 1;
	   }
	   return result;
	}
	internal static void fyv(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 360;
	   StartMeasure(a, 1);
	}

	internal static void OnRestorePreviousMode(CHRB_WINView *a)  {
	   EndMeasure(a);
	}
	internal static void fyy(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 370;
	   *(double*)((nint)a + 80488) = -99999999.999;
	   *(double*)((nint)a + 80496) = -99999999.999;
	   *(int*)(a->_m_byte388 + 0) = -1;
	   StartMeasure(a, 2);
	}
	internal static void fzn(CHRB_WINView *a)  {
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)(a->_m_byte364 + 0) = 510;
	}
	internal static void fzo(CHRB_WINView *a)  {
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)(a->_m_byte364 + 0) = 515;
	}
    internal static void fzp(CHRB_WINView* a)
    {
        bool toggled;
        if (1 == *(byte*)((nint)a + 80474))
            toggled = false;
        else
            toggled = true;
        *(bool*)((nint)a + 80474) = toggled;
        Redraw(a);
    }
	internal static void fzr(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 91;
	}
	internal static void fzs(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)(a->_m_byte364 + 0) = 315;
	}
	internal static void fzt(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 380;
	}
	internal static void fzu(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 381;
	}
	internal static void fzv(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 383;
	}
	internal static void fzw(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   *(int*)(a->_m_byte364 + 0) = 48;
	   *(int*)((nint)a + 80592) = 0;
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)((nint)a + 40404) = -1;
	}
	internal static int OnSetCursor(CWnd *a, CWnd *pWnd, uint nHitTest, uint message)  {
	   // The plain window version defers to Default processing.
	   return Default(a);
	}

	internal static HICON__* LoadCursor(CWinApp *a, uint nIDResource)  {
	   // The module holding the resource is found first, then the cursor is loaded from that
	   // module by the same ID.
	   return LoadCursorW(AfxFindResourceHandle((ushort)nIDResource, 12), (ushort)nIDResource);
	}
	internal static int Width(CRect *a)  {
	   // Right minus left: a rect from 10 to 110 is 100 wide; Height does the same with bottom and
	   // top.
	   return a->_mfield8 - a->_mfield0;
	}
	internal static int Height(CRect *a)  {
	   return a->_mfield12 - a->_mfield4;
	}
	internal static int PatBlt(CDC *a, int x, int y, int nWidth, int nHeight, uint dwRop)  {
	   // Forwards to the device-context handle in _m_byte4, while GetDeviceCaps below queries the
	   // one in _m_byte8.
	   return PatBlt(a->_m_byte4, x, y, nWidth, nHeight, dwRop);
	}
	internal static void gad(CWnd *a, uint nFlags, CPoint point)  {
	   Default(a);
	}
	internal static CWaitCursor* Construct(CWaitCursor *a)  {
	   // Starts the application's wait cursor; nothing is stored in the object itself.
	   BeginWaitCursor((CCmdTarget*)AfxGetApp());
	   return a;
	}
	internal static CSize* Construct(CSize *a, int initCX, int initCY)  {
	   a->_mfield0 = initCX;
	   a->_mfield4 = initCY;
	   return a;
	}
	internal static void GetClientRect(CWnd *a, tagRECT *lpRect)  {
	   GetClientRect(a->_m_byte32, lpRect);
	}
	internal static int GetDeviceCaps(CDC *a, int nIndex)  {
	   return GetDeviceCaps(a->_m_byte8, nIndex);
	}
	internal static int IsPrinting(CDC *a)  {
	   // Returns the CDC field at offset 12 unchanged.
	   return a->_mfield12;
	}
	internal static void gas(CWnd *a, uint nFlags, CPoint point)  {
	   Default(a);
	}
	internal static void gat(CWnd *a, uint nFlags, CPoint point)  {
	   Default(a);
	}
	internal static void gau(CWnd *a, uint nFlags, CPoint point)  {
	   Default(a);
	}
	/// <summary>
	/// Splits a line into numbers at spaces and commas and returns how many it stored, or -1 for an
	/// empty string; "12.5,-3" gives dat 12.5 and -3, idt 12 and -3, and returns 2.
	/// </summary>
	internal static int Data_Dvt(sbyte *wk, double *dat, int *idt)  {
	   int len = (int)strlen(wk);
	   if (len < 1)
	      return -1;
	   int count = 0;
	   *(double *)((nint)dat + count * 8) = 0.0;
	   int digitSeen = 0;
	   int sign = 1;
	   double fractionScale = 1.0;
	   // The terminator is overwritten with a space and the loop runs up to and including len, so
	   // the last number meets a separator and gets stored; the caller's buffer is changed by
	   // this.
	   wk[len] = (sbyte)32;

      int j = 0;
      while (j <= len) {
         int ch =  wk[j];
	      switch (ch)
	      {
	      case '\r':
	         break;
	      case '\n':
	         break;
	      case ' ':
	      case ',':
	         // A separator with no digits before it is skipped, so repeated spaces or ", ,7" still
	         // yield a single value.
	         if (digitSeen == 0)
	            break;
	         *(double *)((nint)dat + count * 8) = *(double *)((nint)dat + count * 8) * (double)sign;
	         *(int*)((nint)idt + count * 4) = (int)*(double *)((nint)dat + count * 8);
	         count += 1;
	         *(double *)((nint)dat + count * 8) = 0.0;
	         digitSeen = 0;
	         sign = 1;
	         fractionScale = 1.0;
		      break;
	      // A minus sign anywhere in the token negates it, so "5-" also reads as -5, and
	      // characters other than digits, signs, points and separators are ignored.
	      case '-':
		      sign = -1;
		      break;
	      case '.':
		      fractionScale = 0.1;
		      break;
	      default:
	         switch (ch) {
			      case '0':
			      case '1':
			      case '2':
			      case '3':
			      case '4':
			      case '5':
			      case '6':
			      case '7':
			      case '8':
			      case '9':
				      // Before a point, digits shift the value left: "12" is 1 then 12; after ".",
				      // each digit is scaled down, so "12.5" adds 0.5 and the scale drops to 0.01.
				      if (fractionScale > 0.5)
				         *(double *)((nint)dat + count * 8) = *(double *)((nint)dat + count * 8) * 10.0 + (double)(int)(wk[j] - 48);
				      else
				      {
				         *(double *)((nint)dat + count * 8) = *(double *)((nint)dat + count * 8) + (double)((wk[j] - 48) * fractionScale);
				         fractionScale = fractionScale * 0.1;
				      }
				      if (digitSeen == 0)
				         digitSeen = 1;
				      break;
	            default:
				         break;
			      } 
	         break;
	      }
         j++;
	   }
	   return count;
	}

	/// <summary>
	/// Returns -1 with no points and 0 with one point without measuring; otherwise it scans for the
	/// smallest Euclidean distance to (mx, my).
	/// </summary>
	internal static int FindNearestPoint(CHRB_WINDoc *a, double mx, double my)  {
	   if (*(int*)((nint)a + 872) <= 0)
	      return -1;
	   if (*(int*)((nint)a + 872) == 1)
	      return 0;
	   int nearest = 0;
	   // Points are 24-byte records starting at offset 904, with x at +8 and y at +16.
	   var nearestDistance = sqrt(pow(*(double*)((nint)a + 904 + 8) - mx, 2.0) + pow(*(double*)((nint)a + 904 + 16) - my, 2.0));
	   int i = 1;
	   while (i < *(int*)((nint)a + 872))
	   {
	      var distance = sqrt(pow(*(double *)((nint)a + 904 + i * 24 + 8) - mx, 2.0) + pow(*(double *)((nint)a + 904 + i * 24 + 16) - my, 2.0));
	      // The strict comparison keeps the earliest index on a tie; points at distances 5, 3 and
	      // 3 return index 1.
	      if (nearestDistance > distance)
	      {
	         nearest = i;
	         nearestDistance = distance;
	      }
	      i += 1;
	   }
	   return nearest;
	}
	internal static int DispatchMessage(tagMSG *lpMsg)  {
	   return DispatchMessageA(lpMsg);
	}

	internal static int StepIt(CProgressCtrl *a)  {
	   // Each progress helper sends a fixed message to the control's window handle in _m_byte32
	   // and returns the control's reply; SetRange32 passes the lower bound as wParam and the
	   // upper as lParam.
	   return SendMessage(a->_m_byte32, 0x405u, 0u, 0);
	}
	internal static int SetStep(CProgressCtrl *a, int nStep)  {
	   return SendMessage(a->_m_byte32, 0x404u, (uint)nStep, 0);
	}

	internal static int SetPos(CProgressCtrl *a, int nPos)  {
	   return SendMessage(a->_m_byte32, 0x402u, (uint)nPos, 0);
	}

	internal static void SetRange32(CProgressCtrl *a, int nLower, int nUpper)  {
	   SendMessage(a->_m_byte32, 0x406u, (uint)nLower, nUpper);
	}


	internal static double ToScreenLength(CHRB_WINView *a, double dat)  {
	   // A length is scaled only, with no origin, so it matches ToScreenX.
	   return dat * *(double *)((nint)a + 80688);
	}
	internal static double ToScreenX(CHRB_WINView *a, double dat)  {
	   return dat * *(double *)((nint)a + 80688);
	}
	internal static double ToScreenY(CHRB_WINView *a, double dat)  {
	   // Y is flipped around the origin int at 80680: with origin 500 and scale 2, a y of 10 maps
	   // to 480, so larger y moves up the screen.
	   return *(int*)((nint)a + 80668 + 12) - dat * *(double *)((nint)a + 80696);
	}
	internal static int PlotPixel(CHRB_WINView *a, double xa, double ya, CDC *pDC)  {
	   int sx = (int)ToScreenX(a, xa);
	   int sy = (int)ToScreenY(a, ya);
	   // Coordinates are truncated to ints and the pixel is set with colour 0.
	   SetPixel(pDC, sx, sy, 0);
	   return 0;
	}

	internal static int PlotArc(CHRB_WINView *a, double xs, double ys, double xc, double yc, double xe, double ye, int ic, CDC *pDC)
	{
	   double endAngle;
	   double startAngle;
	   double radiansPerDegree = 0.017453292519943295;
	   startAngle = 0.0;
	   endAngle = 0.0;
	   // For any ic other than 1 the endpoints are swapped, so the arc is always swept with
	   // increasing angle from the new start.
	   if (ic != 1)
	   {
	      double swapX = xs;
		   var swapY = ys;
		   xs = xe;
		   ys = ye;
		   xe = swapX;
		   ye = swapY;
	   }
	   var startRadius = sqrt((xs - xc) * (xs - xc) + (ys - yc) * (ys - yc));
	   double endRadius = sqrt((xe - xc) * (xe - xc) + (ye - yc) * (ye - yc));
	   // The radius is the mean of both endpoint distances, which smooths small mismatches in the
	   // input.
	   var radius = (startRadius + endRadius) / 2.0;
	   // An endpoint within 0.001 of the centre on both axes keeps angle 0 instead of calling
	   // Atan2.
	   if (Math.Abs(xs - xc) > 0.001 || Math.Abs(ys - yc) > 0.001)
	      startAngle = Math.Atan2(ys - yc, xs - xc) / radiansPerDegree;
	   if (Math.Abs(xe - xc) > 0.001 || Math.Abs(ye - yc) > 0.001)
	      endAngle = Math.Atan2(ye - yc, xe - xc) / radiansPerDegree;
	   if (startAngle < 0.0)
	      startAngle += 360.0;
	   if (endAngle < 0.0)
	      endAngle += 360.0;
	   // Angles are brought into 0 to 360 and the end is pushed past the start: start (1,0) and
	   // end (0,1) around the origin give 0 to 90, but with ic 2 the swap gives 90 to 360, a
	   // 270-degree sweep.
	   if (startAngle >= endAngle)
	      endAngle += 360.0;
	   // Equal endpoints give a start equal to the end, so the step above adds 360 and a full
	   // circle is drawn.
	   if (xs == xe && ys == ye)
	      PlotCircleArc(a, xc, yc, radius, startAngle, endAngle, 1, pDC);
	   else
	      PlotCircleArc(a, xc, yc, radius, startAngle, endAngle, 2, pDC);
	   // Finishes with PenPlot at the end point using code 3.
	   PenPlot(a, xe, ye, 3, pDC);
	   return 0;
	}

	internal static int PlotCircleArc(CHRB_WINView *a, double xx, double yy, double rr, double ta, double tb, int sw, CDC *pDC)
	{
	   // A circle is drawn as an ellipse with equal radii, no rotation and iv 3.
	   PlotEllipseArc(a, xx, yy, rr, rr, 0.0, ta, tb, 3, pDC);
	   return 0;
	}

	internal static int PlotEllipseArc(CHRB_WINView *h, double xa, double ya, double rx, double ry, double rotation, double startAngle, double endAngle, int iv, CDC *pDC)
	{
	   double maxRadius;
	   double startRad;
	   double rotationRad;
	   double angleStep;
	   double n6 = 0.017453292519943278;
	   if (rx > ry)
	      maxRadius = rx;
	   else
	      maxRadius = ry;
	   rotationRad = rotation * n6;
	   startRad = startAngle * n6;
	   n6 = endAngle * n6;
	   // The segment count grows with sweep and size: a 90-degree sweep (about 1.571 rad) at
	   // radius 5 gives 78 segments and 79 points, and small arcs get at least 8.
	   int ip = (int)(Math.Abs(n6 - startRad) * maxRadius * 10.0);
	   if (ip < 8)
	      ip = 8;
	   angleStep = (n6 - startRad) / ip;
	   int pen;
	   // The first point uses code 2 when iv is 2 and 3 otherwise, and every later point uses 2.
	   if (iv == 2)
	      pen = 2;
	   else
	      pen = 3;
	   for (int i = 0; i < ip + 1; i += 1)
	   {
	      var localX = rx * Math.Cos(angleStep * (double)i + startRad);
	      var localY = ry * Math.Sin(angleStep * (double)i + startRad);
	      // Each ellipse point is rotated by the rotation angle and then moved to the centre (xa,
	      // ya).
	      var dx = localX * Math.Cos(rotationRad) - localY * Math.Sin(rotationRad) + xa;
	      var dy = localY * Math.Cos(rotationRad) + localX * Math.Sin(rotationRad) + ya;
	      PenPlot(h, dx, dy, pen, pDC);
	      pen = 2;
	   }
	   return 0;
	}
	internal static int PlotArrow(CHRB_WINView *a, double xa, double ya, double xb, double yb, double al, double aw, int ic, CDC *pDC)
	{
	   double uy;
	   // Unit vector along the shaft, from a toward b.
	   var ux = xb - xa;
	   uy = yb - ya;
	   var length = Math.Sqrt(ux * ux + uy * uy);
	   ux = ux / length;
	   uy = uy / length;
	   // Each wing point lies al along the shaft from its tip and aw/2 to one side, using the
	   // perpendicular (uy, -ux).
	   var startWing1X = xa + ux * al + uy * (aw / 2.0);
	   var startWing1Y = ya + uy * al - ux * (aw / 2.0);
	   var startWing2X = xa + ux * al - uy * (aw / 2.0);
	   var startWing2Y = ya + uy * al + ux * (aw / 2.0);
	   var endWing1X = xb - ux * al + uy * (aw / 2.0);
	   var endWing1Y = yb - uy * al - ux * (aw / 2.0);
	   var endWing2X = xb - ux * al - uy * (aw / 2.0);
	   var endWing2Y = yb - uy * al + ux * (aw / 2.0);
	   // ic above 19 draws both heads and the shaft, 10 to 19 the shaft and end head, and lower
	   // values only the head at b.
	   if (ic > 19)
	   {
	      DrawLine(a, startWing1X, startWing1Y, xa, ya, 1.0, 0.0, 1, 1, pDC);
	      DrawLine(a, startWing2X, startWing2Y, xa, ya, 1.0, 0.0, 1, 1, pDC);
	   }
	   if (ic > 9)
	      DrawLine(a, xa, ya, xb, yb, 1.0, 0.0, 1, 1, pDC);
	   DrawLine(a, endWing1X, endWing1Y, xb, yb, 1.0, 0.0, 1, 1, pDC);
	   DrawLine(a, endWing2X, endWing2Y, xb, yb, 1.0, 0.0, 1, 1, pDC);
	   return 0;
	}
	internal static void ResetExtents(CHRB_WINView *a)  {
	   *(double *)((nint)a + 80712) = 99999.9;
	   *(double *)((nint)a + 80704) = 99999.9;
	   *(double *)((nint)a + 80728) = -99999.9;
	   *(double *)((nint)a + 80720) = -99999.9;
	   *(int*)((nint)a + 80800) = 0;
	}
	internal static void FreeDrawingRecords(CHRB_WINDoc *a)  {
	   void *junResult;
	   void *vkanjiResult;
	   void *apdlinResult;
	   void *arohdResult;
	   void *ggResult;
	   void *gcirResult;
	   void *delipsResult;
	   void *aploffResult;
	   void *plotResult;
	   void *plLineResult;
	   void *dLineResult;
	   void *cslinResult;

	   // Each drawing array is released only when its pointer is non-null, and each one goes
	   // through DeleteArray with the same argument 3.
	   if (Cslin != null)
	      cslinResult = DeleteArray(Cslin, 3);
	   else
	      cslinResult = null;
	   if (Dline != null)
	      dLineResult = DeleteArray(Dline, 3);
	   else
	      dLineResult = null;
	   if (PLline != null)
	      plLineResult = DeleteArray(PLline, 3);
	   else
	      plLineResult = null;
	   if (Plot != null)
	      plotResult = DeleteArray(Plot, 3);
	   else
	      plotResult = null;
	   if (Aploff != null)
	      aploffResult = DeleteArray(Aploff, 3);
	   else
	      aploffResult = null;
	   if (Delips != null)
	      delipsResult = DeleteArray(Delips, 3);
	   else
	      delipsResult = null;
	   if (Gcir != null)
	      gcirResult = DeleteArray(Gcir, 3);
	   else
	      gcirResult = null;
	   if (GG != null)
	      ggResult = DeleteArray(GG, 3);
	   else
	      ggResult = null;
	   if (Arohd != null)
	      arohdResult = DeleteArray(Arohd, 3);
	   else
	      arohdResult = null;
	   if (Apdlin != null)
	      apdlinResult = DeleteArray(Apdlin, 3);
	   else
	      apdlinResult = null;
	   if (Vkanji != null)
	      vkanjiResult = DeleteArray(Vkanji, 3);
	   else
	      vkanjiResult = null;
	   if (Jun != null)
	      junResult = DeleteArray(Jun, 3);
	   else
	      junResult = null;
	}
}
