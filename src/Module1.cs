/*
 * Module1 collects free functions that drive native MFC-style objects through raw pointers,
 * reading and writing their fields at fixed byte offsets instead of through members. Window and
 * control helpers take the handle stored at offset 32 and send messages through SendMessageA.
 * Dialog DoDataExchange overloads call the empty CWnd version and then bind control IDs to fields,
 * and the critical section helpers share a structure 8 bytes into the wrapper, so Init must run
 * before Lock or Unlock. Archive helpers read typed objects and serialize point coordinates,
 * CGamen helpers hold the map origin, screen origin, angle and scale that ScreenToMap combines,
 * and the attribute helpers manage eight line slots with a count. Two numeric routines stand
 * apart: a Newton iteration in cal_hlen and a polynomial approximation in cal_erf. Every offset
 * must match the native layout, and pointers are stored as 4-byte ints.
 */
#pragma warning disable CS0649
#pragma warning disable CS8019
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using ATL;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Each GetMessageMap overload ignores its argument and returns the static map for its class,
	/// so the pointer passed in is never read.
	/// </summary>
	internal static unsafe AFX_MSGMAP* GetMessageMap(CCalThreads* thread)
	{
		AFX_MSGMAP* lpEntry = messageMap_CCalThreads();
		return lpEntry;
	}

	/// <summary>
	/// EnableWnd and DisableWnd read the int at offset 32 of the wrapper as the window handle and
	/// pass 1 or 0 to EnableWindow.
	/// </summary>
	internal static unsafe void EnableWnd(CWnd* pWnd)
	{
		EnableWindow(*(int*)((byte*)pWnd + 32), 1);
	}

	internal static unsafe void DisableWnd(CWnd* pWnd)
	{
		EnableWindow(*(int*)((byte*)pWnd + 32), 0);
	}

	/// <summary>
	/// These base stubs have empty bodies. Each dialog's DoDataExchange below still calls the CWnd
	/// one first, so anything added here would run before every dialog's own bindings.
	/// </summary>
	internal static unsafe void DoDataExchange(CWnd* wnd, CDataExchange* pDX)
	{
	}

	internal static unsafe void Dump(CObject* obj, CDumpContext* dc)
	{
	}

	internal static unsafe void AssertValid(CObject* obj)
	{
	}

	internal static unsafe void Serialize(CObject* obj, CArchive* ar)
	{
	}

	internal static unsafe void Free(void* p)
	{
		delete(p);
	}

	/// <summary>
	/// Solves len = deepLen·tanh(2π·dp/len) for len by Newton's method, starting from deepLen =
	/// 9.8·wt²/(2π) and stopping once the step is at most 1e-6 of the new value. Example: wt = 10
	/// gives deepLen ≈ 155.97; with dp = 1000, 2π·dp/len ≈ 40.3, tanh is 1 in double precision, f
	/// is 0, and 155.97 comes back after one pass.
	/// </summary>
	internal static double cal_hlen(double wt, double dp)
	{
		double next;
		double eps = 1E-06;
		double err = 1.0;
		double deepLen = 9.8000000000000007 * Math.Pow(wt, 2.0) / 6.2831853071795862;
		double len = deepLen;
		while (err > eps)
		{
			// f is the residual len/deepLen − tanh(k/len) with k = 2π·dp, and df is its derivative
			// in len, because the derivative of −tanh(k/len) is k/(len²·cosh²(k/len)).
			double f = len / deepLen - Math.Tanh(6.2831853071795862 * dp / len);
			double df = 1.0 / deepLen + 6.2831853071795862 * dp / len / (len * Math.Pow(Math.Cosh(6.2831853071795862 * dp / len), 2.0));
			next = len - f / df;
			// err is the relative size of the step. With dp = 0 the first step sets next to 0 and
			// err becomes infinite; the next pass turns every value into NaN, the loop test fails
			// on NaN, and NaN is returned.
			err = Math.Abs(f / df / next);
			len = next;
		}
		return len;
	}

	/// <summary>
	/// Approximates the error function as 1 − (a1·t + … + a5·t⁵)·exp(−z²) with t = 1/(1 + p·z). At
	/// z = 0, t is 1 and the five coefficients sum to 0.999999999, so the result is about 1e-9 and
	/// not exactly 0.
	/// </summary>
	internal static double cal_erf(double z)
	{
		double p = 0.32759110000000001;
		double a1 = 0.254829592;
		double a2 = -0.28449673599999997;
		double a3 = 1.4214137410000001;
		double a4 = -1.4531520269999999;
		double a5 = 1.0614054290000001;
		double t = 1.0 / (1.0 + p * z);
		double t1 = t;
		double t2 = Math.Pow(t, 2.0);
		double t3 = Math.Pow(t, 3.0);
		double t4 = Math.Pow(t, 4.0);
		double t5 = Math.Pow(t, 5.0);
		double e = Math.Exp(-z * z);
		double erf = 1.0 - ((a1 * t1 + a2 * t2 + a3 * t3 + a4 * t4 + a5 * t5) * e);
		return erf;
	}

	/// <summary>
	/// CreatePenObject and the other Create…Object helpers build the GDI object first, then hand
	/// its handle, cast to a pointer, to Attach on the wrapper, and return whatever Attach reports.
	/// </summary>
	internal static unsafe int CreatePenObject(CPen* pen, int nPenStyle, int nWidth, uint crColor)
	{
		int result = Attach((CGdiObject*)pen, (void*)CreatePen(nPenStyle, nWidth, crColor));
		return result;
	}

	internal static unsafe int CreateFontObject(CFont* font, int nHeight, int nWidth, int nEscapement, int nOrientation, int nWeight, byte bItalic, byte bUnderline, byte cStrikeOut, byte nCharSet, byte nOutPrecision, byte nClipPrecision, byte nQuality, byte nPitchAndFamily, sbyte* lpszFacename)
	{
		int result = Attach((CGdiObject*)font, (void*)CreateFontA(nHeight, nWidth, nEscapement, nOrientation, nWeight, bItalic, bUnderline, cStrikeOut, nCharSet, nOutPrecision, nClipPrecision, nQuality, nPitchAndFamily, lpszFacename));
		return result;
	}

	/// <summary>
	/// Construct returns obj unchanged and Destruct(CObject*) does nothing, so Destruct(CPointD*),
	/// which casts down to CObject, ends there.
	/// </summary>
	internal static unsafe CObject* Construct(CObject* obj)
	{
		return obj;
	}

	internal static unsafe void Destruct(CObject* obj)
	{
	}

	internal static unsafe void* Allocate(uint nSize)
	{
		return @new(nSize);
	}

	/// <summary>
	/// Returns CMDIChildWnd's runtime class as the child frame's base. The Get…BaseClass helpers
	/// further down return CObject's instead.
	/// </summary>
	internal static unsafe CRuntimeClass* GetChildFrameBaseClass()
	{
		CRuntimeClass* pResult = classCMDIChildWnd();
		return pResult;
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CChildFrame* frame)
	{
		AFX_MSGMAP* lpEntry = messageMap_CChildFrame();
		return lpEntry;
	}

	internal static unsafe void Destruct(CMDIChildWnd* frame)
	{
		Destruct((CFrameWnd*)frame);
	}

	/// <summary>
	/// Narrows any nonzero result of the CMDIChildWnd version to 1, and zero stays 0. cs is passed
	/// through, so changes the base makes to it reach the caller.
	/// </summary>
	internal static unsafe int PreCreateWindow(CChildFrame* frame, tagCREATESTRUCTA* cs)
	{
		int result;
		if (PreCreateWindow((CMDIChildWnd*)frame, cs) == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	internal static unsafe void ActivateFrame(CChildFrame* pThis, int nCmdShow)
	{
		ActivateFrame((CMDIChildWnd*)pThis, nCmdShow);
	}

	/// <summary>
	/// Returns 0 whatever the frame holds.
	/// </summary>
	internal static unsafe int GetFrameFlag(CMDIChildWnd* frame)
	{
		int result = 0;
		return result;
	}

	/// <summary>
	/// Returns 1 and writes nothing through prevCount, so a caller must not read prevCount after
	/// this overload.
	/// </summary>
	internal static unsafe int Unlock(CSyncObject* sync, int count, int* prevCount)
	{
		int result = 1;
		return result;
	}

	/// <summary>
	/// The critical section structure sits 8 bytes into the wrapper, and Lock and Unlock use the
	/// same offset. The spin count is 0. Success returns 0; failure returns the last Win32 error
	/// converted by HRESULT_FROM_WIN32.
	/// </summary>
	internal static unsafe int Init(CCriticalSection* section)
	{
		int result;
		if (InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)((byte*)section + 8), 0u) == 0)
		{
			result = HRESULT_FROM_WIN32(GetLastError());
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe int Lock(CCriticalSection* section)
	{
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)section + 8));
		int result = 1;
		return result;
	}

	/// <summary>
	/// dwTimeout is not read. This overload blocks in EnterCriticalSection until entry and returns
	/// 1, like the plain Lock.
	/// </summary>
	internal static unsafe int Lock(CCriticalSection* pThis, uint dwTimeout)
	{
		int result = Lock(pThis);
		return result;
	}

	internal static unsafe int Unlock(CCriticalSection* section)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)section + 8));
		int result = 1;
		return result;
	}

	/// <summary>
	/// Control members sit 128 bytes apart from offset 272. IDs 1004 to 1006 are bound twice, once
	/// to a control member and once to a value at 664, 672 or 680, so each control and its value
	/// must keep the same ID.
	/// </summary>
	internal static unsafe void DoDataExchange(CCom_Tab* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Control(pDX, 1006, (CWnd*)((byte*)dlg + 272));
		DDX_Control(pDX, 1005, (CWnd*)((byte*)dlg + 400));
		DDX_Control(pDX, 1004, (CWnd*)((byte*)dlg + 528));
		DDX_Text(pDX, 1003, (int*)((byte*)dlg + 656));
		DDX_Text(pDX, 1004, (double*)((byte*)dlg + 664));
		DDX_Text(pDX, 1005, (double*)((byte*)dlg + 672));
		DDX_Text(pDX, 1006, (CStringT*)((byte*)dlg + 680));
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CCom_Tab* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CCom_Tab();
		return lpEntry;
	}

	internal static unsafe void OnOK(CCom_Tab* pThis)
	{
		OnOK((CDialog*)pThis);
	}

	internal static unsafe void OnCancel(CCom_Tab* pThis)
	{
		OnCancel((CDialog*)pThis);
	}

	/// <summary>
	/// The cast keeps only the low 16 bits of nIDTemplate, so 0x10065 would open template 0x0065.
	/// Template IDs must fit in 16 bits.
	/// </summary>
	internal static unsafe int CreateDialog(CDialog* dialog, uint nIDTemplate, CWnd* pParentWnd)
	{
		int result = Create(dialog, (ushort)nIDTemplate, pParentWnd);
		return result;
	}

	/// <summary>
	/// Reads the thread handle at offset 44 and returns ResumeThread's result, which Win32 defines
	/// as the previous suspend count, or 0xFFFFFFFF on failure.
	/// </summary>
	internal static unsafe uint Resume(CWinThread* thread)
	{
		uint result = ResumeThread(*(int*)((byte*)thread + 44));
		return result;
	}

	/// <summary>
	/// A null wrapper yields a null handle without reading through it. Otherwise the int at offset
	/// 32 is sign-extended and converted to the handle pointer. ShowMessage relies on this, so a
	/// null wnd gives a message box with no owner.
	/// </summary>
	internal static unsafe HWND__* GetSafeHwnd(CWnd* wnd)
	{
		long hwndRet = (wnd == null) ? 0L : (long)(*(int*)((byte*)wnd + 32));
		return (HWND__*)((nint)hwndRet);
	}

	internal static unsafe int ShowMessage(CWnd* wnd, sbyte* lpszText, sbyte* lpszCaption, uint nType)
	{
		int result = MessageBox(GetSafeHwnd(wnd), lpszText, lpszCaption, nType);
		return result;
	}

	internal static void EmptyHandler()
	{
	}

	internal static unsafe void Destruct(CPointD* point)
	{
		Destruct((CObject*)point);
	}

	/// <summary>
	/// The value 0x8007000E goes to AfxThrowMemoryException, and every other value, success codes
	/// included, goes to AfxThrowOleException. Callers must test for failure before calling.
	/// </summary>
	internal static void ThrowHResult(int hr)
	{
		if (hr == unchecked((int)0x8007000E))
		{
			AfxThrowMemoryException();
		}
		else
		{
			AfxThrowOleException(hr);
		}
	}

	/// <summary>
	/// Values that are zero or negative as int pass through unchanged, so 0 stays success and codes
	/// already carrying the high bit are kept. Others keep their low 16 bits, with 7 shifted into
	/// bits 16 and up and the high bit set. For example, 5 becomes 0x80070005 and 0x12345 becomes
	/// 0x80072345.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint hresult;
		unchecked
		{
			if ((int)x <= 0) hresult = x; else hresult = (x & 0xffffu) | (7u << 16) | 2147483648u;
			return (int)hresult;
		}
	}

	/// <summary>
	/// The document pointer is kept as a 4-byte int at offset 128 of the view and widened back to a
	/// pointer, so this layout depends on 32-bit pointers.
	/// </summary>
	internal static unsafe CHRB_WINDoc* GetDocument(CHRB_WINView* view)
	{
		CHRB_WINDoc* result = (CHRB_WINDoc*)(*(int*)((byte*)view + 128));
		return result;
	}

	internal static unsafe void DoDataExchange(CContrCfm* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Control(pDX, 1007, (CWnd*)((byte*)dlg + 176));
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CContrCfm* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CContrCfm();
		return lpEntry;
	}

	internal static unsafe void CallContrCfmHandler(CContrCfm* pThis)
	{
		OnOK(pThis);
	}

	/// <summary>
	/// The combo box handle is the int at offset 32, and the result is the message's return value,
	/// passed back unchanged.
	/// </summary>
	internal static unsafe int GetCurSel(CComboBox* combo)
	{
		int result = SendMessage((HWND__*)(*(int*)((byte*)combo + 32)), 327u, 0u, 0);
		return result;
	}

	internal static unsafe int SetCurSel(CComboBox* combo, int nSelect)
	{
		int result = SendMessage((HWND__*)(*(int*)((byte*)combo + 32)), 334u, (uint)nSelect, 0);
		return result;
	}

	/// <summary>
	/// The string pointer is passed as lParam through an int cast. SendMessage returns only after
	/// the control has handled it, so the text only has to live for this call.
	/// </summary>
	internal static unsafe int AddString(CComboBox* combo, sbyte* lpszString)
	{
		int lParam = (int)lpszString;
		int result = SendMessage((HWND__*)(*(int*)((byte*)combo + 32)), 323u, 0u, lParam);
		return result;
	}

	/// <summary>
	/// Every combo and list box helper here funnels through this wrapper to SendMessageA, the ANSI
	/// entry point, which is why the strings are sbyte* byte strings.
	/// </summary>
	internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
	{
		return SendMessageA(hWnd, Msg, wParam, lParam);
	}

	internal static unsafe void ResetContent(CComboBox* combo)
	{
		SendMessage((HWND__*)(*(int*)((byte*)combo + 32)), 331u, 0u, 0);
	}

	/// <summary>
	/// A null lpRect marks the whole client area for repainting, and a nonzero bErase asks for the
	/// background to be erased first.
	/// </summary>
	internal static unsafe void Invalidate(CWnd* wnd, tagRECT* lpRect, int bErase)
	{
		InvalidateRect(*(int*)((byte*)wnd + 32), lpRect, bErase);
	}

	/// <summary>
	/// The control member at 176 is the list box that ClearList and DeleteSelected use. String
	/// fields are 4 bytes apart at 336 to 344 and 392 to 396, while doubles take 8, and fields are
	/// exchanged in the order written.
	/// </summary>
	internal static unsafe void DoDataExchange(CContrDlg* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Control(pDX, 1077, (CWnd*)((byte*)dlg + 176));
		DDX_Text(pDX, 1003, (double*)((byte*)dlg + 304));
		DDX_Text(pDX, 1004, (double*)((byte*)dlg + 312));
		DDX_Text(pDX, 1005, (double*)((byte*)dlg + 320));
		DDX_Text(pDX, 1006, (double*)((byte*)dlg + 328));
		DDX_Text(pDX, 1080, (CStringT*)((byte*)dlg + 336));
		DDX_Text(pDX, 1081, (CStringT*)((byte*)dlg + 340));
		DDX_Text(pDX, 1082, (CStringT*)((byte*)dlg + 344));
		DDX_Text(pDX, 1007, (double*)((byte*)dlg + 352));
		DDX_Text(pDX, 1008, (double*)((byte*)dlg + 360));
		DDX_Text(pDX, 1083, (CStringT*)((byte*)dlg + 368));
		DDX_Text(pDX, 1009, (double*)((byte*)dlg + 376));
		DDX_Text(pDX, 1012, (double*)((byte*)dlg + 384));
		DDX_Text(pDX, 1085, (CStringT*)((byte*)dlg + 392));
		DDX_Text(pDX, 1084, (CStringT*)((byte*)dlg + 396));
		DDX_Text(pDX, 1010, (double*)((byte*)dlg + 400));
		DDX_Text(pDX, 1021, (double*)((byte*)dlg + 408));
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CContrDlg* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CContrDlg();
		return lpEntry;
	}

	internal static unsafe void ClearList(CContrDlg* dlg)
	{
		ResetContent((CListBox*)((byte*)dlg + 176));
	}

	/// <summary>
	/// GetCurSel gives -1 when nothing is selected. That case is skipped, so DeleteString never
	/// receives an index that the uint cast would turn into 0xFFFFFFFF.
	/// </summary>
	internal static unsafe void DeleteSelected(CContrDlg* dlg)
	{
		int sel = GetCurSel((CListBox*)((byte*)dlg + 176));
		if (sel != -1)
		{
			DeleteString((CListBox*)((byte*)dlg + 176), (uint)sel);
		}
	}

	internal static unsafe int DeleteString(CListBox* list, uint nIndex)
	{
		int result = SendMessage((HWND__*)(*(int*)((byte*)list + 32)), 386u, nIndex, 0);
		return result;
	}

	internal static unsafe int GetCurSel(CListBox* list)
	{
		int result = SendMessage((HWND__*)(*(int*)((byte*)list + 32)), 392u, 0u, 0);
		return result;
	}

	/// <summary>
	/// nIndex is cast to uint for wParam, so -1 reaches the control as 0xFFFFFFFF.
	/// </summary>
	internal static unsafe int InsertString(CListBox* list, int nIndex, sbyte* lpszItem)
	{
		int lParam = (int)lpszItem;
		int result = SendMessage((HWND__*)(*(int*)((byte*)list + 32)), 385u, (uint)nIndex, lParam);
		return result;
	}

	internal static unsafe int GetCount(CListBox* list)
	{
		int result = SendMessage((HWND__*)(*(int*)((byte*)list + 32)), 395u, 0u, 0);
		return result;
	}

	internal static unsafe int AddString(CListBox* list, sbyte* lpszItem)
	{
		int lParam = (int)lpszItem;
		int result = SendMessage((HWND__*)(*(int*)((byte*)list + 32)), 384u, 0u, lParam);
		return result;
	}

	internal static unsafe void ResetContent(CListBox* list)
	{
		SendMessage((HWND__*)(*(int*)((byte*)list + 32)), 388u, 0u, 0);
	}

	internal static unsafe void Destruct(CData_tani* pThis)
	{
		Destruct((CDialog*)pThis);
	}

	/// <summary>
	/// DDX_Radio stores in the int at 172 the zero-based index of the checked button in the group
	/// that starts at control 1011.
	/// </summary>
	internal static unsafe void DoDataExchange(CData_tani* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Radio(pDX, 1011, (int*)((byte*)dlg + 172));
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CData_tani* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CData_tani();
		return lpEntry;
	}

	/// <summary>
	/// IDs 1006 and 1007 are bound both as controls, with members at 304 and 176, and as doubles at
	/// 456 and 464.
	/// </summary>
	internal static unsafe void DoDataExchange(CDGmapDlg* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Control(pDX, 1007, (CWnd*)((byte*)dlg + 176));
		DDX_Control(pDX, 1006, (CWnd*)((byte*)dlg + 304));
		DDX_Text(pDX, 1003, (double*)((byte*)dlg + 432));
		DDX_Text(pDX, 1004, (double*)((byte*)dlg + 440));
		DDX_Text(pDX, 1005, (double*)((byte*)dlg + 448));
		DDX_Text(pDX, 1006, (double*)((byte*)dlg + 456));
		DDX_Text(pDX, 1007, (double*)((byte*)dlg + 464));
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CDGmapDlg* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CDGmapDlg();
		return lpEntry;
	}

	internal static unsafe void Destruct(CDialog_Test* pThis)
	{
		Destruct((CDialog*)pThis);
	}

	internal static unsafe void DoDataExchange(CDialog_Test* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Text(pDX, 1000, (double*)((byte*)dlg + 176));
		DDX_Text(pDX, 1001, (double*)((byte*)dlg + 184));
		DDX_Text(pDX, 1002, (double*)((byte*)dlg + 192));
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CDialog_Test* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CDialog_Test();
		return lpEntry;
	}

	internal static unsafe void OnOK(CDialog_Test* pThis)
	{
		OnOK((CDialog*)pThis);
	}

	internal static unsafe void OnCancel(CDialog_Test* pThis)
	{
		OnCancel((CDialog*)pThis);
	}

	/// <summary>
	/// The check box state is kept as an int at 168, and the three strings follow 4 bytes apart.
	/// </summary>
	internal static unsafe void DoDataExchange(CExpiry_msg* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Check(pDX, 1122, (int*)((byte*)dlg + 168));
		DDX_Text(pDX, 1119, (CStringT*)((byte*)dlg + 172));
		DDX_Text(pDX, 1120, (CStringT*)((byte*)dlg + 176));
		DDX_Text(pDX, 1121, (CStringT*)((byte*)dlg + 180));
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CExpiry_msg* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CExpiry_msg();
		return lpEntry;
	}

	/// <summary>
	/// Base initialisation runs first so that control 1118 exists when GetDlgItem looks it up. The
	/// static control then gets an icon loaded with no module handle, and returning 1 lets Windows
	/// set the initial focus.
	/// </summary>
	internal static unsafe int OnInitDialog(CExpiry_msg* dlg)
	{
		OnInitDialog((CDialog*)dlg);
		SetIcon((CStatic*)GetDlgItem((CWnd*)dlg, 1118), LoadIconA(null, (sbyte*)32516));
		int result = 1;
		return result;
	}

	/// <summary>
	/// The icon handle travels as wParam after a cast to uint, and the message result is converted
	/// back into a handle for the caller.
	/// </summary>
	internal static unsafe HICON__* SetIcon(CStatic* control, HICON__* hIcon)
	{
		HICON__* result = (HICON__*)SendMessage((HWND__*)(*(int*)((byte*)control + 32)), 368u, (uint)hIcon, 0);
		return result;
	}

	/// <summary>
	/// Ten control members sit 128 bytes apart from 176, ten doubles sit 8 apart from 1464, and a
	/// radio index is at 1456. Each DDV_MinMaxDouble directly follows the DDX_Text for the same
	/// field, so when saving, 1.5 typed into control 1054 fails before any later field is read.
	/// </summary>
	internal static unsafe void DoDataExchange(CHansya* dlg, CDataExchange* pDX)
	{
		DoDataExchange((CWnd*)dlg, pDX);
		DDX_Control(pDX, 1060, (CWnd*)((byte*)dlg + 176));
		DDX_Control(pDX, 1011, (CWnd*)((byte*)dlg + 304));
		DDX_Control(pDX, 1059, (CWnd*)((byte*)dlg + 432));
		DDX_Control(pDX, 1009, (CWnd*)((byte*)dlg + 560));
		DDX_Control(pDX, 1058, (CWnd*)((byte*)dlg + 688));
		DDX_Control(pDX, 1057, (CWnd*)((byte*)dlg + 816));
		DDX_Control(pDX, 1056, (CWnd*)((byte*)dlg + 944));
		DDX_Control(pDX, 1055, (CWnd*)((byte*)dlg + 1072));
		DDX_Control(pDX, 1061, (CWnd*)((byte*)dlg + 1200));
		DDX_Control(pDX, 1054, (CWnd*)((byte*)dlg + 1328));
		DDX_Radio(pDX, 1012, (int*)((byte*)dlg + 1456));
		DDX_Text(pDX, 1054, (double*)((byte*)dlg + 1464));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1464), 0.0, 1.0);
		DDX_Text(pDX, 1061, (double*)((byte*)dlg + 1472));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1472), 0.0, 1.0);
		DDX_Text(pDX, 1055, (double*)((byte*)dlg + 1480));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1480), 0.0, 1.0);
		DDX_Text(pDX, 1056, (double*)((byte*)dlg + 1488));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1488), 0.0, 1.0);
		DDX_Text(pDX, 1057, (double*)((byte*)dlg + 1496));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1496), 0.0, 1.0);
		DDX_Text(pDX, 1058, (double*)((byte*)dlg + 1504));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1504), 0.0, 1.0);
		DDX_Text(pDX, 1009, (double*)((byte*)dlg + 1512));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1512), 0.0, 1.0);
		DDX_Text(pDX, 1059, (double*)((byte*)dlg + 1520));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1520), 0.0, 1.0);
		DDX_Text(pDX, 1011, (double*)((byte*)dlg + 1528));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1528), 0.0, 1.0);
		DDX_Text(pDX, 1060, (double*)((byte*)dlg + 1536));
		DDV_MinMaxDouble(pDX, (double*)((byte*)dlg + 1536), 0.0, 1.0);
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CHansya* dlg)
	{
		AFX_MSGMAP* lpEntry = messageMap_CHansya();
		return lpEntry;
	}

	internal static unsafe void Destruct(CWait* pThis)
	{
		Destruct((CDialog*)pThis);
	}

	/// <summary>
	/// Copies the two CPointD parts at 0 and 24 through Assign, which moves only their doubles at 8
	/// and 16. It then copies nine ints from 48 to 80, the doubles at 88 and 96, and the int at
	/// 104. Bytes 84 to 87 are left as they were, and line is returned for chaining.
	/// </summary>
	internal static unsafe CLineZokusei* Assign(CLineZokusei* line, CLineZokusei* other)
	{
		Assign((CPointD*)line, (CPointD*)other);
		Assign((CPointD*)((byte*)line + 24), (CPointD*)((byte*)other + 24));
		*(int*)((byte*)line + 48) = *(int*)((byte*)other + 48);
		*(int*)((byte*)line + 52) = *(int*)((byte*)other + 52);
		*(int*)((byte*)line + 56) = *(int*)((byte*)other + 56);
		*(int*)((byte*)line + 60) = *(int*)((byte*)other + 60);
		*(int*)((byte*)line + 64) = *(int*)((byte*)other + 64);
		*(int*)((byte*)line + 68) = *(int*)((byte*)other + 68);
		*(int*)((byte*)line + 72) = *(int*)((byte*)other + 72);
		*(int*)((byte*)line + 76) = *(int*)((byte*)other + 76);
		*(int*)((byte*)line + 80) = *(int*)((byte*)other + 80);
		*(double*)((byte*)line + 88) = *(double*)((byte*)other + 88);
		*(double*)((byte*)line + 96) = *(double*)((byte*)other + 96);
		*(int*)((byte*)line + 104) = *(int*)((byte*)other + 104);
		return line;
	}

	/// <summary>
	/// True only when Compare returns 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqual(CStringT* str1, sbyte* psz2)
	{
		bool result = Compare(str1, psz2) == 0;
		return result;
	}

	/// <summary>
	/// The device context handle is the int at offset 4 of the CDC wrapper, and DrawPolygon and
	/// DrawArc read it the same way.
	/// </summary>
	internal static unsafe int DrawRoundRect(CDC* dc, int x1, int y1, int x2, int y2, int x3, int y3)
	{
		int result = RoundRect(*(int*)((byte*)dc + 4), x1, y1, x2, y2, x3, y3);
		return result;
	}

	internal static unsafe int CreateSolidBrushObject(CBrush* brush, uint crColor)
	{
		int result = Attach((CGdiObject*)brush, (void*)CreateSolidBrush(crColor));
		return result;
	}

	internal static unsafe int DrawPolygon(CDC* dc, tagPOINT* lpPoints, int nCount)
	{
		int result = Polygon(*(int*)((byte*)dc + 4), lpPoints, nCount);
		return result;
	}

	internal static unsafe int CreateHatchBrushObject(CBrush* brush, int nIndex, uint crColor)
	{
		int result = Attach((CGdiObject*)brush, (void*)CreateHatchBrush(nIndex, crColor));
		return result;
	}

	internal static unsafe int DrawArc(CDC* dc, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
	{
		int result = Arc(*(int*)((byte*)dc + 4), x1, y1, x2, y2, x3, y3, x4, y4);
		return result;
	}

	/// <summary>
	/// Each Get…BaseClass helper from here on reports CObject's runtime class as the base of its
	/// serialisable class.
	/// </summary>
	internal static unsafe CRuntimeClass* GetPointDBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	/// <summary>
	/// Passes the expected runtime class to ReadObject and writes the returned pointer into *pOb as
	/// a 4-byte int. ar is returned so reads can be chained, and every ReadObject overload below
	/// follows this form.
	/// </summary>
	internal static unsafe CArchive* ReadObject(CArchive* ar, CPointD** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCPointD());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetHrbInfBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CHrb_Inf** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCHrb_Inf());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetCalAreaBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CCalArea** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCCalArea());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetCalValueBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CCalValue** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCCalValue());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetAveAreaBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CAveArea** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCAveArea());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetDigitalMapBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CDigitalMap** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCDigitalMap());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetContPointBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CContPoint** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCContPoint());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetContPolyLineBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CContPolyLine** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCContPolyLine());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetContGroupBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CContGroup** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCContGroup());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetContParaBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CContPara** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCContPara());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetTriLineZokuseiBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CTriLineZokusei** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCTriLineZokusei());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe CRuntimeClass* GetTriLineBaseClass()
	{
		CRuntimeClass* pResult = classCObject();
		return pResult;
	}

	internal static unsafe CArchive* ReadObject(CArchive* ar, CTriLine** pOb)
	{
		*(int*)pOb = (int)ReadObject(ar, (CRuntimeClass*)classCTriLine());
		CArchive* pResult = ar;
		return pResult;
	}

	internal static unsafe void Destruct(CGamen* screen)
	{
		Destruct((CWnd*)screen);
	}

	/// <summary>
	/// Every CGamen accessor returns 0. The angle at 152 is in degrees, since ScreenToMap converts
	/// it with π/180.
	/// </summary>
	internal static unsafe int GetAngle(CGamen* screen, double* angle)
	{
		*angle = *(double*)((byte*)screen + 152);
		int result = 0;
		return result;
	}

	internal static unsafe int SetAngle(CGamen* screen, double angle)
	{
		*(double*)((byte*)screen + 152) = angle;
		int result = 0;
		return result;
	}

	internal static unsafe double GetScale(CGamen* screen)
	{
		double result = *(double*)((byte*)screen + 160);
		return result;
	}

	internal static unsafe int SetScale(CGamen* screen, double scl)
	{
		*(double*)((byte*)screen + 160) = scl;
		int result = 0;
		return result;
	}

	/// <summary>
	/// The map origin doubles at 128 and 136, the screen origin ints at 144 and 148, and the scale
	/// at 160 are read together by ScreenToMap.
	/// </summary>
	internal static unsafe int SetMapOrigin(CGamen* screen, double zx, double zy)
	{
		*(double*)((byte*)screen + 128) = zx;
		*(double*)((byte*)screen + 136) = zy;
		int result = 0;
		return result;
	}

	internal static unsafe int GetMapOrigin(CGamen* screen, double* zx, double* zy)
	{
		*zx = *(double*)((byte*)screen + 128);
		*zy = *(double*)((byte*)screen + 136);
		int result = 0;
		return result;
	}

	internal static unsafe int SetScreenOrigin(CGamen* screen, int gx, int gy)
	{
		*(int*)((byte*)screen + 144) = gx;
		*(int*)((byte*)screen + 148) = gy;
		int result = 0;
		return result;
	}

	internal static unsafe int GetScreenOrigin(CGamen* screen, int* gx, int* gy)
	{
		*gx = *(int*)((byte*)screen + 144);
		*gy = *(int*)((byte*)screen + 148);
		int result = 0;
		return result;
	}

	/// <summary>
	/// The values already in *mx and *my go to dcal_cvt as the point to convert, with kx, ky, cs,
	/// sn, scl, gx and gy taken from the caller and not from screen. The results come back through
	/// the same pointers, and Y is then flipped as 30000 − y.
	/// </summary>
	internal static unsafe int MapToScreen(CGamen* screen, double kx, double ky, int gx, int gy, double cs, double sn, double scl, double* mx, double* my)
	{
		dcal_cvt(*mx, *my, kx, ky, cs, sn, scl, gx, gy, mx, my);
		*my = 30000.0 - *my;
		int result = 0;
		return result;
	}

	/// <summary>
	/// Y is flipped as 30000 − my first. The stored screen origin is the source offset, the angle
	/// is negated and turned into cos and sin in radians, the scale is inverted, and the map origin
	/// is the target. Example: an angle of 90 and a scale of 2 give cos ≈ 0, sin = −1 and a factor
	/// of 0.5.
	/// </summary>
	internal static unsafe void ScreenToMap(CGamen* screen, int mx, int my, double* xx, double* yy)
	{
		dcal_cvt(mx, 30000 - my, *(int*)((byte*)screen + 144), *(int*)((byte*)screen + 148), Math.Cos(-*(double*)((byte*)screen + 152) * 3.1415926535897931 / 180.0), Math.Sin(-*(double*)((byte*)screen + 152) * 3.1415926535897931 / 180.0), 1.0 / *(double*)((byte*)screen + 160), *(double*)((byte*)screen + 128), *(double*)((byte*)screen + 136), xx, yy);
	}

	/// <summary>
	/// Only the doubles at 8 and 16 are copied; the first 8 bytes of point stay as they were.
	/// </summary>
	internal static unsafe CPointD* Assign(CPointD* point, CPointD* other)
	{
		*(double*)((byte*)point + 8) = *(double*)((byte*)other + 8);
		*(double*)((byte*)point + 16) = *(double*)((byte*)other + 16);
		return point;
	}

	/// <summary>
	/// ver is not read. Both branches handle the double at 8 before the one at 16, and Write and
	/// Read each return the archive so they chain. Stored data depends on that order.
	/// </summary>
	internal static unsafe void Serialize(CPointD* point, CArchive* archive, uint ver)
	{
		Serialize((CObject*)point, archive);
		// Values are passed when IsStoring is nonzero and addresses otherwise, so one branch writes and
		// the other fills the fields in place.
		if (IsStoring(archive) != 0)
		{
			Write(Write(archive, *(double*)((byte*)point + 8)), *(double*)((byte*)point + 16));
		}
		else
		{
			Read(Read(archive, (double*)((byte*)point + 8)), (double*)((byte*)point + 16));
		}
	}

	/// <summary>
	/// slot is an index into the eight link slots at offsets 36 to 64; unused slots hold -1 after
	/// ClearLines.
	/// </summary>
	internal static unsafe int GetLine(CSokutenZokusei* attr, int slot)
	{
		// For example, slot 2 reads offset 36 + 8 = 44. slot is used directly as an index, so it
		// must be 0 to 7.
		int result = *(int*)((byte*)attr + 36 + slot * 4);
		return result;
	}

	internal static unsafe int GetLineCount(CSokutenZokusei* attr)
	{
		// The count at 68 is the number of slots filled by AddLine since the last ClearLines.
		int result = *(int*)((byte*)attr + 68);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ClearLines(CSokutenZokusei* attr)
	{
		*(int*)((byte*)attr + 68) = 0;
		// The count is reset first, then each of the eight slots gets -1. The method returns true
		// every time.
		for (int i = 0; i < 8; i = i + 1)
		{
			*(int*)((byte*)attr + 36 + i * 4) = -1;
		}
		bool result = true;
		return result;
	}

	/// <summary>
	/// Stores ln in the slot indexed by the current count, then increments the count. After
	/// ClearLines, AddLine(attr, 7) fills slot 0 and makes the count 1. The count is not compared
	/// with 8, so callers must add at most eight lines between ClearLines calls.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AddLine(CSokutenZokusei* attr, int ln)
	{
		*(int*)((byte*)attr + 36 + *(int*)((byte*)attr + 68) * 4) = ln;
		*(int*)((byte*)attr + 68) = *(int*)((byte*)attr + 68) + 1;
		bool result = true;
		return result;
	}

	/// <summary>
	/// The point number is at 28, and SetPointMark writes the mark at 32; both lie outside the
	/// point part that CPointD's Assign copies.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetPointNo(CSokutenZokusei* attr, int pn)
	{
		*(int*)((byte*)attr + 28) = pn;
		bool result = true;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetPointMark(CSokutenZokusei* attr, int pm)
	{
		*(int*)((byte*)attr + 32) = pm;
		bool result = true;
		return result;
	}

	/// <summary>
	/// x and y go to offsets 8 and 16, the same doubles CPointD's Assign copies, so the position is
	/// the point part of this record.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetPosition(CSokutenZokusei* attr, double x, double y)
	{
		*(double*)((byte*)attr + 8) = x;
		*(double*)((byte*)attr + 16) = y;
		bool result = true;
		return result;
	}

	internal static unsafe int GetPointNo(CSokutenZokusei* attr)
	{
		int result = *(int*)((byte*)attr + 28);
		return result;
	}

	internal static unsafe int GetPointMark(CSokutenZokusei* attr)
	{
		int result = *(int*)((byte*)attr + 32);
		return result;
	}

	/// <summary>
	/// Copy does the same field-by-field copy. The point part, then the member at 24 through Assign,
	/// then point number, mark, all eight slots and the count, so unused -1 slots carry over.
	/// </summary>
	internal static unsafe CSokutenZokusei* Assign(CSokutenZokusei* attr, CSokutenZokusei* other)
	{
		Assign((CPointD*)attr, (CPointD*)other);
		Assign((CStringT*)((byte*)attr + 24), (CStringT*)((byte*)other + 24));
		*(int*)((byte*)attr + 28) = *(int*)((byte*)other + 28);
		*(int*)((byte*)attr + 32) = *(int*)((byte*)other + 32);
		for (uint i = 0u; i < 8u; i = i + 1u)
		{
			*(int*)((byte*)attr + 36 + (int)(i * 4u)) = *(int*)((byte*)other + 36 + (int)(i * 4u));
		}
		*(int*)((byte*)attr + 68) = *(int*)((byte*)other + 68);
		return attr;
	}

	/// <summary>
	/// Returns attr, so a copy can be chained like Assign.
	/// </summary>
	internal static unsafe CSokutenZokusei* Copy(CSokutenZokusei* attr, CSokutenZokusei* other)
	{
		Assign((CPointD*)attr, (CPointD*)other);
		Assign((CStringT*)((byte*)attr + 24), (CStringT*)((byte*)other + 24));
		*(int*)((byte*)attr + 28) = *(int*)((byte*)other + 28);
		*(int*)((byte*)attr + 32) = *(int*)((byte*)other + 32);
		for (uint i = 0u; i < 8u; i = i + 1u)
		{
			*(int*)((byte*)attr + 36 + (int)(i * 4u)) = *(int*)((byte*)other + 36 + (int)(i * 4u));
		}
		*(int*)((byte*)attr + 68) = *(int*)((byte*)other + 68);
		return attr;
	}

	/// <summary>
	/// CSokuten keeps its point number in the first 4 bytes and its attribute at offset 4, unlike
	/// CSokutenZokusei, which keeps the number at 28.
	/// </summary>
	internal static unsafe int GetPointNo(CSokuten* point)
	{
		int result = *(int*)point;
		return result;
	}

	internal static unsafe int GetPointAttr(CSokuten* point)
	{
		int result = *(int*)((byte*)point + 4);
		return result;
	}

	/// <summary>
	/// Writes the first 4 bytes and returns true every time.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetPointNo(CSokuten* point, int pn)
	{
		*(int*)point = pn;
		bool result = true;
		return result;
	}
}
