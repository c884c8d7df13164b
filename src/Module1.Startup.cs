/*
 * Starts the program and builds its windows. Main makes the application object, and InitInstance
 * lets the window set-up run only when key_login returns 0. On that path, OpenMainFrame creates
 * the main frame, one child frame, the document and its view. It joins them through parent windows
 * and the view's document slot. Whatever InitInstance returns, Main hands back the result of
 * ExitInstance. The message-map and runtime-class functions each return an MFC table that names a
 * class and its base, and the dialog constructors install each class's DoDataExchange and
 * construct its CString members at their offsets.
 */
using System;

internal partial class Module1
{
    /// <summary>The kind of protection key that key_login logged in to; 0 while none is.</summary>
    internal static int ProtectType;

    /// <summary>Set by InitAtlModule once ATL's module set-up has run.</summary>
    internal static bool AtlModuleInitialized;

    /// <summary>
    /// Passes type straight to HaspLogOut and returns its status unchanged; nothing here resets
    /// ProtectType.
    /// </summary>
    internal static int end_logout(int type)
    {
        int result = HaspLogOut(type);
        return result;
    }

    /// <summary>
    /// The start: the application object is made, then InitInstance checks the licence. On this
    /// machine the key is refused, so no message loop runs, and ExitInstance ends the run
    /// with its exit code.
    /// </summary>
    internal static unsafe int Main()
    {
        // NewObject gives the raw block. ConstructWinApp then builds the CWinApp part at offset 0,
        // with the application name passed as an ANSI string.
        CHRB_WINApp* app = (CHRB_WINApp*)NewObject(sizeof(CHRB_WINApp));
        ConstructWinApp((CWinApp*)app, NewAnsiString("Program"));
        // The value InitInstance returns is not checked, so ExitInstance runs whether or not the
        // windows opened.
        InitInstance(app);
        return ExitInstance(app);
    }

    /// <summary>
    /// Checks the licence through key_login. A refusal is told to the user, its status becomes
    /// the exit code, and 0 is returned. Behind the check the main frame, document and view open.
    /// </summary>
    internal static unsafe int InitInstance(CHRB_WINApp* app)
    {
        // A status of 0 means the login succeeded; any other value takes the refusal path below.
        int status = key_login();
        if (status != 0)
        {
            // 0x10 is MB_ICONHAND, with the default MB_OK, so the box shows a stop icon and one OK
            // button. Its caption is the application name.
            ShowMessage(null, NewAnsiString("The protection key was not found."), AfxGetAppName(), 0x10u);
            ((CWinApp*)app)->m_msgCur.wParam = (uint)status;
            // In MFC, a zero return from InitInstance means no message loop is started.
            return 0;
        }
        ProtectType = status;
        // If OpenMainFrame returns a null view, which happens when any PreCreateWindow fails,
        // InitInstance returns 0 as well.
        return OpenMainFrame(app) != null ? 1 : 0;
    }

    /// <summary>
    /// Creates and joins the main frame, a child frame, the document and its view, each through
    /// its PreCreateWindow; the child frame is then shown. Returns the view.
    /// </summary>
    internal static unsafe CHRB_WINView* OpenMainFrame(CHRB_WINApp* app)
    {
        // cs is reset to default before every PreCreateWindow call, because each call may write
        // styles into it, and the next window must not inherit them.
        tagCREATESTRUCTA cs = default;
        CMainFrame* frame = (CMainFrame*)NewObject(sizeof(CMainFrame));
        if (PreCreateWindow(frame, &cs) == 0)
        {
            return null;
        }
        // The main frame is created with no parent and id 0. Its address is then stored in
        // m_pMainWnd as an int, the 32-bit pointer slot.
        CreateEx((CWnd*)frame, null, 0);
        ((CWinApp*)app)->baseclass_0.m_pMainWnd = (int)frame;

        // The document is built before the child frame and the view, so its pointer is ready to
        // store in the view. Its CString at 2144 and its averkid (growth step 10) are constructed
        // over the raw block one by one.
        CHRB_WINDoc* doc = (CHRB_WINDoc*)NewObject(sizeof(CHRB_WINDoc));
        ConstructDocument((CDocument*)doc);
        Construct((ATL.CStringT*)((nint)doc + 2144));
        Construct(&doc->averkid);

        CChildFrame* child = (CChildFrame*)NewObject(sizeof(CChildFrame));
        cs = default;
        if (PreCreateWindow(child, &cs) == 0)
        {
            return null;
        }
        // The child frame takes the main frame as its parent, which places it inside the MDI
        // frame.
        CreateEx((CWnd*)child, (CWnd*)frame, 0);

        // The view is created last, as the child frame's pane, and only then does its int at 128
        // receive the document pointer. That slot is the one link from view to document set in
        // this method.
        CHRB_WINView* view = (CHRB_WINView*)NewObject(sizeof(CHRB_WINView));
        cs = default;
        if (PreCreateWindow(view, &cs) == 0)
        {
            return null;
        }
        // 0xE900 is AFX_IDW_PANE_FIRST, the id of a frame's view.
        CreateEx((CWnd*)view, (CWnd*)child, 0xE900);
        *(int*)((nint)view + 128) = (int)doc;
        // An nCmdShow of 1 is SW_SHOWNORMAL, so the child frame is shown and activated at its
        // normal size.
        ActivateFrame(child, 1);
        return view;
    }

