/*
 * Static date helpers used across the program: comparisons that look only at the calendar day,
 * validation and autocompletion of typed date text, differences in days, months or years, month
 * arithmetic, Spanish month names and long-date text. Text checks go through IsDate and a fixed
 * allowed range, and failures are reported through LibMsg when asked. Two static fields hold
 * shared state: a cached current day returned by Today, and a flag, set only through the internal
 * AllowDateGreaterThanToday setter, that DateIsGreaterThanToday reads before refusing a future
 * date.
 */
using System;
using System.Text.RegularExpressions;
using TelneVan.Base;

namespace TelneVan.Base {
	public class LibDate {

		/// <summary>
		/// Cached calendar day returned by Today; it starts at a placeholder and is replaced on the
		/// first call.
		/// </summary>
		private static DateTime mCurrentDate = new DateTime( 1900, 1, 1 );
		/// <summary>
		/// Read by DateIsGreaterThanToday; false means any date after today is rejected.
		/// </summary>
		private static bool mAllowDateGreaterThanToday = false;

		public LibDate() {
		}

		public static DateTime Today() {
			// Refreshes the cache only when the day has changed, so repeated calls within one day
			// return the same stored value and a call after midnight picks up the new day.
			if ( !F1IsEqualToF2( mCurrentDate, DateTime.Today ) ) {
				mCurrentDate = DateTime.Today;
			}
			return mCurrentDate;
		}

		public static string CurrentHourAsStr {
			get {
				return DateTime.Now.ToShortTimeString();
			}
		}

		/// <summary>
		/// Counts whole calendar months from valLower up to valHigher, expecting valLower to be the
		/// earlier date; the raw month difference is reduced by one when adding it overshoots.
		/// Example: 15 Jan to 10 Feb gives 1 raw month, 15 Jan plus one month is 15 Feb, which is
		/// after 10 Feb, so the result is 0.
		/// </summary>
		private static int MonthsBetween( DateTime valLower, DateTime valHigher ) {
			int Months = ( valHigher.Year - valLower.Year ) * 12 + valHigher.Month - valLower.Month;
			if ( Months > 0 && valLower.AddMonths( Months ) > valHigher ) {
				Months--;
			}
			return Months;
		}

		/// <summary>
		/// Dropping the time of day makes tick differences in DateDiff whole days.
		/// </summary>
		private static DateTime ToDateWithoutHour( DateTime valDate ) {
			return new DateTime( valDate.Year, valDate.Month, valDate.Day );
		}

		public static bool IsDate( object valExpression ) {
			bool Result = false;
			try {
				DateTime.Parse( valExpression.ToString() );
				Result = true;
			} catch ( FormatException ) {
				Result = false;
			}
			return Result;
		}

		public static bool IsValidTextForDate( string valValue, bool valShowMessage ) {
			bool Result = false;

			// The parse check comes first, so the range test only sees text that LibConvert.ToDate
			// can convert.
			if ( !IsDate( valValue ) ) {
				if ( valShowMessage ) {
					LibMsg.Warning( "El valor " + valValue + " no es una fecha válida." );
				}
			} else if ( !DateIsBetweenF1AndF2( LibConvert.ToDate( valValue ), new DateTime( 1900, 1, 1 ), new DateTime( 2079, 6, 6 ) ) ) {
				if ( valShowMessage ) {
					LibMsg.Warning( LibMsg.MsgValueExceedLimitsForDataType( valValue, "01/01/1900", "06/06/2079" ) );
				}
			} else {
				Result = true;
			}
			return Result;
		}

		public static bool F1IsEqualToF2( DateTime valF1, DateTime valF2 ) {
			// This and the following comparisons use .Date, so two values on the same day but at
			// different hours are equal.
			bool Result = valF1.Date == valF2.Date;
			return Result;
		}

		public static bool F1IsLessOrEqualThanF2( DateTime valF1, DateTime valF2 ) {
			bool Result = valF1.Date <= valF2.Date;
			return Result;
		}

