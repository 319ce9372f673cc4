/*
 * Builds the notification window in code: a header row with an optional icon and the send time,
 * then the wrapped message. The window is placed once its size is known and shown without taking
 * focus. A DispatcherTimer or a left click closes it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TelneVan.Aos.UI.WpfBN {
    /// <summary>
    /// Shows a notification as a small topmost window in the lower right corner of the work area;
    /// it closes itself after a while or when clicked.
    /// </summary>
    public class LibBalloonNotification {
        private static readonly TimeSpan VisibleTime = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Must run on a thread with a WPF dispatcher, because both the Window and the
        /// DispatcherTimer belong to the calling thread.
        /// </summary>
        public void ShowView(string valMessage, DateTime valSentDateAndTime, Stream valIcon) {
            StackPanel vHeader = new StackPanel() { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 6) };
            if (valIcon != null) {
                // The caller keeps ownership of the icon stream, which is not closed here.
                vHeader.Children.Add(new Image() { Source = BitmapFrame.Create(valIcon), Width = 32, Height = 32, Margin = new Thickness(0, 0, 8, 0) });
            }
            // hh and tt give a 12-hour clock with an AM/PM designator taken from the current
            // culture.
            vHeader.Children.Add(new TextBlock() { Text = valSentDateAndTime.ToString("dd/MM/yyyy hh:mm tt"), VerticalAlignment = VerticalAlignment.Center });
            StackPanel vContent = new StackPanel() { Margin = new Thickness(10) };
            vContent.Children.Add(vHeader);
            vContent.Children.Add(new TextBlock() { Text = valMessage, TextWrapping = TextWrapping.Wrap });
            Window vWindow = new Window() {
                Content = vContent,
                Width = 320,
                SizeToContent = SizeToContent.Height,
                WindowStyle = WindowStyle.ToolWindow,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true
            };
            vWindow.MouseLeftButtonUp += (s, e) => vWindow.Close();
            vWindow.Loaded += (s, e) => {
                // This happens in Loaded because ActualWidth and ActualHeight are known only after
                // layout, and SizeToContent sets the height from the message length. The window is
                // placed 10 pixels from the work area's right and bottom edges.
                vWindow.Left = SystemParameters.WorkArea.Right - vWindow.ActualWidth - 10;
                vWindow.Top = SystemParameters.WorkArea.Bottom - vWindow.ActualHeight - 10;
            };
            DispatcherTimer vTimer = new DispatcherTimer() { Interval = VisibleTime };
            vTimer.Tick += (s, e) => {
                vTimer.Stop();
                vWindow.Close();
            };
            vWindow.Show();
            vTimer.Start();
        }
    }
}
