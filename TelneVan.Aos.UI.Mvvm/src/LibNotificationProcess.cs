/*
 * Manages user notifications. On start it shows the read-required notifications, asks whether
 * balloon notifications may be shown, fetches the pending balloons and shows one, then starts a
 * background synchronization loop. Each round runs the web search on a thread-pool thread through
 * a delegate's BeginInvoke. Its callback waits twenty seconds, refreshes the balloon list and
 * starts the next round. Nothing runs in the demo program or when launched from the IDE. The
 * pending list, flags and timestamps are shared between the caller and the background callback.
 * Balloons are shown at most one per call and then once a minute, and searches run at most once an
 * hour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Dal;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.WpfBN;
using System.Windows;
using System.IO;

namespace TelneVan.Aos.UI.Mvvm
{
    public class LibNotificationProcess
    {
         #region Variables

        private IAsyncResult _SynchronizationProcessAsyncResult;
        /// <summary>
        /// Stays true until a startup synchronization succeeds. After that, later rounds send their
        /// messages as non-startup.
        /// </summary>
        private Boolean _OnAppStartUp;
        private Boolean _OnAppStartUpSynchronizatioSuccess;
        /// <summary>
        /// Id of the last balloon shown; it is used to remove that entry from the pending list.
        /// </summary>
        private String _IdNotificationsTypeBallon = string.Empty;
        private DateTime _LastMinutePresentation;
        /// <summary>
        /// Becomes true after the first balloon is shown. From then on, each further balloon must
        /// wait for IsTimeToPresent.
        /// </summary>
        private Boolean _IsPresentsFirst;
        private DateTime _LastMinuteSearch;
        /// <summary>
        /// Replaced as a whole on each search, so entries not yet shown are dropped when a new
        /// fetch arrives.
        /// </summary>
        private List<NotificationsInfo> _NotificationsInfoList = new List<NotificationsInfo>();
        private LibBalloonNotification _LibBalloonNotification = new LibBalloonNotification();
        private Boolean _CanShowNotifications;
        /// <summary>
        /// Copied from _CanShowNotifications at startup and at every callback. It gates both
        /// showing and searching for balloons.
        /// </summary>
        private Boolean _IsEnableEmergingNotifications = true;
        #endregion //Variables

        #region Constructor

        public LibNotificationProcess()
        {
        }

        #endregion //Constructor

        #region Métodos

        public void ManagementBeginsNotifications(Boolean valOnAppStartUp)
        {
            _OnAppStartUp = valOnAppStartUp;
            _OnAppStartUpSynchronizatioSuccess = false;
            // A date far in the past, so that the first IsTimeToSearchNotification check sees more
            // than an hour and a search happens right away.
            _LastMinuteSearch = new DateTime(1990,1,1);
            if (ICanRunAction())
            {
                DisplaysNotifications();
                SynchronizationStarts();
            }
        }

        private void DisplaysNotifications()
        {
            this.DisplaysNotificationsTypeReadRequired();
            // The permission must be set before the search, because SearchNotificationsTypeBallon
            // does nothing while _IsEnableEmergingNotifications is false.
            _CanShowNotifications = ICanNotificationsCanTypeBallon();
            _IsEnableEmergingNotifications = _CanShowNotifications;
            SearchNotificationsTypeBallon();
            this.DisplaysNotificationsTypeBallon();
        }

        public void DisplaysNotificationsTypeReadRequired()
        {
            if (ICanRunAction())
            {
                NotificationsShowMessage notificationsShowMessage = new NotificationsShowMessage();
                notificationsShowMessage.OnAppStartUp = _OnAppStartUp;
                if (notificationsShowMessage != null)
                {
                    LibMessagesBase.NotificationsPAS.ShowNotificationReadRequiredsView(notificationsShowMessage);
                }
            }
        }

        /// <summary>
        /// Shows at most one balloon per call, because the loop breaks after its first item. For
        /// example, with three pending items: the first call shows item 1 and removes it, a call 30
        /// seconds later shows nothing, and a call more than a minute later shows item 2. When the
        /// list is empty, the method runs a search instead of showing anything.
        /// </summary>
        public void DisplaysNotificationsTypeBallon()
        {
            Boolean canSearch = true;
            if (ICanRunAction() && _NotificationsInfoList != null && _IsEnableEmergingNotifications)
            {
                NotificationsUpdateTypeBallonMessage notificationsUpdateTypeBallonMessage = new NotificationsUpdateTypeBallonMessage();
                if (_NotificationsInfoList.Count > 0)
                {
                    List<NotificationsInfo> notificacionesList = _NotificationsInfoList;
                    if (_IsPresentsFirst)
                    {
                        canSearch = IsTimeToPresent();
                    }
                    if (canSearch)
                    {
                        foreach (NotificationsInfo notificationsInfo in notificacionesList)
                        {
                            _IsPresentsFirst = true;
                            notificationsUpdateTypeBallonMessage.Id = notificationsInfo.Id;
                            _IdNotificationsTypeBallon = notificationsInfo.Id;
                            _LibBalloonNotification.ShowView(notificationsInfo.NotificationMessage, notificationsInfo.SentDateAndTime, GetIconStream());
							_LastMinutePresentation = DateTime.Now;
                            // Reports the id of the balloon just shown back through
                            // UpdateTypeBallon.
                            LibMessagesBase.NotificationsPAS.UpdateTypeBallon(notificationsUpdateTypeBallonMessage);
                            break;
                        }
                        // Removes the shown entry from the pending list by id. Only the first
                        // entry with that id is removed.
                        NotificationsInfo notificationsInfoToDelete = _NotificationsInfoList.Where(p => p.Id == _IdNotificationsTypeBallon)
                        .Select(p => p)
                        .FirstOrDefault();
                        if (notificationsInfoToDelete != null)
                        {
                            _NotificationsInfoList.Remove(notificationsInfoToDelete);
                        }
                    }
                }
                else
                {
                    SearchNotificationsTypeBallon();
                }
            }
        }

        private delegate void SynchronizationProcess();

        private void SynchronizationStarts()
        {
            try
            {
                SynchronizationProcess SynchronizationProcessDelegada = new SynchronizationProcess(this.SearchNotificationsInTheWebAndSave);
                // The delegate runs on a thread-pool thread and the callback follows when it
                // completes. Any exception other than AccessViolationException is ignored here,
                // and then no further round starts.
                _SynchronizationProcessAsyncResult = SynchronizationProcessDelegada.BeginInvoke(SearchNotificationsInTheWebAndSaveCallBack, null);
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        private void SearchNotificationsInTheWebAndSave()
        {
            NotificationSynchronizationMessage notificationSynchronizationMessage = new NotificationSynchronizationMessage();
            notificationSynchronizationMessage.OnAppStartUp = _OnAppStartUp;
            if (notificationSynchronizationMessage != null)
            {
                if (_OnAppStartUp)
                {
                    // At startup, success clears _OnAppStartUp. A failure keeps it true, so the
                    // next round retries as a startup synchronization.
                    _OnAppStartUpSynchronizatioSuccess = LibMessagesBase.NotificationsPAS.SearchNotificationsInTheWeb(notificationSynchronizationMessage);
                    _OnAppStartUp = !_OnAppStartUpSynchronizatioSuccess;
                }
                else
                {
                    LibMessagesBase.NotificationsPAS.SearchNotificationsInTheWeb(notificationSynchronizationMessage);
                }
            }
        }

        private void SearchNotificationsInTheWebAndSaveCallBack(IAsyncResult async)
        {    
            // Re-reads the permission, which the last search may have refreshed, before the next
            // search is attempted.
            _IsEnableEmergingNotifications = _CanShowNotifications;
            // The two sleeps give twenty seconds between rounds and block this pool thread for
            // that time.
            System.Threading.Thread.Sleep(10000);
            System.Threading.Thread.Sleep(10000);
            SearchNotificationsTypeBallon();
            SynchronizationStarts();
        }
       
        private void SearchNotificationsTypeBallon()
        {
            // A search runs only if balloons are enabled and more than an hour has passed since
            // the last one. A search replaces the list and refreshes the permission.
            if (_IsEnableEmergingNotifications && IsTimeToSearchNotification())
            {
                NotificationsSearchMessage notificationsSearchMesssage = new NotificationsSearchMessage();
                notificationsSearchMesssage.IsTypeBallon = true;
                _NotificationsInfoList = LibMessagesBase.NotificationsPAS.SearchNotifications(notificationsSearchMesssage);
                _LastMinuteSearch = DateTime.Now;
                _CanShowNotifications = ICanNotificationsCanTypeBallon();
            }
            else if (_NotificationsInfoList == null)
            {
                // If a search left the list null, it is replaced with an empty one so later code
                // can rely on a list existing.
                _NotificationsInfoList = new List<NotificationsInfo>();
            }
        }

        private Boolean ICanRunAction()
        {
            Boolean retValue = !LibDefGen.IsDemoProgram && !LibApp.IsRunningFromIde();
            return retValue;
        }

        private Stream GetIconStream()
        {
            Uri uri = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/" + LibDefGen.IconoName(), UriKind.Relative);
            // The icon is loaded as a resource from the Images folder of another assembly, using
            // the file name from LibDefGen.IconoName().
            Stream GlobalIconImage = Application.GetResourceStream(uri).Stream;
            return GlobalIconImage;
        }

        private Boolean ICanNotificationsCanTypeBallon()
        {
            Boolean retValue = false;
            try
            {
                // Any failure other than AccessViolationException leaves the result false, which
                // turns balloon notifications off.
                retValue = LibMessagesBase.NotificationsPAS.NotificationsCanShow(
                    new NotificationsCanShowMessage()
                    {
                        IsTypeBallon = true
                    });
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception)
            { }
           
            return retValue;
        }

        private Boolean IsTimeToPresent()
        {
            Boolean retValue = false;
            DateTime lastMinutePresentation = _LastMinutePresentation;
            DateTime currentTime = DateTime.Now;
            // The gap must be strictly more than one minute. For example, a balloon shown at t
            // blocks calls at t+59 s and allows a call at t+61 s.
            retValue = (currentTime - lastMinutePresentation).TotalMinutes > 1;
            return retValue;
        }

        private Boolean IsTimeToSearchNotification()
        {
            Boolean retValue = false;
            DateTime lastMinuteSearch = _LastMinuteSearch;
            DateTime currentTime = DateTime.Now;
            // The gap must be strictly more than one hour since the last search, measured with
            // local time.
            retValue = (currentTime - lastMinuteSearch).TotalHours > 1;
            return retValue;
        }
        #endregion //Métodos
    }
}
