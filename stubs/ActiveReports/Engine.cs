// Stand-in for the ActiveReports 3 API used by this program (part 001), written from the program's calls: what
// ActiveReport3.Run does. The banded layout engine lays the sections out into Document pages:
//   ReportHeader; per page: PageHeader, the open groups' headers with RepeatStyle.OnPage, ..., PageFooter at the
//   bottom margin; per record: GroupHeaders whose DataField value changed (outer to inner), Detail, then the
//   GroupFooters whose group ends (inner to outer); ReportFooter at the end.
// Data: DataSource may be a DataTable, DataView, DataSet (first table), SqlDBDataSource (run through SqlClient) or any
// IEnumerable (DataRow, DataRowView, or objects read by property name); without one the report is "unbound": the
// script's ActiveReport_FetchData gives the records, or without it the Detail prints once.
// TextBoxes take the DataField value (formatted with OutputFormat through .NET formatting),
// or a summary (SummaryType GrandTotal/SubTotal/PageTotal with SummaryFunc, SummaryGroup, SummaryRunning,
// DistinctField), or the page number / page count (SummaryType.PageCount). TextBoxes grow downward to fit their
// wrapped text, pushing down what lies below them in the section; a section taller than a page is split.
// Script: the report's Script text (C#, a class body) IS compiled at run time with CodeDom (CSharpCodeProvider: csc on
// .NET Framework, mcs on Mono) into a class with the field `rpt` (this report) and the usings System, System.Data,
// System.Drawing and DataDynamics.ActiveReports (the script's own "using X;" lines are moved before the class); it
// references the assemblies loaded in the process. Its methods are called by name when present:
// ActiveReport_ReportStart(), ActiveReport_DataInitialize(), bool ActiveReport_FetchData(bool eof) (returns eof),
// ActiveReport_NoData(), ActiveReport_ReportEnd(), and <SectionName>_Format() before each section prints (after the
// fields are bound). rpt.Cancel() stops the run and leaves the document without pages. A script that does not
// compile makes Run throw InvalidOperationException with the compiler's messages.
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Document;
using Microsoft.CSharp;
using ARDocument = DataDynamics.ActiveReports.Document.Document;

namespace DataDynamics.ActiveReports {
   /// <summary>A laid-out section: its height and its items, relative to the section's top-left corner.</summary>
   internal sealed class Band {
      internal float Height;
      internal readonly List<PageItem> Items = new List<PageItem>();
   }

   internal sealed class ReportEngine {
      private static readonly object Missing = new object();

      private readonly ActiveReport3 mRpt;
      private readonly bool mEmbedded;
      private readonly List<Section> mSections;
      private readonly List<GroupState> mGroups = new List<GroupState>();
      private readonly Dictionary<TextBox, Summary> mSummaries = new Dictionary<TextBox, Summary>();
      private readonly List<TextItem> mTotalPageItems = new List<TextItem>();
      private ScriptHost mScript;
      private Func<string, object> mRecord;
      private Font mNormalFont;
      // pages
      private readonly ARDocument mDoc;
      private Page mPage;
      private int mPageNumber;
      private float mY, mContentTop, mPaperW, mPaperH;
      // embedded (subreport) output
      internal readonly Band Output = new Band();

      private sealed class GroupState {
         internal GroupHeader Header;
         internal GroupFooter Footer;
         internal bool Open;
         internal object Key;
      }

      internal ReportEngine(ActiveReport3 rpt, bool embedded) {
         mRpt = rpt;
         mEmbedded = embedded;
         mDoc = rpt.Document;
         mSections = rpt.Sections.Items;
      }

      private PageHeader PageHeaderSection { get { return mSections.OfType<PageHeader>().FirstOrDefault(); } }
      private PageFooter PageFooterSection { get { return mSections.OfType<PageFooter>().FirstOrDefault(); } }
      private ReportPageSettings Settings { get { return mRpt.PageSettings; } }

