/*
 * Lists date-range choices with explicit values 0 to 9, each tagged with a Spanish label; with no
 * access modifier, the enum is internal to this assembly.
 */
using TelneVan.Aos.Base;
using System.ComponentModel;
namespace TelneVan.Aos.UI.WpfControls
{
	[TypeConverter(typeof(LibEnumTypeConverter))]
	enum eDateRages
	{
		/// <summary>
		/// The explicit numbers pin each value, so reordering members leaves stored or compared
		/// integers unchanged.
		/// </summary>
		[LibEnumDescription("Todas las fechas")] AllDates = 0,
		[LibEnumDescription("Último año")] LastYear = 1,
		[LibEnumDescription("Último semestre")] LastSemester = 2,
		[LibEnumDescription("Último trimestre")] LastQuarter = 3,
		[LibEnumDescription("Último mes")] LastMonth = 4,
		[LibEnumDescription("Última quincena")] LastFortnight = 5,
		[LibEnumDescription("Última semana")] LastWeek = 6,
		[LibEnumDescription("Hoy")] Today = 7,
		[LibEnumDescription("Fecha exacta")] ExactDate = 8,
		[LibEnumDescription("Rango de fechas")] DatesRage = 9
	}
}
