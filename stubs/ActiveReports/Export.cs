// Stand-in for the export part (namespaces DataDynamics.ActiveReports.Export.Pdf and .Export.Xls) of the ActiveReports
// 3 API used by this program, written from the program's calls. Both read a Document's page records:
// - PdfExport writes a PDF 1.4 file: one PDF page per document page, the text with the standard Type 1 fonts
//   (Helvetica, Times, Courier and their bold/italic faces, WinAnsi encoding; the face is chosen from the font's
//   family and style), background fills, borders and lines. No font is embedded; the streams are not compressed.
// - XlsExport writes an "XML Spreadsheet 2003" (SpreadsheetML) workbook, the XML format that Excel (2002 and later)
//   and LibreOffice open; it keeps the file name given (".xls": Excel then asks once whether to open it). One sheet;
//   each distinct left edge of text on the pages becomes a column and each line of text positions a row; text that
//   reads as a number in the current culture becomes a number cell.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DataDynamics.ActiveReports.Document;
using ARDocument = DataDynamics.ActiveReports.Document.Document;

namespace DataDynamics.ActiveReports.Export.Pdf {
   public class PdfExport {
      public void Export(ARDocument document, string filePath) {
         var fonts = new List<string>();
         var contents = new List<string>();
         foreach (Page page in Enumerable.Range(0, document.Pages.Count).Select(i => document.Pages[i])) {
            contents.Add(PageContent(page, fonts));
         }
         int fontBase = 4, pageBase = fontBase + fonts.Count, count = document.Pages.Count;
         var pdf = new PdfWriter();
         pdf.Raw("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
         pdf.Object(1, "<< /Type /Catalog /Pages 2 0 R >>");
         string kids = string.Join(" ", Enumerable.Range(0, count).Select(i => (pageBase + 2 * i) + " 0 R"));
         pdf.Object(2, "<< /Type /Pages /Kids [" + kids + "] /Count " + count + " >>");
         pdf.Object(3, "<< /Title " + PdfWriter.Text(document.Name ?? "") + " /CreationDate (D:" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ") >>");
         var fontRefs = new StringBuilder();
         for (int i = 0; i < fonts.Count; i++) {
            pdf.Object(fontBase + i, "<< /Type /Font /Subtype /Type1 /BaseFont /" + fonts[i] + " /Encoding /WinAnsiEncoding >>");
            fontRefs.Append(" /F").Append(i + 1).Append(' ').Append(fontBase + i).Append(" 0 R");
         }
         for (int i = 0; i < count; i++) {
            Page page = document.Pages[i];
            pdf.Object(pageBase + 2 * i, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + N(page.Width * 72f) + " " + N(page.Height * 72f) +
                                         "] /Resources << /Font <<" + fontRefs + " >> >> /Contents " + (pageBase + 2 * i + 1) + " 0 R >>");
            pdf.Object(pageBase + 2 * i + 1, "<< /Length " + contents[i].Length + " >>\nstream\n" + contents[i] + "\nendstream");
         }
         pdf.Finish(pageBase + 2 * count, 1, 3);
         File.WriteAllBytes(filePath, pdf.Bytes());
      }

      private static string PageContent(Page page, List<string> fonts) {
         var sb = new StringBuilder();
         float h = page.Height;
         // Only text and line items are drawn, and any other kind of page item is skipped without
         // output, whereas the ActiveReports PDF export renders every item on the page, images
         // included.
         foreach (PageItem item in page.Items) {
            var text = item as TextItem;
            if (text != null) {
               RectangleF r = text.Bounds;
               if (text.BackColor.A > 0) {
                  sb.Append(Rgb(text.BackColor)).Append(" rg ").Append(N(r.X * 72f)).Append(' ').Append(N((h - r.Bottom) * 72f)).Append(' ')
                    .Append(N(r.Width * 72f)).Append(' ').Append(N(r.Height * 72f)).Append(" re f\n");
               }
               string face = BaseFont(text.Font);
               int index = fonts.IndexOf(face);
               if (index < 0) { fonts.Add(face); index = fonts.Count - 1; }
               float size = text.Font.SizeInPoints, lineHeight = text.LineHeight, top = text.FirstLineTop;
               foreach (string line in text.Lines) {
                  float width = TextMetrics.Width(line, text.Font);
                  float x = text.LineLeft(width), baseline = top + lineHeight * 0.8f;
                  if (line.Trim().Length > 0) {
                     sb.Append("BT /F").Append(index + 1).Append(' ').Append(N(size)).Append(" Tf ").Append(Rgb(text.ForeColor)).Append(" rg ")
                       .Append(N(x * 72f)).Append(' ').Append(N((h - baseline) * 72f)).Append(" Td ").Append(PdfWriter.Text(line)).Append(" Tj ET\n");
                     if (text.Font.Underline) {
                        float y = (h - baseline) * 72f - size * 0.12f;
                        sb.Append(N(size * 0.06f)).Append(" w ").Append(Rgb(text.ForeColor)).Append(" RG ").Append(N(x * 72f)).Append(' ').Append(N(y))
                          .Append(" m ").Append(N((x + width) * 72f)).Append(' ').Append(N(y)).Append(" l S\n");
                     }
                  }
                  top += lineHeight;
               }
               continue;
            }
            var rule = item as LineItem;
            if (rule != null) {
               sb.Append(N(Math.Max(rule.Weight, 0.5f))).Append(" w ").Append(Rgb(rule.Color)).Append(" RG ")
                 .Append(N(rule.From.X * 72f)).Append(' ').Append(N((h - rule.From.Y) * 72f)).Append(" m ")
                 .Append(N(rule.To.X * 72f)).Append(' ').Append(N((h - rule.To.Y) * 72f)).Append(" l S\n");
            }
         }
         return sb.ToString();
      }

      private static string BaseFont(Font font) {
         string family = ((font.OriginalFontName ?? "") + " " + font.FontFamily.Name).ToLowerInvariant();
         bool bold = font.Bold, italic = font.Italic;
         if (family.Contains("courier") || family.Contains("mono") || family.Contains("console") || family.Contains("consolas")) {
            return "Courier" + (bold && italic ? "-BoldOblique" : bold ? "-Bold" : italic ? "-Oblique" : "");
         }
         if (family.Contains("times") || family.Contains("roman") || family.Contains("georgia") || (family.Contains("serif") && !family.Contains("sans"))) {
            return bold && italic ? "Times-BoldItalic" : bold ? "Times-Bold" : italic ? "Times-Italic" : "Times-Roman";
         }
         return "Helvetica" + (bold && italic ? "-BoldOblique" : bold ? "-Bold" : italic ? "-Oblique" : "");
      }

      private static string Rgb(Color c) {
         return N(c.R / 255f) + " " + N(c.G / 255f) + " " + N(c.B / 255f);
      }

      private static string N(float value) {
         return value.ToString("0.###", CultureInfo.InvariantCulture);
      }
   }

