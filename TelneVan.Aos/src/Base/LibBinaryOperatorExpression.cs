/*
 * One search condition: a column (LeftOperand), a comparison and a value (RightOperand), joined to
 * the conditions before it by LogicOperator.
 */
using System;
using System.Globalization;

namespace TelneVan.Aos.Base {
   public class LibBinaryOperatorExpression {
      public LibBinaryOperatorExpression(string initMember, eBooleanOperatorType initOperator, object initValue)
         : this(initMember, initOperator, initValue, eLogicOperatorType.And) {
      }

      public LibBinaryOperatorExpression(string initMember, eBooleanOperatorType initOperator, object initValue, eLogicOperatorType initLogicOperator) {
         LeftOperand = initMember;
         Operator = initOperator;
         RightOperand = initValue;
         LogicOperator = initLogicOperator;
      }

      public object LeftOperand { get; private set; }
      public eBooleanOperatorType Operator { get; private set; }
      public object RightOperand { get; private set; }
      public eLogicOperatorType LogicOperator { get; private set; }

      /// <summary>
      /// A condition needs a column and a value; an empty text is no value.
      /// </summary>
      public bool IsValid {
         get {
            return LeftOperand != null && !LibString.IsNullOrEmpty(LeftOperand.ToString(), true)
               && RightOperand != null && !(RightOperand is string && LibString.IsNullOrEmpty((string)RightOperand, true));
         }
      }

      /// <summary>
      /// The condition as T-SQL. With valAsSqlValues the value is written as an SQL literal (text
      /// quoted, dates as yyyyMMdd, booleans as S/N); otherwise as plain text. In a Like the user's
      /// asterisks are SQL wildcards.
      /// </summary>
      public string ToScript(bool valAsSqlValues) {
         string vValue = ValueText(valAsSqlValues);
         string vOperator = Operator.GetDescription();
         return LeftOperand + " " + vOperator + " " + vValue;
      }

      private string ValueText(bool valAsSqlValues) {
         object vValue = RightOperand;
         string vText;
         bool vIsText = false;
         if (vValue is DateTime) {
            vText = ((DateTime)vValue).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            vIsText = true;
         } else if (vValue is bool) {
            vText = LibConvert.BoolToSN((bool)vValue);
            vIsText = true;
         } else if (vValue is Enum) {
            vText = Convert.ToInt32(vValue).ToString(CultureInfo.InvariantCulture);
         } else if (vValue is IFormattable) {
            vText = ((IFormattable)vValue).ToString(null, CultureInfo.InvariantCulture);
         } else {
            vText = vValue.ToString();
            vIsText = true;
         }
         if (Operator == eBooleanOperatorType.Like) {
            vText = vText.Replace("*", "%");
            if (!vText.Contains("%")) {
               vText = "%" + vText + "%";
            }
            vIsText = true;
         }
         if (valAsSqlValues && vIsText) {
            return "'" + vText.Replace("'", "''") + "'";
         }
         return vText;
      }
   }
}
