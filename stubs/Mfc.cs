// Stand-in for MFC: CString over ATL's layout, CArchive over a byte stream, CObList, the runtime
// classes, message maps, dialogs with DDX/DDV, windows, frames, views and documents, GDI object
// wrappers, the module state and MFC's exceptions. The first word of a dialog (its vtable) is the
// index of its virtual functions here, so UpdateData and Create reach the dialog's own
// DoDataExchange and OnInitDialog.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

internal class CException : Exception
{
    internal CException(string message) : base(message) { }
}

internal sealed class CMemoryException : CException { internal CMemoryException() : base("out of memory") { } }
internal sealed class CInvalidArgException : CException { internal CInvalidArgException() : base("invalid argument") { } }
internal sealed class CUserException : CException { internal CUserException() : base("the user's input was refused") { } }

internal sealed class COleException : CException
{
    internal readonly int m_sc;
    internal COleException(int sc) : base("OLE error 0x" + sc.ToString("X8")) { m_sc = sc; }
}

/// <summary>Causes: 2 readOnly, 3 endOfFile, 4 writeOnly, 5 badIndex, 6 badClass, 7 badSchema.</summary>
internal sealed class CArchiveException : CException
{
    internal readonly int m_cause;
    internal CArchiveException(int cause) : base("archive error " + cause) { m_cause = cause; }
}

internal unsafe delegate void DataExchangeProc(CWnd* wnd, CDataExchange* pDX);
internal unsafe delegate int InitDialogProc(CDialog* dialog);
internal unsafe delegate void SerializeProc(CObject* obj, CArchive* ar, uint schema);
internal unsafe delegate void ConstructProc(CObject* obj);

internal static unsafe partial class Module1
{
    private sealed class DialogVirtuals { internal DataExchangeProc DoDataExchange; internal InitDialogProc OnInitDialog; }

    private static readonly List<DialogVirtuals> dialogVirtuals = new List<DialogVirtuals> { null };
    private static readonly Dictionary<int, int> permanentWindows = new Dictionary<int, int>();
    private static readonly Dictionary<string, int> runtimeClasses = new Dictionary<string, int>();
    private static readonly Dictionary<int, SerializeProc> classSerialize = new Dictionary<int, SerializeProc>();
    private static readonly Dictionary<int, ConstructProc> classConstruct = new Dictionary<int, ConstructProc>();
    private static readonly Dictionary<string, int> messageMaps = new Dictionary<string, int>();
    private static AFX_MODULE_STATE* moduleState;
    private static ATL.CAtlStringMgr* stringManager;

    /// <summary>Zeroed memory from the low heap for an object of the given size.</summary>
    internal static void* NewObject(int size)
    {
        void* block = @new((uint)size);
        if (block == null)
        {
            AfxThrowMemoryException();
        }
        return memset(block, 0, (uint)size);
    }

