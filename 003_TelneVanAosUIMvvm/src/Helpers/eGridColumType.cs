namespace TelneVan.Aos.UI.Mvvm.Helpers
{
    public enum eGridColumType
    {
        Generic, Enum, DatePicker, Connection, Numeric, YesNo, Integer, Time, UInteger, UDecimal, Image
    }
}
