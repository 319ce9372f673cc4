using System;
using TelneVan.Base;
using System.IO;
using System.Text;
using TelneVan.Reportes;


public class LibBody {
    private const int MAX_LINE = 50;
    private string[] mLinesArray;
    private Int32 mNumberOfLinesWithInformation;
    private Int32 mMaxNumberOfLinesToPrint;
    private byte mNumberOfFirstLineOfBody;
    private bool mUseNumberWithCharacterToTheLeftSide;
    private string mCharacterToTheLeftSide;
    private Int32 mRecordNumberToPrint;
    private bool mHasInsertBody;

    public LibBody() {
        mLinesArray = new string[MAX_LINE];
    }

    public string[] LinesArray {
        get { return mLinesArray; }
        set { mLinesArray = value; }
    }

    public Int32 NumberOfLinesWithInformation {
        get { return mNumberOfLinesWithInformation; }
        set { mNumberOfLinesWithInformation = value; }
    }

    public Int32 MaxNumberOfLinesToPrint {
        get { return mMaxNumberOfLinesToPrint; }
        set { mMaxNumberOfLinesToPrint = value; }
    }

    public byte NumberOfFirstLineOfBody {
        get { return mNumberOfFirstLineOfBody; }
        set { mNumberOfFirstLineOfBody = value; }
    }

    public bool UseNumberWithCharacterToTheLeftSide {
        get { return mUseNumberWithCharacterToTheLeftSide; }
        set { mUseNumberWithCharacterToTheLeftSide = value; }
    }

    public string CharacterToTheLeftSide {
        get { return mCharacterToTheLeftSide; }
        set { mCharacterToTheLeftSide = value; }
    }

    public Int32 RecordNumberToPrint {
        get { return mRecordNumberToPrint; }
        set { mRecordNumberToPrint = value; }
    }

    public bool HasInsertBody {
        get { return mHasInsertBody; }
        set { mHasInsertBody = value; }
    }
}

public class LibObRepReadFileWithHeaderAndFoot : LibObRepReadFile {
    private StreamReader mFileTexto;
    private LibBody Cuerpo;
    private LibBody InsertoCuerpo;
    private bool mEndOfDetailRecords;
    private decimal mMontoSubTotalVan;
    private bool mInsertBodyWasPrinted;
    private bool mIsHalfLetterPaper;
    private byte mNumberOfLinesForHalfLetter;
    private byte mTopMarginLines;
    private byte mTopMarginPoints;

    #region Propiedades
    private bool EndOfDetailRecords {
        get { return mEndOfDetailRecords; }
        set { mEndOfDetailRecords = value; }
    }

    protected decimal MontoSubTotalVan {
        get { return mMontoSubTotalVan; }
        set { mMontoSubTotalVan = value; }
    }

    private bool InsertBodyWasPrinted {
        get { return mInsertBodyWasPrinted; }
        set { mInsertBodyWasPrinted = value; }
    }

    private bool IsHalfLetterPaper {
        get { return mIsHalfLetterPaper; }
        set { mIsHalfLetterPaper = value; }
    }

    private byte NumberOfLinesForHalfLetter {
        get { return mNumberOfLinesForHalfLetter; }
        set { mNumberOfLinesForHalfLetter = value; }
    }

    private byte TopMarginLines {
        get { return mTopMarginLines; }
        set { mTopMarginLines = value; }
    }

    private byte TopMarginPoints {
        get { return mTopMarginPoints; }
        set { mTopMarginPoints = value; }
    }
    #endregion //Propiedades

    #region Constructor
    public LibObRepReadFileWithHeaderAndFoot(string initReportTitle) : base(initReportTitle, "", LibCurrentUser.UserName, "") {
        Cuerpo = new LibBody();
        InsertoCuerpo = new LibBody();
        EndOfDetailRecords = false;
        MontoSubTotalVan = 0;
        Cuerpo.UseNumberWithCharacterToTheLeftSide = false;
        Cuerpo.CharacterToTheLeftSide = "-";
        Cuerpo.RecordNumberToPrint = 1;
        InsertBodyWasPrinted = false;
        IsHalfLetterPaper = false;
        NumberOfLinesForHalfLetter = 29;
        TopMarginLines = 0;
        TopMarginPoints = 0;
    }
    #endregion //Constructor