    // The message maps: each class's own, on the map of its MFC base class.
    internal static unsafe AFX_MSGMAP* messageMap_CCalThreads()
    {
        // Each map names its class and its MFC base. A message with no entry in a class's own map
        // is looked up in the base's map, so the base named here must match the struct's
        // baseclass_0.
        return MessageMap("CCalThreads", "CWinThread");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CChildFrame()
    {
        return MessageMap("CChildFrame", "CMDIChildWnd");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CCom_Tab()
    {
        return MessageMap("CCom_Tab", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CContrCfm()
    {
        return MessageMap("CContrCfm", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CContrDlg()
    {
        return MessageMap("CContrDlg", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CData_tani()
    {
        return MessageMap("CData_tani", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CDGmapDlg()
    {
        return MessageMap("CDGmapDlg", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CDialog_Test()
    {
        return MessageMap("CDialog_Test", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CExpiry_msg()
    {
        return MessageMap("CExpiry_msg", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CHansya()
    {
        return MessageMap("CHansya", "CDialog");
    }

    /// <summary>
    /// The application's map chains to CWinApp, the base at offset 0 of CHRB_WINApp.
    /// </summary>
    internal static unsafe AFX_MSGMAP* messageMap_CHRB_WINApp()
    {
        return MessageMap("CHRB_WINApp", "CWinApp");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CAboutDlg()
    {
        return MessageMap("CAboutDlg", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CHRB_WINDoc()
    {
        return MessageMap("CHRB_WINDoc", "CDocument");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CHRB_WINView()
    {
        // The view's map chains to CScrollView, the base at offset 0 of CHRB_WINView.
        return MessageMap("CHRB_WINView", "CScrollView");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CKaku_Idou()
    {
        return MessageMap("CKaku_Idou", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CMainFrame()
    {
        return MessageMap("CMainFrame", "CMDIFrameWnd");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CPrgrsDlg()
    {
        return MessageMap("CPrgrsDlg", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CSen_Edit()
    {
        return MessageMap("CSen_Edit", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CSen_settei()
    {
        return MessageMap("CSen_settei", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CSplshDlg()
    {
        return MessageMap("CSplshDlg", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_Suisin()
    {
        return MessageMap("Suisin", "CDialog");
    }

    internal static unsafe AFX_MSGMAP* messageMap_CSys_Keisan()
    {
        return MessageMap("CSys_Keisan", "CDialog");
    }

    // The runtime classes that ReadObject creates and loads objects by.
    internal static unsafe CRuntimeClass* classCPointD()
    {
        // 1u is the schema number, and the size tells ReadObject how much to allocate. The
        // delegate loads the object, here through CPointD's Serialize.
        return RuntimeClass("CPointD", sizeof(CPointD), 1u, classCObject(), (o, ar, v) => Serialize((CPointD*)o, ar, v));
    }

    internal static unsafe CRuntimeClass* classCHrb_Inf()
    {
        // A null delegate hands no Serialize to the class table. The same holds for CCalArea,
        // CDigitalMap and CContPara.
        return RuntimeClass("CHrb_Inf", sizeof(CHrb_Inf), 1u, classCObject(), null);
    }

    internal static unsafe CRuntimeClass* classCCalArea()
    {
        return RuntimeClass("CCalArea", sizeof(CCalArea), 1u, classCObject(), null);
    }

    internal static unsafe CRuntimeClass* classCCalValue()
    {
        return RuntimeClass("CCalValue", sizeof(CCalValue), 1u, classCObject(), (o, ar, v) => Serialize((CCalValue*)o, ar, v));
    }

    internal static unsafe CRuntimeClass* classCAveArea()
    {
        // Only CAveArea also passes a constructor, so an object that ReadObject creates gets its
        // growth step of 10 before Serialize fills it.
        return RuntimeClass("CAveArea", sizeof(CAveArea), 1u, classCObject(), (o, ar, v) => Serialize((CAveArea*)o, ar, v), o => Construct((CAveArea*)o));
    }

    internal static unsafe CRuntimeClass* classCDigitalMap()
    {
        return RuntimeClass("CDigitalMap", sizeof(CDigitalMap), 1u, classCObject(), null);
    }

    internal static unsafe CRuntimeClass* classCContPoint()
    {
        return RuntimeClass("CContPoint", sizeof(CContPoint), 1u, classCObject(), (o, ar, v) => Serialize((CContPoint*)o, ar, v));
    }

    internal static unsafe CRuntimeClass* classCContPolyLine()
    {
        return RuntimeClass("CContPolyLine", sizeof(CContPolyLine), 1u, classCObject(), (o, ar, v) => Serialize((CContPolyLine*)o, ar, v));
    }

    internal static unsafe CRuntimeClass* classCContGroup()
    {
        return RuntimeClass("CContGroup", sizeof(CContGroup), 1u, classCObject(), (o, ar, v) => Serialize((CContGroup*)o, ar, v));
    }

    internal static unsafe CRuntimeClass* classCContPara()
    {
        return RuntimeClass("CContPara", sizeof(CContPara), 1u, classCObject(), null);
    }

    internal static unsafe CRuntimeClass* classCTriLineZokusei()
    {
        return RuntimeClass("CTriLineZokusei", sizeof(CTriLineZokusei), 1u, classCObject(), (o, ar, v) => Serialize((CTriLineZokusei*)o, ar, v));
    }

    internal static unsafe CRuntimeClass* classCTriLine()
    {
        return RuntimeClass("CTriLine", sizeof(CTriLine), 1u, classCObject(), (o, ar, v) => Serialize((CTriLine*)o, ar, v));
    }

    // The dialogs' constructors: the base dialog with the dialog's own DoDataExchange, and its strings.
    internal static unsafe CAboutDlg* Construct(CAboutDlg* dlg)
    {
        // ConstructDialog builds the CDialog part at offset 0 and keeps the delegate. Through it,
        // data exchange reaches this class's DoDataExchange with the dialog cast back to its own
        // type.
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CAboutDlg*)w, dx));
        return dlg;
    }

    internal static unsafe CCom_Tab* Construct(CCom_Tab* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CCom_Tab*)w, dx));
        // Constructs the CString in the last 4 bytes of CCom_Tab, at 680 of 684.
        Construct((ATL.CStringT*)((nint)dlg + 680));
        return dlg;
    }

    internal static unsafe CContrCfm* Construct(CContrCfm* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CContrCfm*)w, dx));
        return dlg;
    }

    internal static unsafe CContrDlg* Construct(CContrDlg* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CContrDlg*)w, dx));
        // The six strings are constructed at the offsets they have in CContrDlg. The gaps at 348
        // to 367 and 372 to 391 hold other members that are not constructed here.
        Construct((ATL.CStringT*)((nint)dlg + 336));
        Construct((ATL.CStringT*)((nint)dlg + 340));
        Construct((ATL.CStringT*)((nint)dlg + 344));
        Construct((ATL.CStringT*)((nint)dlg + 368));
        Construct((ATL.CStringT*)((nint)dlg + 392));
        Construct((ATL.CStringT*)((nint)dlg + 396));
        return dlg;
    }

    internal static unsafe CData_tani* Construct(CData_tani* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CData_tani*)w, dx));
        return dlg;
    }

    internal static unsafe CDGmapDlg* Construct(CDGmapDlg* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CDGmapDlg*)w, dx));
        return dlg;
    }

    internal static unsafe CDialog_Test* Construct(CDialog_Test* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CDialog_Test*)w, dx));
        return dlg;
    }

    internal static unsafe CExpiry_msg* Construct(CExpiry_msg* dlg)
    {
        // Only CExpiry_msg also passes an OnInitDialog delegate, so its own set-up runs when the
        // dialog is initialised. Its three CStrings fill the bytes from 172 to 184.
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CExpiry_msg*)w, dx), d => OnInitDialog((CExpiry_msg*)d));
        Construct((ATL.CStringT*)((nint)dlg + 172));
        Construct((ATL.CStringT*)((nint)dlg + 176));
        Construct((ATL.CStringT*)((nint)dlg + 180));
        return dlg;
    }

    internal static unsafe CHansya* Construct(CHansya* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CHansya*)w, dx));
        return dlg;
    }

    internal static unsafe CKaku_Idou* Construct(CKaku_Idou* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CKaku_Idou*)w, dx));
        return dlg;
    }

    internal static unsafe CPrgrsDlg* Construct(CPrgrsDlg* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CPrgrsDlg*)w, dx));
        return dlg;
    }

    internal static unsafe CSen_Edit* Construct(CSen_Edit* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CSen_Edit*)w, dx));
        return dlg;
    }

    internal static unsafe CSen_settei* Construct(CSen_settei* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CSen_settei*)w, dx));
        return dlg;
    }

    internal static unsafe CSplshDlg* Construct(CSplshDlg* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CSplshDlg*)w, dx));
        return dlg;
    }

    internal static unsafe CSys_Keisan* Construct(CSys_Keisan* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((CSys_Keisan*)w, dx));
        // The CString at 2844 is the one member of CSys_Keisan constructed here.
        Construct((ATL.CStringT*)((nint)dlg + 2844));
        return dlg;
    }

    internal static unsafe CWait* Construct(CWait* dlg)
    {
        // CWait passes w without a cast, so its DoDataExchange takes the pointer as given. CWait
        // has no members beyond the dialog's 168 bytes.
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange(w, dx));
        return dlg;
    }

    internal static unsafe Suisin* Construct(Suisin* dlg)
    {
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange((Suisin*)w, dx));
        return dlg;
    }

    internal static unsafe zahyou_jiku* Construct(zahyou_jiku* dlg)
    {
        // As with CWait, w is passed uncast, and the struct is exactly the 168 bytes of a CDialog.
        ConstructDialog((CDialog*)dlg, (w, dx) => DoDataExchange(w, dx));
        return dlg;
    }
}
