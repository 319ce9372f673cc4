/*
 * A search: a list of conditions and nested searches, each joined to what comes before it by its
 * logic operator (And binds; None makes it an alternative, joined with OR). Invalid or empty parts
 * are not added. ToScript writes the search as the text of a WHERE clause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TelneVan.Aos.Base {
   public class LibSearchCriteria : IEnumerable {
      private readonly List<object> _Items = new List<object>();
      private readonly List<eLogicOperatorType> _Operators = new List<eLogicOperatorType>();

      public int Count {
         get { return _Items.Count; }
      }

      public bool IsValid {
         get {
            if (_Items.Count == 0) {
               return false;
            }
            foreach (object vItem in _Items) {
               LibBinaryOperatorExpression vExpression = vItem as LibBinaryOperatorExpression;
               if (vExpression != null && !vExpression.IsValid) {
                  return false;
               }
               LibSearchCriteria vCriteria = vItem as LibSearchCriteria;
               if (vCriteria != null && !vCriteria.IsValid) {
                  return false;
               }
            }
            return true;
         }
      }

      public void Add(LibBinaryOperatorExpression valExpression) {
         if (valExpression != null && valExpression.IsValid) {
            _Items.Add(valExpression);
            _Operators.Add(valExpression.LogicOperator);
         }
      }

      /// <summary>
      /// The column equal to the value.
      /// </summary>
      public void Add(string valMember, object valValue) {
         Add(new LibBinaryOperatorExpression(valMember, eBooleanOperatorType.EqualThan, valValue));
      }

      public void Add(LibSearchCriteria valCriteria) {
         Add(valCriteria, eLogicOperatorType.And);
      }

      public void Add(LibSearchCriteria valCriteria, eLogicOperatorType valLogicOperator) {
         if (valCriteria != null && valCriteria != this && valCriteria.IsValid) {
            _Items.Add(valCriteria);
            _Operators.Add(valLogicOperator);
         }
      }

      /// <summary>
      /// The search for one column and value: a text with an asterisk compares with Like, any
      /// other value with equal.
      /// </summary>
      public static LibSearchCriteria CreateCriteria(string valMember, object valValue) {
         LibSearchCriteria vResult = new LibSearchCriteria();
         eBooleanOperatorType vOperator = eBooleanOperatorType.EqualThan;
         string vText = valValue as string;
         if (vText != null && vText.Contains("*")) {
            vOperator = eBooleanOperatorType.Like;
         }
         vResult.Add(new LibBinaryOperatorExpression(valMember, vOperator, valValue));
         return vResult;
      }

      public static LibSearchCriteria CreateCriteriaFromText(string valMember, string valText) {
         return CreateCriteriaFromText(valMember, valText, typeof(string));
      }

      /// <summary>
      /// The search for one column from the text the user typed, converted to the column's type; a
      /// text that does not convert gives an empty search.
      /// </summary>
      public static LibSearchCriteria CreateCriteriaFromText(string valMember, string valText, Type valType) {
         if (LibString.IsNullOrEmpty(valText, true)) {
            return new LibSearchCriteria();
         }
         Type vType = valType == null ? typeof(string) : (Nullable.GetUnderlyingType(valType) ?? valType);
         object vValue;
         try {
            if (vType == typeof(string) || valText.Contains("*")) {
               vValue = valText;
            } else if (vType == typeof(bool)) {
               vValue = LibConvert.SNToBool(valText) || LibString.S1IsEqualToS2(valText, "true");
            } else if (vType == typeof(DateTime)) {
               vValue = LibConvert.ToDate(valText);
            } else if (vType.IsEnum) {
               vValue = Enum.Parse(vType, valText, true);
            } else {
               vValue = Convert.ChangeType(valText, vType, CultureInfo.CurrentCulture);
            }
         } catch (FormatException) {
            return new LibSearchCriteria();
         } catch (ArgumentException) {
            return new LibSearchCriteria();
         } catch (OverflowException) {
            return new LibSearchCriteria();
         }
         return CreateCriteria(valMember, vValue);
      }

      /// <summary>
      /// The WHERE text of the search (without the word WHERE). Nested searches are put in
      /// parentheses. With valAsSqlValues the values are SQL literals.
      /// </summary>
      public string ToScript(bool valAsSqlValues) {
         StringBuilder vResult = new StringBuilder();
         for (int i = 0; i < _Items.Count; i++) {
            string vPart;
            LibSearchCriteria vCriteria = _Items[i] as LibSearchCriteria;
            if (vCriteria != null) {
               vPart = "(" + vCriteria.ToScript(valAsSqlValues) + ")";
            } else {
               vPart = ((LibBinaryOperatorExpression)_Items[i]).ToScript(valAsSqlValues);
            }
            if (vResult.Length > 0) {
               vResult.Append(_Operators[i] == eLogicOperatorType.And ? " AND " : " OR ");
            }
            vResult.Append(vPart);
         }
         return vResult.ToString();
      }

      public IEnumerator GetEnumerator() {
         return _Items.GetEnumerator();
      }
   }
}
