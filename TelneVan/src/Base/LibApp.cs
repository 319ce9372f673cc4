/*
 * Static helpers for a Windows Forms application: environment and process facts, a shared list of
 * open forms that is closed on exit, and the set-up and checking of the thread culture.
 * AssignCyretraCultureToTheCurrentThread first calls CurrentRegionalSettings, which records the
 * user's original number and date formats in mOriginalNFI and mOriginalDTFI. Only then does it
 * replace the thread culture with the one MyAppCulture builds. RegionalSettingsInfoIsCorrect reads
 * those two fields, so it needs CurrentRegionalSettings to have run first. Forms enter the list
 * through AddFormToCollection and are closed together by DestroyFormsCollection, which
 * ExitApplication calls before Application.Exit.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Globalization;

namespace TelneVan.Base {
	/// <summary>
	/// Marks a method so that IsInterruptionPossible returns false while that method is anywhere on
	/// the current call stack.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Method |
		System.AttributeTargets.Class, Inherited = true)]
	public class UnInterruptable : Attribute {
	}

	public class LibApp {
		/// <summary>
		/// Null until InitFormsCollection or AddFormToCollection runs, and null again after
		/// DestroyFormsCollection finishes its loop.
		/// </summary>
		private static LibCollForm mAppForms = null;
		private LibApp() {
		}

		public static string AppPath() {
			string TheReturn = AppDomain.CurrentDomain.BaseDirectory;

			return TheReturn;
		}

		/// <summary>
		/// True whenever any debugger is attached, not only an IDE; if the query fails, false is
		/// reported.
		/// </summary>
		public static bool IsRunningFromIde() {
			bool TheReturn = false;
			try {
				TheReturn = Debugger.IsAttached;
			} catch {
			}

			return TheReturn;
		}

		public static string SysDir() {
			return Environment.SystemDirectory;
		}

		// Carpeta base de los datos del usuario: la de LibDefGen.DataPathUser sin sus dos últimas carpetas.
		public static string DownLoadPath() {
			return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		}

		public static string MachineName() {
			return Environment.MachineName;
		}

		/// <summary>
		/// The tracked forms are closed and the list dropped before the message loops are told to
		/// end.
		/// </summary>
		public static void ExitApplication() {
			DestroyFormsCollection();
			Application.Exit();
		}

		/// <summary>
		/// Order matters: the report call stores the user's original formats, and the separator
		/// lookups in MyAppCulture read the current culture, so both must run before the thread
		/// culture is replaced. Any exception is swallowed, so a failure part way leaves the
		/// earlier steps in effect.
		/// </summary>
		public static void AssignCyretraCultureToTheCurrentThread() {
			try {
				LibError.CurrentRegSett = CurrentRegionalSettings();
				System.Threading.Thread.CurrentThread.CurrentCulture = MyAppCulture(2);
				// This is the name that CurrenThreadIsPpal compares against.
				System.Threading.Thread.CurrentThread.Name = MainThreadName();
			} catch {
			}
		}

		/// <summary>
		/// Keeps the user's group and decimal separators but always uses '-' as the negative sign.
		/// </summary>
		private static CultureInfo MyAppCulture(int valDecimalDigits) {
			string sGroupSeparator = CurrentGroupSeparator();
			string sDecimalSeparator = CurrentDecimalSeparator();
			string sNegativeSign = "-";

			return MyAppCulture(sGroupSeparator, sDecimalSeparator, valDecimalDigits, sNegativeSign);
		}

		private static CultureInfo MyAppCulture(string valGroupSeparator, string valDecimalSeparator, int valDecimalDigits,
			string valNegativeSign) {
			// An empty name gives a new, writable copy of the invariant culture with user
			// overrides off, so its formats can be changed below.
			System.Globalization.CultureInfo CurrentCulture = new System.Globalization.CultureInfo("", false);

			System.Globalization.NumberFormatInfo nfi = CurrentCulture.NumberFormat;
			nfi.NumberDecimalDigits = valDecimalDigits;
			nfi.NumberDecimalSeparator = valDecimalSeparator;
			// Groups of three with two digits: 1234567.5 formatted with N and the separators ','
			// and '.' prints 1,234,567.50.
			nfi.NumberGroupSizes = new int[1] {
				3
			};
			nfi.NumberGroupSeparator = valGroupSeparator;
			nfi.CurrencyDecimalDigits = valDecimalDigits;
			nfi.CurrencyDecimalSeparator = valDecimalSeparator;
			nfi.CurrencyGroupSeparator = valGroupSeparator;
			nfi.CurrencyGroupSizes = new int[1] {
				3
			};
			nfi.NegativeSign = valNegativeSign;

			CurrentCulture.DateTimeFormat.DateSeparator = "/";
			CurrentCulture.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
			// DateTimeFormatInfo needs 13 month names; the thirteenth stays empty for 12-month
			// calendars.
			CurrentCulture.DateTimeFormat.MonthNames = new String[13] {
				"Enero",
				"Febrero",
				"Marzo",
				"Abril",
				"Mayo",
				"Junio",
				"Julio",
				"Agosto",
				"Septiembre",
				"Octubre",
				"Noviembre",
				"Diciembre",
				""
			};
			// Index 0 is Sunday, matching DayOfWeek.
			CurrentCulture.DateTimeFormat.DayNames = new String[7] {
				"Domingo",
				"Lunes",
				"Martes",
				"Miércoles",
				"Jueves",
				"Viernes",
				"Sábado"
			};

			return CurrentCulture;
		}

		/// <summary>
		/// Formats 3333.33 with the current culture's N format and takes the first of the last
		/// seven characters: "3,333.33" gives "," and "3.333,33" gives ".". This relies on two
		/// decimals and one-character separators; another layout picks a different character.
		/// </summary>
		private static string CurrentGroupSeparator() {
			string TheSeparatorFromSpanish = (3333.33M).ToString("N");
			string TheReturn = LibString.Mid(LibString.Right(TheSeparatorFromSpanish, 7), 0, 1);

			return TheReturn;
		}

		/// <summary>
		/// Same approach with the last three characters: "3,333.33" gives "." and "3.333,33" gives
		/// ",".
		/// </summary>
		private static string CurrentDecimalSeparator() {
			string TheSeparatorFromSpanish = (3333.33M).ToString("N");
			string TheReturn = LibString.Mid(LibString.Right(TheSeparatorFromSpanish, 3), 0, 1);

			return TheReturn;
		}
		
		/// <summary>
		/// The setter replaces or clears the shared list directly, without going through
		/// InitFormsCollection.
		/// </summary>
		public static LibCollForm AppForms {
			get {
				return mAppForms;
			}
			set {
				mAppForms = value;
			}
		}
		public static void InitFormsCollection() {
			if (mAppForms == null) {
				mAppForms = new LibCollForm();
			}
		}

		/// <summary>
		/// Close is looked up by reflection on the runtime type, so any window object with a public
		/// parameterless Close works. A null entry, a missing method or an error inside Close is
		/// swallowed, so the remaining forms still close.
		/// </summary>
		private static void CloseForm(IWin32Window refForm) {
			try {
				refForm.GetType().GetMethod("Close").Invoke(refForm, null);
			} catch {
			}
		}

		/// <summary>
		/// Entries that are not IWin32Window arrive as null and are dropped by CloseForm's catch.
		/// The list is set to null only after the loop ends, so if enumerating throws, the list is
		/// kept.
		/// </summary>
		public static void DestroyFormsCollection() {
			if (mAppForms == null) {
				return;
			}
			try {
				IEnumerator iEnum = mAppForms.GetEnumerator();

				while (iEnum.MoveNext()) {
					IWin32Window CurrentForm = iEnum.Current as IWin32Window;
					CloseForm(CurrentForm);
				}
				mAppForms = null;
			} catch {
			}
		}

		/// <summary>
		/// Creates the list on first use, so callers need no separate initialisation.
		/// </summary>
		public static void AddFormToCollection(IWin32Window refForm) {
			InitFormsCollection();

			AppForms.Add(refForm);
		}

		/// <summary>
		/// Does nothing if the list was never created or has already been destroyed.
		/// </summary>
		public static void RemoveFormFromCollection(IWin32Window refForm) {
			if (mAppForms != null) {
				AppForms.Remove(refForm);
			}
		}

		/// <summary>
		/// Format objects taken from the user's culture by CurrentRegionalSettings; both stay null
		/// until it runs.
		/// </summary>
		private static NumberFormatInfo mOriginalNFI;
		private static DateTimeFormatInfo mOriginalDTFI;
		/// <summary>
		/// The return value is the same whether or not a warning is shown; text exists only when
		/// valShowMessage is true.
		/// </summary>
		public static bool RegionalSettingsInfoIsCorrect(bool valAllowSpanishNumericSettings, bool valShowMessage) {
			StringBuilder TheMessage;
			bool OnlyLanguageSettingsAreWrongButIsOk;
			bool TheReturn = RegionalSettingsInfoIsCorrect(valAllowSpanishNumericSettings, valShowMessage, out TheMessage, out OnlyLanguageSettingsAreWrongButIsOk);
			if (TheMessage.Length > 0) {
				LibMsg.Warning(TheMessage.ToString());
			}
			return TheReturn;
		}

		// Devuelve en outInfo el mensaje para el usuario en lugar de mostrarlo. outOnlyLanguageSettingsAreWrongButIsOk
		// es verdadero cuando no hay nada que decirle (no hay mensaje).
		public static bool RegionalSettingsInfoIsCorrect(bool valAllowSpanishNumericSettings, bool valShowMessage, out StringBuilder outInfo, out bool outOnlyLanguageSettingsAreWrongButIsOk) {
			StringBuilder TheMessage = new StringBuilder();
			outInfo = TheMessage;
			bool GroupAndDecimalsAreOk, NumberGroupAndDecimalsAreOk;
			// With Spanish settings allowed, both the 9,999.99 and the 9.999,99 styles pass;
			// otherwise only decimal '.' with group ',' passes. Currency and number formats are
			// judged separately.
			if (valAllowSpanishNumericSettings) {
				GroupAndDecimalsAreOk = (mOriginalNFI.CurrencyDecimalSeparator == "." && mOriginalNFI.CurrencyGroupSeparator == ",") ||
					(mOriginalNFI.CurrencyDecimalSeparator == "," && mOriginalNFI.CurrencyGroupSeparator == ".");
				NumberGroupAndDecimalsAreOk = (mOriginalNFI.NumberDecimalSeparator == "." && mOriginalNFI.NumberGroupSeparator == ",") ||
					(mOriginalNFI.NumberDecimalSeparator == "," && mOriginalNFI.NumberGroupSeparator == ".");
			} else {
				GroupAndDecimalsAreOk = (mOriginalNFI.CurrencyDecimalSeparator == "." && mOriginalNFI.CurrencyGroupSeparator == ",");
				NumberGroupAndDecimalsAreOk = (mOriginalNFI.NumberDecimalSeparator == "." && mOriginalNFI.NumberGroupSeparator == ",");
			}

			// The two date checks feed only the message, not the return value: a user with
			// dd-MM-yyyy dates but valid numbers gets a warning and a true result.
			bool DateSepMinCasing, DateFormatMinCasing;
			bool SeparatorsAreEquals = (mOriginalNFI.CurrencyDecimalSeparator == mOriginalNFI.NumberDecimalSeparator);
			bool GroupsAreEquals = (mOriginalNFI.CurrencyGroupSeparator == mOriginalNFI.NumberGroupSeparator);
			DateSepMinCasing = mOriginalDTFI.DateSeparator == "/";
			// The pattern text "dd/MM/aaaa" is accepted as well.
			DateFormatMinCasing = (mOriginalDTFI.ShortDatePattern == "dd/MM/yyyy" || mOriginalDTFI.ShortDatePattern == "dd/MM/aaaa");
			bool NumbersCharsAreDifferents = IsValidCombinationOfCharacters(mOriginalNFI);
			bool DecimalDigitsAreCorrect = (mOriginalNFI.CurrencyDecimalDigits == 2 && mOriginalNFI.NumberDecimalDigits == 2);

			// Only the first failing condition, in this order, adds text, so a user with several
			// problems sees one message at a time.
			if (valShowMessage) {
				if (!GroupAndDecimalsAreOk || !NumberGroupAndDecimalsAreOk) {
					TheMessage.AppendLine("Este sistema trabaja con los siguientes formatos numéricos: ");
					TheMessage.AppendLine("    * Separador decimal el punto ('.') y de millares la coma (','): 9,999.99");
					if (valAllowSpanishNumericSettings) {
						TheMessage.AppendLine("    * Separador decimal la coma (',') y de millares el punto ('.'): 9.999,99");
					}
					TheMessage.AppendLine("Alguno de los separadores que usted tiene en su configuración regional para números (number) o monedas (currency) es inválido.");
					TheMessage.Append("Este programa se cerrará, ajuste la configuración regional y vuelva a entrar al programa.");
				} else if (valShowMessage && !DateSepMinCasing) {
					TheMessage.AppendLine("Este sistema trabaja con la fecha en formato dd/MM/aaaa ( o en inglés dd/MM/yyyy). ");
					TheMessage.Append("Para el correcto funcionamiento en su computador debe ir a la configuración regional ");
					TheMessage.Append("y modificar en el tabulador 'Fecha' el 'Separador de fecha', el cual debe ser / (slash, barra invertida) y no - (guión) u otro caracter.");
				} else if (valShowMessage && !DateFormatMinCasing) {
					TheMessage.AppendLine("Este sistema trabaja con la fecha en formato dd/MM/aaaa ( o en inglés dd/MM/yyyy). ");
					TheMessage.Append("Para el correcto funcionamiento en su computador debe ir a la configuración regional ");
					TheMessage.Append("y modificar en el tabulador 'Fecha' el formato de fecha corta.");
				} else if (valShowMessage && (!GroupsAreEquals || !SeparatorsAreEquals)) {
					TheMessage.AppendLine("El separador de millares y el de decimales debe ser el mismo tanto para números (number) como para monedas (currency).");
					TheMessage.Append("Este programa se cerrará, ajuste la configuración regional y vuelva a entrar al programa.");
				} else if (valShowMessage && !NumbersCharsAreDifferents) {
					TheMessage.AppendLine("Los caracteres de separación de millares, de separación de decimales,");
					TheMessage.AppendLine("signo de cantidades positivas y signo de cantidades negativas,");
					TheMessage.AppendLine("deben ser diferentes entre si.");
					TheMessage.Append("Este programa se cerrará, ajuste la configuración regional y vuelva a entrar al programa.");
				} else if (valShowMessage && !DecimalDigitsAreCorrect) {
					TheMessage.AppendLine("El número de dígitos decimales, tanto para números (number) como para monedas (currency), debe ser 2.");
					TheMessage.Append("Este programa se cerrará, ajuste la configuración regional y vuelva a entrar al programa.");
				}
			}
			// With valShowMessage false no text is built, so this is then always true.
			outOnlyLanguageSettingsAreWrongButIsOk = TheMessage.Length == 0;
			return (GroupAndDecimalsAreOk && NumberGroupAndDecimalsAreOk && SeparatorsAreEquals &&
				GroupsAreEquals && NumbersCharsAreDifferents && DecimalDigitsAreCorrect);
		}

		/// <summary>
		/// Compares only the first character of each string, and each string must be non-empty
		/// because ToCharArray(0, 1) throws otherwise. It passes when both signs differ from each
		/// other and from every separator, the two decimal separators match, the two group
		/// separators match, and decimal differs from group. For example '-', '+', '.', ',' passes,
		/// while ',' as both decimal and group fails.
		/// </summary>
		private static bool IsValidCombinationOfCharacters(NumberFormatInfo valCurrentNumberFormat) {
			bool TheReturn = true;
			char NegSign = valCurrentNumberFormat.NegativeSign.ToCharArray(0, 1)[0];
			char PosSign = valCurrentNumberFormat.PositiveSign.ToCharArray(0, 1)[0];
			char CurrencyDecSeparator = valCurrentNumberFormat.CurrencyDecimalSeparator.ToCharArray(0, 1)[0];
			char CurrencyGrpSeparator = valCurrentNumberFormat.CurrencyGroupSeparator.ToCharArray(0, 1)[0];
			char NumberDecSeparator = valCurrentNumberFormat.NumberDecimalSeparator.ToCharArray(0, 1)[0];
			char NumberGrpSeparator = valCurrentNumberFormat.NumberGroupSeparator.ToCharArray(0, 1)[0];

			TheReturn = TheReturn && !NegSign.Equals(PosSign);
			TheReturn = TheReturn && !NegSign.Equals(CurrencyDecSeparator);
			TheReturn = TheReturn && !NegSign.Equals(CurrencyGrpSeparator);
			TheReturn = TheReturn && !NegSign.Equals(NumberDecSeparator);
			TheReturn = TheReturn && !NegSign.Equals(NumberGrpSeparator);
			TheReturn = TheReturn && !PosSign.Equals(CurrencyDecSeparator);
			TheReturn = TheReturn && !PosSign.Equals(CurrencyGrpSeparator);
			TheReturn = TheReturn && !PosSign.Equals(NumberDecSeparator);
			TheReturn = TheReturn && !PosSign.Equals(NumberGrpSeparator);
			TheReturn = TheReturn && !CurrencyDecSeparator.Equals(CurrencyGrpSeparator);
			TheReturn = TheReturn && CurrencyDecSeparator.Equals(NumberDecSeparator);
			TheReturn = TheReturn && !CurrencyDecSeparator.Equals(NumberGrpSeparator);
			TheReturn = TheReturn && !CurrencyGrpSeparator.Equals(NumberDecSeparator);
			TheReturn = TheReturn && CurrencyGrpSeparator.Equals(NumberGrpSeparator);
			TheReturn = TheReturn && !NumberDecSeparator.Equals(NumberGrpSeparator);

			return TheReturn;
		}

		/// <summary>
		/// Walks every frame of the current stack, starting with this method, and returns false at
		/// the first method carrying UnInterruptable, inherited attributes included; it returns
		/// true if none does.
		/// </summary>
		private static bool IsInterruptionPossible() {
			System.Diagnostics.StackTrace Stack = new System.Diagnostics.StackTrace();
			for (int i = 0; i < Stack.FrameCount; i++) {
				StackFrame aframe = Stack.GetFrame(i);
				MethodBase amethod = aframe.GetMethod();
				foreach (Attribute attr in amethod.GetCustomAttributes(true)) {

					if (attr is UnInterruptable) {
						return false;
					}
				}
			}
			return true;
		}

		public static string AppFriendlyName() {
			return AppDomain.CurrentDomain.FriendlyName;
		}

		/// <summary>
		/// GetCallingAssembly gives the assembly of the method that calls this one, not the
		/// assembly holding LibApp; any failure returns an empty string.
		/// </summary>
		public static string AppAssemblyName() {
			string TheReturn = "";
			try {
				Assembly TheAssembly = Assembly.GetCallingAssembly();
				AssemblyName TheAssemblyName = TheAssembly.GetName();
				TheReturn = TheAssemblyName.Name;
			} catch {
			}

			return TheReturn;
		}

		/// <summary>
		/// Same lookup for the version number; an empty string on failure.
		/// </summary>
		public static string AppAssemblyVersion() {
			string TheReturn = "";
			try {
				Assembly TheAssembly = Assembly.GetCallingAssembly();
				AssemblyName TheAssemblyName = TheAssembly.GetName();
				Version TheAssemblyVersion = TheAssemblyName.Version;
				TheReturn = TheAssemblyVersion.ToString();
			} catch {
			}

			return TheReturn;
		}

		/// <summary>
		/// Case is ignored through ToUpper; a null thread name throws inside the try and gives
		/// false.
		/// </summary>
		public static bool CurrentThreadNameIs(string valName) {
			bool TheReturn = false;
			try {
				if (Thread.CurrentThread.Name.ToUpper() == valName.ToUpper()) {
					TheReturn = true;
				}
			} catch {
				// OJO en el caso de no poder consultar dicho valor, simplemente retornamos false.
			}

			return TheReturn;
		}

		/// <summary>
		/// A thread with no name or an empty name counts as the main thread, as does one named like
		/// MainThreadName in any letter case, so an unnamed worker thread also returns true.
		/// </summary>
		public static bool CurrenThreadIsPpal() {
			bool TheReturn = false;
			string CurrentThreadName = "";

			if (Thread.CurrentThread != null && Thread.CurrentThread.Name != null
				&& Thread.CurrentThread.Name.Length > 0) {
				CurrentThreadName = Thread.CurrentThread.Name.ToUpper();
			}
			if (CurrentThreadName.Length == 0 || CurrentThreadName == MainThreadName().ToUpper()) {
				TheReturn = true;
			}
			return TheReturn;
		}

		private static string MainThreadName() {
			return AppFriendlyName() + " - Ppal";
		}

		/// <summary>
		/// Besides building a readable report, this stores the current culture's format objects in
		/// mOriginalNFI and mOriginalDTFI for RegionalSettingsInfoIsCorrect. Lines are separated
		/// with "\n". Each formatted example of 9999.99 is left out if formatting fails, and any
		/// other failure returns the text built so far.
		/// </summary>
		public static string CurrentRegionalSettings() {
			StringBuilder TheReturn = new StringBuilder();
			decimal CurrentNumber = 9999.99M;
			string CurrentDecNumberInSpanish = "";
			string CurrentDecCurrencyInSpanish = "";
			try {
				mOriginalNFI = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;
				mOriginalDTFI = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;

				TheReturn.Append("Lenguaje = " + System.Threading.Thread.CurrentThread.CurrentCulture.DisplayName + "(" +
					System.Threading.Thread.CurrentThread.CurrentCulture.Name + ")");

				TheReturn.Append("\nConfiguración de Fecha y Hora ");
				TheReturn.Append("\n   Fecha Corta = " + mOriginalDTFI.ShortDatePattern);
				TheReturn.Append("  Fecha Larga = " + mOriginalDTFI.LongDatePattern);
				TheReturn.Append("\n   Hora Corta = " + mOriginalDTFI.ShortTimePattern);
				TheReturn.Append("  Hora Larga = " + mOriginalDTFI.LongTimePattern);

				TheReturn.Append("\nConfiguración Numérica ");
				try {
					CurrentDecCurrencyInSpanish = CurrentNumber.ToString("C");
				} catch {
				}
				try {
					CurrentDecNumberInSpanish = CurrentNumber.ToString("N");
				} catch {
				}
				TheReturn.Append("\n   Signo Negativo = " + mOriginalNFI.NegativeSign);
				TheReturn.Append("\n   Signo Positivo = " + mOriginalNFI.PositiveSign);
				TheReturn.Append("\n   Moneda = Símbolo: " + mOriginalNFI.CurrencySymbol);
				TheReturn.Append("  Separador Decimal: (" + mOriginalNFI.CurrencyDecimalSeparator + ")");
				TheReturn.Append("  Separador de Miles: (" + mOriginalNFI.CurrencyGroupSeparator + ")");
				if (CurrentDecCurrencyInSpanish.Length > 0) {
					TheReturn.Append("  [Ejemplo: " + CurrentDecCurrencyInSpanish + "]");
				}
				TheReturn.Append("\n   Números = Separador Decimal: (" + mOriginalNFI.NumberDecimalSeparator + ")");
				TheReturn.Append("  Separador de Miles: (" + mOriginalNFI.NumberGroupSeparator + ")");
				if (CurrentDecNumberInSpanish.Length > 0) {
					TheReturn.Append("  [Ejemplo: " + CurrentDecNumberInSpanish + "]");
				}

				TheReturn.Append("\nZona Horaria = GMT" + LibConvert.ToStr(CurrentGMTDiff(), false, ""));
			} catch {
			}

			return TheReturn.ToString();
		}

		internal static bool IsOS98SE() {
			return LibOSVersion.IsOS98SE();
		}

		internal static bool IsOSME() {
			return LibOSVersion.IsOS98SE();
		}

		/// <summary>
		/// Uses the offset at this moment, so daylight saving time is included when it is in
		/// effect.
		/// </summary>
		internal static TimeSpan CurrentGMTDiff() {
			return System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
		}

		public static string LogonServer() {
			return Environment.GetEnvironmentVariable("LOGONSERVER");
		}

		/// <summary>
		/// True when the LOGONSERVER value matches any of four fixed server names according to
		/// LibString.S1IsInS2.
		/// </summary>
		public static bool IsRunningFromIFTX() {
			string TheLogonServer = LogonServer();

			return LibString.S1IsInS2("SERVERONE.EXAMPLE", TheLogonServer) || LibString.S1IsInS2("SERVERTWO.EXAMPLE", TheLogonServer) ||
				LibString.S1IsInS2("SERVERTHREE.EXAMPLE", TheLogonServer) || LibString.S1IsInS2("SERVERFOUR.EXAMPLE", TheLogonServer);
		}

		public static string WinDir() {
			return Environment.GetEnvironmentVariable("windir");
		}
	}
}
