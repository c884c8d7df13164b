/*
 * Drives the application, frame, document, lock and time code through Module1 and checks each
 * answer against the stub state behind it: resource handles, the current cursor, the last error
 * and the monitor table. Objects come from New at their struct's size and are used in place. Stub
 * state is static and shared, so a check on the cursor clears it first.
 */
using System;
using System.Threading;
using Xunit;

public unsafe class ApplicationTests
{
    /// <summary>
    /// An object of T's size from NewObject, with no constructor run on it.
    /// </summary>
    static T* New<T>() where T : unmanaged => (T*)Module1.NewObject(sizeof(T));

    /// <summary>
    /// Takes the word at str as the address of an ANSI string and returns its text.
    /// </summary>
    static string Text(void* str) => Module1.AnsiString((sbyte*)*(int*)str);

    [Fact]
    public void ApplicationFrameAndDocumentAnswerAsTheyAreSet()
    {
        CHRB_WINApp* app = New<CHRB_WINApp>();
        CWinApp* winApp = Module1.ConstructWinApp((CWinApp*)app, Module1.NewAnsiString("Survey"));
        CHRB_WINView* view = Module1.OpenMainFrame(app);
        Assert.True(Module1.AfxGetApp() == winApp);
        Assert.Equal("Survey", Module1.AnsiString(Module1.AfxGetAppName()));

        // Each flag answers its own bit of the word at 172 and no other.
        Func<IntPtr, int>[] flags =
        {
            a => Module1.SupportsRestartManager((CWinApp*)a), a => Module1.SupportsApplicationRecovery((CWinApp*)a), a => Module1.SupportsAutosaveAtRestart((CWinApp*)a),
            a => Module1.SupportsAutosaveAtInterval((CWinApp*)a), a => Module1.ReopenPreviousFilesAtRestart((CWinApp*)a), a => Module1.RestoreAutosavedFilesAtRestart((CWinApp*)a),
        };
        // With bit 2, m_nFlags is 4: the third check must give 4 and the rest 0, so each check
        // answers with its masked bit itself, not with 1.
        for (int bit = 0; bit < flags.Length; bit++)
        {
            winApp->m_nFlags = 1 << bit;
            for (int f = 0; f < flags.Length; f++)
            {
                Assert.Equal(f == bit ? 1 << bit : 0, flags[f]((IntPtr)winApp));
            }
        }

        // The stubs give one handle per kind and id, so the app's loaders must reach LoadIconW and
        // LoadCursorW with the same id, and icon 128 and cursor 128 differ.
        Assert.Equal((int)Module1.LoadIconW(null, 128), (int)Module1.LoadIcon(winApp, 128));
        Assert.Equal((int)Module1.LoadCursorW(null, 128), (int)Module1.LoadCursor(winApp, 128));
        Assert.NotEqual((int)Module1.LoadIcon(winApp, 128), (int)Module1.LoadCursor(winApp, 128));
        // CurrentCursor is cleared so the match after can only come from CWaitCursor's constructor
        // setting the 32514 cursor.
        Module1.SetCursor(null);
        Module1.Construct(New<CWaitCursor>());
        Assert.Equal((int)Module1.LoadCursorW(null, 32514), Module1.CurrentCursor);

        // The stub ResumeThread knows no threads: it returns uint.MaxValue and leaves error 6 for
        // GetLastError on this thread.
        CWinThread* thread = New<CWinThread>();
        Assert.Equal(uint.MaxValue, Module1.Resume(thread));
        Assert.Equal(6u, Module1.GetLastError());

        CDocument* doc = (CDocument*)Module1.GetDocument(view);
        Module1.SetModifiedFlag(doc, 1);
        Assert.Equal(1, Module1.IsModified(doc));
        // The path lands at offset 2144, which is m_strPathName, and the title becomes the file
        // name bay.hrb.
        Module1.SetPathName((CHRB_WINDoc*)doc, Module1.NewAnsiString(@"C:\survey\bay.hrb"), 1);
        Assert.Equal(@"C:\survey\bay.hrb", Text((byte*)doc + 2144));
        Assert.Equal(@"C:\survey\bay.hrb", Text(&doc->m_strPathName));
        Assert.Equal("bay.hrb", Text(&doc->m_strTitle));
    }

    [Fact]
    public void CriticalSectionsKeepOtherThreadsOutUntilTheLastUnlock()
    {
        CCriticalSection* section = New<CCriticalSection>();
        // Init gives 0; Lock then nests, the second call with a timeout of 10, each giving 1.
        Assert.Equal(0, Module1.Init(section));
        Assert.Equal(1, Module1.Lock(section));
        Assert.Equal(1, Module1.Lock(section, 10u));
        IntPtr shared = (IntPtr)section;
        bool entered = false;
        Thread other = new Thread(() => { Module1.Lock((CCriticalSection*)shared); entered = true; Module1.Unlock((CCriticalSection*)shared); });
        other.Start();
        // One Unlock of two still holds the lock, so the other thread must not get in within 100
        // ms; the second Unlock lets it through.
        Assert.Equal(1, Module1.Unlock(section));
        Assert.False(other.Join(100));
        Module1.Unlock(section);
        Assert.True(other.Join(5000));
        Assert.True(entered);
        Assert.Equal(0, section->m_sect.RecursionCount);

        ATL.CComCriticalSection* com = New<ATL.CComCriticalSection>();
        // Filling with 0xFF shows that Construct itself zeroes DebugInfo, RecursionCount and
        // OwningThread.
        Module1.memset(com, 0xFF, 24u);
        Module1.Construct(com);
        Assert.Equal((0, 0, 0), (com->m_sec.DebugInfo, com->m_sec.RecursionCount, com->m_sec.OwningThread));
        Assert.Equal(0, Module1.Init(com));
        Module1.EnterCriticalSection(&com->m_sec);
        Assert.Equal(1, com->m_sec.RecursionCount);
        Module1.LeaveCriticalSection(&com->m_sec);
        // Term gives 0 and the record's lock index goes back to 0, as DeleteCriticalSection leaves
        // it.
        Assert.Equal(0, Module1.Term(com));
        Assert.Equal(0, com->m_sec.DebugInfo);
    }

    [Fact]
    public void TimesAndSpansCountInSeconds()
    {
        long before = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        ATL.CTime now;
        Module1.GetCurrentTime(&now);
        Assert.InRange(now.m_time, before, DateTimeOffset.UtcNow.ToUnixTimeSeconds());

        ATL.CTimeSpan span;
        // 1 day 2 h 3 min 4 s: 86400 + 7200 + 180 + 4 = 93784 seconds.
        Module1.Construct(&span, 1, 2, 3, 4);
        Assert.Equal(93784L, Module1.GetTotalSeconds(&span));
        Module1.Construct(&span, 90000L);
        Assert.Equal(1L, Module1.GetDays(&span));
        // 90000 s is one day and one hour; -90000 gives -1 days, so days are cut toward zero, not
        // down to -2.
        Module1.Construct(&span, -90000L);
        Assert.Equal(-1L, Module1.GetDays(&span));
    }
}
