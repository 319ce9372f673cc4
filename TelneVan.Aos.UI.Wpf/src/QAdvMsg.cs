/*
 * Adapts the ILibMsg interface to the LibNotifier dialogs. The owner argument is used only when it
 * is a WPF Window; anything else gives an unowned dialog.
 */
using System;
using TelneVan.Aos.Base;
using System.Windows;

namespace TelneVan.Aos.UI.Wpf {
    public class QAdvMsg : ILibMsg {

        #region ILibMsg Members

        /// <summary>
        /// Each member casts the owner the same way, then forwards the call to one LibNotifier
        /// method.
        /// </summary>
        void ILibMsg.SendError(object owner, String valContent, String valTitle) {
            Window refOwner = null;
            if (owner is Window) { refOwner = ((Window)owner); }
            LibNotifier.Error(refOwner, valContent, valTitle);
        }

        void ILibMsg.SendException(Exception ex) { }

        void ILibMsg.SendInfo(object owner, string valContent, string valTitle) {
            Window refOwner = null;
            if (owner is Window) { refOwner = ((Window)owner); }
            LibNotifier.Information(refOwner, valContent, valTitle);
        }

        bool ILibMsg.SendOkCancel(object owner, string valContent, string valTitle) {
            Window refOwner = null;
            if (owner is Window) { refOwner = ((Window)owner); }
            return LibNotifier.OkCancelMsg(refOwner, valContent, valTitle);
        }

        /// <summary>
        /// Warnings map to LibNotifier.Alert, which shows the red-header "Alerta" dialog.
        /// </summary>
        void ILibMsg.SendWarning(object owner, string valContent, string valTitle) {
            Window refOwner = null;
            if (owner is Window) { refOwner = ((Window)owner); }
            LibNotifier.Alert(refOwner, valContent, valTitle);
        }

        /// <summary>
        /// Yes/no maps to Confirm and ok/cancel to OkCancelMsg, so false also covers closing the
        /// dialog without an answer.
        /// </summary>
        bool ILibMsg.SendYesNo(object owner, string valContent, string valTitle) {
            Window refOwner = null;
            if (owner is Window) { refOwner = ((Window)owner); }
            return LibNotifier.Confirm(refOwner, valContent, valTitle);
        }

        #endregion

    }
}
