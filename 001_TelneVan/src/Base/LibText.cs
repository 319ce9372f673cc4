using System;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    // Textos: listas, rellenos y artículos.
    public static class LibText
    {
        //-------------------------------------------------------------------------------------
        public static string AddElementToList(string valList, string valElement, string valDelimiter)
        {
            return LibString.Len(valList) == 0 ? valElement : valList + valDelimiter + valElement;
        }
        //-------------------------------------------------------------------------------------
        public static string Bullet()
        {
            return "  - ";
        }
        //-------------------------------------------------------------------------------------
        public static string CleanSpacesToBothSides(string valText)
        {
            return LibString.Trim(valText);
        }
        //-------------------------------------------------------------------------------------
        public static string ColumnSeparator()
        {
            return ", ";
        }
        //-------------------------------------------------------------------------------------
        // "el/la/los/las" según el género y el número, con mayúscula inicial si se pide.
        public static string DefiniteArticle(eGender valGender, bool valPlural, bool valCapitalized)
        {
            string article = valGender == eGender.Male ? (valPlural ? "los" : "el") : (valPlural ? "las" : "la");
            return Capitalize(article, valCapitalized);
        }
        //-------------------------------------------------------------------------------------
        // "este/esta/estos/estas" según el género y el número.
        public static string DemonstrativeArticle(eGender valGender, bool valPlural, bool valCapitalized)
        {
            string article = valGender == eGender.Male ? (valPlural ? "estos" : "este") : (valPlural ? "estas" : "esta");
            return Capitalize(article, valCapitalized);
        }
        //-------------------------------------------------------------------------------------
        private static string Capitalize(string valText, bool valCapitalized)
        {
            return valCapitalized ? LibString.UCase(LibString.Left(valText, 1)) + LibString.Mid(valText, 1) : valText;
        }
        //-------------------------------------------------------------------------------------
        // Ajusta el texto al ancho dado rellenando con valChar; Right alinea el texto a la derecha.
        public static string FillWithChar(eAlignmentType valAlignment, string valText, char valChar, int valWidth)
        {
            string text = LibString.Left(valText, valWidth);
            switch (valAlignment)
            {
                case eAlignmentType.Right:
                    return text.PadLeft(valWidth, valChar);
                case eAlignmentType.Center:
                    return text.PadLeft((valWidth + text.Length) / 2, valChar).PadRight(valWidth, valChar);
                default:
                    return text.PadRight(valWidth, valChar);
            }
        }
        //-------------------------------------------------------------------------------------
        public static string FillWithCharToRight(string valText, string valChar, int valWidth)
        {
            return FillWithChar(eAlignmentType.Left, valText, LibConvert.ToChar(valChar), valWidth);
        }
        //-------------------------------------------------------------------------------------
        // El siguiente valor de un código numérico; con ancho mayor que cero se rellena con ceros.
        public static string NextSequential(string valValue, int valWidth)
        {
            string result = (LibConvert.ToDec(valValue) + 1).ToString("0");
            return valWidth > 0 ? FillWithChar(eAlignmentType.Right, result, '0', valWidth) : result;
        }
        //-------------------------------------------------------------------------------------
        public static string TruncStr(string valText, int valWidth)
        {
            return LibString.Left(valText, valWidth);
        }
    }
}