		public static bool F1IsLessThanF2( DateTime valF1, DateTime valF2 ) {
			bool Result = valF1.Date < valF2.Date;
			return Result;
		}

		public static bool F1IsGreaterThanF2( DateTime valF1, DateTime valF2 ) {
			bool Result = valF1.Date > valF2.Date;
			return Result;
		}

		public static bool F1IsGreaterOrEqualThanF2( DateTime valF1, DateTime valF2 ) {
			bool Result = valF1.Date >= valF2.Date;
			return Result;
		}

		public static string MonthToName( int valMonth ) {
			// Any value outside 1 to 12 falls to the default and returns the January name.
			switch ( valMonth ) {
				case 1:
					return "Enero";
				case 2:
					return "Febrero";
				case 3:
					return "Marzo";
				case 4:
					return "Abril";
				case 5:
					return "Mayo";
				case 6:
					return "Junio";
				case 7:
					return "Julio";
				case 8:
					return "Agosto";
				case 9:
					return "Septiembre";
				case 10:
					return "Octubre";
				case 11:
					return "Noviembre";
				case 12:
					return "Diciembre";
				default:
					return "Enero";
			}
		}

		public static string LiteralForUnrecognizedDatePart {
			get {
				return "DATE PART NO RECONOCIDA";
			}
		}

		/// <summary>
		/// Case-insensitive because valPart is upper-cased first; AA and AAAA are accepted as
		/// aliases of YY and YYYY. An unknown part returns LiteralForUnrecognizedDatePart rather
		/// than throwing.
		/// </summary>
		public static string DatePartToStr( DateTime valDate, string valPart ) {
			string Result = "";
			valPart = LibString.UCase( valPart );

			if ( valPart == "M" ) {
				Result = LibConvert.ToStr( valDate.Month );
			} else if ( valPart == "MM" ) {
				// In the dd/MM/yyyy layout, counted from zero, the day starts at 0, the month at 3
				// and the last two year digits at 8; the MM, DD and YY branches cut those
				// two-character pieces.
				string DateInStr = LibConvert.ToStr( valDate, "dd/MM/yyyy" );
				Result = LibString.Mid( DateInStr, 3, 2 );
			} else if ( valPart == "MMM" ) {
				Result = MonthToName( valDate.Month );
			} else if ( valPart == "D" ) {
				Result = LibConvert.ToStr( valDate.Day );
			} else if ( valPart == "DD" ) {
				string DateInStr = LibConvert.ToStr( valDate, "dd/MM/yyyy" );
				Result = LibString.Mid( DateInStr, 0, 2 );
			} else if ( valPart == "AA" || valPart == "YY" ) {
				string DateInStr = LibConvert.ToStr( valDate, "dd/MM/yyyy" );
				Result = LibString.Mid( DateInStr, 8, 2 );
			} else if ( valPart == "AAAA" || valPart == "YYYY" ) {
				Result = LibConvert.ToStr( valDate.Year, "", "-" );
			} else {
				Result = LiteralForUnrecognizedDatePart;
			}
			return Result;
		}

		public static bool F1IsAtLeastOneYearGreaterThanF2( DateTime valF1, DateTime valF2 ) {
			DateTime F2PlusOneYear;
			bool Result = false;

			// Adding a year to a 29 February valF2 lands on 28 February, so the threshold there is
			// one day earlier.
			F2PlusOneYear = valF2.AddYears( 1 );
			Result = F1IsGreaterOrEqualThanF2( valF1, F2PlusOneYear );
			return Result;
		}

		/// <summary>
		/// devuelve la cantidad de tiempo entre una fecha y otra P: días(d), M: meses(m), A: años(y)
		/// </summary>
		/// <param name="valHowToCompare"></param>
		/// <param name="valStartDate"></param>
		/// <param name="valEndDate"></param>
		/// <returns></returns>
		public static int DateDiff( eDateInterval valInterval, DateTime valStartDate, DateTime valEndDate ) {
			return DateDiff( "d", valStartDate, valEndDate );
		}

