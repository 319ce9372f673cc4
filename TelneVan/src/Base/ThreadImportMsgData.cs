/*
 * Carries a log file name, module name, report title, form text and a boolean result as public
 * fields, with no logic of its own.
 */
namespace TelneVan.Base
{ 
    public class ThreadImportMsgData
    {
        public string mLogFileName;
        public string mModuleName;
        public string mReportTitle;
        public string mFormText;
        public bool mResult;

        public ThreadImportMsgData()
        {
        }
    }
}