    #region Leer Archivo
    protected bool ReadFileUntilLineFrom(string lineaDesde, ref string lineaLeida) {
        bool EncontroLinea = false;
        string lineaTemp = "";
        EncontroLinea = false;
        if (lineaDesde == "")
            EncontroLinea = true;
        else {
            while (!EncontroLinea && (lineaLeida = mFileTexto.ReadLine()) != null) {
                lineaTemp = LibString.UCase(lineaLeida);
                EncontroLinea = LibString.IsATextTheStartOfTheOtherOne(lineaDesde, lineaTemp) && lineaLeida != "";
            }
        }
        if (!EncontroLinea)
            LibMsg.Alert("No se encontró línea desde =" + lineaDesde + "= en el archivo " + ReaderFileName, "Impresión de Plantilla");
        return EncontroLinea;
    }

    private void ProcessLineToWriteAndPrint(string lineaLeida) {
        LineToWrite.SpecialVar.LineOfRepeatToPrint = 0;
        do {
            LineToWrite.ClrRecord();
            SearchSpecialVarAndTranslate(lineaLeida);
            PrintLine();
        } while (!LineToWrite.SpecialVar.EndOfRepeatPrintLine);
    }

    ///Lee todo el archivo y lo escribe, es usado para leer el encabezado
    private void ReadFileFromLineFromToLineUntilAndPrint(string lineaDesde, string lineaHasta) {
        string lineaLeida = "";
        bool terminarDeLeer = false;
        if (File.Exists(FileName())) {
            mFileTexto = new StreamReader(FileName(), System.Text.Encoding.Default);
            try {
            if (ReadFileUntilLineFrom(lineaDesde, ref lineaLeida)) {
                while (!terminarDeLeer && ContinuePrinting && (lineaLeida = mFileTexto.ReadLine()) != null) {
                    LineToWrite.ClrRecord();
                    if (lineaHasta != "" && lineaLeida != "" && LibString.IsATextTheStartOfTheOtherOne(lineaHasta, LibString.UCase(lineaLeida)))
                        terminarDeLeer = true;
                    else
                        ProcessLineToWriteAndPrint(lineaLeida);
                }
            }
            } finally {
                mFileTexto.Close();
            }
        } else
            LibMsg.Alert("La plantilla de impresión " + FileName() + " no fue encontrada chequee su disco de instalación a ver si encuentra el archivo de nombre: " + ReaderFileName + ".ID", "Archivo no encontrado");
    }

    public override void PrintPageHeader() {
        if (TopMarginLines > 0) {
            SkipNLines(TopMarginLines);
        }
        if (TopMarginPoints > 0) {
            SkipNPoints(TopMarginPoints);
        }
        ReadFileFromLineFromToLineUntilAndPrint("", "{CUERPO=");
    }

    /// calcula cuantas líneas de las que estaban impresas ocupaba el cuerpo hasta ese momento en la página actual
    private byte CalculateTheNumberOfPrintedLinesOfBody() {
        byte NPLBAC = LibConvert.ToByte(NumLine - Cuerpo.NumberOfFirstLineOfBody);
        return NPLBAC;
    }

    ///Imprime en blancos las líneas que le falta para llegar al pie de página
    private void PrintEmptyLinesToFillFreeSpaceFromBodyUntilPageFooter() {
        byte CuantasLinesVaciasVanAlMedio;

        for (CuantasLinesVaciasVanAlMedio = LibConvert.ToByte(CalculateTheNumberOfPrintedLinesOfBody() + 1); 
             CuantasLinesVaciasVanAlMedio <= Cuerpo.MaxNumberOfLinesToPrint; 
             CuantasLinesVaciasVanAlMedio++) {
            WriteLine("");
        }
    }

    ///Mueve el cursor al renglón que está al fondo de la página y lee la secuencia de pie-de-página
    ///del report y la imprime
    private void PrintPageFooter() {
        PrintEmptyLinesToFillFreeSpaceFromBodyUntilPageFooter();
        ReadFileFromLineFromToLineUntilAndPrint("{FINCUERPO}", "");
    }