		/// <summary>
		/// Both dates are reduced to midnight, then the earlier is always subtracted from the
		/// later, so every interval returns a non-negative count. Years are whole months divided by
		/// 12 (23 months gives 1), and an interval other than y, m or d returns 0.
		/// </summary>
		public static int DateDiff( string valHowToCompare, DateTime valStartDate, DateTime valEndDate ) {
			int Result = 0;

			valEndDate = ToDateWithoutHour( valEndDate );
			valStartDate = ToDateWithoutHour( valStartDate );

			//siempre se le resta la mayor a la menor
			TimeSpan TSpanDates;
			if ( F1IsGreaterThanF2( valEndDate, valStartDate ) ) {
				TSpanDates = new TimeSpan( valEndDate.Ticks - valStartDate.Ticks );
			} else {
				TSpanDates = new TimeSpan( valStartDate.Ticks - valEndDate.Ticks );
			}
			switch ( valHowToCompare.ToLower() ) {
				case "y":
					Result = F1IsGreaterThanF2( valEndDate, valStartDate ) ? MonthsBetween( valStartDate, valEndDate ) / 12 : MonthsBetween( valEndDate, valStartDate ) / 12;
					break;
				case "m":
					Result = F1IsGreaterThanF2( valEndDate, valStartDate ) ? MonthsBetween( valStartDate, valEndDate ) : MonthsBetween( valEndDate, valStartDate );
					break;
				case "d":
					// With both times at midnight TotalDays is a whole number, such as 3 for the
					// 10th to the 13th of a month.
					Result = LibConvert.ToInt( TSpanDates.TotalDays );
					break;
			}
			return Result;
		}

		public static int DaysBetween2Dates( DateTime valStartDate, DateTime valEndDate ) {
			if ( F1IsLessThanF2( valStartDate, valEndDate ) ) {
				return DateDiff( "d", valStartDate, valEndDate );
			}
			return DateDiff( "d", valEndDate, valStartDate );
		}

		public static DateTime EmptyDate() {
			// Fixed sentinel date; IsEmptyDate treats it and every earlier day as empty.
			return LibConvert.ToDate( "01/01/1980" );
		}

		/// <summary>
		/// Inicialmente esta función es usada por las programaciones personalizadas, y cuando se integre 
		/// también por los controles de usuario que requieran hacer validación de fechas. 
		/// Este método recibe una cadena donde se supone hay un valor de fecha, y específicamente verifica 
		/// que no haya salido de los límites válidos para fecha (01/01/1900 - 06/06/2079). Si no es fecha 
		/// o está fuera de rango, muestra un mensaje de advertencia usando LibMsg 
		/// </summary>
		/// <param name="valValue"></param>
		public static bool IsValidTextForDate( string valValue ) {
			return IsValidTextForDate( valValue, true );
		}

		public static DateTime AddsNMonths( DateTime valDate, int valNumMonths ) {
			return AddsNMonths( valDate, valNumMonths, true );
		}

		/// <summary>
		/// When valUseLastDayOfMonth is true, the day is moved to the last day of the resulting
		/// month, for example 15 January plus one month in a non-leap year becomes 28 February;
		/// otherwise the day left by AddMonths is kept. The result is rebuilt as day/month/year
		/// text and parsed with LibConvert.ToDate.
		/// </summary>
		public static DateTime AddsNMonths( DateTime valDate, int valNumMonths, bool valUseLastDayOfMonth ) {
			valDate = valDate.AddMonths( valNumMonths );
			string NewDateStr;
			if ( valUseLastDayOfMonth ) {
				NewDateStr = DateTime.DaysInMonth( valDate.Year, valDate.Month ) + "/" + valDate.Month + "/" + valDate.Year;
			} else {
				NewDateStr = valDate.Day + "/" + valDate.Month + "/" + valDate.Year;
			}
			return LibConvert.ToDate( NewDateStr );
		}

