/*
 * Reads and writes key=value entries of a sectioned ini-style file whose full path is fixed in the
 * constructor from a folder and the program initials. Nothing is cached: every ReadIdentifier call
 * reads all lines again through ReadLines, and every WriteIdentifier call reads the file, changes
 * one line and rewrites the whole file. The typed getters and Save methods are thin wrappers that
 * pick a section and a key, so a Save method with six keys rewrites the file six times. A missing
 * file reads as empty, so every key comes back as "", and the first write creates it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TelneVan.Base;
using TelneVan.DB;
using TelneVan.Encrypt;

namespace TelneVan.DefGen
{
    //-------------------------------------------------------------------------------------
    // Archivo de inicio del programa (LibProduct.IniFileName) con las secciones
    // [BASEDEDATOS] (servidor, base de datos, unidad lógica y formato de fecha del servidor),
    // [CONEXION] (datos de acceso al servidor) y [PARAMETRO] (parámetros de sesión especial).
    public class LibIniFile
    {
        private const string SectionDataBase = "BASEDEDATOS";
        private const string SectionConnection = "CONEXION";
        private const string KeyAskForSave = "PREGUNTARGUARDAR";
        private readonly string mPathAndFileName;
        //-------------------------------------------------------------------------------------
        public LibIniFile(string valInitialsOfProgram, string valPath)
        {
            // The separator is added only when the folder lacks one, so "C:\Prog" and "C:\Prog\"
            // give the same path.
            mPathAndFileName = LibIO.AddSlashCharToEndOfPathIfRequired(valPath) + LibProduct.IniFileName(valInitialsOfProgram);
        }
        //-------------------------------------------------------------------------------------
        public bool FileExists(bool valShowMessageIfNotExists)
        {
            bool result = LibIO.FileExists(mPathAndFileName);
            // The warning is shown only when asked for; the returned result is the same either
            // way.
            if (!result && valShowMessageIfNotExists)
            {
                LibMsg.Warning("No se encontró el archivo de inicio " + mPathAndFileName + ".");
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        public void ReadIniFile(ref bool refIsSqlDatabase, ref string refDataBaseName, ref string refServerName, ref string refLogicUnitName, ref string refDateFormatInServer)
        {
            string serverType = ReadIdentifier(SectionDataBase, "TIPO");
            // True only when TIPO matches the text of one of the two server types; any other value
            // gives false.
            refIsSqlDatabase = LibString.S1IsEqualToS2(serverType, LibEServerType.ToString(eSqlServerType.SqlServerTyp))
                || LibString.S1IsEqualToS2(serverType, LibEServerType.ToString(eSqlServerType.MsdeTyp));
            // Each of these reads opens and scans the file again.
            refDataBaseName = ReadIdentifier(SectionDataBase, "BASEDEDATOS");
            refServerName = ReadIdentifier(SectionDataBase, "SERVIDOR");
            refLogicUnitName = ReadIdentifier(SectionDataBase, "UNIDADLOGICA");
            refDateFormatInServer = ReadIdentifier(SectionDataBase, "FORMATOFECHA");
        }
        //-------------------------------------------------------------------------------------
        public bool GetIsConnectSqlInfoInIni()
        {
            // A key that is present but empty counts as absent, since only the length of its value
            // is tested.
            return LibString.Len(ReadIdentifier(SectionConnection, "MODOSEGURIDAD")) > 0;
        }
        //-------------------------------------------------------------------------------------
        public string GetParameterSecurityMode()
        {
            return ReadIdentifier(SectionConnection, "MODOSEGURIDAD");
        }
        //-------------------------------------------------------------------------------------
        public bool GetParameterUseDsn()
        {
            return LibConvert.SNToBool(ReadIdentifier(SectionConnection, "USARDSN"));
        }
        //-------------------------------------------------------------------------------------
        public string GetParameterDsn()
        {
            return ReadIdentifier(SectionConnection, "DSN");
        }
        //-------------------------------------------------------------------------------------
        public string GetParameterUserLogin()
        {
            // The stored value is decrypted on read, while the save methods expect it already
            // encrypted; an absent key passes "" to DecryptOnlyNumeric.
            return new LibEncrypt().DecryptOnlyNumeric(ReadIdentifier(SectionConnection, "USUARIO"), "3");
        }
        //-------------------------------------------------------------------------------------
        public string GetParameterUserPwd()
        {
            return new LibEncrypt().DecryptOnlyNumeric(ReadIdentifier(SectionConnection, "CLAVE"), "3");
        }
        //-------------------------------------------------------------------------------------
        public string IdAskForSave()
        {
            // Returns the key name itself, not the value stored under it.
            return KeyAskForSave;
        }
        //-------------------------------------------------------------------------------------
        public void SaveBaseParametersToConnectWithDbServer(string valServerType, string valServerName, string valDataBaseName, string valDateFormatInServer, string valLogicUnitName)
        {
            // When the section or keys are new, each one is placed after the last non-blank line
            // of its section, so the keys end up in call order.
            WriteIdentifier(SectionDataBase, "TIPO", valServerType);
            WriteIdentifier(SectionDataBase, "SERVIDOR", valServerName);
            WriteIdentifier(SectionDataBase, "BASEDEDATOS", valDataBaseName);
            WriteIdentifier(SectionDataBase, "FORMATOFECHA", valDateFormatInServer);
            WriteIdentifier(SectionDataBase, "UNIDADLOGICA", valLogicUnitName);
        }
        //-------------------------------------------------------------------------------------
        // Usuario y clave llegan ya cifrados (LibEncrypt.EncryptOnlyNumeric).
        public void SaveParametersToConnectSqlClient(string valAskForSave, string valEncryptedUser, string valEncryptedPwd, string valAuthenticationMode, string valUseDsnSN, string valDsn)
        {
            // The six keys are written one at a time, so an exception part way leaves the earlier
            // keys already saved.
            WriteIdentifier(SectionConnection, KeyAskForSave, valAskForSave);
            WriteIdentifier(SectionConnection, "USUARIO", valEncryptedUser);
            WriteIdentifier(SectionConnection, "CLAVE", valEncryptedPwd);
            WriteIdentifier(SectionConnection, "MODOSEGURIDAD", valAuthenticationMode);
            WriteIdentifier(SectionConnection, "USARDSN", valUseDsnSN);
            WriteIdentifier(SectionConnection, "DSN", valDsn);
        }
        //-------------------------------------------------------------------------------------
        // Usuario y clave llegan ya cifrados (LibEncrypt.EncryptOnlyNumeric).
        public void SaveCredentialsToConnectSqlClient(string valEncryptedUser, string valEncryptedPwd)
        {
            WriteIdentifier(SectionConnection, "USUARIO", valEncryptedUser);
            WriteIdentifier(SectionConnection, "CLAVE", valEncryptedPwd);
        }
        //-------------------------------------------------------------------------------------
        public void SaveParameterAskForSaveInfoWithNever()
        {
            WriteIdentifier(SectionConnection, KeyAskForSave, "Nunca");
        }
        //-------------------------------------------------------------------------------------
        // Valor de la clave en cualquier sección.
        public string ReadIdentifier(string valKey)
        {
            // A null section matches every section, including keys above the first header, and the
            // first match in file order wins.
            return ReadIdentifier(null, valKey);
        }
        //-------------------------------------------------------------------------------------
        public string ReadIdentifier(string valSection, string valKey)
        {
            // Lines before the first header belong to the section "", which a named section does
            // not match.
            string section = "";
            foreach (string line in ReadLines())
            {
                string text = line.Trim();
                int equalPos = text.IndexOf('=');
                // The header test comes first, so a bracketed line is never taken as a key even if
                // it holds '='.
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    section = text.Substring(1, text.Length - 2);
                }
                else if (equalPos > 0 && (valSection == null || LibString.S1IsEqualToS2(section, valSection))
                    && LibString.S1IsEqualToS2(text.Substring(0, equalPos).Trim(), valKey))
                {
                    // Only the first '=' splits the line, so values may contain '=': "DSN = a=b"
                    // gives key "DSN" and value "a=b", both sides trimmed.
                    return text.Substring(equalPos + 1).Trim();
                }
            }
            // A missing key, a missing file and an empty value all give "" and cannot be told
            // apart.
            return "";
        }
        //-------------------------------------------------------------------------------------
        private List<string> ReadLines()
        {
            // Reading and writing both use Encoding.Default, so a round trip keeps the file's
            // characters; a missing file yields no lines instead of an exception.
            return LibIO.FileExists(mPathAndFileName) ? new List<string>(File.ReadAllLines(mPathAndFileName, Encoding.Default)) : new List<string>();
        }
        //-------------------------------------------------------------------------------------
        private void WriteIdentifier(string valSection, string valKey, string valValue)
        {
            List<string> lines = ReadLines();
            string section = "";
            // -1 marks that no line of the target section has been seen yet.
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                int equalPos = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    section = text.Substring(1, text.Length - 2);
                }
                else if (LibString.S1IsEqualToS2(section, valSection) && equalPos > 0
                    && LibString.S1IsEqualToS2(text.Substring(0, equalPos).Trim(), valKey))
                {
                    // Only the first matching key is replaced, and the line is rewritten as
                    // key=value without its original spacing.
                    lines[i] = valKey + "=" + valValue;
                    File.WriteAllLines(mPathAndFileName, lines.ToArray(), Encoding.Default);
                    return;
                }
                // Tracks the line after the last non-blank line of the target section, header
                // included. Example: writing A.y into ["[A]","x=1","","[B]"] sets insertAt to 1,
                // then 2; the blank line and [B] leave it there, so y lands at index 2, before the
                // blank line.
                if (LibString.S1IsEqualToS2(section, valSection) && text.Length > 0)
                {
                    insertAt = i + 1;
                }
            }
            // Section not found: its header is appended at the end and the key goes right under
            // it, so an empty file becomes ["[S]","k=v"].
            if (insertAt < 0)
            {
                lines.Add("[" + valSection + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, valKey + "=" + valValue);
            // File.WriteAllLines creates the file if needed, but the folder must already exist;
            // I/O exceptions are not caught here.
            File.WriteAllLines(mPathAndFileName, lines.ToArray(), Encoding.Default);
        }
    }
}
