/*
 * Answers whether special switches are active, taking them from two sources. One is the program's
 * ini file, under the PARAMETRO section, where a switch counts only if its value contains the key
 * followed by a colon and today's date as dd/MM/yy. The other is a semicolon-separated command
 * line held in CurrentCmdLineArgs. The nested enum classes map each enum member to the literal
 * text searched for. The static helpers build a throwaway instance for each query. Command-line
 * lookups need CurrentCmdLineArgs set first, because splitting a null string throws.
 * SpecialCmdLineValue catches that and returns an empty string.
 */
using System;
using TelneVan.IOMng;
using TelneVan.Base;

namespace TelneVan.DefGen {
	public class LibSpecialSession {
		/// <summary>
		/// Members convert by position to the int passed to LibECmdLineParameter.ToString, and
		/// LastEnum returns 2, the position of NoPres; adding a member means updating the switch
		/// and LastEnum.
		/// </summary>
		internal enum eCmdLineParameter {
			RespaldoProgramadoEnDir,
			LogDeRespaldoEnDir,
			NoPres
		}

		internal class LibECmdLineParameter : LibEnum {
			public override string Name() {
				return "Parámetros de Línea de Comando";
			}

			public override string ToString(int valValue) {
				eCmdLineParameter valCmdLineParameter=(eCmdLineParameter)valValue;
				switch (valCmdLineParameter) {
					// Keys ending in "=" carry a value after the equals sign, while /NOPRES is a
					// bare flag.
					case eCmdLineParameter.RespaldoProgramadoEnDir: return "RESPALDARENELDIRECTORIO=";
					case eCmdLineParameter.LogDeRespaldoEnDir:		return "LOGDERESPALDOENELDIRECTORIO=";
					case eCmdLineParameter.NoPres:					return "/NOPRES";
					default:										return "";
				}//switch
			}
			
			public override int LastEnum() {
				return 2;
			} 

			public static String ToString(eCmdLineParameter valParameter) {
				return new LibECmdLineParameter().ToString((int)valParameter);
			}
		}//LibECmdLineParameter

		/// <summary>
		/// LastEnum in LibEIniParameter returns 4, the position of NoBackupOnReest, so it must
		/// follow any new member.
		/// </summary>
		internal enum eIniParameter {
			Developer,
			UpgradeSQLDB,
			CreateDb,
			ShowLicensingDates,
			NoBackupOnReest
		}

		internal class LibEIniParameter : LibEnum {
			public override string Name() {
				return "Parámetros del Ini";
			}

			public override string ToString(int enumValue) {
				eIniParameter valEnum=(eIniParameter)enumValue;
				switch (valEnum) {
					case eIniParameter.Developer:			return "DEVELOPER";
					case eIniParameter.UpgradeSQLDB:		return "ACTUALIZARBDDSQLSERVER";
					case eIniParameter.CreateDb: 			return "CREARBD";
					case eIniParameter.ShowLicensingDates: 	return "SHOWLICENSINGDATES";
					case eIniParameter.NoBackupOnReest: 	return "NORESPALDOALREESTRUCTURAR";
					default:								return "";
				}//switch
			}
			
			public override int LastEnum() {
				return 4;
			}

			public static string ToString(eIniParameter IniParameter) {
				return new LibEIniParameter().ToString((int)IniParameter);
			}
		} //LibEIniParameter

		string mCurrentCmdLineArgs;

		public LibSpecialSession(){
		}
	
		private bool IsActiveIniParameter(string valParameter) {
			string sibbParameterAndDate="";
			string iniFileValue;
			bool vlValRet;
			// The ini file is located by program initials in the program directory.
			LibIniFile iniFile=new LibIniFile(LibDefGen.ProgramInfo.ProgramInitials, LibWorkPaths.ProgramDir);
			
			
			// CreateDb maps to the text CREARBD but is read from the identifier CREARDB, and a
			// match is accepted with either spelling followed by today's date.
			if (LibString.S1IsEqualToS2(valParameter, LibEIniParameter.ToString(eIniParameter.CreateDb))){
				sibbParameterAndDate="CREARDB:"+LibConvert.ToStr(LibDate.Today(),"dd/MM/yy");
				iniFileValue=iniFile.ReadIdentifier("PARAMETRO", "CREARDB");
			}else{
				iniFileValue=iniFile.ReadIdentifier("PARAMETRO", valParameter);
			}
			
			valParameter=valParameter+":"+LibConvert.ToStr(LibDate.Today(),"dd/MM/yy");
			// A match at any position counts, so one ini value can list several dated entries; an
			// entry with another day's date does not match and the switch is off.
			vlValRet=LibString.InStr(iniFileValue, valParameter, 0, false)>=0;
			if (!vlValRet && LibString.Len(sibbParameterAndDate)>0){
				vlValRet=LibString.InStr(iniFileValue, sibbParameterAndDate, 0, false)>=0;
			}
			return vlValRet;
		}
		
		public static bool IsActiveProgrammerParameter() {
			bool vlRdo;
			LibSpecialSession specialSeesion=new LibSpecialSession();
			
			
			vlRdo=specialSeesion.IsActiveIniParameter(LibEIniParameter.ToString(eIniParameter.Developer));
			specialSeesion=null;
			
			return vlRdo;
		}
		
