/*
 * Checks the dialogs' data exchange and message handlers against the window records kept in
 * Module1.Windows. Each dialog is built with Module1.Construct and created modeless under a
 * freshly opened main frame. Its controls are then read and written by handle. The table-driven
 * test pushes known values into every control and pulls them into the fields with UpdateData(1).
 * It then writes new values into the fields and pushes them back with UpdateData(0). Last, it
 * tries values just outside each range. Console output is captured so the validation messages can
 * be checked.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

public unsafe class DialogTests
{
    // Each dialog and what its own DoDataExchange exchanges: kind, control id @ field offset, and after
    // '<' the upper end of its DDV range (the lower is 0). w control member, d double, i int,
    // s CString, r radio group, c check box, x combo box index.
    static readonly (Func<IntPtr> Make, string Fields)[] Dialogs =
    {
        (() => (IntPtr)Module1.Construct(New<CAboutDlg>()), "w1104@168"),
        (() => (IntPtr)Module1.Construct(New<CCom_Tab>()), "w1006@272 w1005@400 w1004@528 i1003@656 d1004@664 d1005@672 s1006@680"),
        (() => (IntPtr)Module1.Construct(New<CContrCfm>()), "w1007@176"),
        (() => (IntPtr)Module1.Construct(New<CContrDlg>()), "w1077@176 d1003@304 d1004@312 d1005@320 d1006@328 s1080@336 s1081@340 s1082@344 " +
            "d1007@352 d1008@360 s1083@368 d1009@376 d1012@384 s1085@392 s1084@396 d1010@400 d1021@408"),
        (() => (IntPtr)Module1.Construct(New<CData_tani>()), "r1011@172"),
        (() => (IntPtr)Module1.Construct(New<CDGmapDlg>()), "w1007@176 w1006@304 d1003@432 d1004@440 d1005@448 d1006@456 d1007@464"),
        (() => (IntPtr)Module1.Construct(New<CDialog_Test>()), "d1000@176 d1001@184 d1002@192"),
        (() => (IntPtr)Module1.Construct(New<CExpiry_msg>()), "c1122@168 s1119@172 s1120@176 s1121@180"),
        (() => (IntPtr)Module1.Construct(New<CHansya>()), "w1060@176 w1011@304 w1059@432 w1009@560 w1058@688 w1057@816 w1056@944 w1055@1072 " +
            "w1061@1200 w1054@1328 r1012@1456 d1054@1464<1 d1061@1472<1 d1055@1480<1 d1056@1488<1 d1057@1496<1 d1058@1504<1 " +
            "d1009@1512<1 d1059@1520<1 d1011@1528<1 d1060@1536<1"),
        (() => (IntPtr)Module1.Construct(New<CKaku_Idou>()), "d1003@176 d1004@184"),
        (() => (IntPtr)Module1.Construct(New<CPrgrsDlg>()), "w1076@176"),
        (() => (IntPtr)Module1.Construct(New<CSen_Edit>()), "w1004@176 d1004@304<1"),
        (() => (IntPtr)Module1.Construct(New<CSen_settei>()), "w1122@192 w1121@320 w1120@448 w1119@576 w1118@704 w1117@832 w1116@960 " +
            "w1115@1088 w1114@1216 w1113@1344 w1060@1472 w1011@1600 w1059@1728 w1009@1856 w1058@1984 w1057@2112 w1056@2240 " +
            "w1055@2368 w1061@2496 w1054@2624 d1054@2752<1 d1061@2760<1 d1055@2768<1 d1056@2776<1 d1057@2784<1 d1058@2792<1 " +
            "d1009@2800<1 d1059@2808<1 d1011@2816<1 d1060@2824<1 x1113@2832 x1114@2836 x1115@2840 x1116@2844 x1117@2848 " +
            "x1118@2852 x1119@2856 x1120@2860 x1121@2864 x1122@2868"),
        (() => (IntPtr)Module1.Construct(New<CSplshDlg>()), "w1102@168 w1103@296"),
        (() => (IntPtr)Module1.Construct(New<CSys_Keisan>()), "w1100@200 w1101@328 w1025@456 w1092@584 w1009@712 w1008@840 w1007@968 " +
            "w1006@1096 w1005@1224 w1004@1352 w1003@1480 w1021@1608 w1020@1736 w1018@1864 w1017@1992 w1016@2120 w1015@2248 " +
            "w1014@2376 w1013@2504 w1010@2632 d1004@2760 d1005@2768 d1006@2776 d1007@2784 d1008@2792 d1009@2800 d1019@2808 " +
            "d1014@2816 d1015@2824 d1016@2832<30 r1011@2840 s1023@2844 d1022@2848 d1024@2856 d1003@2864 i1010@2872<30 " +
            "i1013@2876 i1018@2880 i1020@2884 i1021@2888 i1017@2892"),
        (() => (IntPtr)Module1.Construct(New<CWait>()), ""),
        (() => (IntPtr)Module1.Construct(New<Suisin>()), "d1003@176 i1004@184"),
        (() => (IntPtr)Module1.Construct(New<zahyou_jiku>()), ""),
    };

    /// <summary>
    /// Allocates room for T through Module1 so its address stays fixed. The dialog constructor is
    /// run separately by Module1.Construct.
    /// </summary>
    static T* New<T>() where T : unmanaged => (T*)Module1.NewObject(sizeof(T));

    /// <summary>
    /// Opens a new application's main frame on each call and returns it as the dialog's parent.
    /// </summary>
    static CWnd* MainFrame()
    {
        CHRB_WINApp* app = New<CHRB_WINApp>();
        Module1.OpenMainFrame(app);
        return (CWnd*)((CWinApp*)app)->baseclass_0.m_pMainWnd;
    }

    static byte* Open(void* dlg)
    {
        // Create returns 1 once the dialog window exists. Every later control lookup depends on
        // its m_hWnd.
        Assert.Equal(1, Module1.Create((CDialog*)dlg, 0, MainFrame()));
        return (byte*)dlg;
    }

    /// <summary>
    /// Finds a control's window record by the handle GetDlgItem returns for its id.
    /// </summary>
    static Win32Window Control(void* dlg, int id) => Module1.Windows[Module1.GetDlgItem(((CWnd*)dlg)->m_hWnd, id)];

    /// <summary>Runs the action with the console caught; returns what it was told.</summary>
    static string Told(Action action)
    {
        // The console is restored in finally, so a failing assertion inside action does not leave
        // output redirected.
        TextWriter console = Console.Out;
        StringWriter told = new StringWriter();
        Console.SetOut(told);
        try { action(); } finally { Console.SetOut(console); }
        return told.ToString();
    }

    /// <summary>
    /// Picks a value for entry k that is in range and differs between the first pass (back 0) and
    /// the second (back 1). Doubles are odd multiples of 1/128, exact in binary, so "R" reproduces
    /// them: k 3, back 0 gives 7/128 = 0.0546875. Integers stay within 0..30: k 29, back 1 gives
    /// 30. Combo indexes are 2 then 1. Check boxes and radio groups get 1 then 0.
    /// </summary>
    static string Value(char kind, int k, int back) => kind switch
    {
        'd' => ((2 * k + 1 + back) / 128.0).ToString("R", CultureInfo.InvariantCulture),
        'i' => (k % 30 + back).ToString(),
        's' => "text " + k + back,
        'x' => (2 - back).ToString(),
        _ => (1 - back).ToString(),
    };

    /// <summary>
    /// A radio group reads as 1 when its second button is checked, 0 when only the first is, and -1
    /// when neither is.
    /// </summary>
    static string OfControl(byte* dlg, char kind, int id)
    {
        Win32Window c = Control(dlg, id);
        return kind == 'c' ? c.Checked.ToString() : kind == 'x' ? c.Selection.ToString()
            : kind == 'r' ? (Control(dlg, id + 1).Checked != 0 ? "1" : c.Checked != 0 ? "0" : "-1") : c.Text;
    }

    /// <summary>
    /// For a radio group, "0" checks the first button, "1" checks the second, and anything else
    /// clears both.
    /// </summary>
    static void IntoControl(byte* dlg, char kind, int id, string v)
    {
        Win32Window c = Control(dlg, id);
        if (kind == 'c') c.Checked = int.Parse(v);
        else if (kind == 'x') c.Selection = int.Parse(v);
        else if (kind == 'r') { c.Checked = v == "0" ? 1 : 0; Control(dlg, id + 1).Checked = v == "1" ? 1 : 0; }
        else c.Text = v;
    }

    /// <summary>
    /// A CString field holds a pointer to its characters, read here as an ANSI string. Integer,
    /// radio, check box and combo fields are plain ints.
    /// </summary>
    static string OfField(byte* f, char kind) => kind == 'd' ? (*(double*)f).ToString("R", CultureInfo.InvariantCulture)
        : kind == 's' ? Module1.AnsiString((sbyte*)*(int*)f) : (*(int*)f).ToString();

    static void IntoField(byte* f, char kind, string v)
    {
        if (kind == 'd') *(double*)f = double.Parse(v, CultureInfo.InvariantCulture);
        else if (kind == 's') Module1.Assign((ATL.CStringT*)f, Module1.NewAnsiString(v));
        else *(int*)f = int.Parse(v);
    }

    [Fact]
    public void EveryDialogTakesItsControlsIntoItsFieldsAndBackAndRefusesValuesOutOfRange()
    {
        string told = Told(() =>
        {
            foreach ((Func<IntPtr> make, string fields) in Dialogs)
            {
                byte* dlg = Open((void*)make());
                // An entry such as d1054@1464<1 splits into kind d and id 1054 from the four
                // digits after the kind. The field offset 1464 runs from position 6 up to '<', and
                // the upper bound is 1.
                string[] e = fields.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                char[] kind = Array.ConvertAll(e, s => s[0]);
                int[] id = Array.ConvertAll(e, s => int.Parse(s.Substring(1, 4)));
                int[] at = Array.ConvertAll(e, s => int.Parse(s.Substring(6).Split('<')[0]));
                for (int k = 0; k < e.Length; k++)
                {
                    if (kind[k] == 'w')
                    {
                        // A control member must be attached to the very window the template holds
                        // for its id. The entry text is prefixed so a failure names the entry.
                        Assert.Equal(e[k] + " " + Module1.GetDlgItem(((CWnd*)dlg)->m_hWnd, id[k]), e[k] + " " + ((CWnd*)(dlg + at[k]))->m_hWnd);
                        continue;
                    }
                    if (kind[k] == 'r')
                    {
                        Control(dlg, id[k]).ClassName = "Button"; // the template's group of two radio buttons
                        // The group's second button gets the next id, which OfControl and
                        // IntoControl reach as id + 1.
                        Module1.CreateWindowRecord(((CWnd*)dlg)->m_hWnd, id[k] + 1, "Button");
                    }
                    // Three items, so indexes 2 and 1 both exist.
                    if (kind[k] == 'x') Control(dlg, id[k]).Items.AddRange(new[] { "a", "b", "c" });
                    IntoControl(dlg, kind[k], id[k], Value(kind[k], k, 0));
                }
                // Pulling every control into its field must pass validation. The fields string
                // names the dialog on failure.
                Assert.True(Module1.UpdateData((CWnd*)dlg, 1) == 1, fields);
                for (int k = 0; k < e.Length; k++)
                {
                    if (kind[k] == 'w') continue;
                    Assert.Equal(e[k] + " " + Value(kind[k], k, 0), e[k] + " " + OfField(dlg + at[k], kind[k]));
                    // Writes the second-pass value straight into the field, so that pushing it
                    // back must change each control.
                    IntoField(dlg + at[k], kind[k], Value(kind[k], k, 1));
                }
                // UpdateData(0) pushes the fields out, so each control must now show its
                // second-pass value.
                Assert.True(Module1.UpdateData((CWnd*)dlg, 0) == 1, fields);
                for (int k = 0; k < e.Length; k++)
                {
                    if (kind[k] == 'w') continue;
                    Assert.Equal(e[k] + " " + Value(kind[k], k, 1), e[k] + " " + OfControl(dlg, kind[k], id[k]));
                }
                // For each bounded entry, one value below 0 and one above the bound must be
                // refused, and the bound itself accepted.
                for (int k = 0; k < e.Length; k++)
                {
                    if (!e[k].Contains("<")) continue;
                    // For doubles the step is appended as text, so bound 1 becomes 1.5 and 30
                    // becomes 30.5. Integers use bound + 1, so 30 gives 31.
                    string max = e[k].Split('<')[1], step = kind[k] == 'd' ? ".5" : "1";
                    foreach (string bad in new[] { "-" + (kind[k] == 'd' ? "0.5" : "1"), kind[k] == 'd' ? max + step : (int.Parse(max) + 1).ToString() })
                    {
                        IntoControl(dlg, kind[k], id[k], bad);
                        Assert.True(Module1.UpdateData((CWnd*)dlg, 1) == 0, e[k] + " took " + bad);
                    }
                    // Putting the bound back leaves the control valid, so later entries in the
                    // same dialog are not refused because of this one.
                    IntoControl(dlg, kind[k], id[k], max);
                    Assert.True(Module1.UpdateData((CWnd*)dlg, 1) == 1, e[k] + " refused " + max);
                }
            }
        });
        // The refusals above report their ranges on the console, which Told captured.
        Assert.Contains("Enter a number between 0 and 1.", told);
        Assert.Contains("Enter an integer between 0 and 30.", told);
    }

    [Fact]
    public void OkAndCancelCloseTheDialogWithTheirAnswerOnlyOnceItsValuesPass()
    {
        CDialog_Test* test = (CDialog_Test*)Open(Module1.Construct(New<CDialog_Test>()));
        Control(test, 1001).Text = "two";
        // "two" is not a number, so OnOK reports it and keeps the dialog open with no modal
        // result.
        Assert.Contains("Enter a number.", Told(() => Module1.OnOK(test)));
        Assert.NotEqual(0, ((CWnd*)test)->m_hWnd);
        Assert.Equal(0, ((CDialog*)test)->m_nModalResult);
        // Surrounding spaces are accepted. OnOK then closes with result 1 and stores 2.5 in the
        // double at offset 184, the field for control 1001.
        Control(test, 1001).Text = " 2.5 ";
        Module1.OnOK(test);
        Assert.Equal(0, ((CWnd*)test)->m_hWnd);
        Assert.Equal(1, ((CDialog*)test)->m_nModalResult);
        Assert.Equal(2.5, *(double*)((byte*)test + 184));

        (Func<IntPtr>, Action<IntPtr>, int)[] closes =
        {
            (() => (IntPtr)Module1.Construct(New<CDialog_Test>()), d => Module1.OnCancel((CDialog_Test*)d), 2),
            (() => (IntPtr)Module1.Construct(New<CCom_Tab>()), d => Module1.OnOK((CCom_Tab*)d), 1),
            (() => (IntPtr)Module1.Construct(New<CCom_Tab>()), d => Module1.OnCancel((CCom_Tab*)d), 2),
            (() => (IntPtr)Module1.Construct(New<CContrCfm>()), d => Module1.CallContrCfmHandler((CContrCfm*)d), 1),
        };
        // Cancel answers 2, while OK and the confirm handler answer 1. Each must also destroy the
        // window.
        foreach ((Func<IntPtr> make, Action<IntPtr> close, int answer) in closes)
        {
            IntPtr dlg = (IntPtr)Open((void*)make());
            close(dlg);
            Assert.Equal(0, ((CWnd*)dlg)->m_hWnd);
            Assert.Equal(answer, ((CDialog*)dlg)->m_nModalResult);
        }
    }

    [Fact]
    public void DeleteSelectedDeletesOnlyTheSelectedLineAndClearListEmptiesTheList()
    {
        CContrDlg* dlg = (CContrDlg*)Open(Module1.Construct(New<CContrDlg>()));
        CListBox* list = (CListBox*)((byte*)dlg + 176);
        Assert.Equal(0, Module1.AddString(list, Module1.NewAnsiString("a")));
        Assert.Equal(1, Module1.AddString(list, Module1.NewAnsiString("b")));
        // With nothing selected, DeleteSelected removes nothing.
        Module1.DeleteSelected(dlg);
        Assert.Equal(2, Module1.GetCount(list));
        // Selecting "b" and then inserting "z" at the top moves the selection to index 2.
        // DeleteSelected then removes "b" and leaves nothing selected.
        Control(dlg, 1077).Selection = 1;
        Assert.Equal(0, Module1.InsertString(list, 0, Module1.NewAnsiString("z")));
        Assert.Equal(2, Module1.GetCurSel(list));
        Module1.DeleteSelected(dlg);
        Assert.Equal(new[] { "z", "a" }, Control(dlg, 1077).Items);
        Assert.Equal(-1, Module1.GetCurSel(list));
        Module1.ClearList(dlg);
        Assert.Equal(0, Module1.GetCount(list));
    }

    [Fact]
    public void SysKeisanHandlersTakeTheControlsInAndSetTheControlsAsTheySay()
    {
        CSys_Keisan* dlg = (CSys_Keisan*)Open(Module1.Construct(New<CSys_Keisan>()));
        // Controls that OnDisableInputs turns off, while 1017 is turned on.
        int[] group = { 1010, 1013, 1014, 1015, 1016, 1018 };
        Action<IntPtr>[] handlers =
        {
            d => Module1.gqm((CSys_Keisan*)d), d => Module1.gqn((CSys_Keisan*)d), d => Module1.gqo((CSys_Keisan*)d),
            d => Module1.OnDisableInputs((CSys_Keisan*)d), d => Module1.OnEnableInputs((CSys_Keisan*)d),
        };
        // Each of the five handlers takes control 1010 into the int at offset 2872: writing n + 5
        // must read back as n + 5.
        for (int n = 0; n < handlers.Length; n++)
        {
            Control(dlg, 1010).Text = (n + 5).ToString();
            handlers[n]((IntPtr)dlg);
            Assert.Equal(n + 5, *(int*)((byte*)dlg + 2872));
        }
        // The loop ended with OnEnableInputs, so the group is on and 1017 is off. OnDisableInputs
        // swaps them.
        foreach (int id in group) Assert.True(Control(dlg, id).Enabled);
        Assert.False(Control(dlg, 1017).Enabled);
        Module1.OnDisableInputs(dlg);
        foreach (int id in group) Assert.False(Control(dlg, id).Enabled);
        Assert.True(Control(dlg, 1017).Enabled);

        Control(dlg, 1020).Text = "12";
        // 31 is above the 0..30 range of control 1010, so SelectWholeText selects nothing in 1020
        // and leaves its caret hidden. Its message is captured and dropped.
        Control(dlg, 1010).Text = "31";
        Told(() => Module1.SelectWholeText(dlg));
        Assert.Equal(0, Control(dlg, 1020).SelectionEnd);
        Assert.False(Control(dlg, 1020).CaretShown);
        Control(dlg, 1010).Text = "30";
        // With 30 accepted, the whole of "12" (0 to 2) is selected and the caret shown.
        Module1.SelectWholeText(dlg);
        Assert.Equal((0, 2), (Control(dlg, 1020).SelectionStart, Control(dlg, 1020).SelectionEnd));
        Assert.True(Control(dlg, 1020).CaretShown);
        // The edit member at offset 1608 wraps control 1021. SetSel with a third argument of 1
        // selects 1 to 3 and leaves the caret hidden.
        Module1.SetSel((CEdit*)((byte*)dlg + 1608), 1, 3, 1);
        Assert.Equal((1, 3, false), (Control(dlg, 1021).SelectionStart, Control(dlg, 1021).SelectionEnd, Control(dlg, 1021).CaretShown));
    }

    [Fact]
    public void ExpiryMessageShowsTheInformationIconAndItsText()
    {
        CExpiry_msg* dlg = Module1.Construct(New<CExpiry_msg>());
        // The text is assigned before Open so that the dialog's set-up puts it into control 1119.
        Module1.Assign((ATL.CStringT*)((byte*)dlg + 172), Module1.NewAnsiString("31 days"));
        Open(dlg);
        Assert.Equal((int)Module1.LoadIconA(null, (sbyte*)32516), Control(dlg, 1118).Icon);
        Assert.Equal("31 days", Control(dlg, 1119).Text);
    }

    [Fact]
    public void ControlWrappersReachTheirControlsAndOnDestroyFreesTheImageList()
    {
        CPrgrsDlg* progress = (CPrgrsDlg*)Open(Module1.Construct(New<CPrgrsDlg>()));
        CProgressCtrl* bar = (CProgressCtrl*)((byte*)progress + 176);
        // Range 0..50. SetStep returns the old step 10, SetPos returns the old position 0, and
        // StepIt returns the position before stepping, 40. Then 40 + 20 = 60 passes 50, and the
        // bar shows 10, which is 60 - 50.
        Module1.SetRange32(bar, 0, 50);
        Assert.Equal(10, Module1.SetStep(bar, 20));
        Assert.Equal(0, Module1.SetPos(bar, 40));
        Assert.Equal(40, Module1.StepIt(bar));
        Assert.Equal(10, Control(progress, 1076).Position);

        CSen_settei* dlg = (CSen_settei*)Open(Module1.Construct(New<CSen_settei>()));
        CComboBox* combo = (CComboBox*)((byte*)dlg + 1344);
        // The second string added gets index 1. SetCurSel returns the index it selected, and
        // ResetContent leaves no selection (-1).
        Module1.AddString(combo, Module1.NewAnsiString("0.5 m"));
        Assert.Equal(1, Module1.AddString(combo, Module1.NewAnsiString("1 m")));
        Assert.Equal(1, Module1.SetCurSel(combo, 1));
        Assert.Equal(1, Module1.GetCurSel(combo));
        Module1.ResetContent(combo);
        Assert.Equal(-1, Module1.GetCurSel(combo));

        CImageList* images = (CImageList*)((byte*)dlg + 172);
        // A 16 by 16 image list in the member at offset 172. Bitmap resource 300 is added with
        // white as its mask colour and becomes image 0.
        int list = images->m_hImageList = Module1.ImageList_Create(16, 16, 0, 1, 1);
        CBitmap* bitmap = New<CBitmap>();
        Assert.Equal(1, Module1.LoadBitmap(bitmap, 300));
        Assert.Equal(0, Module1.Add(images, bitmap, 0xFFFFFF));
        CComboBoxEx* pens = (CComboBoxEx*)((byte*)dlg + 192);
        // The pen combo at offset 192 is control 1122. Its record gets the extended combo box
        // class before image lists are set on it.
        Control(dlg, 1122).ClassName = "ComboBoxEx32";
        // SetImageList returns the list previously set: none at first, then the one just attached.
        // Passing null detaches the list from the control.
        Assert.True(Module1.SetImageList(pens, images) == null);
        Assert.Equal(list, Module1.SetImageList(pens, null)->m_hImageList);
        Assert.Equal(0, Control(dlg, 1122).ImageList);
        // OnDestroy destroys the image list, zeroing its handle and removing its GDI object.
        Module1.OnDestroy(dlg);
        Assert.Equal(0, images->m_hImageList);
        Assert.Null(Module1.GdiObject<System.Collections.Generic.List<int>>(list));
    }
}