    //obtenido el nombre del archivo de la plantilla hay que leerla
    protected virtual bool ReadFirstRecord() {
        LibMsg.Alert("Programador debe sobreescribir ReadFirstRecord ", "");
        return false;
    }

    protected virtual bool ReadNextRecord() {
        LibMsg.Alert("Programador debe sobreescribir ReadNextRecord ", "");
        return false;
    }

    ///extrae el número de renglones del cuerpo del documento que es válido.
    private bool ExtractNumberOfLinesToReadFromLine(string lineaLeida) {
        lineaLeida = LibString.Delete(lineaLeida, 0, LibString.Len("{CUERPO=") - 1);
        if (LibString.IndexOf(lineaLeida, "}") >= 0)
            lineaLeida = LibString.Mid(lineaLeida, 0, LibString.IndexOf(lineaLeida, "}"));
        Cuerpo.MaxNumberOfLinesToPrint = LibConvert.ToByte(lineaLeida);
        return Cuerpo.MaxNumberOfLinesToPrint > 0;
    }

    ///Lee todo el cuerpo de la plantilla hasta que encuentra la secuencia que indica que termina
    ///el cuerpo o FINCUERPO, si lo logra entonces el contenido del cuerpo es almacenado en un array
    ///de strings llamado Cuerpo.LinesArray en el cual cada columna se corresponde a
    ///una línea de texto del cuerpo.
    private void ReadAllBodyAndFillLinesArray(string lineaHasta) {
        byte RenglonTemp = 0;
        bool terminarDeLeer;
        string lineaLeida = "";

        terminarDeLeer = false;
        while (!terminarDeLeer && ContinuePrinting && (lineaLeida = mFileTexto.ReadLine()) != null) {
            if (LibString.UCase(lineaLeida) == "{UNINSERTOCUERPO}") {
                Cuerpo.HasInsertBody = true;
                terminarDeLeer = true;
            } else
                if (lineaLeida != "" && LibString.IsATextTheStartOfTheOtherOne(lineaHasta, LibString.UCase(lineaLeida)))
                    terminarDeLeer = true;
                else {
                    if (RenglonTemp >= Cuerpo.LinesArray.Length) {
                        string[] lineasAmpliadas = Cuerpo.LinesArray;
                        Array.Resize(ref lineasAmpliadas, lineasAmpliadas.Length * 2);
                        Cuerpo.LinesArray = lineasAmpliadas;
                    }
                    Cuerpo.LinesArray[RenglonTemp] = lineaLeida;
                    RenglonTemp++;
                }
        }
        Cuerpo.NumberOfLinesWithInformation = RenglonTemp;
        if (Cuerpo.HasInsertBody) {
            ReadInsertBody(lineaHasta);
        }
    }

    ///Dado un cuerpo (que puede ser principal o el inserto al cuerpo) pasado por parámetros lo
    ///recorre y calcula la cantidad de lineas que va a imprimir
    private Int32 CalculateNumberOfLinesToPrintOfBody(LibBody ElCuerpo) {
        byte NCuerpo = 0;
        byte NLPImprimirCuerpo = 0;
        for (NCuerpo = 0; NCuerpo < ElCuerpo.NumberOfLinesWithInformation; NCuerpo++) {
            LineToWrite.SpecialVar.LineOfRepeatToPrint = 0;
            do {
                LineToWrite.ClrRecord();
                SearchSpecialVarAndTranslate(ElCuerpo.LinesArray[NCuerpo]);
                NLPImprimirCuerpo = LibConvert.ToByte(NLPImprimirCuerpo + LineToWrite.NumberOfPrintedLinesThatWillFill());
            } while (!LineToWrite.SpecialVar.EndOfRepeatPrintLine);
        }
        return NLPImprimirCuerpo;
    }

