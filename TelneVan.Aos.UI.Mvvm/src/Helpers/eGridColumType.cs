/*
 * Column kinds for grid columns, some with two names for the same value.
 */
namespace TelneVan.Aos.UI.Mvvm.Helpers
{
    public enum eGridColumType
    {
        Generic, Enum, DatePicker, Connection, Numeric, YesNo, Integer, Time, UInteger, UDecimal, Image,
        /// <summary>
        /// Boolean takes Bool's value, so CheckBox continues from Bool: Bool is 19, Boolean 19,
        /// CheckBox 20.
        /// </summary>
        Text, Number, Int, ULInt, Decimal, Date, DateTime, TimeSpan, Bool, Boolean = Bool, CheckBox,
        /// <summary>
        /// Combobox equals ComboBox (21), so CharacterMask is 22.
        /// </summary>
        ComboBox, Combobox = ComboBox, CharacterMask, EnumDescription, EnumMultiOption, EnumSingleOptionComboBox, Search
    }
}
