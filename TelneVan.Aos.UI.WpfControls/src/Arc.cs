/*
 * Draws an unfilled arc with the shape's Stroke and StrokeThickness, fitted inside the element and
 * running from StartAngle to EndAngle in degrees. A change to either angle invalidates the visual.
 * The geometry is rebuilt from the current RenderSize each time it is rendered or requested.
 */
namespace TelneVan.Aos.UI.WpfControls {
   using System;
   using System.Windows;
   using System.Windows.Media;
   using System.Windows.Shapes;

   /// <summary>
   /// Utilisé pour dessiner un arc permettant de representer 
   /// la progression d'une tâche.
   /// </summary>
   public class Arc : Shape {

      /// <summary>
      /// The defaults of 0 and 90 draw a quarter arc.
      /// </summary>
      public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle",
       typeof(double), typeof(Arc), new UIPropertyMetadata(0.0, UpdateArc));
      public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register("EndAngle",
         typeof(double), typeof(Arc), new UIPropertyMetadata(90.0, UpdateArc));

      #region Properties
      public double StartAngle {
         get { return (double)GetValue(StartAngleProperty); }
         set { SetValue(StartAngleProperty, value); }
      }

      public double EndAngle {
         get { return (double)GetValue(EndAngleProperty); }
         set { SetValue(EndAngleProperty, value); }
      }

      protected override Geometry DefiningGeometry {
         get {
            return GetArcGeometry();
         }
      }
      #endregion

      protected override void OnRender(DrawingContext drawingContext) {
         drawingContext.DrawGeometry(null, new Pen(Stroke, StrokeThickness), GetArcGeometry());
      }

      protected static void UpdateArc(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         Arc vArc = d as Arc;
         vArc.InvalidateVisual();
      }

      private Geometry GetArcGeometry() {
         // Taking the smaller angle as the start lets the counterclockwise sweep work whichever of the
         // two angles is larger.
         Point vStartPoint = PointAtAngle(Math.Min(StartAngle, EndAngle));
         Point vEndPoint = PointAtAngle(Math.Max(StartAngle, EndAngle));
         // Each radius is half the size less the stroke, floored at zero when the element is
         // smaller than its stroke.
         Size vSize = new Size(Math.Max(0, (RenderSize.Width - StrokeThickness) / 2), Math.Max(0, (RenderSize.Height - StrokeThickness) / 2));
         // Spans over 180 degrees need the large-arc flag; e.g. 0 to 270 spans 270, so ArcTo takes
         // the long way round.
         bool isLargeArc = Math.Abs(EndAngle - StartAngle) > 180;
         StreamGeometry vStream = new StreamGeometry();
         using (StreamGeometryContext ctx = vStream.Open()) {
            ctx.BeginFigure(vStartPoint, false, false);
            ctx.ArcTo(vEndPoint, vSize, 0, isLargeArc, SweepDirection.Counterclockwise, true, false);
         }
         // Shifting by half the stroke keeps the outer edge of the stroke inside the element.
         vStream.Transform = new TranslateTransform(StrokeThickness / 2, StrokeThickness / 2);
         return vStream;
      }

      private Point PointAtAngle(double angle) {
         double radians = angle * (Math.PI / 180);
         // Half the size less the stroke serves as both the centre offset and the radius; a width
         // of 100 with a stroke of 10 gives 45.
         double vxStart = (RenderSize.Width - StrokeThickness) / 2;
         double vyStart = (RenderSize.Height - StrokeThickness) / 2;
         double x = vxStart + vxStart * Math.Cos(radians);
         double y = vyStart - vyStart * Math.Sin(radians);
         return new Point(x, y);
      }
   }
}
