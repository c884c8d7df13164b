// Stand-in for the Win32 API (user32, kernel32, oleaut32). Windows are records in a table by
// handle: parent, control id, text, enabled flag, list and combo items with their selection,
// progress range, position and step, edit selection, icon, image list and client size.
// Critical sections are monitors; heaps and BSTRs live on the C runtime stand-in's low heap;
// MessageBoxA writes to the console and answers as a user pressing OK would.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class Win32Window
{
    internal int Parent;
    internal int Id;
    internal string ClassName;
    internal string Text = "";
    internal bool Enabled = true;
    internal bool Invalid;
    internal readonly List<string> Items = new List<string>();
    internal int Selection = -1;
    internal int RangeLower, RangeUpper = 100, Position, Step = 10;
    internal int SelectionStart, SelectionEnd;
    internal bool CaretShown;
    internal int Checked;
    internal int ShowCommand;
    internal int Icon;
    internal int ImageList;
    internal int Width = 640, Height = 480;
}

/// <summary>What RaiseException raises: the code and flags it was given.</summary>
internal sealed class StructuredException : Exception
{
    internal readonly uint Code;
    internal readonly uint Flags;

    internal StructuredException(uint code, uint flags) : base("structured exception 0x" + code.ToString("X8"))
    {
        Code = code;
        Flags = flags;
    }
}

internal static unsafe partial class Module1
{
    internal static readonly Dictionary<int, Win32Window> Windows = new Dictionary<int, Win32Window>();
    private static int nextHandle = 0x100;
    private static readonly Dictionary<long, int> resourceHandles = new Dictionary<long, int>();
    private static readonly List<object> criticalSections = new List<object> { null };
    internal static readonly Queue<tagMSG> PostedMessages = new Queue<tagMSG>();
    internal static int CurrentCursor;
    [ThreadStatic] private static uint lastError;

    /// <summary>Makes a window record (the part of CreateWindowEx the program needs) and returns its handle.</summary>
    internal static int CreateWindowRecord(int parent, int id, string className)
    {
        int handle = nextHandle++;
        Windows[handle] = new Win32Window { Parent = parent, Id = id, ClassName = className };
        return handle;
    }

    internal static Win32Window FindWindow(int hWnd)
    {
        Windows.TryGetValue(hWnd, out Win32Window window);
        return window;
    }

    /// <summary>GetDlgItem: the child of parent with that control id, or 0.</summary>
    internal static int GetDlgItem(int parent, int id)
    {
        foreach (KeyValuePair<int, Win32Window> entry in Windows)
        {
            if (entry.Value.Parent == parent && entry.Value.Id == id)
            {
                return entry.Key;
            }
        }
        return 0;
    }

    internal static string AnsiString(sbyte* s) => s == null ? null : Marshal.PtrToStringAnsi((IntPtr)s);

    internal static int EnableWindow(int hWnd, int bEnable)
    {
        Win32Window window = FindWindow(hWnd);
        if (window == null)
        {
            return 0;
        }
        int wasDisabled = window.Enabled ? 0 : 1;
        window.Enabled = bEnable != 0;
        return wasDisabled;
    }