		public static bool IsActiveCreateDbParameter() {
			bool vlRdo;
			LibSpecialSession specialSeesion=new LibSpecialSession();
			
			
			vlRdo=specialSeesion.IsActiveIniParameter(LibEIniParameter.ToString(eIniParameter.CreateDb));
			specialSeesion=null;
			
			return vlRdo;
		}

		public static bool IsActiveUpgradeDbParameter() {
			bool vlRdo;
			LibSpecialSession specialSeesion=new LibSpecialSession();

			vlRdo=specialSeesion.IsActiveIniParameter(LibEIniParameter.ToString(eIniParameter.UpgradeSQLDB));
			specialSeesion=null;
			return vlRdo;
		}
		
		public static bool IsActiveShowLicensingDatesParameter() {
			bool vlRdo;
			LibSpecialSession specialSeesion=new LibSpecialSession();
					
			vlRdo=specialSeesion.IsActiveIniParameter(LibEIniParameter.ToString(eIniParameter.ShowLicensingDates));
			specialSeesion=null;
			
			return vlRdo;
		}

		
		// Para el día de hoy, la reestructuración no respalda antes la base de datos.
		public static bool IsActiveNoBackupOnReest() {
			LibSpecialSession specialSeesion=new LibSpecialSession();
			return specialSeesion.IsActiveIniParameter(LibEIniParameter.ToString(eIniParameter.NoBackupOnReest));
		}

		public string CurrentCmdLineArgs {
			set {mCurrentCmdLineArgs=value;}
			get {return mCurrentCmdLineArgs;}
		}
		
		/// <summary>
		/// Each semicolon-separated piece is checked for containing the key, and the value is the
		/// text after that piece's first equals sign. For example, "X;RESPALDARENELDIRECTORIO=abc"
		/// yields "abc". A key given with nothing after the equals sign produces an empty value and
		/// a false result.
		/// </summary>
		bool IsParameterThatStartsWith(eCmdLineParameter valParameter, ref string refParameterValue){
			bool vlRdo=false;
			string sibbParameter=LibECmdLineParameter.ToString(valParameter);
			string sibbParameterValue="";
			string sibbCmdLineArgs=CurrentCmdLineArgs;
			string[] args=sibbCmdLineArgs.Split(new char[]{';'});
			
			if (sibbParameter.Length>0){
				foreach (string oneParameter in args){
					if (LibString.S1IsInS2(sibbParameter, oneParameter)){
						sibbParameterValue=LibString.Mid(oneParameter, LibString.InStr(oneParameter,"=")+1);
						break;
					}//if
				}//foreach
			}//if
			refParameterValue=sibbParameterValue;
			if (sibbParameterValue.Length>0){
				vlRdo=true;
			}//if

			return vlRdo;
		}//IsParameterThatStartsWith

		internal string SpecialCmdLineValue(eCmdLineParameter valParameter) {
			String sibbParameterValue="";
			
			try { 
				// The boolean result is ignored; only the value is kept, and an empty string means
				// not present.
				IsParameterThatStartsWith(valParameter, ref sibbParameterValue);
			} 
			catch {
				//Si ocurre un error simplemente se deja vacio 
			}	
			return sibbParameterValue;
		}

		public bool IsActiveParameterOnlyBackup() {
			String sibbParameterValue="";
			bool vlRdo = false;

			sibbParameterValue=SpecialCmdLineValue(eCmdLineParameter.RespaldoProgramadoEnDir);
			// Backup-only mode is active exactly when the scheduled-backup directory argument
			// carries a value.
			if (sibbParameterValue.Length>0){
				vlRdo = true;
			}	//if
			return vlRdo;
		}
		
		public string ProgrammedBackupZipDir() {
			string sibbParameterValue;

			sibbParameterValue=SpecialCmdLineValue(eCmdLineParameter.RespaldoProgramadoEnDir);
			return sibbParameterValue;

		}

		public string ProgrammedBackupLogDir() {
			string sibbParameterValue;

			sibbParameterValue=SpecialCmdLineValue(eCmdLineParameter.LogDeRespaldoEnDir);
			return sibbParameterValue;

		}
		
		/// <summary>
		/// Only the key's presence is tested, so a flag counts without any value after it.
		/// </summary>
		private bool IsActiveCommandLineParameter(eCmdLineParameter valParameter) {
			String sibbParameter;
			String sibbCmdLineArgs;
			bool vlIsActive=false;
			
			sibbParameter=LibECmdLineParameter.ToString(valParameter);
			sibbCmdLineArgs=CurrentCmdLineArgs;
			string[] args=sibbCmdLineArgs.Split(new char[]{';'});
			
			if (sibbParameter.Length>0){
				foreach (string oneParameter in args){
					if (LibString.S1IsInS2(sibbParameter, oneParameter)){
						vlIsActive=true;
						break;
					}
				}//foreach
			}//if
			return vlIsActive;
		}//IsActiveCommandLineParameter

		public static bool IsActiveNoPresParameter() {
			// Environment.CommandLine includes the program path. With no semicolons the whole line
			// is one piece, and the containment test still finds /NOPRES.
			return IsActiveNoPresParameter(Environment.CommandLine);
		}

		public static bool IsActiveNoPresParameter(string valCommandLineArgs) {
			LibSpecialSession specialSeesion=new LibSpecialSession();
			
			specialSeesion.CurrentCmdLineArgs=valCommandLineArgs;
			bool vlRdo= specialSeesion.IsActiveCommandLineParameter(eCmdLineParameter.NoPres);
			specialSeesion=null;
			
			return vlRdo;
		}

	}
}
