/*
 * Static helpers for int and string arrays: membership tests, backward search, splitting text into
 * fixed-width rows, and joining items into a delimited list. The string overloads try an exact
 * Array match first. If that fails, they compare every element with LibString.S1IsEqualToS2, so
 * matches that method accepts also count. A null array gives false or -1 instead of throwing,
 * except in ToList.
 */
using System;

namespace TelneVan.Base
{
   public class LibArray
   {
      /// <summary>
      /// The protected constructor keeps callers from creating instances; all members are static.
      /// </summary>
      protected LibArray() { }
      #region Métodos Estáticos

      public static bool Contains(int[] valArray, int valValue)
      {
         bool retVal = false;
         // A null array counts as not containing the value.
         if (valArray != null)
         {
            int pos = Array.IndexOf(valArray, valValue);
            retVal = (pos >= 0);
         }
         return retVal;
      }
      //Retorna true si el elemento existe en el array valArray, de lo contrario false
      public static bool Contains(string[] valArray, string valValue)
      {
         bool retVal = false;
         if (valArray != null)
         {
            int pos = Array.IndexOf(valArray, valValue);
            if (pos < 0)
            {
               // Runs only when the exact match failed, letting LibString.S1IsEqualToS2 decide
               // equality.
               foreach (string item in valArray)
               {
                  if (LibString.S1IsEqualToS2(item, valValue))
                  {
                     retVal = true;
                     break;
                  }
               }
            }
            else
            {
               retVal = true;
            }
         }
         return retVal;
      }
      //Convierte un string a un array de strings, donde cada strinl tiene una
      //longitud de valRowLength y la cantidad de renglones se determina por el
      //parámetro valRowCount.
      public static string[] ToStringArray(string valText, int valRowCount, int valRowLength)
      {
         // The result always has valRowCount entries. Row i starts at offset i * valRowLength, so
         // a row length of 3 gives offsets 0, 3 and 6.
         string[] retVal = new string[valRowCount];
         {
            int top = 0;
            for (int i = 0; i < valRowCount; i++)
            {
               retVal[i] = LibString.Mid(valText, top, valRowLength);
               top += valRowLength;
            }
         }
         return retVal;
      }
      //Devuelve la última posición del elemento valValue en el Array valArray,
      //iniciando la búsqueda hacia atrás desde la posición valStartAt.
      public static int LastIndexOf(int[] valArray, int valValue, int valStartAt)
      {
         int retVal = -1;
         int lastIndex;

         // A negative start becomes 0, so only element 0 is then searched.
         if (valStartAt >= 0)
         {
            lastIndex = valStartAt;
         }
         else
         {
            lastIndex = 0;
         }

         if (valArray != null)
         {
            retVal = Array.LastIndexOf(valArray, valValue, lastIndex);
         }
         return retVal;
      }
      public static int LastIndexOf(string[] valArray, string valValue, int valStartAt)
      {
         int retVal = -1;
         int lastIndex;

         if (valStartAt >= 0)
         {
            lastIndex = valStartAt;
         }
         else
         {
            lastIndex = 0;
         }

         if (valArray != null)
         {
            // The start is clamped to the last index, so a start past the end searches the whole
            // array backward.
            retVal = Array.LastIndexOf(valArray, valValue, Math.Min(lastIndex, valArray.Length - 1));
            if (retVal < 0)
            {
               // Repeats the search from the same clamped start using S1IsEqualToS2, returning the
               // highest index at or below it that matches.
               for (int i = Math.Min(lastIndex, valArray.Length - 1); i >= 0; i--)
               {
                  if (LibString.S1IsEqualToS2(valArray[i], valValue))
                  {
                     retVal = i;
                     break;
                  }
               }
            }
         }
         return retVal;
      }
      public static string ToList(string[] valArray, string valDelimiter, bool valIncludeEmptyItems)
      {
         string retVal = "";
         foreach (string item in valArray)
         {
            // With valIncludeEmptyItems false, null or empty items are skipped. Each kept item is
            // appended by LibText.AddElementToList using valDelimiter.
            if (valIncludeEmptyItems)
            {
               retVal = LibText.AddElementToList(retVal, item, valDelimiter);
            }
            else
            {
               if (LibString.Len(item) > 0)
               {
                  retVal = LibText.AddElementToList(retVal, item, valDelimiter);
               }
            }
         }
         return retVal;
      }
      #endregion // Métodos Estáticos
   }
}
