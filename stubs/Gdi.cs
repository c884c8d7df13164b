// Stand-in for GDI (gdi32, comctl32 image lists), a renderer: the drawing is handed on to
// System.Drawing. A device context draws into the bitmap selected into it, so a test can read its
// pixels and a try can save it as PNG. Handles index a table of pens, brushes, fonts, bitmaps,
// image lists and device contexts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class GdiDeviceContext
{
    internal int Bitmap, Pen, Brush, Font;
    internal int X, Y;
}

internal sealed class GdiPen { internal int Style, Width; internal uint Color; }
internal sealed class GdiBrush { internal int Hatch = -1; internal uint Color; }
internal sealed class GdiFont { internal int Height; internal string Face; }

internal static unsafe partial class Module1
{
    private static readonly Dictionary<int, object> gdiObjects = new Dictionary<int, object>();
    private static int nextGdiHandle = 0x4000;
    private static int stockPen, stockBrush, stockFont, stockBitmap;

    private static int AddGdiObject(object value)
    {
        int handle = nextGdiHandle++;
        gdiObjects[handle] = value;
        return handle;
    }

    internal static T GdiObject<T>(int handle) where T : class
    {
        gdiObjects.TryGetValue(handle, out object value);
        return value as T;
    }

    private static Color ToColor(uint colorRef) => Color.FromArgb(255, (int)(colorRef & 0xFF), (int)((colorRef >> 8) & 0xFF), (int)((colorRef >> 16) & 0xFF));

    internal static uint ToColorRef(Color c) => (uint)(c.R | (c.G << 8) | (c.B << 16));

    internal static int CreatePen(int style, int width, uint color) => AddGdiObject(new GdiPen { Style = style, Width = width, Color = color });

    internal static int CreateSolidBrush(uint color) => AddGdiObject(new GdiBrush { Color = color });

    internal static int CreateHatchBrush(int hatch, uint color) => AddGdiObject(new GdiBrush { Hatch = hatch, Color = color });

    internal static int CreateFontA(int height, int width, int escapement, int orientation, int weight, byte italic, byte underline, byte strikeOut, byte charSet, byte outPrecision, byte clipPrecision, byte quality, byte pitchAndFamily, sbyte* face)
    {
        return AddGdiObject(new GdiFont { Height = height, Face = AnsiString(face) });
    }

