/*
 * One control code of a printer model (table PrinterCode): the characteristic and up to seven
 * byte values. The characteristic names are the ones 001's LibPrinterCodeNav stores.
 */
using TelneVan.Reportes;

namespace TelneVan.Aos.Ccl.PrnStt {
   /// <summary>
   /// The nine string properties are all text, and the Name* properties are static. Comparing
   /// Characteristic with a Name* value tells which control code a row holds.
   /// </summary>
   public class PrinterCode {
      /// <summary>
      /// One navigator, built when the type is initialized, is shared by every Name* property; no
      /// instance of PrinterCode owns it.
      /// </summary>
      private static readonly LibPrinterCodeNav _Names = new LibPrinterCodeNav("");

      /// <summary>
      /// All nine strings start empty rather than null, so comparing or joining them needs no null
      /// checks.
      /// </summary>
      public PrinterCode() {
         PrinterModel = string.Empty;
         Characteristic = string.Empty;
         Code1 = string.Empty;
         Code2 = string.Empty;
         Code3 = string.Empty;
         Code4 = string.Empty;
         Code5 = string.Empty;
         Code6 = string.Empty;
         Code7 = string.Empty;
      }

      public string PrinterModel { get; set; }
      public string Characteristic { get; set; }
      /// <summary>
      /// Code1 to Code7 each hold one byte value as text; slots a caller does not set stay empty.
      /// </summary>
      public string Code1 { get; set; }
      public string Code2 { get; set; }
      public string Code3 { get; set; }
      public string Code4 { get; set; }
      public string Code5 { get; set; }
      public string Code6 { get; set; }
      public string Code7 { get; set; }

      /// <summary>
      /// Each of the twenty-two Name* properties reads the shared navigator's member of the same
      /// name on every call. Nothing is cached here, so they return whatever the navigator returns.
      /// </summary>
      public static string NameFormFeed { get { return _Names.NameFormFeed; } }
      public static string NameInitCondensed { get { return _Names.NameInitCondensed; } }
      public static string NameEndCondensed { get { return _Names.NameEndCondensed; } }
      public static string NameInitExpanded { get { return _Names.NameInitExpanded; } }
      public static string NameEndExpanded { get { return _Names.NameEndExpanded; } }
      public static string NameInitBold { get { return _Names.NameInitBold; } }
      public static string NameEndBold { get { return _Names.NameEndBold; } }
      public static string NameReset { get { return _Names.NameReset; } }
      public static string NameInitUnderlying { get { return _Names.NameInitUnderlying; } }
      public static string NameEndUnderlying { get { return _Names.NameEndUnderlying; } }
      public static string NameInitElite { get { return _Names.NameInitElite; } }
      public static string NameEndElite { get { return _Names.NameEndElite; } }
      public static string NameInitItalic { get { return _Names.NameInitItalic; } }
      public static string NameEndItalic { get { return _Names.NameEndItalic; } }
      public static string NameHighLine1Point { get { return _Names.NameHighLine1Point; } }
      public static string NameHighLine12Point { get { return _Names.NameHighLine12Point; } }
      public static string NameGraphicMode { get { return _Names.NameGraphicMode; } }
      public static string NameInternationalChars { get { return _Names.NameInternationalChars; } }
      public static string NameInitialString1 { get { return _Names.NameInitialString1; } }
      public static string NameInitialString2 { get { return _Names.NameInitialString2; } }
      public static string NameInitialString3 { get { return _Names.NameInitialString3; } }
      public static string NameInitialString4 { get { return _Names.NameInitialString4; } }
   }
}
