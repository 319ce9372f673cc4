/*
 * Backs the general-parameters input screen with a single ParametersLib record, the one whose
 * Secuencial is 1. Most bound properties read and write straight through to Model, and their
 * setters act only when the value actually changes: they then set IsDirty and raise
 * PropertyChanged under the matching name constant. The audit server and database names are
 * different. They are kept in fields of this view model, not in Model, and are filled from the
 * application's connection-string configuration when the view model is constructed. Also during
 * construction, on a 64-bit platform, a stored compression mode of Rar or NoCompression is
 * replaced with Zip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Cnf;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	public class ParametersLibViewModel : LibInputViewModel<ParametersLib> {

		#region Constructors
		public ParametersLibViewModel()
			: this(new ParametersLib(), eAccionSR.Nuevo) {
		}

		public ParametersLibViewModel(ParametersLib initModel, eAccionSR initAction)
			: base(initModel, initAction) {
			// The screen opens with the cursor on the automatic-backup checkbox;
			// DefaultFocusedPropertyName takes the property name as a string.
			DefaultFocusedPropertyName = UseAutomaticBackupOfDatabasePropertyName;
			// This goes through the AuditDatabaseName and AuditServerName setters, so construction
			// already sets IsDirty and raises PropertyChanged for both of them.
			FillInfoHistoricoRespaldoForLayout();
			// The switch goes through the CompressionMode setter, so it marks the screen dirty and
			// notifies the view. For example, a stored Rar opens showing Zip on a 64-bit machine.
			// Any other value, and any value on other architectures, is left as loaded.
			if (LibSessionParameters.PlatformArchitecture == eArchitecture.Bit64) {
				if (Model.CompressionModeAsEnum == eCompressionType.Rar || Model.CompressionModeAsEnum == eCompressionType.NoCompression) {
					CompressionMode = eCompressionType.Zip;
				}
			}
		}
		#endregion //Constructors

		#region Properties

		public override string ModuleName {
			get {
				return "Configuración General";
			}
		}

		//Secuencial
		public int Secuencial {
			get {
				return Model.Secuencial;
			}
			// This is the record key. Unlike the bound settings, writing it neither sets IsDirty
			// nor raises PropertyChanged.
			set {
				if (Model.Secuencial != value) {
					Model.Secuencial = value;
				}
			}
		}//Secuencial

		/// <summary>
		/// Each name constant must spell its property exactly, because it is passed to
		/// RaisePropertyChanged and, here, also to DefaultFocusedPropertyName.
		/// </summary>
		public const string UseAutomaticBackupOfDatabasePropertyName = "UseAutomaticBackupOfDatabase";
		public bool UseAutomaticBackupOfDatabase {
			get {
				return Model.UseAutomaticBackupOfDatabaseAsBool;
			}
			set {
				// The equality check means that assigning the value already held leaves IsDirty
				// untouched and raises no notification. The setters below follow the same pattern.
				if (Model.UseAutomaticBackupOfDatabaseAsBool != value) {
					Model.UseAutomaticBackupOfDatabaseAsBool = value;
					IsDirty = true;
					RaisePropertyChanged(UseAutomaticBackupOfDatabasePropertyName);
				}
			}
		}

		public const string CompressionModePropertyName = "CompressionMode";
		public eCompressionType CompressionMode {
			get {
				return Model.CompressionModeAsEnum;
			}
			set {
				if (Model.CompressionModeAsEnum != value) {
					Model.CompressionModeAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged(CompressionModePropertyName);
				}
			}
		}

		public const string BackupTypePropertyName = "BackupType";
		public eBackUpType BackupType {
			get {
				return Model.BackupTypeAsEnum;
			}
			set {
				if (Model.BackupTypeAsEnum != value) {
					Model.BackupTypeAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged(BackupTypePropertyName);
				}
			}
		}

		public const string DaysBetweenEachBackupPropertyName = "DaysBetweenEachBackup";
		public int DaysBetweenEachBackup {
			get {
				return Model.DaysBetweenEachBackup;
			}
			set {
				if (Model.DaysBetweenEachBackup != value) {
					Model.DaysBetweenEachBackup = value;
					IsDirty = true;
					RaisePropertyChanged(DaysBetweenEachBackupPropertyName);
				}
			}
		}

		public const string PathForAutomaticBackupPropertyName = "PathForAutomaticBackup";
		public string PathForAutomaticBackup {
			get {
				return Model.PathForAutomaticBackup;
			}
			set {
				if (Model.PathForAutomaticBackup != value) {
					Model.PathForAutomaticBackup = value;
					IsDirty = true;
					RaisePropertyChanged(PathForAutomaticBackupPropertyName);
				}
			}
		}

		public const string ChooseCompanyModePropertyName = "ChooseCompanyMode";
		public eChooseCompanyMode ChooseCompanyMode {
			get {
				return Model.ChooseCompanyModeAsEnum;
			}
			set {
				if (Model.ChooseCompanyModeAsEnum != value) {
					Model.ChooseCompanyModeAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged(ChooseCompanyModePropertyName);
				}
			}
		}

		public const string ChooseCompanyOnStartupPropertyName = "ChooseCompanyOnStartup";
		public bool ChooseCompanyOnStartup {
			get {
				return Model.ChooseCompanyOnStartupAsBool;
			}
			set {
				if (Model.ChooseCompanyOnStartupAsBool != value) {
					Model.ChooseCompanyOnStartupAsBool = value;
					IsDirty = true;
					RaisePropertyChanged(ChooseCompanyOnStartupPropertyName);
				}
			}
		}

		public const string ChooseLastUsedCompanyPropertyName = "ChooseLastUsedCompany";
		public bool ChooseLastUsedCompany {
			get {
				return Model.ChooseLastUsedCompanyAsBool;
			}
			set {
				if (Model.ChooseLastUsedCompanyAsBool != value) {
					Model.ChooseLastUsedCompanyAsBool = value;
					IsDirty = true;
					RaisePropertyChanged(ChooseLastUsedCompanyPropertyName);
				}
			}
		}

		//CertifiedCompany
		public string CertifiedCompany {
			get {
				return Model.CertifiedCompany;
			}
			// As with Secuencial, changes here are written to Model silently: no dirty flag and no
			// notification.
			set {
				if (Model.CertifiedCompany != value) {
					Model.CertifiedCompany = value;
				}
			}
		}//CertifiedCompany

		//AuditServerName
		private string _AuditServerName;
		public const string AuditServerNamePropertyName = "AuditServerName";
		public string AuditServerName {
			get {
				return _AuditServerName;
			}
			// There is no equality check here. Every assignment, including one with the same text,
			// sets IsDirty and raises PropertyChanged.
			set {
				_AuditServerName = value;
				IsDirty = true;
				RaisePropertyChanged(AuditServerNamePropertyName);
			}
		}//AuditServerName

		//AuditDatabaseName
		private string _AuditDatabaseName;
		public const string AuditDatabaseNamePropertyName = "AuditDatabaseName";
		public string AuditDatabaseName {
			get {
				return _AuditDatabaseName;
			}
			set {
				_AuditDatabaseName = value;
				IsDirty = true;
				RaisePropertyChanged(AuditDatabaseNamePropertyName);
			}
		}//AuditDatabaseName

		public const string AllowBusinessTransactionsPropertyName = "AllowBusinessTransactions";
		public bool AllowBusinessTransactions {
			get {
				return Model.AllowBusinessTransactionsAsBool;
			}
			set {
				if (Model.AllowBusinessTransactionsAsBool != value) {
					Model.AllowBusinessTransactionsAsBool = value;

					IsDirty = true;
					RaisePropertyChanged(AllowBusinessTransactionsPropertyName);
				}
			}
		}

		public const string OverwriteRestoreErrorLogPropertyName = "OverwriteRestoreErrorLog";
		public eOverwriteRestoreErrorLog OverwriteRestoreErrorLog {
			get {
				return Model.OverwriteRestoreErrorLogAsEnum;
			}
			set {
				if (Model.OverwriteRestoreErrorLogAsEnum != value) {
					Model.OverwriteRestoreErrorLogAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged(OverwriteRestoreErrorLogPropertyName);
				}
			}
		}

		public const string NombreOperadorPropertyName = "NombreOperador";
		public string NombreOperador {
			get {
				return Model.NombreOperador;
			}
			set {
				if (Model.NombreOperador != value) {
					Model.NombreOperador = value;
					IsDirty = true;
					RaisePropertyChanged(NombreOperadorPropertyName);
				}
			}
		}

		public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
		public DateTime FechaUltimaModificacion {
			get {
				return Model.FechaUltimaModificacion;
			}
			set {
				if (Model.FechaUltimaModificacion != value) {
					Model.FechaUltimaModificacion = value;
					IsDirty = true;
					RaisePropertyChanged(FechaUltimaModificacionPropertyName);
				}
			}
		}


		/// <summary>
		/// These are the option lists for the selectors. Each read calls LibEnumHelper again to get
		/// every value of the enum.
		/// </summary>
		public eCompressionType[] ArrayCompressionType {
			get {
				return LibEnumHelper<eCompressionType>.GetValuesInArray();
			}
		}

		public eBackUpType[] ArrayBackUpType {
			get {
				return LibEnumHelper<eBackUpType>.GetValuesInArray();
			}
		}

		public eChooseCompanyMode[] ArrayFormaDeEscogerEmpresa {
			get {
				return LibEnumHelper<eChooseCompanyMode>.GetValuesInArray();
			}
		}

		public eOverwriteRestoreErrorLog[] ArrayOverwriteRestoreErrorLog {
			get {
				return LibEnumHelper<eOverwriteRestoreErrorLog>.GetValuesInArray();
			}
		}

		/// <summary>
		/// The compression selector is shown only when LibDefGen.IsProductDNA() returns false.
		/// </summary>
		public bool IsVisibleCompressionModeInLayout {
			get {
				return !LibDefGen.IsProductDNA();
			}
		}

		#endregion //Properties

		#region Methods

		protected override void InitializeLookAndFeel(ParametersLib valModel) {
			base.InitializeLookAndFeel(valModel);
		}

		/// <summary>
		/// Apart from the null check, valModel is ignored. The query always asks ParametersLibGET
		/// for Secuencial 1, with restricted process messages, and FirstOrDefault returns null when
		/// no row comes back.
		/// </summary>
		protected override ParametersLib FindCurrentRecord(ParametersLib valModel) {
			if (valModel == null) {
				return null;
			}
			LibGpParams filterParameters = new LibGpParams();
			filterParameters.AddInInteger("Secuencial", 1);
			return BusinessComponent.GetData(eProcessMessageType.Restricted, "ParametersLibGET", filterParameters.Get()).FirstOrDefault();
		}

		/// <summary>
		/// This is the navigation component the base class uses for data access; the screen's
		/// GetData call in FindCurrentRecord goes through it as BusinessComponent.
		/// </summary>
		protected override ILibBusinessComponentWithSearch<IList<ParametersLib>, IList<ParametersLib>> GetBusinessComponent() {
			return new LibParametersLibNav();
		}
		/// <summary>
		/// If the "DatosCyretra" connection string exists, its Initial Catalog and Data Source are
		/// shown as the audit database and server.
		/// </summary>
		private void FillInfoHistoricoRespaldoForLayout() {
			LibAppConfig myAppConfig = new LibAppConfig();
			string cnnString = myAppConfig.ReadCnn("DatosCyretra");
			// When the connection string is missing or empty, both fields show the "Pendiente de
			// configurar" text instead of values.
			if (!LibString.IsNullOrEmpty(cnnString)) {
				AuditDatabaseName = myAppConfig.ExtractCnnParameterValue("DatosCyretra", "Initial Catalog");
				AuditServerName = myAppConfig.ExtractCnnParameterValue("DatosCyretra", "Data Source");
			} else {
				AuditDatabaseName = "Pendiente de configurar";
				AuditServerName = "Pendiente de configurar";
			}
		}
		#endregion //Methods
	}
} /* namespace TelneVan.Aos.Uil.Settings.ViewModel */