      internal void Run() {
         mRpt.Cancelled = false;
         if (!mEmbedded) { mDoc.Pages.Clear(); }
         SetPaper();
         mNormalFont = Css.ComposeFont(Css.DefaultFont, Css.Parse(mRpt.StyleSheet.Resolve("Normal")));
         BuildGroupsAndSummaries();
         mScript = ScriptHost.Create(mRpt);
         try {
            Call("ActiveReport_ReportStart");
            List<Func<string, object>> rows = mRpt.Cancelled ? null : LoadRows(mRpt.DataSource);
            if (!mRpt.Cancelled) { Call("ActiveReport_DataInitialize"); }
            if (!mRpt.Cancelled) { RunRecords(rows); }
         } finally {
            Call("ActiveReport_ReportEnd");
         }
         if (mEmbedded) { return; }
         if (mRpt.Cancelled) {
            mDoc.Pages.Clear();
            return;
         }
         foreach (TextItem item in mTotalPageItems) {
            item.SetText(FormatValue(mPageNumber, ((TextBox)item.PageCounter).OutputFormat));
         }
         mDoc.NotifyChanged();
      }

      private void RunRecords(List<Func<string, object>> rows) {
         bool hasFetch = mScript != null && mScript.Has("ActiveReport_FetchData");
         Place(mSections.OfType<ReportHeader>().FirstOrDefault());
         bool any = false;
         if (rows == null && !hasFetch) {
            any = true;
            ProcessRecord(null, null, false);
         } else {
            for (int i = 0; !mRpt.Cancelled; i++) {
               if (rows != null && i >= rows.Count) { break; }
               Func<string, object> record = rows != null ? rows[i] : null;
               if (hasFetch && FetchData()) { break; }
               if (mRpt.Cancelled) { break; }
               any = true;
               ProcessRecord(record, rows != null && i + 1 < rows.Count ? rows[i + 1] : null, rows != null);
            }
         }
         if (!any && !mRpt.Cancelled) { Call("ActiveReport_NoData"); }
         if (mRpt.Cancelled) { return; }
         for (int j = mGroups.Count - 1; j >= 0; j--) {
            if (mGroups[j].Open) { CloseGroup(mGroups[j]); }
         }
         Place(mSections.OfType<ReportFooter>().FirstOrDefault());
         if (!mEmbedded) {
            EnsurePage();
            EndPage();
         }
      }

      private bool FetchData() {
         object result = mScript.CallFetch();
         return result is bool && (bool)result;
      }

      private void ProcessRecord(Func<string, object> record, Func<string, object> next, bool bound) {
         mRecord = record;
         int start = mGroups.Count;
         for (int j = 0; j < mGroups.Count; j++) {
            if (!mGroups[j].Open || !Equals(GroupKey(mGroups[j], record), mGroups[j].Key)) {
               start = j;
               break;
            }
         }
         for (int j = mGroups.Count - 1; j >= start; j--) {
            if (mGroups[j].Open) { CloseGroup(mGroups[j]); }
         }
         for (int j = start; j < mGroups.Count && !mRpt.Cancelled; j++) {
            OpenGroup(mGroups[j], GroupKey(mGroups[j], record));
         }
         Accumulate(record, false);
         Place(mSections.OfType<Detail>().FirstOrDefault());
         Accumulate(record, true);
         if (bound) {
            int close = next == null ? 0 : mGroups.Count;
            for (int j = 0; next != null && j < mGroups.Count; j++) {
               if (!Equals(GroupKey(mGroups[j], next), mGroups[j].Key)) {
                  close = j;
                  break;
               }
            }
            for (int j = mGroups.Count - 1; j >= close; j--) { CloseGroup(mGroups[j]); }
         }
      }

      private static object GroupKey(GroupState group, Func<string, object> record) {
         if (record == null || string.IsNullOrEmpty(group.Header.DataField)) { return ""; }
         object value = record(group.Header.DataField);
         return value == null || value is DBNull || value == Missing ? "" : value;
      }

