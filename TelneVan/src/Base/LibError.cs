/*
 * Routes exceptions either to one of two modal error dialogs or, for access violations, to the
 * Windows event log followed by a rethrow. Show and ShowProgrammer classify the exception with
 * IsControlledError. Controlled errors get their text from FriendlyMessage and go to
 * ShowControlledError; the rest go to ShowNonControlledError. Both dialog paths read static state
 * (owner form, last SQL, program, company, database and settings info) that callers must assign
 * beforehand, so each dialog shows whatever values were set last. ProgrammerException, or the
 * programmer flag, only changes the dialog colours.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using System.Data;
using System.Drawing;

namespace TelneVan.Base
{
    public class LibError
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since every member is
        /// static.
        /// </summary>
        private LibError()
        {
        }

        //----------------------------------
        /// <summary>
        /// Última consulta SQL generada, adecuada para debug.
        /// </summary>
        //----------------------------------
        private static string mLastSql = "";
        /// <summary>
        /// Both dialog methods pass this value into the error window, so the SQL assigned most
        /// recently appears with the error, even if that query has nothing to do with it.
        /// </summary>
        internal static string LastSql
        {
            get { return mLastSql; }
            set { mLastSql = value; }
        }

        //----------------------------------
        /// <summary>
        /// instancia del Form del programa para poder mostrar en Modal. las ventanas de error
        /// </summary>
        //----------------------------------
        private static Form mMainForm = null;

        /// <summary>
        /// Serves as the owner of each error dialog and stays null until assigned.
        /// </summary>
        internal static Form MainForm
        {
            get { return mMainForm; }
            set { mMainForm = value; }
        }
        
        //----------------------------------
        /// <summary>
        /// Instancia del Nombre de la empresa.
        /// </summary>
        //----------------------------------
        private static string mCurrentCompanyName = "";
        public static string CurrentCompanyName
        {
            get { return mCurrentCompanyName; }
            set { mCurrentCompanyName = value; }
        }

        //----------------------------------
        /// <summary>
        /// Instancia del Nombre del programa.
        /// </summary>
        //----------------------------------
        private static string mProgramName = "";
        internal static string ProgramName
        {
            get { return mProgramName; }
            set { mProgramName = value; }
        }

        //----------------------------------
        /// <summary>
        /// nsctancia de la version del programa.
        /// </summary>
        //----------------------------------
        private static string mProgramVersion = "";
        internal static string ProgramVersion
        {
            get { return mProgramVersion; }
            set { mProgramVersion = value; }
        }

        //----------------------------------
        /// <summary>
        /// Instancia Version de la base de datos .
        /// </summary>
        //----------------------------------
        private static string mDataBaseVersion = "";
        internal static string DataBaseVersion
        {
            get { return mDataBaseVersion; }
            set { mDataBaseVersion = value; }
        }

        //----------------------------------
        /// <summary>
        /// Instancia de la Scursal actual.
        /// </summary>
        //----------------------------------
        private static string mCurrentRegSett = "";
        internal static string CurrentRegSett
        {
            get { return mCurrentRegSett; }
            set { mCurrentRegSett = value; }
        }

        //----------------------------------
        /// <summary>
        /// <b><para>Muestra la ventana de error Contralada o la ventana de Error No Controlado, 
        /// de acuerdo al tipo de error generado</para></b>
        /// </summary>
        /// <param name="valException">Objeto que contiene la excepción</param>
        /// <param name="valRecordUserName">Lógin del usuario</param> 
        //----------------------------------
        internal static void Show(Exception valException, string valRecordUserName)
        {
            string mFriendlyMessage = "";            
            // Only a DBConcurrencyException counts as controlled, so every other exception falls
            // through to the access-violation test or to the non-controlled dialog.
            if (IsControlledError(valException))
            {
                mFriendlyMessage = FriendlyMessage(valException);
                ShowControlledError(valException, mFriendlyMessage, valRecordUserName, false);
            }
            else if (valException is System.AccessViolationException)
            {
                // Access violations get no dialog. The inner exception, when present, is logged
                // and thrown in place of the wrapper, so the caller of Show receives it rather
                // than returning normally.
                if (valException.InnerException != null)
                {
                    AddErrorInEventLog(valException.InnerException.Message);
                    throw valException.InnerException;
                }
                else
                {
                    AddErrorInEventLog(valException.Message);
                    throw valException; 
                }
            }
            else ShowNonControlledError(valException,valRecordUserName,false);
        }

        /// <summary>
        /// Shorthand that passes an empty user login to the dialog.
        /// </summary>
        public static void Show(Exception valException)
        {
            Show(valException, "");
        }

        private static void ShowNonControlledError(Exception valException, string valRecordUserName, bool valDisplayWithLookForProgrammer)
        {
            LibFrmError mError = new LibFrmError(mMainForm,
                                                valException.Message,
                                                valException.StackTrace,                                                
                                                valException.GetType().ToString(),
                                                mLastSql, "", valRecordUserName);
            // Only the non-controlled dialog receives the program, company, database and settings
            // information; the controlled path skips these calls.
            mError.SetInfoOfProgram(mCurrentCompanyName, mProgramName, mProgramVersion, mDataBaseVersion);
            mError.SetInfoOfSettings(mCurrentRegSett);
            // Salmon marks programmer-facing errors, reached either through ShowProgrammer or when
            // the exception is a ProgrammerException.
            if (valDisplayWithLookForProgrammer || valException is ProgrammerException)
            {
                mError.BackColor = Color.Salmon;
            }
            // When LibRM.PendingRequest is true, the dialog is skipped but still disposed, so the
            // error goes unseen. The controlled path below has no such check.
            if (!LibRM.PendingRequest) mError.ShowDialog();
            mError.Dispose();
            mError = null;
        }

        internal static void ShowControlledError(Exception valException, string valFriendlyMessage, string valRecordUserName, bool valDisplayWithLookForProgrammer)
        {
            LibFrmError mError = new LibFrmError(mMainForm,
                                                valException.Message,
                                                valException.StackTrace,
                                                valException.GetType().ToString(),
                                                mLastSql, "", valRecordUserName);
            // Aquamarine marks the programmer case and AliceBlue the ordinary case; the friendly
            // message is handed to the window together with the colour.
            if (valDisplayWithLookForProgrammer || valException is ProgrammerException)
            {
                mError.InitLookAndFeelForControledError(valFriendlyMessage, Color.Aquamarine);
            }
            else
            {
                mError.InitLookAndFeelForControledError(valFriendlyMessage, Color.AliceBlue);
            }
            mError.ShowDialog();
            mError.Dispose();
            mError = null;
        }

        public static void ShowControlledError(Exception valException, string valFriendlyMessage)
        {
            ShowControlledError(valException, valFriendlyMessage, "", false);
        }
        private static bool IsConcurrencyException(Exception valException)
        {
            return (valException is System.Data.DBConcurrencyException);
        }
        public static bool IsPrimaryKeyViolation(Exception valException)
        {
            bool mIs = false;
            if (valException is System.Data.SqlClient.SqlException)
            {
                System.Data.SqlClient.SqlException mException = (System.Data.SqlClient.SqlException)valException;
                // This method matches one exact Number, Class and State combination.
                // IsUniqueKeyViolation tests the same Number and Class with State 2, so the two
                // never both return true for one exception. Any exception that is not a
                // SqlException gives false.
                mIs = (mException.Number == 2627) && (mException.Class == 14) && (mException.State == 1);
            }
            return mIs;
        }
        private static bool IsUniqueKeyViolation(Exception valException)
        {
            bool mIs = false;
            if (valException is System.Data.SqlClient.SqlException)
            {
                System.Data.SqlClient.SqlException mException = (System.Data.SqlClient.SqlException)valException;
                mIs = (mException.Number == 2627) && (mException.Class == 14) && (mException.State == 2);
            }
            return mIs;
        }
        private static bool IsControlledError(Exception valException)
        {
            bool mControlledError = false;
            // Any exception thrown while classifying is swallowed, and the error is then treated
            // as non-controlled.
            try
            {
                if (IsConcurrencyException(valException))
                    mControlledError = true;
            }
            catch { }
            return mControlledError;
        }
        private static string FriendlyMessage(Exception valException)
        {
            // Falls back to the exception's own message when neither case below matches.
            string mMessage = valException.Message;
            if (IsConcurrencyException(valException))
            {
                DataRow mRow = ((DBConcurrencyException)valException).Row;
                // The DataSet name is used as the table name. For example, a row whose table
                // belongs to a DataSet named Clientes yields "de la tabla Clientes ha sido", while
                // a row with no table or DataSet yields an empty name.
                string mTableName = (mRow != null && mRow.Table != null && mRow.Table.DataSet != null) ? mRow.Table.DataSet.DataSetName : "";
                mMessage = "El registro actual de la tabla " + mTableName + " ha sido MODIFICADO o ELIMINADO por otro usuario."
                       + LibString.CRLF() + "La actualización será cancelada, para ver los cambios vuelva a escoger.";
            }
            else if (IsPrimaryKeyViolation(valException))
            {
                mMessage = "Ya existe la clave primaria.";
            }
            return mMessage;
        }

        public static void ShowProgrammer(Exception valException, string valRecordUserName)
        {
            string mFriendlyMessage = "";
            // Outside the IDE nothing is shown or logged, so these errors are silently ignored for
            // end users.
            if (LibApp.IsRunningFromIde())
            {
                if (IsControlledError(valException))
                {
                    mFriendlyMessage = FriendlyMessage(valException);
                    // Passing true selects the programmer colours even for exceptions that are not
                    // ProgrammerException.
                    ShowControlledError(valException, mFriendlyMessage, valRecordUserName, true);
                }
                else ShowNonControlledError(valException, valRecordUserName, true);
            }
        } 
        private static void AddErrorInEventLog(string valMessage)
        {
            StringBuilder mMessage = new StringBuilder("");
            try
            {
                // The application line is prepended only when a program name has been set. For
                // example, name P and version V give "Aplicación: P V - V" on the first line,
                // followed by the message.
                if (mProgramName.Length > 0) mMessage.AppendLine("Aplicación: " + mProgramName + " V - " + mProgramVersion);
                mMessage.AppendLine(valMessage);
                // Writes an Error entry to the Application log with source Application. Any
                // failure is swallowed, so logging never prevents the rethrow that follows in
                // Show.
                System.Diagnostics.EventLog mEventLog = new System.Diagnostics.EventLog("Application");
                mEventLog.Source = "Application";
                mEventLog.WriteEntry(mMessage.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
            catch {; }
        }
    }
    //----------------------------------
    /// <summary>
    /// <b><para>Devuelve una excepción hecha por el programador</para></b>
    /// </summary>
    //----------------------------------
    public class ProgrammerException : ApplicationException
    {
        /// <summary>
        /// A PROGRAMADOR line is placed in front of the message, and both dialog methods test for
        /// this type to switch to the programmer colours.
        /// </summary>
        public ProgrammerException(string initMessage) : base("PROGRAMADOR\n" + initMessage) { }
    }
}
