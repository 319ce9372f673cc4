/*
 * String helpers in the style of classic Basic functions, where most methods turn a null text into
 * an empty result and clamp positions or lengths instead of throwing. Len, Mid and InStr do the
 * range checks, and the other methods build on them: Left, Right, SubString, Delete and InsertAt
 * cut through Mid, while the search and prefix tests go through InStr. Version ordering goes
 * through the private CompareVersions. The class holds no state, so any method can be called in
 * any order.
 */
using System;
using System.Globalization;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    // Funciones de cadenas. Las posiciones son base 0; InStr e IndexOf devuelven -1 cuando
    // no encuentran el texto; Mid y Right toleran posiciones y longitudes fuera de rango.
    public static class LibString
    {
        //-------------------------------------------------------------------------------------
        public static string CRLF()
        {
            return "\r\n";
        }
        //-------------------------------------------------------------------------------------
        public static string TAB()
        {
            return "\t";
        }
        //-------------------------------------------------------------------------------------
        public static string Char(int valCode)
        {
            // The code is cast to a single byte and decoded with the process's default encoding,
            // so the character returned depends on the machine's code page.
            return System.Text.Encoding.Default.GetString(new byte[] { (byte)valCode });
        }
        //-------------------------------------------------------------------------------------
        public static int Len(string valText)
        {
            return valText == null ? 0 : valText.Length;
        }
        //-------------------------------------------------------------------------------------
        public static int Len(string valText, bool valTrimFirst)
        {
            // With valTrimFirst the length is measured after Trim, so "  ab " counts as 2 and a
            // text of only spaces counts as 0.
            return valTrimFirst ? Len(Trim(valText)) : Len(valText);
        }
        //-------------------------------------------------------------------------------------
        public static string Mid(string valText, int valStartAt, int valLength)
        {
            int actualLength = Len(valText);
            // A negative start is moved to 0 rather than rejected, so Mid("abc", -5, 2) returns
            // "ab".
            if (valStartAt < 0)
            {
                valStartAt = 0;
            }
            // Null or empty text, a start past the end and a length of zero or less all return an
            // empty string instead of letting Substring throw.
            if (actualLength == 0 || valStartAt >= actualLength || valLength <= 0)
            {
                return "";
            }
            // The length is clipped to what is left of the text: Mid("abcdef", 4, 10) has only 2
            // characters left after position 4, so it returns "ef".
            if (valStartAt + valLength > actualLength)
            {
                valLength = actualLength - valStartAt;
            }
            return valText.Substring(valStartAt, valLength);
        }
        //-------------------------------------------------------------------------------------
        public static string Mid(string valText, int valStartAt)
        {
            // Passing the whole length as the count always covers the rest of the text, and the
            // clipping in Mid reduces it, so Mid("abcdef", 2) returns "cdef".
            return Mid(valText, valStartAt, Len(valText));
        }
        //-------------------------------------------------------------------------------------
        public static string SubString(string valText, int valStartAt)
        {
            return Mid(valText, valStartAt);
        }
        //-------------------------------------------------------------------------------------
        public static string Left(string valText, int valLength)
        {
            return Mid(valText, 0, valLength);
        }
        //-------------------------------------------------------------------------------------
        public static string Right(string valText, int valLength)
        {
            int actualLength = Len(valText);
            // A length at least as long as the text returns the whole text, with null becoming "".
            // Otherwise Mid starts that many characters from the end: Right("abcdef", 2) calls
            // Mid(text, 4, 2) and returns "ef". A negative length gives a start past the end, so
            // the result is "".
            return valLength >= actualLength ? (valText ?? "") : Mid(valText, actualLength - valLength, valLength);
        }
        //-------------------------------------------------------------------------------------
        public static string Trim(string valText)
        {
            return valText == null ? "" : valText.Trim();
        }
        //-------------------------------------------------------------------------------------
        public static string UCase(string valText)
        {
            return valText == null ? "" : valText.ToUpper();
        }
        //-------------------------------------------------------------------------------------
        public static string LCase(string valText)
        {
            return valText == null ? "" : valText.ToLower();
        }
        //-------------------------------------------------------------------------------------
        public static string Space(int valN)
        {
            return NCar(' ', valN);
        }
        //-------------------------------------------------------------------------------------
        public static string NCar(char valChar, int valN)
        {
            // Zero or negative counts give "" instead of the exception the string constructor
            // would raise.
            return valN > 0 ? new string(valChar, valN) : "";
        }
        //-------------------------------------------------------------------------------------
        public static string NCar(string valText, int valN)
        {
            // Only the first character of valText is repeated, so NCar("ab", 3) returns "aaa".
            return Len(valText) == 0 ? "" : NCar(valText[0], valN);
        }
        //-------------------------------------------------------------------------------------
        public static int InStr(string valSource, string valTextToSearch, int valStartAt, bool valCaseSensitive)
        {
            int sourceLength = Len(valSource);
            // Empty source, empty search text and an out-of-range start all return -1 before
            // IndexOf runs, so callers never get an exception or a match on an empty search text.
            if (sourceLength == 0 || Len(valTextToSearch) == 0 || valStartAt < 0 || valStartAt >= sourceLength)
            {
                return -1;
            }
            // The comparison is ordinal, and the case-insensitive variant uses ordinal ignore-case
            // rather than culture rules.
            return valSource.IndexOf(valTextToSearch, valStartAt,
                valCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }
        //-------------------------------------------------------------------------------------
        public static int InStr(string valSource, string valTextToSearch, int valStartAt)
        {
            return InStr(valSource, valTextToSearch, valStartAt, true);
        }
        //-------------------------------------------------------------------------------------
        public static int InStr(string valSource, string valTextToSearch, bool valCaseSensitive)
        {
            return InStr(valSource, valTextToSearch, 0, valCaseSensitive);
        }
        //-------------------------------------------------------------------------------------
        public static int InStr(string valSource, string valTextToSearch)
        {
            return InStr(valSource, valTextToSearch, 0, true);
        }
        //-------------------------------------------------------------------------------------
        public static int IndexOf(string valSource, string valTextToSearch)
        {
            return InStr(valSource, valTextToSearch, 0, true);
        }
        //-------------------------------------------------------------------------------------
        public static string Replace(string valText, string valOldValue, string valNewValue)
        {
            // An empty old value returns the text unchanged, because String.Replace rejects an
            // empty old value. A null new value is treated as "", so every match is removed.
            if (Len(valText) == 0 || Len(valOldValue) == 0)
            {
                return valText ?? "";
            }
            return valText.Replace(valOldValue, valNewValue ?? "");
        }
        //-------------------------------------------------------------------------------------
        // Elimina los caracteres desde valStartAt hasta valLastOffset posiciones más allá (inclusive): los llamadores
        // pasan la distancia del último carácter a borrar, p. ej. la de la llave que cierra una variable.
        public static string Delete(string valText, int valStartAt, int valLastOffset)
        {
            // lastOffset + 1 characters are removed. For example, Delete("a{x}b", 1, 2) keeps Left
            // "a" and Mid from position 4, which is "b", and returns "ab". Math.Max stops an
            // offset below -1 from moving the cut backwards, so such an offset removes nothing.
            return Left(valText, valStartAt) + Mid(valText, valStartAt + Math.Max(valLastOffset + 1, 0));
        }
        //-------------------------------------------------------------------------------------
        // Elimina todas las apariciones de valTextToDelete.
        public static string Delete(string valText, string valTextToDelete, bool valCaseSensitive)
        {
            // Matching goes through InStr, so an empty or null valTextToDelete finds nothing and
            // the text comes back unchanged, apart from null becoming "".
            int pos = InStr(valText, valTextToDelete, 0, valCaseSensitive);
            while (pos >= 0)
            {
                valText = Delete(valText, pos, Len(valTextToDelete) - 1);
                // The search restarts at the position where the removed text was, so text that is
                // joined up by the removal is also found. Once that position reaches the end,
                // InStr returns -1 and the loop stops.
                pos = InStr(valText, valTextToDelete, pos, valCaseSensitive);
            }
            return valText ?? "";
        }
        //-------------------------------------------------------------------------------------
        public static string InsertAt(string valText, string valTextToInsert, int valPosition)
        {
            // Positions are clamped by Left and Mid. A position past the end appends
            // valTextToInsert, and a negative position puts it in front of the whole text.
            return Left(valText, valPosition) + valTextToInsert + Mid(valText, valPosition);
        }
        //-------------------------------------------------------------------------------------
        public static string[] Split(string valText, string valDelimiter)
        {
            // A null text is split as "", which gives an array with one empty element rather than
            // null.
            return (valText ?? "").Split(new string[] { valDelimiter }, StringSplitOptions.None);
        }
        //-------------------------------------------------------------------------------------
        public static string[] Split(string valText, char valDelimiter)
        {
            return (valText ?? "").Split(valDelimiter);
        }
        //-------------------------------------------------------------------------------------
        // Texto hasta el primer delimitador (o todo el texto si no lo tiene).
        public static string FirstToken(string valText, string valDelimiter)
        {
            int pos = InStr(valText, valDelimiter);
            // A missing or empty delimiter makes InStr return -1, so the whole text is returned.
            // Otherwise the text before the first match is returned, so FirstToken("a;b;c", ";")
            // gives "a".
            return pos < 0 ? (valText ?? "") : Left(valText, pos);
        }
        //-------------------------------------------------------------------------------------
        public static bool S1IsEqualToS2(this string valS1, string valS2)
        {
            // Null and "" compare as equal. The comparison ignores case and uses the current
            // culture.
            return string.Compare(valS1 ?? "", valS2 ?? "", true, CultureInfo.CurrentCulture) == 0;
        }
        //-------------------------------------------------------------------------------------
        public static bool IsNullOrEmpty(this string valText)
        {
            return string.IsNullOrEmpty(valText);
        }
        //-------------------------------------------------------------------------------------
        // Con valTrimFirst, un texto de solo espacios cuenta como vacío.
        public static bool IsNullOrEmpty(this string valText, bool valTrimFirst)
        {
            return Len(valText, valTrimFirst) == 0;
        }
        //-------------------------------------------------------------------------------------
        // Indica si valS1 está contenido en valS2 (sin distinguir mayúsculas).
        public static bool S1IsInS2(string valS1, string valS2)
        {
            // An empty valS1 returns false even though "" could be said to be contained in
            // anything, and the search ignores case.
            return Len(valS1) > 0 && InStr(valS2, valS1, 0, false) >= 0;
        }
        //-------------------------------------------------------------------------------------
        public static bool S1StartsWithS2(string valS1, string valS2)
        {
            // The match must be at position 0. An empty prefix returns false, and so does a text
            // shorter than the prefix, because InStr then finds nothing.
            return Len(valS2) > 0 && InStr(valS1, valS2, 0, false) == 0;
        }
        //-------------------------------------------------------------------------------------
        public static bool IsATextTheStartOfTheOtherOne(string valStart, string valText)
        {
            // The arguments are passed in reverse order, because here the prefix comes first.
            return S1StartsWithS2(valText, valStart);
        }
        //-------------------------------------------------------------------------------------
        // Compara versiones del tipo "1.2.10" parte por parte (numérica cuando se puede).
        private static int CompareVersions(string valS1, string valS2)
        {
            string[] parts1 = Split(Trim(valS1), '.');
            string[] parts2 = Split(Trim(valS2), '.');
            // The loop runs over the longer of the two lists, and a missing part counts as "0", so
            // "1.2" and "1.2.0" are equal.
            for (int i = 0; i < Math.Max(parts1.Length, parts2.Length); i++)
            {
                string p1 = i < parts1.Length ? parts1[i] : "0";
                string p2 = i < parts2.Length ? parts2[i] : "0";
                long n1, n2;
                // When both parts parse as whole numbers they are compared by value, so "1.2.10"
                // is greater than "1.2.9". Otherwise they are compared as text, ignoring case. The
                // first part that differs decides the result.
                int result = long.TryParse(p1, out n1) && long.TryParse(p2, out n2)
                    ? n1.CompareTo(n2)
                    : string.Compare(p1, p2, StringComparison.OrdinalIgnoreCase);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
        //-------------------------------------------------------------------------------------
        public static bool S1IsGreaterThanS2(string valS1, string valS2)
        {
            return CompareVersions(valS1, valS2) > 0;
        }
        //-------------------------------------------------------------------------------------
        public static bool S1IsLessThanS2(string valS1, string valS2)
        {
            return CompareVersions(valS1, valS2) < 0;
        }
        //-------------------------------------------------------------------------------------
        // Elimina de valText cada aparición de los caracteres de valChars.
        public static string EraseCharacter(string valText, string valChars)
        {
            // A null valChars becomes an empty array, so nothing is removed.
            return EraseInvalidCharsFromText(valText, (valChars ?? "").ToCharArray());
        }
        //-------------------------------------------------------------------------------------
        public static string EraseInvalidCharsFromText(string valText, string valInvalidChars)
        {
            // This passes through EraseCharacter to the char-array overload. The two string
            // overloads do not call each other in a loop.
            return EraseCharacter(valText, valInvalidChars);
        }
        //-------------------------------------------------------------------------------------
        public static string EraseInvalidCharsFromText(string valText, char[] valInvalidChars)
        {
            string retValue = valText ?? "";
            foreach (char c in valInvalidChars)
            {
                // Each listed character is removed from every position where it occurs, not only
                // from the ends.
                retValue = retValue.Replace(c.ToString(), "");
            }
            return retValue;
        }
        //-------------------------------------------------------------------------------------
        public static string CleanFromCharsToLeft(string valText, string valChars)
        {
            // If valChars is null or empty, TrimStart gets an empty array and removes leading
            // white space instead.
            return (valText ?? "").TrimStart((valChars ?? "").ToCharArray());
        }
        //-------------------------------------------------------------------------------------
        public static string CleanFromCharsInBothSides(string valText, string valChars)
        {
            // The same rule as CleanFromCharsToLeft applies: no characters given means white space
            // is trimmed from both ends.
            return (valText ?? "").Trim((valChars ?? "").ToCharArray());
        }
    }
}
