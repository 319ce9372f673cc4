/*
 * A support request to the online support service: subject, description, the error it comes from
 * (when raised from an error message) and the attached files. Its action "Enviar" sends it through
 * LibRequestSupportNav, which posts it to the service and keeps it with the ticket number the
 * service gives. A file is attached by choosing it on disk; the detail manager keeps the rows and
 * its events copy each add and delete back into the model's list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
   /// <summary>
   /// Subject, Description and ErroInfo read and write straight through Model, so the view model
   /// holds no copy of them. Attached files live in the detail manager, kept in step with Model's
   /// list by the two event handlers.
   /// </summary>
   public class RequestSupportViewModel : LibInputMasterViewModel<RequestSupport>
   {
      #region Properties

      /// <summary>
      /// Used as the title of the information, result and error message boxes below.
      /// </summary>
      public override string ModuleName { get { return "Solicitud de Soporte"; } }

      public const string SubjectPropertyName = "Subject";
      /// <summary>
      /// Writes go to Model.Subject; a real change marks IsDirty and raises PropertyChanged.
      /// Description below follows the same pattern.
      /// </summary>
      [LibRequired(ErrorMessage = "El campo Asunto es requerido.")]
      public string Subject
      {
         get
         {
            return Model.Subject;
         }
         set
         {
            if (Model.Subject != value)
            {
               Model.Subject = value;
               IsDirty = true;
               RaisePropertyChanged(SubjectPropertyName);
            }
         }
      }

      public const string DescriptionPropertyName = "Description";
      [LibRequired(ErrorMessage = "El campo Descripción es requerido.")]
      public string Description
      {
         get
         {
            return Model.Description;
         }
         set
         {
            if (Model.Description != value)
            {
               Model.Description = value;
               IsDirty = true;
               RaisePropertyChanged(DescriptionPropertyName);
            }
         }
      }

      public const string IsErrorPropertyName = "IsError";
      /// <summary>
      /// Kept in this view model's own field, not in Model.
      /// </summary>
      private bool _IsError;
      /// <summary>
      /// The request comes from an error message; its text goes with the request.
      /// </summary>
      public bool IsError
      {
         get
         {
            return _IsError;
         }
         set
         {
            if (_IsError != value)
            {
               _IsError = value;
               RaisePropertyChanged(IsErrorPropertyName);
            }
         }
      }

      public const string ErroInfoPropertyName = "ErroInfo";
      /// <summary>
      /// Writes Model.ErrorInfo and raises PropertyChanged without setting IsDirty, unlike Subject
      /// and Description.
      /// </summary>
      public string ErroInfo
      {
         get
         {
            return Model.ErrorInfo;
         }
         set
         {
            if (Model.ErrorInfo != value)
            {
               Model.ErrorInfo = value;
               RaisePropertyChanged(ErroInfoPropertyName);
            }
         }
      }

      public RequestSupportAttachedFileMngViewModel DetailRequestSupportAttachedFile { get; set; }

      #endregion //Properties

      #region Commands

      public RelayCommand AddRequestSupportAttachedFileCommand { get; private set; }

      /// <summary>
      /// Forwards the detail manager's DeleteCommand, so it is available only after
      /// InitializeDetails has run; the constructor runs it.
      /// </summary>
      public RelayCommand<string> DeleteRequestSupportAttachedFileCommand
      {
         get { return DetailRequestSupportAttachedFile.DeleteCommand; }
      }

      #endregion //Commands

      #region Constructors

      /// <summary>
      /// An empty RequestSupport in insert mode.
      /// </summary>
      public RequestSupportViewModel()
         : this(new RequestSupport(), eAccionSR.Insertar)
      {
      }

      public RequestSupportViewModel(RequestSupport initModel, eAccionSR initAction)
         : base(initModel, initAction)
      {
         // InitializeDetails runs after the base constructor has stored the model, because the
         // detail manager is built on Model's attachment list.
         DefaultFocusedPropertyName = SubjectPropertyName;
         InitializeDetails();
      }

      #endregion //Constructors

      #region Methods

      /// <summary>
      /// A stored request is reloaded by its number through RequestSupportGET; a new one (number
      /// 0) stays as it is.
      /// </summary>
      protected override RequestSupport FindCurrentRecord(RequestSupport valModel)
      {
         // Consecutivo 0 marks a request not yet stored; it and null are returned unchanged.
         if (valModel == null || valModel.Consecutivo == 0)
         {
            return valModel;
         }
         LibGpParams gpParams = new LibGpParams();
         gpParams.AddInInteger("Consecutivo", valModel.Consecutivo);
         // FirstOrDefault yields null when RequestSupportGET returns no row for that number.
         return BusinessComponent.GetData(eProcessMessageType.SpName, "RequestSupportGET", gpParams.Get(), UseDetail).FirstOrDefault();
      }

      protected override ILibBusinessMasterComponentWithSearch<IList<RequestSupport>, IList<RequestSupport>> GetBusinessComponent()
      {
         return new LibRequestSupportNav();
      }

      protected override void InitializeDetails()
      {
         // The manager gets Model's list and the current Action. Its OnCreated and OnDeleted
         // events are the path by which rows reach Model.
         DetailRequestSupportAttachedFile = new RequestSupportAttachedFileMngViewModel(this, Model.DetailRequestSupportAttachedFile, Action);
         DetailRequestSupportAttachedFile.OnCreated += DetailRequestSupportAttachedFile_OnCreated;
         DetailRequestSupportAttachedFile.OnDeleted += DetailRequestSupportAttachedFile_OnDeleted;
      }

      protected override void InitializeCommands()
      {
         base.InitializeCommands();
         AddRequestSupportAttachedFileCommand = new RelayCommand(ExecuteAddRequestSupportAttachedFileCommand);
      }

      /// <summary>
      /// "Enviar": the request is sent (inserted) through the business component.
      /// </summary>
      protected override bool ExecuteSpecialAction(string valCustomAction)
      {
         // valCustomAction is not read: any special action inserts the current Model through the
         // business component.
         LibResponse response = BusinessComponent.DoAction(new List<RequestSupport>() { Model }, eAccionSR.Insertar, null, UseDetail);
         if (response.Success)
         {
            // The number shown is read from Model.TicketNumber after the insert call.
            LibMessages.MessageBox.Information(this, "Su solicitud fue enviada con el número " + Model.TicketNumber + ".", ModuleName);
         }
         else if (response.Info != null)
         {
            // On failure, the shown text is parsed from the Mensajes block of response.Info. A
            // failure with no Info shows nothing, and the method still returns false.
            LibMessages.MessageBox.Information(this, new LibXmlDataParse(response.Info).GetAttributeValue("Mensajes", "Mensaje", "Description"), ModuleName);
         }
         return response.Success;
      }

      private void ExecuteAddRequestSupportAttachedFileCommand()
      {
         try
         {
            string fileName = LibMessages.OpenFile.Send(this, "Adjuntar archivo");
            // A cancelled dialog, an empty name or a path that no longer exists adds nothing.
            if (!LibString.IsNullOrEmpty(fileName, true) && File.Exists(fileName))
            {
               // The whole file is read into memory and kept as bytes on the attachment; only its
               // name, without the folder, is stored.
               RequestSupportAttachedFile file = new RequestSupportAttachedFile()
               {
                  Nombre = Path.GetFileName(fileName),
                  DataTypeAsEnum = DataTypeOf(fileName),
                  Data = File.ReadAllBytes(fileName)
               };
               RequestSupportAttachedFileViewModel row = new RequestSupportAttachedFileViewModel(this, file, eAccionSR.Insertar);
               row.InitializeViewModel(eAccionSR.Insertar);
               DetailRequestSupportAttachedFile.Add(row);
               // The new row is selected so the view shows it at once.
               DetailRequestSupportAttachedFile.SelectedItem = row;
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      private static eArchivoAdjuntoDataType DataTypeOf(string valFileName)
      {
         // The extension is lowercased, so "Informe.XLSX" becomes ".xlsx" and maps to Excel. A
         // name without an extension gives an empty string and falls through to Ninguno.
         switch (Path.GetExtension(valFileName).ToLowerInvariant())
         {
            case ".xls":
            case ".xlsx":
            case ".csv":
               return eArchivoAdjuntoDataType.Excel;
            case ".ppt":
            case ".pptx":
               return eArchivoAdjuntoDataType.Power_Point;
            case ".doc":
            case ".docx":
            case ".rtf":
               return eArchivoAdjuntoDataType.Word;
            case ".pdf":
               return eArchivoAdjuntoDataType.PDF;
            case ".txt":
            case ".log":
               return eArchivoAdjuntoDataType.TXT;
            case ".png":
            case ".jpg":
            case ".jpeg":
            case ".bmp":
            case ".gif":
               return eArchivoAdjuntoDataType.Imagen;
            case ".zip":
            case ".rar":
            case ".7z":
               return eArchivoAdjuntoDataType.Comprimido;
         }
         return eArchivoAdjuntoDataType.Ninguno;
      }

      private void DetailRequestSupportAttachedFile_OnCreated(object sender, SearchCollectionChangedEventArgs<RequestSupportAttachedFileViewModel> e)
      {
         try
         {
            // The request is marked changed and the new row's model is appended to Model's list,
            // so it goes with the next send.
            IsDirty = true;
            Model.DetailRequestSupportAttachedFile.Add(e.ViewModel.GetModel());
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      private void DetailRequestSupportAttachedFile_OnDeleted(object sender, SearchCollectionChangedEventArgs<RequestSupportAttachedFileViewModel> e)
      {
         try
         {
            // The row's model is removed from Model's list by the instance its view model returns
            // from GetModel.
            IsDirty = true;
            Model.DetailRequestSupportAttachedFile.Remove(e.ViewModel.GetModel());
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      #endregion //Methods
   }//End of class RequestSupportViewModel

}//End of namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