    /// <summary>An opaque bitmap, black until drawn on, as GDI's are.</summary>
    internal static int CreateCompatibleBitmap(int hdc, int width, int height) => AddGdiObject(new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppRgb));

    /// <summary>There are no bitmap resources here: a bitmap asked for by id is a blank 16 by 16 one.</summary>
    internal static int LoadBitmapW(HINSTANCE__* hInstance, ushort id) => CreateCompatibleBitmap(0, 16, 16);

    /// <summary>A memory DC, holding a 1 by 1 bitmap until another is selected, with a black pen and a white brush.</summary>
    internal static HDC__* CreateCompatibleDC(HDC__* hdc)
    {
        if (stockPen == 0)
        {
            stockPen = CreatePen(0, 1, 0);
            stockBrush = CreateSolidBrush(0xFFFFFF);
            stockFont = AddGdiObject(new GdiFont { Height = 12 });
            stockBitmap = CreateCompatibleBitmap(0, 1, 1);
        }
        return (HDC__*)AddGdiObject(new GdiDeviceContext { Bitmap = stockBitmap, Pen = stockPen, Brush = stockBrush, Font = stockFont });
    }

    /// <summary>Selects a pen, brush, font or bitmap into the DC and returns the one it replaces, or 0.</summary>
    internal static int SelectObject(int hdc, int hObject)
    {
        GdiDeviceContext dc = GdiObject<GdiDeviceContext>(hdc);
        object value = GdiObject<object>(hObject);
        int previous = 0;
        if (dc == null || value == null) return 0;
        if (value is GdiPen) { previous = dc.Pen; dc.Pen = hObject; }
        else if (value is GdiBrush) { previous = dc.Brush; dc.Brush = hObject; }
        else if (value is GdiFont) { previous = dc.Font; dc.Font = hObject; }
        else if (value is Bitmap) { previous = dc.Bitmap; dc.Bitmap = hObject; }
        return previous;
    }

    internal static int DeleteObject(int hObject) => gdiObjects.Remove(hObject) ? 1 : 0;

    private static bool Draw(int hdc, Action<Graphics, Pen, Brush> draw)
    {
        GdiDeviceContext dc = GdiObject<GdiDeviceContext>(hdc);
        Bitmap bitmap = dc == null ? null : GdiObject<Bitmap>(dc.Bitmap);
        if (bitmap == null) return false;
        GdiPen pen = GdiObject<GdiPen>(dc.Pen);
        GdiBrush brush = GdiObject<GdiBrush>(dc.Brush);
        using (Graphics g = Graphics.FromImage(bitmap))
        using (Pen p = pen == null || pen.Style == 5 ? null : new Pen(ToColor(pen.Color), Math.Max(pen.Width, 1)))
        using (Brush b = brush == null ? null : brush.Hatch < 0 ? new SolidBrush(ToColor(brush.Color)) : (Brush)new HatchBrush((HatchStyle)Math.Min(brush.Hatch, 5), ToColor(brush.Color), Color.White))
        {
            if (p != null && pen.Style >= 1 && pen.Style <= 4) p.DashStyle = (DashStyle)pen.Style;
            draw(g, p, b);
        }
        return true;
    }

    internal static Bitmap GdiBitmapOf(int hdc) => GdiObject<Bitmap>(GdiObject<GdiDeviceContext>(hdc)?.Bitmap ?? 0);

    internal static uint SetPixel(int hdc, int x, int y, uint color)
    {
        Bitmap bitmap = GdiBitmapOf(hdc);
        if (bitmap == null || x < 0 || y < 0 || x >= bitmap.Width || y >= bitmap.Height) return uint.MaxValue;
        bitmap.SetPixel(x, y, ToColor(color));
        return color;
    }

    internal static uint GetPixel(int hdc, int x, int y)
    {
        Bitmap bitmap = GdiBitmapOf(hdc);
        if (bitmap == null || x < 0 || y < 0 || x >= bitmap.Width || y >= bitmap.Height) return uint.MaxValue;
        return ToColorRef(bitmap.GetPixel(x, y));
    }

    internal static int MoveToEx(int hdc, int x, int y, tagPOINT* previous)
    {
        GdiDeviceContext dc = GdiObject<GdiDeviceContext>(hdc);
        if (dc == null) return 0;
        if (previous != null) { previous->x = dc.X; previous->y = dc.Y; }
        dc.X = x;
        dc.Y = y;
        return 1;
    }

    /// <summary>Draws from the current position to (x, y), which becomes the current one; a thin pen leaves (x, y) out, as GDI's does.</summary>
    internal static int LineTo(int hdc, int x, int y)
    {
        GdiDeviceContext dc = GdiObject<GdiDeviceContext>(hdc);
        if (dc == null) return 0;
        int x0 = dc.X, y0 = dc.Y;
        dc.X = x;
        dc.Y = y;
        uint end = GetPixel(hdc, x, y);
        int drawn = Draw(hdc, (g, p, b) => { if (p != null) g.DrawLine(p, x0, y0, x, y); }) ? 1 : 0;
        if (end != uint.MaxValue && (GdiObject<GdiPen>(dc.Pen)?.Width ?? 0) <= 1) SetPixel(hdc, x, y, end);
        return drawn;
    }

    internal static int TextOutA(int hdc, int x, int y, sbyte* text, int count)
    {
        GdiDeviceContext dc = GdiObject<GdiDeviceContext>(hdc);
        GdiFont font = dc == null ? null : GdiObject<GdiFont>(dc.Font);
        string s = new string(text, 0, count);
        return Draw(hdc, (g, p, b) =>
        {
            using (Font f = new Font(font?.Face ?? FontFamily.GenericSansSerif.Name, Math.Max(Math.Abs(font?.Height ?? 12), 1), GraphicsUnit.Pixel))
            {
                g.DrawString(s, f, Brushes.Black, x, y);
            }
        }) ? 1 : 0;
    }

    /// <summary>Rectangle and Ellipse leave out the right and bottom edges, and a pixel more with a null pen, as GDI's do.</summary>
    internal static int Rectangle(int hdc, int left, int top, int right, int bottom)
    {
        return Draw(hdc, (g, p, b) =>
        {
            if (b != null) g.FillRectangle(b, left, top, right - left - (p == null ? 1 : 0), bottom - top - (p == null ? 1 : 0));
            if (p != null) g.DrawRectangle(p, left, top, right - left - 1, bottom - top - 1);
        }) ? 1 : 0;
    }

    internal static int Ellipse(int hdc, int left, int top, int right, int bottom)
    {
        return Draw(hdc, (g, p, b) =>
        {
            if (b != null) g.FillEllipse(b, left, top, right - left - (p == null ? 1 : 0), bottom - top - (p == null ? 1 : 0));
            if (p != null) g.DrawEllipse(p, left, top, right - left - 1, bottom - top - 1);
        }) ? 1 : 0;
    }

    internal static int RoundRect(int hdc, int left, int top, int right, int bottom, int width, int height)
    {
        return Draw(hdc, (g, p, b) =>
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                int w = Math.Max(Math.Min(width, right - left), 1), h = Math.Max(Math.Min(height, bottom - top), 1);
                path.AddArc(left, top, w, h, 180, 90);
                path.AddArc(right - w - 1, top, w, h, 270, 90);
                path.AddArc(right - w - 1, bottom - h - 1, w, h, 0, 90);
                path.AddArc(left, bottom - h - 1, w, h, 90, 90);
                path.CloseFigure();
                if (b != null) g.FillPath(b, path);
                if (p != null) g.DrawPath(p, path);
            }
        }) ? 1 : 0;
    }

    internal static int Polygon(int hdc, tagPOINT* points, int count)
    {
        Point[] corners = new Point[count];
        for (int i = 0; i < count; i++) corners[i] = new Point(points[i].x, points[i].y);
        return count >= 2 && Draw(hdc, (g, p, b) =>
        {
            if (b != null) g.FillPolygon(b, corners);
            if (p != null) g.DrawPolygon(p, corners);
        }) ? 1 : 0;
    }

    /// <summary>The arc of the ellipse in the box, counterclockwise from the radial through (xs, ys) to the one through (xe, ye).</summary>
    internal static int Arc(int hdc, int left, int top, int right, int bottom, int xs, int ys, int xe, int ye)
    {
        double cx = (left + right) / 2.0, cy = (top + bottom) / 2.0;
        double start = Math.Atan2(ys - cy, xs - cx) * 180.0 / Math.PI;
        double end = Math.Atan2(ye - cy, xe - cx) * 180.0 / Math.PI;
        double sweep = ((start - end) % 360.0 + 360.0) % 360.0;
        return Draw(hdc, (g, p, b) => { if (p != null) g.DrawArc(p, left, top, right - left - 1, bottom - top - 1, (float)start, -(float)(sweep == 0 ? 360 : sweep)); }) ? 1 : 0;
    }

    /// <summary>PATCOPY fills with the brush, BLACKNESS and WHITENESS with black and white.</summary>
    internal static int PatBlt(HDC__* hdc, int x, int y, int width, int height, uint rop)
    {
        if (rop != 0x42u && rop != 0xFF0062u && rop != 0xF00021u) return 0;
        return Draw((int)hdc, (g, p, b) => { using (SolidBrush fill = new SolidBrush(rop == 0x42u ? Color.Black : Color.White)) g.FillRectangle(rop == 0xF00021u && b != null ? b : fill, x, y, width, height); }) ? 1 : 0;
    }

    /// <summary>Copies pixels (SRCCOPY) from the source DC's bitmap.</summary>
    internal static int BitBlt(int hdc, int x, int y, int width, int height, HDC__* hdcSrc, int xSrc, int ySrc, uint rop)
    {
        Bitmap source = GdiBitmapOf((int)hdcSrc);
        if (source == null || rop != 0xCC0020u) return 0;
        return Draw(hdc, (g, p, b) => g.DrawImage(source, new System.Drawing.Rectangle(x, y, width, height), new System.Drawing.Rectangle(xSrc, ySrc, width, height), GraphicsUnit.Pixel)) ? 1 : 0;
    }

    /// <summary>HORZRES 8 and VERTRES 10 from the selected bitmap, BITSPIXEL 12, LOGPIXELSX 88 and LOGPIXELSY 90.</summary>
    internal static int GetDeviceCaps(HDC__* hdc, int index)
    {
        Bitmap bitmap = GdiBitmapOf((int)hdc);
        switch (index)
        {
            case 8: return bitmap?.Width ?? 0;
            case 10: return bitmap?.Height ?? 0;
            case 12: return 32;
            case 88:
            case 90: return 96;
            default: return 0;
        }
    }

    internal static int ImageList_Create(int cx, int cy, uint flags, int initial, int grow) => AddGdiObject(new List<int>());

    /// <summary>Adds the bitmap to the image list and returns its index, or -1.</summary>
    internal static int ImageList_AddMasked(int himl, HBITMAP__* bitmap, uint mask)
    {
        List<int> images = GdiObject<List<int>>(himl);
        if (images == null || GdiObject<Bitmap>((int)bitmap) == null) return -1;
        images.Add((int)bitmap);
        return images.Count - 1;
    }

    internal static int ImageList_Destroy(int himl) => GdiObject<List<int>>(himl) != null && DeleteObject(himl) != 0 ? 1 : 0;
}