    ///función que calcula si el renglón apunta por el cursor cabe en la página,
    ///si no cabe entonces debe pasar a imprimir de nuevo un pie de página y mandar
    ///a la página siguiente para seguir imprimiendo, el renglón que no cayó.
    ///Recibe por parámetro el objeto Cuerpo.
    private bool RecordToPrintFitsInPage(LibBody ElCuerpo) {
        Int32 NLPImprimirCuerpo = CalculateNumberOfLinesToPrintOfBody(ElCuerpo);
        byte NPLBAC = CalculateTheNumberOfPrintedLinesOfBody();
        if (NLPImprimirCuerpo + NPLBAC <= Cuerpo.MaxNumberOfLinesToPrint) {
            return true;
        } else {
            return false;
        }
    }

    ///función auxiliar que simplemente se encarga de procesar el array de líneas de la plantilla
    ///que representa al Cuerpo o al inserto. La forma en que funciona es recorrer el array y enviar
    ///cada renglón a interpretarse recursivamente buscando variables especiales
    private void ProcessBodyLinesArrayAndPrint() {
        for (byte NCuerpo = 0; NCuerpo < Cuerpo.NumberOfLinesWithInformation; NCuerpo++) {
            LineToWrite.ClrRecord();
            ProcessLineToWriteAndPrint(Cuerpo.LinesArray[NCuerpo]);
        }
    }

    ///función principal y la más compleja de todas, de hecho es la típica que lee un stream como
    ///en C# con un while leyendo ciclado por registro. El cuerpo tiene que estar en la plantilla
    ///así: {CUERPO=18} y por su parte los datos tienen que traerse de la clase de CyretraGlobal que
    ///simulará mas por lo menos un registro con sus datos.
    private void PrintBody() {
        string lineaLeida = "";
        EndOfDetailRecords = false;
        Cuerpo.HasInsertBody = false;
        Cuerpo.NumberOfFirstLineOfBody = NumLine;
        if (File.Exists(FileName())) {
            mFileTexto = new StreamReader(FileName(), System.Text.Encoding.Default);
            try {
            if (ReadFileUntilLineFrom("{CUERPO=", ref lineaLeida) && ExtractNumberOfLinesToReadFromLine(lineaLeida)) {
                ReadAllBodyAndFillLinesArray("{FINCUERPO}");
                mFileTexto.Close();
                Cuerpo.RecordNumberToPrint = 0;
                if (ReadFirstRecord()) {
                    do {
                        //se calcula cuantas lineas ocupa el Cuerpo y lo que tenía yá escrito e impreso
                        //y si no están disponibles suficientes líneas en la página entonces imprime un
                        //pie de página y manda a la página siguiente
                        if (!RecordToPrintFitsInPage(Cuerpo)) {
                            PrintPageFooter();
                            SkipPageAndPrintPageHeader();
                        }
                        Cuerpo.RecordNumberToPrint++;
                        ProcessBodyLinesArrayAndPrint();
                        AcumulaVanYVienen();
                        EndOfDetailRecords = !ReadNextRecord();
                    } while (ContinuePrinting && !EndOfDetailRecords);
                    if (EndOfDetailRecords) {
                        MontoSubTotalVan = 0;
                    }
                }
            }
            } finally {
                mFileTexto.Close();
            }
        } else
            LibMsg.Alert("La plantilla de impresión " + FileName() + " no fue encontrada chequee su disco de instalación a ver si encuentra el archivo de nombre: " + ReaderFileName + ".ID", "Archivo no encontrado");
    }

    /// Acumula monto para decir que se lleva en la página en el report (Sub-Total a la página).
    protected virtual void AcumulaVanYVienen() {
    }
    #endregion //Leer Archivo

