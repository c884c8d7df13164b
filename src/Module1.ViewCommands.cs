using System;

unsafe partial class Module1
{
	internal static unsafe CArchive* WriteCString(CArchive* a, ATL.CStringT* str)  {
	   AfxWriteStringLength(a, (uint)GetLength((ATL.CSimpleStringT*)str), 0);
	   Write(a, (void*)GetString((ATL.CSimpleStringT*)str), (uint)GetLength((ATL.CSimpleStringT*)str));
	   return a;
	}
	internal static ATL.CTempBufferW* Construct(ATL.CTempBufferW* a, uint nElements)  {
	   a->_m_pstr = null;
	   Allocate(a, nElements);
	   return a;
	}
	internal static ATL.CTempBufferA* Construct(ATL.CTempBufferA* a, uint nElements)  {
	   a->_m_pstr = null;
	   Allocate(a, nElements);
	   return a;
	}
	internal static void fuc(CDocument *a){ }
	internal static void fud(CDocument *a){ }
	internal static void fue(CDocument *a){ }
	internal static void fuf(CDocument *a){ }
	internal static void fug(CDocument *a){ }
	internal static void SetModifiedFlag(CDocument *a, int bModified)  {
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
	   sbyte *p = (sbyte*)CrtAllocate(nBytes);
	   if (p == null)
	      ThrowHResult(-2147024882);
	   a->_m_pstr = p;
	}

	internal static sbyte* AllocateBytes(ATL.CTempBufferA *a, uint nBytes)  {
	   if (nBytes > 128u)
	      AllocateHeap(a, nBytes);
	   else
	      a->_m_pstr = a->szBuffer;
	   return a->_m_pstr;
	}
	internal static sbyte* Allocate(ATL.CTempBufferA *a, uint nElements)  {
	   sbyte *result = AllocateBytes(a, AtlMultiplyThrow(nElements, 1u));
	   return result;
	}

	internal static void* CrtAllocate(uint nBytes)  {
	   void *memory = malloc(nBytes);
	   return memory;
	}
	internal static void AllocateHeap(ATL.CTempBufferW *a, uint nBytes)  {
	   char *p = (char*)CrtAllocate(nBytes);
	   if (p == null)
	      ThrowHResult(-2147024882);
	   a->_m_pstr = p;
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
	   ulong ul = (ulong)iLeft * (ulong)iRight;
	   if (ul > 0xffffffffu)
	      result = HRESULT_FROM_WIN32(534u);
	   else
	   {
	      *(int *)piResult = (int)ul;
	      result = 0;
	   }
	   return result;
	}

	internal static char* Allocate(ATL.CTempBufferW *a, uint nElements)  {
	   char *result = AllocateBytes(a, AtlMultiplyThrow(nElements, 2u));
	   return result;
	}

	internal static char* GetBuffer(ATL.CTempBufferW *a)  {
	   return (char*)a->_m_pstr;
	}
	internal static void FreeHeap(ATL.CTempBufferW *a)  {
	   CrtFree(a->_m_pstr);
	}
	internal static void Destruct(ATL.CTempBufferW *a)  {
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
	   return Read(a, (int*)u);
	}

	internal static CRuntimeClass* GetViewBaseClass()  {
	   CRuntimeClass *runtimeClass = classCScrollView();
	   return runtimeClass;
	}

	internal static AFX_MSGMAP* GetMessageMap(CHRB_WINView *a)  {
	   AFX_MSGMAP *result = messageMap_CHRB_WINView();
	   return result;
	}

	internal static int PreCreateWindow(CHRB_WINView *a, tagCREATESTRUCTA *cs)  {
	   return PreCreateWindow((CView*)a, cs);
	}
	internal static void OnBeginPrinting(CHRB_WINView *a,CDC *pDC, CPrintInfo *pInfo){}
	internal static void OnEndPrinting(CHRB_WINView *a,CDC *pDC, CPrintInfo *pInfo)  {

	   CHRB_WINDoc *d = GetDocument(a);
	   FreeDrawingRecords(d);
	}
	internal static void OnResetExtents(CHRB_WINView *a)  {
	   FitDrawing(a);
	}

	internal static void fwo(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 1;
	}

