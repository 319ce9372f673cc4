/*
 * Runs a paged search window over XML result sets. When the grid loads, it builds the criteria
 * area and the list columns from an XAML resource template or a supplied element, fills in preset
 * criteria values, queries the database once and shows 15 rows per page. Criteria controls are
 * found by walking the visual tree; each one adds a condition to WhereClause or sets
 * OrderByClause, and these are joined with the fixed criteria and sent as the SQLWhere and
 * SQLOrderBy parameters. The whole result stays in _ResulSet, and paging only re-filters that
 * document with XPath. Choosing a row copies it into CurrentRow and, outside foreign-key mode,
 * passes it to Entity.DoAction.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using TelneVan.Aos.ARRpt.Reports;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.WpfControls;
using TelneVan.Aos.Catching;

namespace TelneVan.Aos.Uil 
{
	public partial class LibFrmSearch: LibFrmGeneric, INotifyPropertyChanged
	{
	#region Variables

		/// <summary>
		/// Starting value for ProgressBarIsIndeterminate; ShowList sets the flag to true again
		/// before every print run.
		/// </summary>
		private const bool PPROGRESS_BAR_IS_INDETERMINATE_DEFAULT = true;
		/// <summary>
		/// Worker for the current print run, replaced on each ExecuteAsync call; its DoWork handler
		/// reads this field's CancellationPending flag after the report finishes.
		/// </summary>
		private BackgroundWorker				_Worker = null;
		/// <summary>
		/// True while a print report runs; ExecuteAsync refuses to start another run while it is
		/// set.
		/// </summary>
		private Boolean							_IsInProgress = false;
		private double							_Value;
		private string							_MessageLabel;


		private bool _ProgressBarIsIndeterminate = PPROGRESS_BAR_IS_INDETERMINATE_DEFAULT;
		private string _ColumnHeaderToolTip = "";
		private ILibDbSearch _Entity;
		/// <summary>
		/// Query text that SearchInDb sends along with Entity; in foreign-key mode ModulePrompt is
		/// sent instead.
		/// </summary>
		private string _DbQuery = "";

		/// <summary>
		/// Copy of the chosen row, rebuilt by SetCurrentRowInfo as a Data element wrapping one
		/// Result element; it keeps its previous value when nothing is selected.
		/// </summary>
		private XmlDocument _CurrentRow;

		private string _PathTemplate;
		private bool _LeaveOpenOnSelect = false;
		/// <summary>
		/// Action passed to Entity.DoAction and shown on the continue button; GetForCalc also makes
		/// Esc capture the selected row before closing.
		/// </summary>
		private eAccionSR _CurrentAction = eAccionSR.Get;
		private string _ExtendedAction = "";
		private string _ModulePrompt = "";
		/// <summary>
		/// One-based page number; FillGrid resets it to 1 whenever it falls outside 1..PageCount.
		/// </summary>
		private int _CurrentPage = 1;
		/// <summary>
		/// Rows per page; PageSize has no setter, so it stays at 15.
		/// </summary>
		private int _PageSize = 15;
		/// <summary>
		/// Ceiling of rows divided by PageSize, set by SearchInDb after each successful search.
		/// </summary>
		private int _PageCount = 0;
		private string _OrderByClause;
		private string _WhereClause;
		private List<LibSearchDefaultValues> _FixedCriteria;
		private string _FixedExpresion;
		/// <summary>
		/// Whole search result, with one row per child of its root. SearchInDb reuses a non-null
		/// value without querying, so callers clear it to force a new search.
		/// </summary>
		private XmlDocument _ResulSet;
		private List<LibSearchDefaultValues> _SearchCriteria;
		/// <summary>
		/// Switches the query to EntityFK and stops ContinueSearch from calling DoAction.
		/// </summary>
		private bool _IsForFk = false;

		private ILibDbSearchModule _EntityFK;
		private int _TotalCount = 0;

		/// <summary>
		/// Dictionary loaded from the template file or stream; when no criteria element was
		/// supplied, it provides the listFormat data provider.
		/// </summary>
		private ResourceDictionary _CriteriaControls = null;

		/// <summary>
		/// Column layout for lsvList; it stays null until ConfigGridView or
		/// ConfigGridViewFromXmlDocument builds one, and SetCurrentRowInfo returns false while it
		/// is null.
		/// </summary>
		private GridView vGridList;
		/// <summary>
		/// Template that is read only when PathTemplate is empty and no criteria element was
		/// supplied.
		/// </summary>
		private XmlReader _StreamTemplate;
		/// <summary>
		/// Key passed to LibSearch when conditions are built; the date search box also uses it,
		/// with "Datos" removed, to look up its date format.
		/// </summary>
		private string _ConfigKeyForDbService = "";
		/// <summary>
		/// Criteria element supplied by the caller. When it is set, it is placed inside
		/// gwSearchCriteria and its Resources become the window's. Criteria walking and column
		/// formats then read from it instead of _CriteriaControls.
		/// </summary>
		private FrameworkElement _FECriteriaControls = null;
		#endregion

	#region Propiedades

		public string ColumnHeaderToolTip
		{
			get
			{
				return _ColumnHeaderToolTip;
			}
			set
			{
				_ColumnHeaderToolTip = value;
			}
		}

		//DbQuery: propiedad de entrada, Indica que elemento se desea para ubicar la
		//referencia a la tabla y extraer los campos que se deben retornar.
		public string DbQuery
		{
			get
			{
				return _DbQuery;
			}
			set
			{
				_DbQuery = value;
			}
		}

		public ILibDbSearch Entity
		{
			get
			{
				return _Entity;
			}
			set
			{
				_Entity = value;
			}
		}

		//CurrentRow: Retorna un Xml con la información del renglon donde esta el registro seleccionado, para
		//que la aplicación lo obtenga sin necesidad de averigüar por los campos.
		public XmlDocument CurrentRow
		{
			get
			{
				return _CurrentRow;
			}
		}

		public bool LeaveOpenOnSelect
		{
			get
			{
				return _LeaveOpenOnSelect;
			}
			set
			{
				_LeaveOpenOnSelect = value;
			}
		}

		//CurrentAction: es la accion que ejecutará el boton de Continuar para el usuario.
		public eAccionSR CurrentAction
		{
			get
			{
				return _CurrentAction;
			}
			set
			{
				_CurrentAction = value;
				// The leading underscore makes the first letter of the action text the button's
				// access key. This setter touches btnContinue, so it works only after
				// InitializeComponent has run.
				btnContinue.Content = String.Format("_{0}", LibEAccionSR.ToString(_CurrentAction).Trim());
			}
		}

		public string ExtendedAction
		{
			get
			{
				return _ExtendedAction;
			}
			set
			{
				_ExtendedAction = value;
			}
		}

		private string PathTemplate
		{
			get
			{
				return _PathTemplate;
			}
			set
			{
				_PathTemplate = value;
			}
		}

		private string OrderByClause
		{
			get
			{
				return _OrderByClause;
			}
			set
			{
				_OrderByClause = value;
			}
		}

		private string WhereClause
		{
			get
			{
				return _WhereClause;
			}
			set
			{
				_WhereClause = value;
			}
		}

		public List<LibSearchDefaultValues> FixedCriteria
		{
			get
			{
				return _FixedCriteria;
			}
			set
			{
				_FixedCriteria = value;
			}
		}

		public string FixedExpresion
		{
			get
			{
				return _FixedExpresion;
			}
			set
			{
				_FixedExpresion = value;
			}
		}

		//ResulSet: Contiene el Xml con la informacion para la busqueda
		//que este Formulario debe mostrar.
		public XmlDocument ResulSet
		{
			get
			{
				return _ResulSet;
			}
			set
			{
				_ResulSet = value;
			}
		}

		public string ModulePrompt
		{
			get
			{
				return _ModulePrompt;
			}
			set
			{
				_ModulePrompt = value;
			}
		}

		public List<LibSearchDefaultValues> SearchCriteria
		{
			get
			{
				return _SearchCriteria;
			}
			set
			{
				_SearchCriteria = value;
			}
		}

		private int CurrentPage
		{
			get
			{
				return _CurrentPage;
			}
			set
			{
				_CurrentPage = value;
			}
		}

		private int PageSize
		{
			get
			{
				return _PageSize;
			}
		}

		public int PageCount
		{
			get
			{
				return _PageCount;
			}
			set
			{
				_PageCount = value;
			}
		}

		public bool IsForFk
		{
			private get
			{
				return _IsForFk;
			}
			set
			{
				_IsForFk = value;
				// IsForSearch is derived from this flag, so bindings to IsForSearch are told to
				// refresh here.
				NotifyPropertyChanged("IsForSearch");
			}
		}

		public bool IsForSearch
		{
			get
			{
				return !IsForFk;
			}
		}

		public ILibDbSearchModule EntityFK
		{
			private get
			{
				return _EntityFK;
			}
			set
			{
				_EntityFK = value;
			}
		}

		private int TotalCount
		{
			get
			{
				return _TotalCount;
			}
			set
			{
				_TotalCount = value;
			}
		}

		/// <summary>
		/// Gives the one-based position of the selected row across all pages, for the record-count
		/// text block. Example: with 40 rows, page 3 and SelectedIndex 4, the position is 5 + 2 *
		/// 15 = 35, which shows "Registro 35 de 40". With no selection, SelectedIndex is -1, so
		/// page 1 shows 0.
		/// </summary>
		public string PositionInfo
		{
			get
			{
				int vPosition = lsvList.SelectedIndex + 1;
				if (CurrentPage > 1)
				{
					vPosition += (CurrentPage - 1) * PageSize;
				}
				return String.Format("Registro {0:n0} de {1:n0}", vPosition, TotalCount);
			}
		}

		public string ConfigKeyForDbService
		{
			get { return _ConfigKeyForDbService; }
			set { _ConfigKeyForDbService = value; }
		}
		#endregion


		#region Propiedades
		
		public Boolean IsInProgress
		{
			get { return _IsInProgress; }
			set 
			{ 
				_IsInProgress = value;
				// Both notifications are raised so that bindings to either flag update together.
				NotifyPropertyChanged("IsInProgress");
				NotifyPropertyChanged("IsNotInProgress");
			}
		}

		public Boolean IsNotInProgress
		{
			get { return !IsInProgress; }
		}
				

		public double Value
		{
			get { return _Value; }
			set
			{
				// Only a changed value raises PropertyChanged, so repeated progress reports with
				// the same percentage cause no binding update.
				if (_Value != value)
				{
					_Value = value;
					NotifyPropertyChanged("Value");

				}
			}
		}

		public string MessageLabel
		{
			get { return _MessageLabel; }
			set
			{
				_MessageLabel = value;
				NotifyPropertyChanged("MessageLabel");
			}
		}
		
		public bool ProgressBarIsIndeterminate
		{
			get { return _ProgressBarIsIndeterminate; }
			set
			{
				_ProgressBarIsIndeterminate = value;
				NotifyPropertyChanged("ProgressBarIsIndeterminate");
			}
		}
		#endregion
		
	#region Constructores

		/// <summary>
		/// Joins the relative initPathTemplate to the template directory that LibSearch.DirTemplate
		/// derives from initIDEProjectDir. The file itself is read only when the grid loads.
		/// </summary>
		public LibFrmSearch(string initModulePrompt,string initPathTemplate,string initIDEProjectDir)
		{
			InitializeComponent();
			ModulePrompt = initModulePrompt;
			PathTemplate = Path.Combine(LibSearch.DirTemplate(initIDEProjectDir), initPathTemplate);
			InitializeEvents();
		}

		/// <summary>
		/// The empty PathTemplate is what makes CreateCriteriaControls read _StreamTemplate instead
		/// of a file.
		/// </summary>
		public LibFrmSearch(string initModulePrompt, XmlReader initStreamTemplate)
		{
			InitializeComponent();
			PathTemplate = "";
			ModulePrompt = initModulePrompt;
			_StreamTemplate = initStreamTemplate;
			InitializeEvents();
		}

		/// <summary>
		/// Uses a ready-made criteria element; column setup and printing read the listFormat
		/// provider from its Resources.
		/// </summary>
		public LibFrmSearch(string initModulePrompt, FrameworkElement initFECriteriaControls)
		{
			InitializeComponent();
			PathTemplate = "";
			ModulePrompt = initModulePrompt;
			_FECriteriaControls = initFECriteriaControls;
			InitializeEvents();
		
		}

		private LibFrmSearch()
		{
			InitializeComponent();
			InitializeEvents();
		}
		#endregion

	#region Manejadores de Eventos

		/// <summary>
		/// Builds the title and runs the first search. For example, prompt "Clientes" with no
		/// ExtendedAction gives "Buscar Clientes para " followed by the action text. The order
		/// matters: controls and columns come first, then preset values so SetCriteriaSearch sees
		/// them, then the search, and the resize comes last so it uses the measured content size. A
		/// ResulSet assigned before the window is shown is displayed here without any query.
		/// </summary>
		private void gwMain_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				StringBuilder vTitle = new StringBuilder();
				vTitle.Append("Buscar ");
				if (!String.IsNullOrEmpty(_ModulePrompt) && _ModulePrompt.Length > 0)
				{
					vTitle.Append(_ModulePrompt);
				}

				vTitle.Append(" para ");
				if (!String.IsNullOrEmpty(_ExtendedAction) && _ExtendedAction.Length > 0)
				{
					vTitle.Append(_ExtendedAction);
				}
				else
				{
					vTitle.Append(LibEAccionSR.ToString(CurrentAction));
				}

				Title = vTitle.ToString();
				CreateCriteriaControls();
				FillDefaultCriteria();
				SearchInDb(_DbQuery, false);
				ResizeFormIfNecesary();
			}
			catch (Exception exc)
			{
				// AccessViolationException is rethrown rather than shown; every handler in this
				// window handles it the same way.
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// Paging buttons and list events are wired in code here; the function-key commands are
		/// bound later, in LibFrmSearch_Loaded.
		/// </summary>
		private void InitializeEvents()
		{
			btnFirstPage.Click += new RoutedEventHandler(btnFirstPage_Click);
			btnPrevPage.Click += new RoutedEventHandler(btnPrevPage_Click);
			btnNextPage.Click += new RoutedEventHandler(btnNextPage_Click);
			btnLastPage.Click += new RoutedEventHandler(btnLastPage_Click);
			lsvList.AddHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler(HandleDoubleClick));
			lsvList.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(CheckForSpecialKeysForGrid);
			lsvList.SelectionChanged += new SelectionChangedEventHandler(List_SelectionChanged);
			this.Loaded += new RoutedEventHandler(LibFrmSearch_Loaded);
			this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(CheckForSpecialKeys);
			lsvList.GotFocus += new RoutedEventHandler(lsvList_GotFocus);
            lsvList.LostFocus += new RoutedEventHandler(lsvList_LostFocus);
		
		}

		/// <summary>
		/// The list's ItemsSource binds to its DataContext, so assigning the node list replaces the
		/// rows. Selecting index 0 then raises SelectionChanged, which refreshes PositionInfo.
		/// </summary>
		private void btnLastPage_Click(Object sender, RoutedEventArgs e)
		{
			try
			{
				CurrentPage = PageCount;
				lsvList.DataContext = FillGrid();
				lsvList.Focus();
				lsvList.SelectedIndex = 0;
			}
			catch (ApplicationException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (CyretraException exc)
			{				
				LibExceptionDisplay.Show(exc,this,Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// FillGrid disables this button on the last page; if CurrentPage still passes PageCount,
		/// FillGrid wraps it back to page 1.
		/// </summary>
		private void btnNextPage_Click(Object sender, RoutedEventArgs e)
		{
			try
			{
				CurrentPage++;
				lsvList.DataContext = FillGrid();
				lsvList.Focus();
				lsvList.SelectedIndex = 0;
			}
			catch (ApplicationException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// A page below 1 is reset to 1 by FillGrid.
		/// </summary>
		private void btnPrevPage_Click(Object sender, RoutedEventArgs e)
		{
			try
			{
				CurrentPage--;
				lsvList.DataContext = FillGrid();
				lsvList.Focus();
				lsvList.SelectedIndex=0;
			}
			catch (ApplicationException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		private void btnFirstPage_Click(Object sender, RoutedEventArgs e)
		{
			try
			{
				CurrentPage = 1;
				lsvList.DataContext = FillGrid();
				lsvList.Focus();
				lsvList.SelectedIndex = 0;
			}
			catch (ApplicationException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// A double click on the list acts like F6: it selects the row and closes the window unless
		/// LeaveOpenOnSelect is set.
		/// </summary>
		private void HandleDoubleClick(object sender, RoutedEventArgs e)
		{
			try
			{
				ContinueSearch();
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// Enter selects the current row. PageDown (Key.Next) and PageUp (Key.Prior) turn the
		/// result page only when the matching button is enabled. Both keys are always marked
		/// handled, so the ListView's own scrolling never receives them.
		/// </summary>
		private void CheckForSpecialKeysForGrid(object sender, System.Windows.Input.KeyEventArgs e)
		{
			try
			{
				switch (e.Key)
				{
					case System.Windows.Input.Key.Enter:
						ContinueSearch();
						break;
					case System.Windows.Input.Key.Next:
						if (btnNextPage.IsEnabled)
						{
							btnNextPage_Click(sender, e);
						}
						e.Handled = true;
						break;
					case System.Windows.Input.Key.Prior:
						if (btnPrevPage.IsEnabled)
						{
							btnPrevPage_Click(sender, e);
						}
						e.Handled = true;
						break;
				}
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// Command bindings are added here, so the function keys do nothing before the window
		/// loads. Focus then moves to the first focusable control.
		/// </summary>
		private void LibFrmSearch_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				CommandBindings.Add(new System.Windows.Input.CommandBinding(LibRoutedCommand.EscCommand, OnEscCommand));
				CommandBindings.Add(new System.Windows.Input.CommandBinding(LibRoutedCommand.F4Command, OnF4Command));
				CommandBindings.Add(new System.Windows.Input.CommandBinding(LibRoutedCommand.F6Command, OnF6Command));
				CommandBindings.Add(new System.Windows.Input.CommandBinding(LibRoutedCommand.F8Command, OnF8Command));
				MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// Keeps the position text in step with the selection, including the reset to index 0 after
		/// every page change.
		/// </summary>
		private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				NotifyPropertyChanged("PositionInfo");
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}
		#endregion

	#region Metodos

		/// <summary>
		/// Takes criteria and list format from one of three sources: a XAML file at PathTemplate,
		/// the XML reader when PathTemplate is empty, or the supplied element. With a template, the
		/// loaded ResourceDictionary becomes the window's Resources and gwSearchCriteria is hidden.
		/// With a supplied element, the element is placed left-aligned inside gwSearchCriteria.
		/// </summary>
		private void CreateCriteriaControls()
		{
			try
			{
				FileStream vFileStream = null;
				if (_FECriteriaControls == null)
				{
					if (!string.IsNullOrEmpty(_PathTemplate) && _PathTemplate.Length > 0)
					{
						// A missing file is skipped without any message, leaving _CriteriaControls
						// null; list columns then come from the result itself.
						if (LibIO.FileExists(_PathTemplate))
						{
							using (vFileStream = new FileStream(_PathTemplate, FileMode.Open, FileAccess.Read))
							{
								_CriteriaControls = (ResourceDictionary)XamlReader.Load(vFileStream);
							}
						}
					}
					else
					{
						_CriteriaControls = (ResourceDictionary)XamlReader.Load(_StreamTemplate);
					}

					if (_CriteriaControls != null)
					{
						// Making the dictionary the window's Resources lets its keys, listFormat
						// included, resolve for the window's controls.
						Resources = _CriteriaControls;
						ConfigGridView();
					}
					// In template mode the criteria grid stays hidden, and SetCriteriaSearch looks
					// for criteria among gwMain's direct children instead.
					gwSearchCriteria.Visibility = Visibility.Collapsed;
				}

				else 
				{
					gwSearchCriteria.Children.Add(_FECriteriaControls);
					gwSearchCriteria.HorizontalAlignment =System.Windows.HorizontalAlignment.Left ;
					Resources= _FECriteriaControls.Resources ;
					ConfigGridView();
				
				}
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// Builds the list columns from the Fields element of the listFormat document, one column
		/// per child node. Each child supplies Header, Width and XPath, plus optional DataType,
		/// DateFormat and DecimalDigits for a converter. For example, Header "Código", Width "80",
		/// XPath "Codigo" gives an 80-wide column bound to each row's Codigo child.
		/// </summary>
		private void ConfigGridView()
		{
		
			XmlDocument vDataFormat = null;
			Boolean DocumentIsNotNull = false;
			if (_FECriteriaControls == null)
				DocumentIsNotNull = (((XmlDataProvider)_CriteriaControls["listFormat"]) != null);
			else
				DocumentIsNotNull = (((XmlDataProvider)_FECriteriaControls.Resources["listFormat"]) != null);

			if (DocumentIsNotNull)
			{
				if(_FECriteriaControls==null)
					vDataFormat = ((XmlDataProvider)_CriteriaControls["listFormat"]).Document;
				else
					vDataFormat = ((XmlDataProvider)_FECriteriaControls.Resources["listFormat"]).Document;
				GridViewColumn vColumn = null;
				Binding vBinding = null;

				vGridList = new GridView();
				vGridList.AllowsColumnReorder = true;

				if (vDataFormat != null)
				{

					foreach (XmlNode vFieldNode in vDataFormat.GetElementsByTagName("Fields").Item(0).ChildNodes)
					{
						vColumn = new GridViewColumn();
						vColumn.Header = vFieldNode.Attributes["Header"].InnerText;
						vColumn.Width = LibConvert.ToDouble(vFieldNode.Attributes["Width"].InnerText);
						vBinding = new Binding();
						vBinding.XPath = vFieldNode.Attributes["XPath"].InnerText;
						SetBindingByType(ref vBinding, vFieldNode);

						// Without TextAlignment a plain DisplayMemberBinding is used. With it, a
						// TextBlock cell template is built instead, because a DisplayMemberBinding
						// would take precedence over CellTemplate and ignore the alignment.
						if (vFieldNode.Attributes.GetNamedItem("TextAlignment") == null)
						{
							vColumn.DisplayMemberBinding = vBinding;
						}
						else
						{
							DataTemplate vDataTemplate = new DataTemplate();
							FrameworkElementFactory vFactory = new FrameworkElementFactory(typeof(TextBlock));
							vFactory.SetValue(TextBlock.TextProperty, vBinding);
							vFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, TextHorizontalAlignment(vFieldNode.Attributes["TextAlignment"].InnerText));
							vDataTemplate.VisualTree = vFactory;
							vColumn.CellTemplate = vDataTemplate;
						}
						vGridList.Columns.Add(vColumn);
					}

					FormatColumns();
					lsvList.View = vGridList;
				}
			}

		}

		/// <summary>
		/// Fallback used only when no listFormat document exists. It creates one column per child
		/// element of the first result row, headed and bound by the element's name. The loop stops
		/// at the first element named ColControl, so that element and every later one get no
		/// column. The layout is rebuilt on every successful search.
		/// </summary>
		private void ConfigGridViewFromXmlDocument()
		{
			Boolean DocumentIsNull = false;
			if (_FECriteriaControls == null)
			{
				DocumentIsNull = !((_CriteriaControls != null) && (((XmlDataProvider)_CriteriaControls["listFormat"]) != null) && (((XmlDataProvider)_CriteriaControls["listFormat"]).Document != null));
			}
			else
			{
				DocumentIsNull = !((_FECriteriaControls.Resources != null) && (((XmlDataProvider)_FECriteriaControls.Resources["listFormat"]) != null) && (((XmlDataProvider)_FECriteriaControls.Resources["listFormat"]).Document != null));
			}
			if (DocumentIsNull)
			{
				GridViewColumn vColumn = null;
				Binding vBinding = null;

				vGridList = new GridView();
				vGridList.AllowsColumnReorder = true;

				foreach (XmlNode vNode in _ResulSet.GetElementsByTagName(LibDalProp.GpResult).Item(0).ChildNodes)
				{
					if (vNode.Name == "ColControl")
					{
						break;
					}
					vColumn = new GridViewColumn();
					vColumn.Header = vNode.Name;
					vBinding = new Binding();
					vBinding.XPath = vNode.Name;
					vColumn.DisplayMemberBinding = vBinding;
					vGridList.Columns.Add(vColumn);
				}

				FormatColumns();
				lsvList.View = vGridList;
			}
		}

		/// <summary>
		/// Fills the list from _ResulSet, querying first if no result is held, and returns whether
		/// a result was obtained. On success it sets the page count and total, shows the current
		/// page and selects its first row; otherwise it reports that nothing was found.
		/// </summary>
		private Boolean SearchInDb(string valQuery,bool valIsResyncInvocation)
		{
			//valIsResyncInvocation:if true, this method invoke the ResyncList, mantiente la pagina donde estaba posicionado("cancela la invoca al start_page")
			Boolean vResult = _ResulSet != null;
			// vResult starts true for a result that was assigned beforehand, so that result is
			// shown without a query.
			if (_ResulSet == null)
			{
				LibSearchDB vSearchDB = new LibSearchDB();
				_ResulSet = null;
				// Foreign-key mode searches EntityFK with ModulePrompt as the query text; the
				// normal mode searches Entity with valQuery. Both send the SQLWhere and SQLOrderBy
				// parameters built from the current controls.
				if (IsForFk)
				{
					vResult = vSearchDB.SearchInDb(EntityFK, ModulePrompt, ref _ResulSet, SetCriteriaSearch().Get());
				}
				else
				{
					vResult = vSearchDB.SearchInDb(Entity, valQuery, ref _ResulSet, SetCriteriaSearch().Get());
				}
			}

			TotalCount = 0;
			if (vResult && !LibXml.IsEmptyOrNull(_ResulSet))
			{
				ConfigGridViewFromXmlDocument();
				// A resync keeps the current page; FillGrid moves it back to page 1 if the new
				// result has fewer pages.
				if (!valIsResyncInvocation)
				{
					CurrentPage = 1;
				}
				// Ceiling division: 31 rows give (31 + 14) / 15 = 3 pages, while 30 rows give 44 /
				// 15 = 2.
				PageCount = (_ResulSet.DocumentElement.ChildNodes.Count + PageSize - 1) / PageSize;
				TotalCount = _ResulSet.DocumentElement.ChildNodes.Count;
				lsvList.DataContext = FillGrid();
				lsvList.Focus();
				lsvList.SelectedIndex = 0;
				// The record-count alert border appears at 500 rows or more.
				if (TotalCount < 500)
				{
					brdRecordCountAlert.Visibility = Visibility.Collapsed;
				}
				else
				{
					brdRecordCountAlert.Visibility = Visibility.Visible;
				}
			}
			else
			{
				string message = "No se encontraron registros con estas características.";
				// With the programmer session parameter active, the query text is appended to the
				// message.
				if (LibSpecialSession.IsActiveProgrammerParameter())
				{
					message += "\n" + valQuery;
				}

				// FillGrid returns null when there is no result, which empties the list.
				lsvList.DataContext = FillGrid();
				LibNotifier.Information(this, message, "Búsqueda de: " + ModulePrompt);
			}

			return vResult;
		}

		/// <summary>
		/// Gives the column headers a gradient background and stretches each item, so a right- or
		/// center-aligned TextBlock from a cell template has the full cell width to align within.
		/// </summary>
		private void FormatColumns()
		{
			LinearGradientBrush myVerticalGradient = new LinearGradientBrush();
			myVerticalGradient.StartPoint = new Point(0, 0);
			myVerticalGradient.EndPoint = new Point(1, 1);
			myVerticalGradient.GradientStops.Add(new GradientStop(Colors.AliceBlue, 0.0));
			myVerticalGradient.GradientStops.Add(new GradientStop(Colors.SteelBlue, 1.0));
			
			Style myHeaderStyle = new Style(typeof(GridViewColumnHeader));
			myHeaderStyle.Setters.Add(new Setter(Control.BackgroundProperty, myVerticalGradient));
			vGridList.ColumnHeaderContainerStyle = myHeaderStyle;

			Style myItemStyle = new Style();
			myItemStyle.TargetType = typeof(ListViewItem);
			myItemStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, System.Windows.HorizontalAlignment.Stretch));
			lsvList.ItemContainerStyle = myItemStyle;

		}

		/// <summary>
		/// Copies the selected row into CurrentRow and reports whether a row was selected. It
		/// returns false without touching CurrentRow when no columns exist or nothing is selected.
		/// </summary>
		private Boolean SetCurrentRowInfo()
		{
			Int32 vIndex = -1;
			Boolean RowIsOk = false;

			if (vGridList == null)
			{
				return false;
			}

			if (vGridList.Columns.Count > 0)
			{
				if (lsvList.SelectedValue != null)
				{
					vIndex = lsvList.SelectedIndex;
				}
			}
			if (vIndex >= 0)
			{
				XmlElement vData;
				XmlElement vResult;

				// SelectedItem is an XmlNode because the list's items are the nodes that FillGrid
				// selected from _ResulSet.
				XmlNode vCurrentNode = (XmlNode)lsvList.SelectedItem;

				_CurrentRow = new XmlDocument();
				vData = _CurrentRow.CreateElement(LibDalProp.GpData);
				vResult = _CurrentRow.CreateElement(LibDalProp.GpResult);
				_CurrentRow.AppendChild(vData);
				vData.AppendChild(vResult);
				// Only the row's children are copied, under a new Result element. CurrentRow is
				// therefore a separate document shaped like a one-row result.
				vResult.InnerXml = vCurrentNode.InnerXml;
				RowIsOk = true;
			}
			return RowIsOk;
		}

		/// <summary>
		/// Prints the list with the criteria as they stand in the controls now, which may differ
		/// from those behind the displayed result. Field formats come from listFormat and the data
		/// retriever comes from Entity. Progress reports update Value and MessageLabel. Without an
		/// Entity nothing is printed, even in foreign-key mode.
		/// </summary>
		private void ShowList()
		{
			if (Entity == null)
			{
				return;
			}

			ProgressBarIsIndeterminate = true;
			LibGpParams vGpParam = SetCriteriaSearch();
			LibCollFieldFormatForGrid vFieldsInfo = GetFieldsFormatForGenericList();
			ILibReportInfo vDataRetrieves = Entity.GetDataRetrievesInstance();

			LibProgressManager msgWorker = new LibProgressManager(null);
			msgWorker.ReportProgressEvent += (s, e) =>
			{
				Value = e.PercentProgress;
				MessageLabel = e.PrimaryMessage;
			};

			ILibRpt vRpt = new LibGenericList(ModulePrompt, vDataRetrieves, vFieldsInfo, vGpParam);
			vRpt.Worker = msgWorker;
			ExecuteAsync(vRpt);
		}

		/// <summary>
		/// Walks the visual tree below element recursively, calling ApplyTemplate so that templated
		/// children exist before they are counted. Controls whose exact type is one of the four
		/// criteria types are passed to SqlWithAndValues, and the walk goes on into every child
		/// either way.
		/// </summary>
		private Visual GetDescendantByName(Visual element)
		{
			if (element == null)
				return null;
			Visual foundElement = null;
			if (element is FrameworkElement)
				(element as FrameworkElement).ApplyTemplate();

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
			{
				Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
				if (((element.GetType() == typeof(GSComboBoxWpf))
				|| (element.GetType() == typeof(GSTextBoxWpfSch))
				|| (element.GetType() == typeof(GSNumericBoxWpfSch))
				|| (element.GetType() == typeof(GSDateSearchBoxWpf))))
				{
					SqlWithAndValues(element);
				}
				foundElement = GetDescendantByName(visual);
			}
			return foundElement;
		}

		/// <summary>
		/// Rebuilds WhereClause and OrderByClause from the criteria controls and returns them,
		/// joined with the fixed criteria, as the parameters for the database search.
		/// </summary>
		private LibGpParams SetCriteriaSearch()
		{
			UIElementCollection vControls;
			if (_FECriteriaControls == null)
			{
				// In template mode only direct children of gwMain of exact type GSSearchCriteria
				// are walked; with a supplied element, every child of gwSearchCriteria is walked.
				vControls = gwMain.Children;
			}
			else 
			{
				vControls = gwSearchCriteria.Children;
			}
			String vTempWhere = FixedWhereClause();
			// Both clauses are cleared because SqlWithAndValues appends to them; without this,
			// conditions would pile up across searches.
			OrderByClause = "";
			WhereClause = "";
			foreach (UIElement element in vControls)
			{
				if (_FECriteriaControls == null)
				{
					if (element.GetType() == typeof(GSSearchCriteria))
					{
						GetDescendantByName(element);
					}
				}
				else 
				{
					GetDescendantByName(element);
				}
			}

			LibGpParams vGpParams = new LibGpParams();
			// Example: if the controls give "A" and the fixed criteria give "B", the result is "A
			// AND B". If either is empty, the other is used alone.
			if (WhereClause.Length > 0 && vTempWhere.Length > 0)
			{
				WhereClause += " AND ";
			}
			WhereClause += vTempWhere;
			// Both clauses are sent as input string parameters with a length of 500.
			vGpParams.AddInString("SQLWhere", WhereClause, 500);
			vGpParams.AddInString("SQLOrderBy", OrderByClause, 500);

			return vGpParams;
		}
	
		/// <summary>
		/// Turns one criteria control into SQL text, chosen by exact runtime type. Each builder
		/// receives the current WhereClause and returns it extended with the control's condition,
		/// joined by AND. The sort-order combo sets OrderByClause instead of adding a condition.
		/// </summary>
		private void SqlWithAndValues(Visual valElement)
		{
			eSearchDataType vDataType;	//Indica el tipo de campo que está siendo analizado			
			LibSearch vSearch = new LibSearch(ConfigKeyForDbService);
			
			string vColumnName="";
			if ((valElement.GetType() == typeof(GSTextBoxWpfSch)))
			{
				GSTextBoxWpfSch vTextControl = new GSTextBoxWpfSch();
				vTextControl = (GSTextBoxWpfSch)valElement;
				vDataType = vTextControl.InputDataType;
				vColumnName = vTextControl.DbColumnName;
				switch (vDataType)
				{
					case eSearchDataType.igString:
						WhereClause = vSearch.InsSql.SqlValueWithOperators(WhereClause,vColumnName, vTextControl.Text, false, "AND", "=");
						break;
					case eSearchDataType.igAlfanumeric:
						WhereClause = vSearch.InsSql.SqlValueWithOperators(WhereClause, vColumnName, vTextControl.Text, false, "AND", "=");
						break;
					// igMemo uses the wildcard builder; the other text types use equality.
					case eSearchDataType.igMemo:
						WhereClause = vSearch.InsSql.SqlValueWithWildCardWithLogicOperator(WhereClause, vColumnName, vTextControl.Text, "AND");
					break;
					case eSearchDataType.igDate:
						// Empty or invalid date text is cleared from the box and adds no
						// condition; valid text is compared in dd/MM/yyyy format.
						if (vTextControl.Text != "" && LibDate.IsValidTextForDate(vTextControl.Text, true))
						{
							WhereClause = vSearch.InsSql.SqlDateValueWithOperators(WhereClause, vColumnName, LibConvert.ToDate(vTextControl.Text), "dd/MM/yyyy", "AND", "=");
						}
						else
						{
							vTextControl.Text = "";
						}
					break;
					// igCustom adds no condition.
					case eSearchDataType.igCustom:
						break;
				}
			}
			else if (valElement.GetType() == typeof(GSNumericBoxWpfSch))
			{
				GSNumericBoxWpfSch thisGSNumericBoxWpfSch = new GSNumericBoxWpfSch();
				thisGSNumericBoxWpfSch = (GSNumericBoxWpfSch)valElement;
				vDataType = thisGSNumericBoxWpfSch.InputDataType;
				vColumnName = thisGSNumericBoxWpfSch.DbColumnName;

				// Numeric text is converted with LibConvert first; igMonth and igYear are
				// both handled as int.
				switch (vDataType)
				{
					case eSearchDataType.igDec:
						WhereClause = vSearch.InsSql.SqlDecValueWithOperators(WhereClause, vColumnName, LibConvert.ToDec(thisGSNumericBoxWpfSch.Text), "AND", "=", false);
						break;
					case eSearchDataType.igInt:
						WhereClause = vSearch.InsSql.SqlIntValueWithOperators(WhereClause, vColumnName, LibConvert.ToInt(thisGSNumericBoxWpfSch.Text), false, "AND", "=");
						break;
					case eSearchDataType.igMonth:
						WhereClause = vSearch.InsSql.SqlIntValueWithOperators(WhereClause, vColumnName, LibConvert.ToInt(thisGSNumericBoxWpfSch.Text), false, "AND", "=");
						break;
					case eSearchDataType.igYear:
						WhereClause = vSearch.InsSql.SqlIntValueWithOperators(WhereClause, vColumnName, LibConvert.ToInt(thisGSNumericBoxWpfSch.Text), false, "AND", "=");
						break;
				}
			}
			else if ((valElement.GetType() == typeof(GSComboBoxWpf)) && ((FrameworkElement)(GSComboBoxWpf)valElement).Name == "cmbSortOrder")
			{
				OrderByClause = ((GSComboBoxWpf)valElement).SelectedItemToDbValue();
			}
			else if ((valElement.GetType() == typeof(GSComboBoxWpf)))
			{
				vColumnName = ((GSComboBoxWpf)valElement).DbColumnName;
				WhereClause = vSearch.InsSql.SqlValueWithOperators(WhereClause, vColumnName, ((GSComboBoxWpf)valElement).SelectedItemToDbValue(), false, " AND ", "=");
			}
			else if ((valElement.GetType() == typeof(GSDateSearchBoxWpf)))
			{
				GSDateSearchBoxWpf thisGSDateSearchBoxWpf = new GSDateSearchBoxWpf();
				thisGSDateSearchBoxWpf = (GSDateSearchBoxWpf)valElement; 
				vDataType = thisGSDateSearchBoxWpf.InputDataType;
				vColumnName = thisGSDateSearchBoxWpf.DbColumnName;

				// The date search box adds a condition only when its text is not blank. Its date
				// format comes from LibAppSettings.FFS, keyed by ConfigKeyForDbService with
				// "Datos" removed.
				if (!LibString.IsNullOrEmpty(thisGSDateSearchBoxWpf.Text, true))
				{
					WhereClause = vSearch.InsSql.SqlDateValueWithOperators(WhereClause, vColumnName, LibConvert.ToDate(thisGSDateSearchBoxWpf.Text), LibAppSettings.FFS(ConfigKeyForDbService.Replace("Datos", "")), "AND", "=");
				}

			}
			return ;
		}

		/// <summary>
		/// Builds the part of the WHERE clause that the user cannot change. FixedCriteria takes
		/// priority; FixedExpresion is used verbatim only when FixedCriteria is null, so even an
		/// empty list blocks it.
		/// </summary>
		private string FixedWhereClause()
		{
			StringBuilder vFixedWhereClause = new StringBuilder();
			LibSearch vSearch = new LibSearch();
			if (FixedCriteria != null)
			{
				foreach (LibSearchDefaultValues vCriteria in _FixedCriteria)
				{
					string vTemClause = "";
					// Editable entries and entries without a field name are skipped here.
					if (vCriteria.Editable == false && vCriteria.FieldName.Length > 0)
					{
						if (vFixedWhereClause.Length > 0)
						{
							vFixedWhereClause.Append(" AND ");
						}

						// DataType chooses the builder: decimal, int, DateTime in dd/MM/yyyy
						// format, or plain text with equality.
						if (vCriteria.DataType == typeof(decimal))
						{
							vTemClause = vSearch.InsSql.SqlDecValueWithOperators("", vCriteria.FieldName, LibConvert.ToDec(vCriteria.InputValue), "AND", "=", false);
						}
						else if (vCriteria.DataType == typeof(int))
						{
							vTemClause = vSearch.InsSql.SqlIntValueWithOperators("", vCriteria.FieldName, LibConvert.ToInt(vCriteria.InputValue), false, "AND", "=");
						}
						else if (vCriteria.DataType == typeof(DateTime))
						{
							vTemClause = vSearch.InsSql.SqlDateValueWithOperators("", vCriteria.FieldName, LibConvert.ToDate(vCriteria.InputValue), "dd/MM/yyyy", "AND", "=");
						}
						else
						{
							vTemClause = vSearch.InsSql.SqlValueWithOperators("", vCriteria.FieldName, vCriteria.InputValue, false, "AND", "=");
						}
						// AppendLine puts a line break after every condition, so two criteria give
						// "A" + newline + " AND B" + newline.
						vFixedWhereClause.AppendLine(vTemClause);
					}

				}
			}
			else if (!LibString.IsNullOrEmpty(_FixedExpresion, true))
			{
				vFixedWhereClause.AppendLine(_FixedExpresion);
			}
			
			return vFixedWhereClause.ToString();
		}

		/// <summary>
		/// Public refresh: drops the held result and queries again while keeping the current page
		/// where possible.
		/// </summary>
		public void ResyncList()
		{

			try
			{
				ResulSet = null;
				SearchInDb(_DbQuery,true);
			}
			catch (CyretraException exc)
			{

				LibExceptionDisplay.Show(exc);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		
		}

		/// <summary>
		/// Only direct children of gwMain are examined: GSSearchCriteria panels in template mode,
		/// or gwSearchCriteria itself when it holds the supplied element.
		/// </summary>
		private void FillDefaultCriteria()
		{
			UIElementCollection vControls = gwMain.Children;
			foreach (UIElement element in vControls)
			{
				if (element.GetType() == typeof(GSSearchCriteria) || element.Equals(gwSearchCriteria))
				{
					FillDescendantByName(element);
				}
			}
		}

		/// <summary>
		/// Same tree walk as GetDescendantByName, but each criteria control found is passed to
		/// FillFieldsWithDefaultValues.
		/// </summary>
		private Visual FillDescendantByName(Visual valElement)
		{
			if (valElement == null)
			{
				return null;
			}
			Visual vFoundElement = null;
			if (valElement is FrameworkElement)
				(valElement as FrameworkElement).ApplyTemplate();

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(valElement); i++)
			{
				Visual vVisual = VisualTreeHelper.GetChild(valElement, i) as Visual;
				if (((valElement.GetType() == typeof(GSComboBoxWpf))
				|| (valElement.GetType() == typeof(GSTextBoxWpfSch))
				|| (valElement.GetType() == typeof(GSNumericBoxWpfSch))
				|| (valElement.GetType() == typeof(GSDateSearchBoxWpf))))
				{
					FillFieldsWithDefaultValues(valElement);
				}
				vFoundElement = FillDescendantByName(vVisual);
			}
			return vFoundElement;
		}

		/// <summary>
		/// Finds the SearchCriteria entry whose FieldName matches the control's DbColumnName and
		/// puts its InputValue into the control. Text boxes match ignoring case in the current
		/// culture, the other controls match exactly, and combos choose the item through
		/// SelectItem. Entries with no matching control are ignored.
		/// </summary>
		private void FillFieldsWithDefaultValues(Visual valElement)
		{
			string vFieldName="";
			if ((valElement.GetType() == typeof(GSTextBoxWpfSch)))
			{
				GSTextBoxWpfSch vTextControl = new GSTextBoxWpfSch();
				vTextControl = (GSTextBoxWpfSch)valElement;
				vFieldName = vTextControl.DbColumnName;
				LibSearchDefaultValues vSearchDefVal;
				if (SearchCriteria != null)
				{
					vSearchDefVal = SearchCriteria.Find(delegate(LibSearchDefaultValues element)
					{
						return element.FieldName.Equals(vFieldName, StringComparison.CurrentCultureIgnoreCase);
					});
					// The value is applied only when Find returned an entry that is actually in
					// the list.
					if (SearchCriteria.IndexOf(vSearchDefVal) != -1)
					{
						vTextControl.Text = vSearchDefVal.InputValue;
					}
				}
			}
			else if (valElement.GetType() == typeof(GSNumericBoxWpfSch))
			{
				GSNumericBoxWpfSch thisvNumericControl = new GSNumericBoxWpfSch();
				thisvNumericControl = (GSNumericBoxWpfSch)valElement;
				vFieldName = thisvNumericControl.DbColumnName;
				LibSearchDefaultValues vSearchDefVal;
				if (SearchCriteria != null)
				{
					vSearchDefVal = SearchCriteria.Find(delegate(LibSearchDefaultValues element)
					{
						return element.FieldName == vFieldName;
					});
					if (SearchCriteria.IndexOf(vSearchDefVal) != -1)
					{
						thisvNumericControl.Text = vSearchDefVal.InputValue;
					}
				}
			}
			else if (valElement.GetType() == typeof(GSComboBoxWpf))
			{
				GSComboBoxWpf vComboControl = new GSComboBoxWpf();
				vComboControl = (GSComboBoxWpf)valElement;
				vFieldName = vComboControl.DbColumnName;
				LibSearchDefaultValues vSearchDefVal;
				if (SearchCriteria != null)
				{
					vSearchDefVal = SearchCriteria.Find(delegate(LibSearchDefaultValues element)
					{
						return element.FieldName == vFieldName;
					});
					if (SearchCriteria.IndexOf(vSearchDefVal) != -1)
					{
						vComboControl.SelectItem(vSearchDefVal.InputValue);
					}
				}
			}
			else if (valElement.GetType() == typeof(GSDateSearchBoxWpf))
			{
				GSDateSearchBoxWpf thisvDateControl = new GSDateSearchBoxWpf();
				thisvDateControl = (GSDateSearchBoxWpf)valElement;
				vFieldName = thisvDateControl.DbColumnName;
				LibSearchDefaultValues vSearchDefVal;
				if (SearchCriteria != null)
				{
					vSearchDefVal = SearchCriteria.Find(delegate(LibSearchDefaultValues element)
					{
						return element.FieldName == vFieldName;
					});
					if (SearchCriteria.IndexOf(vSearchDefVal) != -1)
					{
						thisvDateControl.Text=vSearchDefVal.InputValue;
					}
				}
			}
		}

		/// <summary>
		/// In search mode a selected row goes to Entity.DoAction with the current and extended
		/// actions. In foreign-key mode the row is only kept in CurrentRow.
		/// </summary>
		private void ContinueSearch()
		{
			if (SetCurrentRowInfo())
			{
				if (!IsForFk)
				{
					if (_CurrentRow != null)
					{
						_Entity.DoAction((object)this, _CurrentAction, _ExtendedAction, _CurrentRow);
					}
				}
			}
			// The window closes even when no row was selected, unless LeaveOpenOnSelect is set.
			if (!LeaveOpenOnSelect)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Selects the current page's rows from _ResulSet and updates the paging buttons. Example:
		/// page 2 gives end 30 and start 16. The second predicate counts positions within the first
		/// predicate's result, so rows 16 to 30 are returned; on the last page of a 31-row result
		/// only row 31 comes back.
		/// </summary>
		private Object FillGrid()
		{
			String vXPathQuery = "";

			if (CurrentPage <= 0 || CurrentPage > PageCount)
			{
				CurrentPage = 1;
			}

			int vEndIndex;
			int vStartIndex;

			vEndIndex = (CurrentPage * PageSize);
			vStartIndex = vEndIndex - PageSize + 1;
			vXPathQuery = "/" + LibDalProp.GpData + "/" + LibDalProp.GpResult + "[position() <= " + vEndIndex.ToString() + "][position() >=" + vStartIndex.ToString() + "]";

			XmlNodeList vNodeList = null;

			// Returns null when there is no result.
			if (!(LibXml.IsEmptyOrNull(_ResulSet)))
			{
				vNodeList = _ResulSet.SelectNodes(vXPathQuery);
			}

			btnFirstPage.IsEnabled = (CurrentPage > 1 ? true : false);
			btnPrevPage.IsEnabled = (CurrentPage > 1 ? true : false);
			btnNextPage.IsEnabled = (CurrentPage < PageCount ? true : false);
			btnLastPage.IsEnabled = (CurrentPage < PageCount ? true : false);

			return vNodeList;
		}

		/// <summary>
		/// Window-level preview handler that runs the routed commands directly, so the keys work
		/// wherever focus is. Marking them handled keeps the focused control from also acting on
		/// them.
		/// </summary>
		private void CheckForSpecialKeys(object sender, System.Windows.Input.KeyEventArgs e)
		{
			try
			{
				switch (e.Key)
				{
					case System.Windows.Input.Key.Escape:
						LibRoutedCommand.EscCommand.Execute(null);
						e.Handled = true;
						break;
					case System.Windows.Input.Key.F4:
						LibRoutedCommand.F4Command.Execute(null);
						e.Handled = true;
						break;
					case System.Windows.Input.Key.F6:
						LibRoutedCommand.F6Command.Execute(null);
						e.Handled = true;
						break;
					case System.Windows.Input.Key.F8:
						LibRoutedCommand.F8Command.Execute(null);
						e.Handled = true;
						break;
				}
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// For GetForCalc the selected row is captured before closing.
		/// </summary>
		private void OnEscCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			try
			{
				
				if (CurrentAction == eAccionSR.GetForCalc)
				{
					SetCurrentRowInfo();
				}
				Close();
				args.Handled = true;
			}
			catch (ApplicationException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// Clearing ResulSet forces a new query with the current criteria, and the list returns to
		/// page 1.
		/// </summary>
		private void OnF4Command(object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			try
			{
				ResulSet = null;
				SearchInDb(_DbQuery, false);
				args.Handled = true;
			}
			catch (ApplicationException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		private void OnF6Command(object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			try
			{
				ContinueSearch();
				args.Handled = true;
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		private void OnF8Command(object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			try
			{
				ShowList();
				args.Handled = true;
			}
			catch (ApplicationException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc, this, Title);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// A "date" DataType gets DateTimeConvert and a "decimal" one gets DecimalConvert. Each
		/// converter takes its optional format as a "Name=value" parameter, such as
		/// "DecimalDigits=2". Any other type is left without a converter.
		/// </summary>
		private void SetBindingByType(ref Binding refBinding, XmlNode valItem)
		{
			if (valItem.Attributes.GetNamedItem("DataType") != null)
			{
				if (LibString.S1IsEqualToS2(valItem.Attributes["DataType"].InnerText, "date"))
				{
					refBinding.Converter = new DateTimeConvert();
					if (valItem.Attributes.GetNamedItem("DateFormat") != null)
					{
						refBinding.ConverterParameter = "DateFormat=" + valItem.Attributes["DateFormat"].InnerText;
					}
				}
				else if (LibString.S1IsEqualToS2(valItem.Attributes["DataType"].InnerText, "decimal"))
				{
					refBinding.Converter = new DecimalConvert();
					if (valItem.Attributes.GetNamedItem("DecimalDigits") != null)
					{
						refBinding.ConverterParameter = "DecimalDigits=" + valItem.Attributes["DecimalDigits"].InnerText;
					}
				}
			}
		}

		/// <summary>
		/// Returns a boxed value because FrameworkElementFactory.SetValue takes an object. Any text
		/// other than Center or Right gives Left.
		/// </summary>
		private object TextHorizontalAlignment(string valHorizontalAlignmentString)
		{
			if (LibString.S1IsEqualToS2(valHorizontalAlignmentString, "Center"))
			{
				return HorizontalAlignment.Center;
			}
			else if (LibString.S1IsEqualToS2(valHorizontalAlignmentString, "Right"))
			{
				return HorizontalAlignment.Right;
			}
			else
			{
				return HorizontalAlignment.Left;
			}
		}

		/// <summary>
		/// Builds print column definitions from the same Fields nodes, including
		/// ColumnLengthForPrinting. Comment nodes are skipped, and missing attributes become empty
		/// strings.
		/// </summary>
		private LibCollFieldFormatForGrid GetFieldsFormatForGenericList()
		{
			LibCollFieldFormatForGrid vFieldsInfo = new LibCollFieldFormatForGrid();
			XmlDocument vDataFormat = null;
			if (_FECriteriaControls == null)
			{
				vDataFormat = ((XmlDataProvider)_CriteriaControls["listFormat"]).Document;
			}
			else 
			{
				vDataFormat = ((XmlDataProvider)_FECriteriaControls.Resources["listFormat"]).Document;
			}

			if (vDataFormat != null && vDataFormat.GetElementsByTagName("Fields").Count > 0)
			{
				foreach (XmlNode vFieldNode in vDataFormat.GetElementsByTagName("Fields").Item(0).ChildNodes)
				{
					if (vFieldNode.NodeType == XmlNodeType.Comment)
					{
						continue;
					}

					string vXPath = GetAttributeInnerText(vFieldNode, "XPath");
					string vHeader = GetAttributeInnerText(vFieldNode, "Header");
					int vWidth = LibConvert.ToInt(GetAttributeInnerText(vFieldNode, "Width"));
					int vColumnLengthForPrinting = LibConvert.ToInt(GetAttributeInnerText(vFieldNode, "ColumnLengthForPrinting"));

					vFieldsInfo.Add(vXPath, vHeader, vWidth, vColumnLengthForPrinting);
				}
			}
			return vFieldsInfo;
		}

		/// <summary>
		/// Returns the named attribute's text, or an empty string when it is absent. Nodes other
		/// than elements have null Attributes, so for those the search moves on to the next
		/// sibling, recursively.
		/// </summary>
		private string GetAttributeInnerText( XmlNode valNode, string valAttributeName)
		{
			string vResult = string.Empty;
			if (valNode != null && valNode.Attributes != null)
			{
				foreach (XmlAttribute vAttribute in valNode.Attributes)
				{
					if (vAttribute.Name == valAttributeName)
					{
						vResult = valNode.Attributes[valAttributeName].InnerText;
						break;
					}
				}
			}
			else if (valNode != null && valNode.Attributes == null && valNode.NextSibling != null)
			{
				vResult = GetAttributeInnerText(valNode.NextSibling, valAttributeName);
			}
			
			return vResult;
		}

		/// <summary>
		/// Runs the report on a BackgroundWorker unless a run is already in progress or no report
		/// is given. The print button stays disabled until the run completes.
		/// </summary>
		protected void ExecuteAsync(ILibRpt valRpt)
		{
			try
			{
				if (!IsInProgress && valRpt != null)
				{
					IsInProgress = true;
					btnPrint.IsEnabled = false;
					_Worker = new BackgroundWorker();
					_Worker.WorkerSupportsCancellation = true;

					_Worker.DoWork += (s, e) =>
					{
						// RunReport runs on the worker thread; cancellation is checked only after
						// it returns.
						valRpt.RunReport();

						if (_Worker.CancellationPending)
						{
							e.Cancel = true;
						}
					};

					_Worker.RunWorkerCompleted +=
						(s, e) =>
						{
							IsInProgress = false;
							if (e.Cancelled)
							{
								LibNotifier.Alert(null,"La acción ha sido cancelada por el usuario.","Imprimir Lista");
							}
							else if (e.Error != null)
							{
								LibExceptionDisplay.Show(e.Error);
							}
							else
							{
								valRpt.SendReportToDevice();
							}
							btnPrint.IsEnabled = true;
						};
					_Worker.RunWorkerAsync();
				}
			}
			catch (CyretraException exc)
			{
				LibExceptionDisplay.Show(exc);
			}
			catch (Exception exc)
			{
				if (exc is AccessViolationException)
				{
					throw;
				}
				LibExceptionDisplay.Show(exc);
			}
		}

		/// <summary>
		/// Enter-as-Tab is switched off while the list has focus, so Enter stays available to the
		/// grid handler, which treats it as selecting the row.
		/// </summary>
		private void lsvList_GotFocus(Object sender, RoutedEventArgs e)
		{
			LibKeyboardListener.SetUseEnterKeyLikeTab(this, false);
		}

		private void lsvList_LostFocus(Object sender, RoutedEventArgs e)
		{
			LibKeyboardListener.SetUseEnterKeyLikeTab(this, true);
		}
		
		#endregion
		
	#region INotifyPropertyChanged Members
        
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanged for the window's bound properties, such as PositionInfo and the
		/// progress values.
		/// </summary>
		private void NotifyPropertyChanged(string valPropertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(valPropertyName));
			}
		}

		#endregion

		/// <summary>
		/// At 100% scaling the window keeps its designed size. Otherwise it is sized to the content
		/// plus fixed margins, capped at 80% of the primary screen's width and 90% of its height.
		/// Example: content 900 wide on a 1920-wide screen allows up to 1536, so the width becomes
		/// 1000.
		/// </summary>
		private void ResizeFormIfNecesary()
		{
			if (GetDPIScaling() == 1)
			{
				//No Aplica ya que el DPI es del 100%, deja el tamaño que ya esta para el form
			}
			else
			{
				double vMaxWindowsWidthAvailable = SystemParameters.PrimaryScreenWidth * 0.80;
				double vMaxWindowsHeightAvailable = SystemParameters.PrimaryScreenHeight * 0.90;
				double vRequieredWidth = gwMain.ActualWidth + 100;//este 100 es el elemento de intercambio entre los datos
				double vRequieredHeight = gwMain.ActualHeight + 60;//este 60 es un elemento le intercambio entre los datos
				//la tabla es transparente, pero suman al main,de todas formas es la diferencia que necesito entre datos y main.

				if (vRequieredHeight < vMaxWindowsHeightAvailable)
				{
					Height = vRequieredHeight;

				}
				else
				{
					Height = vMaxWindowsHeightAvailable;
				}

				if (vRequieredWidth < vMaxWindowsWidthAvailable)
				{
					Width = vRequieredWidth;
				}
				else
				{
					Width = vMaxWindowsWidthAvailable;
				}
			}
		}

		/// <summary>
		/// Returns the horizontal device scale, for example 1.25 at 120 DPI. Before the window has
		/// a presentation source, a temporary HwndSource is created just to read its transform and
		/// is then disposed.
		/// </summary>
		public double GetDPIScaling()
		{
			Matrix transformMatrix;
			PresentationSource source = PresentationSource.FromVisual(this);

			if (source != null)
			{
				transformMatrix = source.CompositionTarget.TransformToDevice;
			}
			else
			{
				using (HwndSource hwnd = new HwndSource(new HwndSourceParameters()))
				{
					transformMatrix = hwnd.CompositionTarget.TransformToDevice;
				}
			}
			return transformMatrix.M11;
		}
	}
}
