/*
 * Drives a view's command handlers and reads its state by byte offset: the mode at 364, the kept
 * mode at 368, the picked pair at 372 and 376, toggles and sizes further on, and flags in the
 * document. Redraws are seen through the window table's Invalid flag, which Redrawn reads and
 * resets. Some commands act only when the document holds contours or a map, and on an empty one
 * they leave the mode as it was.
 */
using Xunit;

public unsafe class ViewTests
{
    unsafe delegate void Command(CHRB_WINView* view);

    static CHRB_WINView* View() => Module1.OpenMainFrame((CHRB_WINApp*)Module1.NewObject(sizeof(CHRB_WINApp)));

    static int* At(void* p, int offset) => (int*)((nint)p + offset);

    static int Mode(CHRB_WINView* view) => *At(view, 364);

    // Whether the view was marked for redrawing since last asked.
    static bool Redrawn(CHRB_WINView* view)
    {
        Win32Window window = Module1.Windows[((CWnd*)view)->m_hWnd];
        bool invalid = window.Invalid;
        // Resetting the flag makes each check report only redraws since the previous one.
        window.Invalid = false;
        return invalid;
    }

    [Fact]
    public void EachCommandSetsItsModeAndTheGatedOnesWaitOnAnEmptyDocument()
    {
        // mode, then the step at 80408 (7 untouched) and whether the picked pair at 372/376 is cleared.
        var table = new (Command run, int mode, int step, bool cleared)[]
        {
            (Module1.fwo, 1, 7, false), (Module1.fwp, 101, 7, false), (Module1.fwv, 2, 7, false), (Module1.fww, 44, 0, false),
            (Module1.fxc, 80, 7, false), (Module1.fxd, 90, 7, false), (Module1.fxj, 200, 7, true), (Module1.fxk, 205, 7, false),
            (Module1.fxl, 230, 7, false), (Module1.fxm, 210, 7, false), (Module1.fxq, 300, 7, true), (Module1.fxr, 310, 7, true),
            (Module1.fxs, 320, 7, true), (Module1.fxt, 330, 0, true), (Module1.fxu, 340, 0, true), (Module1.fxv, 350, 7, true),
            (Module1.fxy, 30, 7, false), (Module1.fyc, 110, 7, false), (Module1.fye, 112, 7, false), (Module1.fyf, 111, 7, false),
            (Module1.fyq, 121, 7, false), (Module1.fyr, 122, 7, false), (Module1.fyv, 360, 1, false), (Module1.fyy, 370, 2, false),
            (Module1.fzn, 510, 0, false), (Module1.fzo, 515, 0, false), (Module1.fzr, 91, 7, false), (Module1.fzs, 315, 0, true),
            (Module1.fzt, 380, 7, true), (Module1.fzu, 381, 7, false), (Module1.fzv, 383, 7, true), (Module1.fzw, 48, 0, false),
        };
        CHRB_WINView* view = View();
        foreach (var c in table)
        {
            *At(view, 80408) = 7;
            *At(view, 372) = *At(view, 376) = 7;
            // Step and pair are set to 7 before each command, so a 7 afterwards shows the command
            // left them alone.
            c.run(view);
            Assert.Equal(c.mode, Mode(view));
            Assert.Equal(c.step, *At(view, 80408));
            Assert.Equal(c.cleared ? -1 : 7, *At(view, 376));
        }
        foreach (Command gated in new Command[] { Module1.fyh, Module1.fyi, Module1.fyj, Module1.fyk, Module1.fym })
        {
            // 48 is the mode left by fzw in the table's last row, and the gated commands keep it
            // on an empty document.
            gated(view);
            Assert.Equal(48, Mode(view));
        }
    }