      private void OpenGroup(GroupState group, object key) {
         group.Key = key;
         foreach (KeyValuePair<TextBox, Summary> s in mSummaries) {
            TextBox box = s.Key;
            bool ownGroup = string.IsNullOrEmpty(box.SummaryGroup)
                            ? group.Header.Controls.Items.Contains(box) || (group.Footer != null && group.Footer.Controls.Items.Contains(box))
                            : string.Equals(box.SummaryGroup, group.Header.Name, StringComparison.OrdinalIgnoreCase);
            if (box.SummaryType == SummaryType.SubTotal && box.SummaryRunning != SummaryRunning.All && ownGroup) { s.Value.Reset(); }
         }
         if (group.Header.NewPage == NewPage.Before || group.Header.NewPage == NewPage.After) { BreakPageIfContent(); }
         Place(group.Header);
         group.Open = true;
         if (group.Header.NewPage == NewPage.After) { BreakPageIfContent(); }
      }

      private void CloseGroup(GroupState group) {
         Place(group.Footer);
         group.Open = false;
      }

      private void BuildGroupsAndSummaries() {
         int detail = mSections.FindIndex(s => s is Detail);
         List<GroupHeader> headers = mSections.Take(detail < 0 ? mSections.Count : detail).OfType<GroupHeader>().ToList();
         List<GroupFooter> footers = detail < 0 ? new List<GroupFooter>() : mSections.Skip(detail + 1).OfType<GroupFooter>().ToList();
         for (int i = 0; i < headers.Count; i++) {
            int f = footers.Count - 1 - i;   // footers come inner to outer after the detail
            mGroups.Add(new GroupState { Header = headers[i], Footer = f >= 0 ? footers[f] : null });
         }
         foreach (Section section in mSections) {
            foreach (TextBox box in section.Controls.Items.OfType<TextBox>()) {
               if (box.SummaryType == SummaryType.GrandTotal || box.SummaryType == SummaryType.SubTotal || box.SummaryType == SummaryType.PageTotal) {
                  mSummaries[box] = new Summary();
               }
            }
         }
      }

      private void Accumulate(Func<string, object> record, bool pageTotals) {
         if (record == null) { return; }
         foreach (KeyValuePair<TextBox, Summary> s in mSummaries) {
            if ((s.Key.SummaryType == SummaryType.PageTotal) != pageTotals || string.IsNullOrEmpty(s.Key.DataField)) { continue; }
            object value = record(s.Key.DataField);
            if (value == Missing) { continue; }
            object distinct = null;
            if (s.Key.SummaryFunc >= SummaryFunc.DSum) {
               distinct = string.IsNullOrEmpty(s.Key.DistinctField) ? value : record(s.Key.DistinctField);
            }
            s.Value.Add(value, s.Key.SummaryFunc >= SummaryFunc.DSum, distinct);
         }
      }

      // ---- pages -------------------------------------------------------------------------------------------------

      private void SetPaper() {
         ReportPageSettings ps = Settings;
         float w = ps.PaperWidth, h = ps.PaperHeight;
         if (mDoc.Printer.PaperSize != null && ps.PaperKind == System.Drawing.Printing.PaperKind.Custom) {
            w = mDoc.Printer.PaperSize.Width / 100f;
            h = mDoc.Printer.PaperSize.Height / 100f;
         } else if (ps.PaperKind == System.Drawing.Printing.PaperKind.Letter) {
            w = 8.5f;
            h = 11f;
         }
         if (w <= 0f) { w = 8.5f; }
         if (h <= 0f) { h = 11f; }
         if (ps.Orientation == PageOrientation.Landscape && w < h || ps.Orientation == PageOrientation.Portrait && w > h) {
            float t = w;
            w = h;
            h = t;
         }
         mPaperW = w;
         mPaperH = h;
      }

      private float BottomLimit {
         get {
            PageFooter footer = PageFooterSection;
            return mPaperH - Settings.Margins.Bottom - (footer != null && footer.Visible ? footer.Height : 0f);
         }
      }