		public static DateTime AddDays( DateTime valDate, int vNumDays ) {
			DateTime Result = valDate.AddDays( vNumDays );
			return Result;
		}

		public static bool IsEmptyDate( DateTime valDate ) {
			if ( LibDate.F1IsLessOrEqualThanF2( valDate, LibDate.EmptyDate() ) ) {
				return true;
			}
			return false;
		}

		/// <summary>
		///  Indica si valDate está entre valF1 y valF2
		/// </summary>
		/// <param name="valDate"></param>
		/// <param name="valF1"></param>
		/// <param name="valF2"></param>
		/// <param name="valValidateInClosedInterval">Cuando es verdadero el intervalo es cerrado (incluye los extremos) </param>
		/// <returns></returns>
		public static bool DateIsBetweenF1AndF2( DateTime valDate, DateTime valF1, DateTime valF2, bool valValidateInClosedInterval ) {
			if ( valValidateInClosedInterval ) {
				return F1IsGreaterOrEqualThanF2( valDate, valF1 ) && F1IsLessOrEqualThanF2( valDate, valF2 );
			} else {
				return F1IsGreaterThanF2( valDate, valF1 ) && F1IsLessThanF2( valDate, valF2 );
			}
		}

		public static bool DateIsBetweenF1AndF2( DateTime valDate, DateTime valF1, DateTime valF2 ) {
			return DateIsBetweenF1AndF2( valDate, valF1, valF2, true );
		}

