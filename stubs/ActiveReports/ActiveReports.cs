// Stand-in for the ActiveReports 3 API used by this program (part 001): the report object model of namespace
// DataDynamics.ActiveReports, written only from the program's own calls (Base/LibAR*, Base/LibRpx*, LibLibraryRpt,
// Reportes/*). Run, the banded layout and the report scripts are in Engine.cs.
//
// Units are inches throughout (as the program's designer code uses them).
//
// LoadLayout(path) reads a plain XML layout file (.rpx) of this form (the root element's name is free):
//   <Report PrintWidth="7.5" ScriptLanguage="C#">                      attributes = ActiveReport3 properties
//     <PageSettings Orientation="Portrait" PaperKind="Letter" Margins.Left="0.5" Margins.Top="0.5"/>
//     <StyleSheet><Style Name="Normal">font-family: Arial; font-size: 10pt</Style></StyleSheet>
//     <Script><![CDATA[ public void Detail_Format() { ... } ]]></Script>
//     <Sections>                                                         (or the sections straight under the root)
//       <Section Type="PageHeader" Name="PageHeader" Height="0.5">       Type: ReportHeader, PageHeader, GroupHeader,
//         <Label Name="lblTitle" Left="0" Top="0" Width="7.5" Height="0.25" Text="..." Style="font-weight: bold"/>
//         <TextBox Name="txtAmount" DataField="Amount" OutputFormat="#,##0.00" Left="1" Top="0" Width="1" Height="0.2"/>
//         <Line Name="line1" X1="0" Y1="0.45" X2="7.5" Y2="0.45" LineWeight="1"/>
//         <SubReport Name="sub1" Layout="other.rpx" Left="0" Top="0.3" Width="7.5" Height="0.2"/>
//       </Section>                                                       Detail, GroupFooter, PageFooter, ReportFooter
//     </Sections>
//   </Report>
// Controls may also be written <Control Type="Label" .../>. Every other attribute is set on the public property of
// that name (dotted paths such as Border.BottomStyle or Margins.Left reach nested objects); lengths are inches, or
// carry a unit suffix: "1440tw", "2.5cm", "25mm", "72pt", "1in". A Label/TextBox without a Text attribute takes the
// element's inner text. SubReport Layout is a path relative to the layout file.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using DDCssLib;
using ARDocument = DataDynamics.ActiveReports.Document.Document;
using PageOrientation = DataDynamics.ActiveReports.Document.PageOrientation;

namespace DataDynamics.ActiveReports {
   public enum BorderLineStyle { None, Solid }
   public enum TextAlignment { Left, Center, Right }
   public enum VerticalTextAlignment { Top, Middle }
   /// <summary>D* functions take each distinct value of DistinctField once.</summary>
   public enum SummaryFunc { Sum, Avg, Count, Min, Max, Var, VarP, DSum, DAvg, DCount, DMin, DMax, DVar, DVarP }
   public enum SummaryRunning { None, Group, All }
   /// <summary>PageCount: the page number with SummaryRunning.All, otherwise the total number of pages.</summary>
   public enum SummaryType { None, GrandTotal, SubTotal, PageTotal, PageCount }
   public enum RepeatStyle { None, OnPage }
   /// <summary>Kept on the section; the layout does not act on it.</summary>
   public enum GroupKeepTogether { None, FirstDetail, All }
   public enum NewPage { None, Before, After }

   /// <summary>A report: sections of controls, page settings, data source, script; Run lays it out into Document.</summary>
   public class ActiveReport3 : Component, ISupportInitialize {
      private readonly SectionCollection mSections = new SectionCollection();
      private readonly ReportPageSettings mPageSettings = new ReportPageSettings();
      private readonly ARDocument mDocument = new ARDocument();
      private readonly StyleSheet mStyleSheet = new StyleSheet();
      private string mScript = "";
      internal bool Cancelled;

