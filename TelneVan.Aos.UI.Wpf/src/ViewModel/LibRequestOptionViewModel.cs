/*
 * View model for a question box. Its buttons come from a caller-supplied list of captions, and the
 * one matching DefaultButton is marked as default.
 */
using System.Windows.Media;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.ViewModel {
	public class LibRequestOptionViewModel : LibMessageViewModelBase {
		public override string ModuleName {
			get { return string.Empty; }
		}
		
		protected string[] ArrayOfResponses { get; set; }
		public string DefaultButton { get; private set; }
			
		public LibRequestOptionViewModel(string initTitle, string initMessageTitle, string initMessage, Brush initMessageTitleForeground, Brush initBackground, string[] initArrayOfResponses, string initDefaultButton)
			: base(initTitle, initMessageTitle, initMessage, initMessageTitleForeground, initBackground) {

			MessageImageType = eMessageImage.imQuestion;
			ArrayOfResponses = initArrayOfResponses;
			DefaultButton = initDefaultButton;
			InitializeViewModel();
		}

		protected override void SetButtons() {
			// A null list gives no buttons. Otherwise there is one button per caption in array
			// order, and every caption equal to DefaultButton is flagged.
			if (ArrayOfResponses != null) {
				bool vEsDefault;
				foreach (string vOptionCaption in ArrayOfResponses) {
					vEsDefault = LibString.S1IsEqualToS2(vOptionCaption, DefaultButton);
					AddButton(vOptionCaption, vEsDefault);
				}
			}
		}
	}
}
