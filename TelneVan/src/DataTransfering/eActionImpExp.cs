namespace TelneVan.DataTransfering
{
    //-------------------------------------------------------------------------------------
    // Acción que realiza el diálogo de importación/exportación (LibFrmImpExp y LibFrmInstallTable).
    public enum eActionImpExp
    {
        eAIE_Exportar,
        eAIE_Importar,
        eAIE_Instalar,
        eAIE_Reinstalar,
        eAIE_Convertir
    }
}
