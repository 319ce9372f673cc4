/*
 * Decides whether a requested process may run for a given country. It is allowed without asking
 * when running from the IDE or when a specific file exists in the Windows system folder; otherwise
 * a key-validation dialog is shown modally and its AllowRequest decides.
 */
using System;
using System.IO;
using TelneVan.Base;
using TelneVan.DefGen;
namespace TelneVan.Protection {
	
	 public class LibUtil {
		
		public LibUtil() {
		}
		
		public bool AllowProcessThroughSutKey(string valProcessRequest, string valCountry)
		{
			bool valVal = false;
			if (LibApp.IsRunningFromIde())
			{
				valVal = true;
			}
			else if (AppIsRunningInOfficeSupportPC())
			{
				valVal = true;
			}
			else
			{
				LibFrmValidateKey vlValidate = new LibFrmValidateKey(valProcessRequest, valCountry);
				vlValidate.ShowDialog();
				valVal = vlValidate.AllowRequest;
				vlValidate.Dispose();
			}
			return valVal;
		}
	
		bool AppIsRunningInOfficeSupportPC() {
			bool vlRdo=false;
			string OfficeSupportIIGFilePath;
			OfficeSupportIIGFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System), "nftxosdprtmnt.dll");
			vlRdo = TelneVan.Base.LibIO.FileExists(OfficeSupportIIGFilePath);
			return vlRdo;
		}	
	}
}
