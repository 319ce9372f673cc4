/*
 * Reads parts of an XML report definition file: header data stored in comments, single named
 * elements such as title, type, SQL, rpx file name, margins and orientation, and whole sections
 * flattened into string collections. Each file reader opens the file by name with a fresh
 * XmlTextReader, scans forward, closes it and returns. A missing file gives "NO ENCONTRADO", an
 * empty string or null, depending on the method. Sections come back as "name<TAB>value" strings,
 * and FindEnumInCollectionAndBuildItForInput later looks up one of those entries and expands its
 * ';'-separated list into text and DB-value pairs. SqlParameters and ArrayOfConstants pull
 * @parameters and {x.y} tokens out of text with regular expressions.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.CustomReport
{
    public class LibUserReport
    {
        //===================================================================
        public LibUserReport()
            : base()
        {
        }
        //===================================================================
        public static char NameDelimiter
        {
            get
            {
                // The tab joins an element name to its text in the strings ReadReportSubNode
                // builds, and FindEnumValues splits on it again.
                return '\t';
            }
        }
        //===================================================================
        public static char ValuesDelimiter
        {
            get
            {
                // Separates the items of an enumerative's value list, such as
                // (Alta;Baja;Pendiente).
                return ';';
            }
        }
        //===================================================================
        public static string ReadReportAuthor(string valFileName)
        {
            // The author, owner and creation date are read from XML comments that start with the
            // given label.
            return ReadComment(valFileName, "Autor");
        }
        //===================================================================
        public static string ReadReportOwner(string valFileName)
        {
            return ReadComment(valFileName, "Propietario");
        }
        //===================================================================
        public static string ReadReportCreationDate(string valFileName)
        {
            return ReadComment(valFileName, "Creado el");
        }
        //===================================================================
        public static string ReadReportTitle(string valFileName)
        {
            // The title, type and SQL are element texts; when the file or element is missing, the
            // sentinel "NO ENCONTRADO" is returned, not an empty string.
            return ReadNodeElement(valFileName, "titulo");
        }
        //===================================================================
        public static string ReadReportType(string valFileName)
        {
            return ReadNodeElement(valFileName, "tipo");
        }
        //===================================================================
        public static string ReadReportSql(string valFileName)
        {
            return ReadNodeElement(valFileName, "sql");
        }
        //===================================================================
        private static String ReadNodeElement(string valFileName, string valElementName)
        {
            XmlTextReader myXmlReader;
            // Callers can compare against the "NO ENCONTRADO" sentinel to tell a missing element
            // from one whose text is empty.
            string strElement, strReturnValue = "NO ENCONTRADO";

            if (LibIO.FileExists(valFileName))
            {
                bool seguir = true;
                myXmlReader = new XmlTextReader(valFileName);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                myXmlReader.XmlResolver = null;
                while (myXmlReader.Read() && seguir != false)
                {
                    switch (myXmlReader.NodeType)
                    {
                        case XmlNodeType.Element: // El Nodo es un Elemento
                            // ReadString leaves the reader on the node after the text, usually the
                            // element's end tag, whose Name is the element name, so the name check
                            // below works on that node.
                            strElement = myXmlReader.ReadString();
                            // ReadString stops on a child's start tag: read that child here, or the next Read skips it.
                            while (myXmlReader.NodeType == XmlNodeType.Element && !myXmlReader.IsEmptyElement)
                                strElement = myXmlReader.ReadString();
                            // Text that is exactly a line break followed by four spaces is treated
                            // as indentation, not as a value, and is not matched.
                            if (strElement != "\r\n    ")
                                if (LibString.S1IsEqualToS2(myXmlReader.Name, valElementName))
                                {
                                    // The first element whose name matches wins, and the loop
                                    // stops.
                                    strReturnValue = strElement;
                                    seguir = false;
                                }
                            break;
                        default:
                            break;
                    }
                }
                myXmlReader.Close();
            }
            return strReturnValue;
        }
        //===================================================================
        private static string ReadComment(string valFileName, string valCommentName)
        {
            XmlTextReader myXmlReader;
            // An empty string is the result when the file or a matching comment is missing.
            string strComment, strReturnValue = "";

            if (LibIO.FileExists(valFileName))
            {
                bool seguir = true;
                myXmlReader = new XmlTextReader(valFileName);
                myXmlReader.XmlResolver = null;
                while (myXmlReader.Read() && seguir != false)
                {
                    switch (myXmlReader.NodeType)
                    {
                        case XmlNodeType.Comment: // El Nodo es un comentario
                            strComment = myXmlReader.Value;
                            // A comment qualifies when LibString.IsATextTheStartOfTheOtherOne
                            // accepts the label against the comment text, and the first such
                            // comment ends the scan.
                            if (LibString.IsATextTheStartOfTheOtherOne(valCommentName, strComment))
                            {
                                // The label and the one character after it are skipped, and the
                                // rest is trimmed, so "Propietario: Ventas" yields "Ventas".
                                strReturnValue = LibString.Mid(strComment, LibString.Len(valCommentName) + 1);
                                strReturnValue = LibString.Trim(strReturnValue);
                                seguir = false;
                            }
                            break;
                        default:
                            break;
                    }
                }
                myXmlReader.Close();
            }
            return strReturnValue;
        }
        //===================================================================
        public static StringCollection ReadEnumeratives(string valFileName)
        {
            XmlTextReader myXmlReader;
            // The result stays null when the file is missing or has no Enumerativos section.
            StringCollection enumCollReportEnumeratives = null;

            if (LibIO.FileExists(valFileName))
            {
                myXmlReader = new XmlTextReader(valFileName);
                myXmlReader.XmlResolver = null;
                // ReadReportSubNode consumes this reader, which is why every reader method creates
                // and closes its own.
                enumCollReportEnumeratives = ReadReportSubNode(myXmlReader, "Enumerativos");
                myXmlReader.Close();
            }
            return enumCollReportEnumeratives;
        }
        //===================================================================
        public static StringCollection ReadVariables(string valFileName)
        {
            XmlTextReader myXmlReader;
            StringCollection enumCollVaribles = null;

            if (LibIO.FileExists(valFileName))
            {
                myXmlReader = new XmlTextReader(valFileName);
                myXmlReader.XmlResolver = null;
                enumCollVaribles = ReadReportSubNode(myXmlReader, "Variables");
                myXmlReader.Close();
            }
            return enumCollVaribles;
        }
        //===================================================================
        public static StringCollection ReadConstants(string valFileName)
        {
            XmlTextReader myXmlReader;
            StringCollection enumCollConstants = null;

            if (LibIO.FileExists(valFileName))
            {
                myXmlReader = new XmlTextReader(valFileName);
                myXmlReader.XmlResolver = null;
                enumCollConstants = ReadReportSubNode(myXmlReader, "Constantes");
                myXmlReader.Close();
            }
            return enumCollConstants;
        }
        //===================================================================
        private static StringCollection ReadReportSubNode(XmlTextReader refXmlReader, string valSubNodeName)
        {
            // The result stays null until the section's start tag is seen, so a file without the
            // section returns null, not an empty collection.
            StringCollection enumCollTemp = null;
            string strValue, strElement;
            bool bolInSubNode = false, bolContinue = true;

            strValue = "";
            strElement = "";
            while (refXmlReader.Read() && bolContinue != false)
            {
                // IsStartElement also moves the reader to the next content node. That only happens
                // while the section is still being searched for, because once inside, the first
                // test is false and the call is skipped.
                if (bolInSubNode == false && refXmlReader.IsStartElement(valSubNodeName))
                {
                    bolInSubNode = true;
                    enumCollTemp = new StringCollection();
                }
                if (bolInSubNode)
                {
                    // The latest element name and the latest text are held until both are known;
                    // indentation arrives as Whitespace nodes, not Text, so it does not count as a
                    // value.
                    if (refXmlReader.NodeType == XmlNodeType.Element)
                        strElement = refXmlReader.Name;
                    else
                        if (refXmlReader.NodeType == XmlNodeType.Text)
                            strValue = refXmlReader.Value;
                        else
                            if (refXmlReader.NodeType == XmlNodeType.EndElement)
                                if (LibString.S1IsEqualToS2(valSubNodeName, refXmlReader.Name))
                                {
                                    bolInSubNode = false;
                                    bolContinue = false;
                                }
                    // A pair is added once a name and a text have both been seen, so
                    // <Fecha>x</Fecha> gives "Fecha<TAB>x". An element with no text has its name
                    // overwritten by the next element and is dropped.
                    if (LibString.Len(strElement) > 0 && LibString.Len(strValue) > 0)
                    {
                        enumCollTemp.Add(strElement + NameDelimiter + strValue);
                        strElement = "";
                        strValue = "";
                    }
                }
            }
            return enumCollTemp;
        }
        //===================================================================
        public static StringCollection SqlParameters(string valSQL)
        {
            // Null is returned when the SQL has no parameter, or when the regex calls throw (for
            // example on null input), because the catch swallows the error.
            StringCollection enumCollSQLParameters = null;
            try
            {
                // Names end at the first character that is not a letter or digit: "@Fecha_Ini"
                // gives "Fecha". A bare "@" gives an empty entry, and repeated parameters are kept
                // once for each occurrence.
                string strRegExpPlatilla = "@[0-9a-zA-Z]*";
                string strParameter;
                Regex objRegEx = new Regex(strRegExpPlatilla);
                if (objRegEx.IsMatch(valSQL))
                {
                    Match objMatch;
                    MatchCollection objMatchCollection = objRegEx.Matches(valSQL);
                    if (objMatchCollection.Count > 0)
                    {
                        enumCollSQLParameters = new StringCollection();
                        for (int i = 0; i < objMatchCollection.Count; i++)
                        {
                            objMatch = objMatchCollection[i];
                            strParameter = objMatch.ToString();
                            strParameter = LibString.Replace(strParameter, "@", "");
                            enumCollSQLParameters.Add(strParameter);
                        }
                    }
                }
            }
            catch
            {
            }
            return enumCollSQLParameters;
        }
        //===================================================================
        public static LibCollRelatedStrings FindEnumInCollectionAndBuildItForInput(string valEnumName, StringCollection valReportEnumeratives)
        {
            string strFullEnumValues;
            int intItmNumber, intInitial, i;
            string[] strItms;
            int intTemp;
            LibCollRelatedStrings enumCollEnumeratives = new LibCollRelatedStrings();
            // An unknown name returns the not-found text from FindEnumValues, which ends up as a
            // single item.
            strFullEnumValues = FindEnumValues(valEnumName, valReportEnumeratives);
            // Surrounding parentheses are stripped before splitting, so "(Alta=1;Baja;Pendiente)"
            // becomes three items.
            strFullEnumValues = LibString.CleanFromCharsInBothSides(strFullEnumValues, "()");

            strItms = strFullEnumValues.Split(ValuesDelimiter);
            // The first item is split at the '=' that InStr finds. The number after it sets the
            // value of the first item, and later items count up from there, so Alta, Baja and
            // Pendiente get 1, 2 and 3. Without '=', numbering starts at 0.
            intTemp = LibString.InStr(strItms[0], "=");
            if (intTemp > 0)
            {
                intItmNumber = LibConvert.ToInt(LibString.Trim(LibString.Mid(strItms[0], intTemp + 1)));
                if (intItmNumber < 0)
                {
                    // A negative start turns the first item into the SearchAllComboBox entry and
                    // numbering restarts at -1, so the next item gets 0.
                    strItms[0] = LibEnum.SearchAllComboBox;
                    intItmNumber = -1;
                }
                else
                    strItms[0] = LibString.Mid(strItms[0], 0, intTemp);
            }
            else
                intItmNumber = 0;
            for (i = 0; i < strItms.Length; i++)
            {
                // SearchAllComboBox items get an empty value but still use up a number. The
                // comparison uses the untrimmed text, while the stored text is trimmed.
                if (LibString.S1IsEqualToS2(strItms[i], LibEnum.SearchAllComboBox))
                    enumCollEnumeratives.Add(LibString.Trim(strItms[i]), "");
                else
                    enumCollEnumeratives.Add(LibString.Trim(strItms[i]), LibConvert.EnumToDbValue(intItmNumber));
                intItmNumber++;
            }
            return enumCollEnumeratives;
        }
        //===================================================================
        private static string FindEnumValues(string valEnumName, StringCollection valReportEnumeratives)
        {
            string enmResult = "NO ENCONTRADO";
            string[] strStringSplited;
            if (valReportEnumeratives != null)
            {
                for (int i = 0; i < valReportEnumeratives.Count; i++)
                {
                    // Each entry is split at the tab into its name and its raw value list, and the
                    // first entry whose name matches wins.
                    strStringSplited = valReportEnumeratives[i].Split(NameDelimiter);
                    if (LibString.S1IsEqualToS2(valEnumName, strStringSplited[0]))
                    {
                        enmResult = strStringSplited[1];
                        break;
                    }
                }
            }
            return enmResult;
        }
        //===================================================================
        // Returns the rpx filename used to print the Report
        public static string ReadReportRpxFileName(string valFileName)
        {
            return ReadNodeElement(valFileName, "ArchivoRpx");
        }
        //===================================================================
        // True if report uses general margins defined in configuration
        public static bool ReportUseGeneralMargins(string valFileName)
        {
            bool valReturnValue = false;
            // "NO ENCONTRADO" is returned when the element is missing, so the check yields false.
            string strMarginsType = ReadNodeElement(valFileName, "TipoDeMargenes");
            if (LibString.S1IsEqualToS2(strMarginsType, "GENERALES"))
                valReturnValue = true;
            return valReturnValue;
        }
        //===================================================================
        // Returns the string used to AddNamedItem when reports uses margins 
        // defined in configuration
        public static string ReadReportAddNamedItem(string valFileName)
        {
            return ReadNodeElement(valFileName, "AddNamedItems");
        }
        //===================================================================
        public static StringCollection ReadRpxFields(string valFileName)
        {
            XmlTextReader myXmlReader;
            // The result is null when the file is missing or lacks the ConfigurarLayoutFields
            // section.
            StringCollection enumCollRpxFields = null;

            if (LibIO.FileExists(valFileName))
            {
                myXmlReader = new XmlTextReader(valFileName);
                myXmlReader.XmlResolver = null;
                enumCollRpxFields = ReadReportSubNode(myXmlReader, "ConfigurarLayoutFields");
                myXmlReader.Close();
            }
            return enumCollRpxFields;
        }
        //===================================================================
        public static StringCollection ReadRpxLabels(string valFileName)
        {
            XmlTextReader myXmlReader;
            // The result is null when the file is missing or lacks the ConfigurarLayoutLabels
            // section.
            StringCollection enumCollRpxLabels = null;

            if (LibIO.FileExists(valFileName))
            {
                myXmlReader = new XmlTextReader(valFileName);
                myXmlReader.XmlResolver = null;
                enumCollRpxLabels = ReadReportSubNode(myXmlReader, "ConfigurarLayoutLabels");
                myXmlReader.Close();
            }
            return enumCollRpxLabels;
        }
        //===================================================================
        public static string CustomReportsPath()
        {
            // When running from the IDE, a fixed development folder is used. Otherwise "Original"
            // in the configured report folder is replaced by "URP", and a trailing separator is
            // added when needed.
            if (LibApp.IsRunningFromIde())
            {
                return "d:\\cvsAdministrativo\\vba\\Administrativo\\Reportes\\URP\\";
            }
            else
            {
                return LibIO.AddSlashCharToEndOfPathIfRequired(LibString.Replace(LibWorkPaths.OriginalReportDir, "Original", "URP"));
            }
        }
        //===================================================================
        public static string PathOfRpxFileForUrp(string valProgramInitials, string valRpxFileName, string valReportNameForMsg, bool valShowMsgIfNotFound)
        {
            // An empty result means no usable file, either because no name was given or because
            // <CustomReportsPath>Reportes\<name>.rpx does not exist. Warnings are shown only when
            // valShowMsgIfNotFound is true.
            string mRet = "";
            string mMsg;
            if (valRpxFileName == "")
            {
                if (valShowMsgIfNotFound == true)
                {
                    mMsg = "No se ha seleccionado un archivo para la impresión del reporte";
                    if (valReportNameForMsg != "")
                    {
                        // When given, the report name is appended on a new line so the warning
                        // says which report has no file.
                        mMsg = mMsg + ":\n" + valReportNameForMsg;
                    }
                    LibMsg.Warning(mMsg);
                }
            }
            else
            {
                string mPath = CustomReportsPath() + "Reportes\\";
                if (LibIO.FileExists(mPath + valRpxFileName + ".rpx"))
                {
                    mRet = mPath + valRpxFileName + ".rpx";
                }
                else
                {
                    if (valShowMsgIfNotFound == true)
                    {
                        LibMsg.Warning("El archivo " + valRpxFileName + ".rpx para la impresión del reporte no existe en el directorio " + mPath);
                    }
                }
            }
            return mRet;
        }
        //===================================================================
        public static StringCollection ArrayOfConstants(string valText)
        {
            // Null is returned when there are no tokens or when the regex calls throw.
            StringCollection mcol;
            mcol = null;
            try
            {
                Regex expresion;
                Match coincidencias;
                MatchCollection mcolCoincidencias;

                string mText;
                // Matches include the braces, so "Total {Empresa.Nombre}" yields
                // "{Empresa.Nombre}". Both parts may be empty, so "{.}" also matches.
                string mStringRegex = @"[{]\w*[.]\w*[}]";

                expresion = new Regex(mStringRegex);
                if (expresion.IsMatch(valText))
                {
                    mcolCoincidencias = expresion.Matches(valText);
                    if (mcolCoincidencias.Count > 0)
                    {
                        mcol = new StringCollection();
                        string mcoincidencia;
                        for (int i = 0; i < mcolCoincidencias.Count; i++)
                        {
                            coincidencias = mcolCoincidencias[i];
                            mcoincidencia = coincidencias.ToString();
                            mcol.Add(mcoincidencia);
                        }
                    }
                }
            }
            catch
            {
            }
            return mcol;
        }
        //===================================================================
        // True if report uses landscape orientation
        public static bool ReportUseLandscapeOrientation(string valFileName)
        {
            bool valReturnValue = false;
            // True only when the Orientacion element equals "LANDSCAPE" by S1IsEqualToS2; a
            // missing element gives false.
            string strMarginsType = ReadNodeElement(valFileName, "Orientacion");
            if (LibString.S1IsEqualToS2(strMarginsType, "LANDSCAPE"))
                valReturnValue = true;
            return valReturnValue;
        }
        //===================================================================
    }
}
