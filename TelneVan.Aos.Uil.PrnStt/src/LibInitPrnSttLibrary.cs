/*
 * Loads the saved print configuration into static reporting settings at startup. Initialize gets
 * the settings as an XElement from the business layer and reparses its text as an XmlDocument. It
 * then fills three groups in order: general margins, graphic print options, and the current
 * printer's control codes. Each group reads only the first matching element and is skipped when
 * that element is missing. Attributes inside a found element are read without checks, so a missing
 * attribute throws.
 */
using System;
using System.Xaml;
using System.Xml;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PrnStt;
using System.Xml.Linq;
using System.Resources;

namespace TelneVan.Aos.Uil.PrnStt
{
	public class LibInitPrnSttLibrary
	{
		//==========================================================================
		public static void Initialize()
		{
			XmlDocument prnSettingsAos = new XmlDocument();
			XElement prnSettings = ((IConfigPrnStt)new TelneVan.Aos.Brl.PrnStt.LibConfigPrnStt()).GetPrnSettings();
			// The XElement is passed through its string form so the helpers below can search it
			// with XmlDocument.GetElementsByTagName.
			prnSettingsAos.LoadXml(prnSettings.ToString());
			InitializePrnSettingsAos(prnSettingsAos);
		}
		//==========================================================================
		private static void InitializePrnSettingsAos(XmlDocument vDoc)
		{
			// The three loaders do not depend on each other. Each one reads its own element from
			// the same document.
			InitializeGeneralMargin(vDoc);
			InitializePrnSettings(vDoc);
			InitializeCurrentPrinter(vDoc);
		}
		//==========================================================================
		private static void InitializeGeneralMargin(XmlDocument valSettings)
		{
			if (valSettings != null)
			{
				XmlNodeList nodoLista = valSettings.GetElementsByTagName("GraphPrnGeneralMargin");
				if (nodoLista != null && nodoLista.Count > 0)
				{
					XmlNode node = nodoLista.Item(0);
					LibCurrentGeneralMargin.MachineName = node.Attributes["MachineName"].Value;
					// Margins are parsed as decimals, with 3 passed to ToDec, and then narrowed to
					// float. The font size below calls ToDec without that argument.
					LibCurrentGeneralMargin.LeftMargin = LibConvert.ToFloat(LibImportData.ToDec(node.Attributes["LeftMargin"].Value, 3));
					LibCurrentGeneralMargin.TopMargin = LibConvert.ToFloat(LibImportData.ToDec(node.Attributes["TopMargin"].Value, 3));
					LibCurrentGeneralMargin.RightMargin = LibConvert.ToFloat(LibImportData.ToDec(node.Attributes["RightMargin"].Value, 3));
					LibCurrentGeneralMargin.BottomMargin = LibConvert.ToFloat(LibImportData.ToDec(node.Attributes["BottomMargin"].Value, 3));
				}
			}
		}
		//==========================================================================
		private static void InitializePrnSettings(XmlDocument valSettings)
		{
			if (valSettings != null)
			{
				XmlNodeList nodoLista = valSettings.GetElementsByTagName("GraphPrnSettings");
				if (nodoLista != null && nodoLista.Count > 0)
				{
					XmlNode node = nodoLista.Item(0);
					// Boolean options are stored as flag strings that SNToBool converts.
					// PrintQuality is cast to ePrintQuality from whatever DbValueToEnum returns.
					LibGraphPrnSettings.SpecifyPrintQuality = LibConvert.SNToBool(node.Attributes["SpecifyPrintQuality"].Value);
					LibGraphPrnSettings.PrintQuality = (ePrintQuality)LibConvert.DbValueToEnum(node.Attributes["PrintQuality"].Value);
					LibGraphPrnSettings.DisplayPrinterDialog = LibConvert.SNToBool(node.Attributes["DisplayPrinterDialog"].Value);
					LibGraphPrnSettings.PrintEmitDate = LibConvert.SNToBool(node.Attributes["PrintEmitDate"].Value);
					LibGraphPrnSettings.PrintPageNumber= LibConvert.SNToBool(node.Attributes["PrintPageNumber"].Value);
					// These last three options are applied through setter methods instead of
					// properties.
					LibGraphPrnSettings.SetSPShowReportInViewer(LibConvert.SNToBool(node.Attributes["ShowReportOnlyInViewer"].Value));
					LibGraphPrnSettings.SetSPShowSQLInViewer(LibConvert.SNToBool(node.Attributes["ShowSqlInViewer"].Value));
					LibGraphPrnSettings.SetSPShowTraceOfReports(LibConvert.SNToBool(node.Attributes["ShowTraceOfReports"].Value));
					LibGraphPrnSettings.FontSizeForCompanyName= LibConvert.ToFloat(LibImportData.ToDec(node.Attributes["FontSizeForCompanyName"].Value));
					LibGraphPrnSettings.DocsWithRif= LibConvert.ToInt(node.Attributes["DocsWithRif"].Value);
				}
			}
		}
		//==========================================================================
		private static void InitializeCurrentPrinter(XmlDocument valSettings)
		{
			// Nothing is changed unless the document, a CurrentPrinter element and a PrinterModel
			// element all exist. Only the first element of each is used.
			if (valSettings == null)
			{
				return;
			}
			XmlNode currentPrinter = GetElementByName(valSettings, "CurrentPrinter");
			if (currentPrinter == null)
			{
				return;
			}
			XmlNode printerModel = GetElementByName(valSettings, "PrinterModel");
			if (printerModel == null)
			{
				return;
			}
			// If the document has no PrinterCode elements, this list is empty and every code
			// sequence below comes out as an empty string.
			XmlNodeList printerCodes = valSettings.GetElementsByTagName("PrinterCode");
			if (printerCodes == null)
			{
				return;
			}
			LibImp.PrinterName = currentPrinter.Attributes["PrinterName"].Value;
			LibImp.CanPrintInTextMode = LibConvert.SNToBool(printerModel.Attributes["CanPrintInTextMode"].Value);
			// The line limits are fixed here and are not read from the settings.
			LibImp.MaxLinPage = (byte)58;
			LibImp.MaxChrLinCondensed80Columns = (byte)131;
			// Some targets take the end code of a mode. Normal text uses the end-condensed code,
			// light uses end-bold, 12-point uses init-elite and 10-point uses end-elite.
			LibImp.ChrFormFeed = BuildCodeSequence(printerCodes, PrinterCode.NameFormFeed);
			LibImp.ChrCondensed = BuildCodeSequence(printerCodes, PrinterCode.NameInitCondensed);
			LibImp.ChrNormal = BuildCodeSequence(printerCodes, PrinterCode.NameEndCondensed);
			LibImp.ChrInitExpanded = BuildCodeSequence(printerCodes, PrinterCode.NameInitExpanded);
			LibImp.ChrEndExpanded = BuildCodeSequence(printerCodes, PrinterCode.NameEndExpanded);
			LibImp.ChrBold = BuildCodeSequence(printerCodes, PrinterCode.NameInitBold);
			LibImp.ChrLight = BuildCodeSequence(printerCodes, PrinterCode.NameEndBold);
			LibImp.ChrReset = BuildCodeSequence(printerCodes, PrinterCode.NameReset);
			LibImp.ChrInitUnderlying = BuildCodeSequence(printerCodes, PrinterCode.NameInitUnderlying);
			LibImp.ChrEndUnderlying = BuildCodeSequence(printerCodes, PrinterCode.NameEndUnderlying);
			LibImp.ChrFont12Points = BuildCodeSequence(printerCodes, PrinterCode.NameInitElite);
			LibImp.ChrFont10Points = BuildCodeSequence(printerCodes, PrinterCode.NameEndElite);
			LibImp.ChrInitItalic = BuildCodeSequence(printerCodes, PrinterCode.NameInitItalic);
			LibImp.ChrEndItalic = BuildCodeSequence(printerCodes, PrinterCode.NameEndItalic);
			LibImp.ChrHighLine1Point = BuildCodeSequence(printerCodes, PrinterCode.NameHighLine1Point);
			LibImp.ChrHighLine12Points = BuildCodeSequence(printerCodes, PrinterCode.NameHighLine12Point);
			LibImp.ChrGraphics = BuildCodeSequence(printerCodes, PrinterCode.NameGraphicMode);
			LibImp.ChrInternationalChars = BuildCodeSequence(printerCodes, PrinterCode.NameInternationalChars);
			LibImp.ChrInitialString1 = BuildCodeSequence(printerCodes, PrinterCode.NameInitialString1);
			LibImp.ChrInitialString2 = BuildCodeSequence(printerCodes, PrinterCode.NameInitialString2);
			LibImp.ChrInitialString3 = BuildCodeSequence(printerCodes, PrinterCode.NameInitialString3);
			LibImp.ChrInitialString4 = BuildCodeSequence(printerCodes, PrinterCode.NameInitialString4);
		}
		//==========================================================================
		private static string BuildCodeSequence(XmlNodeList valPrinterCodes, string valCharacteristic)
		{
			// Builds the control string for one characteristic. It finds the first PrinterCode
			// whose Characteristic matches, then appends Code1 to Code7 in order, each parsed by
			// LibConvert.ToByte and passed through LibString.Char, skipping empty attributes.
			// Example: Code1 "5", Code2 "7" and the rest empty gives LibString.Char(5) followed by
			// LibString.Char(7). A null list, an empty name or no match returns an empty string.
			string code = string.Empty;
			if (valPrinterCodes != null && !LibString.IsNullOrEmpty(valCharacteristic))
			{
				foreach (XmlNode printerCode in valPrinterCodes)
				{
					// Each PrinterCode scanned must have a Characteristic attribute. A matching
					// one must have all of Code1 to Code7, even if empty, or reading Value throws.
					if (printerCode.Attributes["Characteristic"].Value == valCharacteristic)
					{
						if (!LibString.IsNullOrEmpty(printerCode.Attributes["Code1"].Value))
						{
							code += LibString.Char(LibConvert.ToByte(printerCode.Attributes["Code1"].Value));
						}
						if (!LibString.IsNullOrEmpty(printerCode.Attributes["Code2"].Value))
						{
							code += LibString.Char(LibConvert.ToByte(printerCode.Attributes["Code2"].Value));
						}
						if (!LibString.IsNullOrEmpty(printerCode.Attributes["Code3"].Value))
						{
							code += LibString.Char(LibConvert.ToByte(printerCode.Attributes["Code3"].Value));
						}
						if (!LibString.IsNullOrEmpty(printerCode.Attributes["Code4"].Value))
						{
							code += LibString.Char(LibConvert.ToByte(printerCode.Attributes["Code4"].Value));
						}
						if (!LibString.IsNullOrEmpty(printerCode.Attributes["Code5"].Value))
						{
							code += LibString.Char(LibConvert.ToByte(printerCode.Attributes["Code5"].Value));
						}
						if (!LibString.IsNullOrEmpty(printerCode.Attributes["Code6"].Value))
						{
							code += LibString.Char(LibConvert.ToByte(printerCode.Attributes["Code6"].Value));
						}
						if (!LibString.IsNullOrEmpty(printerCode.Attributes["Code7"].Value))
						{
							code += LibString.Char(LibConvert.ToByte(printerCode.Attributes["Code7"].Value));
						}
						// Only the first match is used, so later entries for the same
						// characteristic are ignored.
						break;
					}
				}
			}
			return code;
		}
		//==========================================================================
		private static XmlNode GetElementByName(XmlDocument valSettings, string valName)
		{
			// Returns the first element with this tag anywhere in the document, or null when there
			// is none.
			XmlNodeList items = valSettings.GetElementsByTagName(valName);
			if (items != null && items.Count > 0)
			{
				return items.Item(0);
			}
			return null;
		}
		//==========================================================================
	}
}