    internal static int SendMessageA(HWND__* hWnd, uint msg, uint wParam, int lParam)
    {
        Win32Window window = FindWindow((int)hWnd);
        if (window == null)
        {
            return 0;
        }
        int previous;
        switch (msg)
        {
            case 384u: // LB_ADDSTRING
            case 323u: // CB_ADDSTRING
                window.Items.Add(AnsiString((sbyte*)lParam));
                return window.Items.Count - 1;
            case 385u: // LB_INSERTSTRING: a selection at or after the new line moves down with it
                int at = (int)wParam == -1 ? window.Items.Count : (int)wParam;
                if (at > window.Items.Count) return -1;
                window.Items.Insert(at, AnsiString((sbyte*)lParam));
                if (window.Selection >= at) window.Selection++;
                return at;
            case 386u: // LB_DELETESTRING
                if (wParam >= (uint)window.Items.Count) return -1;
                window.Items.RemoveAt((int)wParam);
                if (window.Selection == (int)wParam) window.Selection = -1;
                else if (window.Selection > (int)wParam) window.Selection--;
                return window.Items.Count;
            case 388u: // LB_RESETCONTENT
            case 331u: // CB_RESETCONTENT
                window.Items.Clear();
                window.Selection = -1;
                return 0;
            case 390u: // LB_SETCURSEL
            case 334u: // CB_SETCURSEL
                window.Selection = (int)wParam < window.Items.Count ? (int)wParam : -1;
                return window.Selection;
            case 392u: // LB_GETCURSEL
            case 327u: // CB_GETCURSEL
                return window.Selection;
            case 395u: // LB_GETCOUNT
                return window.Items.Count;
            case 0x402u: // PBM_SETPOS, or CBEM_SETIMAGELIST for a ComboBoxEx32
                if (window.ClassName == "ComboBoxEx32")
                {
                    previous = window.ImageList;
                    window.ImageList = lParam;
                    return previous;
                }
                previous = window.Position;
                window.Position = Math.Min(Math.Max((int)wParam, window.RangeLower), window.RangeUpper);
                return previous;
            case 0x404u: // PBM_SETSTEP
                previous = window.Step;
                window.Step = (int)wParam;
                return previous;
            case 0x405u: // PBM_STEPIT: past the upper end the position wraps to the lower
                previous = window.Position;
                window.Position += window.Step;
                if (window.Position > window.RangeUpper) window.Position = window.RangeLower + (window.Position - window.RangeUpper);
                return previous;
            case 0x406u: // PBM_SETRANGE32: the position is kept within the new range
                previous = (window.RangeLower & 0xFFFF) | (window.RangeUpper << 16);
                window.RangeLower = (int)wParam;
                window.RangeUpper = lParam;
                window.Position = Math.Min(Math.Max(window.Position, window.RangeLower), window.RangeUpper);
                return previous;
            case 177u: // EM_SETSEL: an end of -1 runs to the end of the text
                window.SelectionStart = (int)wParam;
                window.SelectionEnd = lParam == -1 ? window.Text.Length : lParam;
                return 1;
            case 183u: // EM_SCROLLCARET
                window.CaretShown = true;
                return 1;
            case 368u: // STM_SETICON
                previous = window.Icon;
                window.Icon = (int)wParam;
                return previous;
            default:
                return 0;
        }
    }

    internal static int InvalidateRect(int hWnd, tagRECT* lpRect, int bErase)
    {
        Win32Window window = FindWindow(hWnd);
        if (window == null)
        {
            return 0;
        }
        window.Invalid = true;
        return 1;
    }

    /// <summary>Paints a window that is marked invalid: the mark is cleared.</summary>
    internal static int UpdateWindow(int hWnd)
    {
        Win32Window window = FindWindow(hWnd);
        if (window == null)
        {
            return 0;
        }
        window.Invalid = false;
        return 1;
    }

    internal static int GetClientRect(HWND__* hWnd, tagRECT* lpRect)
    {
        Win32Window window = FindWindow((int)hWnd);
        if (window == null)
        {
            return 0;
        }
        lpRect->left = 0;
        lpRect->top = 0;
        lpRect->right = window.Width;
        lpRect->bottom = window.Height;
        return 1;
    }

    internal static int PostMessageA(int hWnd, uint msg, uint wParam, int lParam)
    {
        if (hWnd != 0 && FindWindow(hWnd) == null)
        {
            return 0;
        }
        PostedMessages.Enqueue(new tagMSG { hwnd = hWnd, message = msg, wParam = wParam, lParam = lParam });
        return 1;
    }

    /// <summary>There are no window procedures here: a message is taken off the queue and answered with 0.</summary>
    internal static int DispatchMessageA(tagMSG* lpMsg)
    {
        if (PostedMessages.Count > 0 && PostedMessages.Peek().hwnd == lpMsg->hwnd && PostedMessages.Peek().message == lpMsg->message)
        {
            PostedMessages.Dequeue();
        }
        return 0;
    }

    /// <summary>One handle for each resource (kind and id) asked for, the same each time.</summary>
    private static int ResourceHandle(int kind, int id)
    {
        long key = ((long)kind << 32) | (uint)id;
        if (!resourceHandles.TryGetValue(key, out int handle))
        {
            handle = nextHandle++;
            resourceHandles[key] = handle;
        }
        return handle;
    }

    internal static HICON__* LoadCursorW(HINSTANCE__* hInstance, ushort id) => (HICON__*)ResourceHandle(1, id);

    internal static HICON__* LoadIconW(HINSTANCE__* hInstance, ushort id) => (HICON__*)ResourceHandle(3, id);

    internal static HICON__* LoadIconA(HINSTANCE__* hInstance, sbyte* name) => (HICON__*)ResourceHandle(3, (int)name);

    internal static HICON__* SetCursor(HICON__* hCursor)
    {
        int previous = CurrentCursor;
        CurrentCursor = (int)hCursor;
        return (HICON__*)previous;
    }

    internal static int MessageBoxA(HWND__* hWnd, sbyte* text, sbyte* caption, uint type)
    {
        Console.WriteLine("[" + AnsiString(caption) + "] " + AnsiString(text));
        return 1; // IDOK
    }

