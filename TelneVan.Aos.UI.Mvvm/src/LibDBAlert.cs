/*
 * Checks the connected SQL Server version and database compatibility level at startup and tells
 * the user when an upgrade is required or recommended. IsDBEngineValid picks a deadline by version
 * band and calls ShowAlert. ShowAlert shows a throttled information message before the deadline
 * and an alert from the deadline on. The throttle is a per-program text file holding the date the
 * reminder was last shown. IsValidCompatibilityLevel separately compares the server's major
 * version with the database compatibility level.
 */
using System;
using System.Text;
using System.Windows;
using System.IO;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.Base;
using TelneVan.Aos.Dal;
using TelneVan.Aos.UI.Mvvm.Messaging;


namespace TelneVan.Aos.UI.Mvvm
{
    public class LibDBAlert
    {

        /// <summary>
        /// Returns true unless a version band says otherwise. Below 2005 it always returns false
        /// and alerts with abort forced on. From 2005 up to 2008 it returns false once today
        /// reaches a deadline. From 2008 up to 2014 it defers to the program version date. At 2014
        /// or higher it neither alerts nor returns false.
        /// </summary>
        public static bool IsDBEngineValid(string valProgramInitials, bool valAbortIfInvalid)
        {
            DateTime vDateOfDeadLine1 = LibConvert.ToDate("20/04/2010");
            // This is today's date, used by ShowAlert as the date compared against the deadline.
            DateTime vDateOfDeadLine2 = LibDate.Today();
            bool vOkToAbort = true;
            if (!LibDBVersion.SqlServerVersionIs2005OrHigher())
            {
                vOkToAbort = false;
                ShowAlert(vDateOfDeadLine1, valProgramInitials, true, vDateOfDeadLine2);
            }
            else
            {
                if (!LibDBVersion.SqlServerVersionIs2008OrHigher())
                {
                    DateTime vDateOfDeadLine;
                    // Programs whose initials match GetInitialsAdmBDD, compared case-insensitively
                    // with the current culture, get a later deadline than the others.
                    if (valProgramInitials.Equals(LibProduct.GetInitialsAdmBDD(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        vDateOfDeadLine = LibConvert.ToDate("28/11/2014");
                    }
                    else
                    {
                        vDateOfDeadLine = LibConvert.ToDate("18/11/2014");
                    }
                    // The comparison is inclusive, so the result turns false on the deadline day
                    // itself.
                    if (LibDate.F1IsGreaterOrEqualThanF2(LibDate.Today(), vDateOfDeadLine))
                    {
                        vOkToAbort = false;
                    }
                    // The alert is issued in this band whatever the date; ShowAlert decides
                    // whether it is a throttled reminder or an immediate alert.
                    ShowAlert(vDateOfDeadLine, valProgramInitials, valAbortIfInvalid, vDateOfDeadLine2);
                }
                else if (!LibDBVersion.SqlServerVersionIs2014OrHigher())
                {
                    DateTime vDateOfDeadLine = LibConvert.ToDate("01/04/2021");
                    DateTime vDatoToStarNotification = LibConvert.ToDate("01/01/2021");
                    // In this band the program's version date is compared, not today, so the
                    // outcome depends on which build is running.
                    vOkToAbort = ValidateSqlVersionAndShowAlert(vDatoToStarNotification, vDateOfDeadLine, valProgramInitials, valAbortIfInvalid);
                }
            }
            return vOkToAbort;
        }

        /// <summary>
        /// Does nothing and returns true while the version date is before the notification start.
        /// Otherwise it alerts, and returns false only when abort was requested and the version
        /// date is on or after the deadline.
        /// </summary>
        static private bool ValidateSqlVersionAndShowAlert(DateTime valDatoToStartNotification, DateTime valDateOfDeadLine, string valProgramInitials, bool valAbortIfInvalid)
        {
            bool vOkToAbort = true;
            if (LibDate.F1IsGreaterOrEqualThanF2(LibDefGen.ProgramInfo.DateOfVersion, valDatoToStartNotification))
            {
                ShowAlert(valDateOfDeadLine, valProgramInitials, valAbortIfInvalid, LibDefGen.ProgramInfo.DateOfVersion);
                if (valAbortIfInvalid && LibDate.F1IsGreaterOrEqualThanF2(LibDefGen.ProgramInfo.DateOfVersion, valDateOfDeadLine))
                {
                    vOkToAbort = false;
                }
            }
            return vOkToAbort;
        }

        /// <summary>
        /// A validation date before valMessageDate produces an information reminder at most once
        /// every 14 days. A date on or after it produces an alert on every call, worded as a
        /// requirement when valAbortIfInvalid is true and as a recommendation otherwise.
        /// </summary>
        static private void ShowAlert(DateTime valMessageDate, string valProgramInitials, bool valAbortIfInvalid, DateTime valDateToValidation)
        {
            StringBuilder vMsgText = new StringBuilder();
            // The date quoted to the user is derived from the deadline's month and year, not its
            // exact day.
            DateTime vDateNewDB = LibDate.DateFromMonthAndYear(valMessageDate.Month, valMessageDate.Year, true);
            // The reminder file lives in the program's data path and is named after the program
            // initials, so each program throttles its own reminder.
            string vAlertDbFileName = Path.Combine(LibDefGen.DataPath(valProgramInitials), valProgramInitials + "alertDB.gsf");
            if (LibDate.F1IsLessThanF2(valDateToValidation, valMessageDate))
            {
                // The throttle check also records today in the file when it allows the reminder,
                // before the message box appears.
                if (WarningShouldBeDisplayed(vAlertDbFileName, 14))
                {
                    vMsgText.Append("Para un adecuado funcionamiento y actualización del software ");
                    vMsgText.Append(LibProduct.GetProgramName(valProgramInitials));
                    vMsgText.AppendLine(", se requiere que usted cambie su base de datos de " + LibDBVersion.SqlServerVersionResumendPrompt() + " a Microsoft® SQL Server 2014 (o superior).");
                    vMsgText.AppendLine();
                    vMsgText.Append(" A partir del ");
                    vMsgText.Append(LibConvert.ToStr(vDateNewDB));
                    vMsgText.Append(" el programa sólo funcionará con bases de datos en Microsoft® SQL Server 2014 o superior.");
                    LibMessages.MessageBox.Information(null, vMsgText.ToString(), "Información");
                }
            }
            else
            {
                string vImperativeVerb = "recomienda";
                if (valAbortIfInvalid)
                {
                    vImperativeVerb = "requiere";
                }

                vMsgText.Append("Para un adecuado funcionamiento y actualización del software ");
                vMsgText.Append(LibProduct.GetProgramName(valProgramInitials));
                vMsgText.AppendLine(", se "+ vImperativeVerb +" que usted cambie su base de datos de " + LibDBVersion.SqlServerVersionResumendPrompt() + " a Microsoft® SQL Server 2014 (o superior).");
                LibMessages.MessageBox.Alert(null, vMsgText.ToString(), "Atención");
            }
        }

        /// <summary>
        /// Returns false only when the stored date is 0 to 13 days before today. Example: a
        /// reminder 10 days ago gives 10, which is under 14, so nothing is shown. At 20 days the
        /// file is rewritten with today and true is returned. A missing file is created with today
        /// and returns true.
        /// </summary>
        static bool WarningShouldBeDisplayed(string valFileNameForAlert, int valDaysFrequency)
        {
            bool vWarningShouldBeDisplayed = true;
            if (LibIO.FileExists(valFileNameForAlert))
            {
                // The file holds nothing but the last reminder date as text.
                DateTime vLastAlertDate = LibConvert.ToDate(LibString.Trim(LibIO.ReadFile(valFileNameForAlert)));
                int valDaysFromLastAlert = LibDate.DaysBetween2Dates(vLastAlertDate, LibDate.Today());
                // A negative difference, meaning a stored date after today, is not within the
                // window, so the reminder shows and the date is reset.
                if (valDaysFromLastAlert < valDaysFrequency && valDaysFromLastAlert >= 0)
                {
                    vWarningShouldBeDisplayed = false;
                }
                else
                {
                    LibIO.WriteLineInFile(valFileNameForAlert, LibConvert.ToStr(LibDate.Today()), false);
                }
            }
            else
            {
                LibIO.WriteLineInFile(valFileNameForAlert, LibConvert.ToStr(LibDate.Today()), false);
            }
            return vWarningShouldBeDisplayed;
        }

        /// <summary>
        /// Returns false and shows an alert only when the major version is from 9 to 15 and the
        /// compatibility level is not major times ten. For example, major 13 requires level 130,
        /// and 13 with 120 fails.
        /// </summary>
        internal static bool IsValidCompatibilityLevel(string valProgramInitials)
        {
            bool isValidCompatibilityLevel = true;
            try
            {
                int vCompatibilityLevel = LibDBVersion.DBCompatibilityLevel();
                int vSQLServerMajorVerion = LibDBVersion.ServerMajorVersion();

                // A zero from either query skips the check and counts as valid.
                if (!vSQLServerMajorVerion.Equals(0) && !vCompatibilityLevel.Equals(0))
                {
                    // Majors outside 9 to 15 are not checked and pass.
                    if (vSQLServerMajorVerion >= 9 && vSQLServerMajorVerion <= 15)  // 15=SqlServer2019
                    {
                        if (!((vSQLServerMajorVerion.Equals(9) && vCompatibilityLevel.Equals(90))
                            || (vSQLServerMajorVerion.Equals(10) && vCompatibilityLevel.Equals(100))
                            || (vSQLServerMajorVerion.Equals(11) && vCompatibilityLevel.Equals(110))
                            || (vSQLServerMajorVerion.Equals(12) && vCompatibilityLevel.Equals(120))
                            || (vSQLServerMajorVerion.Equals(13) && vCompatibilityLevel.Equals(130))
                            || (vSQLServerMajorVerion.Equals(14) && vCompatibilityLevel.Equals(140))
                            || (vSQLServerMajorVerion.Equals(15) && vCompatibilityLevel.Equals(150))))
                        {
                            isValidCompatibilityLevel = false;
                        }
                    }
                }

                if (!isValidCompatibilityLevel)
                {
                    ShowAlertCompatibilityLevel(valProgramInitials);
                }
            }
            catch (Exception)
            {
            }
            // Any exception inside the try is swallowed, and the value reached so far is returned,
            // which is true unless the mismatch had already been detected.
            return isValidCompatibilityLevel;
        }

        /// <summary>
        /// Always shown as an alert; it gives no threshold and does not throttle.
        /// </summary>
        static private void ShowAlertCompatibilityLevel(string valProgramInitials)
        {
            StringBuilder vMsgText = new StringBuilder();
            vMsgText.Append("Para un adecuado funcionamiento y actualización del software ");
            vMsgText.Append(LibProduct.GetProgramName(valProgramInitials));
            vMsgText.AppendLine(", se requiere que usted actualice el Nivel de Compatibilidad de su base de datos.");
            LibMessages.MessageBox.Alert(null, vMsgText.ToString(), "Atención");
        }
    }
}
