/*
 * View model for a notifier message box. The message type picks the set of buttons, and the chosen
 * caption becomes a yes, no or no answer. Input-box messages also expose editable text. The
 * constructor sets the type and image, replaces the {GALACNAME} token in the message, and then
 * runs InitializeViewModel.
 */
using System;
using System.Windows.Media;
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.ViewModel {	
	public class LibNotifierViewModel : LibMessageViewModelBase {
		/// <summary>
		/// In WPF, the leading underscore marks the next letter as the button's access key.
		/// YesNoResponse compares SelectedOption against these exact strings, so changing a caption
		/// changes what counts as yes or no.
		/// </summary>
		public const string YesCaption			=	"_Si";
		public const string NoCaption			=	"_No";
		public const string AcceptCaption		=	"_Aceptar";
		public const string CancelCaption		=	"_Cancelar";
		public const string RetryCaption		=	"_Reintentar";
		public const string IsVisibleInputTextPropertyName	= "IsVisibleInputText";
		public const string InputTextPropertyName			= "InputText";
		
		private bool _IsVisibleInputText = false;
		private string _InputText = null;
		
		public override string ModuleName {
			get { return string.Empty; }
		}			
			
		public eMessageType MessageType { get; set; }
		public bool? YesNoResponse {
			get { 
				// Yes, Accept and Retry count as true, and No and Cancel as false. Any other
				// value, including no selection yet, gives null.
				if (LibString.S1IsEqualToS2(SelectedOption, YesCaption) || LibString.S1IsEqualToS2(SelectedOption, AcceptCaption) || LibString.S1IsEqualToS2(SelectedOption, RetryCaption)) {
					return true;
				} else {
					if (LibString.S1IsEqualToS2(SelectedOption, NoCaption) || LibString.S1IsEqualToS2(SelectedOption, CancelCaption)) {
						return false;
					} else {
						return null;
					}
				}
			}
		}

		public bool IsVisibleInputText {
			get { return _IsVisibleInputText; }
			set {
				if (_IsVisibleInputText != value) {
					_IsVisibleInputText = value;
					RaisePropertyChanged(IsVisibleInputTextPropertyName);
				}
			}
		}

		public string InputText {
			get { return _InputText; }
			set {
				if (_InputText != value) {
					_InputText = value;
					RaisePropertyChanged(InputTextPropertyName);
				}
			}
		}
		
		public LibNotifierViewModel(string initTitle, string initMessageTitle, string initMessage, Brush initMessageTitleForeground, Brush initBackground, eMessageType initMessageType, eMessageImage initMessageImageType)
			: base(initTitle, initMessageTitle, initMessage, initMessageTitleForeground, initBackground)
		{
			MessageType = initMessageType;
			MessageImageType = initMessageImageType;
			// Message is overwritten only when the token is present; otherwise the value set by
			// the base constructor is kept.
			if(LibString.S1IsInS2("{GALACNAME}", initMessage)) {
				Message = LibString.Replace(initMessage, "{GALACNAME}", LibDefGen.CyretraName());
			}
			// This runs last, after MessageType is set, because the InitializeViewModel and
			// SetButtons overrides below read it.
			InitializeViewModel();
		}

		protected override void InitializeViewModel() {
			base.InitializeViewModel();
			if(MessageType == eMessageType.SpecialInputBox) {
				IsVisibleInputText = true;
			}
		}

		protected override void SetButtons() {
			// The first button of each set gets true, the same flag LibRequestOptionViewModel
			// derives from DefaultButton. Unknown types fall back to a single Accept button.
			switch(MessageType) {
				case eMessageType.Standard:
					AddButton(AcceptCaption, true);
					break;
				case eMessageType.SpecialYesNo:
					AddButton(YesCaption, true);
					AddButton(NoCaption);
					break;
				case eMessageType.SpecialAcceptCancel:
					AddButton(AcceptCaption, true);
					AddButton(CancelCaption, false);
					break;
				case eMessageType.SpecialRetryCancel:
					AddButton(RetryCaption, true);
					AddButton(CancelCaption, false);
					break;
				case eMessageType.SpecialInputBox:
					AddButton(AcceptCaption, true);
					AddButton(CancelCaption, false);
					break;					
				case eMessageType.Programmer:
					AddButton(AcceptCaption, true);
					break;					
				case eMessageType.Notifications:
					AddButton(AcceptCaption, true);
					break;
				default:
					AddButton(AcceptCaption, true);
					break;
			}
		}
	}
}