   /// <summary>Writes numbered objects, remembering their offsets, then the cross-reference table and trailer.</summary>
   internal sealed class PdfWriter {
      private readonly MemoryStream mStream = new MemoryStream();
      private readonly SortedDictionary<int, long> mOffsets = new SortedDictionary<int, long>();

      internal void Raw(string text) {
         byte[] bytes = text.Select(c => (byte)c).ToArray();   // all text here is 8-bit
         mStream.Write(bytes, 0, bytes.Length);
      }

      internal void Object(int number, string body) {
         mOffsets[number] = mStream.Position;
         Raw(number + " 0 obj\n" + body + "\nendobj\n");
      }

      internal void Finish(int size, int root, int info) {
         long xref = mStream.Position;
         var sb = new StringBuilder();
         sb.Append("xref\n0 ").Append(size).Append("\n0000000000 65535 f\r\n");
         for (int i = 1; i < size; i++) {
            long offset;
            mOffsets.TryGetValue(i, out offset);
            sb.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n\r\n");
         }
         sb.Append("trailer\n<< /Size ").Append(size).Append(" /Root ").Append(root).Append(" 0 R /Info ").Append(info).Append(" 0 R >>\n");
         sb.Append("startxref\n").Append(xref).Append("\n%%EOF\n");
         Raw(sb.ToString());
      }

      internal byte[] Bytes() { return mStream.ToArray(); }

      /// <summary>A PDF string literal in WinAnsi encoding, with escapes (only ASCII in the result).</summary>
      internal static string Text(string text) {
         var sb = new StringBuilder("(");
         foreach (char c in text) {
            int b = WinAnsi(c == '\t' ? ' ' : c);
            if (b == '(' || b == ')' || b == '\\') { sb.Append('\\').Append((char)b); }
            else if (b < 32 || b > 126) { sb.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0')); }
            else { sb.Append((char)b); }
         }
         return sb.Append(')').ToString();
      }

      private const string Specials = "€\u0081‚ƒ„…†‡ˆ‰Š‹Œ\u008dŽ\u008f\u0090‘’“”•–—˜™š›œ\u009džŸ";

      private static int WinAnsi(char c) {
         if (c < 128 || (c >= 0xA0 && c <= 0xFF)) { return c; }
         int i = Specials.IndexOf(c);
         return i >= 0 ? 0x80 + i : '?';
      }
   }
}

namespace DataDynamics.ActiveReports.Export.Xls {
   public enum FileFormat { Xls97Plus }

   public class XlsExport {
      private const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";