      public SectionCollection Sections { get { return mSections; } }
      /// <summary>C# class-body text; compiled at Run (see Engine.cs) with the field <c>rpt</c> = this report.</summary>
      public string Script { get { return mScript; } set { mScript = value ?? ""; } }
      public string ScriptLanguage { get; set; } = "C#";
      public object DataSource { get; set; }
      public ReportPageSettings PageSettings { get { return mPageSettings; } }
      public float PrintWidth { get; set; } = 6.5f;
      public ARDocument Document { get { return mDocument; } }
      public bool MasterReport { get; set; }
      public StyleSheet StyleSheet { get { return mStyleSheet; } }

      public void AddCode(string code) {
         Script = Script.Length == 0 ? (code ?? "") : Script + "\n" + code;
      }

      public void LoadLayout(string rpxPath) {
         RpxReader.Load(this, rpxPath);
      }

      /// <summary>Lays the report out into Document (the same Document object each time; its pages are replaced).</summary>
      public void Run(bool syncDocument) {
         new ReportEngine(this, false).Run();
      }

      /// <summary>Stops the run in progress; the document is left without pages.</summary>
      public void Cancel() {
         Cancelled = true;
      }

      void ISupportInitialize.BeginInit() { }
      void ISupportInitialize.EndInit() { }
   }

   public class ReportPageSettings {
      public PageOrientation Orientation { get; set; } = PageOrientation.Portrait;
      public PageMargins Margins { get; } = new PageMargins();
      public bool DefaultPaperSize { get; set; } = true;
      public PaperKind PaperKind { get; set; } = PaperKind.Letter;
      public float PaperWidth { get; set; } = 8.5f;
      public float PaperHeight { get; set; } = 11f;

      internal void Reset() {
         Orientation = PageOrientation.Portrait;
         DefaultPaperSize = true;
         PaperKind = PaperKind.Letter;
         PaperWidth = 8.5f;
         PaperHeight = 11f;
         Margins.Top = Margins.Bottom = Margins.Left = Margins.Right = 1f;
      }
   }

   public class PageMargins {
      public float Top { get; set; } = 1f;
      public float Bottom { get; set; } = 1f;
      public float Left { get; set; } = 1f;
      public float Right { get; set; } = 1f;
   }

