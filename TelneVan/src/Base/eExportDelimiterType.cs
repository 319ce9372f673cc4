namespace TelneVan.Base {
    /// <summary>
    /// Determines the output delimiter (Tabulator or csv) of the exported info
    /// </summary>
    public enum eExportDelimiterType {
        /// <summary>
        /// Uses a tabulator to separate the fields and records
        /// </summary>        
        Tab,
        /// <summary>
        /// Uses a comma to separate the fields of every record, and uses new lines 
        /// to separate the records
        /// </summary>        
        Csv
    }
}
