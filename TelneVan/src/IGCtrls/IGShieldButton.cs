/*
 * Provides a button that shows the Windows elevation shield icon by sending BCM_SETSHIELD to its
 * native window. ShowShield sends the message each time it is set, and the constructor turns the
 * shield on. Setting FlatStyle.System comes first because the icon is drawn only on system-styled
 * buttons. Reading Handle creates the window if it does not exist yet.
 */
using System;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices;

namespace TelneVan.IGCtrls
{
   public class IGShieldButton : Button
   {
      // https://msdn.microsoft.com/en-us/library/bb761837.aspx
      private const uint BCM_SETSHIELD = 0x160C;
      public IGShieldButton()
      {
         this.FlatStyle = FlatStyle.System;

         this.ShowShield = true;
      }
      bool m_showShield = false;
      public bool ShowShield
      {
         get { return m_showShield; }
         set
         {
            m_showShield = value;
            SendMessage(new HandleRef(this, this.Handle), BCM_SETSHIELD, IntPtr.Zero, new IntPtr(m_showShield ? 1 : 0));
         }
      }
      [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
      private static extern IntPtr SendMessage(HandleRef hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
   }
}
