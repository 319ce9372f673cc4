/*
 * Label showing a last-modified stamp: the short date in the current culture, followed by " - "
 * and the user name when one is given.
 */
using System;
using System.Windows.Controls;

namespace TelneVan.Aos.UI.WpfControls {
  public class GSLabelLastModifiedWpf : Label {

    public GSLabelLastModifiedWpf() {

    }

    public void SetContent(string valUser, DateTime valLastModified) {
      this.Content = string.Empty;
      if (!string.IsNullOrEmpty(valUser)) {
        this.Content = string.Format("{0} - {1}", valLastModified.ToShortDateString(), valUser);
      } else {
        this.Content = valLastModified.ToShortDateString();
      }
    }
  }
}
