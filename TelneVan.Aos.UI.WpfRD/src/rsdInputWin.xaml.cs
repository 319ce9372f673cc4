/*
 * Code-behind for a resource dictionary of input-window styles. It exposes ComponentResourceKey
 * values that XAML or code can use to look up its label, check box and radio button resources by
 * this type and a fixed name. The class holds no state of its own.
 */
using System.Windows;

namespace TelneVan.Aos.UI.WpfRD
{
    public partial class rsdInputWin : ResourceDictionary
    {
        public rsdInputWin()
        {
            // InitializeComponent loads the compiled XAML that fills this dictionary.
            InitializeComponent();
        }

        /// <summary>
        /// Every getter returns a fresh key. ComponentResourceKey equality uses the type and the ID
        /// string, so a fresh instance finds the same resource. An ID spelled differently here than
        /// in the markup finds nothing.
        /// </summary>
        public static ComponentResourceKey LabelPrompt
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelPrompt"); }
        }
        public static ComponentResourceKey LabelSubTitle
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelSubTitle"); }
        }
        public static ComponentResourceKey LabelTitle
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelTitle"); }
        }
        public static ComponentResourceKey LabelFeatureInfo
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelFeatureInfo"); }
        }
        public static ComponentResourceKey LabelCalculatedField
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelCalculatedField"); }
        }
        public static ComponentResourceKey LabelStatusRed
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelStatusRed"); }
        }
        public static ComponentResourceKey LabelStatusBlue
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelStatusBlue"); }
        }
        public static ComponentResourceKey LabelStatusGreen
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "LabelStatusGreen"); }
        }
        public static ComponentResourceKey CheckBoxStd
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "CheckBoxStd"); }
        }
        public static ComponentResourceKey RadioButtonStd
        {
            get { return new ComponentResourceKey(typeof(rsdInputWin), "RadioButtonStd"); }
        }
    }
}
