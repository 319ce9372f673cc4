/*
 * Starts outside programs and shell targets: a mail draft from a mailto URI, a link, an executable
 * with an optional wait, or a program wrapped in a generated batch file. Each launch goes through
 * System.Diagnostics.Process. The Shell overloads all lead to the five-argument one, which checks
 * that the file exists and shows LibMsg.Error for a missing file instead of starting anything.
 */
namespace TelneVan.Base {
	using System;
	using TelneVan.Base;
	using System.Diagnostics;

	public class LibDiagnostics {

		public LibDiagnostics() {			
		}

		/// <summary>
		/// The subject and body are percent-escaped, but the address is used as given. The body is
		/// added only when it is non-empty, so a subject of "Hola mundo" with an empty body ends
		/// the URI at "?subject=Hola%20mundo". A null body throws on Length.
		/// </summary>
		public static void MailTo(string valMailTo, string valSubject, string valBody) {
			string mailTo = "mailto:" + valMailTo + "?subject=" + Uri.EscapeDataString(valSubject);
			if (valBody.Length > 0) {
				mailTo = mailTo + "&body=" + Uri.EscapeDataString(valBody);
			}
			System.Diagnostics.Process p = new System.Diagnostics.Process();
			p.StartInfo.FileName = mailTo; 
			p.StartInfo.Arguments = "";
			// UseShellExecute lets the system pass the mailto URI to its registered mail handler.
			// Dispose below frees only the Process object; the handler keeps running.
			p.StartInfo.UseShellExecute = true;
			p.StartInfo.RedirectStandardOutput = false; 
			p.Start();
			p.Dispose();
		}	

		public static void VisitLink(string valLink) {
			System.Diagnostics.Process.Start(valLink);
		}

		/// <summary>
		/// Same as the five-argument overload, but always with a minimized window.
		/// </summary>
		public static void Shell(string valFileName,  string valArguments,  bool valWaitForExit, int valMillisecondsToWait) {
			Shell(valFileName, valArguments, valWaitForExit, valMillisecondsToWait, System.Diagnostics.ProcessWindowStyle.Minimized);
		}

		public static void Shell(string valFileName,  string valArguments,  bool valWaitForExit, int valMillisecondsToWait, System.Diagnostics.ProcessWindowStyle valWindowStyle) {
			if (!LibIO.FileExists(valFileName)) {
				LibMsg.Error("No existe el archivo especificado: "+valFileName);
			} else {
				System.Diagnostics.Process shellAppProcess = new System.Diagnostics.Process();
				shellAppProcess.EnableRaisingEvents = true;
				shellAppProcess.StartInfo.FileName = valFileName;
				if (valArguments!="") {
					shellAppProcess.StartInfo.Arguments = valArguments;
				}
				shellAppProcess.StartInfo.WindowStyle = valWindowStyle;
				shellAppProcess.Start();
				if (valWaitForExit) {
					// WaitForExit returns once the given milliseconds pass, even if the program is
					// still running. The program is not stopped, and -1 waits without limit.
					shellAppProcess.WaitForExit(valMillisecondsToWait);
				}
				shellAppProcess.Dispose();
			} 
		}

		// Con valShowMessageIfNotExists en falso, un archivo que no existe no se ejecuta y no se avisa.
		public static void Shell(string valFileName,  string valArguments,  bool valWaitForExit, int valMillisecondsToWait, System.Diagnostics.ProcessWindowStyle valWindowStyle, bool valShowMessageIfNotExists) {
			// When the flag is true the call is forwarded even for a missing file, so the error
			// message then comes from the called overload.
			if (valShowMessageIfNotExists || LibIO.FileExists(valFileName)) {
				Shell(valFileName, valArguments, valWaitForExit, valMillisecondsToWait, valWindowStyle);
			}
		}

		/// <summary>
		/// Runs the program through a batch file placed in the program's own directory, in a normal
		/// window. When asked to wait, it waits with no time limit.
		/// </summary>
		public static void ShellDOSCyretraApp(string valFileName,  string valArguments,  bool valWaitForExit) {
			if (!LibIO.FileExists(valFileName)) {
				LibMsg.Error("No existe el archivo especificado: "+valFileName);
			} else {
				string tmpBatchFileName = CreateCyretraDosShellBatchFile(valFileName, valArguments);
				System.Diagnostics.Process shellAppProcess = new Process();
				shellAppProcess.EnableRaisingEvents = true;
				shellAppProcess.StartInfo.FileName = tmpBatchFileName;
				shellAppProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
				shellAppProcess.Start();
				if (valWaitForExit) {
					shellAppProcess.WaitForExit();
				}
				shellAppProcess.Dispose();
			} 
		}		

		private static string CreateCyretraDosShellBatchFile(string valFileName,  string valCommandLineArgs) {
			// The batch file name is fixed for each directory, so an earlier copy is deleted and
			// rewritten on every call. The file stays on disk afterwards.
			string retFileName = LibIO.DirectoryName(valFileName) + "tmpMyCyretraApp.bat";
			if (LibIO.FileExists(retFileName)) {
				LibIO.DeleteFile(retFileName);
			}
			LibIO.WriteLineInFile(retFileName, "@ECHO Off", true);
			// The program path is quoted so a path with spaces stays one command; the arguments
			// follow exactly as given.
			LibIO.WriteLineInFile(retFileName, "\"" + valFileName + "\" " + valCommandLineArgs, true);			
			return retFileName;
		}

	}
}
