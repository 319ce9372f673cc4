/*
 * Holds the splash screen's status, product name and version texts, each raising a change
 * notification only when its value actually changes. The constructor subscribes to string
 * notifications on LibMessages.Notification, so any string sent there becomes the Status text.
 */
using System;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Mvvm {

    public class LibSplashScreenViewModel : ViewModelBase {

        private string _Version;
        private string _Status;
        private string _ProductName;

        public string Status {
            get { return _Status; }
            set {
                // The inequality check prevents redundant PropertyChanged events when the same
                // text is assigned again; the other two setters work the same way.
                if (_Status != value) {
                    _Status = value;
                    RaisePropertyChanged(StatusPropertyName);
                }
            }
        }

        public string ProductName {
            get { return _ProductName; }
            set {
                if (_ProductName != value) {
                    _ProductName = value;
                    RaisePropertyChanged(ProductNamePropertyName);
                }
            }
        }

        public string Version {
            get { return _Version; }
            set {
                if (_Version != value) {
                    _Version = value;
                    RaisePropertyChanged(VersionPropertyName);
                }
            }
        }
        /// <summary>
        /// These names are what the setters raise, so each must match its property name exactly for
        /// bindings to refresh.
        /// </summary>
        public const string StatusPropertyName = "Status";
        public const string ProductNamePropertyName = "ProductName";
        public const string VersionPropertyName = "Version";
        
        #region Contructor

        public LibSplashScreenViewModel() {
            // Registers this instance as recipient, so every String notification sent afterwards
            // overwrites Status.
            LibMessages.Notification.Register<String>(this, OnNotification);
        }

        private void OnNotification(NotificationMessage<String> message) {
            Status = message.Content;
        }

        #endregion            
    }
}
