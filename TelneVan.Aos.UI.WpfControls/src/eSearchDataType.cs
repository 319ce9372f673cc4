/*
 * Enumerates nine searchable data kinds, numbered implicitly from igString as zero.
 */
namespace TelneVan.Aos.UI.WpfControls
{
	public enum eSearchDataType
	{
		igString,
		igAlfanumeric,
		igMemo,
		igDec,
		igInt,
		igDate,
		igMonth,
		igYear,
		igCustom
	}
}
