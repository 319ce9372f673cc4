// Stand-in for the viewer part (namespaces DataDynamics.ActiveReports.Viewer and .Toc) of the ActiveReports 3 API used
// by this program, written from the program's calls: a WinForms UserControl showing a Document's pages, drawn with GDI+
// from the pages' records, one under the other, with a toolbar (previous/next page, zoom, print) and a page list
// (TableOfContents, hidden unless made visible). It repaints when the document's pages change (e.g. after Run).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Toc;
using ARDocument = DataDynamics.ActiveReports.Document.Document;

namespace DataDynamics.ActiveReports.Viewer {
   /// <summary>
   /// Keeps a scrolling page area, a page counter on the toolbar and a page list in step with the
   /// Document: every Changed event, which is marshalled to the UI thread with BeginInvoke when the
   /// handle exists, rebuilds the list when its count differs, resizes the scroll area and
   /// refreshes the counter. ReportViewer stacks the pages with a quarter-inch gap at 96 pixels per
   /// inch times Zoom, which is clamped to 0.25–4 and stepped by 1.25. It clamps CurrentPage to the
   /// page range, and it paints only the pages that overlap the visible area, handing their
   /// contents to PageRenderer.
   /// </summary>
   public class Viewer : UserControl {
      private ARDocument mDocument;
      private readonly ToolStripLabel mPageLabel = new ToolStripLabel();

      public Viewer() {
         ReportViewer = new ReportViewer { Dock = DockStyle.Fill };
         TableOfContents = new TableOfContents { Dock = DockStyle.Left, Width = 150, Visible = false };
         Toolbar = new Toolbar { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
         Toolbar.Items.Add(new ToolStripButton("Imprimir", null, (s, e) => { if (mDocument != null) { mDocument.Print(true, true); } }));
         Toolbar.Items.Add(new ToolStripSeparator());
         Toolbar.Items.Add(new ToolStripButton("<", null, (s, e) => ReportViewer.CurrentPage--) { ToolTipText = "Página anterior" });
         Toolbar.Items.Add(mPageLabel);
         Toolbar.Items.Add(new ToolStripButton(">", null, (s, e) => ReportViewer.CurrentPage++) { ToolTipText = "Página siguiente" });
         Toolbar.Items.Add(new ToolStripSeparator());
         Toolbar.Items.Add(new ToolStripButton("-", null, (s, e) => ReportViewer.Zoom /= 1.25f) { ToolTipText = "Alejar" });
         Toolbar.Items.Add(new ToolStripButton("+", null, (s, e) => ReportViewer.Zoom *= 1.25f) { ToolTipText = "Acercar" });
         ReportViewer.PageChanged += (s, e) => UpdatePageInfo();
         TableOfContents.SelectedIndexChanged += (s, e) => {
            if (TableOfContents.SelectedIndex >= 0) { ReportViewer.CurrentPage = TableOfContents.SelectedIndex; }
         };
         Controls.Add(ReportViewer);
         Controls.Add(TableOfContents);
         Controls.Add(Toolbar);
         Document = new ARDocument();
      }

      public ARDocument Document {
         get { return mDocument; }
         set {
            if (mDocument != null) { mDocument.Changed -= DocumentChanged; }
            mDocument = value;
            if (mDocument != null) { mDocument.Changed += DocumentChanged; }
            ReportViewer.Document = mDocument;
            DocumentChanged(this, EventArgs.Empty);
         }
      }

      protected override void Dispose(bool disposing) {
         if (disposing && mDocument != null) { mDocument.Changed -= DocumentChanged; }
         base.Dispose(disposing);
      }

      public ReportViewer ReportViewer { get; }
      public TableOfContents TableOfContents { get; }
      public Toolbar Toolbar { get; }

      private void DocumentChanged(object sender, EventArgs e) {
         if (IsHandleCreated && InvokeRequired) {
            BeginInvoke(new EventHandler(DocumentChanged), sender, e);
            return;
         }
         int count = mDocument == null ? 0 : mDocument.Pages.Count;
         if (TableOfContents.Items.Count != count) {
            TableOfContents.Items.Clear();
            for (int i = 1; i <= count; i++) { TableOfContents.Items.Add("Página " + i); }
         }
         ReportViewer.DocumentChanged();
         UpdatePageInfo();
      }

      private void UpdatePageInfo() {
         int count = mDocument == null ? 0 : mDocument.Pages.Count;
         mPageLabel.Text = count == 0 ? "" : (ReportViewer.CurrentPage + 1) + " / " + count;
      }
   }

