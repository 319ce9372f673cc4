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
        // Viñeta para las líneas de un texto que se muestra en una etiqueta.
        public static string BulletForLabelText()
        {
            return "\u2022 ";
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
        //-------------------------------------------------------------------------------------
        // Centra el texto (sin espacios a los lados) en valWidth columnas; lo corta si no cabe.
        public static string CenterStr(string valText, int valWidth)
        {
            return FillWithChar(eAlignmentType.Center, LibString.Trim(valText), ' ', valWidth);
        }
        //-------------------------------------------------------------------------------------
        // Texto alineado a la izquierda y rellenado con espacios hasta valWidth; lo corta si no cabe.
        public static string LeftJustStr(string valText, int valWidth)
        {
            return FillWithChar(eAlignmentType.Left, LibString.Trim(valText), ' ', valWidth);
        }
        //-------------------------------------------------------------------------------------
        // Texto alineado a la derecha (espacios a la izquierda) en valWidth columnas; lo corta si no cabe.
        public static string RightJustStr(string valText, int valWidth)
        {
            return FillWithChar(eAlignmentType.Right, LibString.Trim(valText), ' ', valWidth);
        }
        //-------------------------------------------------------------------------------------
        // Reparte espacios entre las palabras para que el texto ocupe justo valWidth columnas.
        // Con una sola palabra, o si el texto no cabe, queda alineado a la izquierda (cortado).
        public static string JustifyStr(string valText, int valWidth)
        {
            string[] words = LibString.Trim(valText).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int lettersCount = 0;
            foreach (string word in words)
            {
                lettersCount += word.Length;
            }
            int gapsCount = words.Length - 1;
            if (gapsCount < 1 || lettersCount + gapsCount >= valWidth)
            {
                return LeftJustStr(string.Join(" ", words), valWidth);
            }
            int spacesCount = valWidth - lettersCount;
            string result = words[0];
            for (int index = 1; index < words.Length; index++)
            {
                int gapWidth = spacesCount / gapsCount + (index <= spacesCount % gapsCount ? 1 : 0);
                result += LibString.Space(gapWidth) + words[index];
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // El texto tal cual, rellenado con espacios a la derecha hasta valWidth; lo corta si no cabe.
        public static string FillWithSpaces(string valText, int valWidth)
        {
            return FillWithChar(eAlignmentType.Left, valText ?? "", ' ', valWidth);
        }
        //-------------------------------------------------------------------------------------
        // Alinea el texto en valWidth columnas rellenando con espacios. A diferencia de
        // *JustStr no lo corta: un texto más largo (p. ej. un número) se devuelve completo.
        public static string FormatAlignment(string valText, int valWidth, eAlignmentType valAlignment)
        {
            string text = valText ?? "";
            if (text.Length >= valWidth)
            {
                return text;
            }
            if (valAlignment == eAlignmentType.Justify)
            {
                return JustifyStr(text, valWidth);
            }
            return FillWithChar(valAlignment, text, ' ', valWidth);
        }
        //-------------------------------------------------------------------------------------
        public static string NSpaces(int valCount)
        {
            return LibString.Space(valCount);
        }
        //-------------------------------------------------------------------------------------
        // Antepone valCount veces valChar al texto (margen izquierdo).
        public static string PadChar(string valText, char valChar, int valCount)
        {
            return LibString.NCar(valChar, valCount) + (valText ?? "");
        }
        //-------------------------------------------------------------------------------------
        public static string CleanSpacesToLeft(string valText)
        {
            return LibString.CleanFromCharsToLeft(valText, " ");
        }
    }
}
