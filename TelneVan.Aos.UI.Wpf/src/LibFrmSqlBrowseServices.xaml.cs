/*
 * Lets the user pick a SQL Server instance, either from names registered on this machine or from
 * servers found on the network. Two radio buttons choose the source, and each change rebuilds the
 * list through FillList. Local names come from the registry and are cached in _SqlLocalInstances
 * after a successful read, while network names come from SqlDataSourceEnumerator. Selecting an
 * item stores its text in ServiceName. Esc clears that value and leaves the window, while F6
 * leaves with the selection kept, so an empty ServiceName after closing means nothing was chosen.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.Sql;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Wpf
{
    /// <summary>
    /// Interaction logic for LibFrmSqlBrowseServices.xaml
    /// </summary>
    internal partial class LibFrmSqlBrowseServices : LibFrmGeneric
    {        
        #region declaration

        /// <summary>
        /// Name of the chosen server; empty until an item is selected and emptied again by Esc.
        /// </summary>
        private string mServiceName;
        /// <summary>
        /// Instance names read from the registry; stays null until a read returns a value, so a
        /// failed lookup is retried on the next local fill.
        /// </summary>
        private string[] _SqlLocalInstances;

        #endregion end of declaration

        #region property of Window

        public string ServiceName { get { return mServiceName; } }

        #endregion end of property of Window

        #region interface

        public LibFrmSqlBrowseServices()
        {
            InitializeComponent();
            mServiceName = "";
            Title = "Seleccionar Servidor";
            // Checking the local option before FillList makes the first fill use the registry, and
            // because the Checked handlers are attached only afterwards, this does not trigger a
            // second fill.
            this.rdbLocalServers.IsChecked = true;        
            this.FillList();
            this.InitializeEvents();
        }

        #endregion end of interface

        #region routine
        
        private void InitializeEvents()
        {
            rdbLocalServers.Checked += OptionChanged;
            rdbNetworkServers.Checked += OptionChanged;
            // PreviewKeyDown tunnels from the window down, so Esc and F6 are seen before the
            // focused list box can handle them.
            PreviewKeyDown += CheckForSpecialKeys;
        }

        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    case Key.Escape:
                        // The keys are turned into commands, which reach ExecutedEsc and
                        // ExecutedF6 through the bindings added in OnApplyTemplate; marking the
                        // event handled stops further key processing.
                        LibRoutedCommand.EscCommand.Execute(null);
                        e.Handled = true;
                        break;
                    case Key.F6:
                        LibRoutedCommand.F6Command.Execute(null);
                        e.Handled = true;
                        break;
                }
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Both commands report CanExecute as true unconditionally, so the keys are never
            // disabled.
            this.CommandBindings.Add(new CommandBinding(LibRoutedCommand.EscCommand, ExecutedEsc, CanExecuteEsc));
            this.CommandBindings.Add(new CommandBinding(LibRoutedCommand.F6Command, ExecutedF6, CanExecuteF6));
        }

        private void ExecutedEsc(object sender, ExecutedRoutedEventArgs args)
        {
            try
            {
                // Clearing before leaving is what makes Esc act as a cancel, unlike F6, which
                // keeps the current selection.
                mServiceName = "";
                ExitWindow();
                args.Handled = true;
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        private void ExecutedF6(object sender, ExecutedRoutedEventArgs args)
        {
            try
            {
                ExitWindow();
                args.Handled = true;
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        private void CanExecuteEsc(object sender, CanExecuteRoutedEventArgs args)
        {
            try
            {
                args.CanExecute = true;
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        private void CanExecuteF6(object sender, CanExecuteRoutedEventArgs args)
        {
            try
            {
                args.CanExecute = true;
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        /// <summary>
        /// Checked fires only on the radio button that became checked, so each switch causes one
        /// refill.
        /// </summary>
        private void OptionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                FillList();
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }
        
        private void ListBoxItem_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                ListBoxItem selectedItem = (ListBoxItem)sender;
                // The item's Content is the full name built by the fill methods, such as
                // "PC1\SQLEXPRESS", so that string becomes ServiceName.
                mServiceName = selectedItem.Content.ToString();
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        private void FillList()
        {
            // Emptying the list first means switching source replaces the list rather than mixing
            // local and network names.
            lstSqlServices.Items.Clear();
            if (rdbLocalServers.IsChecked.Value)
            {
                txtMessage.Text = "En el equipo local existen registrados los siguientes servidores de SQL Server.\nSeleccione un servidor para conectarse:";
                this.FillListWithLocalServers();
            }
            else
            {
                txtMessage.Text = "En la red están activos los siguientes servidores de SQL Server.\nSelecciones una instancia de SQL Server en la red de su conexión:";
                this.FillListWithNetworkServers();
            }
        }

        private void FillListWithNetworkServers()
        {
            string sName;
            string sServer, sNombre, sVersion;

            SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
            // The enumerator's network search runs synchronously on the calling thread, so the
            // window waits until it returns.
            System.Data.DataTable table = instance.GetDataSources();
            System.Data.DataRow[] rows = table.Select();

            foreach (System.Data.DataRow row in rows)
            {
                sServer = row["ServerName"].ToString();
                sNombre = row["InstanceName"].ToString();
                sVersion = row["Version"].ToString();

                // A blank or "MSSQLSERVER" instance name denotes the default instance and yields
                // the bare server name; otherwise server and instance are joined, so ServerName
                // "DB01" with InstanceName "SQLEXPRESS" gives "DB01\SQLEXPRESS".
                if (sNombre == "" || sNombre == "MSSQLSERVER")
                {
                    sName = sServer;
                }
                else
                {
                    sName = sServer + "\\" + sNombre;
                }

                // Names beginning with this machine's name are left to the local option; the test
                // is a prefix match, so on machine "PC1" a server named "PC10" is skipped as well.
                if (!sName.StartsWith(Environment.MachineName))
                {
                    // Duplicate rows from the enumerator produce a single list entry.
                    if (!this.ListContainsServer(sName))
                    {
                        ListBoxItem p = new ListBoxItem();
                        p.Content = sName;
                        p.Selected += new RoutedEventHandler(ListBoxItem_Selected);
                        lstSqlServices.Items.Add(p);
                    }
                }
            }
        }

        private void FillListWithLocalServers()
        {
            lstSqlServices.Items.Clear();

            string[] sInstances = SqlInstalledInstances();

            string sServer = "";
            if (sInstances != null && sInstances.Length > 0)
            {
                foreach (string oInsName in sInstances)
                {
                    // The default instance is shown as the machine name alone, and any other
                    // instance as machine\instance, so "SQLEXPRESS" on machine "PC1" becomes
                    // "PC1\SQLEXPRESS".
                    if (oInsName == "MSSQLSERVER")
                    {
                        sServer = Environment.MachineName;
                    }
                    else
                    {
                        sServer = Environment.MachineName + "\\" + oInsName;
                    }
                    // On 64-bit systems the same instance can be listed in both registry views,
                    // and this check keeps only its first occurrence.
                    if (!ListContainsServer(sServer))
                    {
                        ListBoxItem p = new ListBoxItem();
                        p.Content = sServer;
                        p.Selected += new RoutedEventHandler(ListBoxItem_Selected);
                        lstSqlServices.Items.Add(p);
                    }
                }
            }

        }

        /// <summary>
        /// Linear scan over the current items; string.Equals against the item Content compares
        /// case-sensitively, so "pc1" and "PC1" count as different servers.
        /// </summary>
        private bool ListContainsServer(string valServer)
        {
            foreach (object oItem in lstSqlServices.Items)
            {
                ListBoxItem oListItem = oItem as ListBoxItem;
                if (oListItem != null && valServer.Equals(oListItem.Content))
                {
                    return true;
                }
            }
            return false;
        }

        private string[] SqlInstalledInstances()
        {
            if (this._SqlLocalInstances == null)
            {
                // On a 64-bit system both the native and the WOW6432Node registry views are
                // merged; otherwise only the single key is read.
                if(LibOSVersion.IsOS64bits())
                {
                    this._SqlLocalInstances = SqlInstalledInstancesx64();
                }else
                {
                    Microsoft.Win32.RegistryKey loader = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server");
                    if (loader != null)
                    {
                        // InstalledInstances is a multi-string value, read as string[]; a missing
                        // value gives null, which leaves the cache empty.
                        this._SqlLocalInstances = (string[])loader.GetValue("InstalledInstances");
                        loader.Close();
                    }
                }
            }
            return this._SqlLocalInstances;
        }

        /// <summary>
        /// Reads InstalledInstances from the native key and then from the WOW6432Node key, counts
        /// both lists, and copies them into one array with the native names first. It returns an
        /// empty array rather than null when neither key holds the value, so the caller caches even
        /// an empty result.
        /// </summary>
        private string[] SqlInstalledInstancesx64()
        {
            string[] loaderDeserializado;
            string[] loaderOs32 = null;
            string[] loaderOs64 = null;

            Microsoft.Win32.RegistryKey loader = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server");
            int numInstaladas = 0;

            if (loader != null)
            {
                loaderOs64 = (string[])loader.GetValue("InstalledInstances");
                loader.Close();
            }
            if (loaderOs64 != null && loaderOs64.Length > 0)
            {
                numInstaladas = loaderOs64.Length;
            }

            loader = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Microsoft SQL Server\\");
            if (loader != null)
            {
                loaderOs32 = (string[])loader.GetValue("InstalledInstances");
                loader.Close();
            }
            if (loaderOs32 != null && loaderOs32.Length > 0)
            {
                numInstaladas = numInstaladas + loaderOs32.Length;
            }

            // The array is sized to the sum of both counts; with two native names and one 32-bit
            // name it has three slots, filled at indexes 0 and 1 and then 2.
            loaderDeserializado = new string[numInstaladas];

            int i = 0;
            if (loaderOs64 != null && loaderOs64.Length > 0)
            {
                foreach (string oIn in loaderOs64)
                {
                    loaderDeserializado.SetValue(oIn, i);
                    i++;
                }
            }
            // The index i continues from where the native list stopped, so the 32-bit names follow
            // the native ones without overwriting them.
            if (loaderOs32 != null && loaderOs32.Length > 0)
            {
                foreach (string oIn in loaderOs32)
                {
                    loaderDeserializado.SetValue(oIn, i);
                    i++;
                }
            }

            return loaderDeserializado;
        }
        #endregion
    }
}
