using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.Collections;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.Mvvm
{
    /// <summary>
    /// Base para los ViewModel de los Mantenimientos Comunes (MFC)
    /// </summary>
    /// <version>   1.6.0.0 </version>
    /// <requirements>
    /// 1.2.0.0
    /// 1.2.1.0
    /// 1.2.7.0
    /// 1.2.8.0
    /// 1.2.9.0
    /// 1.3.98
    /// 1.3.99
    /// 3.3.0.7
    /// 3.3.8.0
    /// </requirements>
    public abstract class LibMfcViewModelBase : ViewModelBase
    {

        #region Constantes

        public const string XmlAppMemoryInfoPropertyName = "XmlAppMemoryInfo";
        public const string MFCRecordNamePropertyName = "MFCRecordName";
        public const string MFCRecordDisplayNamePropertyName = "MFCRecordDisplayName";
        public const string MFCFieldNamePropertyName = "MFCFieldName";
        public const string MFCFieldDisplayNamePropertyName = "MFCFieldDisplayName";
        public const string MFCFieldTypePropertyName = "MFCFieldType";

        #endregion //Constantes

        #region Variables

        /// <summary>
        /// 1.3.98
        /// </summary>
        private XElement _XmlAppMemoryInfo = null;
        private string _MFCRecordName;
        private string _MFCRecordDisplayName;
        private string _MFCFieldName;
        private string _MFCFieldDisplayName;
        private Type _MFCFieldType = null;

        #endregion // Variables

        #region Propiedades

        #region XmlAppMemoryInfo

        /// <summary>
        /// 3.3.0.7
        /// </summary>
        public XElement XmlAppMemoryInfo
        {
            get
            {
                return _XmlAppMemoryInfo;
            }
            set
            {
                if (_XmlAppMemoryInfo != value)
                {
                    _XmlAppMemoryInfo = value;
                    RaisePropertyChanged(XmlAppMemoryInfoPropertyName);
                }
            }
        }
        #endregion //XmlAppMemoryInfo
        /// <version>   1.2.8.0 </version>
        /// <summary>   Gets the name of the MFC record. </summary>
        /// <remarks>   Debería ser una propiedad abstracta, no estática, pero por problemas con MEF
        ///             y el AppMemoryInfo.xml que usa System.Reflection, es que ocurre un problema al querer poblar sus propiedades </remarks>
        /// <value> The name of the MFC record. </value>
        public string MFCRecordName
        {
            get
            {
                return _MFCRecordName;
            }
            set
            {
                if (_MFCRecordName != value)
                {
                    _MFCRecordName = value;
                    RaisePropertyChanged(MFCRecordNamePropertyName);
                }
            }
        }
        /// <version>   1.2.8.0 </version>
        /// <summary>   Gets the display name of the MFC record. </summary>
        /// <remarks>   Debería ser una propiedad abstracta, no estática, pero por problemas con MEF
        ///             y el AppMemoryInfo.xml que usa System.Reflection, es que ocurre un problema al querer poblar sus propiedades </remarks>
        /// <value> The display name of the MFC record. </value>
        public string MFCRecordDisplayName
        {
            get
            {
                return _MFCRecordDisplayName;
            }
            set
            {
                if (_MFCRecordDisplayName != value)
                {
                    _MFCRecordDisplayName = value;
                    RaisePropertyChanged(MFCRecordDisplayNamePropertyName);
                }
            }
        }
        /// <version>   1.2.8.0 </version>
        /// <summary>   Gets the name of the MFC field. </summary>
        /// <remarks>   Debería ser una propiedad abstracta, no estática, pero por problemas con MEF
        ///             y el AppMemoryInfo.xml que usa System.Reflection, es que ocurre un problema al querer poblar sus propiedades </remarks>
        /// <value> The name of the MFC field. </value>
        public string MFCFieldName
        {
            get
            {
                return _MFCFieldName;
            }
            set
            {
                if (_MFCFieldName != value)
                {
                    _MFCFieldName = value;
                    RaisePropertyChanged(MFCFieldNamePropertyName);
                }
            }
        }
        /// <version>   1.3.99 </version>
        /// <summary>   Gets the display name of the MFC field. </summary>
        /// <remarks>   Debería ser una propiedad abstracta, no estática, pero por problemas con MEF
        ///             y el AppMemoryInfo.xml que usa System.Reflection, es que ocurre un problema al querer poblar sus propiedades </remarks>
        /// <value> The display name of the MFC field. </value>
        public string MFCFieldDisplayName
        {
            get
            {
                return _MFCFieldDisplayName;
            }
            set
            {
                if (_MFCFieldDisplayName != value)
                {
                    _MFCFieldDisplayName = value;
                    RaisePropertyChanged(MFCFieldDisplayNamePropertyName);
                }
            }
        }
        /// <version>   1.2.8.0 </version>
        /// <summary>   Gets the type of the MFC field. </summary>
        /// <remarks>   Debería ser una propiedad abstracta, no estática, pero por problemas con MEF
        ///             y el AppMemoryInfo.xml que usa System.Reflection, es que ocurre un problema al querer poblar sus propiedades </remarks>
        /// <value> The type of the MFC field. </value>
        public Type MFCFieldType
        {
            get
            {
                return _MFCFieldType;
            }
            set
            {
                if (_MFCFieldType != value)
                {
                    _MFCFieldType = value;
                    RaisePropertyChanged(MFCFieldTypePropertyName);
                }
            }
        }
        /// <version>   1.2.8.0 </version>
        /// <summary>   Gets the choose command. </summary>
        /// <value> The choose command. </value>
        public RelayCommand<string> ChooseCommand { get; private set; }
        /// <summary>
        /// 1.3.98
        /// Lo useCon para evitar buscar y crear, si ya solamente se estan visualizando datos y no se puede escribir el modulo en el publico
        /// </summary>
        public bool IsReadOnly { get; set; }

        public bool IsEnabled
        {
            get
            {
                return !IsReadOnly;
            }
        }

        #endregion //Propiedades
        #region Constructor

        public LibMfcViewModelBase()
        {
            ChooseCommand = new RelayCommand<string>(ExecuteChooseCommand, CanExecuteChooseCommand);
        }

        #endregion // Constructor

        #region Metodos de Escogencia

        #region ChooseRecord
        //Recibe un nombre de modulo.                           le va a pasar al negocio como en ApplyRecordName
        //Recibe un Criteria por defecto                        Sera lo que le de el BD Parameters por Default el clickea en el comando de escoger
        //Recibe un Criteria fijo                               Por ejemplo, obligatoriamente solamente un no suspendido, eso no puede ser alterado por el usuario
        //Recibe el nombre del miembro por el que se ordena     Por defecto en casi todos es Name
        //Devuelve el registro seleccionado.                    IReportoRegistro
        //Puede mostrar Mensajes
        public virtual TRecord ChooseRecord<TRecord>(string valModuleName,
            LibSearchCriteria valDefaultCriteria,
            LibSearchCriteria valFixedCriteria,
            string valOrderByMember,
            bool vlShowMessages = true) where TRecord : class
        {
            TRecord resultItem = null;
            XElement gpResult = null;
            bool chooserShown = false;

            string WindowTitle = string.Format("Escoger {0}", valModuleName);
            System.Xml.XmlDocument doc = null;
            ObservableCollection<LibGridColumModel> columsModel = LibGridColumModel.GetGridColumsFromType(typeof(TRecord));
            LibSearchCriteria criteria = new LibSearchCriteria();
            criteria.Add(valFixedCriteria);
            criteria.Add(valDefaultCriteria);
            LibGpParams gpParams = GetParameters(criteria, string.Empty);

            if (GetBusinessInstance().GetDataForList(valModuleName, ref doc, gpParams.Get()))
            {
                IEnumerable<XElement> resultList = from item in LibXml.LoadXDoc(doc).Descendants("GpResult")
                                                   select item;
                int cnt = resultList.Count();
                if (cnt > 1)
                {
                    chooserShown = true;
                    resultItem = (TRecord)LibMessages.FKRetrivalWindow.ChooseValue<TRecord>(valModuleName, columsModel, WindowTitle,
                        GetListFromModule, valDefaultCriteria, valFixedCriteria, valOrderByMember);
                }
                else
                {
                    if (cnt == 1)
                    {
                        gpResult = resultList.FirstOrDefault();
                        resultItem = LibParserHelper.ParseToItem<TRecord>(gpResult);
                    }
                }
            }

            if (resultItem == null && vlShowMessages && !chooserShown)
            {
                LibMessages.MessageBox.Information(this, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
            }

            return resultItem;
        }
        //Metodo para obtener la lista por si el modulo necesita hacer busquedas secundarias, por ejemplo, buscar Drivers dentro de una Company, en vez de todos los Drivers del modulo.
        protected virtual System.Collections.IEnumerable GetListFromModule(string valModuleName, LibSearchCriteria valCriteria, Type valRecordType, String valOrderByMember)
        {
            System.Xml.XmlDocument doc = null;
            LibGpParams Params = GetParameters(valCriteria, valOrderByMember);
            if (GetBusinessInstance().GetDataForList(valModuleName, ref doc, Params.Get()))
            {
                return LibParserHelper.ParseToList(valRecordType, doc);
            }
            LibMessages.MessageBox.Information(this, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
            return null;
        }

        private LibGpParams GetParameters(LibSearchCriteria valCriteria, string valOrderByMember)
        {
            LibGpParams retval = new LibGpParams();
            string whereText = string.Empty;
            if (valCriteria != null && valCriteria.Count > 0)
            {
                whereText = valCriteria.ToScript(true);
            }
            if (whereText.Length > 2000)
            {
                throw new Exception("Ha especificado demasiados criterios de búsqueda. \nPor favor, seleccione menos condiciones de filtro.")
                { Data = { { "SQLWhere", whereText } } };
            }
            retval.AddInString("SQLWhere", whereText, 2000);
            retval.AddInString("SQLOrderBy", valOrderByMember, 500);
            retval.AddInString("UseTopClausule", LibConvert.BoolToSN(false), 1);
            return retval;
        }
        #endregion //ChooseRecord
        #endregion //Metodos de Escogencia
        #region Métodos

        #region CanExecute
        /// <summary>
        /// 1.3.99
        /// el metodo esta en la clase base, pero el llamado no, para que el Usuario no pueda llamar el comando directamente desde la interfaz
        /// Se repite esta logica en todas las clases base y en todos las clases de Negocio (base también?)
        /// </summary>
        /// <param name="valParameter"></param>
        /// <returns></returns>
        protected virtual bool CanExecuteChooseCommand(string valParameter)
        {
            return true;
        }

        #endregion // CanExecute

        #region OnRecordChanged

        /// <version>   1.2.8.0 </version>
        /// <summary>   Raises the record changed event. </summary>
        /// <param name="valRecordName">Name of the otro MFC record. </param>
        /// <param name="valRecord">        The record. </param>
        public virtual void OnOtherMfcChanged(string valRecordName, XElement valRecord)
        {

        }

        #endregion //OnRecordChanged

        #region InitializeViewModel

        #region InitializeViewModel()
        /// <version>   1.2.8.0 </version>
        /// <summary>   Initializes the view model. </summary>
        public virtual void InitializeViewModel()
        {
            InitializeViewModel(string.Empty);
        }
        #endregion //InitializeViewModel()

        #region InitializeViewModel(string valCurrentValue)
        /// <version>   1.2.8.0 </version>
        /// <summary>   Initializes the view model. </summary>
        /// <param name="valCurrentValue">The current value. </param>
        public virtual void InitializeViewModel(string valCurrentValue)
        {
        }

        #endregion //InitializeRecordViewModel(string valCurrentValue)

        #endregion //InitializeViewModel

        #region ExistsAny

        public virtual bool ExistAny()
        {
            XmlDocument doc = null;
            LibGpParams gpParams = GetParameters(GetExistAnyParameters(), string.Empty);
            return GetBusinessInstance().GetDataForList(this.MFCRecordName, ref doc, gpParams.Get());
        }

        #endregion //ExistsAny 

        #region Métodos Abstractos
        protected abstract TelneVan.Aos.Base.ILibPdn GetBusinessInstance();

        protected abstract void ExecuteChooseCommand(string valParameter);
        #endregion //Métodos Abstractos
        #region Métodos Virtuales

        protected virtual LibSearchCriteria GetExistAnyParameters()
        {
            return null;
        }

        public virtual bool CanCreateOnStart()
        {
            return true;
        }

        public virtual bool ExecuteCreate()
        {
            return CanCreateOnStart();
        }
        /// <summary>
        /// 1.3.98
        /// </summary>
        /// <param name="valParameter"></param>
        /// <returns></returns>
        public virtual bool TryExecuteChooseAndSetGlobalValues(string valParameter)
        {
            if (CanExecuteChooseCommand(valParameter))
            {
                ExecuteChooseCommand(valParameter);
                LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesAddOrReplace(XmlAppMemoryInfo, MFCRecordName);
                LibGlobalValues.Instance.LoadMFCInfoFromAppMemInfo(MFCRecordName, MFCFieldName, MFCFieldType);
                return true;
            }
            return false;
        }
        #endregion //Métodos Virtuales

        #endregion //Métodos
    }
}
