/*
 * A checked list box that paints each item itself and forces the window background colour when the
 * Windows major version is below 5, and otherwise behaves like the standard control. The
 * constructor decides the mode once, from the OS version, and stores it in the flag that BackColor
 * and OnDrawItem consult. Items report a height two pixels greater than the base height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelneVan.IGCtrls {
	public class IGCheckedListBox : System.Windows.Forms.CheckedListBox {
		/// <summary>
		/// Set only by the constructor; false if the version check throws.
		/// </summary>
		private bool mDrawItemForWinMeOr98 = false;

		public IGCheckedListBox() {
			try {
				DrawItemForWinMeOr98 = IsOSMeOr98();
			} catch {
				DrawItemForWinMeOr98 = false;
			}
		}

		private bool DrawItemForWinMeOr98 {
			get {
				return mDrawItemForWinMeOr98;
			}
			set {
				mDrawItemForWinMeOr98 = value;
			}
		}

		/// <summary>
		/// The setter stores the value unchanged while the getter adds 2: set 16, read 18.
		/// </summary>
		public override int ItemHeight {
			get {
				return base.ItemHeight + 2;
			}
			set {
				base.ItemHeight = value;
			}
		}

		public override Color BackColor {
			get {
				return base.BackColor;
			}
			set {
				// On the old systems any requested colour is ignored, so the background matches
				// the Window brush used when painting items.
				if (DrawItemForWinMeOr98) {
					base.BackColor = SystemColors.Window;
				} else {
					base.BackColor = value;
				}
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e) {
			if (DrawItemForWinMeOr98) {
				OnDrawItemInWinMeOr98(e);
			} else {
				base.OnDrawItem(e);
			}
		}

		/// <summary>
		/// Paints into an off-screen bitmap the size of the item and then copies it to the screen
		/// in one call. For a 200x18 item, the checkbox area r1 is the left 18x18 square shrunk to
		/// (1,1,16,16), and the text area r2 starts at x 17 with width 200-1-16=183.
		/// </summary>
		private void OnDrawItemInWinMeOr98(DrawItemEventArgs e) {
			if (e.Index < 0) {
				return;
			}
			if ((Items == null) || (Items.Count <= 0)) {
				return;
			}
			try {
				Rectangle r = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
				Bitmap bmp = new Bitmap(r.Width, r.Height, e.Graphics);
				Graphics g = Graphics.FromImage(bmp);

				g.FillRectangle(SystemBrushes.Window, r);

				Rectangle r1 = new Rectangle(0, 0, r.Height, r.Height);
				r1.Inflate(-1, -1);

				Rectangle r2 = new Rectangle(r1.Right, 0, r.Width - 1 - r1.Width, r.Height);

				if ((e.State & DrawItemState.Selected) != 0) {
					g.FillRectangle(SystemBrushes.Highlight, r2);
					g.DrawString(Items[e.Index].ToString(), this.Font, SystemBrushes.HighlightText, r2.X, r2.Y);
				} else {
					g.DrawString(Items[e.Index].ToString(), this.Font, SystemBrushes.ControlText, r2.X, r2.Y);
				}

				ButtonState checkstate = ButtonState.Normal;

				// The checkbox is drawn flat unless the border is 3D.
				if (this.BorderStyle != BorderStyle.Fixed3D) {
					checkstate |= ButtonState.Flat;
				}
				// Indeterminate items are also listed in CheckedIndices, so they are drawn as
				// checked.
				if (CheckedIndices.Contains(e.Index)) {
					checkstate |= ButtonState.Checked;
				}
				ControlPaint.DrawCheckBox(g, r1, checkstate);

				if ((e.State & DrawItemState.Focus) != 0) {
					ControlPaint.DrawFocusRectangle(g, r2);
				}

				e.Graphics.DrawImage(bmp, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
				g.Dispose();
				bmp.Dispose();
			} catch { }
		}

		/// <summary>
		/// NT 4 also has major version 4, so it takes the custom drawing too.
		/// </summary>
		private bool IsOSMeOr98() {
			OperatingSystem TheOSInfo = System.Environment.OSVersion;
			Version TheVersion = TheOSInfo.Version;

			// La idea es q si la version es < a Windows 2000 entonces retornamos true.
			if (TheVersion.Major < 5) {
				return true;
			}

			return false;
		}
	}
}