    [Fact]
    public void TogglesSetsFitAndSizeKeepTheirStateAndRedraw()
    {
        CHRB_WINView* view = View();
        CHRB_WINDoc* doc = Module1.GetDocument(view);
        Module1.fxe(view);
        Module1.fxg(view);
        Module1.fzp(view);
        // fxe, fxg and fzp each set one byte of the int at 80472, and a second fxe clears its low
        // byte; the top byte is masked off.
        Assert.Equal(0x010101, *At(view, 80472) & 0xFFFFFF);
        Assert.True(Redrawn(view));
        Module1.fxe(view);
        Assert.Equal(0x010100, *At(view, 80472) & 0xFFFFFF);
        Module1.OnShowDataSet1(view);
        Assert.Equal(1, *At(doc, 692));
        Assert.True(Redrawn(view));
        Module1.OnShowDataSet0(view);
        Assert.Equal(0, *At(doc, 692));
        Assert.True(Redrawn(view));
        Module1.OnShowDataSet0(view);
        // Setting the same value again causes no redraw.
        Assert.False(Redrawn(view));
        Module1.fyr(view);
        Assert.Equal(1, *At(doc, 832));
        Assert.True(Redrawn(view));
        Module1.fyq(view);
        Assert.False(Redrawn(view));
        Module1.OnResetExtents(view);
        // OnResetExtents writes 99999.9 and -99999.9 into the two doubles and redraws.
        Assert.Equal(99999.9, *(double*)At(view, 80704));
        Assert.Equal(-99999.9, *(double*)At(view, 80728));
        Assert.True(Redrawn(view));
        // OnSize stores the width and height and resizes the window to match.
        Module1.OnSize(view, 0, 300, 200);
        Assert.Equal(300, *At(view, 80816));
        Assert.Equal(200, *At(view, 80820));
        Assert.Equal(200, Module1.Windows[((CWnd*)view)->m_hWnd].Height);
    }

    [Fact]
    public void PanAndZoomKeepThePreviousModeAndItsCursor()
    {
        CHRB_WINView* view = View();
        Module1.fwo(view);
        // Hit test 1 with message 0x200 is a mouse move over the client area, which picks the
        // cursor for mode 1.
        Module1.OnSetCursor(view, null, 1, 0x200);
        Assert.Equal((int)Module1.LoadCursorW(null, 104), Module1.CurrentCursor);
        Module1.fwr(view);
        Module1.fws(view);
        Module1.fwr(view);
        // Switching between the two commands keeps mode 1, the one from before the first, while
        // the current mode is 10.
        Assert.Equal(10, Mode(view));
        Assert.Equal(1, *At(view, 368));
        Module1.OnSetCursor(view, null, 1, 0x200);
        Assert.Equal((int)Module1.LoadCursorW(null, 159), Module1.CurrentCursor);
        // Measuring ends back in the kept mode.
        Module1.fyv(view);
        Module1.OnRestorePreviousMode(view);
        Assert.Equal(1, Mode(view));
    }

    [Fact]
    public void GatedCommandsActOnceTheDocumentHasContoursOrAMap()
    {
        CHRB_WINView* view = View();
        CHRB_WINDoc* doc = Module1.GetDocument(view);
        *At(doc, 696) = 2;
        *At(doc, 692) = 1;
        *At(doc, 2000 + 24) = 3;
        // With only the group at 2000 filled, fyh does nothing and the mode stays 0; once the
        // group at 2064 has a count too, the four commands set 105 to 108.
        Module1.fyh(view);
        Assert.Equal(0, Mode(view));
        *At(doc, 2064 + 24) = 3;
        var gated = new (Command run, int mode)[] { (Module1.fyh, 105), (Module1.fyi, 106), (Module1.fyj, 107), (Module1.fyk, 108) };
        foreach (var c in gated)
        {
            c.run(view);
            Assert.Equal(c.mode, Mode(view));
        }
        Module1.SetCount(&doc->digimap, 4);
        Module1.fym(view);
        Assert.Equal(108, Mode(view));
        *At(doc, 696) = 3;
        // fym still refuses with a map of 4 entries while the int at 696 is 2, and at 3 it sets
        // 113.
        Module1.fym(view);
        Assert.Equal(113, Mode(view));
    }
}
