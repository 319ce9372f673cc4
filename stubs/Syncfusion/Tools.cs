// A stand-in for the Syncfusion.Windows.Forms.Tools API used by this program (001), written from the program's calls:
// a panel painted with a BrushInfo and a 3D or single border, and the text box the grids edit currency cells with.
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools {
   /// <summary>A Panel whose background is a BrushInfo (gradient, pattern or colour) and whose border is drawn here:
   /// Fixed3D with Border3DStyle, FixedSingle with BorderColor and BorderSingle, or none.</summary>
   public class GradientPanel : Panel {
      BrushInfo background = new BrushInfo(SystemColors.Control);
      BorderStyle borderStyle = BorderStyle.Fixed3D;
      Border3DStyle border3DStyle = Border3DStyle.Sunken;
      Color borderColor = Color.Black;
      ButtonBorderStyle borderSingle = ButtonBorderStyle.Solid;

      public GradientPanel() {
         SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
         base.BorderStyle = BorderStyle.None;
      }

      public BrushInfo BackgroundColor { get => background; set { background = value ?? new BrushInfo(SystemColors.Control); Invalidate(); } }
      public new BorderStyle BorderStyle { get => borderStyle; set { borderStyle = value; Invalidate(); } }
      public Border3DStyle Border3DStyle { get => border3DStyle; set { border3DStyle = value; Invalidate(); } }
      public Color BorderColor { get => borderColor; set { borderColor = value; Invalidate(); } }
      public ButtonBorderStyle BorderSingle { get => borderSingle; set { borderSingle = value; Invalidate(); } }

      protected override void OnPaintBackground(PaintEventArgs e) {
         background.Fill(e.Graphics, ClientRectangle);
      }

      protected override void OnPaint(PaintEventArgs e) {
         base.OnPaint(e);
         if (borderStyle == BorderStyle.Fixed3D) ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, border3DStyle);
         else if (borderStyle == BorderStyle.FixedSingle) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, borderColor, borderSingle);
      }
   }

   /// <summary>The text box a grid shows while a Currency cell is edited. It takes digits up to the cell's number of
   /// digits, one decimal separator, and '-' (which switches the sign).</summary>
   public class CurrencyTextBox : DataGridViewTextBoxEditingControl {
      internal NumberFormatInfo NumberFormat = CultureInfo.CurrentCulture.NumberFormat;
      internal int MaxDigits = 13;

      protected override void OnKeyPress(KeyPressEventArgs e) {
         base.OnKeyPress(e);
         if (e.Handled || char.IsControl(e.KeyChar)) return;
         string text = Text, sign = NumberFormat.NegativeSign, dec = NumberFormat.CurrencyDecimalSeparator;
         if (e.KeyChar.ToString() == sign || e.KeyChar == '-') {
            int caret = SelectionStart;
            if (text.StartsWith(sign)) { Text = text.Substring(sign.Length); SelectionStart = System.Math.Max(0, caret - sign.Length); }
            else { Text = sign + text; SelectionStart = caret + sign.Length; }
            e.Handled = true;
         } else if (char.IsDigit(e.KeyChar)) {
            int digits = 0;
            foreach (char ch in text.Remove(SelectionStart, SelectionLength)) if (char.IsDigit(ch)) digits++;
            e.Handled = MaxDigits > 0 && digits >= MaxDigits;
         } else if (e.KeyChar.ToString() == dec || e.KeyChar == '.' || e.KeyChar == ',') {
            e.Handled = true;   // the separator is typed with either key; only one, and only when decimals are allowed
            if (NumberFormat.CurrencyDecimalDigits > 0 && !text.Remove(SelectionStart, SelectionLength).Contains(dec)) {
               SelectedText = dec;
            }
         } else {
            e.Handled = true;
         }
      }
   }
}
