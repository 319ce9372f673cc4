// Stand-in for the document part (namespace DataDynamics.ActiveReports.Document) of the ActiveReports 3 API used by
// this program, written from the program's calls. A Document is a list of Pages; a Page records what is drawn on it
// (text boxes with font, colours and alignment, and lines), in inches from the page's top-left corner. The viewer,
// the printer (Print, through System.Drawing.Printing.PrintDocument) and the PDF/XLS exports all read these records.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document {
   /// <summary>Other values (the program casts -1 for "custom") keep the paper as given, unrotated.</summary>
   public enum PageOrientation { Portrait = 1, Landscape = 2 }

   public class Document {
      public string Name { get; set; } = "";
      public PagesCollection Pages { get; }
      public Printer Printer { get; } = new Printer();

      public Document() {
         Pages = new PagesCollection(this);
      }

      /// <summary>Raised when pages are added, cleared or drawn on (the viewer repaints).</summary>
      internal event EventHandler Changed;

      internal void NotifyChanged() {
         EventHandler handler = Changed;
         if (handler != null) { handler(this, EventArgs.Empty); }
      }

      /// <summary>Prints the pages through PrintDocument, with Printer's settings (copies, page range, resolution).
      /// Meant for the program's report viewer form (LibFrmARViewer: copies, print dialog, progress dialog).</summary>
      public bool Print(bool showPrintDialog, bool showPrintProgressDialog) {
         if (Pages.Count == 0) { return false; }
         using (var pd = new PrintDocument()) {
            pd.DocumentName = Name;
            pd.PrinterSettings = Printer.PrinterSettings;
            pd.DefaultPageSettings = Printer.DefaultPageSettings;
            pd.DefaultPageSettings.PaperSize = Printer.PaperSize ?? new PaperSize("Custom", (int)Math.Round(Math.Min(Pages[0].Width, Pages[0].Height) * 100f),
                                                                                 (int)Math.Round(Math.Max(Pages[0].Width, Pages[0].Height) * 100f));
            pd.DefaultPageSettings.Landscape = Pages[0].Width > Pages[0].Height && Printer.PaperSize == null;
            if (!showPrintProgressDialog) { pd.PrintController = new StandardPrintController(); }
            pd.PrinterSettings.MinimumPage = 1;
            pd.PrinterSettings.MaximumPage = Pages.Count;
            if (showPrintDialog) {
               pd.PrinterSettings.FromPage = 1;
               pd.PrinterSettings.ToPage = Pages.Count;
               using (var dialog = new PrintDialog { Document = pd, AllowSomePages = true, UseEXDialog = true }) {
                  if (dialog.ShowDialog() != DialogResult.OK) { return false; }
               }
            }
            bool someOnly = pd.PrinterSettings.PrintRange == PrintRange.SomePages;
            int first = someOnly ? Math.Max(1, pd.PrinterSettings.FromPage) - 1 : 0;
            int last = someOnly ? Math.Min(Pages.Count, pd.PrinterSettings.ToPage) - 1 : Pages.Count - 1;
            int next = first;
            pd.BeginPrint += (s, e) => next = first;
            pd.PrintPage += (s, e) => {
               Graphics g = e.Graphics;
               float ppi = 72f;   // in points: Mono's print graphics places text in points whatever its page unit and
                                  // resolution; the graphics' origin is the printable area's corner (hard margins)
               PageRenderer.Draw(g, Pages[next], new PointF(-e.PageSettings.HardMarginX / 100f * ppi, -e.PageSettings.HardMarginY / 100f * ppi), ppi, GraphicsUnit.Point);
               next++;
               e.HasMorePages = next <= last;
            };
            pd.Print();
         }
         return true;
      }
   }

   public class PagesCollection {
      private readonly List<Page> mList = new List<Page>();
      private readonly Document mOwner;

      internal PagesCollection(Document owner) { mOwner = owner; }

      public int Count { get { return mList.Count; } }
      public Page this[int index] { get { return mList[index]; } }

      public void Add(Page page) {
         page.Owner = mOwner;
         mList.Add(page);
         mOwner.NotifyChanged();
      }

      internal void Clear() {
         mList.Clear();
         mOwner.NotifyChanged();
      }
   }

   public class Page {
      internal readonly List<PageItem> Items = new List<PageItem>();
      internal Document Owner;
      /// <summary>Paper size in inches.</summary>
      internal float Width = 8.5f, Height = 11f;

      /// <summary>Font of the text given to DrawText.</summary>
      public Font Font { get; set; } = new Font("Arial", 10f);

      /// <summary>Draws text wrapped into the box (inches from the top-left corner of the page).</summary>
      public void DrawText(string text, float x, float y, float width, float height) {
         Items.Add(new TextItem(text, new RectangleF(x, y, width, height), Font, Color.Black, Color.Transparent,
                                StringAlignment.Near, false));
         if (Owner != null) { Owner.NotifyChanged(); }
      }
   }

   public class Printer {
      private PrinterSettings mSettings;
      private PageSettings mPageSettings;
      private string mName;

      /// <summary>"" = no physical printer (the layout does not depend on one here).</summary>
      public string PrinterName {
         get { return mName ?? PrinterSettings.PrinterName; }
         set {
            mName = value ?? "";
            if (mName.Length > 0) { PrinterSettings.PrinterName = mName; }
         }
      }

      public PrinterSettings PrinterSettings {
         get { return mSettings ?? (mSettings = new PrinterSettings()); }
      }

      /// <summary>One PageSettings kept for this printer (so a resolution set on it is used when printing).</summary>
      public PageSettings DefaultPageSettings {
         get { return mPageSettings ?? (mPageSettings = new PageSettings(PrinterSettings)); }
      }

      /// <summary>Paper in hundredths of an inch; set, it gives the size of a report's pages.</summary>
      public PaperSize PaperSize { get; set; }
   }

   internal abstract class PageItem {
      internal abstract void Offset(float dx, float dy);
   }

   /// <summary>Text wrapped into a box; Lines are the wrapped lines.</summary>
   internal sealed class TextItem : PageItem {
      internal RectangleF Bounds;
      internal Font Font;
      internal Color ForeColor, BackColor;
      internal StringAlignment Alignment;
      internal bool Middle;
      internal string Text;
      internal List<string> Lines;
      /// <summary>Set for a page-count text box: the text is given once the page is known.</summary>
      internal object PageCounter;

      internal TextItem(string text, RectangleF bounds, Font font, Color fore, Color back, StringAlignment alignment, bool middle) {
         Bounds = bounds;
         Font = font;
         ForeColor = fore;
         BackColor = back;
         Alignment = alignment;
         Middle = middle;
         SetText(text);
      }

      internal void SetText(string text) {
         Text = text ?? "";
         Lines = TextMetrics.Wrap(Text, Font, Bounds.Width);
      }

      internal float LineHeight { get { return TextMetrics.LineHeight(Font); } }

      /// <summary>Top of the first line (vertical alignment inside the box).</summary>
      internal float FirstLineTop {
         get {
            float used = Lines.Count * LineHeight;
            return Middle && used < Bounds.Height ? Bounds.Y + (Bounds.Height - used) / 2f : Bounds.Y;
         }
      }

      /// <summary>Left of a line of the given width (horizontal alignment inside the box).</summary>
      internal float LineLeft(float lineWidth) {
         switch (Alignment) {
            case StringAlignment.Center: return Bounds.X + (Bounds.Width - lineWidth) / 2f;
            case StringAlignment.Far: return Bounds.Right - lineWidth;
            default: return Bounds.X;
         }
      }

      internal override void Offset(float dx, float dy) { Bounds.Offset(dx, dy); }
   }

   internal sealed class LineItem : PageItem {
      internal PointF From, To;
      internal float Weight;   // points
      internal Color Color;

      internal LineItem(float x1, float y1, float x2, float y2, float weight, Color color) {
         From = new PointF(x1, y1);
         To = new PointF(x2, y2);
         Weight = weight;
         Color = color;
      }

      internal override void Offset(float dx, float dy) {
         From = new PointF(From.X + dx, From.Y + dy);
         To = new PointF(To.X + dx, To.Y + dy);
      }
   }

   /// <summary>Text measuring in inches (GDI+), shared by the layout, the viewer and the exports.</summary>
   internal static class TextMetrics {
      private static readonly object Gate = new object();
      private static Graphics sGraphics;
      private static StringFormat sFormat;

      private static Graphics G {
         get {
            if (sGraphics == null) {
               sGraphics = Graphics.FromImage(new Bitmap(1, 1));   // measured in pixels, then / dpi (Mono's
               sGraphics.PageUnit = GraphicsUnit.Pixel;             // MeasureString ignores other page units)
               sFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
               sFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            }
            return sGraphics;
         }
      }

      internal static StringFormat Format { get { lock (Gate) { Graphics unused = G; return sFormat; } } }

      private static readonly Dictionary<string, Font> Scaled = new Dictionary<string, Font>();

      /// <summary>Measured at ten times the size and scaled back: at small sizes hinting narrows the widths (about 3%
      /// at 10 pt), while the PDF viewers and printers place the glyphs at their true widths.</summary>
      internal static float Width(string text, Font font) {
         if (string.IsNullOrEmpty(text)) { return 0f; }
         lock (Gate) {
            string key = font.Name + "|" + font.SizeInPoints + "|" + (int)font.Style;
            Font big;
            if (!Scaled.TryGetValue(key, out big)) {
               big = new Font(font.FontFamily, font.SizeInPoints * 10f, font.Style, GraphicsUnit.Point);
               Scaled[key] = big;
            }
            return G.MeasureString(text, big, PointF.Empty, sFormat).Width / G.DpiX / 10f;
         }
      }

      internal static float LineHeight(Font font) {
         lock (Gate) { return font.GetHeight(G) / G.DpiY; }
      }

      /// <summary>Splits at line breaks, then wraps words greedily to the width (a word wider than it is cut).</summary>
      internal static List<string> Wrap(string text, Font font, float width) {
         var lines = new List<string>();
         foreach (string paragraph in text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n')) {
            if (width <= 0f || Width(paragraph, font) <= width) {
               lines.Add(paragraph);
               continue;
            }
            string line = "";
            foreach (string word in paragraph.Split(' ')) {
               string candidate = line.Length == 0 ? word : line + " " + word;
               if (Width(candidate, font) <= width) {
                  line = candidate;
                  continue;
               }
               if (line.Length > 0) { lines.Add(line); }
               line = word;
               while (line.Length > 1 && Width(line, font) > width) {
                  int n = line.Length - 1;
                  while (n > 1 && Width(line.Substring(0, n), font) > width) { n--; }
                  lines.Add(line.Substring(0, n));
                  line = line.Substring(n);
               }
            }
            lines.Add(line);
         }
         return lines;
      }
   }

   /// <summary>Draws a page's records with GDI+ in device pixels (printing: in points): origin = the page's top-left
   /// corner, ppi = units per inch (pixel-sized fonts are used because Mono's GDI+ mishandles text in other font units).</summary>
   internal static class PageRenderer {
      internal static void Draw(Graphics g, Page page, PointF origin, float ppi, GraphicsUnit unit = GraphicsUnit.Pixel) {
         g.PageUnit = unit;
         StringFormat format = TextMetrics.Format;
         foreach (PageItem item in page.Items.ToArray()) {
            var text = item as TextItem;
            if (text != null) {
               RectangleF r = text.Bounds;
               if (text.BackColor.A > 0) {
                  using (var back = new SolidBrush(text.BackColor)) {
                     g.FillRectangle(back, origin.X + r.X * ppi, origin.Y + r.Y * ppi, r.Width * ppi, r.Height * ppi);
                  }
               }
               using (var brush = new SolidBrush(text.ForeColor))
               using (var font = new Font(text.Font.FontFamily, Math.Max(1f, text.Font.SizeInPoints / 72f * ppi), text.Font.Style, GraphicsUnit.Pixel)) {
                  float lineHeight = text.LineHeight, top = text.FirstLineTop;
                  foreach (string line in text.Lines) {
                     float x = text.LineLeft(TextMetrics.Width(line, text.Font));
                     g.DrawString(line, font, brush, origin.X + x * ppi, origin.Y + top * ppi, format);
                     top += lineHeight;
                  }
               }
               continue;
            }
            var rule = item as LineItem;
            if (rule != null) {
               using (var pen = new Pen(rule.Color, Math.Max(1f, rule.Weight / 72f * ppi))) {
                  g.DrawLine(pen, origin.X + rule.From.X * ppi, origin.Y + rule.From.Y * ppi, origin.X + rule.To.X * ppi, origin.Y + rule.To.Y * ppi);
               }
            }
         }
      }
   }
}