      private void EnsurePage() {
         if (mPage == null) { StartPage(); }
      }

      private void StartPage() {
         mPage = new Page { Width = mPaperW, Height = mPaperH };
         mDoc.Pages.Add(mPage);
         mPageNumber++;
         foreach (KeyValuePair<TextBox, Summary> s in mSummaries) {
            if (s.Key.SummaryType == SummaryType.PageTotal && s.Key.SummaryRunning != SummaryRunning.All) { s.Value.Reset(); }
         }
         mY = Settings.Margins.Top;
         PlaceOnPage(Render(PageHeaderSection));
         foreach (GroupState g in mGroups) {
            if (g.Open && g.Header.RepeatStyle == RepeatStyle.OnPage) { PlaceOnPage(Render(g.Header)); }
         }
         mContentTop = mY;
      }

      private void EndPage() {
         Band footer = Render(PageFooterSection);
         if (footer != null) {
            mY = mPaperH - Settings.Margins.Bottom - footer.Height;
            PlaceOnPage(footer);
         }
         mPage = null;
      }

      private void BreakPageIfContent() {
         if (!mEmbedded && mPage != null && mY > mContentTop + 0.001f) {
            EndPage();
            StartPage();
         }
      }

      private void Place(Section section) {
         if (section == null || section is PageHeader || section is PageFooter) { return; }
         if (mEmbedded) {
            Band band = Render(section);
            if (band != null) { AddItems(Output.Items, band, 0f, Output.Height); Output.Height += band.Height; }
            return;
         }
         EnsurePage();
         Band b = Render(section);
         while (b != null && !mRpt.Cancelled) {
            if (mY + b.Height > BottomLimit + 0.001f && mY > mContentTop + 0.001f) {
               EndPage();
               StartPage();
            }
            float room = BottomLimit - mY;
            if (b.Height <= room + 0.001f || room <= 0.05f) {
               PlaceOnPage(b);
               break;
            }
            Band rest = Split(b, room);   // taller than a whole page: split at the page bottom
            PlaceOnPage(b);
            EndPage();
            StartPage();
            b = rest;
         }
      }

      private void PlaceOnPage(Band band) {
         if (band == null) { return; }
         foreach (PageItem item in band.Items) {
            var text = item as TextItem;
            if (text != null && text.PageCounter != null) {
               if (((TextBox)text.PageCounter).SummaryRunning == SummaryRunning.All) {
                  text.SetText(FormatValue(mPageNumber, ((TextBox)text.PageCounter).OutputFormat));
               } else {
                  mTotalPageItems.Add(text);
               }
            }
         }
         AddItems(mPage.Items, band, Settings.Margins.Left, mY);
         mY += band.Height;
      }

      private static void AddItems(List<PageItem> target, Band band, float dx, float dy) {
         foreach (PageItem item in band.Items) {
            item.Offset(dx, dy);
            target.Add(item);
         }
      }

      /// <summary>Cuts the band at the height: it keeps what starts above; the rest (wrapped lines too) is returned.</summary>
      private static Band Split(Band band, float height) {
         var rest = new Band { Height = band.Height - height };
         var keep = new List<PageItem>();
         foreach (PageItem item in band.Items) {
            var text = item as TextItem;
            var line = item as LineItem;
            float top = text != null ? text.Bounds.Top : Math.Min(line.From.Y, line.To.Y);
            if (top >= height) {
               item.Offset(0f, -height);
               rest.Items.Add(item);
               continue;
            }
            keep.Add(item);
            if (text == null || text.Bounds.Bottom <= height) { continue; }
            int fit = Math.Max(1, (int)((height - text.FirstLineTop) / text.LineHeight));
            if (fit < text.Lines.Count) {
               var tail = new TextItem("", new RectangleF(text.Bounds.X, 0f, text.Bounds.Width, text.Bounds.Bottom - height),
                                       text.Font, text.ForeColor, text.BackColor, text.Alignment, false);
               tail.Lines = text.Lines.Skip(fit).ToList();
               tail.Text = string.Join("\n", tail.Lines);
               rest.Items.Add(tail);
               text.Lines = text.Lines.Take(fit).ToList();
            }
            text.Bounds.Height = height - text.Bounds.Top;
         }
         band.Items.Clear();
         band.Items.AddRange(keep);
         band.Height = height;
         return rest;
      }

