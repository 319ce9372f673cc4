/*
 * Provides static decimal helpers for rounding and truncating to a number of decimals, rounding
 * cents to steps of five, picking the larger of two values, absolute values and pseudo-random
 * integers. Rounding and truncation both go through LibConvert text conversion: the value is
 * formatted as a string and parsed back. TruncTo2DecAndRoudCents and PowNDecimalsAndTruncValue
 * build on TruncToNDecimals. The class keeps no state, so calls can be made in any order.
 */
using System;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    public class LibMath
    {
        //-------------------------------------------------------------------------------------
        protected LibMath()
            : base()
        {
        }
        //-------------------------------------------------------------------------------------
        public static decimal RoundToNDecimals(decimal valValue, int valDecimalDigits)
        {
            // Rounds by formatting the value with valDecimalDigits decimals and parsing the text
            // back, so the rounding rule is whatever LibConvert.ToStr applies.
            decimal ret;
            string mRetTxt;
            // Zero returns at once, without the text round trip.
            if (valValue == 0)
            {
                ret = 0;
            }
            else
            {
                mRetTxt = LibConvert.ToStr(valValue, valDecimalDigits);
                ret = LibConvert.ToDec((mRetTxt), valDecimalDigits);
            }
            return ret;
        }
        //-------------------------------------------------------------------------------------
        public static decimal TruncToNDecimals(decimal valValue, int valNDecimals)
        {
            decimal ret;
            string mRetTxt;
            if (valValue == 0)
            {
                ret = 0;
            }
            else
            {
                // mUnit is 10^N, computed in double and then converted; with N=2, 12.3456 * 100 =
                // 1234.56, which truncates toward zero to 1234, and dividing by 100 gives 12.34.
                decimal mUnit = LibConvert.ToDec(Math.Pow(10, valNDecimals));
                // The truncated value is formatted with one more decimal than kept, for example
                // 12.340 for N=2, and the next step deletes that last character to leave 12.34.
                mRetTxt = LibConvert.ToStr(Math.Truncate(valValue * mUnit) / mUnit, valNDecimals + 1);
                mRetTxt = LibString.Delete(mRetTxt, mRetTxt.Length - 1, 1);
                ret = LibConvert.ToDec((mRetTxt), valNDecimals);
            }
            return ret;
        }

        //-------------------------------------------------------------------------
        // Genera un número random entre 0 y 9999, para uso interno de las otras funciones
        public static int GenerateRandomNumber()
        {
            // A new Random is created on every call, and Next(9999) returns a value from 0 to 9998
            // because its bound is exclusive.
            return new Random().Next(9999);
        }
        //-------------------------------------------------------------------------
        // Genera un número entero random entre valRangeFrom y valRangeTo
        public static int GenerateIntRandomNumberInRange(int valRangeFrom, int valRangeTo)
        {
            // La funcion es muy simple porque a mi entender GenerateRandomNumber() 
            // genera consistentemente números dentro del rango 0..9.999.
            // Solo debe ponderarse el resultado de generate random number
            // dentro del rango (rangeTo-rangeFrom).
            return ((valRangeTo - valRangeFrom) * GenerateRandomNumber()) / 10000 + valRangeFrom;
        }
        //-------------------------------------------------------------------------
        // Retorna el valor máximo de los dos pasados como argumento
        public static decimal MaxDecimal(decimal valValue1, decimal valValue2)
        {
            decimal ret = 0;
            // On equal inputs the first argument is returned.
            if (valValue1 >= valValue2)
            {
                ret = valValue1;
            }
            else
            {
                ret = valValue2;
            }
            return ret;
        }
        //-------------------------------------------------------------------------
        public static decimal Abs(decimal valValue)
        {
            // If LibConvert.IsNull reports the value as null, the result is 0 instead of an
            // absolute value.
            if (LibConvert.IsNull(valValue))
            {
                return 0;
            }
            return Math.Abs(valValue);
        }
        //-------------------------------------------------------------------------
        public static decimal TruncTo2DecAndRoudCents(decimal valMonto)
        {
            bool bolWasInsideUpperRound;
            int intNum, intNumCents;
            string strDecimals, strNumWithOutCents, strNum;
            decimal decNumberReteurn, decAmountCents;
            int intPoint;

            bolWasInsideUpperRound = false;
            intNum = 0;
            strDecimals = "";
            decNumberReteurn = 0;
            intNumCents = 0;
            decAmountCents = 0;
            strNumWithOutCents = "";
            strNum = "";
            intPoint = 0;
            // The separator is later searched for in the NumToString text to split off the whole
            // part, so it has to match what that formatting produces.
            string strDecSep = LibConvert.CurrentDecimalSeparator();

            // The sign is set aside and all work is done on the absolute value, so -12.37 gives
            // -12.40, mirroring 12.37.
            decimal decSign = valMonto < 0 ? -1 : 1;
            valMonto = LibMath.TruncToNDecimals(Math.Abs(valMonto), 2);
            // The last two characters of the two-decimal text are the cents: for 12.37 they are
            // "37", so intNum (tens of cents) is 3 and intNumCents (units of cents) is 7.
            strDecimals = LibConvert.NumToString(valMonto, 2);
            strDecimals = LibString.Mid(strDecimals, LibString.Len(strDecimals) - 2, 2);
            intNum = LibConvert.ToInt(LibString.Mid(strDecimals, 0, 1));
            intNumCents = LibConvert.ToInt(LibString.Mid(strDecimals, 1, 1));

            // Convert intNumCents: 
            //  De    0 a 3 --> 00
            //  De    4 a 6 --> 05
            //  De    7 a 9 --> 00 y suba 1 al valor de intNum
            if (intNumCents >= 0 && intNumCents <= 3)
            {
                intNumCents = 0;
            }
            else if (intNumCents > 3 && intNumCents <= 6)
            {
                intNumCents = 5;
            }
            else if (intNumCents >= 7)
            {
                intNumCents = 0;
                bolWasInsideUpperRound = true;
            }

            // A units digit of 7 to 9 carries into the tens digit, so 12.37 becomes 12.40. When
            // the tens digit is already 9 the carry goes to the whole part instead: for 12.98,
            // valMonto becomes 13.98 and the cents become 00, which gives 13.00.
            if (bolWasInsideUpperRound)
            {
                if (intNum == 9)
                {
                    valMonto += 1;
                    intNum = 0;
                }
                else
                    intNum += 1;
            }


            // The cents are rebuilt from the two digits, for example (4 * 10 + 0) / 100 = 0.40.
            decAmountCents = (decimal)(intNum * 10);
            decAmountCents += (decimal)intNumCents;
            decAmountCents = decAmountCents / 100;

            // The text of valMonto is cut at the decimal separator to get the whole part (12 for
            // 12.37, or 13 after a carry from 12.98). The rebuilt cents are then added to it, so
            // 12.33 gives 12.30 and 12.34 gives 12.35.
            strDecimals = LibConvert.NumToString(valMonto, 2);
            intPoint = LibString.IndexOf(strDecimals, strDecSep);
            strNumWithOutCents = LibString.Mid(strDecimals, 0, intPoint);
            decNumberReteurn = LibConvert.ToDec(strNumWithOutCents, 2);
            decNumberReteurn = decNumberReteurn + decAmountCents;
            decNumberReteurn = LibMath.TruncToNDecimals(decNumberReteurn, 2);

            return decNumberReteurn * decSign;
        }
        //------------------------------------------------------------
        public static decimal PowNDecimalsAndTruncValue(decimal valValue, int valDecimals, bool valPowUp)
        {
            // Ignorar todos los decimales por encima de valDecimals
            // Luego segun valPowUp subir o bajar el valor de esa unidad.
            //
            // Ej.:
            // Si valDecimals=3 y
            // Si valValue=1.456452, el valor de retorno será 1.457 para powUp=1 y 1.456 para powUp=0

            decimal ret, unidad;
            // Adding half a unit of the last kept decimal before truncating rounds half up: with 3
            // decimals, 1.4566 + 0.0005 = 1.4571, which truncates to 1.457, while 1.4564 gives
            // 1.456.
            decimal valPower = 0.5m;

            if (valPowUp == true)
            {
                // With 0.9 of a unit, the last kept digit goes up whenever the dropped part is at
                // least 0.1 unit: 1.4561 + 0.0009 gives 1.457, but 1.45609 + 0.0009 = 1.45699
                // stays 1.456.
                valPower = 0.9m;
            }
            // Math.Pow(10, valDecimals) me retorna en algunos casos un valor double con una solo cifra significativa: 1E+3 
            unidad = LibConvert.ToDec(Math.Pow(10, valDecimals));

            // The absolute value is used, so negatives round the same way as positives; -1.4566
            // becomes 1.457 here and the sign is restored below.
            ret = LibMath.TruncToNDecimals(Math.Abs(valValue) + (valPower / unidad), valDecimals);

            if (valValue < 0)
                ret = ret * -1;

            return ret;
        }
        //------------------------------------------------------------
        public static decimal PowNDecimalsAndTruncValue(decimal valValue, int valDecimals)
        {
            // Passing false picks the half-unit step, that is, ordinary round-half-up to
            // valDecimals.
            return (PowNDecimalsAndTruncValue(valValue, valDecimals, false));
        }
        //------------------------------------------------------------
    }
    //-------------------------------------------------------------------------------------
}