    internal static int UnregisterClassA(ushort atom, HINSTANCE__* hInstance)
    {
        return 1;
    }

    /// <summary>There are no suspended threads here: an unknown handle gives the failure value.</summary>
    internal static uint ResumeThread(int hThread)
    {
        lastError = 6; // ERROR_INVALID_HANDLE
        return uint.MaxValue;
    }

    internal static int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* cs, uint spinCount)
    {
        cs->DebugInfo = criticalSections.Count;
        cs->RecursionCount = 0;
        cs->OwningThread = 0;
        criticalSections.Add(new object());
        return 1;
    }

    /// <summary>InitializeCriticalSectionEx.</summary>
    internal static int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* cs, uint spinCount, uint flags) => InitializeCriticalSectionAndSpinCount(cs, spinCount);

    internal static void EnterCriticalSection(_RTL_CRITICAL_SECTION* cs)
    {
        Monitor.Enter(criticalSections[cs->DebugInfo]);
        cs->RecursionCount++;
        cs->OwningThread = Thread.CurrentThread.ManagedThreadId;
    }

    internal static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* cs)
    {
        if (--cs->RecursionCount == 0)
        {
            cs->OwningThread = 0;
        }
        Monitor.Exit(criticalSections[cs->DebugInfo]);
    }

    internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* cs)
    {
        if (cs->DebugInfo > 0 && cs->DebugInfo < criticalSections.Count)
        {
            criticalSections[cs->DebugInfo] = null;
        }
        cs->DebugInfo = 0;
    }

    internal static uint GetLastError() => lastError;

    internal static void RaiseException(uint code, uint flags, uint nArguments, uint* arguments)
    {
        throw new StructuredException(code, flags);
    }

    /// <summary>Every heap is the low heap here: a block keeps the size asked for in the 8 bytes before it.</summary>
    internal static void* HeapAlloc(int hHeap, uint flags, uint nBytes)
    {
        byte* block = nBytes > uint.MaxValue - 8u ? null : (byte*)malloc(nBytes + 8u);
        if (block == null)
        {
            return null;
        }
        *(uint*)block = nBytes;
        if ((flags & 8u) != 0) // HEAP_ZERO_MEMORY
        {
            memset(block + 8, 0, nBytes);
        }
        return block + 8;
    }

    internal static int HeapFree(int hHeap, uint flags, void* p)
    {
        free((byte*)p - 8);
        return 1;
    }

    internal static uint HeapSize(int hHeap, uint flags, void* p) => *(uint*)((byte*)p - 8);

    /// <summary>A BSTR: its byte length in the 4 bytes before it, two zero bytes after it.</summary>
    internal static char* SysAllocStringByteLen(int psz, uint len)
    {
        byte* block = (byte*)malloc(len + 6u);
        if (block == null)
        {
            return null;
        }
        *(uint*)block = len;
        for (uint i = 0; i < len; i++)
        {
            block[4 + i] = psz == 0 ? (byte)0 : ((byte*)psz)[i];
        }
        block[4 + len] = 0;
        block[5 + len] = 0;
        return (char*)(block + 4);
    }

    internal static uint SysStringByteLen(int bstr) => bstr == 0 ? 0u : *(uint*)(bstr - 4);

    internal static void SysFreeString(int bstr)
    {
        if (bstr != 0)
        {
            free((void*)(bstr - 4));
        }
    }

    /// <summary>
    /// Copies a VARIANT: a BSTR (vt 8) is copied anew, the plain number, date, error and boolean
    /// kinds by value; any other kind is refused with DISP_E_BADVARTYPE. The old BSTR of dest is freed.
    /// </summary>
    internal static int VariantCopy(tagVARIANT* dest, tagVARIANT* src)
    {
        short vt = src->vt;
        bool plain = (vt >= 0 && vt <= 7) || vt == 10 || vt == 11 || (vt >= 16 && vt <= 23);
        if (!plain && vt != 8)
        {
            return unchecked((int)0x80020008);
        }
        if (dest->vt == 8)
        {
            SysFreeString((int)dest->llVal);
        }
        dest->vt = vt;
        dest->llVal = src->llVal;
        if (vt == 8 && src->llVal != 0)
        {
            int bstr = (int)src->llVal;
            char* copy = SysAllocStringByteLen(bstr, SysStringByteLen(bstr));
            if (copy == null)
            {
                dest->vt = 0;
                return unchecked((int)0x8007000E);
            }
            dest->llVal = (int)copy;
        }
        return 0;
    }
}