      // ---- sections ----------------------------------------------------------------------------------------------

      /// <summary>Binds the section's fields, runs its Format script, and lays its controls out.</summary>
      private Band Render(Section section) {
         if (section == null || mRpt.Cancelled) { return null; }
         foreach (TextBox box in section.Controls.Items.OfType<TextBox>()) { Bind(box); }
         Call(section.Name + "_Format");
         if (!section.Visible) { return null; }
         var band = new Band();
         var grown = new List<KeyValuePair<float, float>>();   // (original bottom, shift + growth) of grown controls
         float bottom = 0f;
         foreach (ARControl control in section.Controls.Items.Where(c => c.Visible).OrderBy(c => c.Top).ToList()) {
            float shift = 0f;
            foreach (KeyValuePair<float, float> g in grown) {
               if (g.Key <= control.Top + 0.001f) { shift = Math.Max(shift, g.Value); }
            }
            float growth = RenderControl(control, shift, band);
            if (growth > 0f) { grown.Add(new KeyValuePair<float, float>(control.Top + control.Height, shift + growth)); }
            bottom = Math.Max(bottom, control.Top + control.Height + shift + growth);
         }
         float extra = grown.Count > 0 ? grown.Max(g => g.Value) : 0f;
         // A section grows to hold its controls (a section of height 0 still shows them).
         band.Height = Math.Max(Math.Max(section.Height + extra, bottom), 0f);
         return band;
      }

      /// <summary>Adds the control's items to the band; returns how much it grew below its designed height.</summary>
      private float RenderControl(ARControl control, float shift, Band band) {
         float top = control.Top + shift;
         var label = control as Label;
         if (label != null) {
            var box = label as TextBox;
            StringAlignment align = label.Alignment == TextAlignment.Center ? StringAlignment.Center
                                   : label.Alignment == TextAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
            var item = new TextItem(label.Text, new RectangleF(label.Left, top, label.Width, label.Height),
                                    label.EffectiveFont(mNormalFont), label.ForeColor, label.BackColor, align,
                                    label.VerticalAlignment == VerticalTextAlignment.Middle);
            if (box != null && box.SummaryType == SummaryType.PageCount) {
               item.PageCounter = box;
               item.SetText(FormatValue(mPageNumber, box.OutputFormat));
            }
            float growth = 0f;
            // Every text box that is not a page counter grows to fit its wrapped lines, and this
            // stub has no CanGrow check. In ActiveReports a text box grows only while its CanGrow
            // property is true, which is the default, so a box with CanGrow set to false keeps its
            // designed height there.
            if (box != null && item.PageCounter == null) {
               float needed = item.Lines.Count * item.LineHeight;
               if (needed > label.Height + 0.001f) {
                  growth = needed - label.Height;
                  item.Bounds.Height = needed;
               }
            }
            band.Items.Add(item);
            AddBorder(band, label.Border, item.Bounds);
            return growth;
         }
         var line = control as Line;
         if (line != null) {
            float x1 = line.EndsSet ? line.X1 : line.Left, y1 = line.EndsSet ? line.Y1 : line.Top;
            float x2 = line.EndsSet ? line.X2 : line.Left + line.Width, y2 = line.EndsSet ? line.Y2 : line.Top + line.Height;
            Color color = line.Border.TopStyle != BorderLineStyle.None ? line.Border.TopColor : Color.Black;
            band.Items.Add(new LineItem(x1, y1 + shift, x2, y2 + shift, line.LineWeight, color));
            return 0f;
         }
         var sub = control as SubReport;
         if (sub != null && sub.Report != null) {
            var engine = new ReportEngine(sub.Report, true);
            engine.Run();
            AddItems(band.Items, engine.Output, sub.Left, top);
            return Math.Max(0f, engine.Output.Height - sub.Height);
         }
         return 0f;
      }

