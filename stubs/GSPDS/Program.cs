// Stand-in for the licence manager GSPDS.exe, which cannot be had: it always refuses. It answers the program's
// installation check (/ACTION=3 /PUEDOCONTINUAR=<file>) with its version, and grants no licence: for the licence
// check (/ACTION=2) it writes no result file, so the program runs as a demo, as its code provides; licence
// management (/ACTION=1) has nothing to offer.
using System;
using System.IO;

namespace GSPDS
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string action = "", answerFile = "";
            foreach (string arg in args)
            {
                if (arg.StartsWith("/ACTION=", StringComparison.OrdinalIgnoreCase)) action = arg.Substring(8);
                if (arg.StartsWith("/PUEDOCONTINUAR=", StringComparison.OrdinalIgnoreCase)) answerFile = arg.Substring(16).Trim('"');
            }
            if (action == "3" && answerFile.Length > 0)
            {
                File.WriteAllText(answerFile, "VERSION=0901\r\n");
            }
            return 0;
        }
    }
}
