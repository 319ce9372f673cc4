/*
 * Looks up records through a search entity or an external module and, when several match, lets the
 * user pick one in a search dialog, handing the chosen row back in the caller's XmlDocument. Every
 * public ShowListSelect overload funnels into one of two private workers. Each worker first builds
 * a parameter block (WHERE text from fixed criteria or a fixed expression, ORDER BY from a sort
 * combo) with CreateCriteria, then queries through LibSearchDB. After that it opens LibFrmSearch
 * only when more than one row came back. The result is true when the final document can be read,
 * so a single match is returned directly without any dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Wpf;
using System.Text;
using System.IO;
using TelneVan.Aos.Base.Dal;
using System.Windows.Media;
using TelneVan.Aos.UI.WpfControls;
using System.Windows.Controls;
using System.Windows.Forms;

namespace TelneVan.Aos.Uil {
	public class LibSearch  {

		#region Private Variables
		/// <summary>
		/// SQL-fragment builder used by CreateCriteria; its config key comes from the constructor,
		/// and the parameterless constructor passes an empty key.
		/// </summary>
		private QAdvSql _InsSql; 
		#endregion

		#region Public Property
		internal QAdvSql InsSql {
			get { return _InsSql; }
		}
		#endregion

		#region Constructor
		public LibSearch() {
			_InsSql = new QAdvSql("");
		}

		public LibSearch(string initConfigKeySingleName) {
			_InsSql = new QAdvSql(initConfigKeySingleName);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Template-path variant without an IDE project folder; it forwards an empty folder.
		/// </summary>
		public bool ShowListSelect(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, string valPathTemplate, string valDbQuery, bool valLeaveOpenOnSelect, ILibDbSearch valSearchInterface, List<LibSearchDefaultValues> valFixedCriteria) {
			return this.ShowListSelect(refOwner, ref refXmlDocument, valDefaultCriteria, valModulePrompt, valPathTemplate, valDbQuery, valLeaveOpenOnSelect, valSearchInterface, "", valFixedCriteria);
		}
		//----------------------------------------------------------------------------------------
		public bool ShowListSelect(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, string valPathTemplate, string valDbQuery, bool valLeaveOpenOnSelect, ILibDbSearch valSearchInterface, string valIDEProjectDir, List<LibSearchDefaultValues> valFixedCriteria) {
			// Reorders arguments for the worker: no framework element, so the dialog will be built
			// from the template path, and an empty fixed expression.
			return ShowListSelect(refOwner, ref refXmlDocument, valDefaultCriteria, valModulePrompt, valDbQuery, valLeaveOpenOnSelect, valSearchInterface, valFixedCriteria, valPathTemplate, valIDEProjectDir, false, null, "");
		}
		//---------------------------------------------------------------------------------------
		public bool ShowListSelect(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, FrameworkElement valFECriteriaControls
								, string valDbQuery, bool valLeaveOpenOnSelect, ILibDbSearch valSearchInterface, List<LibSearchDefaultValues> valFixedCriteria) {
			// Uses the given criteria controls both for the dialog layout and as the source of the
			// ORDER BY clause.
			return ShowListSelect(refOwner, ref refXmlDocument, valDefaultCriteria, valModulePrompt, valDbQuery, valLeaveOpenOnSelect, valSearchInterface, valFixedCriteria, "", "", true, valFECriteriaControls, "");
		}
		public bool ShowListSelect(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, FrameworkElement valFECriteriaControls
								, string valDbQuery, bool valLeaveOpenOnSelect, ILibDbSearch valSearchInterface, string valFixedExpresion) {
			// Passes null fixed criteria so that CreateCriteria falls back to valFixedExpresion as
			// the fixed filter.
			return ShowListSelect(refOwner, ref refXmlDocument, valDefaultCriteria, valModulePrompt, valDbQuery, valLeaveOpenOnSelect, valSearchInterface, null, "", "", true, valFECriteriaControls, valFixedExpresion);
		}
		//---------------------------------------------------------------------------------------

		public bool ShowListSelectForExternalModule(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, FrameworkElement valFECriteriaControls, bool valLeaveOpenOnSelect, List<LibSearchDefaultValues> valFixedCriteria, ILibDbSearchModule valDbConnectFk) {
			// External-module path: the data comes from valDbConnectFk.GetDataFromModule rather
			// than a query string.
			return ShowListSelect(refOwner, ref refXmlDocument, valDbConnectFk, valDefaultCriteria, valModulePrompt, valLeaveOpenOnSelect, valFixedCriteria, true, valFECriteriaControls, "");
		}

		public bool ShowListSelectForExternalModule(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, FrameworkElement valFECriteriaControls, bool valLeaveOpenOnSelect, string valFixedExpresion, ILibDbSearchModule valDbConnectFk) {
			return ShowListSelect(refOwner, ref refXmlDocument, valDbConnectFk, valDefaultCriteria, valModulePrompt, valLeaveOpenOnSelect, null, true, valFECriteriaControls, valFixedExpresion);
		}
		//---------------------------------------------------------------------------------------
		#endregion

		#region  Support Methods
		private bool ShowListSelect(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, string valDbQuery, bool valLeaveOpenOnSelect, ILibDbSearch valSearchInterface, List<LibSearchDefaultValues> valFixedCriteria, string valPathTemplate, string valIDEProjectDir, bool valUseFrameworkElement, FrameworkElement valFECriteriaControls, string valFixedExpresion) {
			bool toReturn = false;
			bool showDlg = false;
			// Search first, before any window is shown. refXmlDocument is replaced by the search
			// result, so whatever the caller passed in is discarded.
			LibSearchDB search = new LibSearchDB();
			if (search.SearchInDb(valSearchInterface, valDbQuery, ref refXmlDocument, CreateCriteria(valDefaultCriteria, valFixedCriteria,OrderByClauseFromControl(valFECriteriaControls),valFixedExpresion))) {
				LibXmlDataParse xmlData = new LibXmlDataParse(refXmlDocument);
				// One row means the search already chose the record, and the dialog is skipped.
				// Zero rows with a true result also skip it, and the return value then depends on
				// CanRead.
				showDlg = (xmlData.Count() > 1);
			} else {
				// A false search result only shows a notice. showDlg stays false and the method
				// still returns whatever CanRead reports on the current document.
				LibNotifier.Information(null, "No se encontraron registros con estas características.", "Búsqueda de: " + valModulePrompt);
			}
			if (showDlg) {
				LibFrmSearch FrmSearch;
				if (valUseFrameworkElement) {
					// With controls supplied, the dialog hosts them. Otherwise it loads its layout
					// from valPathTemplate, which is resolved against valIDEProjectDir.
					FrmSearch = new LibFrmSearch(valModulePrompt, valFECriteriaControls);
					} else {
					FrmSearch = new LibFrmSearch(valModulePrompt, valPathTemplate, valIDEProjectDir);
					}
				FrmSearch.FixedCriteria = valFixedCriteria;
				FrmSearch.FixedExpresion = valFixedExpresion;

				FrmSearch.SearchCriteria = valDefaultCriteria;
				FrmSearch.DbQuery = valDbQuery;
				FrmSearch.LeaveOpenOnSelect = valLeaveOpenOnSelect;
				FrmSearch.Entity = valSearchInterface;
				FrmSearch.CurrentAction = eAccionSR.Seleccionar;
				FrmSearch.Owner = refOwner;
				// Hands the dialog the rows already fetched, so it opens populated instead of
				// querying again.
				FrmSearch.ResulSet = refXmlDocument;
				FrmSearch.ShowDialog();
				// The row picked in the dialog becomes the caller's document. The return value is
				// computed from this row, not from the search result.
				refXmlDocument = FrmSearch.CurrentRow;
				FrmSearch = null;
			}
			LibXmlDataParse xmlDataRt = new LibXmlDataParse(refXmlDocument);
			toReturn = xmlDataRt.CanRead();
			xmlDataRt.Dispose();
			return toReturn;
		}
		//---------------------------------------------------------------------------------------
		private bool ShowListSelect(Window refOwner, ref XmlDocument refXmlDocument, ILibDbSearchModule valDbConnectFk, List<LibSearchDefaultValues> valDefaultCriteria, string valModulePrompt, bool valLeaveOpenOnSelect, List<LibSearchDefaultValues> valFixedCriteria, bool valUseFrameworkElement, FrameworkElement valFECriteriaControls, string valFixedExpresion) {
			bool toReturn = false;
			bool showDlg = false;
			LibSearchDB search = new LibSearchDB();
			// valModulePrompt serves twice, as the module name passed to GetDataFromModule and as
			// the notice and dialog title.
			if (search.SearchInDb(valDbConnectFk, valModulePrompt, ref refXmlDocument, CreateCriteria(valDefaultCriteria, valFixedCriteria, OrderByClauseFromControl(valFECriteriaControls), valFixedExpresion))) {
				LibXmlDataParse xmlData = new LibXmlDataParse(refXmlDocument);
				showDlg = (xmlData.Count() > 1);
			} else {
				LibNotifier.Information(null, "No se encontraron registros con estas características.", "Búsqueda de: " + valModulePrompt);
			}
			if (showDlg) {
				LibFrmSearch FrmSearch;
				if (valUseFrameworkElement) {
					FrmSearch = new LibFrmSearch(valModulePrompt, valFECriteriaControls);
				} else {
					FrmSearch = new LibFrmSearch(valModulePrompt, "", "");
				}
				FrmSearch.FixedCriteria = valFixedCriteria;
				FrmSearch.FixedExpresion = valFixedExpresion;
				FrmSearch.SearchCriteria = valDefaultCriteria;
				FrmSearch.EntityFK = valDbConnectFk;
				FrmSearch.LeaveOpenOnSelect = valLeaveOpenOnSelect;
				// Marks the dialog as working against EntityFK instead of Entity/DbQuery.
				FrmSearch.IsForFk = true;
				FrmSearch.CurrentAction = eAccionSR.Seleccionar;
				FrmSearch.Owner = refOwner;
				FrmSearch.ResulSet = refXmlDocument;
				FrmSearch.ShowDialog();
				refXmlDocument = FrmSearch.CurrentRow;
				FrmSearch = null;
			}
			LibXmlDataParse xmlDataRt = new LibXmlDataParse(refXmlDocument);
			toReturn = xmlDataRt.CanRead();
			xmlDataRt.Dispose();
			return toReturn;
		}
		//---------------------------------------------------------------------------------------
		private bool ShowListSelect(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valDefaultCriteria, System.Xml.XmlReader valStreamTemplate, string valDbQuery, bool valLeaveOpenOnSelect, ILibDbSearch valSearchInterface, string valModulePrompt, List<LibSearchDefaultValues> valFixedCriteria) {
			bool toReturn = false;
			// Opens the dialog straight from a template stream with no prior search. The result
			// therefore always comes from the user's selection.
			LibFrmSearch FrmSearch = new LibFrmSearch(valModulePrompt, valStreamTemplate);
			FrmSearch.FixedCriteria = valFixedCriteria;
			FrmSearch.SearchCriteria = valDefaultCriteria;
			FrmSearch.DbQuery = valDbQuery;
			FrmSearch.LeaveOpenOnSelect = valLeaveOpenOnSelect;
			FrmSearch.Entity = valSearchInterface;
			FrmSearch.CurrentAction = eAccionSR.Seleccionar;
			FrmSearch.Owner = refOwner;
			FrmSearch.ShowDialog();
			refXmlDocument = FrmSearch.CurrentRow;
			LibXmlDataParse xmlDataRt = new LibXmlDataParse(refXmlDocument);
			toReturn = xmlDataRt.CanRead();
			xmlDataRt.Dispose();
			FrmSearch = null;
			return toReturn;
		}
		//---------------------------------------------------------------------------------------
		public bool ResyncList(Window refOwner) {
			bool toReturn = false;
			return toReturn;
		}
		//---------------------------------------------------------------------------------------
		public static string DirTemplate(string valIDEProjectDir) {
			// The themes folder under the application path, with a trailing separator so file
			// names can be appended directly.
			string toReturn = Path.Combine(LibApp.AppPath(), @"Temas\");
			if (LibApp.IsRunningFromIde() && valIDEProjectDir.Length > 0) {
			}
			return toReturn;
		}
		//---------------------------------------------------------------------------------------

		private StringBuilder CreateCriteria(List<LibSearchDefaultValues> valDefaultCriteria, List<LibSearchDefaultValues> valFixedCriteria, string valOrderByClause, string valFixedExpresion) {
			StringBuilder tempExpr = new StringBuilder();
			StringBuilder toReturn = new StringBuilder();
			if (valDefaultCriteria != null) {
				foreach (LibSearchDefaultValues aTempCrit in valDefaultCriteria) {
					string sFixed = "";
					// Only non-editable criteria with a field name become fixed filters. Editable
					// ones are left for the user to change in the dialog.
					if (!aTempCrit.Editable && aTempCrit.FieldName.Length > 0) {
						// Joins conditions with " AND ". Because each condition is added with
						// AppendLine, two criteria a and b give "a\n AND b\n".
						if (tempExpr.Length > 0) {
							tempExpr.Append(" AND ");
						}
						if (aTempCrit.DataType == typeof(Decimal)) {
							sFixed = _InsSql.SqlDecValueWithOperators("", aTempCrit.FieldName, LibConvert.ToDec(aTempCrit.InputValue), "AND", "=", false);
						} else if (aTempCrit.DataType == typeof(int)) {
							sFixed = _InsSql.SqlIntValueWithOperators("", aTempCrit.FieldName, LibConvert.ToInt(aTempCrit.InputValue), false, "AND", "=");
						} else if (aTempCrit.DataType == typeof(DateTime)) {
							// Dates are rendered with the dd/MM/yyyy pattern. Every other unknown
							// type falls through to the plain string form.
							sFixed = _InsSql.SqlDateValueWithOperators("", aTempCrit.FieldName, LibConvert.ToDate(aTempCrit.InputValue), "dd/MM/yyyy", "AND", "=");
						} else {
							sFixed = _InsSql.SqlValueWithOperators("", aTempCrit.FieldName, aTempCrit.InputValue, false, "AND", "=");
						}
						tempExpr.AppendLine(sFixed);
					}
				}
			}
			if (valFixedCriteria != null) {
				foreach (LibSearchDefaultValues aTempCrit in valFixedCriteria) {
					string sFixed = "";
					if (!aTempCrit.Editable && aTempCrit.FieldName.Length > 0) {
						if (tempExpr.Length > 0) {
							tempExpr.Append(" AND ");
						}
						if (aTempCrit.DataType == typeof(Decimal)) {
							sFixed = _InsSql.SqlDecValueWithOperators("", aTempCrit.FieldName, LibConvert.ToDec(aTempCrit.InputValue), "AND", "=", false);
						} else if (aTempCrit.DataType == typeof(int)) {
							sFixed = _InsSql.SqlIntValueWithOperators("", aTempCrit.FieldName, LibConvert.ToInt(aTempCrit.InputValue), false, "AND", "=");
						} else if (aTempCrit.DataType == typeof(DateTime)) {
							sFixed = _InsSql.SqlDateValueWithOperators("", aTempCrit.FieldName, LibConvert.ToDate(aTempCrit.InputValue), "dd/MM/yyyy", "AND", "=");
						} else {
							sFixed = _InsSql.SqlValueWithOperators("", aTempCrit.FieldName, aTempCrit.InputValue, false, "AND", "=");
						}
						tempExpr.AppendLine(sFixed);
					}
				}
			} else {
				if(!LibString.IsNullOrEmpty(valFixedExpresion,true)){
					if (tempExpr.Length > 0) {
						tempExpr.Append(" AND ");
					}
					tempExpr.AppendLine(valFixedExpresion);
				}
			}
			
			LibGpParams info = new LibGpParams();
			// Packs WHERE and ORDER BY as named string parameters, each declared with length 500.
			// The returned text is what GetData and GetDataFromModule receive as
			// valXmlParamsExpression.
			info.AddInString("SQLWhere", tempExpr.ToString(), 500);
			info.AddInString("SQLOrderBy", valOrderByClause, 500);
			toReturn = info.Get();
			return toReturn;
		}
		/// <summary>
		/// Walks the whole visual tree depth-first and reports the sort order through refOrderBy.
		/// The return value is not used by its caller. ApplyTemplate runs first so that templated
		/// controls expose their children to VisualTreeHelper.
		/// </summary>
		private Visual GetDescendantByName(Visual valElement, ref string refOrderBy) {
			if(valElement==null) {
				return null;
			}
			Visual visualChild, returnVisual = null;
			if(valElement is FrameworkElement) {
				(valElement as FrameworkElement).ApplyTemplate();
			}	
			for(int i = 0;i<VisualTreeHelper.GetChildrenCount(valElement);i++) {				
				visualChild = VisualTreeHelper.GetChild(valElement,i) as Visual;				
				// The element itself, not the child, is tested. A combo named cmbSortOrder is
				// therefore read only if it has at least one visual child, and a later matching
				// combo overwrites an earlier value.
				if(valElement.GetType() == typeof(GSComboBoxWpf)) {
					if (valElement.GetType() == typeof(GSComboBoxWpf) && ((valElement as GSComboBoxWpf).Name == "cmbSortOrder")) {
						refOrderBy = (valElement as GSComboBoxWpf).SelectedItemToDbValue();
					}
				}
				returnVisual = GetDescendantByName(visualChild,ref refOrderBy);
			}
			return returnVisual;		
		}
		private string OrderByClauseFromControl(FrameworkElement valFECriteriaControls) {
			string toReturn ="";
			// A null element returns at once, leaving the clause empty.
			GetDescendantByName(valFECriteriaControls, ref toReturn);
			return toReturn;
		}
		//---------------------------------------------------------------------------------------
		public List<LibSearchDefaultValues> CreateListOfParameter(string valStringList) {
			List<LibSearchDefaultValues> toReturn = new List<LibSearchDefaultValues>();
			if (!string.IsNullOrEmpty(valStringList)) {
				string[] listLine = LibString.Split(valStringList, LibText.ColumnSeparator());

				foreach (string line in listLine) {
					string[] item = LibString.Split(line, "=");
					// Lines without "=" or with nothing after it are skipped, and only the first
					// two split parts are used.
					if (item != null && item.Length > 1 && !string.IsNullOrEmpty(item[1]) ) {
						toReturn.Add(new LibSearchDefaultValues(item[0], item[1], false, typeof(string)));
					}
				}
			} 
			return toReturn;
		}
		//---------------------------------------------------------------------------------------
		public void AddColumnToListConfiguration(XmlDataProvider refXmlListConfiguration, string valColumnHeader, string valFieldName, string valLengthStr, string valDataTypeStr) {
			XmlElement newItem = refXmlListConfiguration.Document.CreateElement("Field");
			XmlAttribute newAttribute = refXmlListConfiguration.Document.CreateAttribute("Header");
			newAttribute.Value = valColumnHeader;
			newItem.Attributes.Append(newAttribute);
			newAttribute = refXmlListConfiguration.Document.CreateAttribute("XPath");
			newAttribute.Value = valFieldName;
			newItem.Attributes.Append(newAttribute);
			newAttribute = refXmlListConfiguration.Document.CreateAttribute("Width");
			newAttribute.Value = valLengthStr;
			newItem.Attributes.Append(newAttribute);
			newAttribute = refXmlListConfiguration.Document.CreateAttribute("DataType");
			newAttribute.Value = valDataTypeStr;
			newItem.Attributes.Append(newAttribute);
			refXmlListConfiguration.Document.DocumentElement.AppendChild(newItem);
		}
		//---------------------------------------------------------------------------------------
		#endregion
	}

	/// <summary>
	/// Thin wrappers that clear the caller's document and delegate the query to the entity or
	/// module. The entity fills the document and reports success.
	/// </summary>
	internal class LibSearchDB {
		public LibSearchDB() {
		}

		public bool SearchInDb(ILibDbSearch valEntity, string valQuery, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
			bool toReturn = false;
			// Cleared first so a failed search cannot leave the previous result in place.
			refXmlDocument = null;
			toReturn = valEntity.GetData(valQuery, ref refXmlDocument, valXmlParamsExpression);
			return toReturn;
		}

		public bool SearchInDb(ILibDbSearchModule valEntity, string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
			bool toReturn = false;
			refXmlDocument = null;
			toReturn = valEntity.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
			return toReturn;
		}
	}
}
