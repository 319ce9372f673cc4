/*
 * Code-behind for a resource dictionary that draws custom window chrome. Static properties expose
 * ComponentResourceKey values naming its resources. Private handlers serve the close, maximize and
 * minimize buttons and the title area. Each handler walks from the sender up to its hosting window
 * with GetWindow and then closes, minimizes, drags or maximize-toggles it. If no window is found,
 * nothing happens. Errors other than AccessViolationException end in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelneVan.Aos.UI.WpfRD
{
    public partial class rsdGenericWin : ResourceDictionary
    {
        public rsdGenericWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each getter builds a new key from this type and a fixed ID string. ComponentResourceKey
        /// compares by type and ID, so every new instance still matches the resource declared with
        /// the same key.
        /// </summary>
        public static ComponentResourceKey GenericWindowsStyle
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "GenericWindowsStyle"); }
        }

        public static ComponentResourceKey GridTitle
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "GridTitle"); }
        }

        public static ComponentResourceKey WindowsBorderGridUp
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "WindowsBorderGridUp"); }
        }

        public static ComponentResourceKey WindowsBorderGridDown
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "WindowsBorderGridDown"); }
        }

        public static ComponentResourceKey CloseButton
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "CloseButton"); }
        }
        /// <summary>
        /// Closes the window found by GetWindow. If the clicked element's Parent chain reaches no
        /// window, the click is ignored.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object win = GetWindow(sender);
                // The base-type test accepts only an object whose type derives directly from
                // Window. The same test appears in every handler and in GetWindow.
                if (win != null && win.GetType().BaseType.Equals(typeof(Window)))
                {
                    Window winObj = (Window)win;
                    winObj.Close();
                }
            }//try
            catch (Exception err)
            {
                // AccessViolationException is rethrown so it is not swallowed. Any other exception
                // is shown with its full ToString text, stack trace included, and the handler
                // returns normally.
                if (err is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(err.ToString());
            }
        }

        public static ComponentResourceKey MaxButton
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "MaxButton"); }
        }
        /// <summary>
        /// Does the same lookup as CloseButton_Click, then toggles between maximized and normal
        /// through Maximize.
        /// </summary>
        private void MaxButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object win = GetWindow(sender);
                if (win != null && win.GetType().BaseType.Equals(typeof(Window)))
                {
                    Window winObj = (Window)win;
                    Maximize(winObj);
                }
            }//try
            catch (Exception err)
            {
                if (err is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(err.ToString());
            }
        }

        public static ComponentResourceKey MinButton
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "MinButton"); }
        }
        /// <summary>
        /// Minimizes the found window. Calling it on an already minimized window changes nothing.
        /// </summary>
        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object win = GetWindow(sender);
                if (win != null && win.GetType().BaseType.Equals(typeof(Window)))
                {
                    Window winObj = (Window)win;
                    winObj.WindowState = WindowState.Minimized;
                }
            }//try
            catch (Exception err)
            {
                if (err is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(err.ToString());
            }
        }

        public static ComponentResourceKey WindowsTitle
        {
            get { return new ComponentResourceKey(typeof(rsdGenericWin), "WindowsTitle"); }
        }

        private void WindowsTitle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                object win = GetWindow(sender);
                if (win != null && win.GetType().BaseType.Equals(typeof(Window)))
                {
                    Window winObj = (Window)win;
                    Maximize(winObj);
                }
            }//try
            catch (Exception err)
            {
                if (err is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(err.ToString());
            }
        }
        /// <summary>
        /// DragMove moves the whole window while the left button stays held, which this
        /// MouseLeftButtonDown handler provides. Any exception it raises ends in the message box.
        /// </summary>
        private void WindowsTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                object win = GetWindow(sender);
                if (win != null && win.GetType().BaseType.Equals(typeof(Window)))
                {
                    Window winObj = (Window)win;
                    winObj.DragMove();
                }
            }//try
            catch (Exception err)
            {
                if (err is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Climbs the logical tree through Parent, stepping only from an element whose exact type
        /// is Grid, Border, Label or Button. Any other type, including a subclass of those four,
        /// ends the walk with null. Example: a Button inside a Grid inside a Border inside the
        /// window returns the window after three steps. A TextBlock sender returns null at once.
        /// </summary>
        private object GetWindow(object sender)
        {
            object win = sender;
            while (win!=null)	//significa que todavía no terminó
			{
				// si ya encontró el parent "Window"
				if(win.GetType().BaseType.Equals(typeof(Window)))
				{
					break;
				}
				//si todavía no es la Window
				else
				{
					// si es un control "Grid" 
					if(win.GetType().Equals(typeof(Grid)))
					{	
						// referencia al control padre
						win=((Grid)win).Parent;
					} // Grid
					else
					{
						// si es un control "Border"
						if(win.GetType().Equals(typeof(Border))) 
						{
							// referencia al control padre
							win=((Border)win).Parent;
                        } // Border
                        else
                        {
                            if (win.GetType().Equals(typeof(Label)))
                            {
                                win = ((Label)win).Parent;
                            } // Label
                            else
                            {
                                if (win.GetType().Equals(typeof(Button)))
                                {
                                    win = ((Button)win).Parent;
                                } // Button
                                else
                                {                                    
                                    win = null;
                                }
                            }
                        }
					} // else
				} // else
			} // mientras
			//retorna 	
			return win;
       }
       /// <summary>
       /// Maximized becomes Normal, while Normal or Minimized becomes Maximized.
       /// </summary>
       private void Maximize(Window win)
        {
            if (win.WindowState == WindowState.Maximized) 
            { 
                win.WindowState = WindowState.Normal; 
            }
            else 
            { 
                win.WindowState = WindowState.Maximized; 
            }
        }
    }
}
