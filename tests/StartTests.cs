/*
 * Runs the program's entry point with the console captured and checks that the protection key
 * check refuses the start, then opens a main frame directly to see how frame, document and view
 * are joined.
 */
using System;
using System.IO;
using Xunit;

public unsafe class StartTests
{
    [Fact]
    public void StartIsRefusedByTheDongleAndEndsThroughExitInstance()
    {
        // The console is restored in finally so that a throwing Main does not leave output
        // captured for later facts.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        int code;
        try
        {
            code = Module1.Main();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(Module1.HaspNoKeyFound, code);
        Assert.Contains("The protection key was not found.", output.ToString());
        // The application stays registered in the module state after the refusal.
        Assert.Equal((int)Module1.AfxGetModuleState()->m_pCurrentWinApp, (int)Module1.AfxGetApp());
    }

    [Fact]
    public void BehindTheCheckTheFrameDocumentAndViewAreJoined()
    {
        CHRB_WINApp* app = (CHRB_WINApp*)Module1.NewObject(sizeof(CHRB_WINApp));
        CHRB_WINView* view = Module1.OpenMainFrame(app);
        Assert.True(view != null);
        CHRB_WINDoc* doc = Module1.GetDocument(view);
        Assert.True(doc != null);
        // The view sits in the child frame, shown, which sits in the application's main frame.
        int child = Module1.Windows[((CWnd*)view)->m_hWnd].Parent;
        // A show command of 1 is the normal shown state in Win32.
        Assert.Equal(1, Module1.Windows[child].ShowCommand);
        Assert.Equal(((CWinApp*)app)->baseclass_0.m_pMainWnd, (int)Module1.FromHandle(Module1.Windows[child].Parent));
    }
}