	internal static void fwp(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 101;
	}

	internal static void fwr(CHRB_WINView *a)  {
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

	internal static void fww(CHRB_WINView *a)  {
	   *(int*)((nint)a + 80408) = 0;
	   *(int*)(a->_m_byte364 + 0) = 44;
	}

	internal static void Redraw(CHRB_WINView *a)  {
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
        bool fxe_00;
        if (1 == *(byte*)((nint)a + 80472))
            fxe_00 = false;
        else
            fxe_00 = true;
        *(bool*)((nint)a + 80472) = fxe_00;
        Redraw(a);
    }
	internal static void fxg(CHRB_WINView *a)  {
	   bool fxg_00;
	   if (1 == *(byte *)((nint)a + 80473))
	      fxg_00 = false;
	   else
	      fxg_00 = true;
	   *(bool*)((nint)a + 80473) = fxg_00;
	   Redraw(a);
	}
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
	   int n = IsCurrentSet(a, 0);
	   if (n != 0)
	      return;
	   SetCurrentSet(a, 0);
	}
	internal static void Destruct(zahyou_jiku *a)  {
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
	internal static void fxv(CHRB_WINView *a)  {
	   *(int*)((nint)a + 40400) = 0;
	   *(int*)(a->_m_byte372 + 0) = -1;
	   *(int*)(a->_m_byte376 + 0) = -1;
	   *(int*)(a->_m_byte364 + 0) = 350;
	}
	internal static void OnShowDataSet1(CHRB_WINView *a)  {
	   int n = IsCurrentSet(a, 1);
	   if (n != 0)
	      return;
	   SetCurrentSet(a, 1);
	}
	internal static void fxy(CHRB_WINView *a)  {
	   *(int*)(a->_m_byte364 + 0) = 30;
	}

	internal static void OnSize(CHRB_WINView *a, uint nType, int cx, int cy)  {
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
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int n;
	   if (*(int*)((nint)doc + 692) == 0)
	      n = 0;
	   else
	      n = 1;
	   if (GetCount((CContGroup*)((nint)doc + 2000 + n * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 105;
	}

	internal static void fyi(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int n;
	   if (*(int*)((nint)doc + 692) == 0)
	      n = 0;
	   else
	      n = 1;
	   if (GetCount((CContGroup*)((nint)doc + 2000 + n * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 106;
	}

	internal static void fyj(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int n;
	   if (*(int*)((nint)doc + 692) == 0)
	      n = 0;
	   else
	      n = 1;
	   if (GetCount((CContGroup*)((nint)doc + 2000 + n * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 107;
	}

	internal static void fyk(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
	   if (*(int*)((nint)doc + 696) < 2)
	      return;
	   int n;
	   if (*(int*)((nint)doc + 692) == 0)
	      n = 0;
	   else
	      n = 1;
	   if (GetCount((CContGroup*)((nint)doc + 2000 + n * 64)) <= 0)
	      return;
	   *(int*)(a->_m_byte364 + 0) = 108;
	   *(int*)((nint)a + 80592) = 0;
	}
	internal static void fym(CHRB_WINView *a)  {
	   CHRB_WINDoc *doc = GetDocument(a);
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
        bool fzp_00;
        if (1 == *(byte*)((nint)a + 80474))
            fzp_00 = false;
        else
            fzp_00 = true;
        *(bool*)((nint)a + 80474) = fzp_00;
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
	   return Default(a);
	}

	internal static HICON__* LoadCursor(CWinApp *a, uint nIDResource)  {
	   HICON__ *icon;
	   icon = LoadCursorW(AfxFindResourceHandle((ushort)nIDResource, 12), (ushort)nIDResource);
	   return icon;
	}
	internal static int Width(CRect *a)  {
	   return a->_mfield8 - a->_mfield0;
	}
	internal static int Height(CRect *a)  {
	   return a->_mfield12 - a->_mfield4;
	}
	internal static int PatBlt(CDC *a, int x, int y, int nWidth, int nHeight, uint dwRop)  {
	   return PatBlt(a->_m_byte4, x, y, nWidth, nHeight, dwRop);
	}
	internal static void gad(CWnd *a, uint nFlags, CPoint point)  {
	   Default(a);
	}
	internal static CWaitCursor* Construct(CWaitCursor *a)  {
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
	internal static int Data_Dvt(sbyte *wk, double *dat, int *idt)  {
	   int len = (int)strlen(wk);
	   if (len < 1)
	      return -1;
	   int p = 0;
	   *(double *)((nint)dat + p * 8) = 0.0;
	   int n2 = 0;
	   int k = 1;
	   double p3 = 1.0;
	   wk[len] = (sbyte)32;

      int j = 0;
      while (j <= len) {
         int l =  wk[j];
	      switch (l)
	      {
	      case '\r':
	         break;
	      case '\n':
	         break;
	      case ' ':
	      case ',':
	         if (n2 == 0)
	            break;
	         *(double *)((nint)dat + p * 8) = *(double *)((nint)dat + p * 8) * (double)k;
	         *(int*)((nint)idt + p * 4) = (int)*(double *)((nint)dat + p * 8);
	         p += 1;
	         *(double *)((nint)dat + p * 8) = 0.0;
	         n2 = 0;
	         k = 1;
	         p3 = 1.0;
		      break;
	      case '-':
		      k = -1;
		      break;
	      case '.':
		      p3 = 0.1;
		      break;
	      default:
	         switch (l) {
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
				      if (p3 > 0.5)
				         *(double *)((nint)dat + p * 8) = *(double *)((nint)dat + p * 8) * 10.0 + (double)(int)(wk[j] - 48);
				      else
				      {
				         *(double *)((nint)dat + p * 8) = *(double *)((nint)dat + p * 8) + (double)((wk[j] - 48) * p3);
				         p3 = p3 * 0.1;
				      }
				      if (n2 == 0)
				         n2 = 1;
				      break;
	            default:
				         break;
			      } 
	         break;
	      }
         j++;
	   }
	   return p;
	}

	internal static int FindNearestPoint(CHRB_WINDoc *a, double mx, double my)  {
	   if (*(int*)((nint)a + 872) <= 0)
	      return -1;
	   if (*(int*)((nint)a + 872) == 1)
	      return 0;
	   int p = 0;
	   var j = sqrt(pow(*(double*)((nint)a + 904 + 8) - mx, 2.0) + pow(*(double*)((nint)a + 904 + 16) - my, 2.0));
	   int n = 1;
	   while (n < *(int*)((nint)a + 872))
	   {
	      var k = sqrt(pow(*(double *)((nint)a + 904 + n * 24 + 8) - mx, 2.0) + pow(*(double *)((nint)a + 904 + n * 24 + 16) - my, 2.0));
	      if (j > k)
	      {
	         p = n;
	         j = k;
	      }
	      n += 1;
	   }
	   return p;
	}
	internal static int DispatchMessage(tagMSG *lpMsg)  {
	   return DispatchMessageA(lpMsg);
	}

	internal static int StepIt(CProgressCtrl *a)  {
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
	   return dat * *(double *)((nint)a + 80688);
	}
	internal static double ToScreenX(CHRB_WINView *a, double dat)  {
	   return dat * *(double *)((nint)a + 80688);
	}
	internal static double ToScreenY(CHRB_WINView *a, double dat)  {
	   return *(int*)((nint)a + 80668 + 12) - dat * *(double *)((nint)a + 80696);
	}
	internal static int PlotPixel(CHRB_WINView *a, double xa, double ya, CDC *pDC)  {
	   int result;
	   int n2 = (int)ToScreenX(a, xa);
	   int n = (int)ToScreenY(a, ya);
	   SetPixel(pDC, n2, n, 0);
	   result = 0;
	   return result;
	}

	internal static int PlotArc(CHRB_WINView *a, double xs, double ys, double xc, double yc, double xe, double ye, int ic, CDC *pDC)
	{
	   double endAngle;
	   double n;
	   double n2 = 0.017453292519943295;
	   n = 0.0;
	   endAngle = 0.0;
	   if (ic != 1)
	   {
	      double n3 = xs;
		   var j = ys;
		   xs = xe;
		   ys = ye;
		   xe = n3;
		   ye = j;
	   }
	   var n5 = sqrt((xs - xc) * (xs - xc) + (ys - yc) * (ys - yc));
	   double n4 = sqrt((xe - xc) * (xe - xc) + (ye - yc) * (ye - yc));
	   var radius = (n5 + n4) / 2.0;
	   if (Math.Abs(xs - xc) > 0.001 || Math.Abs(ys - yc) > 0.001)
	      n = Math.Atan2(ys - yc, xs - xc) / n2;
	   if (Math.Abs(xe - xc) > 0.001 || Math.Abs(ye - yc) > 0.001)
	      endAngle = Math.Atan2(ye - yc, xe - xc) / n2;
	   if (n < 0.0)
	      n += 360.0;
	   if (endAngle < 0.0)
	      endAngle += 360.0;
	   if (n >= endAngle)
	      endAngle += 360.0;
	   if (xs == xe && ys == ye)
	      PlotCircleArc(a, xc, yc, radius, n, endAngle, 1, pDC);
	   else
	      PlotCircleArc(a, xc, yc, radius, n, endAngle, 2, pDC);
	   PenPlot(a, xe, ye, 3, pDC);
	   return 0;
	}

	internal static int PlotCircleArc(CHRB_WINView *a, double xx, double yy, double rr, double ta, double tb, int sw, CDC *pDC)
	{
	   PlotEllipseArc(a, xx, yy, rr, rr, 0.0, ta, tb, 3, pDC);
	   return 0;
	}

	internal static int PlotEllipseArc(CHRB_WINView *h, double xa, double ya, double a, double b, double c, double d, double e, int iv, CDC *pDC)
	{
	   double v8;
	   double n3;
	   double n4;
	   double n5;
	   double n6 = 0.017453292519943278;
	   if (a > b)
	      v8 = a;
	   else
	      v8 = b;
	   n4 = c * n6;
	   n3 = d * n6;
	   n6 = e * n6;
	   int ip = (int)(Math.Abs(n6 - n3) * v8 * 10.0);
	   if (ip < 8)
	      ip = 8;
	   n5 = (n6 - n3) / ip;
	   int r;
	   if (iv == 2)
	      r = 2;
	   else
	      r = 3;
	   for (int i = 0; i < ip + 1; i += 1)
	   {
	      var n0 = a * Math.Cos(n5 * (double)i + n3);
	      var n1 = b * Math.Sin(n5 * (double)i + n3);
	      var dx = n0 * Math.Cos(n4) - n1 * Math.Sin(n4) + xa;
	      var dy = n1 * Math.Cos(n4) + n0 * Math.Sin(n4) + ya;
	      PenPlot(h, dx, dy, r, pDC);
	      r = 2;
	   }
	   return 0;
	}
	internal static int PlotArrow(CHRB_WINView *a, double xa, double ya, double xb, double yb, double al, double aw, int ic, CDC *pDC)
	{
	   double x;
	   var x0 = xb - xa;
	   x = yb - ya;
	   var n = Math.Sqrt(x0 * x0 + x * x);
	   x0 = x0 / n;
	   x = x / n;
	   var n0 = xa + x0 * al + x * (aw / 2.0);
	   var n3 = ya + x * al - x0 * (aw / 2.0);
	   var n2 = xa + x0 * al - x * (aw / 2.0);
	   var n1 = ya + x * al + x0 * (aw / 2.0);
	   var n5 = xb - x0 * al + x * (aw / 2.0);
	   var n4 = yb - x * al - x0 * (aw / 2.0);
	   var n10 = xb - x0 * al - x * (aw / 2.0);
	   var n6 = yb - x * al + x0 * (aw / 2.0);
	   if (ic > 19)
	   {
	      DrawLine(a, n0, n3, xa, ya, 1.0, 0.0, 1, 1, pDC);
	      DrawLine(a, n2, n1, xa, ya, 1.0, 0.0, 1, 1, pDC);
	   }
	   if (ic > 9)
	      DrawLine(a, xa, ya, xb, yb, 1.0, 0.0, 1, 1, pDC);
	   DrawLine(a, n5, n4, xb, yb, 1.0, 0.0, 1, 1, pDC);
	   DrawLine(a, n10, n6, xb, yb, 1.0, 0.0, 1, 1, pDC);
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