    /// <summary>A zero-terminated copy of text on the low heap.</summary>
    internal static sbyte* NewAnsiString(string text)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        sbyte* copy = (sbyte*)NewObject(bytes.Length + 1);
        Marshal.Copy(bytes, 0, (IntPtr)copy, bytes.Length);
        return copy;
    }

    // ---- the module state, the application and MFC's exceptions

    internal static AFX_MODULE_STATE* AfxGetModuleState()
    {
        if (moduleState == null)
        {
            moduleState = (AFX_MODULE_STATE*)NewObject(sizeof(AFX_MODULE_STATE));
        }
        return moduleState;
    }

    /// <summary>CWinApp's constructor: the application and its name go into the module state.</summary>
    internal static CWinApp* ConstructWinApp(CWinApp* app, sbyte* appName)
    {
        AfxGetModuleState()->m_pCurrentWinApp = (int)app;
        moduleState->m_lpszCurrentAppName = (int)appName;
        return app;
    }

    /// <summary>ExitInstance: the wParam of the last message is the exit code.</summary>
    internal static int ExitInstance(CWinApp* app) => (int)app->m_msgCur.wParam;

    /// <summary>The resources are the program's own module's.</summary>
    internal static HINSTANCE__* AfxFindResourceHandle(ushort id, int type) => (HINSTANCE__*)AfxGetModuleState();

    internal static void AfxThrowMemoryException() => throw new CMemoryException();
    internal static void AfxThrowInvalidArgException() => throw new CInvalidArgException();
    internal static void AfxThrowOleException(int sc) => throw new COleException(sc);
    internal static void AfxThrowArchiveException(int cause, int fileName) => throw new CArchiveException(cause);

    /// <summary>BeginWaitCursor: the hourglass (IDC_WAIT) becomes the cursor.</summary>
    internal static void BeginWaitCursor(CCmdTarget* target) => SetCursor(LoadCursorW(null, 32514));

    // ---- CString

    internal static ATL.IAtlStringMgr* AfxGetStringManager()
    {
        if (stringManager == null)
        {
            stringManager = (ATL.CAtlStringMgr*)NewObject(sizeof(ATL.CAtlStringMgr));
            Construct(&stringManager->m_nil);
            SetManager(&stringManager->m_nil, Clone(stringManager));
        }
        return Clone(stringManager);
    }

    /// <summary>CString(): the empty string, sharing the manager's nil data.</summary>
    internal static ATL.CStringT* Construct(ATL.CStringT* str)
    {
        AfxGetStringManager();
        str->m_pszData = (int)GetNilString(stringManager) + 16;
        return str;
    }

    private static void ReleaseStringData(int pszData)
    {
        ATL.CStringData* data = (ATL.CStringData*)(pszData - 16);
        if (pszData != 0 && data != &stringManager->m_nil.data && --data->nRefs <= 0)
        {
            free(data);
        }
    }

    /// <summary>~CString().</summary>
    internal static void Destruct(ATL.CStringT* str)
    {
        ReleaseStringData(str->m_pszData);
        str->m_pszData = 0;
    }

    /// <summary>operator=(const char*): the characters are copied into new data.</summary>
    internal static ATL.CStringT* Assign(ATL.CStringT* str, sbyte* psz)
    {
        int length = psz == null ? 0 : (int)strlen(psz);
        ATL.CStringData* data = (ATL.CStringData*)malloc((uint)(16 + length + 1));
        data->pStringMgr = (int)AfxGetStringManager();
        data->nDataLength = length;
        data->nAllocLength = length;
        data->nRefs = 1;
        sbyte* chars = (sbyte*)(data + 1);
        for (int i = 0; i < length; i++)
        {
            chars[i] = psz[i];
        }
        chars[length] = 0;
        ReleaseStringData(str->m_pszData);
        str->m_pszData = (int)chars;
        return str;
    }

    /// <summary>operator=(const CString&amp;): the data is shared and counted.</summary>
    internal static ATL.CStringT* Assign(ATL.CStringT* str, ATL.CStringT* src)
    {
        if (str->m_pszData != src->m_pszData)
        {
            ((ATL.CStringData*)(src->m_pszData - 16))->nRefs++;
            ReleaseStringData(str->m_pszData);
            str->m_pszData = src->m_pszData;
        }
        return str;
    }

    /// <summary>Compare: below, equal to or above zero as strcmp.</summary>
    internal static int Compare(ATL.CStringT* str, sbyte* psz)
    {
        byte* a = (byte*)str->m_pszData;
        byte* b = (byte*)psz;
        while (*a != 0 && *a == *b)
        {
            a++;
            b++;
        }
        return *a - *b;
    }

    internal static int GetLength(ATL.CSimpleStringT* str) => ((ATL.CStringData*)(str->m_pszData - 16))->nDataLength;

    internal static sbyte* GetString(ATL.CSimpleStringT* str) => (sbyte*)str->m_pszData;

    // ---- CArchive over a byte stream

    /// <summary>CArchive's constructor: mode 0 stores, 1 (load) reads.</summary>
    internal static CArchive* ArchiveOpen(CArchive* ar, Stream stream, int mode)
    {
        memset(ar, 0, (uint)sizeof(CArchive));
        Construct(&ar->m_strFileName);
        ar->m_nMode = mode;
        ar->m_pStream = GCHandle.ToIntPtr(GCHandle.Alloc(stream));
        return ar;
    }

    internal static void ArchiveClose(CArchive* ar)
    {
        GCHandle.FromIntPtr(ar->m_pStream).Free();
        ar->m_pStream = IntPtr.Zero;
        Destruct(&ar->m_strFileName);
    }

    private static Stream ArchiveStream(CArchive* ar) => (Stream)GCHandle.FromIntPtr(ar->m_pStream).Target;

    /// <summary>Write: only a storing archive writes.</summary>
    internal static void Write(CArchive* ar, void* buffer, uint count)
    {
        if (IsLoading(ar) != 0)
        {
            AfxThrowArchiveException(2, 0);
        }
        byte[] bytes = new byte[count];
        Marshal.Copy((IntPtr)buffer, bytes, 0, (int)count);
        ArchiveStream(ar).Write(bytes, 0, (int)count);
    }

    /// <summary>Read: as many bytes as the stream still holds, up to count.</summary>
    internal static uint Read(CArchive* ar, void* buffer, uint count)
    {
        if (IsStoring(ar) != 0)
        {
            AfxThrowArchiveException(4, 0);
        }
        byte[] bytes = new byte[count];
        int total = 0, bytesRead;
        while (total < count && (bytesRead = ArchiveStream(ar).Read(bytes, total, (int)count - total)) > 0)
        {
            total += bytesRead;
        }
        Marshal.Copy(bytes, 0, (IntPtr)buffer, total);
        return (uint)total;
    }

    internal static CArchive* Read(CArchive* ar, int* i)
    {
        EnsureRead(ar, i, 4u);
        return ar;
    }

    internal static CArchive* Read(CArchive* ar, double* d)
    {
        EnsureRead(ar, d, 8u);
        return ar;
    }

    internal static CArchive* Write(CArchive* ar, int i)
    {
        Write(ar, &i, 4u);
        return ar;
    }

    internal static CArchive* Write(CArchive* ar, double d)
    {
        Write(ar, &d, 8u);
        return ar;
    }

    /// <summary>A length under 255 takes one byte, else 0xFF and a word, else 0xFF, 0xFFFF and a double word; Unicode text is marked by 0xFF 0xFFFE first.</summary>
    internal static void AfxWriteStringLength(CArchive* ar, uint length, int bUnicode)
    {
        byte escape = 0xFF;
        ushort word = 0xFFFE;
        if (bUnicode != 0)
        {
            Write(ar, &escape, 1u);
            Write(ar, &word, 2u);
        }
        if (length < 255u)
        {
            byte lengthByte = (byte)length;
            Write(ar, &lengthByte, 1u);
            return;
        }
        Write(ar, &escape, 1u);
        if (length < 0xFFFEu)
        {
            word = (ushort)length;
            Write(ar, &word, 2u);
            return;
        }
        word = 0xFFFF;
        Write(ar, &word, 2u);
        Write(ar, &length, 4u);
    }

    /// <summary>
    /// ReadObject: a class tag of 0 reads back null; 0xFFFF is followed by the schema, the name's
    /// length and the name of a registered class, which must be the requested class or derive from
    /// it. An object of that class is then created and loaded through its Serialize.
    /// </summary>
    internal static CObject* ReadObject(CArchive* ar, CRuntimeClass* requested)
    {
        ushort tag, schema, length;
        EnsureRead(ar, &tag, 2u);
        if (tag == 0)
        {
            return null;
        }
        if (tag != 0xFFFF)
        {
            AfxThrowArchiveException(5, 0);
        }
        EnsureRead(ar, &schema, 2u);
        EnsureRead(ar, &length, 2u);
        byte[] name = new byte[length];
        fixed (byte* pName = name)
        {
            EnsureRead(ar, pName, length);
        }
        runtimeClasses.TryGetValue(System.Text.Encoding.ASCII.GetString(name), out int found);
        CRuntimeClass* cls = (CRuntimeClass*)found;
        CRuntimeClass* walk = cls;
        while (walk != null && walk != requested)
        {
            walk = (CRuntimeClass*)walk->m_pBaseClass;
        }
        if (cls == null || (requested != null && walk == null))
        {
            AfxThrowArchiveException(6, 0);
        }
        if (cls->m_wSchema != schema)
        {
            AfxThrowArchiveException(7, 0);
        }
        CObject* obj = (CObject*)NewObject(cls->m_nObjectSize);
        if (classConstruct.TryGetValue((int)cls, out ConstructProc construct))
        {
            construct(obj);
        }
        ar->m_nObjectSchema = schema;
        classSerialize[(int)cls](obj, ar, schema);
        return obj;
    }

    // ---- runtime classes and message maps

    /// <summary>The runtime class of that name, made and registered (AfxClassInit) once.</summary>
    internal static CRuntimeClass* RuntimeClass(string name, int size, uint schema, CRuntimeClass* baseClass, SerializeProc serialize, ConstructProc construct = null)
    {
        if (!runtimeClasses.TryGetValue(name, out int found))
        {
            CRuntimeClass* cls = (CRuntimeClass*)NewObject(sizeof(CRuntimeClass));
            cls->m_lpszClassName = (int)NewAnsiString(name);
            cls->m_nObjectSize = size;
            cls->m_wSchema = schema;
            cls->m_pBaseClass = (int)baseClass;
            classSerialize[(int)cls] = serialize ?? ((o, a, s) => Serialize(o, a));
            if (construct != null)
            {
                classConstruct[(int)cls] = construct;
            }
            AfxClassInit(cls);
            found = (int)cls;
        }
        return (CRuntimeClass*)found;
    }

    internal static void AfxClassInit(CRuntimeClass* cls)
    {
        runtimeClasses[AnsiString((sbyte*)cls->m_lpszClassName)] = (int)cls;
    }

    internal static CRuntimeClass* classCObject() => RuntimeClass("CObject", sizeof(CObject), 0xFFFF, null, null);
    internal static CRuntimeClass* classCMDIChildWnd() => RuntimeClass("CMDIChildWnd", sizeof(CMDIChildWnd), 0xFFFF, classCObject(), null);
    internal static CRuntimeClass* classCDocument() => RuntimeClass("CDocument", sizeof(CDocument), 0xFFFF, classCObject(), null);
    internal static CRuntimeClass* classCScrollView() => RuntimeClass("CScrollView", sizeof(CScrollView), 0xFFFF, classCObject(), null);
    internal static CRuntimeClass* classCMDIFrameWnd() => RuntimeClass("CMDIFrameWnd", sizeof(CMDIFrameWnd), 0xFFFF, classCObject(), null);

    /// <summary>The message map of a class, made once; its base map is the named base class's. No entries are routed here.</summary>
    internal static AFX_MSGMAP* MessageMap(string className, string baseClassName)
    {
        if (!messageMaps.TryGetValue(className, out int found))
        {
            AFX_MSGMAP* map = (AFX_MSGMAP*)NewObject(sizeof(AFX_MSGMAP));
            map->pBaseMap = baseClassName == null ? 0 : (int)MessageMap(baseClassName, null);
            found = (int)map;
            messageMaps[className] = found;
        }
        return (AFX_MSGMAP*)found;
    }

    // ---- CObList

    /// <summary>AddTail: a new node at the tail holding the element; its position is returned.</summary>
    internal static __POSITION* AddTail(CObList* list, CObject* element)
    {
        CObList.CNode* node = (CObList.CNode*)NewObject(sizeof(CObList.CNode));
        node->data = (int)element;
        node->pPrev = list->m_pNodeTail;
        if (list->m_pNodeTail != 0) ((CObList.CNode*)list->m_pNodeTail)->pNext = (int)node;
        else list->m_pNodeHead = (int)node;
        list->m_pNodeTail = (int)node;
        list->m_nCount++;
        return (__POSITION*)node;
    }

    /// <summary>RemoveAll: the nodes are freed; the elements are not.</summary>
    internal static void RemoveAll(CObList* list)
    {
        for (int node = list->m_pNodeHead; node != 0;)
        {
            int next = ((CObList.CNode*)node)->pNext;
            delete((void*)node);
            node = next;
        }
        list->m_pNodeHead = list->m_pNodeTail = list->m_nCount = 0;
    }

    // ---- windows

    /// <summary>CreateEx: makes the window and maps its handle to this CWnd.</summary>
    internal static int CreateEx(CWnd* wnd, CWnd* parent, int id)
    {
        wnd->m_hWnd = CreateWindowRecord(parent == null ? 0 : parent->m_hWnd, id, null);
        permanentWindows[wnd->m_hWnd] = (int)wnd;
        return 1;
    }

    /// <summary>FromHandle: the CWnd mapped to the handle, or a temporary one made for it.</summary>
    internal static CWnd* FromHandle(int hWnd)
    {
        if (hWnd == 0)
        {
            return null;
        }
        if (!permanentWindows.TryGetValue(hWnd, out int wnd))
        {
            CWnd* temporary = (CWnd*)NewObject(sizeof(CWnd));
            temporary->m_hWnd = hWnd;
            wnd = (int)temporary;
            permanentWindows[hWnd] = wnd;
        }
        return (CWnd*)wnd;
    }

    /// <summary>DestroyWindow: the window and its children leave the table.</summary>
    internal static int DestroyWindow(CWnd* wnd)
    {
        int hWnd = wnd->m_hWnd;
        if (hWnd == 0 || !Windows.ContainsKey(hWnd))
        {
            return 0;
        }
        List<int> children = new List<int>();
        foreach (KeyValuePair<int, Win32Window> entry in Windows)
        {
            if (entry.Value.Parent == hWnd) children.Add(entry.Key);
        }
        foreach (int child in children)
        {
            DestroyWindow(FromHandle(child));
        }
        Windows.Remove(hWnd);
        permanentWindows.Remove(hWnd);
        wnd->m_hWnd = 0;
        return 1;
    }

    /// <summary>~CWnd().</summary>
    internal static void Destruct(CWnd* wnd) => DestroyWindow(wnd);

    /// <summary>Default: DefWindowProc answers 0 to the messages the program passes on.</summary>
    internal static int Default(CWnd* wnd) => 0;

    /// <summary>OnDestroy.</summary>
    internal static void OnDestroy(CWnd* wnd) => Default(wnd);

    /// <summary>
    /// GetDlgItem. There are no dialog templates here, so a control that the template would hold
    /// is made the first time it is asked for.
    /// </summary>
    internal static CWnd* GetDlgItem(CWnd* wnd, int id) => FromHandle(DialogItem(wnd->m_hWnd, id));

    private static int DialogItem(int hDlg, int id)
    {
        int hWnd = GetDlgItem(hDlg, id);
        return hWnd != 0 ? hWnd : CreateWindowRecord(hDlg, id, null);
    }

    // ---- dialogs

    /// <summary>CDialog's constructor, with the derived dialog's DoDataExchange and, where it has one, OnInitDialog.</summary>
    internal static CDialog* ConstructDialog(CDialog* dialog, DataExchangeProc doDataExchange, InitDialogProc onInitDialog = null)
    {
        dialog->baseclass_0.vtable = dialogVirtuals.Count;
        dialogVirtuals.Add(new DialogVirtuals { DoDataExchange = doDataExchange, OnInitDialog = onInitDialog ?? OnInitDialog });
        return dialog;
    }

    /// <summary>Create: the dialog's window is made and its OnInitDialog runs.</summary>
    internal static int Create(CDialog* dialog, ushort templateId, CWnd* parent)
    {
        CreateEx((CWnd*)dialog, parent, 0);
        dialogVirtuals[dialog->baseclass_0.vtable].OnInitDialog(dialog);
        return 1;
    }

    /// <summary>OnInitDialog: the fields go into the controls.</summary>
    internal static int OnInitDialog(CDialog* dialog)
    {
        UpdateData((CWnd*)dialog, 0);
        return 1;
    }

    /// <summary>OnOK: the controls are taken into the fields; when they pass, the dialog ends with IDOK.</summary>
    internal static void OnOK(CDialog* dialog)
    {
        if (UpdateData((CWnd*)dialog, 1) != 0)
        {
            EndDialog(dialog, 1);
        }
    }

    /// <summary>OnCancel: the dialog ends with IDCANCEL.</summary>
    internal static void OnCancel(CDialog* dialog) => EndDialog(dialog, 2);

    internal static void EndDialog(CDialog* dialog, int result)
    {
        dialog->m_nModalResult = result;
        DestroyWindow((CWnd*)dialog);
    }

    /// <summary>~CDialog().</summary>
    internal static void Destruct(CDialog* dialog) => Destruct((CWnd*)dialog);

    /// <summary>UpdateData: runs the dialog's own DoDataExchange; 0 when a value was refused.</summary>
    internal static int UpdateData(CWnd* wnd, int bSaveAndValidate)
    {
        CDataExchange dx = new CDataExchange { m_bSaveAndValidate = bSaveAndValidate, m_pDlgWnd = (int)wnd };
        try
        {
            dialogVirtuals[wnd->vtable].DoDataExchange(wnd, &dx);
        }
        catch (CUserException)
        {
            return 0;
        }
        return 1;
    }

    private static Win32Window ExchangeControl(CDataExchange* pDX, int id)
    {
        pDX->m_idLastControl = id;
        return Windows[DialogItem(((CWnd*)pDX->m_pDlgWnd)->m_hWnd, id)];
    }

    /// <summary>Fail: the user is told, and the exchange stops.</summary>
    private static void FailExchange(string message)
    {
        fixed (byte* text = System.Text.Encoding.UTF8.GetBytes(message + "\0"))
        {
            MessageBoxA(null, (sbyte*)text, AfxGetAppName(), 0x30u);
        }
        throw new CUserException();
    }

    /// <summary>DDX_Control: the member is attached to the dialog's control the first time.</summary>
    internal static void DDX_Control(CDataExchange* pDX, int id, CWnd* control)
    {
        if (control->m_hWnd == 0)
        {
            control->m_hWnd = DialogItem(((CWnd*)pDX->m_pDlgWnd)->m_hWnd, id);
            permanentWindows[control->m_hWnd] = (int)control;
        }
    }

    /// <summary>DDX_Text of a number, written as MFC writes it (%d, %.15g); text that is no number is refused and the field kept.</summary>
    internal static void DDX_Text(CDataExchange* pDX, int id, int* value)
    {
        Win32Window control = ExchangeControl(pDX, id);
        if (pDX->m_bSaveAndValidate == 0)
        {
            control.Text = value->ToString(CultureInfo.InvariantCulture);
        }
        else if (int.TryParse(control.Text.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int parsed))
        {
            *value = parsed;
        }
        else
        {
            FailExchange("Enter an integer.");
        }
    }

    internal static void DDX_Text(CDataExchange* pDX, int id, double* value)
    {
        Win32Window control = ExchangeControl(pDX, id);
        if (pDX->m_bSaveAndValidate == 0)
        {
            control.Text = value->ToString("G15", CultureInfo.InvariantCulture).Replace('E', 'e');
        }
        else if (double.TryParse(control.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
        {
            *value = parsed;
        }
        else
        {
            FailExchange("Enter a number.");
        }
    }

    internal static void DDX_Text(CDataExchange* pDX, int id, ATL.CStringT* value)
    {
        Win32Window control = ExchangeControl(pDX, id);
        if (pDX->m_bSaveAndValidate == 0)
        {
            control.Text = AnsiString(GetString((ATL.CSimpleStringT*)value));
            return;
        }
        sbyte* text = NewAnsiString(control.Text);
        Assign(value, text);
        delete(text);
    }

    /// <summary>DDX_Check: the check state of the button.</summary>
    internal static void DDX_Check(CDataExchange* pDX, int id, int* value)
    {
        Win32Window control = ExchangeControl(pDX, id);
        if (pDX->m_bSaveAndValidate == 0) control.Checked = *value;
        else *value = control.Checked;
    }

    /// <summary>DDX_Radio: the index of the checked button in the group, the buttons of class "Button" whose ids run on from id; -1 when none is checked.</summary>
    internal static void DDX_Radio(CDataExchange* pDX, int id, int* value)
    {
        ExchangeControl(pDX, id);
        int hDlg = ((CWnd*)pDX->m_pDlgWnd)->m_hWnd;
        if (pDX->m_bSaveAndValidate != 0)
        {
            *value = -1;
        }
        for (int index = 0; ; index++)
        {
            Win32Window button = FindWindow(GetDlgItem(hDlg, id + index));
            if (button == null || (index > 0 && button.ClassName != "Button"))
            {
                break;
            }
            if (pDX->m_bSaveAndValidate == 0) button.Checked = index == *value ? 1 : 0;
            else if (button.Checked != 0 && *value == -1) *value = index;
        }
    }

    /// <summary>DDX_CBIndex: the combo box's selection, -1 for none.</summary>
    internal static void DDX_CBIndex(CDataExchange* pDX, int id, int* value)
    {
        Win32Window control = ExchangeControl(pDX, id);
        if (pDX->m_bSaveAndValidate == 0) control.Selection = *value >= 0 && *value < control.Items.Count ? *value : -1;
        else *value = control.Selection;
    }

    /// <summary>DDV_MinMaxDouble: when saving, a value outside min..max is refused.</summary>
    internal static void DDV_MinMaxDouble(CDataExchange* pDX, double* value, double min, double max)
    {
        if (pDX->m_bSaveAndValidate != 0 && (*value < min || *value > max))
        {
            FailExchange(string.Format(CultureInfo.InvariantCulture, "Enter a number between {0} and {1}.", min, max));
        }
    }

    internal static void DDV_MinMaxInt(CDataExchange* pDX, int value, int min, int max)
    {
        if (pDX->m_bSaveAndValidate != 0 && (value < min || value > max))
        {
            FailExchange(string.Format(CultureInfo.InvariantCulture, "Enter an integer between {0} and {1}.", min, max));
        }
    }

    // ---- frames, views and documents

    /// <summary>CMDIFrameWnd::PreCreateWindow.</summary>
    internal static int PreCreateWindow(CMDIFrameWnd* frame, tagCREATESTRUCTA* cs) => 1;

    /// <summary>CMDIChildWnd::PreCreateWindow: the frame is a child window (WS_CHILD).</summary>
    internal static int PreCreateWindow(CMDIChildWnd* frame, tagCREATESTRUCTA* cs)
    {
        cs->style |= 0x40000000;
        return 1;
    }

    /// <summary>CView::PreCreateWindow: the view clips its siblings (WS_CLIPSIBLINGS).</summary>
    internal static int PreCreateWindow(CView* view, tagCREATESTRUCTA* cs)
    {
        cs->style |= 0x04000000;
        return 1;
    }

    /// <summary>CMDIChildWnd::ActivateFrame: the frame is shown as asked.</summary>
    internal static void ActivateFrame(CMDIChildWnd* frame, int nCmdShow)
    {
        Win32Window window = FindWindow(((CWnd*)frame)->m_hWnd);
        if (window != null)
        {
            window.ShowCommand = nCmdShow;
        }
    }

    /// <summary>~CFrameWnd().</summary>
    internal static void Destruct(CFrameWnd* frame) => Destruct((CWnd*)frame);

    /// <summary>CScrollView::OnSize: the client area takes the new size.</summary>
    internal static void OnSize(CScrollView* view, uint nType, int cx, int cy)
    {
        Win32Window window = FindWindow(((CWnd*)view)->m_hWnd);
        if (window != null)
        {
            window.Width = cx;
            window.Height = cy;
        }
    }

    /// <summary>CDocument's constructor.</summary>
    internal static CDocument* ConstructDocument(CDocument* doc)
    {
        Construct(&doc->m_strTitle);
        Construct(&doc->m_strPathName);
        return doc;
    }

    /// <summary>SetPathName: the path, and the file's name as the title.</summary>
    internal static void SetPathName(CDocument* doc, sbyte* path, int bAddToMRU)
    {
        Assign(&doc->m_strPathName, path);
        sbyte* title = NewAnsiString(Path.GetFileName(AnsiString(path).Replace('\\', '/')));
        Assign(&doc->m_strTitle, title);
        delete(title);
    }

    // ---- GDI object wrappers

    /// <summary>CGdiObject::Attach.</summary>
    internal static int Attach(CGdiObject* obj, void* hObject)
    {
        if (hObject == null)
        {
            return 0;
        }
        obj->m_hObject = (int)hObject;
        return 1;
    }

    /// <summary>CDC::Attach.</summary>
    internal static int Attach(CDC* dc, HDC__* hDC)
    {
        if (hDC == null)
        {
            return 0;
        }
        dc->m_hDC = dc->m_hAttribDC = (int)hDC;
        return 1;
    }

    /// <summary>SelectObject: the object it replaces, in a temporary wrapper, or null.</summary>
    internal static CGdiObject* SelectGdiObject(int hDC, void* hObject)
    {
        int previous = SelectObject(hDC, (int)hObject);
        if (previous == 0)
        {
            return null;
        }
        CGdiObject* wrapper = (CGdiObject*)NewObject(sizeof(CGdiObject));
        wrapper->m_hObject = previous;
        return wrapper;
    }

    /// <summary>CImageList::DeleteImageList.</summary>
    internal static int DeleteImageList(CImageList* list)
    {
        int deleted = list->m_hImageList == 0 ? 0 : ImageList_Destroy(list->m_hImageList);
        list->m_hImageList = 0;
        return deleted;
    }

    /// <summary>CImageList::FromHandle: a temporary wrapper, or null for no list.</summary>
    internal static CImageList* ImageListFromHandle(int hImageList)
    {
        if (hImageList == 0)
        {
            return null;
        }
        CImageList* list = (CImageList*)NewObject(sizeof(CImageList));
        list->m_hImageList = hImageList;
        return list;
    }
}