      private static void AddBorder(Band band, Border border, RectangleF r) {
         if (border.TopStyle != BorderLineStyle.None) { band.Items.Add(new LineItem(r.Left, r.Top, r.Right, r.Top, 1f, border.TopColor)); }
         if (border.BottomStyle != BorderLineStyle.None) { band.Items.Add(new LineItem(r.Left, r.Bottom, r.Right, r.Bottom, 1f, border.BottomColor)); }
         if (border.LeftStyle != BorderLineStyle.None) { band.Items.Add(new LineItem(r.Left, r.Top, r.Left, r.Bottom, 1f, border.LeftColor)); }
         if (border.RightStyle != BorderLineStyle.None) { band.Items.Add(new LineItem(r.Right, r.Top, r.Right, r.Bottom, 1f, border.RightColor)); }
      }

      private void Bind(TextBox box) {
         Summary summary;
         if (mSummaries.TryGetValue(box, out summary)) {
            box.Text = FormatValue(summary.Result(box.SummaryFunc), box.OutputFormat);
         } else if (box.SummaryType == SummaryType.None && !string.IsNullOrEmpty(box.DataField) && mRecord != null) {
            object value = mRecord(box.DataField);
            if (value != Missing) { box.Text = FormatValue(value, box.OutputFormat); }
         }
      }

      private void Call(string method) {
         if (mScript != null) { mScript.Call(method); }
      }

      // ---- data --------------------------------------------------------------------------------------------------

      private static List<Func<string, object>> LoadRows(object source) {
         if (source == null) { return null; }
         if (source is SqlDBDataSource) { source = ((SqlDBDataSource)source).Fill(); }
         if (source is DataSet) { source = ((DataSet)source).Tables.Count > 0 ? ((DataSet)source).Tables[0] : new DataTable(); }
         if (source is DataTable) { source = ((DataTable)source).Rows; }
         var rows = new List<Func<string, object>>();
         foreach (object item in (IEnumerable)source) {
            if (item is DataRow && ((DataRow)item).RowState == DataRowState.Deleted) { continue; }
            rows.Add(Accessor(item));
         }
         return rows;
      }

      private static Func<string, object> Accessor(object item) {
         if (item is DataRowView) { item = ((DataRowView)item).Row; }
         var row = item as DataRow;
         if (row != null) {
            return field => row.RowState != DataRowState.Deleted && row.Table.Columns.Contains(field) ? row[field] : Missing;
         }
         var record = item as IDataRecord;
         if (record != null) {
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < record.FieldCount; i++) { values[record.GetName(i)] = record.GetValue(i); }
            return field => { object v; return values.TryGetValue(field, out v) ? v : Missing; };
         }
         return field => {
            PropertyDescriptor p = TypeDescriptor.GetProperties(item).Find(field, true);
            return p != null ? p.GetValue(item) : Missing;
         };
      }

      // ---- formatting --------------------------------------------------------------------------------------------

      internal static string FormatValue(object value, string format) {
         if (value == null || value is DBNull || value == Missing) { return ""; }
         var formattable = value as IFormattable;
         if (string.IsNullOrEmpty(format) || formattable == null) { return Convert.ToString(value, CultureInfo.CurrentCulture); }
         if (!(value is DateTime) && !(value is TimeSpan)) { format = LiteralLeadingPoint(format); }
         try {
            return formattable.ToString(format, CultureInfo.CurrentCulture);
         } catch (FormatException) {
            return Convert.ToString(value, CultureInfo.CurrentCulture);
         }
      }