   public class SectionCollection {
      private readonly List<Section> mList = new List<Section>();
      public int Count { get { return mList.Count; } }
      public Section this[int index] { get { return mList[index]; } }
      public Section this[string name] { get { return mList.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); } }
      public void Add(Section section) { mList.Add(section); }
      internal List<Section> Items { get { return mList; } }
   }

   public abstract class Section {
      protected Section() { Controls = new ControlCollection(); }
      public string Name { get; set; } = "";
      public ControlCollection Controls { get; }
      public bool Visible { get; set; } = true;
      public float Height { get; set; }
   }

   public class Detail : Section {
      /// <summary>Kept; the detail is laid out in one column.</summary>
      public float ColumnSpacing { get; set; }
   }
   public class PageHeader : Section { }
   public class PageFooter : Section { }
   public class ReportHeader : Section { }
   public class ReportFooter : Section { }

   public class GroupHeader : Section {
      /// <summary>Field whose change of value starts a new group; empty: one group around all records.</summary>
      public string DataField { get; set; } = "";
      public GroupKeepTogether GroupKeepTogether { get; set; }
      public RepeatStyle RepeatStyle { get; set; }
      /// <summary>Sections are never split unless taller than a page, so this always holds.</summary>
      public bool KeepTogether { get; set; }
      public NewPage NewPage { get; set; }
   }

   public class GroupFooter : Section {
      public bool KeepTogether { get; set; }
   }

   public class ControlCollection {
      private readonly List<ARControl> mList = new List<ARControl>();
      public int Count { get { return mList.Count; } }
      public ARControl this[int index] { get { return mList[index]; } }
      public ARControl this[string name] { get { return mList.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); } }
      public void Add(ARControl control) { mList.Add(control); }
      public void AddRange(ARControl[] controls) { mList.AddRange(controls); }
      internal List<ARControl> Items { get { return mList; } }
   }

   public abstract class ARControl : ISupportInitialize {
      public string Name { get; set; } = "";
      public bool Visible { get; set; } = true;
      public float Left { get; set; }
      public float Top { get; set; }
      public float Width { get; set; }
      public float Height { get; set; }
      public PointF Location { get { return new PointF(Left, Top); } set { Left = value.X; Top = value.Y; } }
      public SizeF Size { get { return new SizeF(Width, Height); } set { Width = value.Width; Height = value.Height; } }
      void ISupportInitialize.BeginInit() { }
      void ISupportInitialize.EndInit() { }
   }

   public class Border {
      public Color TopColor { get; set; } = Color.Black;
      public Color BottomColor { get; set; } = Color.Black;
      public Color LeftColor { get; set; } = Color.Black;
      public Color RightColor { get; set; } = Color.Black;
      public BorderLineStyle TopStyle { get; set; }
      public BorderLineStyle BottomStyle { get; set; }
      public BorderLineStyle LeftStyle { get; set; }
      public BorderLineStyle RightStyle { get; set; }
   }

   /// <summary>Fixed text. Style takes CSS text (font-*, text-align, vertical-align, color, background-color).</summary>
   public class Label : ARControl {
      private string mText = "", mStyle = "";
      private Font mFont;
      private Dictionary<string, string> mCssFont = new Dictionary<string, string>();

      public string Text { get { return mText; } set { mText = value ?? ""; } }
      public TextAlignment Alignment { get; set; }
      public VerticalTextAlignment VerticalAlignment { get; set; }
      public Color ForeColor { get; set; } = Color.Black;
      /// <summary>Set by the program's report scripts (LibLibraryRpt); Transparent = no fill.</summary>
      public Color BackColor { get; set; } = Color.Transparent;
      public Border Border { get; } = new Border();
      public string HyperLink { get; set; }

      public Font Font {
         get { return mFont ?? Css.ComposeFont(Css.DefaultFont, mCssFont); }
         set { mFont = value; mCssFont = new Dictionary<string, string>(); }
      }

      public string Style {
         get { return mStyle; }
         set {
            mStyle = value ?? "";
            Dictionary<string, string> css = Css.Parse(mStyle);
            string v;
            if (css.TryGetValue("text-align", out v)) {
               Alignment = v == "center" ? TextAlignment.Center : v == "right" ? TextAlignment.Right : TextAlignment.Left;
            }
            if (css.TryGetValue("vertical-align", out v)) {
               VerticalAlignment = v == "top" ? VerticalTextAlignment.Top : VerticalTextAlignment.Middle;
            }
            if (css.TryGetValue("color", out v)) { ForeColor = Css.ToColor(v, ForeColor); }
            if (css.TryGetValue("background-color", out v)) { BackColor = Css.ToColor(v, BackColor); }
            foreach (KeyValuePair<string, string> p in css) {
               if (p.Key.StartsWith("font-", StringComparison.Ordinal) || p.Key == "text-decoration") { mCssFont[p.Key] = p.Value; }
            }
            if (mFont != null) { mFont = Css.ComposeFont(mFont, css); }
         }
      }

      /// <summary>The font used at run time: an explicit Font, else the sheet's Normal font with this Style on top.</summary>
      internal Font EffectiveFont(Font normalFont) {
         return mFont ?? Css.ComposeFont(normalFont, mCssFont);
      }
   }

   /// <summary>A text box: Text, or the value of DataField, or a summary, formatted with OutputFormat; grows to fit.</summary>
   public class TextBox : Label {
      public string DataField { get; set; }
      public string OutputFormat { get; set; }
      public string DistinctField { get; set; }
      public SummaryFunc SummaryFunc { get; set; }
      public string SummaryGroup { get; set; }
      public SummaryRunning SummaryRunning { get; set; }
      public SummaryType SummaryType { get; set; }
   }

   public class Line : ARControl {
      private float mX1, mX2, mY1, mY2;
      internal bool EndsSet;
      public Border Border { get; } = new Border();
      /// <summary>Width in points.</summary>
      public float LineWeight { get; set; } = 1f;
      public float X1 { get { return mX1; } set { mX1 = value; EndsSet = true; } }
      public float X2 { get { return mX2; } set { mX2 = value; EndsSet = true; } }
      public float Y1 { get { return mY1; } set { mY1 = value; EndsSet = true; } }
      public float Y2 { get { return mY2; } set { mY2 = value; EndsSet = true; } }
   }

   /// <summary>Runs Report (over its own DataSource) inside the parent section each time the section prints.</summary>
   public class SubReport : ARControl {
      public ActiveReport3 Report { get; set; }
   }

   /// <summary>Small CSS reader for the Style texts and style-sheet rules.</summary>
   internal static class Css {
      internal static readonly Font DefaultFont = new Font("Arial", 10f);

      internal static Dictionary<string, string> Parse(string css) {
         var result = new Dictionary<string, string>(StringComparer.Ordinal);
         foreach (string part in (css ?? "").Split(';')) {
            int colon = part.IndexOf(':');
            if (colon <= 0) { continue; }
            string key = part.Substring(0, colon).Trim().ToLowerInvariant();
            string value = part.Substring(colon + 1).Trim();
            if (value.Length == 0 || value.Equals("inherit", StringComparison.OrdinalIgnoreCase)) { continue; }
            result[key] = key == "font-family" ? value.Trim('"', '\'') : value.ToLowerInvariant();
         }
         return result;
      }

      internal static Font ComposeFont(Font baseFont, Dictionary<string, string> css) {
         string family = baseFont.Name, v;
         float size = baseFont.SizeInPoints;
         FontStyle style = baseFont.Style;
         bool changed = false;
         if (css.TryGetValue("font-family", out v)) { family = v.Split(',')[0].Trim().Trim('"', '\''); changed = true; }
         if (css.TryGetValue("font-size", out v)) {
            float s;
            string num = v.EndsWith("pt", StringComparison.Ordinal) ? v.Substring(0, v.Length - 2) : v;
            if (float.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out s) && s > 0) { size = s; changed = true; }
         }
         if (css.TryGetValue("font-weight", out v)) { style = Flag(style, FontStyle.Bold, v == "bold" || v == "bolder" || v == "700" || v == "800" || v == "900"); changed = true; }
         if (css.TryGetValue("font-style", out v)) { style = Flag(style, FontStyle.Italic, v == "italic" || v == "oblique"); changed = true; }
         if (css.TryGetValue("text-decoration", out v)) {
            style = Flag(style, FontStyle.Underline, v.Contains("underline"));
            style = Flag(style, FontStyle.Strikeout, v.Contains("line-through"));
            changed = true;
         }
         return changed ? new Font(family, size, style, GraphicsUnit.Point) : baseFont;
      }

      private static FontStyle Flag(FontStyle style, FontStyle flag, bool on) {
         return on ? style | flag : style & ~flag;
      }

      internal static Color ToColor(string value, Color fallback) {
         try {
            return ColorTranslator.FromHtml(value.Trim());
         } catch (Exception) {
            return fallback;
         }
      }
   }

   /// <summary>Reads the XML layout format described at the top of this file.</summary>
   internal static class RpxReader {
      internal static void Load(ActiveReport3 rpt, string path) {
         var xml = new XmlDocument();
         xml.Load(path);
         XmlElement root = xml.DocumentElement;
         rpt.Sections.Items.Clear();
         rpt.Script = "";
         rpt.StyleSheet.Rules.Clear();
         rpt.PageSettings.Reset();
         SetAttributes(rpt, root, "");
         foreach (XmlElement child in Elements(root)) {
            switch (child.LocalName.ToLowerInvariant()) {
               case "pagesettings": SetAttributes(rpt.PageSettings, child, ""); break;
               case "script": rpt.Script = child.InnerText; break;
               case "stylesheet":
                  foreach (XmlElement rule in Elements(child)) {
                     rpt.StyleSheet.Add(new StyleSheetRule(rule.InnerText, rule.GetAttribute("Name"), rule.GetAttribute("Parent")));
                  }
                  break;
               case "sections":
                  foreach (XmlElement s in Elements(child)) { rpt.Sections.Add(ReadSection(s, path)); }
                  break;
               case "section": rpt.Sections.Add(ReadSection(child, path)); break;
            }
         }
      }

      private static IEnumerable<XmlElement> Elements(XmlElement parent) {
         foreach (XmlNode n in parent.ChildNodes) {
            if (n is XmlElement) { yield return (XmlElement)n; }
         }
      }

      private static Section ReadSection(XmlElement e, string layoutPath) {
         string type = e.GetAttribute("Type");
         if (type.Length == 0) { type = e.LocalName; }
         Section section;
         switch (type.ToLowerInvariant()) {
            case "reportheader": section = new ReportHeader(); break;
            case "reportfooter": section = new ReportFooter(); break;
            case "pageheader": section = new PageHeader(); break;
            case "pagefooter": section = new PageFooter(); break;
            case "groupheader": section = new GroupHeader(); break;
            case "groupfooter": section = new GroupFooter(); break;
            case "detail": section = new Detail(); break;
            default: throw new InvalidDataException("Layout " + layoutPath + ": unknown section type '" + type + "'.");
         }
         section.Name = type;
         SetAttributes(section, e, "Type");
         foreach (XmlElement c in Elements(e)) {
            string ctype = c.LocalName.Equals("Control", StringComparison.OrdinalIgnoreCase) ? c.GetAttribute("Type") : c.LocalName;
            ARControl control;
            switch (ctype.ToLowerInvariant()) {
               case "label": control = new Label(); break;
               case "textbox": case "field": control = new TextBox(); break;
               case "line": control = new Line(); break;
               case "subreport": control = new SubReport(); break;
               default: throw new InvalidDataException("Layout " + layoutPath + ": unknown control type '" + ctype + "'.");
            }
            SetAttributes(control, c, "Type");
            if (control is Label && !c.HasAttribute("Text") && c.InnerText.Length > 0) { ((Label)control).Text = c.InnerText; }
            string sub = c.GetAttribute("Layout");
            if (control is SubReport && sub.Length > 0) {
               var subRpt = new ActiveReport3();
               subRpt.LoadLayout(Path.IsPathRooted(sub) ? sub : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(layoutPath)), sub));
               ((SubReport)control).Report = subRpt;
            }
            section.Controls.Add(control);
         }
         return section;
      }

      private static void SetAttributes(object target, XmlElement e, string skip) {
         foreach (XmlAttribute a in e.Attributes) {
            if (a.Name == skip || a.Name == "Layout" || a.Name.StartsWith("xmlns", StringComparison.Ordinal)) { continue; }
            SetPath(target, a.Name, a.Value);
         }
      }

      private static void SetPath(object target, string path, string value) {
         string[] parts = path.Split('.');
         for (int i = 0; i < parts.Length; i++) {
            PropertyInfo p = target.GetType().GetProperty(parts[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (p == null) { return; }   // attributes without a property here are ignored
            if (i < parts.Length - 1) {
               target = p.GetValue(target, null);
               if (target == null) { return; }
               continue;
            }
            if (!p.CanWrite) { return; }
            object converted = Convert(p.PropertyType, value);
            if (converted != null || !p.PropertyType.IsValueType) { p.SetValue(target, converted, null); }
         }
      }

      private static object Convert(Type type, string value) {
         if (type == typeof(string)) { return value; }
         if (type == typeof(float)) { return ParseLength(value); }
         if (type == typeof(bool)) { return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase); }
         if (type.IsEnum) {
            int n;
            return int.TryParse(value, out n) ? Enum.ToObject(type, n) : Enum.Parse(type, value, true);
         }
         TypeConverter converter = TypeDescriptor.GetConverter(type);
         return converter.CanConvertFrom(typeof(string)) ? converter.ConvertFromInvariantString(value) : null;
      }

      internal static float ParseLength(string text) {
         string t = text.Trim().ToLowerInvariant();
         float factor = 1f;
         string[] units = { "tw", "cm", "mm", "pt", "in" };
         float[] perInch = { 1440f, 2.54f, 25.4f, 72f, 1f };
         for (int i = 0; i < units.Length; i++) {
            if (t.EndsWith(units[i], StringComparison.Ordinal)) {
               factor = 1f / perInch[i];
               t = t.Substring(0, t.Length - 2).Trim();
               break;
            }
         }
         return float.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture) * factor;
      }
   }
}
