/*
 * Ribbon button that opens a help popup beside itself when clicked. The popup content is set
 * through the Child dependency property, whose change callback copies each new value into the
 * popup. PopupPlacement keeps its own field and passes changes on to the popup.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace TelneVan.Aos.Uil
{
   public class LibRibbonHelpButton : Microsoft.Windows.Controls.Ribbon.RibbonButton
   {
      public UIElement Child
      {
         get { return ( UIElement )GetValue(ChildProperty); }
         set { SetValue(ChildProperty, value); }
      }

      PlacementMode _PopupPlacement = PlacementMode.Left;
      Popup _HelpPopup;

      public LibRibbonHelpButton()
         : base()
      {
         this.SmallImageSource = new BitmapImage( new Uri( "/TelneVan.Aos.UI.WpfRD;component/Images/MessageQuestion.png", UriKind.Relative ) );
         // The popup is anchored to this button, and StaysOpen is false, so a click elsewhere
         // closes it again.
         _HelpPopup = new Popup()
         {
            PlacementTarget = this,
            Placement = PopupPlacement,
            VerticalOffset = 23,
            HorizontalOffset = 10,
            StaysOpen = false
         };
      }

      protected override void OnClick()
      {
         base.OnClick();
         // Opens the popup after the base click logic has run.
         _HelpPopup.IsOpen = true;
      }

      private static void ChildPropertyChangedCallback( DependencyObject o, DependencyPropertyChangedEventArgs e )
      {
         LibRibbonHelpButton ctrl = o as LibRibbonHelpButton;
         if( ctrl != null )
         {
            // A null value empties the popup; any other value must be a UIElement.
            ctrl._HelpPopup.Child = e.NewValue == null ? null : ( UIElement )e.NewValue;
         }
      }

      public PlacementMode PopupPlacement
      {
         get
         {
            return _PopupPlacement;
         }
         set
         {
            _PopupPlacement = value;
            // Guard for a popup that is not yet created; once it exists, each change is applied to
            // it at once.
            if( _HelpPopup != null )
               _HelpPopup.Placement = this.PopupPlacement;
         }
      }

      public static readonly DependencyProperty ChildProperty =
        DependencyProperty.Register( "Child", typeof( UIElement ), typeof( LibRibbonHelpButton ), new UIPropertyMetadata( ChildPropertyChangedCallback ) );
   }
}
