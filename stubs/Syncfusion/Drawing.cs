// A stand-in for the Syncfusion.Drawing API used by this program (001), written from the program's calls:
// brushes given as one colour, a vertical gradient of colours, or a two-colour pattern, painted with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Drawing {
   public enum GradientStyle {
      Vertical
   }

   /// <summary>A two-colour pattern. The program only casts numbers to it; here a value n is drawn as
   /// System.Drawing.Drawing2D.HatchStyle n (foreground over background); other values fill with the background.</summary>
   public enum PatternStyle {
   }

   public class BrushInfoColorArrayList {
      internal readonly Color[] Colors;
      public BrushInfoColorArrayList(Color[] colors) { Colors = (Color[])(colors ?? new Color[0]).Clone(); }
   }

   /// <summary>How a cell or panel background is filled.</summary>
   public sealed class BrushInfo {
      readonly Color[] colors;     // solid: [colour]; gradient: top to bottom; pattern: [fore, back]
      readonly bool gradient;
      readonly PatternStyle? pattern;

      public BrushInfo(Color color) { colors = new[] { color }; }
      public BrushInfo(GradientStyle style, BrushInfoColorArrayList colors) {
         this.colors = colors.Colors.Length > 0 ? colors.Colors : new[] { Color.Empty };
         gradient = this.colors.Length > 1;
      }
      public BrushInfo(PatternStyle style, Color foreColor, Color backColor) {
         colors = new[] { foreColor, backColor };
         pattern = style;
      }

      internal bool IsSolid => !gradient && pattern == null;
      /// <summary>The colour that stands for the brush where only one colour can be used.</summary>
      internal Color BackColor => pattern != null ? colors[1] : colors[0];

      internal void Fill(Graphics g, Rectangle r) {
         if (r.Width <= 0 || r.Height <= 0) return;
         if (gradient) {
            using (var b = new LinearGradientBrush(new Rectangle(r.X, r.Y, r.Width, r.Height + 1), colors[0], colors[colors.Length - 1], LinearGradientMode.Vertical)) {
               if (colors.Length > 2) {
                  var blend = new ColorBlend(colors.Length) { Colors = colors, Positions = new float[colors.Length] };
                  for (int i = 0; i < colors.Length; i++) blend.Positions[i] = (float)i / (colors.Length - 1);
                  b.InterpolationColors = blend;
               }
               g.FillRectangle(b, r);
            }
         } else if (pattern != null && Enum.IsDefined(typeof(HatchStyle), (int)pattern.Value)) {
            using (var b = new HatchBrush((HatchStyle)(int)pattern.Value, colors[0], colors[1])) g.FillRectangle(b, r);
         } else {
            using (var b = new SolidBrush(BackColor)) g.FillRectangle(b, r);
         }
      }
   }
}
