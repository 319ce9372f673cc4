/*
 * Edits a user's notification settings record for joining an experience program. The screen binds
 * to an accept flag and a decline flag. The accept flag reads and writes the record directly,
 * while the decline flag lives only in this view model. Each setter writes the opposite value into
 * the other flag, so the two stay inverse and every real change marks the record dirty. The
 * current record is reloaded by the user's name field through the navigation component.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.UI.Mvvm;
using System.Collections.Generic;
using TelneVan.Aos.Brl.Settings;
using System.Windows;
using System;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
    public class NotificationSttExperienceProgramViewModel : LibInputViewModel<NotificationStt> {
        #region Propiedad PropertyName
        public const string IsAcceptedExperienceProgramPropertyName = "IsAcceptedExperienceProgram";
        public const string DeclineExperienceProgramPropertyName    = "DeclineExperienceProgram";
        /// <summary>
        /// Backing value for the decline flag, held here and not in the record; it is set from the
        /// record's accept flag when the record is loaded and otherwise changes only through the
        /// DeclineExperienceProgram setter.
        /// </summary>
        bool _DeclineExperienceProgramAsBool                        = false;
        #endregion

        #region Overrides
        public override string ModuleName {
            get {
                return "Participa en Programa de Mejoramiento";
            }
        }
        #endregion //Overrides

        #region Propiedades Visibles del Modelo

        public bool IsAcceptedExperienceProgram {
            get => Model.IsAcceptedExperienceProgramAsBool;
            set {
                // The equality guard ends the mutual calls between the two setters. Setting accept
                // to true sets decline to false, whose setter writes accept = true again; that now
                // matches, so the chain stops after one round.
                if (!Model.IsAcceptedExperienceProgramAsBool.Equals(value)) {
                    Model.IsAcceptedExperienceProgramAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(IsAcceptedExperienceProgramPropertyName);
                    DeclineExperienceProgram = !IsAcceptedExperienceProgram;
                }
            }
        }

        public bool DeclineExperienceProgram {
            get => _DeclineExperienceProgramAsBool;
            set {
                if (_DeclineExperienceProgramAsBool != value) {
                    _DeclineExperienceProgramAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(DeclineExperienceProgramPropertyName);
                    IsAcceptedExperienceProgram = !DeclineExperienceProgram;
                }
            }
        }

        #endregion //Propiedades Visibles del Modelo
        #region Constructores / Destructor
        /// <summary>
        /// The parameterless form starts with an empty record in insert mode.
        /// </summary>
        public NotificationSttExperienceProgramViewModel() : this(new Ccl.Settings.NotificationStt(), eAccionSR.Insertar) { }
        public NotificationSttExperienceProgramViewModel(Ccl.Settings.NotificationStt initModel, eAccionSR initAction) : base(initModel, initAction) {
            // Initial focus goes to the accept flag.
            DefaultFocusedPropertyName = IsAcceptedExperienceProgramPropertyName;
        }
        #endregion //Constructores
        #region Métodos

        protected override void InitializeLookAndFeel(Ccl.Settings.NotificationStt valModel) {
            base.InitializeLookAndFeel(valModel);
            if (valModel != null) {
                _DeclineExperienceProgramAsBool = !valModel.IsAcceptedExperienceProgramAsBool;
            }
        }

        protected override Ccl.Settings.NotificationStt FindCurrentRecord(Ccl.Settings.NotificationStt valModel) {
            // Without a record there is no user name to search by, so no current record is
            // returned.
            if (valModel == null) {
                return null;
            }           
            INotificationSttPdn blExperienceProgram = new LibNotificationSttNav();
            // Returns the stored record matching the passed record's UserNameGUser, not the passed
            // instance itself.
            return blExperienceProgram.GetByUserNameGUser(valModel.UserNameGUser);
        }

        protected override ILibBusinessComponentWithSearch<IList<NotificationStt>, IList<NotificationStt>> GetBusinessComponent() {
            return new LibNotificationSttNav();
        }

        public override void InitializeViewModel(eAccionSR valAction) {
            base.InitializeViewModel(valAction);
            // After the base setup, the modify button is removed from the actions group and the
            // last-modified region is hidden.
            RibbonData.RemoveRibbonControl("Acciones", "Modificar");
            IsVisibleLastModifiedRegion = false;
            Title = "Participar en programa de experiencia del usuario";
        }

        void IsAcceptedExperienceProgramChanged() {
            if (IsAcceptedExperienceProgram) {
                DeclineExperienceProgram = false;
            } else {
                IsAcceptedExperienceProgram = true;
            }
        }

        public override void OnClosed() {
        }

        public override bool OnClosing() {
            return false;
        }

        #endregion //Métodos
    }
}
