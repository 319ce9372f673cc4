/*
 * Fills the global license flags in LibDefGen by running an external license tool through
 * ExecGSPDS, which writes a result file that is then parsed. Both licensing paths work the same
 * way. They delete leftover files matching the program initials plus "VTX*.pg", generate a random
 * file name, run the tool, and hand the file to ReadSecurityFileAndFillInfo. That method resets
 * the flags to demo defaults before applying the file's properties and deletes the file
 * afterwards. LibProtecFileReader loads the file as lines, decrypting some of them, and finds
 * properties by prefix. The connection-edition and location checks and the support-period check
 * return false in every case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Specialized;
using System.Data.SqlClient;
using Microsoft.Win32;
using TelneVan.DefGen;
using TelneVan.Base;
using static LibDb;
using TelneVan.IOMng;
using TelneVan.Encrypt;

namespace TelneVan.Protection {
	public class LibProteccion {

		public LibProteccion()	{
		
		}

		static public string VersionProteccion {
			// This value is the first argument of every ExecGSPDS call made here.
			get {return "0901";}
		}

		// Formas estáticas de las capas WPF. Todas consultan al administrador de licencias (GSPDS);
		// lo que no se puede validar con él no se concede.
		public static void CheckIfIsDemoProgram(out bool outExitApplication) {
			new LibProteccion().sChequeaSiEsUnProgramaEnDemostracion(out outExitApplication, LibDefGen.ProgramInfo.CMTO);
		}

		public static void ManageLicense(out bool outLicenceModified) {
			new LibProteccion().ManageLicense(out outLicenceModified, LibDefGen.ProgramInfo.CMTO);
		}

		public static void InitializeLicenseInfo() {
			new LibProteccion().sInicializaValoresDeSeguridadDelSistema();
		}

		// Sin una licencia leída del administrador, la versión no está en su período de soporte.
		public static bool IsInSupportLifeTimeFrame(out string outMessage, int valVersionProteccion) {
			outMessage = "No se pudo validar el período de soporte de la licencia de " + LibDefGen.ProgramInfo.ProgramName + ".\nEl programa ingresará en DEMO.";
			return false;
		}

		public static bool IsConnectionAllowedForCurrentServerEdition() {
			return false;
		}

		public static bool IsConnectionAllowedForCurrentServerLocation() {
			return false;
		}
		/// <summary>
		/// This path runs the tool in a normal window and reads the result only if the file exists.
		/// With no file, outExitApplication stays false and the current flags are left unchanged.
		/// </summary>
		internal void ManageLicense(out bool outExitApplication, int valCommandTimeOut) {
			string securityFileName;
			
			outExitApplication=false;
			LibFile.DeleteFilesWithPattern(LibWorkPaths.ProgramDir,
																	 LibDefGen.ProgramInfo.ProgramInitials+"VTX*.pg");
			securityFileName=LibWorkPaths.ProgramDir+LibIO.GenerateRandomFileName(LibDefGen.ProgramInfo.ProgramInitials+"VTX", "pg");
			LibPShell.ExecGSPDS(VersionProteccion, eActionToInvokeGSPDS.ManageLicense, securityFileName, LibDb.Db.CurrentConnectionString(), ProcessWindowStyle.Normal, 7200000 , valCommandTimeOut);
			if (LibIO.FileExists(securityFileName)) {
				ReadSecurityFileAndFillInfo(securityFileName, ref outExitApplication);
			}
		}	
		
		private void CheckLicense(string valFileName, int valCommandTimeOut) {
			LibPShell.ExecGSPDS(VersionProteccion, eActionToInvokeGSPDS.CheckLicense, valFileName, LibDb.Db.CurrentConnectionString(), ProcessWindowStyle.Minimized, 7200000 , valCommandTimeOut);
		}
		
		/// <summary>
		/// These are the demo defaults; any property missing from the license file leaves its flag
		/// at this value.
		/// </summary>
		void sInicializaValoresDeSeguridadDelSistema() {
			LibDefGen.IsDemoProgram=true;
			LibDefGen.ProgramIsInAdvancedWay=false;
			LibDefGen.IsCreditProgram=false;
			LibDefGen.IsMultiUserVersion=false;
			LibDefGen.ValorDeLaCaracteristicaEspecial=0;
			LibDefGen.IsAdditionalUser=false;
			LibDefGen.EstoyInstalandoUnUsuarioAdicional = false;
		}
		
		public void sChequeaSiEsUnProgramaEnDemostracion(out bool outExitApplication, int valCommandTimeOut) {
			string securityFileName;
			
			outExitApplication = false;
			sInicializaValoresDeSeguridadDelSistema();
			LibFile.DeleteFilesWithPattern(LibWorkPaths.ProgramDir, 
																	 LibDefGen.ProgramInfo.ProgramInitials+"VTX*.pg");
			securityFileName=LibWorkPaths.ProgramDir+LibIO.GenerateRandomFileName(LibDefGen.ProgramInfo.ProgramInitials+"VTX", "pg");
			CheckLicense(securityFileName, valCommandTimeOut);
			// The file is read whether or not the tool produced it. A missing file shows an
			// information message and leaves the exit flag false, so the program continues in demo
			// mode.
			ReadSecurityFileAndFillInfo(securityFileName, ref outExitApplication);
		}
		private void ReadSecurityFileAndFillInfo(string valProtectFileName, ref bool refExitApp) {
			LibProtecFileReader protReader;
			string productRead;
			
			sInicializaValoresDeSeguridadDelSistema();
			if (LibIO.FileExists(valProtectFileName)) {
				protReader = new LibProtecFileReader(valProtectFileName);
				productRead=protReader.ReadProperty("PRODUCTO");
				if (productRead.Length>0 
						&& !LibString.S1IsEqualToS2(productRead, protReader.EmptyLine)) {
					LibString.S1IsEqualToS2(productRead, LibDefGen.ProgramInfo.ProgramName);
				}
				// Once a license file exists, a missing or empty SALIR property forces an exit.
				productRead=protReader.ReadProperty("SALIR");
				if (productRead.Length>0 
						&& !LibString.S1IsEqualToS2(productRead, protReader.EmptyLine)) {
					refExitApp=LibConvert.SNToBool(productRead);
				} else {
					refExitApp=true;
				}
				productRead=protReader.ReadProperty("DEMO");
				if (productRead.Length>0 
						&& !LibString.S1IsEqualToS2(productRead, protReader.EmptyLine)) {
					LibDefGen.IsDemoProgram=LibConvert.SNToBool(productRead);
				}
				// The commercial properties are read only when DEMO was present and converted to
				// false; otherwise they keep the demo defaults.
				if (!LibDefGen.IsDemoProgram) {
					productRead=protReader.ReadProperty("CREDITO");
					if (productRead.Length>0 
								&& !LibString.S1IsEqualToS2(productRead, protReader.EmptyLine)) {
							LibDefGen.IsCreditProgram=LibConvert.SNToBool(productRead);
					}
					productRead=protReader.ReadProperty("MULTIUSUARIO");
					if (productRead.Length>0 
								&& !LibString.S1IsEqualToS2(productRead, protReader.EmptyLine)) {
							LibDefGen.IsMultiUserVersion=LibConvert.SNToBool(productRead);
					}
					productRead=protReader.ReadProperty("ESUA");
					if (productRead.Length>0 
								&& !LibString.S1IsEqualToS2(productRead, protReader.EmptyLine)) {
							LibDefGen.IsAdditionalUser=LibConvert.SNToBool(productRead);
					}
					LibDefGen.NameOfComputerMaster=protReader.ReadProperty("MASTER");
					LibDefGen.ValorDeLaCaracteristicaEspecial=
											LibConvert.ToInt(protReader.ReadProperty("CARACTERISTICAESPECIAL"));
					string charName;
					// The special-characteristic number is looked up in the program's
					// Characteristics table, and a number not found there leaves ProgramType
					// unchanged.
					if (LibDefGen.ProgramInfo.Characteristics.TryGetValue(LibDefGen.ValorDeLaCaracteristicaEspecial, out charName)) {
						LibDefGen.ProgramInfo.ProgramType = charName;
					}
					LibDefGen.VersionSerial=protReader.ReadProperty("SERIAL");
				}
				
				// The file is deleted only after every property has been read, since the reader
				// already holds the lines in memory.
				LibIO.DeleteFile(valProtectFileName);
			} else {
				refExitApp=false;
				LibMsg.LibInformation("No se pudo leer la licencia del producto "+LibDefGen.ProgramInfo.ProgramName+".\nEl programa ingresará en DEMO.", "IMPORTANTE");
			}
		}
		
	}//LibProteccion
}

namespace TelneVan.Protection {
	/// <summary>
	/// Reads the license result file into memory once, then answers property lookups by line
	/// prefix.
	/// </summary>
	internal class LibProtecFileReader {
		StringCollection mLinesArray;
		LibEncrypt insEncrypt;
		
		internal string EmptyLine {
				get {	return "EMPTY LINE";}
		}
		
		public LibProtecFileReader(string initFileName) {
			mLinesArray= new StringCollection();
			insEncrypt = new LibEncrypt();
			BuildLinesArrayWithFileInfo(initFileName);
		}
		
		public void BuildLinesArrayWithFileInfo(string valFileName) {
			StreamReader sReader;
			int vl=1;		// con esto me "salteo" la primera linea del archivo.
			
			mLinesArray.Clear();
			if (LibIO.FileExists(valFileName)) {
				sReader = new StreamReader(valFileName, System.Text.Encoding.Default);
				// The placeholder is stored first, so an empty or unreadable file yields a list
				// holding only EmptyLine, which ReadProperty then returns and callers reject.
				mLinesArray.Add(EmptyLine);
				while (sReader.Peek() != -1) {
					vl++;
					if ((vl % 4) == 0) {
						mLinesArray.Add(insEncrypt.DecryptText(sReader.ReadLine(), "3"));
					} else {
						mLinesArray.Add(sReader.ReadLine());
					}
				}
				sReader.Close();
			} 
		}
		
		public string ReadProperty(string valPropertyName) {
			string valRdo="";
			
			// The first line starting with the name, ignoring case, is taken and "NAME=" is
			// removed from it, so a line "DEMO=x" read as DEMO gives "x".
			valPropertyName=valPropertyName.ToUpper();
			for (int vl=0; vl<mLinesArray.Count; vl++) {
				valRdo=mLinesArray[vl];
				if (valRdo.StartsWith(valPropertyName, 
									  StringComparison.CurrentCultureIgnoreCase)) {
					break;
				}
			}//for
			if (valRdo.Length>0) {
				valRdo=LibString.Replace(valRdo, valPropertyName+"=", "");
			}
			return valRdo;
		}
	}//LibProtecFileReader
	
	
}
