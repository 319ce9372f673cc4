/*
 * Decides whether the program may keep running on the older operating systems detected by
 * LibOSVersion, and warns the user. Each program gets a cutoff date, with a separate date when the
 * initials match the database administration product. Before the cutoff the method returns true
 * and shows a reminder at most once every seven days, tracked in a per-program file in the data
 * folder. From the cutoff on it returns false and shows a stronger alert on every call. Any other
 * system returns true with no message.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using System;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.IO;
using System.Text;

namespace TelneVan.Aos.UI.Mvvm
{
    public class LibOSAlert
    {
        #region Métodos
        public static Boolean IsOSValid(String valProgramInitials)
        {
            Boolean retValue = true;
            if (LibOSVersion.IsOSMeOr98() || LibOSVersion.IsOS200OrNt())
            {
                DateTime messageDate;
                // Initials are compared case-insensitively under the current culture.
                if (valProgramInitials.Equals(LibProduct.GetInitialsAdmBDD(), StringComparison.CurrentCultureIgnoreCase))
                {
                    messageDate = LibConvert.ToDate("18/01/2010");
                }
                else
                {
                    messageDate = LibConvert.ToDate("20/04/2010");
                }               
                // The same today-versus-cutoff comparison is used again in ShowAlert, so allowing
                // the program to run and showing the soft reminder always go together.
                retValue = LibDate.F1IsLessThanF2(LibDate.Today(), messageDate);
                ShowAlert(messageDate, valProgramInitials);
            }
            return retValue;
        }

        private static void ShowAlert(DateTime valMessageDate, String valProgramInitials)
        {
            StringBuilder messageToShow = new StringBuilder();
            // The date built from the cutoff's month and year is what the message shows as the
            // point from which only newer systems will be supported.
            DateTime FirstDateOfTheMonth = LibDate.DateFromMonthAndYear(valMessageDate.Month, valMessageDate.Year, true);
            // The tracking file is named from the program's initials and stored in that program's
            // data folder, so each program keeps its own seven-day timer.
            String fileNameForAlert = Path.Combine(LibDefGen.DataPath(valProgramInitials), valProgramInitials + "alertOS.gsf");

            // Before the cutoff, the reminder depends on the tracking file. Afterwards, the
            // "Atención" alert shows on every call without checking the file.
            if (LibDate.F1IsLessThanF2(LibDate.Today(), valMessageDate))
            {
                if (WarningShouldBeDisplayed(fileNameForAlert))
                {
                    messageToShow.Append("Para un adecuado funcionamiento y actualización del software ");
                    messageToShow.Append(LibProduct.GetProgramName(valProgramInitials));
                    messageToShow.AppendLine(", se requiere que usted cambie su Sistema Operativo a Microsoft® Windows XP SP2, Windows Vista, Windows 2003, Windows 2008 o superior.");
                    messageToShow.AppendLine();
                    messageToShow.Append(" A partir del ");
                    messageToShow.Append(LibConvert.ToStr(FirstDateOfTheMonth));
                    messageToShow.Append(" el programa podrá ejecutarse únicamente en Sistemas Operativos Microsoft® Windows XP SP2 o superiores.");
                    LibMessages.MessageBox.Alert(null, messageToShow.ToString(), "Información");
                }
            }
            else
            {
                messageToShow.Append("Para un adecuado funcionamiento y actualización del software ");
                messageToShow.Append(LibProduct.GetProgramName(valProgramInitials));
                messageToShow.AppendLine(", se requiere que usted cambie su Sistema Operativo a Microsoft® Windows XP SP2, Windows Vista, Windows 2003, Windows 2008 o superior.");
                LibMessages.MessageBox.Alert(null, messageToShow.ToString(), "Atención");
            }
        }

        private static Boolean WarningShouldBeDisplayed(String valFileNameForAlert)
        {
            Boolean result = true;
            if (LibIO.FileExists(valFileNameForAlert))
            {
                Int32 DaysElapsedSinceFirstWarning = LibDate.DaysBetween2Dates(LibConvert.ToDate(LibString.Trim(LibIO.ReadFile(valFileNameForAlert))), LibDate.Today());
                // Days from the stored date to today. A value from 0 to 6 hides the reminder; 7 or
                // more, or a negative value such as when the stored date is later than today,
                // shows it and rewrites today. For example, a date written on day d hides the
                // reminder on d+3 and shows it again on d+7.
                if (DaysElapsedSinceFirstWarning < 7 && DaysElapsedSinceFirstWarning >= 0)
                {
                    result = false;
                }
                else
                {
                    //si la ultima vez que se mostro este mensaje fue hace 7 dias o mas, se pone la nueva fecha
                    LibIO.WriteLineInFile(valFileNameForAlert, LibConvert.ToStr(LibDate.Today()), false);
                }
            }
            else
            {
                // With no file yet, today's date is written and the reminder is shown, which
                // starts the seven-day interval.
                LibIO.WriteLineInFile(valFileNameForAlert, LibConvert.ToStr(LibDate.Today()), false);
            }
            return result;
        }
        #endregion //Métodos
    }
}