   /// <summary>The page area: pages one under the other at Zoom, scrolled to CurrentPage.</summary>
   public class ReportViewer : Panel {
      private const float Gap = 0.25f;   // inches between pages
      private int mCurrentPage;
      private float mZoom = 1f;
      internal ARDocument Document;
      internal event EventHandler PageChanged;

      public ReportViewer() {
         AutoScroll = true;
         BackColor = SystemColors.AppWorkspace;
         DoubleBuffered = true;
         SetStyle(ControlStyles.ResizeRedraw, true);
      }

      /// <summary>0-based index of the page shown at the top.</summary>
      public int CurrentPage {
         get { return mCurrentPage; }
         set {
            int count = Document == null ? 0 : Document.Pages.Count;
            mCurrentPage = Math.Max(0, Math.Min(value, count - 1));
            if (count > 0) { AutoScrollPosition = new Point(-AutoScrollPosition.X, (int)PageTop(mCurrentPage)); }
            Invalidate();
            if (PageChanged != null) { PageChanged(this, EventArgs.Empty); }
         }
      }

      /// <summary>Kept; pages are shown one under the other.</summary>
      public int MultiplePageCols { get; set; } = 1;
      /// <summary>Kept; pages are shown one under the other.</summary>
      public int MultiplePageRows { get; set; } = 1;

      internal float Zoom {
         get { return mZoom; }
         set {
            mZoom = Math.Max(0.25f, Math.Min(4f, value));
            DocumentChanged();
            CurrentPage = mCurrentPage;
         }
      }

      private float PixelsPerInch { get { return mZoom * 96f; } }   // zoom 1 = 96 pixels per inch

      private float PageTop(int index) {
         float inches = Gap;
         for (int i = 0; i < index; i++) { inches += Document.Pages[i].Height + Gap; }
         return inches * PixelsPerInch;
      }

      internal void DocumentChanged() {
         float width = 0f, height = Gap;
         if (Document != null) {
            for (int i = 0; i < Document.Pages.Count; i++) {
               width = Math.Max(width, Document.Pages[i].Width);
               height += Document.Pages[i].Height + Gap;
            }
         }
         AutoScrollMinSize = new Size((int)((width + 2 * Gap) * PixelsPerInch), (int)(height * PixelsPerInch));
         if (Document != null && mCurrentPage >= Document.Pages.Count) { mCurrentPage = Math.Max(0, Document.Pages.Count - 1); }
         Invalidate();
      }

      protected override void OnScroll(ScrollEventArgs se) {
         base.OnScroll(se);
         Invalidate();
      }

      protected override void OnMouseWheel(MouseEventArgs e) {
         base.OnMouseWheel(e);
         Invalidate();
      }

      protected override void OnPaint(PaintEventArgs e) {
         base.OnPaint(e);
         if (Document == null) { return; }
         Graphics g = e.Graphics;
         g.SmoothingMode = SmoothingMode.AntiAlias;
         g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
         float ppi = PixelsPerInch, top = Gap * ppi + AutoScrollPosition.Y;
         for (int i = 0; i < Document.Pages.Count; i++) {
            Page page = Document.Pages[i];
            float w = page.Width * ppi, h = page.Height * ppi;
            float left = Math.Max(Gap * ppi, (ClientSize.Width - w) / 2f) + AutoScrollPosition.X;
            if (top + h >= 0 && top <= ClientSize.Height) {
               GraphicsState state = g.Save();
               g.FillRectangle(Brushes.DimGray, left + 3, top + 3, w, h);
               g.FillRectangle(Brushes.White, left, top, w, h);
               g.SetClip(new RectangleF(left, top, w, h));
               PageRenderer.Draw(g, page, new PointF(left, top), ppi);
               g.Restore(state);
            }
            top += h + Gap * ppi;
         }
      }
   }

   /// <summary>The viewer's tool strip; Wrappable lets its buttons flow onto more rows.</summary>
   public class Toolbar : ToolStrip {
      public bool Wrappable {
         get { return LayoutStyle == ToolStripLayoutStyle.Flow; }
         set { LayoutStyle = value ? ToolStripLayoutStyle.Flow : ToolStripLayoutStyle.HorizontalStackWithOverflow; }
      }
   }
}

namespace DataDynamics.ActiveReports.Toc {
   /// <summary>The viewer's page list (one entry per page; choosing one shows that page).</summary>
   public class TableOfContents : ListBox {
   }
}
