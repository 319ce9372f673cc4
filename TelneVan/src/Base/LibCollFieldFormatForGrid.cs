/*
 * Keeps an ordered list of grid column formats and finds a column by name or position. Every
 * public Add and AddDecimal overload ends in the six-argument Add, which builds an item with no
 * value mappings. AddEnum builds items that carry a mapping collection and an empty display
 * format. Columns stay in the order they were added.
 */
using System.Collections;
namespace TelneVan.Base
{
	/// <summary>
	/// espone una collezione ri LibitemFieldFormatForGrid (la struttura di un campo della griglai)
	/// </summary>
	public class LibCollFieldFormatForGrid : CollectionBase
	{
		public LibItemFieldFormatForGrid this[int index]
		{
			get{return ((LibItemFieldFormatForGrid)(List[index]));}
			set{List[index] = value;}
		}
		/// <summary>
		/// Scans the columns from the start and returns the first one whose ColumnName equals
		/// valKey exactly, so the match is case-sensitive; it returns null when no column matches.
		/// </summary>
		public LibItemFieldFormatForGrid this[string valKey]
		{
			get{
				LibItemFieldFormatForGrid esito = null;
				for (int i = 0; i < List.Count; i++)
				    {
					    esito = ((LibItemFieldFormatForGrid)List[i]);
				    	if (esito.ColumnName == valKey) break;
				    	// Resetting to null makes a failed search return null instead of the last
				    	// column checked.
				    	esito = null;
				    }
				return(esito);
			}
		}
		private void Add(LibItemFieldFormatForGrid valValue)
		{
			List.Add(valValue);
		}
		//ENTRAMBE LE SERIE (LE SENZA DECIMALI SONO INCLUSE NELLE ALTRE)
		public void Add(string valFieldName, string  valColumnHeader, int valColumnWidth, string valOutPutFormat, int valColumnLengthForPrinting, int valDecimalDigits)
		{
			LibItemFieldFormatForGrid objFieldFormat = new LibItemFieldFormatForGrid(valFieldName, valColumnHeader, valColumnWidth, null,  valOutPutFormat, valColumnLengthForPrinting, valDecimalDigits);
			this.InnerList.Add(objFieldFormat);
		}
		//STANDARD SERIE (TUTTE LE ALTRE SENZA DECIMALI!!! QUELLE CON DECIMALI SONO SOTTO!!
		public void Add(string valFieldName, string  valColumnHeader, int valColumnWidth)
		{
			// The print width defaults to the screen width, with an empty format and no decimals.
			this.Add(valFieldName, valColumnHeader, valColumnWidth, "", valColumnWidth, 0);
		}
		public void Add(string valFieldName, string  valColumnHeader, int valColumnWidth, int valColumnLengthForPrinting)
		{
			this.Add(valFieldName, valColumnHeader, valColumnWidth, "", valColumnLengthForPrinting, 0);
		}
		public void AddEnum(string valFieldName, string  valColumnHeader, int valColumnWidth, LibCollRelatedStrings valCollEnumValues, int valColumnLengthForPrinting)
		{
			LibItemFieldFormatForGrid objFieldFormat = new LibItemFieldFormatForGrid(valFieldName, valColumnHeader, valColumnWidth,valCollEnumValues, "", valColumnLengthForPrinting, 0);
			this.InnerList.Add(objFieldFormat);
		}
		public void AddEnum(string valFieldName, string  valColumnHeader, int valColumnWidth, LibCollRelatedStrings valCollEnumValues)
		{
			// The print width defaults to the screen width.
			this.AddEnum(valFieldName, valColumnHeader, valColumnWidth, valCollEnumValues, valColumnWidth);
		}
		public void Remove(int index)
		{
			// An out-of-range index is ignored rather than thrown: with three columns, index 3 or
			// -1 just returns.
			if (index > Count - 1 || index < 0)
			{
				return;
			}
			List.RemoveAt(index);
		}
		public void AddDecimal(string valFieldName, string  valColumnHeader, int valColumnWidth, int valColumnLengthForPrinting, int valDecimalDigits)
		{
			this.Add(valFieldName, valColumnHeader, valColumnWidth, "", valColumnLengthForPrinting, valDecimalDigits);
		}
		public void AddDecimal(string valFieldName, string  valColumnHeader, int valColumnWidth, int valColumnLengthForPrinting)
		{
			// The decimal places default to two.
			this.Add(valFieldName, valColumnHeader, valColumnWidth, "", valColumnLengthForPrinting, 2);
		}
	}
}
