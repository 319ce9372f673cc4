/*
 * Months of the year, numbered 1 through 12 starting at Enero.
 */
namespace TelneVan.CommonModules {
    public enum eMes {
        Enero = 01, Febrero, Marzo, Abril, Mayo, Junio,
        Julio, Agosto, Septiembre, Octubre, Noviembre, Diciembre
    }
}
