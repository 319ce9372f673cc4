/*
 * Prints a report by reading a template file line by line and replacing each "{...}" variable with
 * a value before writing the line out. ReadTextFileAndPrint opens the template and hands every
 * line to DoSearchSpecialVarAndPrintTilEndRepeatPrintLine. That method alternates
 * SearchSpecialVarAndTranslate and PrintLine on the same template line until EndOfRepeatPrintLine
 * is set. All of these share LineToWrite, which holds the text being built, its print flags and
 * the variable just extracted. Derived reports supply values by overriding
 * TranslateSpecialVarLibrary and TranslateSpecialVar.
 */
using System;
using System.IO;
using TelneVan.DefGen;
using TelneVan.Base;

namespace TelneVan.Reportes
{
    public class LibObRepReadFile : LibObRep
    {
        private string mBuffer;
        private byte mReportWidthInScreen;
        private string mDirPlanilla;
        private bool mDefiningConstants;
        private string mReaderFileName;
        private LibObLineCharacteristic mLineToWrite;

        //Abajo van las propiedades
        private string Buffer { get => mBuffer; set => mBuffer = value; }
        private byte ReportWidthInScreen { get => mReportWidthInScreen; set => mReportWidthInScreen = value; }
        /// <summary>
        /// Template folder, taken from LibWorkPaths.PrintingFormatDir; it is prefixed to the file
        /// name with no separator added.
        /// </summary>
        public string DirPlanilla { get => mDirPlanilla; set => mDirPlanilla = value; }
        private bool DefiningConstants { get => mDefiningConstants; set => mDefiningConstants = value; }
        public string ReaderFileName { get => mReaderFileName; set => mReaderFileName = value; }
        /// <summary>
        /// Parsed state of the current template line; it is null until the first line is read and
        /// is then reused for every line.
        /// </summary>
        public LibObLineCharacteristic LineToWrite { get => mLineToWrite; set => mLineToWrite = value; }
        public LibObRepReadFile(string initReportTitle, string initFileNameTxt, string initUserName, string initReaderFileName)
            : base(initReportTitle, initFileNameTxt, initUserName)
        {
            ReaderFileName = initReaderFileName;
            DirPlanilla = LibWorkPaths.PrintingFormatDir;
            DefiningConstants = false;
            LineToWrite = null;
        }
        protected string FileName()
        {
            // For ReaderFileName "X" this gives DirPlanilla + "X.ID", so DirPlanilla needs its own
            // trailing separator.
            string result = DirPlanilla + ReaderFileName + ".ID";
            return result;
        }
        /// <summary>
        /// These setters write into LineToWrite.SpecialVar and need LineToWrite to exist already.
        /// </summary>
        private void SetSpecialVarString(string valValue)
        {
            LineToWrite.SpecialVar.SetContentString(valValue);
        }
        private void SetSpecialVarNumeric(decimal valValue)
        {
            LineToWrite.SpecialVar.SetContentNumeric(valValue);
        }
        private void SetSpecialVarDate(DateTime valValue)
        {
            LineToWrite.SpecialVar.SetContentDate(valValue);
        }
        /// <summary>
        /// Método de Escribir el Informe
        /// </summary>
        public override void WriteReport()
        {
            ReadTextFileAndPrint();
        }
        /// <summary>
        /// Método para leer de un texto y escribirlo según los campos leídos.
        /// </summary>
        private void ReadTextFileAndPrint()
        {
            string LineOfText = "";
            if (File.Exists(FileName()))
            {
                // Encoding.Default reads the template in the system's default code page.
                StreamReader goFile = new StreamReader(FileName(), System.Text.Encoding.Default);
                try
                {
                    while ((LineOfText = goFile.ReadLine()) != null)
                    {
                        if (LineToWrite == null)
                        {
                            // Created on the first line only; ClrRecord is then called on it
                            // before every line.
                            LineToWrite = new LibObLineCharacteristic();
                        }
                        LineToWrite.ClrRecord();
                        DoSearchSpecialVarAndPrintTilEndRepeatPrintLine(ref LineOfText);
                    }
                }
                finally
                {
                    // The file is closed even when printing a line throws, and the exception still
                    // reaches the caller.
                    goFile.Close();
                }
            }
            else
            {
                // Without a template nothing is written, so no line is counted as printed.
                LibMsg.Alert("La plantilla de impresión " + FileName() + " no fue encontrada chequee su disco de instalación a ver si encuentra el archivo de nombre: " + ReaderFileName + ".ID", "Archivo no encontrado");
            }
        }
        /// <summary>
        /// Metodo que se encarga de chequear si existe una variable especial
        /// </summary>
        /// <param c_name="valLine"></param>
        public void SearchSpecialVarAndTranslate(string valLine)
        {
            LineToWrite.TextToWrite = valLine;
            // OJO!!, los 3 puntos seguidos están reservados para la identificación
            // de las variables de comentario
            if ((LibString.Left(LibString.Trim(valLine), 3) == "...") && (valLine != ""))
            {
                // A line whose trimmed text starts with "..." is never printed, but
                // CheckAnyPrintingControlVarInCommentary still reads it for printing control
                // variables.
                LineToWrite.PrintLine = false;
                LineToWrite.ExtractComment(valLine);
                LineToWrite.CheckAnyPrintingControlVarInCommentary(LineToWrite.TextToWrite);
            }
            else
            {
                // Each pass handles one variable, and the loop stops only when TextToWrite is
                // empty or holds no "{", so each replacement has to remove the brace it resolved.
                while ((LineToWrite.TextToWrite != "") && (LibString.InStr(LineToWrite.TextToWrite, "{") >= 0))
                {
                    string varControl = "";
                    // Para extraer la variable
                    LineToWrite.ExtractSpecialVar(LineToWrite.TextToWrite);
                    CorriendoProceso();
                    // Resolution order: first a printer control name, then a name starting with
                    // '@' taken as literal text, then library variables, then the report's own
                    // TranslateSpecialVar.
                    if (LineToWrite.SpecialVarIsAnyControlChar(LineToWrite.SpecialVar.FieldName, ref varControl))
                    {
                        SetSpecialVarString(varControl);
                    }
                    else
                        if (LibString.Len(LineToWrite.SpecialVar.FieldName) > 0 && LineToWrite.SpecialVar.FieldName[0] == '@')
                    {
                        //Es una literal
                        LineToWrite.SpecialVar.SetContentString(LibString.Mid(LineToWrite.SpecialVar.FieldName, 1, 255));
                    }
                    else
                            if ((TranslateSpecialVarLibrary() == false) && (TranslateSpecialVar() == false))
                    {
                        // An unresolved name prints as "No se encontró" and ends the repeat loop
                        // for this template line.
                        SetSpecialVarString("No se encontró");
                        LineToWrite.SpecialVar.EndOfRepeatPrintLine = true;
                    }
                    // Every value, including the not-found text, is formatted and substituted back
                    // into TextToWrite.
                    LineToWrite.FormatSpecialVar();
                    LineToWrite.ReplaceVarInTextToWrite();
                }
            }
        }
        /// <summary>
        /// Metodo que busca una constante y la traduce
        /// </summary>
        private void SearchSpecialVarAndTranslateConstant(string valLine)
        {
            // Unlike SearchSpecialVarAndTranslate, this version has no comment lines, no '@'
            // literals and no library lookup, and a missing name does not end the repeat loop.
            LineToWrite.TextToWrite = valLine;
            while ((LineToWrite.TextToWrite != "") && (LibString.InStr(LineToWrite.TextToWrite, "{") >= 0))
            {
                string varControl = "";
                // Para extraer la variable
                LineToWrite.ExtractSpecialVar(LineToWrite.TextToWrite);
                CorriendoProceso();
                if (LineToWrite.SpecialVarIsAnyControlChar(LineToWrite.SpecialVar.FieldName, ref varControl))
                {
                    SetSpecialVarString(varControl);
                }
                else
                        if (TranslateSpecialVar() == false)
                {
                    SetSpecialVarString("No se encontró");
                }
                LineToWrite.FormatSpecialVar();
                LineToWrite.ReplaceVarInTextToWrite();
            }
        }
        /// <summary>
        /// Método para traducir las variables especiales
        /// </summary>
        /// <returns></returns>
        public virtual bool TranslateSpecialVar()
        {
            // The base class recognizes no name, so without an override every ordinary variable
            // ends as not found.
            return false;
        }
        protected virtual void DisplayPauseDialog()
        {
        }
        /// <summary>
        /// Método que se encarga de justificar las lineas
        /// </summary>
        /// <param c_name="valLine"></param>
        /// <param c_name="valWidth"></param>
        private void JustifyLine(string valLine, byte valWidth)
        {
        }
        protected virtual void PrintLine()
        {
            // Lines marked not to print only check for a pause request.
            if (LineToWrite.PrintLine)
            {
                byte Cont;
                if (LineToWrite.SkipLine)
                {
                    // When a page skip was read, WriteLine runs the page-break check and header
                    // first; otherwise the line goes straight out.
                    if (LineToWrite.SkipPageWasRead)
                    {
                        WriteLine(LineToWrite.GetTextToPrint());
                    }
                    else
                    {
                        WriteLineNoSkipPage(LineToWrite.GetTextToPrint());
                    }
                    // Starts at 2 because the text line itself is the first skip; for
                    // NumberOfSkips 3 the text is followed by two blank lines, and 0 or 1 adds
                    // none.
                    for (Cont = 2; (Cont <= LineToWrite.NumberOfSkips); Cont++)
                    {
                        if (LineToWrite.SkipPageWasRead)
                        {
                            WriteLine("");
                        }
                        else
                        {
                            WriteLineNoSkipPage("");
                        }
                    }
                }
                else
                {
                    // Without SkipLine the text is written with no line end, and text that
                    // CleanSpacesToLeft leaves empty is not written at all.
                    string TextToPrint = LineToWrite.GetTextToPrint();
                    if (LibText.CleanSpacesToLeft(TextToPrint) != "")
                    {
                        if (LineToWrite.SkipPageWasRead)
                        {
                            OBWrite(TextToPrint);
                        }
                        else
                        {
                            OBWriteNoSkipPage(TextToPrint);
                        }
                    }
                    if (LineToWrite.SkipNPoints)
                    {
                        // Here NumberOfSkips is passed as a count of points, not lines.
                        SkipNPoints(LineToWrite.NumberOfSkips);
                    }
                }
            }
            else
            {
                if (LineToWrite.PauseWasRead)
                {
                    DisplayPauseDialog();
                }
            }
        }
        /// <summary>
        /// Método que evalúa si es necesario saltar de página.
        /// </summary>
        /// <returns></returns>
        public override bool HasToSkipPage()
        {
            bool result = false;
            // Also forces a skip once the current line has read a page-skip variable; unlike the
            // base version it reads LineToWrite, so it needs a current line.
            if (this.NumLine >= LibImp.MaxLinPage || LineToWrite.SkipPageWasRead)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Método que se encarga de chequear si existe variable(s) de libreria
        /// </summary>
        /// <returns></returns>
        protected virtual bool TranslateSpecialVarLibrary()
        {
            return false;
        }
        /// <summary>
        /// Aqui va agregando la linea mas las variables especiales hasta que la línea se termine
        /// </summary>
        /// <param c_name="refCurrentLine"></param>
        protected virtual void DoSearchSpecialVarAndPrintTilEndRepeatPrintLine(ref string refCurrentLine)
        {
            // Reset each time a template line begins repeating.
            LineToWrite.SpecialVar.LineOfRepeatToPrint = 0;
            // Prints the line at least once, then repeats while EndOfRepeatPrintLine stays false;
            // within this class only the not-found branch sets it, so overrides that translate
            // repeating values decide when to stop.
            do
            {
                SearchSpecialVarAndTranslate(refCurrentLine);
                PrintLine();
            } while (!LineToWrite.SpecialVar.EndOfRepeatPrintLine);
        }
    }
}