      /// <summary>A '.' after literal text and before any digit placeholder of its section is text too ("Pág'.'. #"
      /// gives "Pág. 7"; .NET would read it as the decimal point), and one right after a quoted '.' is not repeated.</summary>
      private static string LiteralLeadingPoint(string format) {
         var sb = new StringBuilder();
         bool placeholder = false, literal = false, lastQuotedPoint = false;
         char quote = '\0';
         for (int i = 0; i < format.Length; i++) {
            char c = format[i];
            if (quote != '\0') {
               if (c == quote) { quote = '\0'; } else { lastQuotedPoint = c == '.'; }
               sb.Append(c);
               continue;
            }
            if (c == '\'' || c == '"') { quote = c; literal = true; sb.Append(c); continue; }
            if (char.IsLetter(c)) { literal = true; }
            if (c == '\\' && i + 1 < format.Length) { sb.Append(c).Append(format[++i]); lastQuotedPoint = false; continue; }
            if (c == ';') { placeholder = literal = false; }
            if (c == '#' || c == '0') { placeholder = true; }
            if (c == '.' && !placeholder && literal) {
               if (!lastQuotedPoint) { sb.Append("'.'"); }
               lastQuotedPoint = false;
               continue;
            }
            lastQuotedPoint = false;
            sb.Append(c);
         }
         return sb.ToString();
      }
   }

   /// <summary>Running aggregate of one summary text box.</summary>
   internal sealed class Summary {
      private int mCount;
      private decimal mSum;
      private double mSumD, mSumSq;
      private object mMin, mMax;
      private readonly HashSet<object> mSeen = new HashSet<object>();

      internal void Reset() {
         mCount = 0;
         mSum = 0m;
         mSumD = mSumSq = 0d;
         mMin = mMax = null;
         mSeen.Clear();
      }

      internal void Add(object value, bool distinctOnly, object distinctKey) {
         if (value == null || value is DBNull) { return; }
         if (distinctOnly && !mSeen.Add(distinctKey ?? DBNull.Value)) { return; }
         mCount++;
         decimal d;
         if (TryDecimal(value, out d)) {
            mSum += d;
            mSumD += (double)d;
            mSumSq += (double)d * (double)d;
         }
         var comparable = value as IComparable;
         if (comparable != null) {
            if (mMin == null || Compare(value, mMin) < 0) { mMin = value; }
            if (mMax == null || Compare(value, mMax) > 0) { mMax = value; }
         }
      }

      private static int Compare(object a, object b) {
         decimal x, y;
         if (TryDecimal(a, out x) && TryDecimal(b, out y)) { return x.CompareTo(y); }
         try { return ((IComparable)a).CompareTo(b); } catch (ArgumentException) { return 0; }
      }

      private static bool TryDecimal(object value, out decimal result) {
         result = 0m;
         if (value is string || value is DateTime || value is bool || !(value is IConvertible)) { return false; }
         try {
            result = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            return true;
         } catch (Exception) {
            return false;
         }
      }

      internal object Result(SummaryFunc func) {
         switch (func) {
            case SummaryFunc.Sum: case SummaryFunc.DSum: return mSum;
            case SummaryFunc.Count: case SummaryFunc.DCount: return mCount;
            case SummaryFunc.Avg: case SummaryFunc.DAvg: return mCount == 0 ? (object)null : mSum / mCount;
            case SummaryFunc.Min: case SummaryFunc.DMin: return mMin;
            case SummaryFunc.Max: case SummaryFunc.DMax: return mMax;
            case SummaryFunc.Var: case SummaryFunc.DVar:
               return mCount < 2 ? (object)null : (mSumSq - mSumD * mSumD / mCount) / (mCount - 1);
            case SummaryFunc.VarP: case SummaryFunc.DVarP:
               return mCount == 0 ? (object)null : (mSumSq - mSumD * mSumD / mCount) / mCount;
            default: return null;
         }
      }
   }

   /// <summary>Compiles a report's Script into a class and calls its event methods by name.</summary>
   internal sealed class ScriptHost {
      private static readonly Dictionary<string, Type> Compiled = new Dictionary<string, Type>();
      private readonly object mInstance;
      private readonly Type mType;

      private ScriptHost(Type type, ActiveReport3 rpt) {
         mType = type;
         mInstance = Activator.CreateInstance(type);
         type.GetField("rpt").SetValue(mInstance, rpt);
      }

      internal static ScriptHost Create(ActiveReport3 rpt) {
         if (string.IsNullOrWhiteSpace(rpt.Script)) { return null; }
         Type type;
         lock (Compiled) {
            if (!Compiled.TryGetValue(rpt.Script, out type)) {
               type = Compile(rpt.Script);
               Compiled[rpt.Script] = type;
            }
         }
         return new ScriptHost(type, rpt);
      }

      /// <summary>
      /// The stub compiles the script as C# only, with CSharpCodeProvider. ActiveReports 3 also
      /// runs VB.NET scripts, chosen by the report's ScriptLanguage setting.
      /// </summary>
      private static Type Compile(string script) {
         const string className = "ReportScript";
         // "using X;" lines of the script go before the class; the rest is the class body
         var usings = new StringBuilder("using System;\nusing System.Data;\nusing System.Drawing;\nusing DataDynamics.ActiveReports;\n");
         var body = new StringBuilder();
         foreach (string line in script.Replace("\r\n", "\n").Split('\n')) {
            string t = line.Trim();
            bool isUsing = t.StartsWith("using ", StringComparison.Ordinal) && t.EndsWith(";", StringComparison.Ordinal) && t.IndexOf('(') < 0;
            (isUsing ? usings : body).Append(isUsing ? t : line).Append('\n');
            if (isUsing) { body.Append('\n'); }   // keeps the script's line numbers
         }
         string source = usings + "public class " + className + " {\npublic DataDynamics.ActiveReports.ActiveReport3 rpt;\n" +
                         "#line 1\n" + body + "\n}\n";
         var options = new CompilerParameters { GenerateInMemory = true, GenerateExecutable = false };
         var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
         foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
            string location;
            try { location = a.IsDynamic ? "" : a.Location; } catch (NotSupportedException) { location = ""; }
            string name = a.GetName().Name;
            if (location.Length == 0 || name == "mscorlib" || !seen.Add(name)) { continue; }
            options.ReferencedAssemblies.Add(location);
         }
         foreach (string std in new[] { "System.dll", "System.Data.dll", "System.Drawing.dll", "System.Xml.dll" }) {
            if (seen.Add(std.Substring(0, std.Length - 4))) { options.ReferencedAssemblies.Add(std); }
         }
         CompilerResults results;
         using (var provider = new CSharpCodeProvider()) {
            results = provider.CompileAssemblyFromSource(options, source);
         }
         if (results.Errors.HasErrors) {
            var message = new StringBuilder("The report script does not compile:");
            foreach (CompilerError e in results.Errors) {
               if (!e.IsWarning) { message.Append("\nline ").Append(e.Line).Append(": ").Append(e.ErrorText); }
            }
            throw new InvalidOperationException(message.ToString());
         }
         return results.CompiledAssembly.GetType(className);
      }

      internal bool Has(string name) {
         return Find(name) != null;
      }

      private MethodInfo Find(string name) {
         return mType.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
      }

      internal void Call(string name) {
         MethodInfo m = Find(name);
         if (m != null && m.GetParameters().Length == 0) { Invoke(m, new object[0]); }
      }

      /// <summary>ActiveReport_FetchData: "bool (bool eof)" returning eof, or "void (ref bool eof)".</summary>
      internal object CallFetch() {
         MethodInfo m = Find("ActiveReport_FetchData");
         var args = new object[m.GetParameters().Length];
         if (args.Length > 0) { args[0] = false; }
         object result = Invoke(m, args);
         return m.ReturnType == typeof(bool) ? result : args.Length > 0 ? args[0] : true;
      }

      private object Invoke(MethodInfo m, object[] args) {
         try {
            return m.Invoke(mInstance, args);
         } catch (TargetInvocationException e) {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
         }
      }
   }
}
