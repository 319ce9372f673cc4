/*
 * Static helpers for Windows Forms screens. They enable or disable controls with colour cues,
 * clear input controls, pick items in combo, list and checked-list boxes, set focus, wrap the
 * clipboard, call form methods by name, load a stretched background image and add labels at
 * runtime. DisableControl, EnableControl and ClearAllControls go down through Panel, GroupBox and
 * TabControl children via ControlIsStandardContainer, while the per-type behaviour is chosen by
 * comparing the full type name as a string. So a subclass of TextBox or Button falls to the
 * default branch. Many helpers swallow every exception and return a neutral value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Collections;

namespace TelneVan.Base
{
	/// <summary>
	/// Holds only static members and is meant to be used through them or through a derived class.
	/// </summary>
	public class LibBaseApi
	{
		/// <summary>
		/// Protected so the class can't be created from outside, only from a derived class.
		/// </summary>
		protected LibBaseApi()
		{
		}

		#region Private Methods
		/// <summary>
		/// Returns true only for exactly TextBox, ComboBox, CheckBox or DateTimePicker. The type
		/// name is compared as a string, so a class derived from any of these returns false.
		/// </summary>
		private static bool ControlIsInputType(Control refControl)
		{
			string wControlType;
			bool wResult = false;

			wControlType = refControl.GetType().ToString();

			switch( wControlType )
			{
				case "System.Windows.Forms.TextBox":
				case "System.Windows.Forms.ComboBox":
				case "System.Windows.Forms.CheckBox":
				case "System.Windows.Forms.DateTimePicker":
					wResult = true;
					break;
			}

			return wResult;

		}
		#endregion //Private Methods

		#region Public Methods
		//Funcionalidad EnterLikeTab
		public static bool EnterLikeTab(Form refForm, Object valSender, Keys valEventArgs)
		{
			// Returns true when the key was Return, so the caller can tell that the key was turned
			// into a focus move.
			bool		wEvalTab;
			Control wCurrent;

			wEvalTab  = false;
			
			// A form with no controls gets false even for Return, and focus stays where it is.
			if( refForm.Controls.Count > 0 )
			{
				if( valEventArgs == Keys.Return )
				{
					wEvalTab = true;
					wCurrent = refForm.ActiveControl;
					// Moves forward from the active control, using tab stops only, going into
					// nested containers and wrapping from the last control back to the first.
					refForm.SelectNextControl( wCurrent, true, true, true, true );
				}
			}
			
			return wEvalTab;
		}

		/// <summary>
		/// Disables the given control after detection of type of control and acting in consequence.
		/// </summary>
		public static void DisableControl(Control valControl)
		{
			// A container is not disabled itself: only its children are, through
			// DisableAllControls, so Labels and data grids inside it keep their state.
			if( ControlIsStandardContainer(valControl) )
			{
				DisableAllControls( valControl.Controls );
			}
			else
			{
				string wCtrType;

				// A Label passed in directly is left untouched.
				if( valControl.GetType().ToString() != "System.Windows.Forms.Label" )
				{
                    wCtrType = valControl.GetType().ToString();
					// Disabled first; the TextBox, TreeView and GridControl cases below turn it
					// back on and only recolour or lock it.
					valControl.Enabled = false;

					//This Switch is for setting the corresponding settings for the user can appreciate difference between a disabled control and an enabled control.
					switch( wCtrType )
					{
						case "System.Windows.Forms.TextBox":
							valControl.Enabled = true;
							// ReadOnly keeps the TextBox enabled but stops edits, and the silver
							// back colour marks it as locked.
							valControl.GetType().GetProperty("ReadOnly").SetValue(valControl, true, null);
							valControl.ForeColor = Color.Black;
							valControl.BackColor = Color.Silver;
							break;
						case "System.Windows.Forms.Button":
							valControl.ForeColor = Color.Black;
							valControl.BackColor = Color.Silver;
							break;
						case "System.Windows.Forms.CheckBox":
							valControl.ForeColor = Color.Navy;
							break;
						case "System.Windows.Forms.TreeView":
							valControl.Enabled = true;
							valControl.ForeColor = Color.Black;
							valControl.BackColor = Color.Silver;
							break;
						// Matching by name and setting ReadOnly through reflection lets the grid
						// be handled without a compile-time reference to its type.
						case "Syncfusion.Windows.Forms.Grid.GridControl":
							valControl.Enabled = true;
							valControl.GetType().GetProperty("ReadOnly").SetValue(valControl, true, null);
							break;
						default:
							valControl.ForeColor = Color.Black;
							break;
					}
				}
			}
		}
		/// <summary>
		/// Disable all controls of the collection.
		/// </summary>
		public static void DisableAllControls(Control.ControlCollection refControls)
		{
			// Skips Labels, any DataGrid or subclass, and the bound grid matched by exact type
			// name. Every other child goes to DisableControl, which recurses into nested
			// containers.
			foreach ( Control wCtr in refControls )
			{
				if( !(wCtr is Label) && 
					wCtr.GetType().ToString() != "Syncfusion.Windows.Forms.Grid.GridDataBoundGrid" && 
					!(wCtr is DataGrid) )
				{
					DisableControl( wCtr );
				}
			}
		}
		/// <summary>
		/// Uses "is", so subclasses count too. TabPage derives from Panel, so a TabControl recurses
		/// into its pages and then into each page's children.
		/// </summary>
		private static bool ControlIsStandardContainer(Control valControl)
		{
			if( valControl is Panel ||
				valControl is GroupBox ||
				valControl is TabControl )
				return true;

			return false;
		}
		/// <summary>
		/// Enables all controls of the collection.
		/// </summary>
		public static void EnableAllControls(Control.ControlCollection refControls)
		{
			foreach ( Control wCtr in refControls )
			{
				EnableControl( wCtr );
			}
		}
		/// <summary>
		/// Enables the given control after detection of type of control and acting in consequence.
		/// </summary>
		public static void EnableControl(Control valControl)
		{
			// Unlike DisableControl, the container itself is enabled here as well as its children.
			valControl.Enabled = true;

			if( ControlIsStandardContainer(valControl) ) 
			{
				EnableAllControls(valControl.Controls);
			}
			else
			{
				// The colours reverse DisableControl: a TextBox is made editable on white, a
				// Button gets WhiteSmoke, and TreeView and GridControl are restored. Other types
				// are only enabled.
				switch( valControl.GetType().ToString() )
				{
					case "System.Windows.Forms.TextBox":
						valControl.Enabled = true;
						valControl.GetType().GetProperty("ReadOnly").SetValue(valControl, false, null);
						valControl.ForeColor = Color.Black;
						valControl.BackColor = Color.White;
						break;
					case "System.Windows.Forms.Button":
						valControl.BackColor = Color.WhiteSmoke;
						break;
					case "System.Windows.Forms.CheckBox":
						valControl.ForeColor = Color.Navy;
						break;
					case "System.Windows.Forms.RadioButton":
						valControl.ForeColor = Color.Navy;
						break;
					case "System.Windows.Forms.TreeView":
						valControl.ForeColor = Color.Black;
						valControl.BackColor = Color.White;
						break;
					case "Syncfusion.Windows.Forms.Grid.GridControl":
						valControl.Enabled = true;
						valControl.GetType().GetProperty("ReadOnly").SetValue(valControl, false, null);
						break;
					default:
						break;
				}

			}
		}

		/// <summary>
		/// Sends true to EnableControl and false to DisableControl, so the colour rules of each
		/// apply.
		/// </summary>
		public static void EnableControl(Control valControl, bool valEnabled)
		{

			if( valEnabled ) EnableControl(valControl);
			else DisableControl(valControl);
		}

		/// <summary>
		/// Uses "is", so unlike the string checks above, TextBox subclasses are cleared too.
		/// </summary>
		private static void ClearTextBox(Control valControl)
		{
			if( valControl is TextBox )
			{
				valControl.Text = "";
				return;
			}
		}

		private static void ClearCheckBox(Control valControl)
		{
			if( valControl is CheckBox )
			{
				// Sets Checked through reflection, leaving the box unchecked.
				valControl.GetType().GetProperty("Checked").SetValue( valControl, false, null);
				return;
			}
		}

		/// <summary>
		/// Clears only direct TextBox and CheckBox children, one level deep, and leaves
		/// DateTimePickers alone.
		/// </summary>
		private static void ClearGroupBox(Control valControl)
		{
			if( valControl is GroupBox )
			{
				Control.ControlCollection wControls;
				wControls = valControl.Controls;
				foreach ( Control wCtr in wControls )
				{
					ClearTextBox( wCtr );
					ClearCheckBox( wCtr );
				}
			}
		}

		/// <summary>
		/// Looks one level down only, at the direct children of the TabControl.
		/// </summary>
		private static void ClearTabControl(Control valControl)
		{
			if( valControl is TabControl )
			{
				Control.ControlCollection wControls;
				wControls = valControl.Controls;
				foreach ( Control wCtr in wControls )
				{
						ClearTextBox( wCtr );
						ClearCheckBox( wCtr );
				}
			}
		}

		/// <summary>
		/// One level only: TextBox and CheckBox children directly inside the Panel.
		/// </summary>
		private static void ClearInputControlsInPanel(Control valControl)
		{
			if( valControl is Panel )
			{
				Control.ControlCollection wControls;
				wControls = valControl.Controls;
				foreach ( Control wCtr in wControls )
				{
						ClearTextBox( wCtr );
						ClearCheckBox( wCtr );
				}
			}
		}
		/// <summary>
		/// Clear all controls of the collection.
		/// </summary>
		public static void ClearAllControls(Control.ControlCollection refControls)
		{
			// Recurses through containers. Leaves get their text emptied, their check removed, or
			// their DateTimePicker set to DateForClearDtpCtrl; ComboBoxes and RadioButtons are not
			// changed.
			foreach ( Control wCtr in refControls )
			{
				if( ControlIsStandardContainer(wCtr) )
				{
					ClearAllControls( wCtr.Controls );
				}
				else
				{
					ClearTextBox( wCtr );
					ClearCheckBox( wCtr );
					ClearDateTimePicker( wCtr );
				}
			}
		}

		/// <summary>
		/// Example: ToolTipSave("Grabar") returns "Presione [F6] para Grabar".
		/// </summary>
		public static String ToolTipSave( string valAction )
		{
			String wToolTip = "Presione [F6] para " + valAction;

			return wToolTip;
		}
		public static String ToolTipExit( )
		{
			String wToolTip = "Presione [ESC] para Salir";

			return wToolTip;
		}
		/// <summary>
		/// Example: ToolTipSaveAndNext("Grabar") returns "Presione [F3] para Grabar e ir al
		/// Siguiente".
		/// </summary>
		public static String ToolTipSaveAndNext( string valAction )
		{
			String wToolTip = "Presione [F3] para " + valAction + " e ir al Siguiente";

			return wToolTip;
		}
		public static String ToolTipSaveAndPrev( string valAction )
		{
			String wToolTip = "Presione [F2] para " + valAction + " e ir al Anterior";

			return wToolTip;
		}

		/// <summary>
		/// The string is matched against the items with Equals, so it only selects if an item equal
		/// to that string is in the list. An empty list is left alone.
		/// </summary>
		public static void SelectElementInComboBox(ComboBox refComboBox, string valValue)
		{
			if( refComboBox.Items.Count>0 ) 
			{
				refComboBox.SelectedItem = valValue;
			}
		}

		/// <summary>
		/// Falls back to the first item when nothing is selected, and to "" when the list is empty.
		/// Example: items "A","B" with no selection gives "A".
		/// </summary>
		public static string SelectedElementInComboToStr(ComboBox refComboBox)
		{
			if( refComboBox.SelectedIndex>-1 ) {
				return refComboBox.Items[refComboBox.SelectedIndex].ToString();
			};
			if( refComboBox.Items.Count>0 ) {
				return refComboBox.Items[0].ToString();
			};
			return "";
		}

		/// <summary>
		/// Makes the typed text match a list entry.
		/// </summary>
		public static void ValidateTextInCombo(ComboBox refComboBox)
		{
			int wI = 0;
			// Empty text selects the first item; an empty list leaves everything unchanged.
			if( refComboBox.Text == "" )
			{
				if( refComboBox.Items.Count>0 )
				{
					refComboBox.SelectedIndex = 0; 
				}
			} 
			else
			{
				if( refComboBox.Items.Count>0 )
				{
					// FindString is a case-insensitive prefix search. Example: text "ma" with
					// items "Lunes","Martes" gives index 1, so "Martes" is selected; text matching
					// nothing selects item 0.
					wI = refComboBox.FindString( refComboBox.Text );
					if( wI >= 0  )
					{
						refComboBox.SelectedIndex = wI;
					}
					else
					{
						refComboBox.SelectedIndex = 0;
					}
				}
			}

		}

		/// <summary>
		/// If the form has no active control yet, the control is made active through ActiveControl;
		/// otherwise Focus is asked for. Any exception is ignored.
		/// </summary>
		public static void SetFocus(Form refForm, Control refCtrl)
		{
			try 
			{
				if( refForm.ActiveControl == null ) 
				{
					refForm.ActiveControl = refCtrl;
				}
				else 
				{
					refCtrl.Focus();
				}
			}
			catch {}
		}

		/// <summary>
		/// Verifies if there is at least one form still opened.
		/// </summary>
		/// <returns>True or False</returns>
		public static bool ExistOpenForm()
		{

			bool Result = false;
			try 
			{
			
				// Goes through LibApp.AppForms and stops at the first entry whose Visible property
				// reads true. Visible is read by reflection because the entries are typed only as
				// IWin32Window.
				IEnumerator wEnum = LibApp.AppForms.GetEnumerator();
				while( wEnum.MoveNext() ) 
				{
					// If an entry isn't an IWin32Window, "as" gives null and the next line throws.
					// The catch then ends the scan and false is returned.
					IWin32Window wAuxForm = wEnum.Current as IWin32Window;

					if( LibConvert.ToBool(wAuxForm.GetType().GetProperty("Visible").GetValue(wAuxForm, null)) ) 
					{
						Result = true;
						break;
					}
				}
			}
			catch {}
			return Result;
		}

		/// <summary>
		/// Allows you know if a form has been loaded o not and if it's active of not.
		/// </summary>
		public static bool FormIsLoaded(IWin32Window refForm)
		{
			bool Result = false;
			try 
			{
				//Search among the active forms
				IEnumerator wEnum = LibApp.AppForms.GetEnumerator();
				while( wEnum.MoveNext() ) 
				{
					IWin32Window wAuxForm = wEnum.Current as IWin32Window;
					// Equals on a Form is reference identity, so only this very instance matches,
					// not another instance of the same form class.
					if( wAuxForm.Equals(refForm) ) 
					{
						Result = true;
						break;
					}
				}
			}
			catch {}
			return Result;
		}

		/// <summary>
		/// The curret form that call this method, bring to front the specified form as the parameter.
		/// </summary>
		protected static void BringFormToFront(IWin32Window refForm)
		{
			try 
			{
				// Calls BringToFront by reflection; if the object has no such method, the failure
				// is ignored.
				refForm.GetType().GetMethod("BringToFront").Invoke(refForm,null);
			}
			catch {}
		}

		public static void SetClipboardText(string valText)
		{
			try
			{
				// Passing true keeps the text on the clipboard after the application exits.
				// Clipboard errors are ignored.
				Clipboard.SetDataObject(valText,true);
			}
			catch
			{}
		}
		public static string GetClipboardText()
		{
			string wResult = "";
			
			try
			{
				// When the clipboard holds no text, GetData returns null and ToString throws; the
				// catch then leaves the result "".
				wResult = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
			}
			catch
			{}

			return wResult;
		}

		/// <summary>
		/// GetMethod finds a public method by name. An unknown name gives null and a
		/// NullReferenceException, and an overloaded name gives AmbiguousMatchException. Neither is
		/// caught, and errors inside the method come back wrapped in TargetInvocationException.
		/// </summary>
		public static void InvokeMethod( Form refForm, string valMethodName, Object[] valParametersValues )
		{
			refForm.GetType().GetMethod(valMethodName).Invoke( refForm, valParametersValues);
		}

		public static void InvokeMethod( Form refForm, string valMethodName )
		{
			InvokeMethod( refForm, valMethodName, null);
		}

		/// <summary>
		/// Redraws the image at exactly the given size, ignoring aspect ratio, into a 24-bit RGB
		/// bitmap with no alpha. A width or height of zero or less makes the Bitmap constructor
		/// throw; the error goes to LibError.ShowProgrammer and null is returned.
		/// </summary>
		private static Image StretchedImage( Image objOriginalImage, int valNewWidth, int valNewHeight ) 
		{
			Bitmap objNewImage = null;

			try 
			{
				objNewImage = new Bitmap( valNewWidth, valNewHeight, PixelFormat.Format24bppRgb );
				using( Graphics objGraphics = System.Drawing.Graphics.FromImage( objNewImage ) )
				{
					objGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					objGraphics.DrawImage( objOriginalImage, 0, 0, objNewImage.Width, objNewImage.Height );
				}
			}
			catch( Exception Exc ) 
			{
				LibError.ShowProgrammer( Exc, "StretchedImage" );
			}

			return objNewImage;
		}

		private static Image StretchedImage( String valCompletePathAndFileNameOfImage, int valNewWidth, int valNewHeight ) 
		{
			// The source bitmap is disposed once the stretched copy is drawn, so the result
			// doesn't depend on the loaded file.
			using( Bitmap objOldOriginalImage = new Bitmap(valCompletePathAndFileNameOfImage) )
			{
				return StretchedImage(objOldOriginalImage,valNewWidth,valNewHeight); 
			}
		}

		public static void LoadStretchedBackgroundImageForForm(Form refForm, string valFileNameOfTheImage, int valHeigthOfStatusBarIfHasOne, bool valShowMsgIfFileNotExists )
		{
			Image wAuxImg;

			if( LibIO.FileExists(valFileNameOfTheImage)  )
			{

				// Example: client area 800x600 with a 22-pixel status bar gives an 800x578 image.
				// If the status bar height is at least the client height, StretchedImage returns
				// null and the else branch runs.
				wAuxImg = StretchedImage( valFileNameOfTheImage, refForm.ClientRectangle.Width, refForm.ClientRectangle.Height - valHeigthOfStatusBarIfHasOne );

				if( wAuxImg != null )
				{	
					refForm.BackgroundImage = wAuxImg;

					// Checked again after assigning; if the property still reads null, a
					// programmer message is shown and the form is refreshed.
					if( refForm.BackgroundImage == null ) 
					{
						LibMsg.Programmer("La imagen sigue en null aún después de asignada. Se procede a hacer Refesh.");
						refForm.Refresh();
					}
				}
				else
				{
					LibMsg.Programmer("StretchedImage devolvio null");
				}
			}
			else
			{	
				if( valShowMsgIfFileNotExists )
				{	
					LibMsg.Warning("No se puede cargar la imagen de fondo porque el archivo especificado: '" + valFileNameOfTheImage + "' no existe.");
				}
			}	

		}


		public static void AddProgress(ProgressBar refProgressBar)
		{
			int	wCurrentValue = refProgressBar.Value + 1;
			// Wraps around rather than overflowing. Example: Maximum 100 and Value 100 gives 101,
			// which is over Maximum, so the bar resets to 0.
			if( wCurrentValue>refProgressBar.Maximum )
			{
				wCurrentValue = 0;
			}

			refProgressBar.Value = wCurrentValue;
		}

	
		public static void HideControl(Control valControl, bool valHide)
		{
			valControl.Visible = !valHide;
		}
		
		/// <summary>
		/// 1900-01-01 marks "not set yet". The getter swaps it for LibDate.EmptyDate() on its first
		/// read, so assigning 1900-01-01 here is replaced on the next read.
		/// </summary>
		static DateTime mDateForClearDtpCtrl =  new DateTime(1900,01,01);

		internal static DateTime DateForClearDtpCtrl
		{
			get 
			{
				//Si estan iguales, se inicializa la variable interna con la fecha vacía.
				if (LibDate.F1IsEqualToF2(mDateForClearDtpCtrl, new DateTime(1900,01,01)))
				{
					mDateForClearDtpCtrl=LibDate.EmptyDate();
				}
				return mDateForClearDtpCtrl;
			}
			set
			{
				mDateForClearDtpCtrl = value;
			}
	
		}

		private static void ClearDateTimePicker(Control valControl)
		{
			if (valControl is System.Windows.Forms.DateTimePicker)
			{
				// Setting Value outside the picker's MinDate or MaxDate throws, and nothing here
				// catches it, so ClearAllControls would stop at that control.
				valControl.GetType().GetProperty("Value").SetValue(valControl, LibBaseApi.DateForClearDtpCtrl, null);
			}
		}
		/// <summary>
		/// It's used for the enable buttons that require to be seemed specials to the user.
		/// </summary>
		public static void EnableSpecialButton(Control valControl, bool valEnabled, Color valBackColor)
		{
			// The back colour is set after EnableControl so it overrides that method's button
			// colour. When disabling, DisableControl's colours stay.
			EnableControl(valControl, valEnabled);

			if(valEnabled)
			{
				valControl.BackColor = valBackColor;
			}
		}
		
		public static void SelectFirstElementInComboBox(ComboBox refComboBox)
		{
			if( refComboBox.Items.Count>0 ) 
			{
				refComboBox.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// Verifies if the given control already exist in the ControlCollection.
		/// </summary>
		/// <param name="refControls">ControlCollection</param>
		/// <param name="valControlName">Name of the control you want to find.</param>
		/// <returns>True if the control exist otherwise False</returns>
		public static bool ControlExists (Control.ControlCollection refControls, string valControlName)
		{
			// Searches only the direct children of the collection, not nested containers,
			// comparing names with LibString.S1IsEqualToS2.
			bool wExists= false;

			foreach (Control wCtr in refControls )
			{
				if( LibString.S1IsEqualToS2(wCtr.Name,valControlName) )
				{
					wExists=true;
					break;
				}
			}
				
			return wExists;
		}

		/// <summary>
		/// Verifies if the given control exist and return it if so otherwise, it returns null..
		/// </summary>
		/// <param name="refControls">ControlCollection</param>
		/// <param name="valControlName">Name of the control you want to find.</param>
		/// <returns>The control if exist otherwises null.</returns>
		internal static Control GetControlIfExists(Control.ControlCollection refControls, string valControlName)
		{
			Control wCtrl=null;

			// Same direct-children search as ControlExists, but returns the first control whose
			// name matches, or null.
			foreach (Control iCtrl in refControls )
			{
				if( LibString.S1IsEqualToS2(iCtrl.Name,valControlName) )
				{
					wCtrl = iCtrl;
					break;
				}
			}
				
			return wCtrl;
		}
		
		public static bool FormSizeIsValidFor800x600ScreenRes(int valFormWidth, int valFormHeight)
		{
			bool		wResult = true;

			// The limits are inclusive: 800x600 passes, while 801 wide or 601 high shows a
			// programmer message and returns false.
			if( valFormWidth>800 || valFormHeight>600 )
			{
				LibMsg.Programmer( "El formulario no se desplegará completo en un monitor con resolución 800x600, por favor corrija las dimensiones." );
				wResult = false;
			}
			return wResult;
		}
		
		public static void SelectAllItemsInListBox(CheckedListBox refList, bool valSelect)
		{
			int wI;

			if( refList.Items != null )
			{
				for (wI=0;wI<refList.Items.Count;wI++)
				{
					refList.SetItemChecked(wI,valSelect);
				}
			}
		}
		
		/// <summary>
		/// Replaces every item's check state: an item is checked only if its text is among the
		/// comma-separated values. Example: "A,C" over items A,B,C checks A and C and unchecks B.
		/// </summary>
		public static void SelectEachItemOfListInListBox(CheckedListBox refList, string valList)
		{
			int wI;
			string[] wSAuxList;

			wSAuxList = LibString.Split( valList,",");
			if( wSAuxList != null )
			{
				for (wI=0;wI<refList.Items.Count;wI++)
				{
					if( LibArray.Contains(wSAuxList,refList.Items[wI].ToString())  )
					{
						refList.SetItemChecked(wI,true);
					}
					else
					{
						refList.SetItemChecked(wI,false);
					}
				}
			}
		}
		
		/// <summary>
		/// Get the checked items that it's on the refList as String
		/// </summary>
		public static string CheckedItemsToList(CheckedListBox refList, string valDelimiter)
		{
			string wResult="";
			int wI;
			string wAuxS;

			for (wI=0;wI<refList.Items.Count;wI++)
			{
				if( refList.GetItemChecked(wI)==true)
				{
					wAuxS = refList.Items[wI].ToString();
					// Items are appended in list order using LibText.AddElementToList with the
					// given delimiter.
					wResult = LibText.AddElementToList(wResult,wAuxS,valDelimiter);
				}
			}
			return wResult;

		}
			
		/// <summary>
		/// Shows and enables the control with the special back colour, or hides and disables it.
		/// </summary>
		internal static void SetVisibleAndEnabledButton(Control refCtrl, bool valValue, Color valBackColor)
		{
			refCtrl.Visible = valValue;
			EnableSpecialButton(refCtrl,valValue, valBackColor);
		}
		
		public static void FillComboBoxWithRelatedStrings(ComboBox refComboBox, LibCollRelatedStrings valCollection)
		{
			int wI;

			// Cleared first, so the combo holds only this collection afterwards.
			refComboBox.Items.Clear();
			for (wI=0; wI<valCollection.Count;wI++)
			{
				// Entries with an empty DisplayValue are skipped. The entry object itself is
				// added, not its string.
				if( valCollection[wI].DisplayValue != "" )
				{
					refComboBox.Items.Add(valCollection[wI]);
				}
			} 

			if( refComboBox.Items.Count > 0 )
			{
				refComboBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Same fallback as SelectedElementInComboToStr: the selected item, else the first item,
		/// else "".
		/// </summary>
		public static string SelectedElementInListBoxToStr(ListBox refListBox)
		{
			if( refListBox.SelectedIndex>-1 ) {
				return refListBox.Items[refListBox.SelectedIndex].ToString();
			};
			if( refListBox.Items.Count>0 ) {
				return refListBox.Items[0].ToString();
			};
			return "";
		}
		
		public static void SelectElementInListBox(ListBox refListBox, string valValue)
		{
			if( refListBox.Items.Count>0 ) 
			{
				refListBox.SelectedItem = valValue;
			}
		}
		
		public static String PromptZero()
		{
			// Uses two decimal digits by default.
			return PromptZero((byte)2);
		}
		
		public static String PromptZero(byte valDecimalDigits)
		{
			string wReturn;
			// Zero digits returns a plain "0"; otherwise the zero is formatted by LibConvert.ToStr
			// with that many decimals.
			if( valDecimalDigits>0 ) 
			{
				wReturn = LibConvert.ToStr(0m,valDecimalDigits);
			}
			else
			{
				wReturn = "0";
			}
			return wReturn;
		}
		#region AddLabel Methods

		public static void AddLabel (Control.ControlCollection refControls, string valName, bool valAutoSize, int valTop, int valLeft, int valWidth, int valHeight, bool valWithBorder, ContentAlignment valAlignment)
		{
			// Uses an empty text and an 8-point font.
			AddLabel(refControls, valName, valAutoSize, valTop, valLeft, valWidth, valHeight, valWithBorder, valAlignment, "", false, 8);
		}

		public static void AddLabel (Control.ControlCollection refControls, string valName, bool valAutoSize, int valTop, int valLeft, int valWidth, int valHeight, bool valWithBorder, ContentAlignment valAlignment, string valPrompt, bool valAutosize, float valFontSize )
		{
			try
			{
				Label wLab;

				// If a direct child with the same name already exists, nothing is added, so
				// calling twice doesn't create a duplicate.
				if( !ControlExists(refControls, valName) )
				{
					wLab = new Label();
					wLab.Name = valName;
					wLab.Text = valPrompt;
					wLab.AutoSize = valAutoSize;
					wLab.Location = new System.Drawing.Point (valLeft, valTop);
					if( !valAutoSize )
					{
						// An explicit size is applied only without AutoSize; otherwise the width
						// and height are ignored.
						wLab.Size = new System.Drawing.Size(valWidth, valHeight);
					}
					wLab.Visible = true;
					wLab.TextAlign = valAlignment;
					wLab.Font = new System.Drawing.Font("Microsoft Sans Serif", valFontSize);
					if( valWithBorder )
					{
						wLab.BorderStyle =System.Windows.Forms.BorderStyle.Fixed3D;
					}

					refControls.Add(wLab);
					// Brought to the front so the new label draws above siblings that overlap it.
					// Any failure while building it is ignored.
					wLab.BringToFront();
				}
			}

				catch
			{}
		}
		#endregion // AddLabel

		/// <summary>
		/// Takes any Control, so it works on buttons or text boxes as well as labels.
		/// </summary>
		public static void SetPromptAndColorsToLabel(Control refControl, string valPrompt, Color valForeColor, Color valBackColor)
		{
			refControl.BackColor = valBackColor;
			refControl.ForeColor = valForeColor;
			refControl.Text = valPrompt;
		}
		#endregion //Public Methods
	}
}