    #region Translate Special Variables
    ///función de traducción de variables especiales de la instalación, si encuentra una
    ///entonces le asigna el valor y retorna true, si no est á previamente definida entonces
    ///retornará false para que sea procesada por otras funciones hereditariamente.
    protected override bool TranslateSpecialVarLibrary() {
        if (LineToWrite.SpecialVar.FieldName == "FINRENGLONESDOCUMENTOS") {
            if (EndOfDetailRecords) {
                LineToWrite.SpecialVar.SetContentNumeric(1);
            } else {
                LineToWrite.SpecialVar.SetContentNumeric(0);
            }
        } else
            if (LineToWrite.SpecialVar.FieldName == "VAN") {
                LineToWrite.SpecialVar.SetContentNumeric(MontoSubTotalVan);
                if (EndOfDetailRecords && InsertBodyWasPrinted){
                    LineToWrite.LineToWriteEmpty = true;
                    MontoSubTotalVan = 0;
                }
            } else
                if (LineToWrite.SpecialVar.FieldName == "VIENEN") {
                    LineToWrite.SpecialVar.SetContentNumeric(MontoSubTotalVan);
                    if (NumPag < 2)
                        LineToWrite.LineToWriteEmpty = true;
                } else
                    if (LineToWrite.SpecialVar.FieldName == "NUMERAR") {
                        if (Cuerpo.UseNumberWithCharacterToTheLeftSide) {
                            LineToWrite.SpecialVar.SetContentString(Cuerpo.CharacterToTheLeftSide);
                        } else {
                            LineToWrite.SpecialVar.SetContentNumeric(Cuerpo.RecordNumberToPrint);
                        }
                    } else
                        return false;
        return true;
    }

    private void SetVariablesDeNumeracion(bool initUseNumberWithCharacterToTheLeftSide, string initCharacterToTheLeftSide) {
        Cuerpo.UseNumberWithCharacterToTheLeftSide = initUseNumberWithCharacterToTheLeftSide;
        Cuerpo.CharacterToTheLeftSide = initCharacterToTheLeftSide;
    }

    private void PrintRequiredsEmptyLinesBeforeInsertBody() {
        byte CuantasLinesVaciasVanAlMedio;
        int NLPImprimirInsertoCuerpo = CalculateNumberOfLinesToPrintOfBody(InsertoCuerpo);
        if (Cuerpo.MaxNumberOfLinesToPrint > NLPImprimirInsertoCuerpo) {
            for (CuantasLinesVaciasVanAlMedio = LibConvert.ToByte(CalculateTheNumberOfPrintedLinesOfBody() + 1);
                 CuantasLinesVaciasVanAlMedio < Cuerpo.MaxNumberOfLinesToPrint - NLPImprimirInsertoCuerpo;
                 CuantasLinesVaciasVanAlMedio++) {
                WriteLine("");
            }
        }
    }

    private void ProcessLineToWriteAndPrintInsertBody(string lineaLeida) {
        LineToWrite.SpecialVar.LineOfRepeatToPrint = 0;
        do {
            LineToWrite.ClrRecord();
            SearchSpecialVarAndTranslate(lineaLeida);
            //antes de cada linea que se imprima también se chequea que no se haya pasado de cantidad de líneas 
            //permitidas dentro del cuerpo de la página, si es así entonces el resto del body se mandará a la 
            //página siguiente por medio del pie de página.
            if (CalculateTheNumberOfPrintedLinesOfBody() > Cuerpo.MaxNumberOfLinesToPrint) {
                PrintPageFooter();
                SkipPageAndPrintPageHeader();
            }
            PrintLine();
        } while (!LineToWrite.SpecialVar.EndOfRepeatPrintLine);
    }

    private void PrintInsertBody() {
        byte Li = 0;
        if (Cuerpo.HasInsertBody) {
            //en caso que el inserto no quepa en la página entonces se le imprime el pie de página y se manda
            //a la siguiente página en donde se continúa imprimiendo el inserto
            if (!RecordToPrintFitsInPage(InsertoCuerpo)) {
                PrintPageFooter();
                SkipPageAndPrintPageHeader();
            }
            InsertBodyWasPrinted = true;
            //una vez el registro quepa completo en la página entonces este método se encarga de mandar a imprimir
            //y posicionar el cursor en donde debe inciiar la impresión del inserto del cuerpo
            PrintRequiredsEmptyLinesBeforeInsertBody();
            for (Li = 0; Li < InsertoCuerpo.NumberOfLinesWithInformation; Li++) {
                LineToWrite.ClrRecord();
                ProcessLineToWriteAndPrintInsertBody(InsertoCuerpo.LinesArray[Li]);
            }
        }
    }

