/*
 * Supplies a base data-entry form for derived forms to extend: it lays out save and exit buttons
 * and a last-modified box, registers itself with LibApp on Load and removes itself on Dispose.
 * Escape and F6, routed through CheckForSpecialKeys, reach the same virtual handlers as the
 * buttons. Key-press and validating handlers are offered for derived forms to attach to their
 * inputs, and the validating ones skip their checks when mAction is Consultar or Eliminar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TelneVan.Base;
using System.Reflection;
using TelneVan.IGCtrls;

namespace TelneVan.Navigator {
   public class LibFrmBaseForm : System.Windows.Forms.Form {
      /// <summary>
      /// Current action of the form; the Validate*Field handlers skip their checks when it is
      /// Consultar or Eliminar.
      /// </summary>
      protected DefGen.eAccionSR mAction;
      private const int WM_CLOSE = 0x10;
      /// <summary>
      /// Set when WM_CLOSE is seen and cleared again when the close is cancelled; read through
      /// FormIsClosing.
      /// </summary>
      private bool mFormIsClosing = false;
      protected System.Windows.Forms.ToolTip ttpInfo;
      protected System.Windows.Forms.Button btnStore;
      protected System.Windows.Forms.Button btnExit;
      protected System.Windows.Forms.TextBox txtLastModified;
      protected System.Windows.Forms.Label lblLastModified;
      private System.ComponentModel.IContainer components;

      public LibFrmBaseForm() {
         InitializeComponent();
         this.Load += new System.EventHandler(this.LibFrmBaseForm_Load);
      }

      /// <summary>
      /// Every call removes the form from LibApp's collection after base disposal, matching the
      /// registration done in LibFrmBaseForm_Load.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing) {
            if (components != null) {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
         LibApp.RemoveFormFromCollection(this);
      }

      /// <summary>
      /// Wires the Click events of btnStore and btnExit to virtual handlers, so a derived override
      /// runs when the button is pressed.
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         this.btnStore = new System.Windows.Forms.Button();
         this.btnExit = new System.Windows.Forms.Button();
         this.txtLastModified = new System.Windows.Forms.TextBox();
         this.lblLastModified = new System.Windows.Forms.Label();
         this.ttpInfo = new System.Windows.Forms.ToolTip(this.components);
         this.SuspendLayout();
         // 
         // btnStore
         // 
         this.btnStore.Location = new System.Drawing.Point(256, 256);
         this.btnStore.Name = "btnStore";
         this.btnStore.Size = new System.Drawing.Size(88, 24);
         this.btnStore.TabIndex = 0;
         this.btnStore.Text = "Grabar";
         this.btnStore.Click += new System.EventHandler(this.btnStore_Click);
         // 
         // btnExit
         // 
         this.btnExit.Location = new System.Drawing.Point(592, 256);
         this.btnExit.Name = "btnExit";
         this.btnExit.Size = new System.Drawing.Size(88, 24);
         this.btnExit.TabIndex = 1;
         this.btnExit.Text = "Salir";
         // Salir leaves without validating the field it takes the focus from (see btnExit_Click).
         this.btnExit.CausesValidation = false;
         this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
         // 
         // txtLastModified
         // 
         this.txtLastModified.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.txtLastModified.Font = new System.Drawing.Font("Arial", 7F);
         this.txtLastModified.ForeColor = System.Drawing.Color.Black;
         this.txtLastModified.Location = new System.Drawing.Point(16, 264);
         this.txtLastModified.Name = "txtLastModified";
         this.txtLastModified.Size = new System.Drawing.Size(112, 18);
         this.txtLastModified.TabIndex = 79;
         this.txtLastModified.TabStop = false;
         this.txtLastModified.Text = "txtLastModified";
         // 
         // lblLastModified
         // 
         this.lblLastModified.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
         this.lblLastModified.ForeColor = System.Drawing.Color.Navy;
         this.lblLastModified.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.lblLastModified.Location = new System.Drawing.Point(16, 248);
         this.lblLastModified.Name = "lblLastModified";
         this.lblLastModified.Size = new System.Drawing.Size(112, 16);
         this.lblLastModified.TabIndex = 78;
         this.lblLastModified.Text = "Ultima Mod. - Operador";
         // 
         // LibFrmBaseForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.BackColor = System.Drawing.Color.WhiteSmoke;
         this.ClientSize = new System.Drawing.Size(696, 294);
         this.Controls.Add(this.txtLastModified);
         this.Controls.Add(this.lblLastModified);
         this.Controls.Add(this.btnExit);
         this.Controls.Add(this.btnStore);
         this.MaximizeBox = false;
         this.Name = "LibFrmBaseForm";
         this.Text = "LibFrmFormBase";
         this.ResumeLayout(false);

      }

      /// <summary>
      /// The base stores nothing and returns false; derived forms supply the save and use
      /// valStoreAndExit as they need.
      /// </summary>
      protected virtual bool StoreRecord(bool valStoreAndExit) {
         return false;
      }

      virtual protected void btnExit_Click(object sender, System.EventArgs e) {
         try {
            // Turns off validation on the focused control before Close, so a Validating handler
            // that cancels, such as the Validate*Field ones below, cannot keep the form open.
            this.ActiveControl.CausesValidation = false;
            Close();
         } catch (Exception vEx) {
            LibError.Show(vEx);
         }
      }

      virtual protected void btnStore_Click(object sender, System.EventArgs e) {
      }

      /// <summary>
      /// Meant for KeyDown events. LibBaseApi.EnterLikeTab gets the key first, and when it returns
      /// true, Escape and F6 are not checked.
      /// </summary>
      virtual protected void CheckForSpecialKeys(object sender, System.Windows.Forms.KeyEventArgs e) {
         try {
            if (!LibBaseApi.EnterLikeTab(this, sender, e.KeyCode)) {
               switch (e.KeyCode) {
                  case Keys.Escape:
                     btnExit_Click(sender, e);
                     break;
                  case Keys.F6:
                     btnStore_Click(sender, e);
                     break;
               }
            }
         } catch (Exception vEx) {
            LibError.Show(vEx);
         }
      }

      /// <summary>
      /// Matches the exact runtime type name, so a class derived from TextBox or any other listed
      /// type returns false.
      /// </summary>
      protected bool ControlIsInputType(Control vControl) {
         string vNameOfControlType;
         bool retVal = false;
         vNameOfControlType = vControl.GetType().ToString();
         if (vNameOfControlType == "System.Windows.Forms.TextBox" ||
             vNameOfControlType == "System.Windows.Forms.ComboBox" ||
             vNameOfControlType == "System.Windows.Forms.CheckBox" ||
             vNameOfControlType == "System.Windows.Forms.DateTimePicker") {
            retVal = true;
         }
         return retVal;
      }

      // Se selecciona todo el texto del textbox cuando le llega el foco
      protected void SelectAllTextInTextBox(object sender, System.EventArgs e) {
         // Only an exact TextBox is handled, and SelectAll is called by reflection. Any exception
         // is swallowed, so a focus change never reports an error.
         try {
            if (sender.GetType().ToString() == "System.Windows.Forms.TextBox") {
               sender.GetType().GetMethod(
                  "SelectAll").Invoke(sender, null);
            }
         } catch { }
      }

      /// <summary>
      /// Rutina común para la validación de tipo de caracteres
      /// (separador de miles, Dec separator too, Signo and Digits)
      /// </summary>
      /// <param name="e"></param>
      protected void ValidKeyForDecimalWithoutSign(object sender, KeyPressEventArgs e) {
         // Works in two stages: a character not allowed for an unsigned decimal is dropped by
         // setting Handled, and an allowed decimal separator is also dropped when the text already
         // has one.
         if (!LibInOut.KeyIsValidForDec(e, false)) {
            e.Handled = true;
            return;
         } else {
            if (LibInOut.KeyIsDecimalSeparatorAndIsAlreadySet(sender, e)) {
               e.Handled = true;
            }
         }
      }

      protected void ValidKeyForDecimalWithSign(object sender, KeyPressEventArgs e) {
         if (!LibInOut.KeyIsValidForDec(e, true)) {
            e.Handled = true;
            return;
         } else {
            if (LibInOut.KeyIsDecimalSeparatorAndIsAlreadySet(sender, e)) {
               e.Handled = true;
            }
         }
      }

      protected void ValidKeyForIntWithSign(object sender, KeyPressEventArgs e) {
         if (!LibInOut.KeyIsValidForInt(e, true)) {
            e.Handled = true;
         }
      }

      protected void ValidKeyForIntWithoutSign(object sender, KeyPressEventArgs e) {
         if (!LibInOut.KeyIsValidForInt(e, false)) {
            e.Handled = true;
         }
      }

      // pone el nume en un formato correcto
      virtual protected void LeaveNumericField(object sender, System.EventArgs e) {
         try {
            string vCurrentValue;
            // Text is read and written by reflection, so any control with a string Text property
            // works. Values other than empty or 0 lose the current group separator before
            // NumToString formats them with 2 decimals; with a comma separator, 1,234.5 is
            // reformatted from 1234.5.
            vCurrentValue =
               sender.GetType().GetProperty("Text").GetValue(sender, null).ToString();
            if (vCurrentValue == "" || vCurrentValue == "0") { // Se asigna el cero y no el vacío porque si hay un binding a la propiedad no refleja el cambio del cero en la interfaz.
               sender.GetType().GetProperty("Text").SetValue(
                  sender,
                  LibConvert.NumToString(0m, 2), null);
            } else {
               vCurrentValue =
                  LibString.Replace(vCurrentValue,
                                    LibConvert.CurrentGroupSeparator(), "");
               sender.GetType().GetProperty("Text").SetValue(
                  sender,
                  LibConvert.NumToString(vCurrentValue, 2), null);
            }
         } catch (Exception vEx) {
            LibError.Show(vEx);
         }
      }

      virtual protected void ValidateIntegerField(object sender,
                                                  System.ComponentModel.CancelEventArgs e) {
         try {
            if (mAction == DefGen.eAccionSR.Consultar ||
                mAction == DefGen.eAccionSR.Eliminar) {
               // NO Hago nada
            } else {
               // The sender is cast to TextBox. Another control type throws, the error is shown
               // and e.Cancel stays false, so focus leaves without a check.
               if (!LibInOut.IsInputInteger(((TextBox)sender).Text, true)) {
                  e.Cancel = true;
               }
            }
         } catch (Exception vEx) {
            LibError.Show(vEx);
         }
      }

      virtual protected void ValidateDecimalField(object sender, CancelEventArgs e) {
         try {
            if (mAction == DefGen.eAccionSR.Consultar ||
                mAction == DefGen.eAccionSR.Eliminar) {
               // NO Hago nada
            } else {
               if (!LibInOut.IsInputDecimal(((TextBox)sender).Text, true)) {
                  e.Cancel = true;
               }
            }
         } catch (Exception vEx) {
            LibError.Show(vEx);
         }
      }

      virtual protected void ValidateMoneyField(object sender, CancelEventArgs e) {
         try {
            if (mAction == DefGen.eAccionSR.Consultar ||
                mAction == DefGen.eAccionSR.Eliminar) {
               // NO Hago nada
            } else {
               if (!LibInOut.IsInputMoney(((TextBox)sender).Text, true)) {
                  e.Cancel = true;
               }
            }
         } catch (Exception vEx) {
            LibError.Show(vEx);
         }
      }

      virtual protected void ValidateDateField(object sender, CancelEventArgs e) {
         try {
            if (mAction == DefGen.eAccionSR.Consultar ||
                mAction == DefGen.eAccionSR.Eliminar) {
               // NO Hago nada
            } else {
               // Handles an exact TextBox by its text and an exact DateTimePicker by its Value;
               // other control types pass without a check.
               if (sender.GetType().ToString() == "System.Windows.Forms.TextBox") {
                  string vValue = ((TextBox)sender).Text;
                  if (!LibInOut.IsInputDate(ref vValue, false, true)) {
                     e.Cancel = true;
                  }
               } else if (sender.GetType().ToString() ==
                          "System.Windows.Forms.DateTimePicker") {

                  if (!LibInOut.IsInputDate(((DateTimePicker)sender).Value, true)) {
                     e.Cancel = true;
                  }
               }
            }
         } catch (Exception vEx) {
            LibError.Show(vEx);
         }
      }

      protected virtual bool FormIsClosing {
         get {
            return mFormIsClosing;
         }
      }

      /// <summary>
      /// False until Shown. Under Mono an MDI child is activated once more while it is shown, which
      /// validates the field that already has the focus before anything is typed.
      /// </summary>
      protected bool FormIsShown { get; private set; }

      protected override void OnShown(EventArgs e) {
         FormIsShown = true;
         base.OnShown(e);
      }

      protected override void WndProc(ref System.Windows.Forms.Message m) {
         LibRM.IsRestartMessage(m);
         // The flag is set before base.WndProc handles the message, so code that runs while the
         // close is processed already sees FormIsClosing as true.
         if (m.Msg == WM_CLOSE) {
            mFormIsClosing = true;
         }
         base.WndProc(ref m);
         if (m.Msg == WM_CLOSE && !IsDisposed && Visible &&
             (!Modal || DialogResult == DialogResult.None)) {
            mFormIsClosing = false;
         }
      }

      virtual protected void LibFrmBaseForm_Load(object sender, System.EventArgs e) {
         try {
            // StartPosition must be Manual for the Location of 0,0 to apply to an MDI child. Any
            // exception is ignored, so a failed registration leaves the form out of LibApp's
            // collection, while Dispose still tries to remove it.
            if (IsMdiChild) {
               this.StartPosition = FormStartPosition.Manual;
               this.Location = new Point(0, 0);
            }
            LibApp.AddFormToCollection(this);
         } catch { }
      }

      protected void ValidKeyForTextArea(object sender, KeyPressEventArgs e) {
         if (!LibInOut.KeyIsValidForTextArea(e)) {
            e.Handled = true;
         }
      }
   }
}
