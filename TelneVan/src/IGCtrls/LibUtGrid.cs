/*
 * Static helpers for a grid: checking and normalizing typed dates, filtering key presses for date
 * and number entry, inserting a blank row into a DataTable at a 1-based position, and formatting
 * numbers. IsDate matches the text against a day-month-year pattern, rewrites it through
 * AutocompleteDate and then lets DateTime.Parse decide. NumToStr formats with a fresh culture.
 * That culture takes its group and decimal separators from how the current culture prints a sample
 * decimal, read with the Mid, Right and Len string helpers. No state is shared, and every member
 * is static.
 */
using System;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.Globalization;


namespace TelneVan.IGCtrls
{
    internal class LibUtGrid
    {
        /// <summary>
        /// Returns true only when the text contains a day-month-year shaped run and DateTime.Parse,
        /// using the current culture, accepts it after AutocompleteDate has expanded the year. The
        /// ref argument is overwritten with the normalized text whenever the pattern matches, even
        /// if parsing then fails, so "3/4/21" comes back as "3/4/2021". Null input makes
        /// Regex.IsMatch throw, and the catch turns that into false.
        /// </summary>
        public static bool IsDate(ref string refValue)
        {
            // Inside the brackets " -/" is a character range from space to slash, so any character
            // in that span (including space, '-', '.' and '/') counts as a separator. The last
            // group allows one to four year digits.
            string strPattern = @"\d{1,2}[ -/]\d{1,2}[ -/]\d{1,4}";
            try
            {
                // IsMatch is not anchored, so the date shape may appear anywhere inside a longer
                // string.
                if (Regex.IsMatch(refValue, strPattern))
                {
                    refValue = LibUtGrid.AutocompleteDate(refValue, false, false, true);
                    // The parsed value is discarded; only whether Parse throws matters.
                    DateTime dt = DateTime.Parse(refValue);

                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

          /// <summary>
          /// Key filter for date boxes: accepts backspace, anything Char.IsNumber treats as a
          /// digit, and '/'. It rejects '-', '.' and every other character.
          /// </summary>
          public static bool  KeyIsValidForDate( char valValue)
        {
            bool result = false;

            if (KeyChrIsBackSpace(valValue))
            {
                result = true;
            }
            else if (KeyChrIsNumeric(valValue, false/*valAcceptDecimals*/, false/*valAcceptNegative*/))
            {
                result = true;
            }
            else if (valValue == '/')
            {
                result = true;
            }

            return result;
        } 

          private  static  bool KeyChrIsBackSpace (char  valValue)
          {
              // Compares the first byte of the character's Encoding.Default form with 8, the
              // backspace control code.
              return (LibUtGrid.ToAsc(valValue.ToString()) == 8);
        } 
        /// <summary>
        /// Returns only the first byte of the encoded text, so a character that encodes to several
        /// bytes yields just its lead byte. An empty string would throw on the index.
        /// </summary>
        private  static byte  ToAsc ( string   valValue)
        {
            byte result;
            System.Text.Encoding encoding1 = System.Text.Encoding.Default;
            byte[] chrArr1 = encoding1.GetBytes(valValue);
            result = chrArr1[0];
            return result;
        } 
        
      /// <summary>
      /// Backspace and Char.IsNumber digits always pass. '-' and '.' pass only when the matching
      /// flag is set, and any other character is rejected.
      /// </summary>
      private  static  bool KeyChrIsNumeric (char  valValue, bool  valAcceptDecimals, bool  valAcceptNegative)
        {
            bool result = false;

            if (KeyChrIsBackSpace(valValue))
            {
                result = true;
            }
            else if (Char.IsNumber(valValue))
            {
                result = true;
            }
            else if (valValue == '-')
            {
                result = valAcceptNegative;
            }
            else if (valValue == '.')
            {
                result = valAcceptDecimals;
            }
            return result;
        }

          /// <summary>
          /// Rebuilds a day/month/year string with '/' separators, optionally zero-padding the day
          /// and month and expanding the year to four digits. With all three flags, "5-3-99"
          /// becomes "05/03/1999". Parts after the third are dropped. A failure such as fewer than
          /// three parts, a non-numeric year or null input is swallowed, and the input is returned
          /// after dash replacement.
          /// </summary>
          public static  string AutocompleteDate( string     valValue, 
                                     bool       valAutocompleteDay, 
                                     bool       valAutocompleteMonth, 
                                     bool       valAutocompleteYear)

        {
            string result;
            try
            {
                

                // Dashes become slashes first so both separators split the same way. Spaces are
                // not replaced, so "5 3 99" yields a single part and ends in the catch.
                valValue = LibUtGrid.Replace(valValue, "-", "/");

                string[] arrayValue =
                valValue.Split(new Char[] { ('/') });

                if (valAutocompleteDay == true)
                {
                    // A part shorter than two characters gets one leading zero, so "5" becomes
                    // "05" and an empty part becomes "0".
                    if (arrayValue[0].Length < 2)
                    {
                        result = "0" + arrayValue[0];
                    }
                    else
                    {
                        result = arrayValue[0];
                    }
                }
                else
                {
                    result = arrayValue[0];
                }

                if (valAutocompleteMonth == true)
                {
                    if (arrayValue[1].Length < 2)
                    {
                        result = result + "/0" + arrayValue[1];
                    }
                    else
                    {
                        result = result + "/" + arrayValue[1];
                    }
                }
                else
                {
                    result = result + "/" + arrayValue[1];
                }

                if (valAutocompleteYear == true)
                {
                    // Convert.ToInt32 throws on an empty or non-numeric year, which sends control
                    // to the catch.
                    int flYear = Convert.ToInt32(arrayValue[2]);

                    // Two-digit pivot: 0-69 map to 2000-2069 and 70-99 map to 1970-1999, so 45
                    // becomes 2045 and 85 becomes 1985.
                    if (flYear < 100)
                    {
                        if (flYear < 70)
                        {
                            flYear = 2000 + flYear;
                        }
                        else
                        {
                            flYear = 1900 + flYear;
                        }
                    }
                    // The year is then clamped to 1900..2079, so a three-digit year such as 150
                    // becomes 1900 and 2100 becomes 2079.
                    if (flYear < 1900)
                    {
                        flYear = 1900;
                    }
                    else if (flYear > 2079)
                    {
                        flYear = 2079;
                    }
                    result = result + "/" + flYear.ToString();
                }
                else
                {
                    result = result + "/" + arrayValue[2];
                }
            }
            catch
            {
                // valValue was already reassigned by the dash replacement, so the fallback is that
                // form, not the caller's text.
                result = valValue;
            }

            return result;
        }


          /// <summary>
          /// Leaves the text unchanged when any of the three strings is empty. A null argument
          /// throws on Length.
          /// </summary>
          private static  string Replace(string valOriginalText, string valTextToSearch, string valTextForReplace)
          {
              string result = valOriginalText;
              if ((valOriginalText.Length > 0) && (valTextToSearch.Length > 0) && (valTextForReplace.Length > 0))
              {
                  result = valOriginalText.Replace(valTextToSearch, valTextForReplace);
              }
              return result;
          } 
        

 


        /// <summary>
        /// Rebuilds the table in place so that a blank row sits at the 1-based position valAtPos,
        /// and always returns true. With rows A, B, C and valAtPos 2, index 0 (A) is copied back, a
        /// blank row is added, then indexes 1-2 (B, C) follow: A, blank, B, C. valAtPos 1 puts the
        /// blank first and Rows.Count + 1 appends it. Values outside 1..Rows.Count + 1 make the row
        /// indexing throw after the rows were cleared. An empty table just gets one blank row,
        /// whatever the position.
        /// </summary>
        public static bool InsertEmptyRowInDataTable(DataTable refDt,
                                             int valAtPos)
        {
            // Copy snapshots schema and rows, so the old rows can still be read after refDt is
            // cleared below.
            System.Data.DataTable dt = refDt.Copy();
            if (refDt.Rows.Count > 0)
            {
                refDt.Rows.Clear();
            }
            if (dt.Rows.Count > 0)
            {
                // The re-added rows are new DataRow objects filled by value, so each of them ends
                // up in the Added state.
                LibUtGrid.CopyRowsFromDt1ToDt2(dt, refDt, 0, (valAtPos - 1));
                refDt.Rows.Add(refDt.NewRow());
                LibUtGrid.CopyRowsFromDt1ToDt2(dt, refDt, (valAtPos - 1), dt.Rows.Count);
            }
            else
            {
                refDt.Rows.Add(refDt.NewRow());
            }
            return true;
        }

          /// <summary>
          /// Appends source rows in the half-open range [valFromRowIndex, valToRowIndex) to refDt2.
          /// A valToRowIndex of zero or less copies nothing, which is how the first call in
          /// InsertEmptyRowInDataTable skips itself when the blank row goes first.
          /// </summary>
          private static  void CopyRowsFromDt1ToDt2(DataTable refDt1, DataTable refDt2, int valFromRowIndex, int valToRowIndex)
          {
              if (valToRowIndex > 0)
              {
                  for (int i = valFromRowIndex; i < valToRowIndex; i++)
                  {
                      LibUtGrid.AddNewRowToDataTableAndFillItWithSourceValues(refDt2, refDt1.Rows[i]);
                  }
              }
          } 
        /// <summary>
        /// Copies by column index up to the target's column count, so the source row needs at least
        /// that many columns, in the same order.
        /// </summary>
        private static  void AddNewRowToDataTableAndFillItWithSourceValues(DataTable refDataTable, DataRow valSourceRow)
        {
            DataRow row = refDataTable.NewRow();
            for (int i = 0; i < refDataTable.Columns.Count; i++)
            {
                row[i] = valSourceRow[i];
            }
            refDataTable.Rows.Add(row);
        } 

        /// <summary>
        /// Formats with "N": groups of three, valDecimalDigits decimals and the current culture's
        /// separators. Null and DBNull print as zero, and other values go through
        /// Convert.ToDecimal, which throws if they cannot convert. With ',' and '.' separators and
        /// 2 digits, 1234.5 becomes "1,234.50".
        /// </summary>
        public static string NumToStr( object      valValue, 
                        int     valDecimalDigits)
        {
            string result;
            decimal num = 0;
            if ((valValue != null) && (!Convert.IsDBNull(valValue)))
            {
                num = Convert.ToDecimal(valValue);
            }
            CultureInfo info = NumericCulture(valDecimalDigits);
            result = num.ToString("N", info);
            return result;
        } 

          /// <summary>
          /// Reads the group and decimal separators from the current culture and fixes the negative
          /// sign to '-'.
          /// </summary>
          private static  CultureInfo NumericCulture( int valDecimalDigits)
          {
              string valGroupSeparator = LibUtGrid.CurrentGroupSeparator();
              string valDecimalSeparator = LibUtGrid.CurrentDecimalSeparator();
              string valNegativeSign = "-";
              return NumericCulture(valGroupSeparator, valDecimalSeparator, valDecimalDigits, valNegativeSign);
          } 

          private static  CultureInfo NumericCulture(
                              string valGroupSeparator, 
                              string valDecimalSeparator, 
                              int valDecimalDigits,
                              string valNegativeSign)
          {
              // A culture built from the empty name starts from invariant settings and is
              // writable, so its NumberFormat can be changed without touching the current culture.
              CultureInfo result = new CultureInfo("", false);
              NumberFormatInfo info = result.NumberFormat;
              info.NumberDecimalDigits = valDecimalDigits;
              info.NumberDecimalSeparator = valDecimalSeparator;
              int[] numArray1 = new int[1];
              numArray1[0] = 3;
              info.NumberGroupSizes = numArray1;
              info.NumberGroupSeparator = valGroupSeparator;
              info.CurrencyDecimalDigits = valDecimalDigits;
              info.CurrencyDecimalSeparator = valDecimalSeparator;
              info.CurrencyGroupSeparator = valGroupSeparator;
              int[] numArray2 = new int[1];
              numArray2[0] = 3;
              info.CurrencyGroupSizes = numArray2;
              info.NegativeSign = valNegativeSign;
              return result;
          } 

          private static  string CurrentGroupSeparator()
          {
              // The sample is 3333.33 (333333 with scale 2). Under ',' and '.' separators "N"
              // prints "3,333.33", and the seventh character from the right is the group
              // separator. This relies on the current culture grouping by three, showing two
              // decimals and using one-character separators.
              string s = new decimal(333333, 0, 0, false, 2).ToString("N");
              string result = Mid(Right(s, 7), 0, 1);
              return result;
          } 
          private static  string CurrentDecimalSeparator()
          {
              // Same sample: the third character from the right of "3,333.33" is the decimal
              // separator.
              string s = new decimal(333333, 0, 0, false, 2).ToString("N");
              string result = Mid(Right(s, 3), 0, 1);
              return result;
          } 
          /// <summary>
          /// Zero-based substring that does not throw. A negative start is treated as 0. Null or
          /// empty text, a start past the end or a negative length give "". A length running past
          /// the end is cut to the tail, so Mid("abcdef", 4, 5) returns "ef".
          /// </summary>
          private static  string Mid(string valText, int valStartAt, int valLength)
          {
              string result;
              int num = Len(valText);
              if (valStartAt < 0)
              {
                  valStartAt = 0;
              }
              if (((num == 0) | (valStartAt < 0)) | (num < valStartAt) | (valLength < 0))
              {
                  result = "";
              }
              else if ((valStartAt + valLength) > num)
              {
                  if (valStartAt > num)
                  {
                      result = "";
                  }
                  else
                  {
                      result = valText.Substring(valStartAt, num - valStartAt);
                  }
              }
              else
              {
                  result = valText.Substring(valStartAt, valLength);
              }
              return result;
          } 

          /// <summary>
          /// Returns the last valLength characters, or "" when the text is null, empty or shorter.
          /// For example, Right("3,333.33", 7) is ",333.33".
          /// </summary>
          private static  string Right(string valText, int valLength)
          {
              string result;
              int num = Len(valText);
              if ((num > 0) && (num >= valLength))
              {
                  result = Mid(valText, num - valLength, valLength);
              }
              else
              {
                  result = "";
              }
              return result;
          }
          /// <summary>
          /// Null-safe length: null counts as 0.
          /// </summary>
          private static int Len(string valText)
          {
              int result = 0;
              if (valText != null)
              {
                  result = valText.Length;
              }
              return result;
          }

     
      }
}