    private void ReadInsertBody(string lineaHasta) {
        byte RenglonTemp = 0;
        bool terminarDeLeer;
        string lineaLeida = "";

        terminarDeLeer = false;
        while (!terminarDeLeer && ContinuePrinting && (lineaLeida = mFileTexto.ReadLine()) != null) {
            if (lineaLeida != "" && LibString.IsATextTheStartOfTheOtherOne(lineaHasta, LibString.UCase(lineaLeida)))
                terminarDeLeer = true;
            else {
                if (RenglonTemp >= InsertoCuerpo.LinesArray.Length) {
                    string[] lineasAmpliadas = InsertoCuerpo.LinesArray;
                    Array.Resize(ref lineasAmpliadas, lineasAmpliadas.Length * 2);
                    InsertoCuerpo.LinesArray = lineasAmpliadas;
                }
                InsertoCuerpo.LinesArray[RenglonTemp] = lineaLeida;
                RenglonTemp++;
            }
        }
        InsertoCuerpo.NumberOfLinesWithInformation = RenglonTemp;
    }
    #endregion //Translate Special Variables

    #region Others
    public override void SkipPage() {
        Int32 LineaAux = 1;
        if (!IsHalfLetterPaper) {
            base.SkipPage();
        } else {
            for (LineaAux = NumLine; LineaAux <= NumberOfLinesForHalfLetter; LineaAux++) {
                WriteLineNoSkipPage("");
            }
            NumLine = 1;
            NumPag++;
        }
    }

    private void CleanAndExtractVariableAndContent(ref string lineaLeida, ref string VariableHastaIGUAL, ref string ContenidoVariable) {
        lineaLeida = LibString.CleanFromCharsToLeft(lineaLeida, ".");
        lineaLeida = LibText.CleanSpacesToBothSides(lineaLeida);
        lineaLeida = LibString.UCase(lineaLeida);
        if (LibString.IndexOf(lineaLeida, "=") >= 0) {
            VariableHastaIGUAL = LibString.Mid(lineaLeida, 0, LibString.IndexOf(lineaLeida, "="));
            ContenidoVariable = LibString.Mid(lineaLeida, LibString.IndexOf(lineaLeida, "=") + 1, 255);
        }
    }

    private void TranslateConstantAndAssingItsValue(ref string lineaLeida) {
        string ExpresionHastaElSigno = "";
        string VariableContenido = "";
        CleanAndExtractVariableAndContent(ref lineaLeida, ref ExpresionHastaElSigno, ref VariableContenido);
        if (lineaLeida == "MEDIACARTA") {
            IsHalfLetterPaper = true;
        } else if (ExpresionHastaElSigno == "NUMERODELINESPORPAGINA" || ExpresionHastaElSigno == "NMAXLINPAGINA") {
            NumberOfLinesForHalfLetter = LibConvert.ToByte(VariableContenido);
            LibImp.MaxLinPage = NumberOfLinesForHalfLetter;
        }
    }

    private void ReadAllFileTranslateConstantsAndAssignsItsValues() {
        string lineaLeida = "";
        bool terminarDeLeer = false;
        if (File.Exists(FileName())) {
            mFileTexto = new StreamReader(FileName(), System.Text.Encoding.Default);
            while (!terminarDeLeer && ContinuePrinting && (lineaLeida = mFileTexto.ReadLine()) != null) {
                LineToWrite.ClrRecord();
                terminarDeLeer = !(lineaLeida.Length > 0 && lineaLeida[0] == '.');
                TranslateConstantAndAssingItsValue(ref lineaLeida);
            }
            mFileTexto.Close();
        }
    }

    public override void WriteReport() {
        bool isFirstLine = (null == LineToWrite);
        if (null == LineToWrite)
            LineToWrite = new LibObLineCharacteristic();

        ReadAllFileTranslateConstantsAndAssignsItsValues();
        PrintPageHeader();
        PrintBody();
        PrintInsertBody();
        PrintPageFooter();
        if (null != LineToWrite) {
            if (isFirstLine) {
                LineToWrite = null;
            }
        }
    }
    #endregion //Others
}