      /// <summary>
      /// Export never reads this property, so the output is the XML workbook whatever value it
      /// holds, whereas in ActiveReports this setting picks the binary Excel format that the export
      /// writes.
      /// </summary>
      public FileFormat FileFormat { get; set; } = FileFormat.Xls97Plus;

      public void Export(ARDocument document, string filePath) {
         var pages = Enumerable.Range(0, document.Pages.Count).Select(i => document.Pages[i]).ToList();
         var texts = pages.SelectMany(p => p.Items.OfType<TextItem>()).Where(t => t.Text.Trim().Length > 0).ToList();
         List<float> columns = Positions(texts.Select(t => t.Bounds.X), 0.05f);
         var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
         using (XmlWriter w = XmlWriter.Create(filePath, settings)) {
            w.WriteStartDocument();
            w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
            w.WriteStartElement("", "Workbook", Ss);
            w.WriteAttributeString("xmlns", "ss", null, Ss);
            w.WriteStartElement("", "Styles", Ss);
            w.WriteStartElement("", "Style", Ss);
            w.WriteAttributeString("ss", "ID", Ss, "b");
            w.WriteStartElement("", "Font", Ss);
            w.WriteAttributeString("ss", "Bold", Ss, "1");
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteStartElement("", "Worksheet", Ss);
            w.WriteAttributeString("ss", "Name", Ss, SheetName(document.Name));
            w.WriteStartElement("", "Table", Ss);
            for (int c = 0; c < columns.Count; c++) {
               float next = c + 1 < columns.Count ? columns[c + 1] : columns[c] + texts.Where(t => Column(columns, t) == c).Select(t => t.Bounds.Width).DefaultIfEmpty(1f).Max();
               w.WriteStartElement("", "Column", Ss);
               w.WriteAttributeString("ss", "Width", Ss, Math.Max(12f, (next - columns[c]) * 72f).ToString("0.#", CultureInfo.InvariantCulture));
               w.WriteEndElement();
            }
            foreach (Page page in pages) {
               var items = page.Items.OfType<TextItem>().Where(t => t.Text.Trim().Length > 0).ToList();
               foreach (float rowTop in Positions(items.Select(t => t.FirstLineTop), 0.04f)) {
                  var cells = items.Where(t => Math.Abs(t.FirstLineTop - rowTop) < 0.04f)
                                   .GroupBy(t => Column(columns, t)).OrderBy(g => g.Key).ToList();
                  w.WriteStartElement("", "Row", Ss);
                  foreach (IGrouping<int, TextItem> cell in cells) {
                     WriteCell(w, cell.Key + 1, string.Join(" ", cell.OrderBy(t => t.Bounds.X).Select(t => string.Join("\n", t.Lines))),
                               cell.Any(t => t.Font.Bold));
                  }
                  w.WriteEndElement();
               }
            }
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndDocument();
         }
      }

      private static void WriteCell(XmlWriter w, int index, string text, bool bold) {
         decimal number;
         string t = text.Trim();
         bool isNumber = t.Any(char.IsDigit) && !(t.Length > 1 && t[0] == '0' && char.IsDigit(t[1]))
                         && decimal.TryParse(t, NumberStyles.Number, CultureInfo.CurrentCulture, out number);
         w.WriteStartElement("", "Cell", Ss);
         w.WriteAttributeString("ss", "Index", Ss, index.ToString(CultureInfo.InvariantCulture));
         if (bold) { w.WriteAttributeString("ss", "StyleID", Ss, "b"); }
         w.WriteStartElement("", "Data", Ss);
         w.WriteAttributeString("ss", "Type", Ss, isNumber ? "Number" : "String");
         w.WriteString(isNumber ? decimal.Parse(t, NumberStyles.Number, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture) : text);
         w.WriteEndElement();
         w.WriteEndElement();
      }

      /// <summary>Distinct positions, those closer than the tolerance taken as one (sorted).</summary>
      private static List<float> Positions(IEnumerable<float> values, float tolerance) {
         var result = new List<float>();
         foreach (float v in values.OrderBy(x => x)) {
            if (result.Count == 0 || v - result[result.Count - 1] >= tolerance) { result.Add(v); }
         }
         return result;
      }

      private static int Column(List<float> columns, TextItem t) {
         int best = 0;
         for (int i = 0; i < columns.Count; i++) {
            if (columns[i] <= t.Bounds.X + 0.001f) { best = i; }
         }
         return best;
      }

      private static string SheetName(string name) {
         string clean = new string((name ?? "").Where(c => "[]:*?/\\".IndexOf(c) < 0).ToArray()).Trim();
         if (clean.Length == 0) { clean = "Hoja1"; }
         return clean.Length > 31 ? clean.Substring(0, 31) : clean;
      }
   }
}