		public static bool CheckIfIsDateAndAutocomplete( ref string refValue ) {
			// The pattern is not anchored, so it matches when such a group appears anywhere in the
			// text; separators may be space, dash or slash.
			string RegexPattern = @"\d{1,2}[ \-/]\d{1,2}[ \-/]\d{1,4}";
			try {
				if ( Regex.IsMatch( refValue, RegexPattern ) ) {
					// refValue is overwritten before parsing, so it keeps the autocompleted text
					// even when the parse then fails and false is returned.
					refValue = AutocompleteDate( refValue, false, false, true );
					DateTime.Parse( refValue );
					return true;
				} else {
					return false;
				}
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Turns dashes into slashes and rebuilds day/month/year, optionally zero-padding day and
		/// month and normalising the year. Text that does not split into at least three slash
		/// parts, such as a space-separated date, throws on indexing and is returned unchanged by
		/// the catch.
		/// </summary>
		private static string AutocompleteDate( string valValue, bool valAutocompleteDay, bool valAutocompleteMonth, bool valAutocompleteYear ) {
			try {
				valValue = LibString.Replace( valValue, "-", "/" );
				string[] ValuesStr = valValue.Split( '/' );
				string DateStr;
				Int32 Year;

				if ( valAutocompleteDay ) {
					if ( ValuesStr[0].Length < 2 ) {
						DateStr = "0" + ValuesStr[0];
					} else {
						DateStr = ValuesStr[0];
					}
				} else {
					DateStr = ValuesStr[0];
				}
				if ( valAutocompleteMonth ) {
					if ( ValuesStr[1].Length < 2 ) {
						DateStr += "/0" + ValuesStr[1];
					} else {
						DateStr += "/" + ValuesStr[1];
					}
				} else {
					DateStr += "/" + ValuesStr[1];
				}
				if ( valAutocompleteYear ) {
					Year = Convert.ToInt32( ValuesStr[2] );
					// Two-digit years pivot at 30: 29 becomes 2029 and 45 becomes 1945; the result
					// is then clamped to the allowed range, so 150 becomes 1900 and 3000 becomes
					// 2079.
					if ( Year < 100 ) {
						if ( Year < 30 ) {
							Year = 2000 + Year;
						} else {
							Year = 1900 + Year;
						}
					}
					if ( Year < 1900 ) {
						Year = 1900;
					} else if ( Year > 2079 ) {
						Year = 2079;
					}
					DateStr += "/" + Year.ToString();
				} else {
					DateStr += "/" + ValuesStr[2];
				}
				return DateStr;
			} catch {
				return valValue;
			}
		}

		public static string ToLongDate( DateTime valDate, bool valIncludeDayOfTheWeek ) {
			string DateStr = "";

			if ( !LibConvert.IsNull( valDate ) ) {
				if ( valIncludeDayOfTheWeek ) {
					DateStr = valDate.ToLongDateString();
				} else {
					// Without the weekday, the text is built by hand in Spanish word order with
					// MonthToName; with it, the culture's long date pattern is used.
					DateStr = LibConvert.IntToStr2( valDate.Day ) + " de " + MonthToName( valDate.Month ) + " de " + valDate.Year;
				}
			}
			return DateStr;
		}

		public static int LastDayOfTheMonth( int valMonth, int valYear ) {
			// An invalid month is replaced by January, so such input returns 31.
			if ( valMonth < 1 || valMonth > 12 ) {
				valMonth = 1;
			}
			int Result = DateTime.DaysInMonth( valYear, valMonth );
			return Result;
		}

		public static bool IsDayOfTheWeek( DateTime valDate, DayOfWeek valDayOfWeek ) {
			bool Result = false;
			if ( !LibConvert.IsNull( valDate ) ) {
				Result = valDate.DayOfWeek == valDayOfWeek;
			}
			return Result;
		}

		public static DateTime DateFromMonthAndYear( int valMonth, int valYear, bool valUseFirstDayOfMonth ) {
			DateTime Result;
			string DateStr;
			if ( valUseFirstDayOfMonth ) {
				DateStr = "01/" + LibConvert.ToStr( valMonth ) + "/" + LibConvert.ToStr( valYear );
			} else {
				DateStr = LibConvert.ToStr( LibDate.LastDayOfTheMonth( valMonth, valYear ) ) + "/" + LibConvert.ToStr( valMonth ) + "/" + LibConvert.ToStr( valYear );
			}


			if ( LibDate.IsDate( DateStr ) ) {
				Result = LibConvert.ToDate( DateStr );
			} else {
				Result = LibDate.EmptyDate();
			}
			return Result;
		}

		internal static bool AllowDateGreaterThanToday {
			set {
				mAllowDateGreaterThanToday = value;
			}
		}

		public static bool DateIsGreaterThanToday( DateTime valDate, bool valShowMsg, string valPromptForMsg ) {
			bool Result = false;
			if ( F1IsGreaterThanF2( valDate, LibDate.Today() ) ) {
				// When future dates are allowed, the check still rejects them once the current day
				// is past a fixed cutoff.
				if ( !mAllowDateGreaterThanToday ) {
					Result = true;
				} else if ( F1IsGreaterThanF2( LibDate.Today(), new DateTime( 2009, 12, 31 ) ) ) {
					Result = true;
				}
				if ( Result ) {
					if ( valShowMsg ) {
						LibMsg.ValidationError( null, MsgDateIsGreaterThanToday( valPromptForMsg ), "" );
					}
				}
			}
			return Result;
		}

		public static string MsgDateIsGreaterThanToday( string valPromptForMsg ) {
			System.Text.StringBuilder Msg = new System.Text.StringBuilder();
			// A negative InStr result means the prompt does not contain fecha, so the message
			// supplies that word itself.
			if ( LibString.InStr( valPromptForMsg, "fecha", false ) < 0 ) {
				Msg.Append( "La fecha " );
			} else {
				Msg.Append( "El valor de " );
			}
			Msg.Append( valPromptForMsg );
			Msg.Append( " es mayor que la fecha del computador (" );
			Msg.Append( LibDate.Today().ToShortDateString() );
			Msg.AppendLine( ")." );
			Msg.Append( "Esto no está permitido para mantener la consistencia de la información." );
			return Msg.ToString();
		}

	} // public class LibDate
} // namespace TelneVan.Base
