/*
 * Shows one file attached to a support request: its name, file type, icon and bytes. Deleting a
 * row is passed to the owning request's delete command after the row is selected, so one path
 * removes files. Viewing writes the bytes to a file named after the attachment directly in the
 * user's temp folder and opens it with the application the system associates with it.
 */
using System;
using System.Diagnostics;
using System.IO;

using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
   public class RequestSupportAttachedFileViewModel : LibInputDetailViewModel<RequestSupportAttachedFile>
   {
      #region Properties

      public override string ModuleName { get { return "Archivo Adjunto"; } }

      /// <summary>
      /// These two numbers change only the model and are never marked dirty here.
      /// </summary>
      public int ConsecutivoRequestSupport
      {
         get
         {
            return Model.ConsecutivoRequestSupport;
         }
         set
         {
            if (Model.ConsecutivoRequestSupport != value)
            {
               Model.ConsecutivoRequestSupport = value;
            }
         }
      }

      public int Consecutivo
      {
         get
         {
            return Model.Consecutivo;
         }
         set
         {
            if (Model.Consecutivo != value)
            {
               Model.Consecutivo = value;
            }
         }
      }

      public const string NombrePropertyName = "Nombre";
      [LibGridColum("Nombre")]
      [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
      public string Nombre
      {
         get
         {
            return Model.Nombre;
         }
         set
         {
            if (Model.Nombre != value)
            {
               Model.Nombre = value;
               IsDirty = true;
               RaisePropertyChanged(NombrePropertyName);
            }
         }
      }

      public const string DataTypePropertyName = "DataType";
      [LibGridColum("Data Type", eGridColumType.ComboBox, PrintingMemberPath = "DataTypeStr")]
      [LibRequired(ErrorMessage = "El campo Data Type es requerido.")]
      public eArchivoAdjuntoDataType DataType
      {
         get
         {
            return Model.DataTypeAsEnum;
         }
         set
         {
            if (Model.DataTypeAsEnum != value)
            {
               Model.DataTypeAsEnum = value;
               IsDirty = true;
               RaisePropertyChanged(DataTypePropertyName);
            }
         }
      }

      public const string DataPropertyName = "Data";
      /// <summary>
      /// Arrays are compared by reference, so assigning a new array with the same bytes still
      /// counts as a change.
      /// </summary>
      public Byte[] Data
      {
         get
         {
            return Model.Data;
         }
         set
         {
            if (Model.Data != value)
            {
               Model.Data = value;
               IsDirty = true;
               RaisePropertyChanged(DataPropertyName);
            }
         }
      }

      public eArchivoAdjuntoDataType[] ArrayArchivoAdjuntoDataType
      {
         get
         {
            return LibEnumHelper<eArchivoAdjuntoDataType>.GetValuesInArray();
         }
      }

      public RequestSupportViewModel Master { get; set; }

      /// <summary>
      /// Maps the file type to an image packed inside the WpfRD assembly. Any value without a case
      /// returns null, so no icon is shown.
      /// </summary>
      public Uri DataTypeIcon
      {
         get
         {
            switch (DataType)
            {
               case eArchivoAdjuntoDataType.Ninguno:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/uncheck.png", UriKind.Relative);
               case eArchivoAdjuntoDataType.Excel:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/excel.png", UriKind.Relative);
               case eArchivoAdjuntoDataType.Power_Point:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/powerPoint.png", UriKind.Relative);
               case eArchivoAdjuntoDataType.Word:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/Word.png", UriKind.Relative);
               case eArchivoAdjuntoDataType.PDF:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/pdf.png", UriKind.Relative);
               case eArchivoAdjuntoDataType.TXT:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/Page.png", UriKind.Relative);
               case eArchivoAdjuntoDataType.Imagen:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/image.png", UriKind.Relative);
               case eArchivoAdjuntoDataType.Comprimido:
                  return new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/zippedFile.png", UriKind.Relative);
            }
            return null;
         }
      }

      #endregion //Properties

      #region Commands

      public RelayCommand DeleteCommand { get; private set; }
      public RelayCommand ViewCommand { get; private set; }

      #endregion //Commands

      #region Constructors

      public RequestSupportAttachedFileViewModel()
         : base(new RequestSupportAttachedFile(), eAccionSR.Insertar)
      {
      }

      public RequestSupportAttachedFileViewModel(RequestSupportViewModel initMaster, RequestSupportAttachedFile initModel, eAccionSR initAction)
         : base(initModel, initAction)
      {
         Master = initMaster;
      }

      #endregion //Constructors

      #region Methods

      protected override void InitializeLookAndFeel(RequestSupportAttachedFile valModel)
      {
         base.InitializeLookAndFeel(valModel);
      }

      protected override ILibBusinessDetailComponent<System.Collections.Generic.IList<RequestSupportAttachedFile>, System.Collections.Generic.IList<RequestSupportAttachedFile>> GetBusinessComponent()
      {
         return new LibRequestSupportAttachedFileNav();
      }

      protected override void InitializeCommands()
      {
         base.InitializeCommands();
         DeleteCommand = new RelayCommand(ExecuteDeleteCommand);
         ViewCommand = new RelayCommand(ExecuteViewCommand);
      }

      private void ExecuteDeleteCommand()
      {
         try
         {
            // Does nothing if there is no master or its delete command cannot run. Otherwise it
            // selects this row first, because the master's command acts on the selected item of
            // DetailRequestSupportAttachedFile.
            if (Master != null && Master.DeleteRequestSupportAttachedFileCommand.CanExecute(null))
            {
               Master.DetailRequestSupportAttachedFile.SelectedItem = this;
               Master.DeleteRequestSupportAttachedFileCommand.Execute(null);
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex);
         }
      }

      private void ExecuteViewCommand()
      {
         try
         {
            // A row with no bytes opens nothing.
            if (Data != null)
            {
               string tempFolder = Path.GetFullPath(Path.GetTempPath());
               // Path.GetFileName keeps only the last segment of Nombre, so "docs\report.pdf"
               // becomes "report.pdf" in the temp folder; a null name is treated as empty text.
               string fileToView = Path.GetFullPath(Path.Combine(tempFolder, Path.GetFileName(Nombre ?? string.Empty)));
               // The file's folder must equal the temp folder with its trailing separator removed,
               // compared without case. Otherwise the error is raised and shown through the catch
               // below, and nothing is written.
               if (!string.Equals(Path.GetDirectoryName(fileToView), tempFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
               {
                  throw new InvalidOperationException("El nombre del archivo adjunto no es válido.");
               }
               // FileMode.Create overwrites an earlier copy with the same name, so opening the
               // same attachment twice reuses one file.
               using (FileStream fs = new FileStream(fileToView, FileMode.Create))
               {
                  fs.Write(Data, 0, Data.Length);
               }
               // Starting a document path opens it in its associated application; the temporary
               // copy is left in place after it opens.
               Process.Start(fileToView);
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex);
         }
      }

      #endregion //Methods
   }//End of class RequestSupportAttachedFileViewModel

}//End of namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
