/*
 * Gives grids, labels, buttons and forms one shared palette. Each static method returns a fixed
 * System.Drawing.Color, so callers ask for a colour by its role rather than naming it, and
 * changing a return value here recolours every caller at once. Most methods return named colours;
 * three build custom RGB values.
 */
using DataDynamics.ActiveReports;
using System.Drawing;
namespace TelneVan.Base
{
    public class LibColor
    {
        /// <summary>
        /// The protected constructor stops outside code from creating instances, since every member
        /// is static and is reached through the class name.
        /// </summary>
        protected LibColor() { }

        public static Color GridBaseBackColor1()
        {
            return Color.SteelBlue;
        }
        public static Color GridBaseBackColor2()
        {
            return Color.AliceBlue;
        }
        public static Color GridCellTitleForeColor()
        {
            return Color.Navy;
        }
        public static Color GridCellTitleBackColor()
        {
            return Color.GhostWhite;
        }
        public static Color GridCellEditingNeverBackColor()
        {
            return Color.Gainsboro;
        }
        public static Color GridCellEditingJustInCaseBackColor()
        {
            return Color.LightSteelBlue;
        }
        public static Color GridCellEditingInvalidBackColor()
        {
            return Color.GhostWhite;
        }
        public static Color GridCellEditingInvalidForeColor()
        {
            return Color.LightSteelBlue;
        }
        public static Color EditingNeverFieldForeColor()
        {
            return Color.DarkGoldenrod;
        }


        public static Color GridAlphaBlendSelectionColor()
        {
            return Color.DarkKhaki;
        }

        public static Color LabelTitleForeColor()
        {
            return Color.Firebrick;
        }

        public static Color LabelPromptForeColor()
        {
            return Color.Navy;
        }

        public static Color ButtonForSpecialActionBackColor()
        {
            return Color.AliceBlue;
        }

        public static Color LabelSubTitleForeColor()
        {
            return Color.Maroon;
        }

        /// <summary>
        /// Returns whatever EditingNeverFieldForeColor returns, so calculated-field labels and
        /// never-editable fields always share one colour, and changing that method changes both.
        /// </summary>
        public static Color LabelCalculatedFieldForeColor()
        {
            return EditingNeverFieldForeColor();
        }

        public static Color LibFrmMsgBackColor()
        {
            // FromArgb with three arguments builds a fully opaque colour (alpha 255) from red,
            // green and blue components, each in the range 0 to 255.
            return Color.FromArgb(237, 243, 241);
        }

        public static Color SystemControlInRGBStd()
        {
            return Color.FromArgb(212, 208, 200);
        }

        public static Color ActionPanelBackColor()
        {
            return Color.FromArgb(218, 232, 255);
        }

        public static Color LabelFeatureInfoForeColor()
        {
            return Color.SaddleBrown;
        }
    }
}
