/*
 * Shows a plain text file as a report whose event handlers are script source: one handler opens
 * the file, one feeds a line per detail row, and one closes the file at the end. Lines starting
 * with the title mark print bold in 10-point Courier New and lines starting with the subtitle mark
 * print underlined in 9 point. All other lines print in regular 9 point, and the mark is removed
 * from the shown text.
 */
namespace TelneVan.Base {
	using DataDynamics.ActiveReports;
	using TelneVan.Base;
	using System;
	using System.Windows.Forms;
	
	public class LibARGenericReport {
		public LibARGenericReport() {
		}

		public static string MarkOfTitle {
			get {return "«»";}
		}
		public static string MarkOfSubtitle {
			get {return "»»»";}
		}
		static string RpxFileNameForGenericTextReport {
			get {return "rpxInformeDeTextoGenerico";}
		}

		public static void ShowGenericTextFile(string valReportTitle, string valPathAndFileName, bool valShowMsg, bool valShowModeless) {
			LibRpxInformeDeTextoGenerico thisReport;
			// For a missing file nothing is shown, with a warning only when valShowMsg is set.
			if (LibIO.FileExists(valPathAndFileName)) {
				thisReport = new LibRpxInformeDeTextoGenerico();
				if (ConfigTextGenericReport(thisReport, valReportTitle, valPathAndFileName)) {
					LibARReport.SendReportToScreen(thisReport, valReportTitle, valShowModeless,  false);
				}
			} else {
				if (valShowMsg) {
					LibMsg.Warning("No existe el archivo: "+valPathAndFileName);
				}
			}
		}
		public static bool ConfigTextGenericReport(ActiveReport3 refRpt, string valReportTitle, string valPathAndFileName) {
			bool result = false;
			string nameMarkOfTitle;
			string nameMarkOfSubtitle;
			// A report without sections returns false and gets no scripts, so ShowGenericTextFile
			// does not display it.
			if (refRpt.Sections.Count>0) { // Ver que no aparezcan errores del diseñador
				result=true;
			}
			if (result) {
				LibARReport.ConfigFieldStr(refRpt, "txtReportTitle",valReportTitle, "");
				// txtDataLine starts blank; Detail_Format fills it for each line.
				LibARReport.ConfigFieldStr(refRpt, "txtDataLine","", "");
				nameMarkOfTitle="MarkTitle";
				nameMarkOfSubtitle="MarkSubtitle";
				// The mark names become script fields that hold the mark texts used by
				// Detail_Format.
				LibARScript.AddEvent(refRpt, LibARGenericReport.DataInitializeEvent(valPathAndFileName, nameMarkOfTitle, MarkOfTitle, nameMarkOfSubtitle, MarkOfSubtitle ));
				LibARScript.AddEvent(refRpt, LibARGenericReport.FetchDataEvent(nameMarkOfTitle, nameMarkOfSubtitle));
				LibARScript.AddEvent(refRpt, LibARGenericReport.DetailFormatEvent(nameMarkOfTitle, nameMarkOfSubtitle));
				LibARScript.AddEvent(refRpt, LibARGenericReport.ReportEndEvent());
				LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt);
			}
			return result;
		}			
		static string DataInitializeEvent(string valFileName, string valNameMarkOfTitle, string valValueMarkOfTitle, string valNameMarkOfSubtitle, string valValueMarkOfSubtitle ){
			string result;
			result="public System.IO.StreamReader f;\n";
			result=result+"public string "+valNameMarkOfTitle+" = \""+valValueMarkOfTitle+"\";\n";
			result=result+"public string "+valNameMarkOfSubtitle+" = \""+valValueMarkOfSubtitle+"\";\n";
			result=result+"string mCurrentLine;\n";
			result=result+"public void ActiveReport_DataInitialize() {\n";
			// Backslashes are doubled so the path stays valid inside the script's string literal:
			// C:\Datos\x.txt becomes C:\\Datos\\x.txt.
			valFileName=TelneVan.Base.LibString.Replace(valFileName, @"\", @"\\");
			result=result+"\tf= new System.IO.StreamReader(\""+valFileName+"\", System.Text.Encoding.Default);\n";
			result=result+"}\n";
			return result;
		}
		static string FetchDataEvent(string valNameMarkOfTitle, string valNameMarkOfSubtitle ){
			string result;
			// The script returns true when ReadLine gives null, which ends the detail rows, and it
			// resets mCurrentLine to "" before each read.
			result="public bool ActiveReport_FetchData(bool eof) {\n";
			result=result+"\tstring thisLine=f.ReadLine();\n";
			result=result+"\tmCurrentLine=\"\";\n";
			result=result+"\tif (thisLine!= null) {\n";
			result=result+"\t\tmCurrentLine=thisLine;\n";
			result=result+"\t\teof = false;\n";
			result=result+"\t} else {\n";
			result=result+"\t\teof = true;\n";
			result=result+"\t}\n";
			result=result+"\treturn eof;\n";
			result=result+"}\n";
			return result;
		}
		static string ReportEndEvent(){
			string result;
			result="public void ActiveReport_ReportEnd(){\n";
			// Closes the reader opened in DataInitialize.
			result=result+"\tf.Close();\n";
			result=result+"}\n";
			return result;
		}
		static string DetailFormatEvent(string valNameMarkOfTitle, string valNameMarkOfSubtitle) {
			string result;
			result="public void Detail_Format() {\n";
			result=result+"\tstring vLine;\n";
			result=result+"\tvLine = mCurrentLine;\n";
			// The title mark is tested first: «»Resumen prints "Resumen" in bold, »»»Detalle
			// prints "Detalle" underlined, and other lines print unchanged in regular type.
			result=result+"\tif (vLine.IndexOf("+valNameMarkOfTitle+",0) == 0) {\n";
			result=result+"\t\tvLine = vLine.Substring("+valNameMarkOfTitle+".Length);\n";
			result=result+"\t\t((DataDynamics.ActiveReports.TextBox)rpt.Sections[\"Detail\"].Controls[\"txtDataLine\"]).Font = new System.Drawing.Font(\"Courier New\", 10, System.Drawing.FontStyle.Bold);\n";
			result=result+"\t} else if (vLine.IndexOf("+valNameMarkOfSubtitle+",0) == 0) {\n";
			result=result+"\t\tvLine = vLine.Substring("+valNameMarkOfSubtitle+".Length);\n";
			result=result+"\t\t((DataDynamics.ActiveReports.TextBox)rpt.Sections[\"Detail\"].Controls[\"txtDataLine\"]).Font = new System.Drawing.Font(\"Courier New\", 9, System.Drawing.FontStyle.Underline);\n";
			result=result+"\t} else {\n";
			result=result+"\t\t((DataDynamics.ActiveReports.TextBox)rpt.Sections[\"Detail\"].Controls[\"txtDataLine\"]).Font = new System.Drawing.Font(\"Courier New\", 9, System.Drawing.FontStyle.Regular);\n";
			result=result+"\t}\n";
			result=result+"\t((DataDynamics.ActiveReports.TextBox)rpt.Sections[\"Detail\"].Controls[\"txtDataLine\"]).Text = vLine;";
			result=result+"}\n";
			return result;
		}
	}
}
