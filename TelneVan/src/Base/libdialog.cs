using System.Windows.Forms;

namespace TelneVan.Base
{
	public class LibDialog
	{
		protected LibDialog()
		{
		}

		public static string Filter(string valFilterDescription, string valFileExtension)
		{
			return valFilterDescription + " (*." + valFileExtension + ")|*." + valFileExtension ;
		}

		/// <summary>
		/// Open a file dialog and if the user select to open a file this opens, in other case returns blank.
		/// </summary>
		/// <returns>The complete path for the file selected.</returns>
		public static string SearchFilePath(IWin32Window refOwner, OpenFileDialog refOfd, string valFilter, string valSuggestedFileName, bool valCheckIfFileExists, bool valRestoreDirectory)
		{
			string wResult = "";
			
			if( !valRestoreDirectory ) refOfd.InitialDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
			refOfd.RestoreDirectory  = valRestoreDirectory;
			refOfd.AddExtension      = true;
			refOfd.CheckFileExists   = valCheckIfFileExists;
			refOfd.CheckPathExists   = true;
			refOfd.Filter            = valFilter;
			if( LibString.Len( valSuggestedFileName ) > 0 ) refOfd.FileName = valSuggestedFileName;

			if( refOfd.ShowDialog(refOwner) == DialogResult.OK ) wResult = refOfd.FileName;

			return wResult ;
		}

		/// <summary>
		/// Most simplified form of previous method in the sense that, you simply calls it and it's more confortable with no setting the RestoreDirectory.
		/// </summary>
		public static string SearchFilePath(IWin32Window refOwner, OpenFileDialog refOfd, string valFilter, string valSuggestedFileName, bool valCheckIfFileExists)
		{
			return SearchFilePath(refOwner, refOfd, valFilter, valSuggestedFileName, valCheckIfFileExists, false);
		}

		/// <summary>
		/// Open a folder dialog and permit create a folder, returning the folder selected.
		/// </summary>
		public static string SearchFolderPath(IWin32Window refOwner, FolderBrowserDialog refFbd, string valInitialPath)
		{
			refFbd.SelectedPath = valInitialPath;
			refFbd.ShowNewFolderButton = true;
			refFbd.ShowDialog(refOwner);
			string wResult = refFbd.SelectedPath;
			return wResult ;

		}
	}
}
