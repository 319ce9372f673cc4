/*
 * Reads and writes the application's connection strings and appSettings through
 * System.Configuration. The target is either the executable's own .config or an AppSettings.config
 * in a data folder. Every method goes through CurrentConfiguration, so the static
 * UseExternalConfig switch and the stored path decide which file all instance methods read or
 * change. Writes save only modified sections, then refresh that section in ConfigurationManager. A
 * null or empty connection key means "Datos". CreateAppConfigIfNecessary writes a minimal config
 * holding only a PAIS key when the executable's config file is missing.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace TelneVan.Base
{
   public class LibAppConfig
   {
      #region Constructores
      public LibAppConfig() { }
      #endregion //Constructores

      #region Configuración externa
      /// <summary>
      /// Path of the external file. While it is empty, CurrentConfiguration uses the executable's
      /// config even if UseExternalConfig is true.
      /// </summary>
      private static string mExternalConfigFile = "";

      // Con configuración externa, las claves y conexiones se leen del archivo de configuración de
      // la carpeta de datos (SetExternalConfig) en lugar del .config del ejecutable.
      public static bool UseExternalConfig { get; set; }

      public static string ExternalAppSettingsFullPathAndName(string valDirectory)
      {
         // A null directory becomes "", so the result is just "AppSettings.config", a path
         // relative to the current directory.
         return System.IO.Path.Combine(valDirectory ?? "", "AppSettings.config");
      }

      public static void SetExternalConfig(string valDirectory)
      {
         // Only stores the path and does not check that the file exists. It takes effect only
         // while UseExternalConfig is also true.
         mExternalConfigFile = ExternalAppSettingsFullPathAndName(valDirectory);
      }

      public static void ClearExternalConfigForCyretraCloud()
      {
         mExternalConfigFile = "";
      }

      public static Configuration CurrentConfiguration()
      {
         // Both conditions are required. For example, UseExternalConfig true with no path set
         // falls through to OpenExeConfiguration.
         if (UseExternalConfig && mExternalConfigFile.Length > 0)
         {
            ExeConfigurationFileMap vMap = new ExeConfigurationFileMap();
            vMap.ExeConfigFilename = mExternalConfigFile;
            // Each call opens a new Configuration object, so a writer must change and Save the
            // same object it got here, as every method below does.
            return ConfigurationManager.OpenMappedExeConfiguration(vMap, ConfigurationUserLevel.None);
         }
         return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
      }
      #endregion //Configuración externa

      #region Conexiones
      // La clave vacía es la conexión principal, "Datos".
      public string ReadCnn(string valKey)
      {
         // A key that is not present gives null from the indexer, which is returned as "".
         ConnectionStringSettings vSettings = CurrentConfiguration().ConnectionStrings.ConnectionStrings[KeyOrDefault(valKey)];
         return vSettings == null ? "" : vSettings.ConnectionString;
      }

      public string ExtractCnnParameterValue(string valKey, string valParameterName)
      {
         System.Data.Common.DbConnectionStringBuilder vBuilder = new System.Data.Common.DbConnectionStringBuilder();
         // When the connection is missing, the builder parses "", holds no parameters, and the
         // method returns "".
         vBuilder.ConnectionString = ReadCnn(valKey);
         object vValue;
         return vBuilder.TryGetValue(valParameterName, out vValue) ? Convert.ToString(vValue) : "";
      }

      public bool ConnectionStringExists(string valKey)
      {
         // Uses the same key defaulting as ReadCnn, so an empty key checks "Datos".
         return CurrentConfiguration().ConnectionStrings.ConnectionStrings[KeyOrDefault(valKey)] != null;
      }

      // Copia la conexión valSourceKey como valNewKey apuntando a la base de datos valDatabaseName.
      public void CloneConnectionString(string valSourceKey, string valNewKey, string valDatabaseName)
      {
         Configuration vConfig = CurrentConfiguration();
         ConnectionStringSettings vSource = vConfig.ConnectionStrings.ConnectionStrings[KeyOrDefault(valSourceKey)];
         if (vSource == null)
         {
            // A missing source connection writes nothing and raises no error.
            return;
         }
         System.Data.Common.DbConnectionStringBuilder vBuilder = new System.Data.Common.DbConnectionStringBuilder();
         vBuilder.ConnectionString = vSource.ConnectionString;
         // Only the database name changes; server, credentials and other parameters are copied as
         // parsed. For example, "Data Source=S;Initial Catalog=A" cloned with "B" keeps S and gets
         // catalog B.
         vBuilder["Initial Catalog"] = valDatabaseName;
         // Removing first lets the clone replace an existing entry under the same key. valNewKey
         // is used as given, without the "Datos" default.
         vConfig.ConnectionStrings.ConnectionStrings.Remove(valNewKey);
         vConfig.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(valNewKey, vBuilder.ConnectionString, vSource.ProviderName));
         vConfig.Save(ConfigurationSaveMode.Modified);
         // Refreshing makes later ConfigurationManager reads of connectionStrings see the saved
         // change.
         ConfigurationManager.RefreshSection("connectionStrings");
      }

      public void RemoveConnectionString(string valKey)
      {
         Configuration vConfig = CurrentConfiguration();
         // The key is used as given, so an empty key is not mapped to "Datos" here. A missing key
         // causes no save at all.
         if (vConfig.ConnectionStrings.ConnectionStrings[valKey] != null)
         {
            vConfig.ConnectionStrings.ConnectionStrings.Remove(valKey);
            vConfig.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("connectionStrings");
         }
      }

      // Escribe la clave PAIS con el país de los ensamblados instalados.
      public void RefreshKeyCountry()
      {
         Configuration vConfig = CurrentConfiguration();
         // Either branch leaves one PAIS entry whose value is the detected country code.
         if (vConfig.AppSettings.Settings["PAIS"] == null)
         {
            vConfig.AppSettings.Settings.Add("PAIS", AttributePaisValue());
         }
         else
         {
            vConfig.AppSettings.Settings["PAIS"].Value = AttributePaisValue();
         }
         vConfig.Save(ConfigurationSaveMode.Modified);
         ConfigurationManager.RefreshSection("appSettings");
      }

      // Guarda la conexión valCnnKeyName con autenticación de SQL y las claves de valXmlParameters
      // (<root><CLAVE>valor</CLAVE>...</root>) en appSettings.
      public void CreateAppConfig(string valXmlParameters, string valCnnKeyName, string valServerName, string valDbName, string valUserLogin, string valUserPassword, bool valEncryptCS)
      {
         System.Data.SqlClient.SqlConnectionStringBuilder vBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder();
         vBuilder.DataSource = valServerName;
         vBuilder.InitialCatalog = valDbName;
         vBuilder.UserID = valUserLogin;
         vBuilder.Password = valUserPassword;
         // Building the string through SqlConnectionStringBuilder quotes values such as a password
         // containing ';' so that they parse back intact.
         SaveAppConfig(valXmlParameters, valCnnKeyName, vBuilder.ConnectionString, valEncryptCS);
      }

      // Igual, con autenticación de Windows.
      public void CreateAppConfig(string valXmlParameters, string valCnnKeyName, string valServerName, string valDbName, bool valEncryptCS)
      {
         System.Data.SqlClient.SqlConnectionStringBuilder vBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder();
         vBuilder.DataSource = valServerName;
         vBuilder.InitialCatalog = valDbName;
         vBuilder.IntegratedSecurity = true;
         SaveAppConfig(valXmlParameters, valCnnKeyName, vBuilder.ConnectionString, valEncryptCS);
      }

      /// <summary>
      /// Each child element of the XML root becomes an appSettings key named after the element,
      /// with its inner text as the value. For example,
      /// &lt;root&gt;&lt;PAIS&gt;VE&lt;/PAIS&gt;&lt;/root&gt; stores PAIS=VE. LoadXml throws on
      /// malformed XML before anything is changed.
      /// </summary>
      private void SaveAppConfig(string valXmlParameters, string valCnnKeyName, string valConnectionString, bool valEncryptCS)
      {
         Configuration vConfig = CurrentConfiguration();
         XmlDocument vParameters = new XmlDocument();
         vParameters.LoadXml(valXmlParameters);
         foreach (XmlNode vNode in vParameters.DocumentElement.ChildNodes)
         {
            // Remove followed by Add keeps one entry per key. If an element name repeats in the
            // XML, the last one wins.
            vConfig.AppSettings.Settings.Remove(vNode.Name);
            vConfig.AppSettings.Settings.Add(vNode.Name, vNode.InnerText);
         }
         string vKey = KeyOrDefault(valCnnKeyName);
         vConfig.ConnectionStrings.ConnectionStrings.Remove(vKey);
         // The provider name is always System.Data.SqlClient, matching both CreateAppConfig
         // overloads.
         vConfig.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(vKey, valConnectionString, "System.Data.SqlClient"));
         // Cifrada, la sección se lee igual (ReadCnn): .NET la descifra al leerla.
         if (valEncryptCS && !vConfig.ConnectionStrings.SectionInformation.IsProtected)
         {
            vConfig.ConnectionStrings.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
         }
         vConfig.Save(ConfigurationSaveMode.Modified);
         // Both sections may have changed, so both are refreshed for later ConfigurationManager
         // reads.
         ConfigurationManager.RefreshSection("appSettings");
         ConfigurationManager.RefreshSection("connectionStrings");
      }

      private static string KeyOrDefault(string valKey)
      {
         // For example, null or "" gives "Datos", and "Otra" stays "Otra".
         return string.IsNullOrEmpty(valKey) ? "Datos" : valKey;
      }
      #endregion //Conexiones

      #region Miembros Estáticos

      public static void CreateAppConfigIfNecessary()
      {
         // Passing true yields the AppDomain's configuration file path, which is the executable's
         // config and not the external file.
         string appFullConfigName = GetAppFullConfigNameOrExeName(true);

         // An existing file is never overwritten. An unknown path does nothing.
         if (!string.IsNullOrEmpty(appFullConfigName) 
             && !LibIO.FileExists(appFullConfigName))
         {
            CreateConfig(appFullConfigName);
            // Refreshes only if the save really produced the file.
            if (LibIO.FileExists(appFullConfigName))
            {
               ConfigurationManager.RefreshSection("appSettings");
            }
         }
      }

      #endregion

      #region Metodos Privados
      /// <summary>
      /// Assembly file names probed in AppPath in the order EC, PE, CO.
      /// </summary>
      static string TelneVanEc = "TelneVan.C1034E.dll";
      static string TelneVanPe = "TelneVan.C1034P.dll";
      static string TelneVanCo = "TelneVan.C1034C.dll";
      /// <summary>
      /// The first file found decides the code, and none found gives "VE". For example, if both the
      /// PE and CO files exist, the result is "PE".
      /// </summary>
      private static string AttributePaisValue()
      {
         string retVal;
         if (LibIO.FileExists(System.IO.Path.Combine(LibApp.AppPath(), TelneVanEc)))
         {
            retVal = "EC";
         }
         else if (LibIO.FileExists(System.IO.Path.Combine(LibApp.AppPath(), TelneVanPe)))
         {
            retVal = "PE";
         }
         else if (LibIO.FileExists(System.IO.Path.Combine(LibApp.AppPath(), TelneVanCo)))
         {
            retVal = "CO";
         }
         else
         {
            retVal = "VE";
         }
         return retVal;
      }

      /// <summary>
      /// With true it returns the AppDomain configuration file path. With false it builds
      /// "&lt;entry assembly name&gt;.exe" in AppPath, or "" when the name is empty. In the code
      /// shown, only true is passed.
      /// </summary>
      private static string GetAppFullConfigNameOrExeName(bool valReturnAppFullConfigName)
      {
         string retValue;
         String valFullConfigName = "";
         if (valReturnAppFullConfigName) //config.
         {
            valFullConfigName = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
         }
         else  //exec.
         {
            retValue = GetAssemblyNameSource();
            if (retValue != "")
            {
               valFullConfigName = System.IO.Path.Combine(LibApp.AppPath(), retValue + ".exe");
            }
         }

         return valFullConfigName;
      }

      private static string GetAssemblyNameSource()
      {
         string retVal = "";

         // FullName starts with the simple name followed by a comma and the version and culture
         // details, so the first comma-split part is the simple name.
         string fullName = Assembly.GetEntryAssembly().FullName;
         string[] fnParts = fullName.Split(',');
         if (fnParts.Length > 0)
         {
            retVal = fnParts[0];
         }
         return retVal;
      }

      /// <summary>
      /// Builds the pseudo-attributes of the XML declaration (version, encoding, standalone).
      /// Convert.ToChar(34) is the double quote that wraps each value.
      /// </summary>
      private static string ProcessingInstruction()
      {
         System.Text.StringBuilder processingInstrBuilder = new System.Text.StringBuilder();
         processingInstrBuilder.Append("version=");
         processingInstrBuilder.Append(Convert.ToChar(34));
         processingInstrBuilder.Append("1.0");
         processingInstrBuilder.Append(Convert.ToChar(34));

         processingInstrBuilder.Append(" encoding=");
         processingInstrBuilder.Append(Convert.ToChar(34));
         processingInstrBuilder.Append("UTF-8");
         processingInstrBuilder.Append(Convert.ToChar(34));
         processingInstrBuilder.Append(" standalone =");
         processingInstrBuilder.Append(Convert.ToChar(34));
         processingInstrBuilder.Append("yes");
         processingInstrBuilder.Append(Convert.ToChar(34));
         return processingInstrBuilder.ToString();
      }

      /// <summary>
      /// Writes &lt;configuration&gt;&lt;appSettings&gt;&lt;add key="PAIS"
      /// value="..."/&gt;&lt;/appSettings&gt;&lt;/configuration&gt; to valDocumentName.
      /// </summary>
      private static void CreateConfig(String valDocumentName)
      {
         XmlProcessingInstruction processingInstruction;
         XmlDocument doc = new XmlDocument();

         XmlElement configurationElement = doc.CreateElement("configuration");
         XmlElement appSettingsElement = doc.CreateElement("appSettings");
         XmlElement addElement = doc.CreateElement("add");
         XmlAttribute addKeyAttribute = doc.CreateAttribute("key");
         
         processingInstruction = doc.CreateProcessingInstruction("xml", ProcessingInstruction());
         

         addKeyAttribute.Value = "PAIS";


         XmlAttribute addValueAttribute = doc.CreateAttribute("value");
         addValueAttribute.Value = AttributePaisValue();

         addElement.Attributes.Append(addKeyAttribute);
         addElement.Attributes.Append(addValueAttribute);

         appSettingsElement.AppendChild(addElement);
         configurationElement.AppendChild(appSettingsElement);

         doc.AppendChild(configurationElement);
         // The declaration is inserted before the root element, which is then the only child,
         // because an XML declaration must come first.
         doc.InsertBefore(processingInstruction, doc.ChildNodes.Item(0));
         doc.Save(valDocumentName);
      }

      #endregion //Métodos Privados
   }
}
